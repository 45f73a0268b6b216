/*
 * Turns the object each frame, after movement, to face the same way as the main camera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
   private Camera cam;

   void Start()
    {
       cam = Camera.main;
    }

   void LateUpdate()
    {
      transform.forward = cam.transform.forward;
    }
}
