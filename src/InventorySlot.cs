/*
 * Moves dragged inventory items between slots, either swapping with the item already held or
 * moving into an empty slot, and applies stat changes when an item enters or leaves an equipment
 * slot. OnDrop resolves the dragged InventoryItem and the slot it came from. It then picks one
 * branch from the six slot flags, the item's equipType and the item's in*Slot flags, updates
 * currentItem and isFull on both slots, reparents the item transforms, and calls ChangeDamage,
 * ChangeMagic and ChangeArmor, which write to the HealthSystem, HeroWeaponSlot and InventoryStats
 * singletons. SaveState stores the held item's itemID, or -1 for an empty slot. LoadState destroys
 * any item already held, has InventoryManager restore the saved item into this slot, and reapplies
 * that slot type's damage or armor and hand sprite.
 */
using SaveLoadSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// RequireComponent makes Unity add a SaveableEntity to the same GameObject; the ISaveable methods
/// at the end supply this slot's state to the save system.
/// </summary>
[RequireComponent(typeof(SaveableEntity))] public class InventorySlot : MonoBehaviour, IDropHandler, ISaveable {
    /// <summary>
    /// The item this slot holds: exchanged with the origin slot's item on a swap, and set to null
    /// on the origin slot when an item is moved out into an empty slot.
    /// </summary>
    public InventoryItem currentItem;
    /// <summary>
    /// The six slot-type flags are set per slot; a slot with none of them set is a plain bag slot,
    /// and only drops between two such slots reach the catch-all branches.
    /// </summary>
    public bool weaponSlot;
    public bool helmetSlot;
    public bool armorSlot;
    public bool legSlot;
    public bool feetSlot;
    public bool magicSlot;
    /// <summary>
    /// SaveState reads currentItem only when this is true, so it has to stay in step with
    /// currentItem; swaps leave it true on both slots, and a move into an empty slot clears it on
    /// the origin slot.
    /// </summary>
    public bool isFull;

    // Called by the event system when a dragged item is released over this slot.
    public void OnDrop(PointerEventData eventData) {
        // pointerDrag is null when the pointer was released without dragging anything, and then
        // the drop does nothing.
        if (eventData.pointerDrag != null) {
            // The dragged object is expected to carry an InventoryItem whose originalSlot points
            // at the slot it was picked up from.
            InventoryItem inventoryItem = eventData.pointerDrag.GetComponent<InventoryItem>();
            // The origin slot is found through the dragged item's originalSlot transform, so that
            // field has to be kept current whenever an item changes slot.
            InventorySlot from = inventoryItem.originalSlot.GetComponent<InventorySlot>();
            // Dropping an item back onto its own slot matches no branch and changes nothing.
            if (inventoryItem.originalSlot != transform) {
                // Exchange objects
                if (isFull) {
                    // Weapon -> Weapon !!! !!! !!!
                    if (weaponSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Weapon && from.currentItem.equipType == InventoryManager.ItemEquipType.Weapon) {
                        // Weapon swap into this weapon slot: the dragged weapon becomes this
                        // slot's item and the weapon that was here goes to the origin slot; both
                        // slots stay full.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;
                        
                        // After the exchange, currentItem is the incoming weapon and
                        // from.currentItem is the displaced one, so the equipped flags are set on
                        // one and cleared on the other.
                        currentItem.inWeaponSlot = true;
                        
                        from.currentItem.inWeaponSlot = false;

                        // Each item is reparented under its new slot, and the displaced item's
                        // originalSlot is updated so that its next drag resolves the right origin
                        // slot.
                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;
                        
                        // ChangeDamage overwrites damage with the incoming weapon's value, while
                        // ChangeMagic gets a difference; for example, incoming Mana 5 and outgoing
                        // Mana 2 raise max mana by 3.
                        ChangeDamage(inventoryItem.Damage);
                        ChangeMagic((inventoryItem.Mana - from.currentItem.Mana));
                        Sprite itemSprite = inventoryItem.GetComponent<Image>().sprite;
                        ChangeRightHandSprite.Instance.ChangeActionSprite(itemSprite); // Change Right Hand
                        AudioManager.Instance.PlaySound2D("DropMetal");
                    }
                    else if (!weaponSlot && currentItem.equipType == InventoryManager.ItemEquipType.Weapon && inventoryItem.equipType == InventoryManager.ItemEquipType.Weapon && inventoryItem.inWeaponSlot == true) {
                        // Reverse weapon swap: this is a bag slot holding a weapon, and the
                        // dragged weapon comes from the weapon slot, so the weapon that was here
                        // gets equipped in the origin slot.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;
                        
                        currentItem.inWeaponSlot = false;

                        from.currentItem.inWeaponSlot = true;

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;
                        
                        // The stats now come from from.currentItem, the weapon just equipped;
                        // unequipping Mana 4 for a bag weapon with Mana 1 gives ChangeMagic(1 - 4)
                        // = -3.
                        ChangeDamage(from.currentItem.Damage);
                        ChangeMagic((from.currentItem.Mana - inventoryItem.Mana));
                        Sprite itemSprite = from.currentItem.GetComponent<Image>().sprite;
                        ChangeRightHandSprite.Instance.ChangeActionSprite(itemSprite); // Change Right Hand
                        AudioManager.Instance.PlaySound2D("DropMetal");
                    }
                    // Magic -> Magic !!! !!! !!!
                    else if (magicSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Magic && from.currentItem.equipType == InventoryManager.ItemEquipType.Magic) {
                        // Magic swap into this magic slot follows the weapon swap pattern, but it
                        // changes armor as well as mana and sets the left-hand sprite instead of
                        // damage.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;
                        
                        currentItem.inMagicSlot = true;
                        
                        from.currentItem.inMagicSlot = false;

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;
                        
                        ChangeMagic((inventoryItem.Mana - from.currentItem.Mana));
                        // The armor change is the difference between the incoming and outgoing
                        // items: incoming Armor 3 replacing Armor 5 gives ChangeArmor(-2).
                        ChangeArmor(inventoryItem.Armor - from.currentItem.Armor);
                        Sprite itemSprite = inventoryItem.GetComponent<Image>().sprite;
                        ChangeLeftHandSprite.Instance.ChangeActionSprite(itemSprite); // Change Left Hand
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (!magicSlot && currentItem.equipType == InventoryManager.ItemEquipType.Magic && inventoryItem.equipType == InventoryManager.ItemEquipType.Magic && inventoryItem.inMagicSlot == true) {
                        // Reverse magic swap: the dragged item leaves the magic slot and this
                        // slot's magic item gets equipped there, so the deltas use
                        // from.currentItem minus inventoryItem.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;
                        
                        currentItem.inMagicSlot = false;

                        from.currentItem.inMagicSlot = true;

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;
                        
                        ChangeMagic((from.currentItem.Mana - inventoryItem.Mana));
                        ChangeArmor(from.currentItem.Armor - inventoryItem.Armor);
                        Sprite itemSprite = from.currentItem.GetComponent<Image>().sprite;
                        ChangeLeftHandSprite.Instance.ChangeActionSprite(itemSprite); // Change Left Hand
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    // Armor -> Armor !!! !!! !!!
                    else if (armorSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Armor && from.currentItem.equipType == InventoryManager.ItemEquipType.Armor) {
                        // Armor swap: the same exchange with the armor flag, applying armor and
                        // mana differences, and with no hand sprite.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;
                        
                        currentItem.inArmorSlot = true;
                        from.currentItem.inArmorSlot = false;
                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;

                        ChangeArmor(inventoryItem.Armor - from.currentItem.Armor);
                        ChangeMagic((inventoryItem.Mana - from.currentItem.Mana));
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (!armorSlot && currentItem.equipType == InventoryManager.ItemEquipType.Armor && inventoryItem.equipType == InventoryManager.ItemEquipType.Armor && inventoryItem.inArmorSlot == true) {
                        // Reverse armor swap, with the deltas taken from the item now equipped in
                        // the origin slot.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;

                        currentItem.inArmorSlot = false;
                        from.currentItem.inArmorSlot = true;  

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;

                        ChangeArmor(from.currentItem.Armor - inventoryItem.Armor);
                        ChangeMagic((from.currentItem.Mana - inventoryItem.Mana));
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    // Helmet -> Helmet !!! !!! !!!
                    else if (helmetSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Helmet && from.currentItem.equipType == InventoryManager.ItemEquipType.Helmet) {
                        // Helmet swap, with the same stat handling as the armor swap.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;
                        
                        currentItem.inHelmetSlot = true;
                        from.currentItem.inHelmetSlot = false;
                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;

                        ChangeArmor(inventoryItem.Armor - from.currentItem.Armor);
                        ChangeMagic((inventoryItem.Mana - from.currentItem.Mana));
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (!helmetSlot && currentItem.equipType == InventoryManager.ItemEquipType.Helmet && inventoryItem.equipType == InventoryManager.ItemEquipType.Helmet && inventoryItem.inHelmetSlot == true) {
                        // Reverse helmet swap from the helmet slot onto a bag slot holding a
                        // helmet.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;

                        currentItem.inHelmetSlot = false;
                        from.currentItem.inHelmetSlot = true;  

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;

                        ChangeArmor(from.currentItem.Armor - inventoryItem.Armor);
                        ChangeMagic((from.currentItem.Mana - inventoryItem.Mana));
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
 
                    // Leg -> Leg !!! !!! !!!
                    else if (legSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Leg && from.currentItem.equipType == InventoryManager.ItemEquipType.Leg) {
                        // Leg swap, with the same stat handling as the armor swap.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;
                        
                        currentItem.inLegSlot = true;
                        from.currentItem.inLegSlot = false;
                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;

                        ChangeArmor(inventoryItem.Armor - from.currentItem.Armor);
                        ChangeMagic((inventoryItem.Mana - from.currentItem.Mana));
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (!legSlot && currentItem.equipType == InventoryManager.ItemEquipType.Leg && inventoryItem.equipType == InventoryManager.ItemEquipType.Leg && inventoryItem.inLegSlot == true) {
                        // Reverse leg swap, with the deltas computed from the leg item now in the
                        // origin slot.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;

                        currentItem.inLegSlot = false;
                        from.currentItem.inLegSlot = true;  

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;

                        ChangeArmor(from.currentItem.Armor - inventoryItem.Armor);
                        ChangeMagic((from.currentItem.Mana - inventoryItem.Mana));
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    // Boot -> Boot !!! !!! !!!
                    else if (feetSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Boot && from.currentItem.equipType == InventoryManager.ItemEquipType.Boot) {
                        // Feet swap; the feet slot accepts items whose equipType is Boot.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;
                        
                        currentItem.inFeetSlot = true;
                        from.currentItem.inFeetSlot = false;
                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;

                        ChangeArmor(inventoryItem.Armor - from.currentItem.Armor);
                        ChangeMagic((inventoryItem.Mana - from.currentItem.Mana));
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (!feetSlot && currentItem.equipType == InventoryManager.ItemEquipType.Boot && inventoryItem.equipType == InventoryManager.ItemEquipType.Boot && inventoryItem.inFeetSlot == true) {
                        // Reverse feet swap from the feet slot onto a bag slot holding a boot
                        // item.
                        var previousItem = currentItem;
                        currentItem = inventoryItem;
                        from.currentItem = previousItem;

                        currentItem.inFeetSlot = false;
                        from.currentItem.inFeetSlot = true;  

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        from.currentItem.transform.SetParent(from.transform);
                        from.currentItem.originalSlot = from.transform;

                        ChangeArmor(from.currentItem.Armor - inventoryItem.Armor);
                        ChangeMagic((from.currentItem.Mana - inventoryItem.Mana));
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    // Other stuff !!! !!! !!!
                    else {
                        // A plain swap is allowed only when neither item carries any equipped
                        // flag; this keeps an equipped item from leaving its slot without its
                        // stats being removed. Otherwise the drop is ignored.
                        if (!from.currentItem.inArmorSlot && !from.currentItem.inWeaponSlot && !from.currentItem.inMagicSlot && !from.currentItem.inHelmetSlot && !from.currentItem.inLegSlot && !from.currentItem.inFeetSlot && !currentItem.inWeaponSlot && !currentItem.inArmorSlot && !currentItem.inMagicSlot && !currentItem.inHelmetSlot && !currentItem.inLegSlot && !currentItem.inFeetSlot) // dirty ha ha ha
                        {
                            // A plain exchange between bag slots, with no stat or sprite changes.
                            var previousItem = currentItem;
                            currentItem = inventoryItem;
                            from.currentItem = previousItem;

                            eventData.pointerDrag.transform.SetParent(gameObject.transform);
                            from.currentItem.transform.SetParent(from.transform);
                            from.currentItem.originalSlot = from.transform;
                            AudioManager.Instance.PlaySound2D("ItemMove");
                        }
                    }
                }

                // Simple transfer !!! !!! !!!
                else if (!isFull) {
                    // Weapon hand
                    if (weaponSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Weapon) {
                        // Move into an empty slot: the origin slot is emptied first, then this
                        // slot takes the item, and the item's originalSlot is pointed here.
                        from.isFull = false;
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inWeaponSlot = true;

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        // When equipping into an empty weapon slot, damage is set to the weapon's
                        // value and its mana is added in full.
                        ChangeDamage(inventoryItem.Damage);
                        ChangeMagic(inventoryItem.Mana);
                        Sprite itemSprite = inventoryItem.GetComponent<Image>().sprite;
                        ChangeRightHandSprite.Instance.ChangeActionSprite(itemSprite); // Change Right Hand
                        AudioManager.Instance.PlaySound2D("DropMetal");
                    }
                    else if (from.weaponSlot && inventoryItem.inWeaponSlot && !armorSlot && !magicSlot && !helmetSlot && !legSlot && !feetSlot) {
                        // Weapon hand
                        from.isFull = false;
                        // Unequip the weapon into an empty slot: the item must come from the
                        // weapon slot with its flag set, and this slot must have no other
                        // equipment flag.
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inWeaponSlot = false;

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        // Damage is reset to 1 rather than reduced by the weapon's value, because
                        // ChangeDamage sets an absolute value; the weapon's mana is subtracted and
                        // the right-hand sprite is reset.
                        ChangeDamage(1);
                        ChangeMagic(-inventoryItem.Mana);
                        ChangeRightHandSprite.Instance.DefaultActionSprite();
                        AudioManager.Instance.PlaySound2D("DropMetal");
                    }
                    else if (magicSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Magic) {
                        // WANDS AND CO
                        from.isFull = false;
                        // Equipping a magic item into the empty magic slot adds its mana and armor
                        // and shows it in the left hand.
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inMagicSlot = true;

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        ChangeMagic(inventoryItem.Mana);
                        ChangeArmor(inventoryItem.Armor);
                        Sprite itemSprite = inventoryItem.GetComponent<Image>().sprite;
                        ChangeLeftHandSprite.Instance.ChangeActionSprite(itemSprite); // Change Left Hand
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (from.magicSlot && inventoryItem.inMagicSlot && !armorSlot && !weaponSlot && !helmetSlot && !legSlot && !feetSlot) {
                        // WANDS AND CO
                        from.isFull = false;
                        // Unequipping a magic item subtracts exactly what equipping added: a wand
                        // with Mana 3 and Armor 1 gives max mana -3 and armor -1.
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inMagicSlot = false;

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        

                        ChangeMagic(-inventoryItem.Mana);
                        ChangeArmor(-inventoryItem.Armor);
                        ChangeLeftHandSprite.Instance.DefaultActionSprite();
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    // Armor
                    else if (armorSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Armor) {
                        // Equipping armor into the empty armor slot adds the item's armor and
                        // mana.
                        from.isFull = false;
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inArmorSlot = true; 

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        ChangeArmor(inventoryItem.Armor);
                        ChangeMagic(inventoryItem.Mana);
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (from.armorSlot && inventoryItem.inArmorSlot && !weaponSlot && !magicSlot && !helmetSlot && !legSlot && !feetSlot) {
                        // ARMOR
                        from.isFull = false;
                        // Unequipping armor into a slot without an equipment flag removes its
                        // armor and mana.
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inArmorSlot = false;
                        

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        ChangeArmor(-inventoryItem.Armor);
                        ChangeMagic(-inventoryItem.Mana);
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                     // Helmet
                    else if (helmetSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Helmet) {
                        // Equipping into the empty helmet slot adds the helmet's armor and mana.
                        from.isFull = false;
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inHelmetSlot = true; 

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        ChangeArmor(inventoryItem.Armor);
                        ChangeMagic(inventoryItem.Mana);
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (from.helmetSlot && inventoryItem.inHelmetSlot && !weaponSlot && !magicSlot && !armorSlot && !legSlot && !feetSlot) {
                        // HELMET
                        from.isFull = false;
                        // Unequipping the helmet reverses the amounts added on equip.
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inHelmetSlot = false;
                        

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        ChangeArmor(-inventoryItem.Armor);
                        ChangeMagic(-inventoryItem.Mana);
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    // Leg
                    else if (legSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Leg) {
                        // Equipping into the empty leg slot adds the item's armor and mana.
                        from.isFull = false;
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inLegSlot = true; 

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        ChangeArmor(inventoryItem.Armor);
                        ChangeMagic(inventoryItem.Mana);
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (from.legSlot && inventoryItem.inLegSlot && !weaponSlot && !magicSlot && !armorSlot && !helmetSlot && !feetSlot) {
                        // LEG
                        from.isFull = false;
                        // Unequipping the leg item reverses the amounts added on equip.
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inLegSlot = false;
                        

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        ChangeArmor(-inventoryItem.Armor);
                        ChangeMagic(-inventoryItem.Mana);
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    // Feet
                    else if (feetSlot && inventoryItem.equipType == InventoryManager.ItemEquipType.Boot) {
                        // Equipping into the empty feet slot adds the boot item's armor and mana.
                        from.isFull = false;
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inFeetSlot = true; 

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        ChangeArmor(inventoryItem.Armor);
                        ChangeMagic(inventoryItem.Mana);
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    else if (from.feetSlot && inventoryItem.inFeetSlot && !weaponSlot && !magicSlot && !armorSlot && !helmetSlot && !legSlot) {
                        // FEET
                        from.isFull = false;
                        // Unequipping the boot item reverses the amounts added on equip.
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;
                        
                        currentItem.inFeetSlot = false;
                        

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        
                        ChangeArmor(-inventoryItem.Armor);
                        ChangeMagic(-inventoryItem.Mana);
                        AudioManager.Instance.PlaySound2D("DropItem");
                    }
                    // Other stuff !!! !!! !!!
                    else if (!from.armorSlot && !armorSlot && !from.weaponSlot && !weaponSlot && !from.magicSlot && !magicSlot && !from.helmetSlot && !helmetSlot && !from.legSlot && !legSlot && !from.feetSlot && !feetSlot) {
                        // A plain move happens only when neither slot has an equipment flag, so a
                        // mismatched drop does nothing: a sword dragged from the bag onto an empty
                        // helmet slot matches no branch.
                        from.isFull = false;
                        from.currentItem = null;
                        isFull = true;
                        currentItem = inventoryItem;

                        eventData.pointerDrag.transform.SetParent(gameObject.transform);
                        currentItem.originalSlot = transform;
                        AudioManager.Instance.PlaySound2D("ItemMove");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes a delta, so callers pass positive values on equip, negative values on unequip and
    /// differences on swaps; the panel then shows HealthSystem's armorTotal rather than the delta.
    /// </summary>
    private void ChangeArmor(int Armor) {
        HealthSystem.Instance.UpdateArmor(Armor);
        InventoryStats.Instance.Armor("Armor " + HealthSystem.Instance.armorTotal);
    }

    /// <summary>
    /// Overwrites the hero's damage instead of adding to it, so callers pass a weapon's full damage
    /// value, or 1 when the weapon slot is emptied.
    /// </summary>
    private void ChangeDamage(int Damage) {
        HeroWeaponSlot.Instance.Damage = Damage;
        InventoryStats.Instance.Damage("Damage " + Damage);
    }

    /// <summary>
    /// Adds the delta straight to maxManaPoint and refreshes HealthSystem's graphics; a value of -3
    /// lowers the cap by 3.
    /// </summary>
    private void ChangeMagic(int Mana) {
        HealthSystem.Instance.maxManaPoint += Mana;
        HealthSystem.Instance.UpdateGraphics();
    }

    // Saveable Methods
    [System.Serializable]
    struct ItemData {
        /// <summary>
        /// -1 marks an empty slot; LoadState restores only values of 0 or more.
        /// </summary>
        public int itemID;
    }

    /// <summary>
    /// isFull is read through GetComponent, which on a GameObject with a single InventorySlot
    /// returns this same component; currentItem is read only when the slot is full.
    /// </summary>
    public virtual object SaveState() {
        InventorySlot inventorySlot = GetComponent<InventorySlot>();
        if (inventorySlot.isFull == true) {
            return new ItemData() { 
                itemID = currentItem.itemID
            };
        } else {
            return new ItemData() { 
                itemID = -1
            };
        }
        
    }

    /// <summary>
    /// The cast expects the ItemData written by SaveState; a saved -1 leaves the slot exactly as it
    /// is, without clearing it.
    /// </summary>
    public virtual void LoadState(object state) {
        var itemData = (ItemData)state;
        if (itemData.itemID >= 0) {
            InventorySlot inventorySlot = GetComponent<InventorySlot>();
            // An item already in the slot is removed first, and its armor is taken off for the
            // armor-bearing slot types so that the armor added below is not counted twice.
            if (inventorySlot.isFull == true) {
                if (magicSlot || armorSlot || helmetSlot || legSlot || feetSlot) {
                    ChangeArmor(-currentItem.Armor);
                }
                // Unity's Destroy takes effect at the end of the frame, but currentItem and isFull
                // are cleared at once so that the slot reads as empty from here on.
                Destroy(currentItem.gameObject);
                currentItem = null;
                isFull = false;
            }
            // The lines after this read currentItem, so RestoreItem is relied on to place the item
            // in this slot and set it.
            InventoryManager.Instance.RestoreItem(itemData.itemID, inventorySlot);

            // Reapplies the equip effects for the slot type: a weapon slot sets damage, the
            // right-hand sprite and the item's equipped flag.
            if (weaponSlot) {
                ChangeDamage(currentItem.Damage);
                Sprite itemSprite = currentItem.GetComponent<Image>().sprite;
                ChangeRightHandSprite.Instance.ChangeActionSprite(itemSprite); // Change Right Hand
                currentItem.inWeaponSlot = true;
            }

            // A magic slot reapplies the item's armor, shows it in the left hand and marks it as
            // equipped.
            if (magicSlot) {
                ChangeArmor(currentItem.Armor);
                Sprite itemSprite = currentItem.GetComponent<Image>().sprite;
                ChangeLeftHandSprite.Instance.ChangeActionSprite(itemSprite); // Change Left Hand
                currentItem.inMagicSlot = true;
            }
            // The armor, helmet, leg and feet slots each reapply the item's armor and set the
            // matching equipped flag.
            if (armorSlot) {
                ChangeArmor(currentItem.Armor);
                currentItem.inArmorSlot = true;
            }
            if (helmetSlot) {
                ChangeArmor(currentItem.Armor);
                currentItem.inHelmetSlot = true;
            }
            if (legSlot) {
                ChangeArmor(currentItem.Armor);
                currentItem.inLegSlot = true;
            }
            if (feetSlot) {
                ChangeArmor(currentItem.Armor);
                currentItem.inFeetSlot = true;
            }

        }
    }

    /// <summary>
    /// Every slot is written to the save data, including empty slots, which save as -1.
    /// </summary>
    public bool NeedsToBeSaved() {
        return true;
    }

    /// <summary>
    /// Slots already exist in the scene, so loading only restores their state and does not recreate
    /// them.
    /// </summary>
    public bool NeedsReinstantiation() {
        return false;
    }

    public void GotAddedAsChild(GameObject obj, GameObject hisParent) {
    }

    public void PostInstantiation(object state) {
        ItemData itemData = (ItemData)state; // CAUTION: NullReferenceException, if null (but should not be)
    }


   
}
