/*
 * The inventory jobs: picking items up, using, equipping and dropping them, and the branches they
 * rest on: stacking, a full backpack and swapping equipped items. The inventory block's corridor
 * runs along tile row z 6, with items in the alcoves at z 7 (north) and z 5 (south).
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : GameTest
{
    /// <summary>
    /// The InventoryItem child of a slot, or null when the slot is empty.
    /// </summary>
    static InventoryItem In(string slot) => Find(slot).GetComponentInChildren<InventoryItem>();

    /// <summary>
    /// The stack count as the slot's text shows it.
    /// </summary>
    static string Amount(string slot) => In(slot).Amount.text;

    static string Shown(string name) => Find(name).GetComponent<Text>().text;

    static void Take(params int[] itemIDs)
    {
        // Puts items straight into the inventory by id and fails on any pickup that is refused.
        foreach (int id in itemIDs) Assert.True(InventoryManager.Instance.PickupItem(id));
    }

    [Fact]
    public void ClickingItemsInFrontPutsThemInTheBackpackAndStacksStackables()
    {
        NewGame();
        // The walk ends facing a health potion and clicks it. Then the hero turns with D and
        // clicks a second potion, which stacks onto the first.
        Do("press UpArrow", "wait 0.4", "press UpArrow", "wait 0.4", "press UpArrow", "wait 0.4", "press UpArrow", "wait 0.4",
           "press UpArrow", "wait 0.4", "press RightArrow", "wait 0.4", "press UpArrow", "wait 0.4", "press UpArrow", "wait 0.4",
           "press UpArrow", "wait 0.4", "press LeftArrow", "wait 0.4", "click", "wait 0.3", "press D", "wait 0.4", "click", "wait 0.3");
        Assert.Equal("HealthPotion(Clone)", In("Backpack1").name);
        Assert.Equal("2", Amount("Backpack1"));
        Assert.Null(In("Backpack2"));
        Assert.True(Said("sound Sign"));
        // A picked-up item is moved to height -100.
        Assert.Equal(-100f, Find("HealthPotionItem2").transform.position.y);
        NoErrors();
    }

    [Fact]
    public void AFullBackpackSaysSoAndLeavesTheItemButStillStacks()
    {
        NewGame();
        // The small potion (15) and eleven swords (30) fill all 12 backpack slots.
        Take(15, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30);
        // From tile (5, 6), facing north, the potion there still stacks onto slot 1, so no "full"
        // message appears.
        PlaceHero(5, 6);
        Do("click", "wait 0.3");
        Assert.Equal("2", Amount("Backpack1"));
        Assert.False(Said("text HeroText: The inventory is full"));
        PlaceHero(6, 6);
        Do("click", "wait 0.3");
        Assert.True(Said("text HeroText: The inventory is full"));
        // At (6, 6) the mana potion cannot be taken: it stays on its alcove tile, z 7, and its
        // collider stays on.
        Assert.Equal(7 * 4f, Find("ManaPotionItem").transform.position.z);
        Assert.True(Find("ManaPotionItem").GetComponent<Collider>().enabled);
        NoErrors();
    }

    [Theory]
    [InlineData(16, "ManaPotion", true)]
    [InlineData(17, "LargeHealthPotion", false)]
    public void PotionsRestoreAndCountDownOrAreSavedWhenFull(int itemID, string prefab, bool mana)
    {
        NewGame();
        Take(itemID, itemID);
        HealthSystem health = HealthSystem.Instance;
        // Both values start at 5, so the one this potion does not restore must stay at 5.
        health.hitPoint = 5f;
        health.manaPoint = 5f;
        Do("click " + prefab + "(Clone)");
        Assert.True(Said("sound Gulp"));
        Assert.Equal("1", Amount("Backpack1"));
        Assert.True(mana ? health.manaPoint > 5f : health.hitPoint > 5f);
        Assert.Equal(5f, mana ? health.hitPoint : health.manaPoint);
        health.hitPoint = health.maxHitPoint;
        health.manaPoint = health.maxManaPoint;
        Do("click " + prefab + "(Clone)");
        // With health and mana full, the potion is refused and the stack stays at 1.
        Assert.Equal("You don't need this! Save it for later..", Shown("InventoryLogText"));
        Assert.Equal("1", Amount("Backpack1"));
        NoErrors();
    }

    [Fact]
    public void ScrollsNeedASpellBookNotesShowAndHoverShowsTheTooltip()
    {
        NewGame();
        // The firebolt scroll, a note and a small potion go into slots 1 to 3 in that order.
        Take(22, 142, 15);
        Do("hover Backpack3");
        Assert.StartsWith("Small health potion - Restores some health\n", Shown("InventoryLogText"));
        Do("click FireboltScroll(Clone)");
        Assert.Equal("You need a spellbook to learn this spell", Shown("InventoryLogText"));
        Assert.NotNull(In("Backpack1"));
        MagicSpellBook.Instance.SpellBook = true;
        Do("click FireboltScroll(Clone)");
        Assert.Equal("You have learned the firebolt spell", Shown("InventoryLogText"));
        Assert.True(Said("sound Secret"));
        // Learning the spell uses up the scroll and frees its slot.
        Assert.False(Find("Backpack1").GetComponent<InventorySlot>().isFull);
        Do("click Note(Clone)");
        Assert.Equal(new Vector3(-60f, 60f, 0f), Find("Note").transform.localPosition);
        NoErrors();
    }

    [Fact]
    public void EquippingChangesDamageManaArmorAndHandsAndUnequippingReversesIt()
    {
        NewGame();
        // A sword, a wand and four armour pieces land in slots 1 to 6.
        Take(30, 40, 50, 51, 52, 53);
        Do("press I", "wait 0.5", "drag Backpack1 WeaponSlot", "drag Backpack2 MagicSlot", "drag Backpack3 ArmorSlot",
           "drag Backpack4 HelmetSlot", "drag Backpack5 LegSlot", "drag Backpack6 FeetSlot");
        Assert.Equal(5, HeroWeaponSlot.Instance.Damage);
        Assert.Equal("Damage 5", Shown("DamageStat"));
        // The wand raises maximum mana from 20 to 30.
        Assert.Equal(30f, HealthSystem.Instance.maxManaPoint);
        Assert.Equal(7, HealthSystem.Instance.armorTotal);
        Assert.Equal("Armor 7", Shown("ArmorStat"));
        Assert.Equal("Sword", Find("WeaponHand").GetComponent<Image>().sprite.name);
        Assert.Equal("Wand", Find("MagicHand").GetComponent<Image>().sprite.name);
        Do("drag WeaponSlot Backpack1", "drag MagicSlot Backpack2", "drag ArmorSlot Backpack3",
           "drag HelmetSlot Backpack4", "drag LegSlot Backpack5", "drag FeetSlot Backpack6");
        // Damage 1 and the bare-hand sprites are what remain once every slot is emptied.
        Assert.Equal(1, HeroWeaponSlot.Instance.Damage);
        Assert.Equal(20f, HealthSystem.Instance.maxManaPoint);
        Assert.Equal("Armor 0", Shown("ArmorStat"));
        Assert.Equal("RightHand", Find("WeaponHand").GetComponent<Image>().sprite.name);
        Assert.Equal("LeftHand", Find("MagicHand").GetComponent<Image>().sprite.name);
        NoErrors();
    }

    [Fact]
    public void EquippedItemsSwapWithTheirKindAndStayOutOfOtherSlots()
    {
        NewGame();
        Take(30, 31, 40);
        // Dragging the axe onto the equipped sword swaps them, and damage becomes the axe's 8.
        Do("drag Backpack1 WeaponSlot", "drag Backpack2 WeaponSlot");
        Assert.Equal("Axe(Clone)", In("WeaponSlot").name);
        Assert.Equal("Sword(Clone)", In("Backpack2").name);
        Assert.Equal(8, HeroWeaponSlot.Instance.Damage);
        Do("drag WeaponSlot Backpack2");
        Assert.Equal("Sword(Clone)", In("WeaponSlot").name);
        Assert.Equal(5, HeroWeaponSlot.Instance.Damage);
        // A weapon or wand dragged onto a slot of another kind stays where it was, along with its
        // stats.
        Do("drag Backpack3 MagicSlot", "drag WeaponSlot FeetSlot", "drag MagicSlot HelmetSlot");
        Assert.Null(In("FeetSlot"));
        Assert.Null(In("HelmetSlot"));
        Assert.Equal(5, HeroWeaponSlot.Instance.Damage);
        Assert.Equal(30f, HealthSystem.Instance.maxManaPoint);
        NoErrors();
    }

    [Fact]
    public void DroppingPutsTheItemOrWholeStackInFrontAndReversesItsStats()
    {
        NewGame();
        Take(30, 15, 15);
        // Stands on tile (2, 6) facing east, so dropped items land on the tile ahead.
        PlaceHero(2, 6, 90f);
        // The equipped sword is dropped from its slot, and the two-potion stack from the backpack.
        Do("drag Backpack1 WeaponSlot", "drag WeaponSlot DropArea", "drag Backpack2 DropArea");
        Assert.Equal(1, HeroWeaponSlot.Instance.Damage);
        Assert.Equal("RightHand", Find("WeaponHand").GetComponent<Image>().sprite.name);
        Assert.True(Said("text InventoryLogText: Small health potion dropped"));
        Assert.Equal(new Vector3(9.5f, 1f, 24f), Find("SwordItem(Clone)").transform.position);
        Assert.Null(In("WeaponSlot"));
        // The whole stack of two potions was dropped, not just one.
        Assert.Null(In("Backpack2"));
        Do("wait 0.1", "click", "wait 0.3");
        // One click takes the sword back into slot 1, and slot 2 holds the two potions again.
        Assert.Equal("Sword(Clone)", In("Backpack1").name);
        Assert.Equal("2", Amount("Backpack2"));
        NoErrors();
    }
}
