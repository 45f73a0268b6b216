/*
 * Toggles a torch between lit and unlit on each click by swapping which child objects are active,
 * and saves whether it is lit. ActivateTorch is the single place that changes the visuals: clicks
 * call it with sound, and LoadState calls it silently to match the saved state.
 */
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class TriggerTorch : Clickable, ISaveable
{
    public GameObject TorchLit;
    public GameObject TorchUnlit;
    public GameObject TorchEffects;
    public Collider TorchCollider;
    /// <summary>
    /// Starts true, but the visuals only follow it once a click or a load calls ActivateTorch, so
    /// the scene's initial child states must match.
    /// </summary>
    [SerializeField]
    private bool torchActive = true;


    protected override void OnClick()
    {
        ActivateTorch(!torchActive, true);
    }

    private void ActivateTorch(bool activate, bool audio)
    {
        if (audio)
        {
            // The same sound plays whether the torch is being lit or put out.
            AudioManager.Instance.PlaySound2D("TorchOut");
        }

        if (activate)
        {
            TorchUnlit.SetActive(false);
            TorchLit.SetActive(true);
            TorchEffects.SetActive(true);
            torchActive = true;
        }

        else
        {
            TorchLit.SetActive(false);
            TorchEffects.SetActive(false);
            TorchUnlit.SetActive(true);
            torchActive = false;
        }
    }

    [System.Serializable]
    private struct TorchData
    {
        public bool torchActive;
    }

    public virtual object SaveState()
    {
        var torchData = new TorchData()
        {
            torchActive = torchActive
        };
        return torchData;
    }

    public virtual void LoadState(object state)
    {
        var torchData = (TorchData)state;
        torchActive = torchData.torchActive;
        // Both outcomes pass false for audio, so restoring a save makes no sound.
        if (torchActive)
        {
            ActivateTorch(true, false);
        }
        else if (!torchActive)
        {
            ActivateTorch(false, false);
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
        var torchData = (TorchData)state;
    }
}
