/*
 * Records stairs on the map once: when the hero triggers them, the flag is set,
 * Map.Instance.AddStairsTile receives this object, and the collider is disabled so the trigger
 * cannot fire again. Only the flag is saved and loaded.
 */
using UnityEngine;
using SaveLoadSystem;
using System;

[RequireComponent(typeof(SaveableEntity))]
public class MapStairsTrigger : CollidableHero, ISaveable
{
    [Serializable]
    private struct TriggerData
    {
        public bool triggered;
    }

    public bool triggered;

    protected override void TriggerEnter()
    {
        triggered = true;
        Map.Instance.AddStairsTile(gameObject);
        GetComponent<Collider>().enabled = false;
    }

    public virtual object SaveState()
    {
        return new TriggerData
        {
            triggered = this.triggered
        };
    }

    public virtual void LoadState(object state)
    {
        var triggerData = (TriggerData)state;
        triggered = triggerData.triggered;
        // Restoring true turns the collider off again but does not re-add the stairs to Map.
        if (triggered) { GetComponent<Collider>().enabled = false; }
    }

    public bool NeedsToBeSaved() { return true; }
    public bool NeedsReinstantiation() { return false; }
    public void GotAddedAsChild(GameObject obj, GameObject hisParent) { }

    public void PostInstantiation(object state)
    {
        var triggerData = (TriggerData)state;
    }
}
