/*
 * Plays an opening animation the first time the hero enters, and can release one loot prefab.
 * TriggerExit plays "Close" only when keepOpen is false. The Looted flag, persisted through
 * SaveState and LoadState, keeps the chest from paying out twice. A loaded looted chest jumps to
 * its open pose with "OpenFast".
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class Chest : CollidableHero, ISaveable
{
    [Header("Destination Animation")]
    public GameObject flashPrefab;
    public float Delay = .4f;
    public Vector3 lootOffset = new Vector3(0, 2, 0);
    public bool keepOpen = true;

    [Header("Loot")]
    public GameObject Loot;

    [SerializeField]
    private bool Looted = false;

    [Header("Connect the Animator")]
    public Animator animator;

    protected override void TriggerEnter()
    {
        StartCoroutine(GetLoot());
    }

    protected override void TriggerExit()
    {
        // With keepOpen true (the default), leaving the trigger has no effect and the chest stays
        // open.
        if (!keepOpen)
        {
            animator.Play("Close");
            AudioManager.Instance.PlaySound2D("ChestClose");
        }
    }

    IEnumerator GetLoot()
    {
        if (!Looted)
        {
            Looted = true;
            animator.Play("Open");
            AudioManager.Instance.PlaySound2D("ChestOpen");
            // With no Loot assigned, the chest still opens and plays its sound but skips the
            // flash, the waits and "Ping".
            if (Loot)
            {
                // Two waits: the flash appears after Delay and the loot after twice Delay. With
                // 0.4 that is 0.4 s and 0.8 s.
                yield return new WaitForSeconds(Delay);
                var obj =Instantiate(flashPrefab, transform.position + lootOffset, transform.rotation);
                Destroy(obj, .3f);
                yield return new WaitForSeconds(Delay);
                // Uses the prefab's own rotation, unlike the flash, which takes the chest's
                // rotation.
                Instantiate(Loot, transform.position + lootOffset, Loot.transform.rotation);
                AudioManager.Instance.PlaySound2D("Ping");
            }
        }
        yield return null;
    }

    [System.Serializable]
    private struct ChestData
    {
        public bool Looted;
    }

    public virtual object SaveState()
    {
        return new ChestData()
        {
            Looted = Looted,
        };
    }

    public virtual void LoadState(object state)
    {
        var data = (ChestData)state;
        Looted = data.Looted;
        if (Looted)
        {

            // Shows the open pose without replaying the normal opening or its sound.
            animator.Play("OpenFast");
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
        var data = (ChestData)state;
    }
}
