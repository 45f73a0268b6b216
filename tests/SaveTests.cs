/*
 * Builds a state that differs from a new game in health, experience, inventory, moves and level
 * objects, and saves it from the in-game menu. It then spoils that state and checks that Load
 * game, and Continue after a restart, bring it back. SaveGame.json under DataPath is the file
 * checked. The second test runs Continue on a fresh start.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Job 4: Save game writes every saveable object's state; Load game and Continue restore it.
public class SaveTests : GameTest
{
    static HealthSystem Health => HealthSystem.Instance;

    [Fact]
    public void SaveGameThenLoadGameAndContinueRestoreTheHeroAndTheLevel()
    {
        NewGame();
        // The hero takes 5 damage and 150 XP; the XP reaches level 2, where maximum health is 26
        // and the XP bar reads 150/300.
        Health.TakeDamage(5f);
        XPSystem.Instance.GainExp(150);
        // Two pickups of item 15 stack to an amount of 2 in the first backpack slot.
        InventoryManager.Instance.PickupItem(15);
        InventoryManager.Instance.PickupItem(15);
        Do("press UpArrow", "wait 0.5");

        // Take the copper key, open the key door with it, and play on until the old footprint
        // is gone from the level.
        Beside("CopperKeyPickup", -1f, 0f, 90f);
        Do("click", "wait 0.2", "press UpArrow", "wait 0.4", "press UpArrow", "wait 0.4", "press UpArrow", "wait 0.4", "click", "wait 62");
        // The footprint is removed during the 62 s wait, and checking this before saving makes its
        // absence part of the saved level.
        Assert.Null(Find("OldFootPrint"));
        float health = Health.hitPoint;
        Do("press Escape", "click SaveGame", "wait 1");
        Assert.True(File.Exists(Path.Combine(DataPath, "SaveGame.json")));

        Health.TakeDamage(5f);
        // Damage and a step taken after saving, which loading must undo.
        Do("press DownArrow", "wait 0.5", "press Escape", "click LoadGame", "wait 2");
        Assert.Equal("Dungeon", SceneManager.GetActiveScene().name);
        Assert.Equal(health, HealthSystem.Instance.hitPoint);
        Assert.Equal(26f, HealthSystem.Instance.maxHitPoint);
        // The moves counter reads the saved value, without the step back.
        Assert.Equal(3, HealthSystem.Instance.movesTotal);
        Assert.Equal("Level 2", Find("LevelStat").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("2", Find("Backpack1").GetComponentInChildren<InventoryItem>().Amount.text);
        Assert.False(Find("DoorKeyCollider").activeSelf);
        // The door panel keeps its opened height, 3.45 above y 2, to two decimals.
        Assert.Equal(2f + 3.45f, Find("DoorKeyPanel").transform.position.y, 2);
        Assert.False(Find("CopperKeyPickup").GetComponent<Collider>().enabled);

        // Quit and start again: Continue brings the same back.
        Runtime.Reset();
        Host.Start(DataPath);
        Do("click Continue", "wait 2");
        Assert.Equal(health, HealthSystem.Instance.hitPoint);
        Assert.Equal("XP/Next 150/300", Find("XPStat").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(Find("DoorKeyCollider").activeSelf);
        Assert.False(Find("CopperKeyPickup").GetComponent<Collider>().enabled);
        NoErrors();
    }

    [Fact]
    public void ContinueWithoutASaveStartsTheDungeonAsBuilt()
    {
        Do("click Continue", "wait 2");
        Assert.Equal("Dungeon", SceneManager.GetActiveScene().name);
        // Without a save, the hero has the starting 20 hit points.
        Assert.Equal(20f, HealthSystem.Instance.hitPoint);
        NoErrors();
    }
}
