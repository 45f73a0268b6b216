/*
 * Spins the object about the world up axis, through its own position, at spinSpeed degrees per
 * second.
 */
using UnityEngine;

public class RotateDome : MonoBehaviour
{
    public float spinSpeed = 0.5f;
    void Update()
    {
        transform.RotateAround(transform.position, Vector3.up, spinSpeed * Time.deltaTime);
    }
}
