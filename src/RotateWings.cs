/*
 * Spins the object about its own Y axis at 45 degrees per second.
 */
using UnityEngine;

public class RotateWings : MonoBehaviour

{
    void Update()
    {
        transform.Rotate(new Vector3(0, 90, 0) * Time.deltaTime * 0.5f);
    }
}
