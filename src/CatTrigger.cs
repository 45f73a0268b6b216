/*
 * Plays a one-time "Meow" sound when the hero enters this trigger and then turns its collider off.
 * The triggered flag is saved and restored, so after a load the collider stays off.
 */
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class CatTrigger : CollidableHero, ISaveable
{
    [SerializeField] bool triggered;

    [System.Serializable]
    private struct TriggerData
    {
        public bool triggered;
    }

    protected override void TriggerEnter()
    {
        triggered = true;
        AudioManager.Instance.PlaySound2D("Meow");
        // Turning the collider off stops later entries from firing the sound again.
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
        // The cast throws unless state is the TriggerData boxed by SaveState.
        var saveData = (TriggerData)state;
        this.triggered = saveData.triggered;
        if (triggered)
        {
            GetComponent<Collider>().enabled = false;
        }
    }

    public bool NeedsToBeSaved()
    {
        return true;
    }

    public bool NeedsReinstantiation()
    {
        return false;
    }

    public void GotAddedAsChild(GameObject obj, GameObject hisParent)
    {

    }

    public void PostInstantiation(object state)
    {
        var saveData = (TriggerData)state;
    }

}
