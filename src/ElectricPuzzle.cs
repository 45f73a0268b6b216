/*
 * Switches a trap object off when TriggerEnter is called and keeps that on/off state across saves.
 * trapActive starts true, and TriggerEnter clears it and deactivates Trap. SaveState packs the
 * flag into a ClickTrapData struct, and LoadState reads it back and applies it to Trap through
 * ActivateTrap.
 */
using UnityEngine;
using SaveLoadSystem;
using Newtonsoft.Json;

[RequireComponent(typeof(SaveableEntity))]
public class ElectricPuzzle : MonoBehaviour, ISaveable
{
    public GameObject Trap;
    public bool trigger;
    public bool triggered;
    public int HeroXP;


    public void TriggerEnter()
    {
        Trap.SetActive(false);
        trapActive = false;
    }


    /// <summary>
    /// Keeps the Trap object's active state and trapActive in step, so after a load the scene shows
    /// the saved value.
    /// </summary>
    private void ActivateTrap(bool activate)
    {
        if (activate)
        {
            Trap.SetActive(true);
            trapActive = true;
        }
        else
        {
            Trap.SetActive(false);
            trapActive = false;
        }
    }


    public virtual object SaveState()
    {
        ClickTrapData trapData = new ClickTrapData
        {
            trapActive = trapActive
        };

        return trapData;
    }


    public virtual void LoadState(object state)
    {
        // The cast expects the ClickTrapData that SaveState returned; any other object throws
        // InvalidCastException.
        var trapData = (ClickTrapData)state;

        trapActive = trapData.trapActive;
        ActivateTrap(trapActive);
    }


    [System.Serializable]
    private struct ClickTrapData
    {
        public bool trapActive;
    }


    public bool trapActive = true;


    #region Boilerplate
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
        var entityState = (ClickTrapData)state;
    }
    #endregion
}
