/*
 * Trigger volume that starts or stops the WallProjectileTrapMulti found on itself or a parent,
 * depending on triggerStart.
 */
using UnityEngine;

public class WallProjectileTrapMultiTrigger : MonoBehaviour
{
    public bool triggerStart;

    private WallProjectileTrapMulti WallProjectileTrapMulti;

    private void Awake()
    {
        WallProjectileTrapMulti = GetComponentInParent<WallProjectileTrapMulti>();
    }

    /// <summary>
    /// Any collider that enters counts, not only the hero.
    /// </summary>
    private void OnTriggerEnter(Collider t)
    {
        if (triggerStart)
        {
            WallProjectileTrapMulti.TriggerStart();
        }
        else
        {
            WallProjectileTrapMulti.TriggerStop();
        }
    }
}
