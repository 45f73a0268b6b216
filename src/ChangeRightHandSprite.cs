/*
 * Swaps the right-hand action icon between a given sprite and its default, which InventoryDrop
 * restores when a weapon is dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeRightHandSprite : MonoBehaviour
{
    public static ChangeRightHandSprite Instance;

    public Image image;

    public Sprite defaultImage;

    private void Awake()
    {
        Instance = this;
    }

    public void ChangeActionSprite(Sprite newWeaponImage)
    {
        image.sprite = newWeaponImage;
    }

    public void DefaultActionSprite()
    {
        image.sprite = defaultImage;
    }
}
