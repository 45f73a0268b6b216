using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Die : MonoBehaviour
{
    //Gère l'animation de mort lorsqu'un héro meurt

    public static Die Instance;
    private GameObject Camera;

    public float RotateX = -30;
    public float RotateY = -45;
    public float x = 0.5f;
    public float y = 0.03f;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    public void dieAnim()
    {
        StartCoroutine(DieAnim(0.4f));
    }

    IEnumerator DieAnim(float duration)
    {
        float lerpStartTime = Time.time;
        float lerpComplete = 0.0f;

        //les valeurs d'angle de la caméra sont prises entre -30 et 30 degrés 
        //et entre -45 et 45 degrés afin de générer un angle d'inclinaison aléatoire 
        //et rendre l'animation plus naturelle.
        if (Random.value < 0.5f)
        {
            RotateX = -30f;
        }
        else
        {
            RotateX = 30f;
        }
        if (Random.value < 0.5f)
        {
            RotateY = -45f;
        }
        else
        {
            RotateY = 45f;
        }

        Vector3 currentRot = Camera.transform.rotation.eulerAngles;
        Vector3 newRot = Camera.transform.rotation.eulerAngles + new Vector3(RotateX, 0, RotateY);

        
        while (lerpComplete < 1)
        {
            float timeSinceStarted = Time.time - lerpStartTime;
            lerpComplete = timeSinceStarted / duration;
            Camera.transform.eulerAngles = Vector3.Lerp(currentRot, newRot, lerpComplete);
            yield return null;
        }

        //Une fois la rotation terminée, on fait shaker la caméra
        Shaker.Instance.Shake(x, y);
    }
}
