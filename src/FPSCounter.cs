/*
 * Shows the average frames per second over each updateInterval in the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;



public class FPSCounter : MonoBehaviour
{
    Text textFPS;
    float accum = 0.0f; // FPS accumulated over the interval
    float frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    public float updateInterval = 0.5f;

    // Use this for initialization
    void Start()
    {
       
        textFPS= GetComponent<Text>();
        timeleft = updateInterval;
    }

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instant rate, scaled by timeScale. Thirty frames at 60 fps in a
        // half-second interval add up to 1800, and 1800 / 30 shows 60.00. With timeScale at 0 it
        // shows 0.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            textFPS.text = "FPS: " + (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
