/*
 * Plays the grid controller from the Dungeon start: single-tile steps, turns, wall bumps and
 * sidesteps, then haste, noClip and frozen input, head bob and free look, and the map and
 * inventory panels. Positions are checked in world units, 4 per tile, after waits long enough for
 * a step to end. DrawnTiles counts active MapTile components, so the automap's growth can be
 * measured per step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 6-8: the grid controller, the key bindings and panels, the automap.
public class MovementTests : GameTest
{
    static Vector3 HeroAt => Hero.transform.position;

    /// <summary>
    /// Passing false to FindObjectsOfType leaves inactive tiles out of the count.
    /// </summary>
    static int DrawnTiles => Object.FindObjectsOfType<MapTile>(false).Length;

    [Fact]
    public void TheHeroStepsTurnsIsStoppedByWallsAndCountsMoves()
    {
        NewGame();
        int drawn = DrawnTiles;
        Do("press UpArrow", "wait 0.5");
        Assert.Equal(new Vector3(4f, 2f, 8f), HeroAt);
        Assert.Equal("Moves 1", Find("MovesStat").GetComponent<Text>().text);
        // One step onto a new tile adds exactly one map tile.
        Assert.Equal(drawn + 1, DrawnTiles);

        Do("press RightArrow", "wait 0.5");
        Assert.Equal(90f, Hero.transform.eulerAngles.y, 3);
        // The compass strip's x offset is the yaw as a fraction of a full turn: 90 / 360 = 0.25.
        Assert.Equal(0.25f, Find("Compass").GetComponent<RawImage>().uvRect.x, 3);

        Do("press UpArrow", "wait 0.5");
        // Facing east here, the step is refused, so the hero stays at (4, 2, 8) and the bump sound
        // plays.
        Assert.Equal(new Vector3(4f, 2f, 8f), HeroAt);
        Assert.True(Said("sound WallBump"));

        Do("press A", "wait 0.5");
        // A sidesteps to the left of the facing: facing east, that is north, from z 8 to 12.
        Assert.True(HeroAt == new Vector3(4f, 2f, 12f), HeroAt.ToString());
        NoErrors();
    }

    [Fact]
    public void NoClipHasteFrozenInputAndTheArrowButtons()
    {
        NewGame();
        // Haste makes the step shorter than the usual 0.3 s.
        Do("press UpArrow", "wait 0.18");
        // At normal haste the step is still under way after 0.18 s, so z has not reached 8.
        Assert.NotEqual(8f, HeroAt.z);
        Do("wait 0.2");
        HeroCastSpell.Instance.HasteValue = 1.3f;
        Do("press DownArrow", "wait 0.18");
        // With HasteValue 1.3, the step back to z 4 ends within the same 0.18 s.
        Assert.Equal(4f, HeroAt.z);
        // Resets haste so the later steps run at normal speed.
        HeroCastSpell.Instance.HasteValue = 1f;
        Do("wait 0.1");

        GameManager.Instance.noClip = true;
        // Facing north with noClip on, D sidesteps right and takes the hero east to x 8.
        Do("press D", "wait 0.5");
        Assert.Equal(8f, HeroAt.x);
        GameManager.Instance.noClip = false;

        // The open inventory freezes input, so A does not move the hero; once it is closed, the
        // on-screen ArrowLeft does.
        Do("press I", "press A", "wait 0.5");
        Assert.Equal(8f, HeroAt.x);
        Do("press I", "click ArrowLeft", "wait 0.5");
        Assert.Equal(4f, HeroAt.x);
        NoErrors();
    }

    [Fact]
    public void HeadBobAndFreeLook()
    {
        NewGame();
        Transform head = Find("Head").transform, camera = Find("Main Camera").transform;
        Do("press UpArrow", "wait 0.1");
        // Head bob is off at the start, so the head stays at y 0 in the middle of a step.
        Assert.Equal(0f, head.localPosition.y);

        GameManager.Instance.bobEnabled = true;
        Do("wait 0.3", "press DownArrow", "wait 0.1");
        // With bob on, the head rises during a step and settles back to 0 once the step ends.
        Assert.True(head.localPosition.y > 0f);
        Do("wait 0.3");
        Assert.Equal(0f, head.localPosition.y);

        // The cursor at the right edge with the right button held turns free look to 45 degrees of
        // yaw; meanwhile Escape opens no menu and UpArrow takes no step.
        Input.SetMousePosition(new Vector3(Screen.width, Screen.height / 2f, 0f));
        Input.SetMouseButton(1, true);
        Do("wait 0.1", "press Escape", "press UpArrow", "wait 0.4");
        Assert.True(GridCrawlerController.Instance.freeLookActive);
        Assert.Equal(45f, camera.localEulerAngles.y, 3);
        Assert.False(Find("InGameMenu").GetComponent<InGameMenu>().MenuActive);
        Assert.Equal(4f, HeroAt.z);
        Input.SetMouseButton(1, false);
        Do("wait 0.1");
        // Releasing the button returns the camera to zero angles.
        Assert.Equal(Vector3.zero, camera.localEulerAngles);
    }

    [Fact]
    public void MapAndInventoryKeysAndButtonsOpenAndClosePanelsWithPageSounds()
    {
        NewGame();
        Transform map = Find("MapPanel").transform, inventory = Find("InventoryPanel").transform;
        Do("press M", "wait 0.3");
        Assert.Equal(0f, map.localPosition.y);
        Assert.True(Said("sound PageTurn"));

        // The two panels exclude each other: opening the inventory hides the map, and the
        // inventory freezes input.
        Do("press I", "wait 0.3");
        Assert.Equal(2000f, map.localPosition.y);
        Assert.Equal(0f, inventory.localPosition.y);
        Assert.True(GameManager.Instance.freezePlayerInput);

        // The inventory's own button closes it with the PageClose sound and unfreezes input.
        Do("click InventoryButton", "wait 0.3");
        Assert.Equal(2000f, inventory.localPosition.y);
        Assert.True(Said("sound PageClose"));
        Assert.False(GameManager.Instance.freezePlayerInput);

        // The map button opens the map, and M closes it again.
        Do("click MapButton", "wait 0.3", "press M", "wait 0.3");
        Assert.Equal(2000f, map.localPosition.y);
        NoErrors();
    }
}
