/*
 * Shows a message in the attached Text for a set time, then clears it. A new AddText call stops
 * any running message first, so the newest message replaces the old one and its timer restarts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DebugText : MonoBehaviour
{
    public static DebugText Instance;

    Text debugText;

    Coroutine debugTextCoroutine;
    bool CoroutineRun;

    string text;

    void Awake()
    {
        Instance = this;
        debugText = GetComponent<Text>();
    }

    public void AddText(string textString, float time)
    {
        if (CoroutineRun) { StopCoroutine(debugTextCoroutine); debugText.text = ""; }
        debugTextCoroutine = StartCoroutine(Static(textString, time));
    }

    IEnumerator Static(string textString, float pause)
    {
        CoroutineRun = true; debugText.text = textString;
        yield return new WaitForSeconds(pause); 
        debugText.text = ""; yield return null;
        CoroutineRun = false;
    }
}
