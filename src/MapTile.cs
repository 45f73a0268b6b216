/*
 * Saves a freshly constructed MapTileData with nothing assigned, while LoadState and
 * PostInstantiation only cast the state back, so no tile values are restored.
 */
using UnityEngine;
using SaveLoadSystem;

[RequireComponent(typeof(SaveableEntity))]
public partial class MapTile : MonoBehaviour
{
    public object SaveState()
    {
        var state = new MapTileData();

        return state;
    }

    public void LoadState(object state)
    {
        // The cast throws if the state is another type.
        var restoredData = (MapTileData)state;
    }

    public bool NeedsToBeSaved() { return true; }
    public bool NeedsReinstantiation() { return false; }
    public void GotAddedAsChild(GameObject obj, GameObject hisParent) { }

    public void PostInstantiation(object state)
	{
        var triggerData = (MapTileData)state;
    }
}
