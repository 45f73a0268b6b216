/*
 * Shows hero messages in the attached Text. hero() stops any running message, then fades the new
 * one in over time seconds, holds it for two seconds and fades it out over time seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HeroText : MonoBehaviour
{
    public static HeroText Instance;

    Text heroText;

    Coroutine HeroTextCoroutine;
    bool CoroutineRun;

   void Awake()
    {
        Instance = this;
        heroText = GetComponent<Text>();
    }

    public void hero(string textString, float time)
    {
        // Clearing the text here, and FadeInOut resetting alpha to 0, make the new message start
        // invisible instead of carrying on the old fade.
        if (CoroutineRun) { StopCoroutine(HeroTextCoroutine); heroText.text = ""; }
        HeroTextCoroutine = StartCoroutine(FadeInOut(textString, time));
    }

    IEnumerator FadeInOut(string textString, float time)
    {
        CoroutineRun = true;
        heroText.text = textString; heroText.color = new Color(heroText.color.r, heroText.color.g, heroText.color.b, 0);
        while (heroText.color.a < 1.0f)
        {
            // Alpha rises by deltaTime / time each frame. With time 0.5 it gains 2 per second and
            // reaches 1 after about half a second. Alpha can overshoot 1, so it is reset to
            // exactly 1 before the fade-out.
            heroText.color = new Color(heroText.color.r, heroText.color.g, heroText.color.b, heroText.color.a + (Time.deltaTime / (time)));
            yield return null;
        }
        yield return new WaitForSeconds(2);
        heroText.text = textString;
        heroText.color = new Color(heroText.color.r, heroText.color.g, heroText.color.b, 1); //initial fully colored
        while (heroText.color.a > 0.0f)
        {
            heroText.color = new Color(heroText.color.r, heroText.color.g, heroText.color.b, heroText.color.a - (Time.deltaTime / time));

            yield return null;
        }
        CoroutineRun = false;
    }

    IEnumerator Static(string textString, float pause)
    {
        CoroutineRun = true;
        heroText.text = textString;
        yield return new WaitForSeconds(pause);
        heroText.text = ""; yield return null;

        CoroutineRun = false;
    }
}
