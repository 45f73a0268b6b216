/*
 * Moves a tornado toward enemies one step at a time. Every period seconds, Update casts rays
 * forward, left, right and back. The first direction whose nearest hit is tagged Enemy starts a
 * coroutine that slides the tornado moveStep units that way over moveDuration seconds.
 */
using System.Collections;
using UnityEngine;

public class HeroTornadoSpell : MonoBehaviour
{
    public float period = 2.0f;
    private float nextActionTime;

    [Header("Tornado movement")]
    public float moveDuration = 1f;
    public int moveStep = 4;

    [Header("Physics RayCast")]
    public float castDistance = 8f;
    void Start() { nextActionTime = Time.time; }
    void Update()
    { if (Time.time > nextActionTime ) {nextActionTime += period; RayCastCheck();}}
  
    /// <summary>
    /// The order of priority is forward, left, right, back. With no enemy in any direction the
    /// tornado stays where it is until the next period.
    /// </summary>
    void RayCastCheck()
     { Vector3 targetPosition;

        if (CheckForEnemy(castDistance, transform.TransformDirection(Vector3.forward))){
            targetPosition = transform.position + transform.forward * moveStep; StartCoroutine("MoveTornado",targetPosition);} //foward
        else if (CheckForEnemy(castDistance,transform.TransformDirection(Vector3.left))) {
            targetPosition = transform.position - transform.right * moveStep; StartCoroutine("MoveTornado",targetPosition);} //left
        else if (CheckForEnemy(castDistance,transform.TransformDirection(Vector3.right))) {
            targetPosition = transform.position + transform.right * moveStep; StartCoroutine("MoveTornado",targetPosition);} //right
        else if (CheckForEnemy(castDistance,transform.TransformDirection(Vector3.back))) {
            targetPosition = transform.position - transform.forward * moveStep; StartCoroutine("MoveTornado",targetPosition);} //back
        else
            return;
    }
   bool CheckForEnemy(float Distance, Vector3 endPos)
    {
        // Only the first collider on the ray counts, so a wall between the tornado and an enemy
        // hides that enemy. The second argument is a direction, not an end point.
        if (Physics.Raycast(transform.position, endPos, out RaycastHit hit, Distance)){
            if (hit.transform.tag == "Enemy"){
                print("Enemy located " + endPos); return true;
            }
            return false;
        }
        else return false;
    }
    IEnumerator MoveTornado(Vector3 endPosition)
    {
        Vector3 curPos = transform.position;

        float lerpStartTime = Time.time;
        float lerpComplete = 0;

        while (lerpComplete < 1.0f)
        {
            float timeSinceStarted = Time.time - lerpStartTime;
            lerpComplete = timeSinceStarted / moveDuration;
            // lerpComplete can pass 1 on the last frame; Vector3.Lerp clamps it, so the tornado
            // stops exactly on endPosition.
            transform.position = Vector3.Lerp(curPos, endPosition, lerpComplete);
            yield return null;
        }
    }
}
