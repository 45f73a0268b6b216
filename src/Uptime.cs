/*
 * Counts play time in whole seconds and shows it as hours:minutes:seconds in a Text on the same
 * object; the seconds count is saved and loaded. LateUpdate ticks once per second of scaled game
 * time, and UpTime formats the running total.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class Uptime : MonoBehaviour, ISaveable
{
    long uptimeSeconds, uptimeMinutes, uptimeHours;
    float Seconds = 0f;
    Text upTimeText;
    float updateInterval = 1.0f;
    float timeleft;

    void Start()
    {
        upTimeText = GetComponent<Text>();
        timeleft = updateInterval;
    }

    void LateUpdate()
    {
        timeleft -= Time.deltaTime;
        if (timeleft <= 0f)
        {
            Seconds += 1;
            UpTime(Seconds);
            timeleft = updateInterval;
        }
    }

    /// <summary>
    /// Splits the total by repeated subtraction: 3725 gives 1 hour, 2 minutes and 5 seconds, shown
    /// as 01:02:05. Hours above 99 just print more digits.
    /// </summary>
    void UpTime(float seconds)
    {
        while (seconds >= 3600)
        {
            uptimeHours++;
            seconds -= 3600;
        }

        while (seconds >= 60)
        {
            uptimeMinutes++;
            seconds -= 60;
        }

        while (seconds >= 1)
        {
            uptimeSeconds++;
            seconds--;
        }
        upTimeText.text = "Play time " + uptimeHours.ToString("D2") + ":" + uptimeMinutes.ToString("D2") + ":" + uptimeSeconds.ToString("D2");

        // The three counters are reset after each call, so they act as locals and every call
        // starts from zero.
        uptimeSeconds = 0;
        uptimeMinutes = 0;
        uptimeHours = 0;
    }


    #region Save & Loading
    public object SaveState()
    {
        var state = new UptimeData()
        {
            seconds = Seconds
        };
        return state;
    }

    public void LoadState(object state)
    {
        var saveState = (UptimeData) state;
        // The text shows the loaded time at the next tick.
        Seconds = saveState.seconds;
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
        var saveState = (UptimeData) state;
    }

    [Serializable]
    private struct UptimeData
    {
        public float seconds;
    }
    #endregion
}
