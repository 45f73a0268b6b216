/*
 * Turns a clickable object into an inventory pickup: a click asks InventoryManager to take itemID,
 * and only when that succeeds is the object marked collected, moved away and then hidden. The
 * collected flag is saved, and LoadState reruns the same hiding step for items taken earlier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public class Pickup : Clickable, ISaveable
{
    public int itemID;

    /// <summary>
    /// A point far below the scene origin; the item is moved here at once so it leaves view before
    /// its components are switched off.
    /// </summary>
    Vector3 blackHole = new Vector3(0, -100f, 0);

    bool pickupSuccess;

    [SerializeField]
    private bool collected;


    protected override void OnClick()
    {
        // A false result leaves the item where it is, still clickable.
        pickupSuccess = InventoryManager.Instance.PickupItem(itemID);
        if (pickupSuccess) OnCollect("Sign");
    }

    protected virtual void OnCollect(string sound)
    {
        collected = true;
        AudioManager.Instance.PlaySound2D(sound);
        StartCoroutine(DisableItem());

    }

    IEnumerator DisableItem()
    {
        transform.position = blackHole;
        // Collider and sprite are disabled 0.05 seconds after the move rather than in the same
        // frame.
        yield return new WaitForSeconds(0.05f);
        GetComponent<Collider>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = (false);
        yield return null;
    }


    [System.Serializable]
    private struct PickupData
    {
        public bool collected;
    }

    public virtual object SaveState()
    {
        var pickupData = new PickupData()
        {
            collected = collected
        };
        return pickupData;
    }

    public virtual void LoadState(object state)
    {
        var itemData = (PickupData)state;
        collected = itemData.collected;
        if (collected)
        {
            StartCoroutine(DisableItem());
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
        var itemData = (PickupData)state;
    }
}
