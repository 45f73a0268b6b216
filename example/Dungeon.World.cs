/*
 * The world block of the Dungeon, north of the others: the demo end; a chest, a barrel and a crate
 * with loot; a sign, a torch and the text, secret and XP triggers; potions, a ring, an orb, a charm
 * and a key; the cat; the falling rocks on a loop; travel (level triggers, pyramids and their
 * spheres, a spinner, stairs down and up to a closed room, a teleporter); the map's own tiles; the
 * effects. Chest, barrel and crate stand on the tile ahead of the one that opens them, so their
 * loot appears in front of the hero.
 */
using UnityEngine;

public static partial class DungeonScene
{
    static GameObject superPotionLoot, blobLoot, mysticPotionLoot;

    static partial void AddWorldArea()
    {
        const string W = "#.################";
        Area area = null;
        area = AddArea(new[]
        {
            W,
            W,
            "#..Z##############", // demo end
            W,
            "#..h.b.k##########", // chest, barrel, crate
            "#.####g###########", // sign in the wall
            "#.T.sx.###########", // text, secret, XP
            "#.####t###########", // torch in the wall
            "#..rqiofy567######", // red and blue potion, ring, orb, charm, key; haste, rage and mystic potion
            W,
            "#.w.c.....########", // cat trigger, cat
            W,
            "#.pR...###########", // rocks fall behind the hero (p), the way round is open
            "#.####.###########",
            "#......###########",
            W,
            // Travel: level 1, pyramid 1, sphere 120, spinner, a (back from the stairs), stairs down |
            // level 2 and stairs up | forest and pyramid 2, spheres 143 and 144.
            "#.LP1nad#2u#F34###",
            W,
            "#..e##############", // teleporter to E
            W,
            "#.DGVAQIJE########", // map tiles: door, gate, lava pit, lava, plate, pillar, pit
            "#.####.###########", // the plate's tile opens south
            "#.BHNOWMK#########", // effects
            W,
            W
        }, (c, p) => WorldThing(area, c, p), WorldSetup);
    }

    static void WorldSetup()
    {
        superPotionLoot = WorldItemType(19, "SuperPotion", 6, 10, 10, true);
        blobLoot = WorldItemType(59, "Blob", 4, 3, 0, true);
        mysticPotionLoot = WorldItemType(141, "MysticPotion", 0, 0, 0, true);
        WorldItemType(139, "HastePotion", 0, 0, 0, true);
        WorldItemType(140, "RagePotion", 0, 0, 0, true);
        WorldItemType(120, "SphereScroll", 0, 0, 0, false);
        WorldItemType(143, "CraterScroll", 0, 0, 0, false);
        WorldItemType(144, "TeleportSphere", 0, 0, 0, false);

        var ambient = Make.Add<AmbientLight>(Make.Obj("AmbientLight", Level));
        ambient.Bright = ambient.Power = RenderSettings.ambientLight;
        ambient.Dark = new Color(0.02f, 0.02f, 0.02f, 1f);
    }

    // An item of the catalogue with its world pick-up (for loot and for dropping it).
    static GameObject WorldItemType(int id, string name, int equipType, int health, int mana, bool stackable)
    {
        GameObject world = WorldItemPrefab(name + "Loot", id);
        InventoryItem item = ItemPrefab(id, name, equipType);
        item.Health = health;
        item.Mana = mana;
        item.Stackable = stackable;
        item.worldItem = world;
        return world;
    }

