/*
 * Fades the scene's ambient light between Bright and Dark over 0.1 seconds. The W key starts a
 * fade to Dark and the E key a fade back to Bright. Each fade is a coroutine that writes
 * RenderSettings.ambientLight every frame.
 */
using System.Collections;
using UnityEngine;

public class AmbientLight : MonoBehaviour
{
    public Color Power; 
    public Color Dark;
    public Color Bright;
   
    void Update()
    {
        if (Input.GetKeyDown("w") )
        {
            StartCoroutine(LightsOff(0.1f));
        }

        if (Input.GetKeyDown("e") )
        {
            StartCoroutine(LightsOn(0.1f));
        }
    }

    IEnumerator LightsOff(float time)
    {
        float timeStartLerp = Time.time;
        float progress = 0;
        while (progress < 1)
        {
            float timeSinceStarted = Time.time - timeStartLerp;
            // progress is elapsed time divided by the fade time; 0.05 seconds into a 0.1 second
            // fade gives 0.5, halfway. Color.Lerp clamps the last step, which can pass 1.
            progress = timeSinceStarted / time;
            Power = Color.Lerp(Bright, Dark, progress);
            RenderSettings.ambientLight = Power;
            yield return null;
        }
    }
    IEnumerator LightsOn(float time)
    {
        float timeStartLerp = Time.time;
        float progress = 0;
        while (progress < 1)
        {
            float timeSinceStarted = Time.time - timeStartLerp;
            progress = timeSinceStarted / time;
            Power = Color.Lerp(Dark, Bright, progress);
            RenderSettings.ambientLight = Power;
            yield return null;
        }
    }
}
