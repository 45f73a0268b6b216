/*
 * The Dungeon scene as the editor holds it: the hero rig, the HUD with its panels and menus, the
 * map, the inventory, and the level. The level is a grid of 4-unit tiles drawn as text, one
 * block of rows per part of the game; the parts add their blocks in the Dungeon.*.cs files.
 * Fields are set as the inspector would set them, nothing more.
 */
using System;
using System.Collections.Generic;
using SaveLoadSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class DungeonScene
{
    // A block of map rows. Column 0 is a wall and column 1 the hall that joins every block; '#'
    // is a wall, '.' floor, ' ' nothing, and any other character is given to the block's legend.
    public class Area
    {
        /// <summary>
        /// One string per row; a character's index in its string is its column, and rows may differ
        /// in length.
        /// </summary>
        public string[] Rows;
        /// <summary>
        /// Called once for each legend character, with the world position of its tile.
        /// </summary>
        public Action<char, Vector3> Legend;
        public Action Setup;
        /// <summary>
        /// The index of this block's first row in the whole grid; AddArea keeps it up to date.
        /// </summary>
        public int FirstRow;

        // The position of a character of this block, for targets.
        public Vector3 At(char c)
        {
            // Rows are scanned north to south and each row left to right, so if a character
            // appears more than once, the first match wins.
            for (int r = 0; r < Rows.Length; r++)
            {
                int col = Rows[r].IndexOf(c);
                if (col >= 0) return Position(FirstRow + r, col);
            }
            // This is reached when the block lacks the character, for example when a legend asks
            // for a target letter that is no longer in its rows.
            throw new ArgumentException("No '" + c + "' in the block");
        }
    }

    /// <summary>
    /// This list is the whole grid; both Position and AddArea walk all of it.
    /// </summary>
    static readonly List<Area> areas = new List<Area>();

    public static Transform Level;
    public static Transform Hud;
    public static GameObject Hero;
    public static GameObject Flash;
    /// <summary>
    /// The item catalogue, indexed by item id.
    /// </summary>
    public static ingameItem[] Items;

    public static void Build()
    {
        // Clearing first means a second call to Build doesn't keep the blocks of the first one;
        // every block is added again below.
        areas.Clear();
        // A one-row cap of wall at the far north that closes the top of the hall, whose column 1
        // is open in the world block's first rows.
        AddArea(new[] { "###" }, (c, p) => { });
        // The order of these calls is the north-to-south order of the blocks, because FirstRow is
        // counted in the order the blocks are added.
        AddWorldArea();
        AddDoorsArea();
        AddTrapsArea();
        AddFightArea();
        AddInventoryArea();
        // The last block continues the hall, holds the hero's start 'S' and closes the south end;
        // Hero is placed on its 'S' below.
        AddArea(new[]
        {
            "#.#",
            "#S#",
            "###"
        }, (c, p) => { });

        // Level is created only after every block is added, but before any setup or legend runs,
        // since both of those put their objects under it.
        Level = Make.Obj("Level").transform;
        Make.Obj("TmpClones").tag = "TmpClones";
        Make.Add<EventSystem>(Make.Obj("EventSystem"));
        // Flash has to exist before the legends run, because WorldThing hands it to the chest, the
        // barrel, the crate and the teleporter.
        Flash = Make.Prefab("Flash", typeof(SpriteRenderer));
        // Every one of the 160 entries is filled with an empty entry, so ItemPrefab can write the
        // name and prefab of any id directly. Any item id must therefore be below 160; the world
        // block uses ids up to 144.
        Items = new ingameItem[160];
        for (int i = 0; i < Items.Length; i++) Items[i] = new ingameItem();

        // The hero comes first, so that on load its inventory counts are back before the slots.
        Hero = Make.Obj("Hero", null, areas[areas.Count - 1].At('S'));
        Make.Add<SaveableEntity>(Hero);
        // BuildHud must come before BuildHero and BuildMap, because those two look up the HUD's
        // objects by name through Find, which yields null for any name that isn't built yet.
        BuildHud();
        BuildHero();
        BuildMap();

        // All setups run before any legend of any block. WorldSetup fills superPotionLoot and the
        // other loot prefabs, which WorldThing reads when it places the chest, the barrel and the
        // crate. The legends also find HeroLight, which BuildHero has made by now.
        foreach (Area area in areas) area.Setup?.Invoke();
        foreach (Area area in areas)
        {
            for (int r = 0; r < area.Rows.Length; r++)
            {
                for (int c = 0; c < area.Rows[r].Length; c++)
                {
                    char ch = area.Rows[r][c];
                    // For example, if the blocks hold 100 rows in all, row 0, column 1 lands at x
                    // 4 and z 396 with 4-unit tiles.
                    Vector3 p = Position(area.FirstRow + r, c);
                    // Walls are built here and never reach the legend; '.', ' ' and 'S' place
                    // nothing, and every other character is passed to the block's legend.
                    if (ch == '#') Make.Wall(Level, p);
                    else if (ch != '.' && ch != ' ' && ch != 'S') area.Legend(ch, p);
                }
            }
        }
        // The catalogue goes to the inventory only now, after the setups have entered their items
        // through ItemPrefab.
        Hero.GetComponent<InventoryManager>().item = Items;
    }

    /// <summary>
    /// These are partial methods, so a part file that doesn't implement one makes its call in Build
    /// vanish, and that block is simply absent from the level.
    /// </summary>
    static partial void AddWorldArea();
    static partial void AddDoorsArea();
    static partial void AddTrapsArea();
    static partial void AddFightArea();
    static partial void AddInventoryArea();

    // The setup runs once the hero and the HUD exist, before the legend places the block's things.
    public static Area AddArea(string[] rows, Action<char, Vector3> legend, Action setup = null)
    {
        // The setup is optional and may stay null; Build invokes it with a null check.
        var area = new Area { Rows = rows, Legend = legend, Setup = setup };
        areas.Add(area);
        // Every block's FirstRow is recomputed on each add, so each block starts right after the
        // rows of all blocks before it. For example, the one-row cap gets 0 and the 25-row world
        // block gets 1, so the next block starts at row 26.
        int row = 0;
        foreach (Area a in areas)
        {
            a.FirstRow = row;
            row += a.Rows.Length;
        }
        return area;
    }

    // Rows run from north to south; the last row lies at z 0 and the hall at x 4.
    static Vector3 Position(int row, int col)
    {
        int rows = 0;
        // The total counts every block added so far, so a position asked before all blocks are
        // added comes out different. At is therefore only correct once the last block is in.
        foreach (Area a in areas) rows += a.Rows.Length;
        // The y of 2 is the same for every tile; WorldThing's floor lies 2 below it. Larger row
        // numbers give smaller z, so north is +z.
        return new Vector3(col * Make.Tile, 2f, (rows - 1 - row) * Make.Tile);
    }

    // ---- The hero ----------------------------------------------------------------------------

    static void BuildHero()
    {
        Hero.tag = "Hero";
        Make.Box(Hero, Vector3.one, true);
        Transform hero = Hero.transform;

        var head = Make.Obj("Head", hero);
        var camera = Make.Obj("Main Camera", head.transform);
        camera.tag = "MainCamera";
        // With 4-unit tiles, a far plane of 18 reaches a little over four tiles ahead.
        Make.Add<Camera>(camera).farClipPlane = 18f;
        Make.Add<Shaker>(camera);
        Make.Add<Die>(camera);
        // LevelTrig finds this light by name when the world block's level triggers are placed.
        Make.Add<Light>(Make.Obj("HeroLight", hero));

        var mapDraw = Make.Add<MapDraw>(Make.Obj("MapDraw", hero));
        // The cast distance is one tile, so MapDraw looks exactly one tile ahead.
        mapDraw.castDistance = Make.Tile;

        var controller = Make.Add<GridCrawlerController>(Hero);
        controller.head = head.transform;
        controller.cameraTransform = camera.transform;
        controller.mapDraw = mapDraw;

        // The attack and area-spell points sit one tile ahead of the hero, while projectiles start
        // 1 unit ahead.
        Transform attackPoint = Make.Obj("AttackPoint", hero, new Vector3(0f, 0f, Make.Tile)).transform;
        Transform projectilePoint = Make.Obj("ProjectilePoint", hero, new Vector3(0f, 0f, 1f)).transform;
        Transform areaSpellPoint = Make.Obj("AreaSpellPoint", hero, new Vector3(0f, 0f, Make.Tile)).transform;

        var health = Make.Add<HealthSystem>(Hero);
        // Each of these names must match an object that BuildHud made, or the field is left null.
        health.currentHealthBar = Find<Image>("HealthBar");
        health.healthText = Find<Text>("HealthText");
        health.currentManaBar = Find<Image>("ManaBar");
        health.manaText = Find<Text>("ManaText");
        health.PoisonDrop = Find<Image>("PoisonDrop").gameObject;
        Make.Add<XPSystem>(Hero);

        var weapon = Make.Add<HeroWeaponSlot>(Hero);
        weapon.SwordAnim = Find<Animator>("WeaponHand");
        weapon.attackPoint = attackPoint;
        weapon.attackRange = 1.5f;
        weapon.projectilePoint = projectilePoint;
        weapon.imageCoolDown = Find<Image>("WeaponCoolDown");

        var magic = Make.Add<HeroMagicSlot>(Hero);
        magic.projectilePoint = projectilePoint;
        magic.areaSpellPoint = areaSpellPoint;
        magic.imageCoolDown = Find<Image>("MagicCoolDown");

        var cast = Make.Add<HeroCastSpell>(Hero);
        cast.image = Find<Image>("SpellHand");
        cast.imageCoolDown = Find<Image>("SpellCoolDown");
        cast.projectilePoint = projectilePoint;
        cast.areaSpellPoint = areaSpellPoint;
        // There are 21 sprites, Spell0 to Spell20; BuildHud shows Spell0 on the spell hand, and 1
        // to 20 match the book's buttons.
        cast.SpellSprite = new Sprite[21];
        for (int i = 0; i < cast.SpellSprite.Length; i++) cast.SpellSprite[i] = Make.Sprite("Spell" + i);
        cast.spellText1 = Find<Text>("SpellText1");
        cast.spellText2 = Find<Text>("SpellText2");
        cast.spellText3 = Find<Text>("SpellText3");
        cast.spellText4 = Find<Text>("SpellText4");
        cast.spellText5 = Find<Text>("SpellText5");

        var book = Make.Add<MagicSpellBook>(Hero);
        book.SpellBookButton = Find<Button>("SpellBookButton").gameObject;
        // The twenty book buttons and labels are assigned in blocks of five: 0–4 fire, 5–9 water,
        // 10–14 earth and 15–19 air. Button i holds the object named "Spell" plus (i + 1).
        GameObject[] scrolls = new GameObject[20], labels = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            scrolls[i] = Find<Button>("Spell" + (i + 1)).gameObject;
            labels[i] = Find<Text>("SpellLabel" + (i + 1)).gameObject;
        }
        (book.ScrollFire1, book.ScrollFire2, book.ScrollFire3, book.ScrollFire4, book.ScrollFire5) = (scrolls[0], scrolls[1], scrolls[2], scrolls[3], scrolls[4]);
        (book.ScrollWater1, book.ScrollWater2, book.ScrollWater3, book.ScrollWater4, book.ScrollWater5) = (scrolls[5], scrolls[6], scrolls[7], scrolls[8], scrolls[9]);
        (book.ScrollEarth1, book.ScrollEarth2, book.ScrollEarth3, book.ScrollEarth4, book.ScrollEarth5) = (scrolls[10], scrolls[11], scrolls[12], scrolls[13], scrolls[14]);
        (book.ScrollAir1, book.ScrollAir2, book.ScrollAir3, book.ScrollAir4, book.ScrollAir5) = (scrolls[15], scrolls[16], scrolls[17], scrolls[18], scrolls[19]);
        (book.FTxt1, book.FTxt2, book.FTxt3, book.FTxt4, book.FTxt5) = (labels[0], labels[1], labels[2], labels[3], labels[4]);
        (book.WTxt1, book.WTxt2, book.WTxt3, book.WTxt4, book.WTxt5) = (labels[5], labels[6], labels[7], labels[8], labels[9]);
        (book.ETxt1, book.ETxt2, book.ETxt3, book.ETxt4, book.ETxt5) = (labels[10], labels[11], labels[12], labels[13], labels[14]);
        (book.ATxt1, book.ATxt2, book.ATxt3, book.ATxt4, book.ATxt5) = (labels[15], labels[16], labels[17], labels[18], labels[19]);

        var inventory = Make.Add<InventoryManager>(Hero);
        inventory.interfaceCanvas = Hud.GetComponent<Canvas>();
        inventory.draggables = Find<RectTransform>("Draggables");
        string[] slotNames = { "WeaponSlot", "MagicSlot", "ArmorSlot", "HelmetSlot", "LegSlot", "FeetSlot" };
        // This makes 6 equipment slots plus 12 backpack slots, 18 in all, in the same order
        // BuildInventoryPanel creates them.
        inventory.inventorySlots = new InventorySlot[slotNames.Length + 12];
        for (int i = 0; i < inventory.inventorySlots.Length; i++)
        {
            // Index 6 maps to "Backpack1" and index 17 to "Backpack12".
            inventory.inventorySlots[i] = Find<InventorySlot>(i < slotNames.Length ? slotNames[i] : "Backpack" + (i - slotNames.Length + 1));
        }
        // Index 0 is the weapon slot and index 1 the magic slot, following the order of slotNames.
        weapon.WeaponSlot = inventory.inventorySlots[0];
        magic.MagicSlot = inventory.inventorySlots[1];

        var footPrint = Make.Prefab("FootPrint", typeof(SpriteRenderer), typeof(FootStep));
        Make.Add<FootPrints>(Make.Obj("FootPrints")).footPrintPrefab = footPrint;

        // BuildHud gave these buttons empty listeners, and the real actions are added only now
        // that the hero's components exist.
        Find<Button>("WeaponHand").onClick.AddListener(weapon.Attack);
        Find<Button>("MagicHand").onClick.AddListener(magic.Attack);
        Find<Button>("SpellHand").onClick.AddListener(cast.CastSpell);
        for (int i = 1; i <= 20; i++)
        {
            // A copy of i is taken for each pass, because the lambdas would otherwise all share
            // the loop variable and see 21 once the loop ends.
            int spell = i;
            Find<Button>("Spell" + i).onClick.AddListener(() => cast.ChangeActionSprite(spell));
        }
        // The arrow pad buttons come from BuildInGameMenu.
        Find<Button>("ArrowForward").onClick.AddListener(controller.MoveForward);
        Find<Button>("ArrowBack").onClick.AddListener(controller.MoveBack);
        Find<Button>("ArrowLeft").onClick.AddListener(controller.MoveLeft);
        Find<Button>("ArrowRight").onClick.AddListener(controller.MoveRight);
        Find<Button>("ArrowTurnLeft").onClick.AddListener(controller.TurnLeft);
        Find<Button>("ArrowTurnRight").onClick.AddListener(controller.TurnRight);
    }

    // ---- The HUD, its panels and menus -------------------------------------------------------

    static void BuildHud()
    {
        Hud = Make.Canvas("HUD").transform;
        Transform panel = Make.Ui("HUDPanel", Hud).transform;
        var hideUI = Make.Add<HideUI>(Make.Obj("HideUI", Hud));
        hideUI.userInterface = panel.gameObject;
        // The toggle is a child of the canvas, not of the panel given to HideUI.
        Make.Toggle("HideUIToggle", Hud).onValueChanged.AddListener(hideUI.HideUIPanel);

        Make.Image("HealthBar", panel, "HealthBar");
        Make.Text("HealthText", panel);
        Make.Image("ManaBar", panel, "ManaBar");
        Make.Text("ManaText", panel);
        // The poison drop starts inactive; HealthSystem later receives it as a GameObject.
        Make.Image("PoisonDrop", panel, "PoisonDrop").gameObject.SetActive(false);

        Make.Add<HeroText>(Make.Text("HeroText", panel).gameObject);
        Make.Add<WizText>(Make.Text("WizText", panel).gameObject);
        var popup = Make.Text("PopupText", panel).gameObject;
        Make.Add<PopupText>(popup).animator = Make.Animator(popup, "XPPopupText");
        Make.Add<InventoryLogText>(Make.Text("InventoryLogText", panel).gameObject);
        Make.Add<DebugText>(Make.Text("DebugText", panel).gameObject);
        Make.Add<FPSCounter>(Make.Text("FPSCounter", panel).gameObject).updateInterval = 5f;
        Make.Add<Uptime>(Make.Text("Uptime", panel).gameObject);
        Make.Animator(Make.Image("Bag", panel, "Bag").gameObject, "Bag").gameObject.tag = "Bag";

        var right = Make.Add<ChangeRightHandSprite>(Make.Obj("RightHand", panel));
        right.defaultImage = Make.Sprite("RightHand");
        // The empty listener is a placeholder; BuildHero adds Attack to this button.
        right.image = Make.Button("WeaponHand", panel, () => { }).GetComponent<Image>();
        right.image.sprite = right.defaultImage;
        Make.Animator(right.image.gameObject, "Swosh");
        // The cooldown overlays start with fillAmount 0, so nothing covers the hands at first.
        Make.Image("WeaponCoolDown", panel).fillAmount = 0f;
        var left = Make.Add<ChangeLeftHandSprite>(Make.Obj("LeftHand", panel));
        left.defaultImage = Make.Sprite("LeftHand");
        left.image = Make.Button("MagicHand", panel, () => { }).GetComponent<Image>();
        left.image.sprite = left.defaultImage;
        Make.Image("MagicCoolDown", panel).fillAmount = 0f;
        Make.Button("SpellHand", panel, () => { }).GetComponent<Image>().sprite = Make.Sprite("Spell0");
        Make.Image("SpellCoolDown", panel).fillAmount = 0f;
        // These five texts are looked up by name in BuildHero as spellText1 to spellText5.
        for (int i = 1; i <= 5; i++) Make.Text("SpellText" + i, panel);

        var compass = Make.Ui("Compass", panel);
        Make.Add<CardinalPoints>(compass).compass = Make.Add<RawImage>(compass);
        compass.GetComponent<RawImage>().texture = Make.Texture("Compass");

        // The note waits 2060 above and 60 to the left of its panel position.
        var note = Make.Add<Note>(Make.Ui("Note", panel, new Vector3(-60f, 2060f, 0f)));
        note.DefaultNote = Make.Image("NoteImage", note.transform);
        (note.Note1, note.Note2, note.Note3, note.Note4) = (Make.Sprite("Note1"), Make.Sprite("Note2"), Make.Sprite("Note3"), Make.Sprite("Note4"));
        (note.Note5, note.Note6, note.Note7, note.Note8) = (Make.Sprite("Note5"), Make.Sprite("Note6"), Make.Sprite("Note7"), Make.Sprite("Note8"));

        // The map, inventory and spell book pages wait 2000 above the screen until SlideUI brings
        // them down.
        var slide = Make.Add<SlideUI>(Make.Obj("SlideUI", panel));
        slide.UIMap = Make.Ui("MapPanel", panel, new Vector3(0f, 2000f, 0f));
        slide.UIInventory = Make.Ui("InventoryPanel", panel, new Vector3(0f, 2000f, 0f));
        slide.UISpellBook = Make.Ui("SpellBookPanel", panel, new Vector3(0f, 2000f, 0f));
        Make.Button("MapButton", panel, slide.OpenMap);
        Make.Button("InventoryButton", panel, slide.OpenInventory);
        // The spell book button starts hidden; MagicSpellBook receives it in BuildHero.
        Make.Button("SpellBookButton", panel, slide.OpenSpellBook).gameObject.SetActive(false);

        Make.Text("MapTitle", slide.UIMap.transform, "Map");
        BuildInventoryPanel(slide.UIInventory.transform);
        Transform book = slide.UISpellBook.transform;
        Make.Text("SpellBookTitle", book, "Spell book");
        for (int i = 1; i <= 20; i++)
        {
            // The twenty spell buttons start hidden and their labels read "?"; BuildHero finds
            // them by name and wires their clicks.
            Make.Button("Spell" + i, book, () => { }).gameObject.SetActive(false);
            Make.Text("SpellLabel" + i, book, "?");
        }

        BuildInGameMenu(panel);
    }

    static void BuildInventoryPanel(Transform page)
    {
        Make.Text("InventoryTitle", page, "Inventory");
        // These names and their order must match slotNames in BuildHero, which looks up the slots
        // by these names.
        string[] equipment = { "WeaponSlot", "MagicSlot", "ArmorSlot", "HelmetSlot", "LegSlot", "FeetSlot" };
        foreach (string name in equipment)
        {
            var slot = Make.Add<InventorySlot>(Make.Ui(name, page));
            // Each flag is true only on the slot of its own name, so each equipment slot has
            // exactly one flag set and the backpack slots have none.
            slot.weaponSlot = name == "WeaponSlot";
            slot.magicSlot = name == "MagicSlot";
            slot.armorSlot = name == "ArmorSlot";
            slot.helmetSlot = name == "HelmetSlot";
            slot.legSlot = name == "LegSlot";
            slot.feetSlot = name == "FeetSlot";
        }
        for (int i = 1; i <= 12; i++) Make.Add<InventorySlot>(Make.Ui("Backpack" + i, page));
        Make.Ui("Draggables", page);
        Make.Add<InventoryDrop>(Make.Image("DropArea", page).gameObject);

        var stats = Make.Add<InventoryStats>(Make.Ui("Stats", page));
        stats.lvlText = Make.Text("LevelStat", stats.transform);
        stats.xpText = Make.Text("XPStat", stats.transform);
        stats.hltText = Make.Text("HealthStat", stats.transform);
        stats.manaText = Make.Text("ManaStat", stats.transform);
        stats.dmgText = Make.Text("DamageStat", stats.transform, "Damage 1");
        stats.armText = Make.Text("ArmorStat", stats.transform, "Armor 0");
        stats.luckText = Make.Text("LuckStat", stats.transform, "Luck 0");
        stats.strengthText = Make.Text("StrengthStat", stats.transform, "Strength 0");
        stats.movesText = Make.Text("MovesStat", stats.transform, "Moves 0");
        stats.killsText = Make.Text("KillsStat", stats.transform, "Enemies killed 0");
        // The secrets count is shown out of 23.
        stats.secretsText = Make.Text("SecretsStat", stats.transform, "Secrets 0/23");
    }

    static void BuildInGameMenu(Transform panel)
    {
        var menu = Make.Add<InGameMenu>(Make.Obj("InGameMenu", panel));
        // The game menu and its options page start 2000 above, like the pages of SlideUI.
        menu.Menu = Make.Ui("GameMenu", panel, new Vector3(0f, 2000f, 0f));
        Make.Text("GameMenuTitle", menu.Menu.transform, "Game menu");
        Make.Button("Resume", menu.Menu.transform, menu.ResumeGame);
        Make.Button("SaveGame", menu.Menu.transform, menu.SaveGame);
        Make.Button("LoadGame", menu.Menu.transform, menu.LoadGame);
        Make.Button("OptionsButton", menu.Menu.transform, menu.ShowOptions);
        Make.Button("MainMenuButton", menu.Menu.transform, menu.MainMenu);

        menu.Options = Make.Ui("GameOptions", panel, new Vector3(0f, 2000f, 0f));
        Transform options = menu.Options.transform;
        Make.Text("GameOptionsTitle", options, "Options");
        menu.AmbientToggle = Make.Toggle("AmbientToggle", options);
        menu.HeadBobToggle = Make.Toggle("HeadBobToggle", options);
        menu.ArrowsToggle = Make.Toggle("ArrowsToggle", options);
        menu.ScreenToggle = Make.Toggle("ScreenToggle", options);
        menu.WinLargeToggle = Make.Toggle("WinLargeToggle", options);
        menu.WinSmallToggle = Make.Toggle("WinSmallToggle", options);
        Make.Button("Back", options, menu.ShowOptions);

        menu.ArrowsPad = Make.Ui("ArrowsPad", panel);
        foreach (string arrow in new[] { "ArrowForward", "ArrowBack", "ArrowLeft", "ArrowRight", "ArrowTurnLeft", "ArrowTurnRight" })
        {
            // These are placeholder listeners; BuildHero adds the movement calls to each arrow.
            Make.Button(arrow, menu.ArrowsPad.transform, () => { });
        }
    }

    // ---- The map -----------------------------------------------------------------------------

    static void BuildMap()
    {
        // The map camera sits 20 above the origin and starts disabled.
        var mapCamera = Make.Obj("MapCamera", null, new Vector3(0f, 20f, 0f));
        mapCamera.tag = "MapCamera";
        Make.Add<Camera>(mapCamera).enabled = false;

        var map = Make.Add<Map>(Make.Obj("Map"));
        map.Title = Find<Text>("MapTitle");
        GameObject[] tiles = new GameObject[15];
        // The format "00" pads the number, so index 3 gives "MapTile03" and index 14 gives
        // "MapTile14".
        for (int i = 0; i < tiles.Length; i++) tiles[i] = MapTilePrefab("MapTile" + i.ToString("00"));
        (map.MapTile00, map.MapTile01, map.MapTile02, map.MapTile03, map.MapTile04) = (tiles[0], tiles[1], tiles[2], tiles[3], tiles[4]);
        (map.MapTile05, map.MapTile06, map.MapTile07, map.MapTile08, map.MapTile09) = (tiles[5], tiles[6], tiles[7], tiles[8], tiles[9]);
        (map.MapTile10, map.MapTile11, map.MapTile12, map.MapTile13, map.MapTile14) = (tiles[10], tiles[11], tiles[12], tiles[13], tiles[14]);
        map.MapTilePrefab = MapTilePrefab("MapTile");
        map.MapTileWallPrefab = MapTilePrefab("MapTileWall");
        map.MapTileDoorPrefab = MapTilePrefab("MapTileDoor");
        map.MapTileStairsPrefab = MapTilePrefab("MapTileStairs");
        map.MapTileTeleportPrefab = MapTilePrefab("MapTileTeleport");
        map.MapTilePitPrefab = MapTilePrefab("MapTilePit");
        map.MapTilePillarPrefab = MapTilePrefab("MapTilePillar");
        map.MapTilePPPrefab = MapTilePrefab("MapTilePP");
        map.MapTileLavaPrefab = MapTilePrefab("MapTileLava");
        map.MapTileGatePrefab = MapTilePrefab("MapTileGate");
        map.MapTileLavaPitPrefab = MapTilePrefab("MapTileLavaPit");

        // The buttons are placed under the title's parent, which is MapPanel.
        Make.Button("MapLevelUp", map.Title.transform.parent, map.ChangeMapLevelUp);
        Make.Button("MapLevelDown", map.Title.transform.parent, map.ChangeMapLevelDown);
    }

    // A drawn map tile lies flat above the level; its collider tells MapDraw the tile is drawn.
    static GameObject MapTilePrefab(string name)
    {
        var tile = Make.Prefab(name, typeof(SpriteRenderer), typeof(MapTile));
        // The box is a full tile wide and deep but only 0.1 high.
        Make.Box(tile, new Vector3(Make.Tile, 0.1f, Make.Tile));
        return tile;
    }

    // ---- Items -------------------------------------------------------------------------------

    // The inventory's picture of an item, which InventoryManager copies into a slot, entered in
    // the item catalogue under its id.
    public static InventoryItem ItemPrefab(int itemID, string itemName, int equipType)
    {
        // The prefab is a UI element, since it has a RectTransform, Image and CanvasGroup, and its
        // sprite uses the item's own name.
        var prefab = Make.Prefab(itemName, typeof(RectTransform), typeof(Image), typeof(CanvasGroup), typeof(InventoryItem));
        prefab.GetComponent<Image>().sprite = Make.Sprite(itemName);
        var item = prefab.GetComponent<InventoryItem>();
        item.itemID = itemID;
        item.itemName = itemName;
        item.itemDescription = "";
        item.equipType = equipType;
        // The "Amount" text child sits on the item's prefab.
        item.Amount = Make.Text("Amount", prefab.transform);
        // This overwrites any earlier entry with the same id; WorldItemType then sets the entry's
        // worldItem.
        Items[itemID].inventoryItem = prefab;
        Items[itemID].name = itemName;
        return item;
    }

    // An item lying in the world that a click puts in the backpack.
    public static GameObject WorldItem(string name, int itemID, Vector3 position, Transform parent = null)
    {
        // Without a parent, the item goes under Level.
        var go = Make.Obj(name, parent ?? Level, position);
        WorldItemParts(go, itemID);
        return go;
    }

    /// <summary>
    /// This is the same as WorldItem but as a prefab with no position, used for loot and for
    /// dropping.
    /// </summary>
    public static GameObject WorldItemPrefab(string name, int itemID)
    {
        var go = Make.Prefab(name);
        WorldItemParts(go, itemID);
        return go;
    }

    static void WorldItemParts(GameObject go, int itemID)
    {
        go.AddComponent<SpriteRenderer>();
        Make.Box(go, new Vector3(1.5f, 2.5f, 1.5f), true);
        // Pickup carries the catalogue id, which links the world object back to its entry in
        // Items.
        go.AddComponent<Pickup>().itemID = itemID;
    }

    public static T Find<T>(string name) where T : Component
    {
        GameObject go = Host.Find(name);
        // Find returns null when no object has that name, or when the object lacks a T component.
        return go == null ? null : go.GetComponent<T>();
    }
}