    static void WorldThing(Area area, char c, Vector3 p)
    {
        Vector3 floor = p - new Vector3(0f, 2f, 0f);
        GameObject[] loot = { blobLoot, superPotionLoot, mysticPotionLoot, blobLoot };
        switch (c)
        {
            case 'Z': Make.Add<DemoEnd>(Make.Trigger("DemoEnd", Level, p)); break;
            case 'h':
                var chest = Opener<Chest>("Chest", floor);
                (chest.flashPrefab, chest.Loot) = (Flash, superPotionLoot);
                chest.animator = Make.Animator(chest.gameObject, "Open", "Close", "OpenFast");
                break;
            case 'b':
                var barrel = Opener<Barrel>("Barrel", floor);
                (barrel.flashPrefab, barrel.Loot, barrel.lootOffset) = (Flash, loot, 2f);
                break;
            case 'k':
                var crate = Opener<Crate>("Crate", floor);
                (crate.flashPrefab, crate.Loot, crate.lootOffset) = (Flash, loot, 2f);
                crate.animator = Make.Animator(crate.gameObject, "Open", "Close", "OpenFast");
                break;
            case 'g':
                Make.Wall(Level, p);
                OnWall<Sign>("Sign", p + new Vector3(0f, 0f, -1.5f)).Message = "Beware, traveller!\nNot every wall is what it seems.";
                break;
            case 't':
                Make.Wall(Level, p);
                var torch = OnWall<TriggerTorch>("Torch", p + new Vector3(0f, 0f, 1.5f));
                torch.TorchLit = Make.Obj("TorchLit", torch.transform);
                torch.TorchUnlit = Make.Obj("TorchUnlit", torch.transform);
                torch.TorchUnlit.SetActive(false);
                torch.TorchEffects = Make.Obj("TorchEffects", torch.transform, new Vector3(0f, 0.5f, 0f));
                Make.Add<FlickeringTorch>(torch.TorchEffects);
                torch.TorchCollider = torch.GetComponent<Collider>();
                break;
            case 'T': Make.Add<TextTrigger>(Make.Trigger("TextTrigger", Level, p)).heroText = "A cold draught blows from the east"; break;
            case 's': Make.Add<SecretTrigger>(Make.Trigger("SecretTrigger", Level, p)).heroText = "You found a secret place!"; break;
            case 'x': Make.Add<XPTrigger>(Make.Trigger("XPTrigger", Level, p)).HeroXP = 500; break;
            case 'r': Potion("RedPotion", p, Consumable.LootType.Red, 5f, 2f); break;
            case 'q': Potion("BluePotion", p, Consumable.LootType.Blue, 2f, 5f); break;
            case 'i': Thing<MagicItems>("HealthRing", p).Type = MagicItems.LootType.HealthRing; break;
            case 'o': Thing<MagicItems>("BlueOrb", p).Type = MagicItems.LootType.BlueOrb; break;
            case 'f': Thing<MagicItems>("RabbitsFoot", p).Type = MagicItems.LootType.RabbitsFoot; break;
            case 'y': Thing<Valuables>("CopperKey", p).Type = Valuables.LootType.CopperKey; break;
            case '5': WorldItem("HastePotion", 139, p); break;
            case '6': WorldItem("RagePotion", 140, p); break;
            case '7': WorldItem("MysticPotion", 141, p); break;
            case 'w': Make.Add<CatTrigger>(Make.Trigger("CatTrigger", Level, p)); break;
            case 'c':
                // On Ignore Raycast, so that the walls' rays pass the walking cat; its trigger covers
                // the tile west of it.
                var cat = Make.Obj("Cat", Level, p);
                cat.layer = 2;
                Make.Add<SpriteRenderer>(cat);
                Make.Box(cat, new Vector3(3f, 3f, 3f), true).center = new Vector3(-Make.Tile, 0f, 0f);
                var walker = Make.Add<Cat>(cat);
                walker.AnimSet = 1;
                walker.animator = Make.Animator(cat, "Cat-Walk", "Cat-Sitting", "Cat-Idle", "Cat-Behind");
                break;
            case 'R':
                var pile = Make.Wall(Level, area.At('p'), "RockPile");
                pile.SetActive(false);
                Make.Add<Rocks>(Make.Trigger("Rocks", Level, p)).RockPile = pile;
                break;
            case 'L': LevelTrig(p, "Level 1", 1, true); break;
            case '2': LevelTrig(p, "Level 2", 2, true); break;
            case 'F':
                LevelTrig(p, "Forest", 0, false);
                Pyramid<Pyramid2>("Pyramid2", p);
                break;
            case 'P': Pyramid<Pyramid1>("Pyramid1", p); break;
            case '1': WorldItem("SphereScrollPickup", 120, p); break;
            case '3': WorldItem("CraterScrollPickup", 143, p); break;
            case '4': WorldItem("TeleportSpherePickup", 144, p); break;
            case 'n': Make.Add<Spinner>(Make.Trigger("Spinner", Level, p)); break;
            case 'd': Stairs("StairsDown", p, Make.Obj("StairsDownTarget", Level, area.At('2'))); break;
            case 'u': Stairs("StairsUp", p, Make.Obj("StairsUpTarget", Level, area.At('a'))); break;
            case 'e':
                var teleporter = Make.Add<Teleporter>(Make.Trigger("Teleporter", Level, p));
                teleporter.Target = Make.Obj("TeleportTarget", Level, area.At('E'));
                teleporter.flashPrefab = Flash;
                MapTrigger<MapTeleportTrigger>("MapTeleport", p);
                break;
            case 'D': MapTrigger<MapDoorTrigger>("MapDoor", p); break;
            case 'G': MapTrigger<MapGateTrigger>("MapGate", p); break;
            case 'V': MapTrigger<MapLavaPitTrigger>("MapLavaPit", p); break;
            case 'A': MapTrigger<MapLavaTrigger>("MapLava", p); break;
            case 'Q': MapTrigger<MapPPTrigger>("MapPP", p); break;
            case 'I': MapTrigger<MapPillarTrigger>("MapPillar", p); break;
            case 'J': MapTrigger<MapPitTrigger>("MapPit", p); break;
            case 'B': Make.Add<Billboard>(Decor("Skeleton", p)); break;
            case 'H': Make.Add<BillboardHorizontal>(Decor("Plant", p)); break;
            case 'N': Make.Add<Lantern>(Make.Obj("Lantern", Level, p + Vector3.up)); break;
            case 'O': Make.Add<RotateDome>(Decor("Dome", p + Vector3.up)); break;
            case 'W': Make.Add<RotateWings>(Decor("Wings", p)); break;
            case 'M': Make.Add<Swarm>(Make.Obj("Swarm", Level, p)).SwarmPrefab = Make.Prefab("Fly", typeof(SpriteRenderer)); break;
            case 'K': Make.Add<FootStep>(Decor("OldFootPrint", floor + new Vector3(0f, 0.01f, 0f))); break;
        }
    }

