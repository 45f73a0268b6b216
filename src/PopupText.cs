/*
 * Shows short messages in a Text on the same object, timed by the length of the first clip in the
 * attached Animator's controller. Popup cancels any message still running and starts Static.
 * Static waits half a second, shows the text, plays the animation and clears the text a quarter
 * second before the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupText : MonoBehaviour
{
    public static PopupText Instance;

    public Animator animator;

    private Text popupText;

    private Coroutine TextCoroutine;
    private bool CoroutineRun;
    private float animLength;

    private void Awake()
    {
        Instance = this;
        popupText = GetComponent<Text>();
    }

    private void Start()
    {
        RuntimeAnimatorController controller = animator.runtimeAnimatorController;
        animLength = controller.animationClips[0].length;
    }

    public void Popup(string textString)
    {
        if (CoroutineRun)
        {
            StopCoroutine(TextCoroutine);
            popupText.text = "";
        }

        TextCoroutine = StartCoroutine(Static(textString));
    }

    IEnumerator Static(string textString)
    {
        CoroutineRun = true;
        yield return new WaitForSeconds(0.5f);

        popupText.text = textString;
        if (textString.Contains("XP"))
            popupText.color = Color.green;

        // Checked after XP, so a string containing both turns red; any other text keeps the last
        // color that was set.
        if (textString.Contains("HP"))
            popupText.color = Color.red;

        animator.Play("XPPopupText");

        yield return new WaitForSeconds(animLength - 0.25f);
        popupText.text = "";

        yield return null;
        CoroutineRun = false;
    }
}
