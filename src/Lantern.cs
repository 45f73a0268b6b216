/*
 * Turns the light off while the main camera is more than 20 units away and back on when the camera
 * comes closer.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class Lantern : MonoBehaviour
{
    Light lt;
    Camera cam;


    void Start()
    {
        lt = GetComponent<Light>();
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
}