    // Chest, barrel and crate stand on the floor; their trigger covers the tile west of them, from
    // where the hero walks up to them.
    static T Opener<T>(string name, Vector3 floor) where T : Component
    {
        var go = Make.Obj(name, Level, floor);
        Make.Box(go, new Vector3(3f, 3f, 3f), true).center = new Vector3(-Make.Tile, 2f, 0f);
        return Make.Add<T>(go);
    }

    // A clickable plate on the face of a wall, inside the wall's cube.
    static T OnWall<T>(string name, Vector3 p) where T : Component
    {
        var go = Make.Obj(name, Level, p);
        Make.Box(go, new Vector3(1f, 1f, 0.5f));
        return Make.Add<T>(go);
    }

    // A clickable thing lying on a tile.
    static T Thing<T>(string name, Vector3 p) where T : Component
    {
        var go = Make.Obj(name, Level, p);
        Make.Add<SpriteRenderer>(go);
        Make.Box(go, new Vector3(1.5f, 2.5f, 1.5f), true);
        return Make.Add<T>(go);
    }

    static void Potion(string name, Vector3 p, Consumable.LootType type, float health, float mana)
    {
        var potion = Thing<Consumable>(name, p);
        (potion.Type, potion.Health, potion.Mana) = (type, health, mana);
    }

    static GameObject Decor(string name, Vector3 p)
    {
        var go = Make.Obj(name, Level, p);
        Make.Add<SpriteRenderer>(go);
        return go;
    }

    static void LevelTrig(Vector3 p, string name, int level, bool dungeon)
    {
        var trigger = Make.Add<LevelTrigger>(Make.Trigger(name, Level, p));
        trigger.Level = level;
        trigger.fog = trigger.heroLight = dungeon;
        trigger.lt = Find<Light>("HeroLight");
    }

    static void Pyramid<T>(string tag, Vector3 p) where T : Component
    {
        var pyramid = Make.Trigger(tag, Level, p);
        pyramid.tag = tag;
        Make.Add<T>(pyramid);
    }

    static void Stairs(string name, Vector3 p, GameObject target)
    {
        Make.Add<Descend>(Make.Trigger(name, Level, p)).Target = target;
        MapTrigger<MapStairsTrigger>("Map" + name, p);
    }

    // Map triggers lie flat like the map's tiles, turned so that their local down points north and
    // up south, as their wall checks read them.
    static T MapTrigger<T>(string name, Vector3 p) where T : Component
    {
        var go = Make.Trigger(name, Level, p);
        go.transform.eulerAngles = new Vector3(270f, 0f, 0f);
        return Make.Add<T>(go);
    }
}
