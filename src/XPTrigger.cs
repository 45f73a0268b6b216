/*
 * Grants HeroXP the first time the hero enters, then disables its collider. The triggered flag is
 * saved, and LoadState re-disables the collider without granting XP again.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class XPTrigger : CollidableHero, ISaveable
{
    [SerializeField]
    private bool triggered;
    public int HeroXP = 10;

    protected override void TriggerEnter()
    {
        if (!triggered)
        {
            // The coroutine does its work before its only yield, so XP is granted during this
            // call.
            StartCoroutine(Trigger());
        }
    }

    public IEnumerator Trigger()
    {
        // Flag set first, so the guard in TriggerEnter blocks any repeat.
        triggered = true;
        XPSystem.Instance.GainExp(HeroXP);
        GetComponent<Collider>().enabled = false;
        yield return null;
    }

    [System.Serializable]
    private struct TriggerData
    {
        public bool triggered;
    }

    public virtual object SaveState()
    {
        return new TriggerData()
        {
            triggered = triggered,
        };
    }

    public virtual void LoadState(object state)
    {
        var data = (TriggerData)state;
        triggered = data.triggered;
        if (triggered)
        {

            // Loading never grants XP. It only keeps the volume inert.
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
        var data = (TriggerData)state;
    }

}
