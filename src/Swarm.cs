/*
 * Spawns SwarmAmount copies of the prefab as children and gives each its own endless coroutine
 * that glides it between random points inside a circle of MaxRadius around the parent. CreateSwarm
 * can stagger the spawns with random waits, while RandomFlying moves one entity in local space, so
 * the whole swarm follows when the parent moves. Sprite facing comes from the parent's horizontal
 * motion when it moves, otherwise from the entity's own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Swarm : MonoBehaviour
{
    [Range(0, 4)]
    public float MaxRadius = 4;

    [Range(1, 20)]
    public int Speed = 3;

    public int SwarmAmount = 30;

    public bool FlipSprite = true;

    public bool InitiateFromCenter = true;

    public bool InitiateWithDelay = true;

    [Range(0f, 0.5f)]
    public float Delay = 0.1f;

    public bool VariableSpeed = true;

    //Swarm Entity, prefab
    public GameObject SwarmPrefab;

    void Start()
    {
        StartCoroutine(CreateSwarm());
    }

    // Spawn the swarm
    IEnumerator CreateSwarm()
    {
        // Counts from 1 through SwarmAmount inclusive, so the default 30 spawns 30 entities.
        for (int x = 1; x <= SwarmAmount; x++)
        {
            if (InitiateWithDelay)
            {
                // Each wait is random between 0 and Delay, so with 0.1 and 30 entities the last
                // spawn comes at most about 3 seconds in.
                yield return new WaitForSeconds(Random.Range(0f, Delay));
            }

            GameObject Entity = Instantiate(SwarmPrefab, Vector3.zero, Quaternion.identity);
            Entity.transform.parent = gameObject.transform;
            // An identity local rotation makes the entity share the parent's orientation.
            Entity.transform.localRotation = Quaternion.identity;
            StartCoroutine(RandomFlying(Entity));
        }
        yield return null;
    }

    // This snippet "flying" the swarm around
    IEnumerator RandomFlying(GameObject SwarmEntity)
    {
        Vector3 EntityLastPos = Vector3.zero;
        Vector3 SwarmLastPos = Vector3.zero;

        Vector3 EntityStartPos;

        if (InitiateFromCenter) EntityStartPos = Vector3.zero;
        else EntityStartPos = Random.insideUnitCircle * MaxRadius;

        SpriteRenderer sr = SwarmEntity.GetComponent<SpriteRenderer>();

        while (true)
        {
            // insideUnitCircle has no z component, so targets lie in the parent's local XY plane.
            Vector3 EntityEndPos = Random.insideUnitCircle * MaxRadius;

            
            //for variation it will calculate distance from the center
            float distance; 
            // With VariableSpeed the leg time depends on the target's radius, not the path length,
            // so apparent speed varies: a leg from (3,0) to (0,1) with Speed 3 takes 1/3 s instead
            // of about 1.05 s.
            if (VariableSpeed) { distance = Vector3.Distance(EntityEndPos, Vector3.zero); }
            else { distance = Vector3.Distance(EntityEndPos, EntityStartPos); }

            float timer = 0f;
            float time = distance / Speed;

            while (timer < time)
            {
                SwarmEntity.transform.localPosition = Vector3.Lerp(EntityStartPos, EntityEndPos, timer/time);
                timer += Time.deltaTime;

                // simple sprite flip
                if (FlipSprite)
                {
                    Vector3 swarmMovement = transform.position - SwarmLastPos;
                    Vector3 entityMovement = SwarmEntity.transform.localPosition - EntityLastPos;

                    // If the parent moved sideways since the last frame its direction wins;
                    // otherwise the entity's own local step decides.
                    if (SwarmLastPos.x != transform.position.x)
                    {
                        if (swarmMovement.x >= 0) sr.flipX = true;
                        else sr.flipX = false;
                    } 
                    else
                    {
                        if (entityMovement.x >= 0) sr.flipX = true;
                        else sr.flipX = false;
                    }

                    EntityLastPos = SwarmEntity.transform.localPosition;
                    SwarmLastPos = transform.position;

                }

                //wait for the end of frame before same next frame
                yield return new WaitForEndOfFrame();
            }
            EntityStartPos = EntityEndPos;
            yield return null;
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, MaxRadius);
    }

}
