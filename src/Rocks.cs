/*
 * One-shot cave-in. When the hero enters, it plays a sound, shakes the camera, shows a message and
 * activates RockPile, then disables its own collider so it cannot fire again. The triggered flag
 * is saved, and LoadState restores the rock pile and the disabled collider.
 */
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class Rocks : CollidableHero, ISaveable
{
    [TextArea]
    [SerializeField]
    private bool triggered;

    public GameObject RockPile;

    protected override void TriggerEnter()
    {
        triggered = true;
        AudioManager.Instance.PlaySound2D("Rocks");
        // Disabling the collider makes this volume fire once.
        GetComponent<Collider>().enabled = false;
        RockPile.SetActive(true);
        Shaker.Instance.Shake(0.5f, 0.03f);
        HeroText.Instance.hero("Damned! I'm trapped!", .5f);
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

            // Restores only the visible result. There is no sound, shake or text on load.
            GetComponent<Collider>().enabled = false;
            RockPile.SetActive(true);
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
