/*
 * Base for trigger volumes that react to both the hero and enemies. Unity trigger callbacks are
 * split by tag: "Hero" goes to parameterless hooks, and "Enemy" goes to hooks that receive the
 * collider. A GameObject has a single tag, so at most one branch fires per callback.
 */
using UnityEngine;

public class CollidableHeroAndEnemy : MonoBehaviour
{
    protected virtual void OnTriggerEnter(Collider t)
    {
        if (t.CompareTag("Hero"))
            TriggerEnter();
        // Enemy hooks get the collider so a subclass can act on the specific enemy.
        if (t.CompareTag("Enemy"))
            TriggerEnemyEnter(t);
    }

    protected virtual void OnTriggerExit(Collider t)
    {
        if (t.CompareTag("Hero"))
            TriggerExit();

        if (t.CompareTag("Enemy"))
            TriggerEnemyExit(t);
    }

    protected virtual void OnTriggerStay(Collider t)
    {
        if (t.CompareTag("Hero"))
            TriggerStay();
        if (t.CompareTag("Enemy"))
            TriggerEnemyStay(t);
    }


    protected virtual void TriggerEnter()
    {
    }

    protected virtual void TriggerExit()
    {
    }

    protected virtual void TriggerStay()
    {
    }
    protected virtual void TriggerEnemyEnter(Collider t)
    {
    }

    protected virtual void TriggerEnemyExit(Collider t)
    {
    }

    protected virtual void TriggerEnemyStay(Collider t)
    {
    }
}
