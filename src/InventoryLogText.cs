/*
 * Shows popup text for two seconds and then blanks it; each new Popup call cancels any pending
 * timer so the newest text gets the full two seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InventoryLogText : MonoBehaviour
{
    public static InventoryLogText Instance;

    private Text popupText;

    private Coroutine TextCoroutine;

    private bool CoroutineRun;

    private void Awake ()
    {
        Instance = this;
        popupText = GetComponent<Text>();
    }

    public void Popup (string textString)
    {
        if (CoroutineRun)
        {
            // Cancelling the old timer stops it from blanking the new text early.
            StopCoroutine(TextCoroutine);
            popupText.text = "";
        }
        
        TextCoroutine = StartCoroutine(Static(textString));


    }

    private IEnumerator Static(string textString)
    {
        CoroutineRun = true;

        popupText.text = textString;

        yield return new WaitForSeconds(2);

        popupText.text = "";

        yield return null;

        CoroutineRun = false;
    }
}
