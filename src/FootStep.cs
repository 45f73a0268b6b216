/*
 * Counts a footprint's lifetime down one second at a time and destroys it when spent, saving the
 * remaining seconds so a load can restore them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class FootStep : MonoBehaviour, ISaveable
{
    public float TimeToLive = 60;

    void Start()
    {
        // The countdown copies TimeToLive here, so a restored value only sets the lifetime if
        // LoadState runs before Start.
        StartCoroutine(CountDownLifetime(TimeToLive));
    }

    IEnumerator CountDownLifetime(float timer)
    {
        // The loop also runs at zero, so 60 gives 61 one-second waits before Destroy.
        while (timer >= 0)
        {
            yield return new WaitForSeconds(1);
            // Decremented alongside the local timer so SaveState captures the seconds left.
            TimeToLive = TimeToLive - 1;
            timer = timer - 1;
        }
        Destroy(gameObject);
        yield return null;
    }

    [System.Serializable]
    private struct FootStepData
    {
        public float TimeToLive;
    }

    public virtual object SaveState()
    {
        var footStepData = new FootStepData()
        {
            TimeToLive = TimeToLive
        };
        return footStepData;
    }

    public virtual void LoadState(object state)
    {
        var footStepData = (FootStepData)state;
        TimeToLive = footStepData.TimeToLive;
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
        var footStepData = (FootStepData)state;
    }
}
