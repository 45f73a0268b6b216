/*
 * Drop target that throws out an inventory item dragged onto this area. It frees the slot the drag
 * began in, passes the item to InventoryManager.DropItem, and then undoes the item's stat effects
 * according to its equip flag. Dropping a weapon resets damage and the right-hand icon, and armor
 * pieces subtract armor and mana. Magic items subtract mana and armor and reset the left-hand
 * icon, and anything else only frees the slot. Each equipped branch plays a drop sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryDrop : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            InventoryItem item = eventData.pointerDrag.GetComponent<InventoryItem>();

            // originalSlot is the parent recorded in OnBeginDrag, so this is the slot the drag
            // started from.
            InventorySlot slot = item.originalSlot.GetComponent<InventorySlot>();
            // Restores the raycast blocking that OnBeginDrag turned off.
            item.canvasGroup.blocksRaycasts = true;

            if (item.inWeaponSlot)
            {
                slot.isFull = false;
                slot.currentItem = null;
                InventoryManager.Instance.DropItem(item);

                // Damage is assigned outright, so a dropped weapon leaves 1 regardless of its own
                // Damage.
                ChangeDamage(1);
                ChangeMagic(-item.Mana);

                ChangeRightHandSprite.Instance.DefaultActionSprite();

                AudioManager.Instance.PlaySound2D("DropMetal");
            }
            else if (item.inArmorSlot)
            {
                slot.isFull = false;
                slot.currentItem = null;
                InventoryManager.Instance.DropItem(item);

                ChangeArmor(-item.Armor);
                ChangeMagic(-item.Mana);

                AudioManager.Instance.PlaySound2D("DropItem");
            }
            else if (item.inHelmetSlot)
            {
                slot.isFull = false;
                slot.currentItem = null;
                InventoryManager.Instance.DropItem(item);

                ChangeArmor(-item.Armor);
                ChangeMagic(-item.Mana);

                AudioManager.Instance.PlaySound2D("DropItem");
            }
            else if (item.inLegSlot)
            {
                slot.isFull = false;
                slot.currentItem = null;
                InventoryManager.Instance.DropItem(item);

                ChangeArmor(-item.Armor);
                ChangeMagic(-item.Mana);

                AudioManager.Instance.PlaySound2D("DropItem");
            }
            else if (item.inFeetSlot)
            {
                slot.isFull = false;
                slot.currentItem = null;
                InventoryManager.Instance.DropItem(item);

                ChangeArmor(-item.Armor);
                ChangeMagic(-item.Mana);

                AudioManager.Instance.PlaySound2D("DropItem");
            }
            else if (item.inMagicSlot)
            {
                slot.isFull = false;
                slot.currentItem = null;
                InventoryManager.Instance.DropItem(item);

                ChangeMagic(-item.Mana);
                ChangeArmor(-item.Armor);

                ChangeLeftHandSprite.Instance.DefaultActionSprite();

                AudioManager.Instance.PlaySound2D("DropItem");
            }
            else
            {
                slot.currentItem = null;
                slot.isFull = false;
                InventoryManager.Instance.DropItem(item);
            }
        }
    }

    private void ChangeArmor(int Armor)
    {
        HealthSystem.Instance.UpdateArmor(Armor);
        // Shows the running total from HealthSystem rather than the delta passed in.
        InventoryStats.Instance.Armor("Armor " + HealthSystem.Instance.armorTotal);
    }

    private void ChangeDamage(int Damage)
    {
        HeroWeaponSlot.Instance.Damage = Damage;
        InventoryStats.Instance.Damage("Damage " + Damage.ToString());
    }

    private void ChangeMagic(int Mana)
    {
        // Mana is a delta: dropping an item with Mana 5 lowers maxManaPoint by 5, and then the
        // display is refreshed.
        HealthSystem.Instance.maxManaPoint += Mana;
        HealthSystem.Instance.UpdateGraphics();
    }
}
