/*
 * Marks a door on the map the first time the hero enters its trigger, then disables its collider
 * so it fires only once. The triggered flag goes through the save system, and LoadState disables
 * the collider again for a door already seen.
 */
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class MapDoorTrigger : CollidableHero, ISaveable
{
    public bool triggered = false;

    protected override void TriggerEnter()
    {
        triggered = true;
        Map.Instance.AddDoorTile(gameObject);
        GetComponent<Collider>().enabled = false;
    }

    public virtual object SaveState() {

        return new TriggerData {
            triggered = triggered
        };
    }

    public virtual void LoadState(object state) {
        var triggerData = (TriggerData)state;
        triggered = triggerData.triggered;

        // Disconnect this collider so it no longer collides with hero
        if(triggered)
            GetComponent<Collider>().enabled = false;
    }

    public bool NeedsToBeSaved() {
        return true;
    }

    public bool NeedsReinstantiation() {
        return false;
    }

    public void GotAddedAsChild(GameObject obj, GameObject hisParent) {}

    public void PostInstantiation(object state) {
        var triggerData = (TriggerData)state;
    }

    /// <summary>
    /// Serializable so the save system can store the flag.
    /// </summary>
    [System.Serializable]
    private struct TriggerData
    {
        public bool triggered;
    }
}
