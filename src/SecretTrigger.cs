/*
 * One-time secret discovery. On first entry it shows heroText and plays "Secret". Two seconds
 * later it grants HeroXP, disables its collider and adds one to the secrets count in HealthSystem.
 * The triggered flag is saved, so a reloaded secret cannot be collected again.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class SecretTrigger : CollidableHero, ISaveable
{
    [TextArea]
    public string heroText;
    [SerializeField]
    private bool triggered;
    public int HeroXP = 10;

    protected override void TriggerEnter()
    {
        // This guard and the flag set at the start of Trigger stop re-entry during the 2-second
        // wait from restarting the sequence.
        if (!triggered)
        {
            StartCoroutine(Trigger());
        }
    }

    public IEnumerator Trigger()
    {
        triggered = true;
        HeroText.Instance.hero(heroText, .5f);
        AudioManager.Instance.PlaySound2D("Secret");
        // XP, the collider change and the secret count all wait for this pause after the message.
        yield return new WaitForSeconds(2);
        XPSystem.Instance.GainExp(HeroXP);
        GetComponent<Collider>().enabled = false;
        HealthSystem.Instance.UpdateSecrets(1);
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

            // Loading only disables the collider. XP and the secret count are not applied again.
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
