/*
 * Shows heroText once when the hero first enters, plays "Secret", and disables its own collider.
 * The triggered flag is saved, and LoadState disables the collider again so the message does not
 * repeat after a reload.
 */
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class TextTrigger : CollidableHero, ISaveable
{
    [TextArea]
    public string heroText;
    [SerializeField]
    private bool triggered;

    protected override void TriggerEnter()
    {
        // There is no triggered check here. The one-shot behaviour comes from the collider being
        // disabled below.
        triggered = true;
        HeroText.Instance.hero(heroText, .5f);
        AudioManager.Instance.PlaySound2D("Secret");
        GetComponent<Collider>().enabled = false;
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

            // The message is not shown again on load. Only the collider is turned off.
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
