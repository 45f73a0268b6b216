/*
 * Gives a one-time random loot drop when the hero enters the trigger. GetLoot shows a flash raised
 * by lootOffset, waits Delay seconds, then spawns one random entry of Loot at the same spot and
 * plays "Ping". The private Looted flag stops any later drop. SaveState and LoadState carry that
 * flag, so a looted barrel stays empty after a reload. Unlike Chest and Crate, loading plays no
 * animation, because the barrel has no animator.
 */
using System.Collections;
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
public class Barrel : CollidableHero, ISaveable
{
    [Header("Destination Animation")]
    public GameObject flashPrefab;
    public float Delay = .4f;
    public GameObject[] Loot;
    public float lootOffset;
    public bool KeepOpen;

    [SerializeField]
    private bool Looted = false;

    protected override void TriggerEnter()
    {
        // Runs as a coroutine so the Delay wait does not block the physics callback.
        StartCoroutine(GetLoot());
    }

    IEnumerator GetLoot()
    {
        if (!Looted && Loot != null)
        {
            // Set before the first yield. A second entry during the Delay wait therefore finds it
            // true and spawns nothing more.
            Looted = true;
            var obj = Instantiate(flashPrefab, new Vector3(transform.position.x, transform.position.y + lootOffset, transform.position.z), transform.rotation);
            Destroy(obj, .3f);
            yield return new WaitForSeconds(Delay);
            // Random.Range with ints excludes the upper bound, so 3 entries give an index of 0, 1
            // or 2. An empty array gives null, and no loot is spawned.
            var loot = Loot.Length > 0 ? Loot[Random.Range(0, Loot.Length)] : null;
            if (loot)
            {
                Instantiate(loot, new Vector3(transform.position.x, transform.position.y + lootOffset, transform.position.z), transform.rotation);
            }
            // Plays even when no loot prefab was picked.
            AudioManager.Instance.PlaySound2D("Ping");
        }
        yield return null;
    }

    [System.Serializable]
    private struct BarrelData
    {
        public bool Looted;
    }

    public object SaveState()
    {
        return new BarrelData()
        {
            Looted = Looted,
        };
    }

    public void LoadState(object state)
    {
        // Unboxing needs state to be a BarrelData as produced by SaveState. Any other type throws
        // InvalidCastException.
        var data = (BarrelData)state;
        Looted = data.Looted;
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
        var data = (BarrelData)state;
    }
}
