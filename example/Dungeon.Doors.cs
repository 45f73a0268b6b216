/*
 * The doors and puzzles block: one corridor (or room) for each kind of door, each running east
 * from the hall with its door near the end. Letters in the wall rows are things set in the
 * wall's south face (gem sockets, levers, the hidden button); the door's legend places them.
 * A guard with IQ waits behind the main door and opens it when the hero comes near.
 * Nothing in the game moves boulders, so they lie where the level puts them: Door1's boulder
 * beside its plate, Door3's on plates 1 and 2 with the third beside plate 1; both doors stay
 * shut until a boulder is put on the empty plate.
 */
using UnityEngine;

public static partial class DungeonScene
{
    static partial void AddDoorsArea()
    {
        Area area = null;
        area = AddArea(new[]
        {
            "#.#########",
            "#.#########",
            "#...M.I####", // DoorMain and a guard that opens it
            "#.#########",
            "#...H..####", // DoorHaste
            "#.#########",
            "#.k.K.#####", // DoorKey and a copper key
            "#.#########",
            "#.r.L.#####", // DoorLock and a ruby key
            "#.#########",
            "#...D.#####", // DoubleDoorLever
            "#.XYZ######", // gem sockets
            "#.xyzG.####", // DoorGems and the three gems
            "#.#########",
            "#.5678#####", // levers 1 to 4
            "#.....V.###", // LeverPuzzle's wall
            "#.#########",
            "#.##Q######", // hidden button
            "#....W.####", // MovingWall
            "#.#########",
            "#.##j######", // ElectricTrigger
            "#....E.####", // ElectricPuzzle's trap
            "#.#########",
            "#.#.o######", // Door1Boulders' plate
            "#....O.####",
            "#.#########",
            "#.#.tuw####", // Door3Boulders' plates
            "#......T.##",
            "#.#########",
            "#.#abc#####", // DoorPressurePlatePuzzle's nine plates
            "#..defP.###",
            "#.#ghi#####",
            "#.#########",
            "#..12######", // SpiderPressurePlatePuzzle's four plates
            "#.#43R.####",
            "#.#########",
            "#.#########"
        }, (c, p) => DoorsLegend(area, c, p), () =>
        {
            foreach (var (id, name) in new[] { (3, "CopperKey"), (5, "RubyKey"), (148, "Gem1"), (149, "Gem2"), (150, "Gem3") })
            {
                ItemPrefab(id, name, 0).worldItem = WorldItemPrefab(name + "Item", id);
            }
        });
    }

    static readonly Vector3 DoorsWest = new Vector3(-Make.Tile, 0f, 0f);

