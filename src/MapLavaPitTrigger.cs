/*
 * Puts a lava pit on the map the first time the hero touches it. TriggerEnter sets triggered,
 * registers the object through Map.Instance.AddLavaPitTile, disables the collider so the trigger
 * fires once, then casts four rays to find the surrounding walls and sends the matching tile index
 * to Map.Instance.AddDrawMapTile. Through ISaveable only the triggered flag is saved; loading a
 * true flag disables the collider but does not call Map.
 */
using UnityEngine;
using SaveLoadSystem;
using System;

[RequireComponent(typeof(SaveableEntity))]
public class MapLavaPitTrigger : CollidableHero, ISaveable
{
    [Serializable]
    private struct TriggerData
    {
        public bool triggered;
    }

    public bool triggered = false;


    /// <summary>
    /// The pit is registered before the wall check, so it is added even when no tile index matches.
    /// </summary>
    protected override void TriggerEnter()
    {
        triggered = true;
        Map.Instance.AddLavaPitTile(gameObject);
        GetComponent<Collider>().enabled = false;
        RayCastCheck();
    }

    private void RayCastCheck()
    {
        // No rotation reset happens here, so these local axes follow the object's rotation; north
        // comes from local down and south from local up.
        west = CheckObsticle(castDistance, transform.TransformDirection(Vector3.left));
        north = CheckObsticle(castDistance, transform.TransformDirection(Vector3.down));
        east = CheckObsticle(castDistance, transform.TransformDirection(Vector3.right));
        south = CheckObsticle(castDistance, transform.TransformDirection(Vector3.up));

        // 0 means open, 1 to 4 one wall (north, east, south, west), 5 to 10 two walls, 11 to 14
        // three walls; for example, north and east walls give 7.
        if (!west && !north && !east && !south) { Map.Instance.AddDrawMapTile(gameObject, 0); return; }

        if (!west && north && !east && !south) { Map.Instance.AddDrawMapTile(gameObject, 1); return; }
        if (!west && !north && east && !south) { Map.Instance.AddDrawMapTile(gameObject, 2); return; }
        if (!west && !north && !east && south) { Map.Instance.AddDrawMapTile(gameObject, 3); return; }
        if (west && !north && !east && !south) { Map.Instance.AddDrawMapTile(gameObject, 4); return; }

        if (!west && north && !east && south) { Map.Instance.AddDrawMapTile(gameObject, 5); return; }
        if (west && !north && east && !south) { Map.Instance.AddDrawMapTile(gameObject, 6); return; }
        if (!west && north && east && !south) { Map.Instance.AddDrawMapTile(gameObject, 7); return; }
        if (!west && !north && east && south) { Map.Instance.AddDrawMapTile(gameObject, 8); return; }
        if (west && !north && !east && south) { Map.Instance.AddDrawMapTile(gameObject, 9); return; }
        if (west && north && !east && !south) { Map.Instance.AddDrawMapTile(gameObject, 10); return; }

        if (west && !north && east && south) { Map.Instance.AddDrawMapTile(gameObject, 11); return; }
        if (west && north && !east && south) { Map.Instance.AddDrawMapTile(gameObject, 12); return; }
        if (west && north && east && !south) { Map.Instance.AddDrawMapTile(gameObject, 13); return; }
        if (!west && north && east && south) { Map.Instance.AddDrawMapTile(gameObject, 14); return; }

        // All four walls match no branch and only log.
        print("Error");
    }

    [Header("Physics RayCast")]
    public float castDistance = 4f;
    bool west = false;
    bool north = false;
    bool east = false;
    bool south = false;
    /// <summary>
    /// True only when the first hit within Distance is tagged Wall; endPos is a direction.
    /// </summary>
    bool CheckObsticle(float Distance, Vector3 endPos)
    {
        if (Physics.Raycast(transform.position, endPos, out RaycastHit hit, Distance))
        {
            if (hit.transform.tag == "Wall")
            {
                return true;
            }

            return false;
        }
        else
        {
            return false;
        }
    }

    public virtual object SaveState()
    {
        return new TriggerData
        {
            triggered = this.triggered
        };
    }

    public virtual void LoadState(object state)
    {
        var triggerData = (TriggerData)state;
        triggered = triggerData.triggered;
        if (triggered) { GetComponent<Collider>().enabled = false; }
    }

    public bool NeedsToBeSaved() { return true; }
    public bool NeedsReinstantiation() { return false; }
    public void GotAddedAsChild(GameObject obj, GameObject hisParent) { }

    public void PostInstantiation(object state)
    {
        var triggerData = (TriggerData)state;
    }
}
