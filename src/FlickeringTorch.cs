/*
 * Flickers a light by sampling Perlin noise along time and mapping the result between minIntensity
 * and maxIntensity. It turns the light off while the main camera is more than 20 units away.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class FlickeringTorch : MonoBehaviour
{
    public float rate = 3;
    public float minIntensity = 2f;
    public float maxIntensity = 4f;

    private float noiseOffset;
    Light lt;
    Camera cam;


    void Start()
    {

        lt = GetComponent<Light>();
        // Each torch samples its own random row of noise, so torches don't flicker in step.
        noiseOffset = Random.Range(0.0f, 65535.0f);
        cam = Camera.main;
    }

    void Update()
    {
        if (Vector3.Distance(cam.transform.position, transform.position) > 20)
        {
            lt.enabled = false;
        }
        else lt.enabled = true;
    }

    void FixedUpdate()
    {
        float noise = Mathf.PerlinNoise(noiseOffset, rate * Time.time);
        lt.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
    }
}
