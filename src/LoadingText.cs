/*
 * Animates a Text label through 'Loading' with zero to three dots, one step every half second, so
 * a full cycle takes 2 seconds while the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingText : MonoBehaviour
{
    Text loadingText;

    Coroutine TextCoroutine;
    bool CoroutineRun;


    void Awake()
    {
        loadingText = GetComponent<Text>();
    }


    void OnEnable()
    {

        // CoroutineRun stays true after the first start, so every later enable stops the stored
        // handle before starting a new one.
        if (CoroutineRun == true)
        {
            StopCoroutine(TextCoroutine);
        }

        // Started by name, so the method must keep the name Static; each enable restarts the cycle
        // at plain 'Loading'.
        TextCoroutine = StartCoroutine("Static");

    }


    void OnDisable()
    {
        if (CoroutineRun == true)
        {
            StopCoroutine(TextCoroutine);
        }
    }


    IEnumerator Static()
    {
        CoroutineRun = true;
        while (true)
        {
            loadingText.text = "Loading";


            yield return new WaitForSeconds(.5f);

            loadingText.text = "Loading.";


            yield return new WaitForSeconds(.5f);

            loadingText.text = "Loading..";


            yield return new WaitForSeconds(.5f);

            loadingText.text = "Loading...";


            yield return new WaitForSeconds(.5f);





        }



    }


}
