/*
 * When the hero enters, the screen fades to black over 2 seconds, then the "Outro" scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoEnd : CollidableHero
{
    protected override void TriggerEnter()
    {
        StartCoroutine("End");
    }

    IEnumerator End()
    {
        EasyFader.FadeIn(Color.black, 2.0f);
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene("Outro");
        yield return null;
    }
}
