/*
 * The inventory block: a corridor east of the hall with an item in each alcove on either side,
 * to pick up, use, equip and drop. Setup enters the items in the catalogue with the inventory
 * pictures InventoryManager copies into the backpack and the world items a drop leaves behind.
 */
using UnityEngine;

public static partial class DungeonScene
{
    static partial void AddInventoryArea()
    {
        // The returned area is not kept, because no case in this block looks up another cell's
        // position.
        AddArea(new[]
        {
            "#.##########",
            "#.##########",
            "#.#bhjmHMfn#",
            "#..........#",
            "#.#wxvaclei#",
            "#.##########",
            "#.##########"
        }, (c, p) =>
        {
            switch (c)
            {
                // 'b' and 'i' both place id 11, and 'h' and 'j' both place id 15. Each pair gives
                // the same catalogue item, and setup marks both items stackable.
                case 'b': WorldItem("BreadItem", 11, p); break;
                case 'h': WorldItem("HealthPotionItem1", 15, p); break;
                case 'j': WorldItem("HealthPotionItem2", 15, p); break;
                case 'm': WorldItem("ManaPotionItem", 16, p); break;
                case 'H': WorldItem("LargeHealthPotionItem", 17, p); break;
                case 'M': WorldItem("LargeManaPotionItem", 18, p); break;
                case 'f': WorldItem("FireboltScrollItem", 22, p); break;
                case 'n': WorldItem("NoteItem", 142, p); break;
                // This sword and axe use ids 30 and 31, separate from the fighting block's Sword
                // 91 and Axe 93, so each carries its own damage and cooldown.
                case 'w': WorldItem("SwordItem", 30, p); break;
                case 'x': WorldItem("AxeItem", 31, p); break;
                case 'v': WorldItem("WandItem", 40, p); break;
                case 'a': WorldItem("ArmorItem", 50, p); break;
                case 'c': WorldItem("HelmetItem", 51, p); break;
                case 'l': WorldItem("LeggingsItem", 52, p); break;
                case 'e': WorldItem("BootsItem", 53, p); break;
                case 'i': WorldItem("Bread2Item", 11, p); break;
            }
        }, () =>
        {
            // The arguments are id, prefab name, shown name, description, equip type number and
            // stackable. The stat field is set on the returned entry; for bread, Health is 5.
            InventoryAreaItem(11, "Bread", "Bread", "Fresh from the oven", 4, true).Health = 5;
            InventoryAreaItem(15, "HealthPotion", "Small health potion", "Restores some health", 4, true).Health = 10;
            InventoryAreaItem(16, "ManaPotion", "Small mana potion", "Restores some mana", 5, true).Mana = 10;
            InventoryAreaItem(17, "LargeHealthPotion", "Large health potion", "Restores much health", 4, true).Health = 25;
            InventoryAreaItem(18, "LargeManaPotion", "Large mana potion", "Restores much mana", 5, true).Mana = 25;
            // The scroll and the note set no stat field, and neither stacks.
            InventoryAreaItem(22, "FireboltScroll", "Firebolt scroll", "Teaches the firebolt spell", 10, false);
            InventoryAreaItem(142, "Note", "Note", "A crumpled note", 0, false);
            // The sword has Damage 5 with a cooldown of 1, and the axe has 8 with 1.5, so the axe
            // hits harder but less often.
            var sword = InventoryAreaItem(30, "Sword", "Sword", "A plain blade", 1, false);
            sword.Damage = 5;
            sword.coolDownTimer = 1f;
            var axe = InventoryAreaItem(31, "Axe", "Axe", "Heavy and slow", 1, false);
            axe.Damage = 8;
            axe.coolDownTimer = 1.5f;
            InventoryAreaItem(40, "Wand", "Wand", "Hums with power", 3, false).Mana = 10;
            // The armour pieces carry Armor values of 3, 1, 2 and 1, each with its own equip type
            // number: 2, 7, 8 and 9.
            InventoryAreaItem(50, "Armor", "Leather armor", "Worn but sound", 2, false).Armor = 3;
            InventoryAreaItem(51, "Helmet", "Helmet", "A dented helmet", 7, false).Armor = 1;
            InventoryAreaItem(52, "Leggings", "Leggings", "Studded leggings", 8, false).Armor = 2;
            InventoryAreaItem(53, "Boots", "Boots", "Sturdy boots", 9, false).Armor = 1;
        });
    }

    // An inventory item entered in the catalogue, with the world item a drop leaves in front.
    static InventoryItem InventoryAreaItem(int itemID, string prefabName, string itemName, string description, int equipType, bool stackable)
    {
        // The world item is the prefab name plus "Item", so id 11 gets "BreadItem", the same name
        // the 'b' pickup uses.
        InventoryItem item = ItemPrefab(itemID, prefabName, equipType);
        item.itemName = itemName;
        item.itemDescription = description;
        item.Stackable = stackable;
        item.worldItem = WorldItemPrefab(prefabName + "Item", itemID);
        return item;
    }
}
