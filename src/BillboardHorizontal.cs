/*
 * Faces the object the same way as the main camera but zeroes its x rotation, so it stays upright.
 */
using UnityEngine;

public class BillboardHorizontal : MonoBehaviour
{
   private Camera cam;

   void Start()
    {
       cam = Camera.main;
    }

   void LateUpdate()
    {
      transform.forward = cam.transform.forward;
      Vector3 temp = transform.eulerAngles;
      temp.x = 0f;
      transform.eulerAngles = temp;
    }
}
