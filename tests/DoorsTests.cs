/*
 * Doors and puzzles (job 21): each door or wall of the Doors block opens on what its code asks
 * for and stays shut otherwise, closes where its code says, and gives XP where its code does.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DoorsTests : GameTest
{
    // Clicks what the hero faces from the tile south of a thing set in a wall.
    void ClickInWall(string name)
    {
        // The target tile is half a tile south, rounded to a whole tile, and facing 0 degrees
        // turns the hero toward the wall object. The plain click then acts on what is in front.
        Beside(name, 0f, -0.5f, 0f);
        Do("click");
    }

    /// <summary>
    /// A door counts as shut while the object named after it plus "Collider" is active.
    /// </summary>
    static bool Shut(string door) => Find(door + "Collider").activeSelf;

    /// <summary>
    /// Counts the DoorOpen lines in the log. Tests expect 1 after StepOnTwice, so stepping off and
    /// back on within the delay must not open the door a second time.
    /// </summary>
    static int Opened() => Runtime.Lines.Count(l => l == "sound DoorOpen");

    /// <summary>
    /// The XP label's text as shown, such as "XP/Next 10/100".
    /// </summary>
    static string XP() => Find("XPStat").GetComponent<UnityEngine.UI.Text>().text;

    // Steps onto the tile west of a walk-up door, off it and back on, all within its delay.
    static void StepOnTwice(string door)
    {
        Beside(door, -1f, 0f, 90f);
        Beside(door, -2f, 0f, 90f);
        Beside(door, -1f, 0f, 90f);
    }

    /// <summary>
    /// Backpack slots 1 to 12 are searched by item id. Empty slots have no InventoryItem child and
    /// are skipped.
    /// </summary>
    static bool InBackpack(int id)
    {
        for (int i = 1; i <= 12; i++)
        {
            var item = Find("Backpack" + i).GetComponentInChildren<InventoryItem>();
            if (item != null && item.itemID == id) return true;
        }
        return false;
    }

    void PickUp(string pickup)
    {
        // Stands one tile west of the pickup facing east, clicks it, and waits 0.2 seconds for it
        // to reach the backpack.
        Beside(pickup, -1f, 0f, 90f);
        Do("click", "wait 0.2");
    }

    [Fact]
    public void KeyDoorOpensWithItsKey()
    {
        NewGame();
        PickUp("CopperKeyPickup");
        Assert.True(InBackpack(3));
        // Three steps forward end against the shut key door: the hero stops one tile short of it
        // in x and a bump sound is logged.
        Do("press UpArrow", "wait 0.4", "press UpArrow", "wait 0.4", "press UpArrow", "wait 0.4");
        Assert.Equal(Tile("DoorKey").x - 1f, Hero.transform.position.x / 4f, 2);
        Assert.True(Said("sound WallBump"));

        // With the copper key (id 3) in the backpack, the click opens the door and uses up the
        // key, so the next step reaches the door's own tile.
        Do("click", "wait 1.2", "press UpArrow", "wait 0.4");
        Assert.True(Said("sound Key") && Said("sound DoorOpen"));
        Assert.False(InBackpack(3));
        Assert.False(Shut("DoorKey"));
        Assert.Equal(Tile("DoorKey").x, Hero.transform.position.x / 4f, 2);
        // DoorLock stays shut because the copper key opens only DoorKey.
        Assert.True(Shut("DoorLock"));
        NoErrors();
    }

    [Fact]
    public void MainDoorOpensForTheHeroAndAnIqEnemyAndClosesAfterItsDelay()
    {
        NewGame();
        var guard = Find("Guard").GetComponent<EnemyAI>();
        // The guard is switched off first so that only the hero's steps can open the door while
        // its timing is checked.
        guard.enabled = false;
        StepOnTwice("DoorMain");
        Do("wait 1.2");
        Assert.False(Shut("DoorMain"));
        Assert.Equal(1, Opened());
        // Another 3.5 seconds after opening, the door has closed again by itself.
        Do("wait 3.5");
        Assert.True(Shut("DoorMain") && Said("sound DoorClose"));

        // One tile back, out of the door's reach, the hero wakes the guard behind the door, which
        // comes to it; without IQ it leaves the door shut, with IQ it opens it on its next try.
        Beside("DoorMain", -2f, 0f, 90f);
        guard.IQ = false;
        guard.enabled = true;
        Do("wait 2");
        Assert.True(Shut("DoorMain"));
        guard.IQ = true;
        // Polls in 0.1-second steps, at most 150 times (15 seconds), and stops as soon as the door
        // opens.
        for (int i = 0; i < 150 && Shut("DoorMain"); i++) Do("wait 0.1");
        Assert.False(Shut("DoorMain"));
        NoErrors();
    }

    /// <summary>
    /// DoorHaste shuts again after its delay, while DoubleDoorLever stays open.
    /// </summary>
    [Theory]
    [InlineData("DoorHaste", true)]
    [InlineData("DoubleDoorLever", false)]
    public void WalkUpDoorsOpenForTheHeroAndCloseWhereTheirCodeSays(string door, bool closes)
    {
        NewGame();
        Find("Guard").GetComponent<EnemyAI>().enabled = false; // it would open DoorMain
        // The 2-second wait lets every door settle shut before the first check.
        Do("wait 2");
        Assert.True(Shut(door));
        StepOnTwice(door);
        Do("wait 1.2");
        Assert.False(Shut(door));
        Assert.Equal(1, Opened());
        Do("wait 3.5");
        Assert.Equal(closes, Shut(door));
        NoErrors();
    }

    [Fact]
    public void LockRefusesNoKeyAndTheWrongKey()
    {
        NewGame();
        Beside("DoorLock", -1f, 0f, 90f);
        Do("click", "wait 1.2");
        Assert.True(Shut("DoorLock") && Said("text HeroText: You need the right key to open this door"));

        PickUp("CopperKeyPickup");
        Beside("DoorLock", -1f, 0f, 90f);
        // The log is emptied so that the second refusal is shown to be a new line rather than the
        // first one.
        Forget();
        Do("click", "wait 1.2");
        Assert.True(Shut("DoorLock") && Said("text HeroText: You need the right key to open this door"));
        // The wrong key stays in the backpack after the refusal.
        Assert.True(InBackpack(3));

        PickUp("RubyKeyPickup");
        Beside("DoorLock", -1f, 0f, 90f);
        Do("click", "wait 1.2");
        // The ruby key (id 5) opens the lock and is used up, while the copper key (id 3) is kept.
        Assert.False(Shut("DoorLock"));
        Assert.False(InBackpack(5));
        Assert.True(InBackpack(3));
        NoErrors();
    }

    [Fact]
    public void GemDoorOpensOnlyWithAllThreeGemsSet()
    {
        NewGame();
        ClickInWall("DoorGemsSocket1");
        Assert.True(Said("text HeroText: You need to find something that fits in the hole"));
        PickUp("Gem1Pickup");
        PickUp("Gem2Pickup");
        PickUp("Gem3Pickup");
        ClickInWall("DoorGemsSocket1");
        // With two of the three sockets filled, the door stays shut even though gems 148 and 150
        // have already left the backpack.
        ClickInWall("DoorGemsSocket3");
        Do("wait 1.2");
        Assert.True(Shut("DoorGems"));
        Assert.False(InBackpack(148) || InBackpack(150));
        ClickInWall("DoorGemsSocket2");
        Do("wait 1.2");
        Assert.False(Shut("DoorGems"));
        // Filling the last socket opens the door and raises XP from 0 to 10.
        Assert.True(Said("text XPStat: XP/Next 10/100"));
        NoErrors();
    }

    /// <summary>
    /// Stands on each numbered plate in the given order, facing east, then waits 1.2 seconds for
    /// the door to react.
    /// </summary>
    void Walk(string plates, params int[] order)
    {
        foreach (int plate in order)
        {
            Beside(plates + plate, 0f, 0f, 90f);
        }
        Do("wait 1.2");
    }

    [Fact]
    public void PlatesOutOfOrderResetTheirPuzzles()
    {
        NewGame();
        // Plate 3 before plate 2 breaks the order: the door stays shut and plate 1's light goes
        // off as its puzzle resets.
        Walk("SpiderPressurePlate", 1, 3, 2, 4);
        Assert.True(Shut("SpiderPressurePlate"));
        Assert.False(Find("SpiderPressurePlate1").GetComponent<Light>().enabled);
        Walk("SpiderPressurePlate", 1, 2, 3, 4);
        Assert.False(Shut("SpiderPressurePlate"));

        // The ninth plate before the eighth is wrong. The order 3, 5, 6, 8 opens the door.
        Walk("DoorPressurePlate", 3, 5, 6, 9, 8);
        Assert.True(Shut("DoorPressurePlate"));
        Walk("DoorPressurePlate", 3, 5, 6, 8);
        Assert.False(Shut("DoorPressurePlate"));
        // Both solved plate puzzles together bring XP to 20.
        Assert.True(Said("text XPStat: XP/Next 20/100"));
        NoErrors();
    }

    [Fact]
    public void WrongLeverPatternKeepsTheWallUp()
    {
        NewGame();
        // Clicking all four levers is a wrong pattern, so after 4.5 seconds the wall is still at
        // height 2.
        for (int i = 1; i <= 4; i++) ClickInWall("LeverPuzzleLever" + i);
        Do("wait 4.5");
        Assert.Equal(2f, Find("LeverPuzzleWall").transform.position.y, 2);
        Assert.True(Said("anim LeverPuzzleLever1 Lever1Off"));

        // A second click on lever 2 toggles it back, and that pattern lowers the wall to -2, plays
        // the moving sound and gives 10 XP.
        ClickInWall("LeverPuzzleLever2");
        Do("wait 4.5");
        Assert.Equal(-2f, Find("LeverPuzzleWall").transform.position.y, 2);
        Assert.True(Said("sound MovingWall") && Said("text XPStat: XP/Next 10/100"));
        NoErrors();
    }

    [Fact]
    public void BouldersOffThePlatesKeepTheDoorsShut()
    {
        NewGame();
        Do("wait 2");
        Assert.True(Shut("Door1Boulders") && Shut("Door3Boulders"));

        // Each boulder leaves its plate and comes back within the door's delay: one opening.
        GameObject boulder = Find("Door1Boulder");
        boulder.transform.position = Find("Door1Plate").transform.position;
        Do("wait 0.1");
        // Minus 4 on x moves the boulder one tile west, off its plate.
        boulder.transform.position += new Vector3(-4f, 0f, 0f);
        Do("wait 0.1");
        boulder.transform.position = Find("Door1Plate").transform.position;
        Do("wait 1.2");
        Assert.False(Shut("Door1Boulders"));
        // One opening gives 10 XP once, even though the boulder reached the plate twice.
        Assert.Equal("XP/Next 10/100", XP());
        boulder.transform.position += new Vector3(-4f, 0f, 0f);
        Do("wait 0.5");
        // Moving the boulder off again shuts the door within 0.5 seconds.
        Assert.True(Shut("Door1Boulders"));

        Transform third = Find("Door3Boulder3").transform;
        Vector3 off = third.position;
        third.position = Find("Door3Plate3").transform.position;
        Do("wait 0.1");
        third.position = off;
        Do("wait 0.1");
        third.position = Find("Door3Plate3").transform.position;
        Do("wait 1.2");
        Assert.False(Shut("Door3Boulders"));
        // Pushing boulder 2 one tile north shuts door 3, even though boulder 3 is still on its
        // plate.
        Find("Door3Boulder2").transform.position += new Vector3(0f, 0f, 4f);
        Do("wait 0.5");
        Assert.True(Shut("Door3Boulders"));
        // Total XP is 20, so door 3 added its 10 only once.
        Assert.Equal("XP/Next 20/100", XP());
        NoErrors();
    }

    [Fact]
    public void ButtonLowersTheWallAndTheSwitchTurnsTheTrapOff()
    {
        // A wall that moves 3 units, in the new game and in the scene that Load game builds.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Find("MovingWall").GetComponent<MovingWall>().distanceToMove = 3f;
        NewGame();
        ClickInWall("MovingWallButton");
        Do("wait 4.5");
        // After the button, the wall block ends at height -1, which matches a 3-unit move.
        Assert.Equal(-1f, Find("MovingWallBlock").transform.position.y, 2);

        // Standing on the trap's tile is enough to log its buzz.
        Beside("ElectricPuzzleTrap", 0f, 0f, 90f);
        Assert.True(Said("sound Buzz"));
        Beside("ElectricPuzzleSwitch", 0f, 0f, 0f);
        Assert.False(Find("ElectricPuzzleTrap").activeSelf);
        // Saves, then loads from the menu. The handler set above applies again to the loaded
        // scene, so the trap is still off and the wall is still down.
        Do("press Escape", "click SaveGame", "wait 1.2", "press Escape", "click LoadGame", "wait 3");
        Assert.False(Find("ElectricPuzzleTrap").activeSelf);
        Assert.Equal(-1f, Find("MovingWallBlock").transform.position.y, 2);
        NoErrors();
    }
}
