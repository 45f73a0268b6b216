/*
 * Shakes the object by moving its local position to random points inside a sphere of radius amount
 * for duration seconds. It then returns the object to the local position saved in Awake.
 */
using System.Collections;
using UnityEngine;

public class Shaker : MonoBehaviour
{
    public float Duration = 0.5f;
    public float Amount = 0.03f;
    Vector3 _originalPos;

    public static Shaker Instance;

    void Awake()
    {
        _originalPos = transform.localPosition;
        Instance = this;
    }

    public void Shake(float duration, float amount){ 
        // Stopping all coroutines first lets a new shake replace a running one, instead of both
        // writing the position at once.
        Instance.StopAllCoroutines(); Instance.StartCoroutine(Instance.cShake(duration, amount));}

    public IEnumerator cShake(float duration, float amount)
    {

        float endTime = Time.time + duration;
        while (Time.time < endTime)
        {
            transform.localPosition = _originalPos + Random.insideUnitSphere * amount;
            duration -= Time.deltaTime;
            yield return null;
        }
        transform.localPosition = _originalPos;
    }
}
