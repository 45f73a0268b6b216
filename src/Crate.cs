/*
 * Opens the crate once on trigger entry: it plays the open animation and sound, shows a flash for
 * 0.3 seconds, waits Delay seconds, then spawns one random Loot prefab lootOffset above itself and
 * plays a ping. The Looted flag is saved and restored through ISaveable, so a loaded crate shows
 * as already open.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class Crate : CollidableHero, ISaveable
{
    [Header("Destination Animation")]
    public GameObject flashPrefab;
    public float Delay = .4f;
    public GameObject[] Loot;
    public float lootOffset;
    public bool keepOpen = true;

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
        // With keepOpen true the crate stays visually open after the hero leaves.
        if (!keepOpen)
        {
            animator.Play("Close");
            AudioManager.Instance.PlaySound2D("Crate");
        }
    }

    IEnumerator GetLoot()
    {
        if (!Looted)
        {
            Looted = true;
            animator.Play("Open");
            AudioManager.Instance.PlaySound2D("Crate");
            var obj= Instantiate(flashPrefab, new Vector3(transform.position.x, transform.position.y + lootOffset, transform.position.z), transform.rotation);
            Destroy(obj, .3f);
            yield return new WaitForSeconds(Delay);
            // The integer Random.Range excludes its upper bound, so three entries give index 0, 1
            // or 2; an empty array spawns nothing but still pings.
            var loot = Loot.Length > 0 ? Loot[Random.Range(0, Loot.Length)] : null;
            if (loot)
            {
                Instantiate(loot, new Vector3(transform.position.x, transform.position.y + lootOffset, transform.position.z), transform.rotation);
            }
            AudioManager.Instance.PlaySound2D("Ping");
        }
        yield return null;
    }

    [System.Serializable]
    private struct CrateData
    {
        public bool Looted;
    }

    public object SaveState()
    {
        return new CrateData()
        {
            Looted = Looted,
        };
    }

    public void LoadState(object state)
    {
        // Assumes the state came from SaveState; any other type throws an InvalidCastException.
        var data = (CrateData)state;
        Looted = data.Looted;
        if (Looted)
        {
            // Shows the open pose without sound, flash or loot.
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
        var data = (CrateData)state;
    }
}
