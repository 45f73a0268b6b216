/*
 * Shows wizard messages in the attached Text. wiz() stops any running message, then fades the new
 * one in over time seconds, holds it for six seconds and fades it out over time seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WizText : MonoBehaviour
{
    public static WizText Instance;

    Text WizardText;

    Coroutine WizardTextCoroutine;
    bool CoroutineRun;

     void Awake()
    {

        Instance = this;
        WizardText = GetComponent<Text>();
    }

    public void wiz(string textString, float time)
    {
        // Stopping and clearing first means the newest message always wins. FadeInOut resets alpha
        // to 0, so the new message starts invisible.
        if (CoroutineRun) { StopCoroutine(WizardTextCoroutine); WizardText.text = ""; }
        WizardTextCoroutine = StartCoroutine(FadeInOut(textString, time));
    }

    IEnumerator FadeInOut(string textString, float time)
    {
        CoroutineRun = true;
        WizardText.text = textString; 
        WizardText.color = new Color(WizardText.color.r, WizardText.color.g, WizardText.color.b, 0);
        while (WizardText.color.a < 1.0f)
        {
            // Alpha grows by deltaTime / time each frame. With time 2 it gains half a unit per
            // second, about two seconds to full. Any overshoot past 1 is reset before the
            // fade-out.
            WizardText.color = new Color(WizardText.color.r, WizardText.color.g, WizardText.color.b, WizardText.color.a + (Time.deltaTime / (time)));
            yield return null;
        }
        yield return new WaitForSeconds(6);
        WizardText.text = textString;
        WizardText.color = new Color(WizardText.color.r, WizardText.color.g, WizardText.color.b, 1); //initial fully colored
        while (WizardText.color.a > 0.0f)
        {
            WizardText.color = new Color(WizardText.color.r, WizardText.color.g, WizardText.color.b, WizardText.color.a - (Time.deltaTime / time));

            yield return null;
        }
        // The flag clears only after the fade-out ends, so a call during the hold or the fade-out
        // still stops this coroutine first.
        CoroutineRun = false;
    }

    IEnumerator Static(string textString, float pause)
    {
        CoroutineRun = true;
        WizardText.text = textString;
        yield return new WaitForSeconds(pause);
        WizardText.text = ""; yield return null;

        CoroutineRun = false;
    }
}
