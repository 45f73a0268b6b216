using System.IO;
using SaveLoadSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Job 4: Save game writes every saveable object's state; Load game and Continue restore it.
public class SaveTests : GameTest
{
    static HealthSystem Health => HealthSystem.Instance;

    [Fact]
    public void SaveGameThenLoadGameAndContinueRestoreTheHero()
    {
        NewGame();
        Health.TakeDamage(5f);
        XPSystem.Instance.GainExp(150);
        InventoryManager.Instance.PickupItem(15);
        InventoryManager.Instance.PickupItem(15);
        Do("press UpArrow", "wait 0.5", "press Escape", "click SaveGame", "wait 1");
        Assert.True(File.Exists(Path.Combine(DataPath, "SaveGame.json")));

        Health.TakeDamage(5f);
        Do("press DownArrow", "wait 0.5", "press Escape", "click LoadGame", "wait 2");
        Assert.Equal("Dungeon", SceneManager.GetActiveScene().name);
        Assert.Equal(15f, HealthSystem.Instance.hitPoint);
        Assert.Equal(26f, HealthSystem.Instance.maxHitPoint);
        Assert.Equal(1, HealthSystem.Instance.movesTotal);
        Assert.Equal("Level 2", Find("LevelStat").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("2", Find("Backpack1").GetComponentInChildren<InventoryItem>().Amount.text);

        // Quit and start again: Continue brings the same back.
        Runtime.Reset();
        Host.Start(DataPath);
        Do("click Continue", "wait 2");
        Assert.Equal(15f, HealthSystem.Instance.hitPoint);
        Assert.Equal("XP/Next 150/300", Find("XPStat").GetComponent<UnityEngine.UI.Text>().text);
        NoErrors();
    }

    [Fact]
    public void ContinueWithoutASaveStartsTheDungeonAsBuilt()
    {
        Do("click Continue", "wait 2");
        Assert.Equal("Dungeon", SceneManager.GetActiveScene().name);
        Assert.Equal(20f, HealthSystem.Instance.hitPoint);
        NoErrors();
    }

    [Fact]
    public void EachEntityKeepsItsIdAcrossBuildsAndTwinsGetACounter()
    {
        NewGame();
        SaveableEntity[] first = Object.FindObjectsOfType<SaveableEntity>(true);
        string slot = Find("Backpack3").GetComponent<SaveableEntity>().Id;
        Do("press Escape", "click MainMenuButton", "wait 1.5", "click NewGame", "wait 1.5");
        Assert.Equal(slot, Find("Backpack3").GetComponent<SaveableEntity>().Id);
        Assert.Equal(first.Length, Object.FindObjectsOfType<SaveableEntity>(true).Length);

        // Two objects in the same place: the second one's state is kept apart from the first's.
        Make.Add<TextTrigger>(Make.Obj("Twin"));
        Make.Add<TextTrigger>(Make.Obj("Twin"));
        SaveLoadSystem.SaveLoadSystem.SaveNew();
        string saved = File.ReadAllText(Path.Combine(DataPath, "SaveGame.json"));
        Assert.Contains("\"/Twin\"", saved);
        Assert.Contains("\"/Twin~1\"", saved);
    }
}
