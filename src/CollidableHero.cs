/*
 * Base for hero-only trigger volumes. Unity trigger callbacks are filtered to colliders tagged
 * "Hero" and forwarded to empty virtual hooks, which subclasses override.
 */
using UnityEngine;

public class CollidableHero : MonoBehaviour
{
    protected virtual void OnTriggerEnter(Collider t)
    {
        if (t.CompareTag("Hero"))
            TriggerEnter();
    }

    protected virtual void OnTriggerExit(Collider t)
    {
        if (t.CompareTag("Hero"))
            TriggerExit();
    }

    protected virtual void OnTriggerStay(Collider t)
    {
        if (t.CompareTag("Hero"))
            TriggerStay();
    }

    /// <summary>
    /// Empty hooks, so a subclass needs to override only the events it uses.
    /// </summary>
    protected virtual void TriggerEnter()
    {
    }
    protected virtual void TriggerExit()
    {
    }
    protected virtual void TriggerStay()
    {
    }
}