    static void DoorsLegend(Area area, char c, Vector3 p)
    {
        GameObject root;
        switch (c)
        {
            case 'X': case 'Y': case 'Z': case '5': case '6': case '7': case '8': case 'Q':
                Make.Wall(Level, p);
                break;
            case 'k': WorldItem("CopperKeyPickup", 3, p); break;
            case 'r': WorldItem("RubyKeyPickup", 5, p); break;
            case 'x': WorldItem("Gem1Pickup", 148, p); break;
            case 'y': WorldItem("Gem2Pickup", 149, p); break;
            case 'z': WorldItem("Gem3Pickup", 150, p); break;
            case 'M':
                root = DoorsRoot("DoorMain", p, -Make.Tile, Make.Tile);
                var main = Make.Add<DoorMain>(root);
                // DoorMain slides each leaf along the leaf's own right, so each is turned to face
                // away from the doorway's middle.
                (main.doorTransformLeft, main.doorTransformRight) = (DoorsLeaf(root, "Left", 1f, 270f), DoorsLeaf(root, "Right", -1f, 90f));
                (main.DoorCollider, main.DoorOpen, main.DoorClose) = (DoorsBlock(root), Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                // On Ignore Raycast, so that an enemy's look ahead passes the door's triggers.
                root.layer = 2;
                break;
            case 'I':
                // It wakes when the hero steps from the hall towards the door, moves on before the
                // door it opened shuts again, and has no loot.
                var guard = Enemy("Guard", p, new GameObject[3]);
                (guard.IQ, guard.awakeDistance, guard.EnemyDamage, guard.delayBetweenMove) = (true, 17f, 3f, 1f);
                break;
            case 'H':
                root = DoorsRoot("DoorHaste", p, -Make.Tile, Make.Tile);
                var haste = Make.Add<DoorHaste>(root);
                (haste.doorTransform, haste.DoorCollider) = (DoorsLeaf(root, "Panel", 0f), DoorsBlock(root));
                (haste.DoorOpen, haste.DoorClose) = (Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                break;
            case 'K':
                root = DoorsRoot("DoorKey", p);
                var key = Make.Add<DoorKey>(root);
                (key.doorTransform, key.DoorCollider) = (DoorsLeaf(root, "Panel", 0f), DoorsBlock(root));
                (key.KeyCollider1, key.KeyCollider2) = (DoorsLock(root, -1f), DoorsLock(root, 1f));
                (key.DoorOpen, key.DoorClose) = (Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                break;
            case 'L':
                root = DoorsRoot("DoorLock", p);
                var doorLock = Make.Add<DoorLock>(root);
                doorLock.Type = DoorLock.KeyType.RubyKey;
                (doorLock.doorTransformLeft, doorLock.doorTransformRight) = (DoorsLeaf(root, "Left", -1f), DoorsLeaf(root, "Right", 1f));
                (doorLock.DoorCollider, doorLock.KeyCollider1, doorLock.KeyCollider2) = (DoorsBlock(root), DoorsLock(root, -1f), DoorsLock(root, 1f));
                (doorLock.DoorOpen, doorLock.DoorClose) = (Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                break;
            case 'D':
                root = DoorsRoot("DoubleDoorLever", p, -Make.Tile);
                var lever = Make.Add<DoubleDoorLever>(root);
                lever.animator = Make.Animator(Make.Obj("DoubleDoorLeverLever", root.transform, DoorsWest), "Lever");
                (lever.doorTransformLeft, lever.doorTransformRight) = (DoorsLeaf(root, "Left", -1f), DoorsLeaf(root, "Right", 1f));
                (lever.DoorCollider, lever.DoorOpen, lever.DoorClose) = (DoorsBlock(root), Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                break;
            case 'G':
                root = DoorsRoot("DoorGems", p);
                var gems = Make.Add<DoorGems>(root);
                (gems.doorTransform, gems.DoorCollider, gems.HeroXP) = (DoorsLeaf(root, "Panel", 0f), DoorsBlock(root), 10);
                (gems.DoorOpen, gems.DoorClose) = (Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                gems.Gem1Wall = DoorsInWall("DoorGemsSocket1", root, area.At('X'));
                gems.Gem2Wall = DoorsInWall("DoorGemsSocket2", root, area.At('Y'));
                gems.Gem3Wall = DoorsInWall("DoorGemsSocket3", root, area.At('Z'));
                (gems.Gem1Collider, gems.Gem2Collider, gems.Gem3Collider) = (gems.Gem1Wall.GetComponent<Collider>(), gems.Gem2Wall.GetComponent<Collider>(), gems.Gem3Wall.GetComponent<Collider>());
                gems.Textures = new Texture[6];
                for (int i = 0; i < 6; i++) gems.Textures[i] = Make.Texture("GemSocket" + (i / 2 + 1) + (i % 2 == 0 ? "Empty" : "Full"));
                break;
            case 'V':
                root = Make.Obj("LeverPuzzle", Level, p);
                var levers = Make.Add<LeverPuzzle>(root);
                (levers.wallTransform, levers.HeroXP) = (Make.Wall(root.transform, Vector3.zero, "LeverPuzzleWall").transform, 10);
                Animator[] animators = new Animator[4];
                Collider[] buttons = new Collider[4];
                for (int i = 0; i < 4; i++)
                {
                    GameObject go = DoorsInWall("LeverPuzzleLever" + (i + 1), root, area.At((char)('5' + i)));
                    animators[i] = Make.Animator(go, "Lever" + (i + 1) + "On", "Lever" + (i + 1) + "Off");
                    buttons[i] = go.GetComponent<Collider>();
                }
                (levers.animator1, levers.animator2, levers.animator3, levers.animator4) = (animators[0], animators[1], animators[2], animators[3]);
                (levers.ButtonCollider1, levers.ButtonCollider2, levers.ButtonCollider3, levers.ButtonCollider4) = (buttons[0], buttons[1], buttons[2], buttons[3]);
                break;
            case 'W':
                root = Make.Obj("MovingWall", Level, p);
                var wall = Make.Add<MovingWall>(root);
                wall.wallTransform = Make.Wall(root.transform, Vector3.zero, "MovingWallBlock").transform;
                wall.HiddenButtonWall = DoorsInWall("MovingWallButton", root, area.At('Q'));
                wall.ButtonCollider1 = wall.HiddenButtonWall.GetComponent<Collider>();
                wall.Textures = new Texture[] { Make.Texture("HiddenButton"), Make.Texture("HiddenButtonPressed") };
                break;
            case 'E':
                root = Make.Obj("ElectricPuzzle", Level, p);
                var electric = Make.Add<ElectricPuzzle>(root);
                electric.Trap = DoorsPlate("ElectricPuzzleTrap", root, p);
                Make.Add<ElectricField>(electric.Trap);
                Make.Add<ElectricTrigger>(DoorsPlate("ElectricPuzzleSwitch", root, area.At('j')));
                break;
            case 'O':
                root = DoorsRoot("Door1Boulders", p);
                var door1 = Make.Add<Door1BouldersPuzzle>(root);
                (door1.doorTransform, door1.DoorCollider, door1.HeroXP) = (DoorsLeaf(root, "Panel", 0f), DoorsBlock(root), 10);
                (door1.DoorOpen, door1.DoorClose) = (Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                Make.Add<Door1BouldersTrigger>(DoorsPlate("Door1Plate", root, area.At('o'))).trigger = 1;
                DoorsBoulder("Door1Boulder", area.At('o') + DoorsWest);
                break;
            case 'T':
                root = DoorsRoot("Door3Boulders", p);
                var door3 = Make.Add<Door3BouldersPuzzle>(root);
                (door3.doorTransform, door3.DoorCollider, door3.HeroXP) = (DoorsLeaf(root, "Panel", 0f), DoorsBlock(root), 10);
                (door3.DoorOpen, door3.DoorClose) = (Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                for (int i = 1; i <= 3; i++) Make.Add<Door3BouldersTrigger>(DoorsPlate("Door3Plate" + i, root, area.At(" tuw"[i]))).trigger = i;
                DoorsBoulder("Door3Boulder1", area.At('t'));
                DoorsBoulder("Door3Boulder2", area.At('u'));
                DoorsBoulder("Door3Boulder3", area.At('t') + DoorsWest);
                break;
            case 'P':
                root = DoorsRoot("DoorPressurePlate", p);
                var plates = Make.Add<DoorPressurePlatePuzzle>(root);
                (plates.doorTransform, plates.DoorCollider, plates.HeroXP) = (DoorsLeaf(root, "Panel", 0f), DoorsBlock(root), 10);
                (plates.DoorOpen, plates.DoorClose) = (Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                for (int i = 1; i <= 9; i++) Make.Add<DoorPressurePlateTrigger>(DoorsPlate("DoorPressurePlate" + i, root, area.At((char)('a' + i - 1)))).trigger = i;
                break;
            case 'R':
                root = DoorsRoot("SpiderPressurePlate", p);
                var spider = Make.Add<SpiderPressurePlatePuzzle>(root);
                (spider.doorTransform, spider.DoorCollider, spider.HeroXP) = (DoorsLeaf(root, "Panel", 0f), DoorsBlock(root), 10);
                (spider.DoorOpen, spider.DoorClose) = (Make.Clip("DoorOpen"), Make.Clip("DoorClose"));
                Light[] lights = new Light[4];
                for (int i = 1; i <= 4; i++)
                {
                    GameObject plate = DoorsPlate("SpiderPressurePlate" + i, root, area.At((char)('0' + i)));
                    Make.Add<SpiderPressurePlateTrigger>(plate).trigger = i;
                    lights[i - 1] = Make.Add<Light>(plate);
                }
                (spider.lt1, spider.lt2, spider.lt3, spider.lt4) = (lights[0], lights[1], lights[2], lights[3]);
                break;
        }
    }

    // A door's top object on its tile, with its audio source and trigger boxes on the tiles at the
    // given east offsets, for doors that open for whoever walks up.
    static GameObject DoorsRoot(string name, Vector3 p, params float[] triggers)
    {
        var root = Make.Obj(name, Level, p);
        Make.Audio(root);
        foreach (float dx in triggers) Make.Box(root, new Vector3(3f, 3f, 3f), true).center = new Vector3(dx, 0f, 0f);
        return root;
    }

    // A door leaf north (+1) or south (-1) of the doorway's middle, or a panel in it (0).
    static Transform DoorsLeaf(GameObject root, string part, float side, float yaw = 0f)
    {
        var leaf = Make.Obj(root.name + part, root.transform, new Vector3(0f, 0f, side));
        leaf.transform.localEulerAngles = new Vector3(0f, yaw, 0f);
        return leaf.transform;
    }

    // The wall that blocks the doorway until the door is open.
    static Collider DoorsBlock(GameObject root)
    {
        var block = Make.Obj(root.name + "Collider", root.transform);
        block.tag = "Wall";
        return Make.Box(block, new Vector3(Make.Tile, Make.Tile, Make.Tile));
    }

    // A keyhole just inside the door's west (-1) or east (+1) face.
    static Collider DoorsLock(GameObject root, float side)
    {
        var keyhole = Make.Obj(root.name + (side < 0 ? "Lock1" : "Lock2"), root.transform, new Vector3(side * 1.7f, 0f, 0f));
        return Make.Box(keyhole, new Vector3(0.5f, 1f, 1f));
    }

    // Something set just inside the south face of the wall at a wall cell, clicked from the tile
    // south of it.
    static GameObject DoorsInWall(string name, GameObject root, Vector3 wall)
    {
        var go = Make.Obj(name, root.transform);
        go.transform.position = wall + new Vector3(0f, 0f, -1.7f);
        Make.Box(go, new Vector3(1f, 1f, 0.5f));
        Make.Add<MeshRenderer>(go);
        return go;
    }

    // A trigger on a tile, under the puzzle's top object.
    static GameObject DoorsPlate(string name, GameObject root, Vector3 p)
    {
        var go = Make.Obj(name, root.transform);
        go.transform.position = p;
        Make.Box(go, new Vector3(3f, 3f, 3f), true);
        return go;
    }

    static void DoorsBoulder(string name, Vector3 p)
    {
        var boulder = Make.Obj(name, Level, p);
        boulder.tag = "Boulder";
        Make.Box(boulder, new Vector3(2f, 2f, 2f));
    }
}
