/*
 * Serializable pairing of an inventory item object with a name.
 */
using SaveLoadSystem;
using UnityEngine;

[RequireComponent(typeof(SaveableEntity))]
[System.Serializable]
public class ingameItem
{
    public GameObject inventoryItem;
    public string name = "Item";

}
