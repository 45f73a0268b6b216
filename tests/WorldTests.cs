/*
 * Walks the hero to named objects in the Dungeon and checks what each one does. The tests cover
 * containers and loot, pickups and their stat changes, the cat and the rock trap, texts, secrets
 * and HUD timers, travel between tiles and levels, automap tiles, and scene effects. Stand places
 * the hero by tile next to a target, and Tile reduces any object to tile coordinates for
 * comparison. Count and Said read the log of sounds, animations and texts, and Forget is called
 * where a later check must see only new lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 8, 9, 22, 23 and 25: the automap, travel, things in the world, messages and effects.
public class WorldTests : GameTest
{
    // Stands the hero dx tiles east (dz north) of a named thing's tile, facing a way.
    static void Stand(string name, int dx, float facing = 90f, int dz = 0)
    {
        Vector3 p = Find(name).transform.position;
        // Rounds to the nearest tile, so a target at x 20 with dx -1 puts the hero on tile 4,
        // facing east toward it by default.
        PlaceHero(Mathf.Round(p.x / 4f) + dx, Mathf.Round(p.z / 4f) + dz, facing);
    }

    /// <summary>
    /// The height is dropped, so a map tile drawn high above the level still matches the hero's
    /// tile.
    /// </summary>
    static Vector3 Tile(GameObject go) => new Vector3(Mathf.Round(go.transform.position.x / 4f), 0f, Mathf.Round(go.transform.position.z / 4f));

    static string Text(string name) => Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Counts only exact matches of a whole log line.
    /// </summary>
    static int Count(string line) => Runtime.Lines.Count(l => l == line);

    [Fact]
    public void ChestBarrelAndCrateOpenOnceAndDropLootThatCanBeTaken()
    {
        NewGame();
        // Loot lists shorter than the scene's four still give loot.
        var barrel = Find("Barrel").GetComponent<Barrel>();
        // The barrel keeps only its second loot entry, and the crate keeps its first two.
        barrel.Loot = new[] { barrel.Loot[1] };
        var crate = Find("Crate").GetComponent<Crate>();
        crate.Loot = new[] { crate.Loot[0], crate.Loot[1] };
        Stand("Chest", -1);
        Do("wait 1", "click");
        Assert.True(Said("anim Chest Open") && Said("sound ChestOpen") && Said("sound Ping"));
        Do("press UpArrow", "wait 0.5", "press UpArrow", "wait 1", "click");
        Do("press UpArrow", "wait 0.5", "press UpArrow", "wait 1", "click");
        Assert.True(Said("anim Crate Open") && Said("sound Crate"));
        Assert.Equal(3, Count("sound Sign")); // taken, one each
        // The first loot taken is a SuperPotion, now in the first backpack slot.
        Assert.Equal("SuperPotion(Clone)", Find("Backpack1").transform.GetChild(0).name);

        Forget();
        Stand("Chest", -1);
        Stand("Barrel", -1);
        Stand("Crate", -1);
        Do("wait 1");
        // Standing by all three again opens nothing and drops nothing.
        Assert.False(Said("sound Ping") || Said("anim Chest Open"));
        NoErrors();
    }

    [Fact]
    public void SignTorchPotionsRingOrbCharmAndKeyDoWhatTheirCodeSays()
    {
        NewGame();
        // Stands one tile south of the sign, facing north at 0 degrees.
        Stand("Sign", 0, 0f, -1);
        Do("click", "wait 0.6");
        Assert.True(Said("sound Sign") && Text("HeroText").StartsWith("Beware, traveller!"));
        // Stands one tile north of the torch facing south; each click toggles it.
        Stand("Torch", 0, 180f, 1);
        Do("click");
        Assert.True(Said("sound TorchOut") && Find("TorchUnlit").activeSelf && !Find("TorchLit").activeSelf && !Find("TorchEffects").activeSelf);
        Do("click");
        Assert.True(Find("TorchLit").activeSelf && Find("TorchEffects").activeSelf && !Find("TorchUnlit").activeSelf);

        HealthSystem health = HealthSystem.Instance;
        Stand("RedPotion", -1);
        Do("click"); // mana -2, heal 5 (already full)
        Assert.Equal((20f, 18f), (health.hitPoint, health.manaPoint));
        Do("click"); // it stays
        Assert.Equal(16f, health.manaPoint);
        Stand("BluePotion", -1);
        Do("click"); // damage 2, mana +5
        // Mana of 16 + 5 = 21 is capped at the maximum of 20, and health is 20 - 2 = 18.
        Assert.Equal((18f, 20f), (health.hitPoint, health.manaPoint));
        Stand("HealthRing", -1);
        Do("click", "click");
        // The ring adds 2 to maximum health, from 20.
        Assert.Equal(22f, health.maxHitPoint); // taken once
        Assert.False(Find("HealthRing").GetComponent<SpriteRenderer>().enabled);
        Stand("BlueOrb", -1);
        Do("click");
        // The orb raises maximum mana from 20 to 24.
        Assert.Equal(24f, health.maxManaPoint);
        Stand("RabbitsFoot", -1);
        Do("click");
        Assert.Equal("Luck 1", Text("LuckStat"));
        Stand("CopperKey", -1);
        Do("click", "wait 0.6");
        Assert.True(Text("HeroText") == "You found a copper key" && !Find("CopperKey").GetComponent<Collider>().enabled);
        NoErrors();
    }

    [Fact]
    public void TheCatWalksSitsAndGoesAndTheRocksTrapTheHero()
    {
        NewGame();
        GameObject cat = Find("Cat");
        Vector3 start = cat.transform.position;
        Stand("CatTrigger", -1);
        Do("press UpArrow", "wait 0.5");
        Assert.True(Said("sound Meow") && !Find("CatTrigger").GetComponent<Collider>().enabled);
        Do("press UpArrow", "wait 3.5");
        Assert.True(Said("anim Cat Cat-Walk") && Said("anim Cat Cat-Sitting"));
        // The cat ends one tile, 4 units, east of its start.
        Assert.Equal(start + new Vector3(4f, 0f, 0f), cat.transform.position);
        Do("wait 22");
        // After leaving, the cat has been moved far below the level.
        Assert.True(Said("anim Cat Cat-Idle") && cat.transform.position.y < -50f);

        Stand("Rocks", -1);
        Do("press UpArrow", "wait 1", "press DownArrow", "wait 0.5");
        // The step back bumps into the rock pile that has just appeared, so the hero stays on the
        // Rocks tile.
        Assert.True(Find("RockPile").activeSelf && Said("sound Rocks") && Said("sound WallBump"));
        Assert.Equal("Damned! I'm trapped!", Text("HeroText"));
        Assert.Equal(Tile(Find("Rocks")), Tile(Hero));
        NoErrors();
    }

    [Fact]
    public void TextsSecretsAndXPShowAndCountAndTheHudMessagesRunForTheirTime()
    {
        NewGame();
        Stand("TextTrigger", -1);
        Do("press UpArrow", "wait 0.6");
        Assert.True(Said("sound Secret") && Text("HeroText") == "A cold draught blows from the east");
        Do("press UpArrow", "wait 0.5", "press UpArrow", "wait 0.6");
        Assert.Equal("You found a secret place!", Text("HeroText"));
        Do("wait 2");
        // Secrets are counted out of 23.
        Assert.Equal("Secrets 1/23", Text("SecretsStat"));
        Do("press UpArrow", "wait 0.5", "press LeftArrow", "wait 0.3", "press LeftArrow", "wait 0.3", "press UpArrow", "wait 0.5", "press UpArrow", "wait 0.5");
        // Walking back over both triggers changes neither the XP nor the secret count.
        Assert.Equal(("XP/Next 510/600", "Secrets 1/23"), (Text("XPStat"), Text("SecretsStat"))); // once each

        WizText.Instance.wiz("Welcome, hero", 1f);
        DebugText.Instance.AddText("debug", 1f);
        Do("wait 0.5");
        Assert.True(Text("WizText") == "Welcome, hero" && Text("DebugText") == "debug");
        Do("wait 0.6");
        // The debug line has been cleared by 1.1 s, after its 1 s duration.
        Assert.Equal("", Text("DebugText"));
        Do("wait 7.5");
        // By 8.6 s the wiz text has faded fully out.
        Assert.True(Find("WizText").GetComponent<Text>().color.a <= 0f);

        Assert.StartsWith("FPS: 30", Text("FPSCounter"));
        Do("wait 61");
        // After 61 s, the play time shows one full minute.
        Assert.StartsWith("Play time 00:01:", Text("Uptime"));

        Transform panel = Find("HUDPanel").transform;
        Do("click HideUIToggle");
        // The HUD toggle hides the panel at y 2000 and shows it again at 0.
        Assert.Equal(2000f, panel.localPosition.y);
        Do("click HideUIToggle");
        Assert.Equal(0f, panel.localPosition.y);
        NoErrors();
    }

    [Fact]
    public void StairsTeleporterSpinnerPyramidsAndLevelTriggersMoveTheHeroAndTheMapFollows()
    {
        NewGame();
        Stand("StairsDown", -1);
        Do("press UpArrow", "wait 1");
        Assert.Equal(Tile(Find("StairsDownTarget")), Tile(Hero));
        Assert.True(Text("MapTitle") == "Level 2" && GameManager.Instance.Level == 2);
        // Taking the stairs down sets level 2 and draws an automap tile for the hero's tile above
        // y 7.
        Assert.Contains(Runtime.Objects, g => g.name.StartsWith("MapTile") && g.transform.position.y > 7f && Tile(g) == Tile(Hero));
        Do("press UpArrow", "wait 1");
        Assert.Equal(Tile(Find("StairsUpTarget")), Tile(Hero));

        Stand("Spinner", -1);
        Do("press UpArrow", "wait 0.5");
        // The spinner keeps the hero on its tile but turns the facing to 270.
        Assert.Equal((Tile(Find("Spinner")), 270f), (Tile(Hero), Hero.transform.eulerAngles.y));

        Stand("Teleporter", -1);
        Do("press UpArrow", "wait 1");
        Assert.Equal(Tile(Find("TeleportTarget")), Tile(Hero));

        Stand("SphereScrollPickup", -1);
        // Reading the sphere scroll from the inventory sends the hero to Pyramid2 in the forest,
        // with the hero light and fog both off.
        Do("click", "press I", "click SphereScroll(Clone)", "wait 0.5", "press I", "wait 0.5");
        Assert.Equal(Tile(Find("Pyramid2")), Tile(Hero));
        Assert.True(Said("sound DM-Teleport") && Said("sound Forest") && Text("MapTitle") == "Forest");
        Assert.False(Find("HeroLight").GetComponent<Light>().enabled || RenderSettings.fog);
        Do("click", "press I", "click CraterScroll(Clone)", "wait 0.5", "press I");
        Assert.Equal(Tile(Find("Pyramid1")), Tile(Hero));
        Forget();
        Do("press LeftArrow", "wait 0.3", "press LeftArrow", "wait 0.3", "press UpArrow", "wait 0.5");
        // Back in level 1, the hero light returns and the far clip plane is 18.
        Assert.True(Said("sound Spooky") && Text("MapTitle") == "Level 1" && Find("HeroLight").GetComponent<Light>().enabled && Camera.main.farClipPlane == 18f);

        Stand("DemoEnd", -1);
        Do("press UpArrow", "wait 2.5");
        Assert.True(Said("scene Outro"));
        NoErrors();
    }

    [Fact]
    public void EachMapTriggerDrawsItsOwnTileOnceAndTheMapButtonsChangeLevel()
    {
        NewGame();
        Stand("MapDoor", -1);
        // Eight steps from beside MapDoor cross every map trigger and end at the dead end.
        for (int i = 0; i < 8; i++) Do("press UpArrow", "wait 0.4");
        var drawn = Runtime.Objects.Where(g => g.name.StartsWith("MapTile") && g.transform.position.y > 7f).ToList();
        foreach (string kind in new[] { "Door", "Gate", "LavaPit", "Lava", "PP", "Pillar", "Pit" })
        {
            GameObject trigger = Find("Map" + kind);
            Assert.Single(drawn, g => g.name == "MapTile" + kind + "(Clone)" && Tile(g) == Tile(trigger));
            Assert.False(trigger.GetComponent<Collider>().enabled);
        }
        // Under the five that check the walls lies their tile by its walls: north and south, or
        // only north where the plate's tile opens south.
        Assert.Equal(4, drawn.Count(g => g.name == "MapTile05(Clone)"));
        Assert.Single(drawn, g => g.name == "MapTile01(Clone)" && Tile(g) == Tile(Find("MapPP")));
        Assert.Single(drawn, g => g.name == "MapTile14(Clone)" && Tile(g) == Tile(Hero)); // the dead end
        // No two drawn tiles share a position.
        Assert.Equal(drawn.Count, drawn.Select(g => g.transform.position).Distinct().Count());
        Do("press DownArrow", "wait 0.4", "press DownArrow", "wait 0.4");
        // Walking back draws no more tiles.
        Assert.Equal(drawn.Count, Runtime.Objects.Count(g => g.name.StartsWith("MapTile") && g.transform.position.y > 7f));

        Do("click MapLevelDown");
        // The map buttons change GameManager.Level as well as the title, and at level 0 the map
        // camera sits at (-280, 20, 0).
        Assert.Equal(("Level 1", 1), (Text("MapTitle"), GameManager.Instance.Level));
        Do("click MapLevelUp");
        Assert.Equal(("Forest", 0), (Text("MapTitle"), GameManager.Instance.Level));
        Assert.Equal(new Vector3(-280f, 20f, 0f), Find("MapCamera").transform.position);
        NoErrors();
    }

    [Fact]
    public void EffectsMoveTurnFlickerAndSwitch()
    {
        NewGame();
        Light lantern = Find("Lantern").GetComponent<Light>(), flame = Find("TorchEffects").GetComponent<Light>();
        Stand("DemoEnd", -1);
        Assert.False(lantern.enabled || flame.enabled);
        Stand("Torch", 0, 180f, 1);
        // Runs 10 frames of Host.FrameTime, sampling the flame once per frame; every sample must
        // lie between 2 and 4, with more than 5 distinct values.
        var flicker = Enumerable.Range(0, 10).Select(i => { Runtime.Frame(Host.FrameTime); return flame.intensity; }).ToList();
        Assert.True(flame.enabled && flicker.All(f => f >= 2f && f <= 4f) && flicker.Distinct().Count() > 5);

        Stand("Skeleton", -1);
        // By the skeleton the lantern is on and the torch flame off, so which light is on depends
        // on where the hero stands.
        Assert.True(lantern.enabled && !flame.enabled);
        Transform skeleton = Find("Skeleton").transform, plant = Find("Plant").transform, camera = Camera.main.transform;
        Input.SetMouseButton(1, true); // free look tilts the camera
        Runtime.Frame(Host.FrameTime);
        // The skeleton copies the camera's full facing, tilt included, while the plant turns only
        // in yaw.
        Assert.True(Vector3.Distance(camera.forward, skeleton.forward) < 1e-4f);
        Assert.Equal(0f, plant.eulerAngles.x);
        Assert.Equal(camera.eulerAngles.y, plant.eulerAngles.y, 2);
        Assert.NotEqual(0f, skeleton.eulerAngles.x);
        Input.SetMouseButton(1, false);
        Do("press RightArrow", "wait 0.5");
        // One right turn from 90 gives 180, so the skeleton faces -z and the compass offset is 180
        // / 360 = 0.5.
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, -1f), skeleton.forward) < 1e-4f);
        Assert.Equal(0.5f, Find("Compass").GetComponent<RawImage>().uvRect.x);

        Color bright = RenderSettings.ambientLight;
        Do("press W", "wait 0.3");
        // W dims the ambient green to 0.02, and E restores the earlier value.
        Assert.Equal(0.02f, RenderSettings.ambientLight.g, 4);
        Do("press E", "wait 0.3");
        Assert.Equal(bright.g, RenderSettings.ambientLight.g, 4);

        float dome = Find("Dome").transform.eulerAngles.y, wings = Find("Wings").transform.eulerAngles.y;
        Do("wait 2");
        // In 2 s the dome turns 1 degree and the wings 90, checked to 1 and 0 decimals.
        Assert.Equal(dome + 1f, Find("Dome").transform.eulerAngles.y, 1);
        Assert.Equal(wings + 90f, Find("Wings").transform.eulerAngles.y, 0);
        Transform swarm = Find("Swarm").transform;
        Assert.Equal(30, swarm.childCount);
        Assert.All(Enumerable.Range(0, 30), i => Assert.True(swarm.GetChild(i).localPosition.magnitude <= 4f)); // MaxRadius
        Vector3 fly = swarm.GetChild(0).localPosition;
        Do("wait 0.5");
        Assert.NotEqual(fly, swarm.GetChild(0).localPosition);

        Assert.NotNull(Find("OldFootPrint"));
        Do("wait 60");
        // The old footprint is gone after 60 s.
        Assert.Null(Find("OldFootPrint"));
        NoErrors();
    }
}
