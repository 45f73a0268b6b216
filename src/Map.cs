/*
 * Builds the automap: each Add method clones a marker prefab at the x and z of a given object, at
 * a fixed height around 7.9, and parents the clone under the object tagged TmpClones. The static
 * Instance lets other scripts reach it, as MapDoorTrigger does when the hero first passes a door.
 * The level-change methods step GameManager.Instance.Level by one, move the map camera over that
 * level's patch of markers and set the title text, keeping the camera and Level in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{
    public GameObject MapTile00, MapTile01, MapTile02, MapTile03, MapTile04, MapTile05, MapTile06, MapTile07, MapTile08, MapTile09, MapTile10, MapTile11, MapTile12, MapTile13, MapTile14, MapTilePrefab, MapTileWallPrefab, MapTileDoorPrefab, MapTileStairsPrefab, MapTileTeleportPrefab, MapTilePitPrefab, MapTilePillarPrefab, MapTilePPPrefab, MapTileLavaPrefab, MapTileGatePrefab, MapTileLavaPitPrefab;
    /// <summary>
    /// Set in Awake, so it is ready before other scripts' Start runs; a second Map would overwrite
    /// it.
    /// </summary>
    public static Map Instance;
    public Text Title;
    /// <summary>
    /// Found by tag in Start; the scene needs objects tagged MapCamera and TmpClones, or
    /// FindWithTag returns null and the transform access throws.
    /// </summary>
    Transform mapCamera;
    Transform TmpClones;
    public float swipeTime = 0.2f;
    public bool MapActive;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        mapCamera = GameObject.FindWithTag("MapCamera").transform;
        TmpClones = GameObject.FindWithTag("TmpClones").transform;
    }
    public void AddTitle(string title)
    {
        Title.text = title;
    }
    /// <summary>
    /// Picks one of fifteen prefabs, MapTile00 to MapTile14, by type and places it under the hero
    /// at height 7.8, just below the 7.9 layer of the other markers; any other type prints Error
    /// and creates nothing. Rotation comes from MapTilePrefab, not the hero. Example: type 3 with
    /// the hero at (12, 0, 45) yields MapTile03 at (12, 7.8, 45).
    /// </summary>
    public void AddDrawMapTile(GameObject Hero, int type)
    {
        if (type == 0)
            Instantiate(MapTile00, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 1)
            Instantiate(MapTile01, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 2)
            Instantiate(MapTile02, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 3)
            Instantiate(MapTile03, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 4)
            Instantiate(MapTile04, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 5)
            Instantiate(MapTile05, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 6)
            Instantiate(MapTile06, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 7)
            Instantiate(MapTile07, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 8)
            Instantiate(MapTile08, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 9)
            Instantiate(MapTile09, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 10)
            Instantiate(MapTile10, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 11)
            Instantiate(MapTile11, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 12)
            Instantiate(MapTile12, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 13)
            Instantiate(MapTile13, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else if (type == 14)
            Instantiate(MapTile14, new Vector3(Hero.transform.position.x, 7.8f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
        else
            print("Error");
    }
    /// <summary>
    /// Plain floor marker at 7.9 in its prefab's rotation, as is the wall marker next; SetParent
    /// keeps world position by default, so grouping under TmpClones does not move the clone.
    /// </summary>
    public void AddTile(GameObject Hero)
    {
        Instantiate(MapTilePrefab, new Vector3(Hero.transform.position.x, 7.9f, Hero.transform.position.z), MapTilePrefab.transform.rotation).transform.SetParent(TmpClones);
    }
    public void AddWallTile(GameObject Hero)
    {
        Instantiate(MapTileWallPrefab, new Vector3(Hero.transform.position.x, 7.9f, Hero.transform.position.z), MapTileWallPrefab.transform.rotation).transform.SetParent(TmpClones);
    }
    /// <summary>
    /// Door markers sit at 7.91, a hair above the 7.9 floor layer and nearer the camera height of
    /// 20, and copy the door's rotation so the marker lines up with it; gate markers use the same
    /// height.
    /// </summary>
    public void AddDoorTile(GameObject Door)
    {
        Instantiate(MapTileDoorPrefab, new Vector3(Door.transform.position.x, 7.91f, Door.transform.position.z), Door.transform.rotation).transform.SetParent(TmpClones);
    }
    /// <summary>
    /// From here on markers take the rotation of the object passed in rather than the prefab's, so
    /// each one is turned the same way as its object.
    /// </summary>
    public void AddStairsTile(GameObject Stairs)
    {
        Instantiate(MapTileStairsPrefab, new Vector3(Stairs.transform.position.x, 7.9f, Stairs.transform.position.z), Stairs.transform.rotation).transform.SetParent(TmpClones);
    }
    public void AddTeleportTile(GameObject Teleport)
    {
        Instantiate(MapTileTeleportPrefab, new Vector3(Teleport.transform.position.x, 7.9f, Teleport.transform.position.z), Teleport.transform.rotation).transform.SetParent(TmpClones);
    }
    public void AddPitTile(GameObject Pit)
    {
        Instantiate(MapTilePitPrefab, new Vector3(Pit.transform.position.x, 7.9f, Pit.transform.position.z), Pit.transform.rotation).transform.SetParent(TmpClones);
    }

    public void AddPillarTile(GameObject Pillar)
    {
        Instantiate(MapTilePillarPrefab, new Vector3(Pillar.transform.position.x, 7.9f, Pillar.transform.position.z), Pillar.transform.rotation).transform.SetParent(TmpClones);
    }
    public void AddPPTile(GameObject PP)
    {
        Instantiate(MapTilePPPrefab, new Vector3(PP.transform.position.x, 7.9f, PP.transform.position.z), PP.transform.rotation).transform.SetParent(TmpClones);
    }
    public void AddLavaTile(GameObject Lava)
    {
        Instantiate(MapTileLavaPrefab, new Vector3(Lava.transform.position.x, 7.9f, Lava.transform.position.z), Lava.transform.rotation).transform.SetParent(TmpClones);
    }
    public void AddGateTile(GameObject Gate)
    {
        Instantiate(MapTileGatePrefab, new Vector3(Gate.transform.position.x, 7.91f, Gate.transform.position.z), Gate.transform.rotation).transform.SetParent(TmpClones);
    }
    public void AddLavaPitTile(GameObject LavaPit)
    {
        Instantiate(MapTileLavaPitPrefab, new Vector3(LavaPit.transform.position.x, 7.9f, LavaPit.transform.position.z), LavaPit.transform.rotation).transform.SetParent(TmpClones);
    }

    /// <summary>
    /// Moves one level up: Level drops by one and the camera jumps to that level's spot. Levels 1
    /// to 5 lie along z 0 and 6 to 10 along z -150, with x = ((n - 1) mod 5) * 150. Example: from
    /// Level 6 the camera goes to (600, 20, 0), the spot of Level 5. At Level 0 or any value
    /// outside 1 to 10 nothing changes.
    /// </summary>
    public void ChangeMapLevelUp()
    {
        // Current 10
        if (GameManager.Instance.Level == 10)
        {
            mapCamera.transform.position = new Vector3(450, 20, -150);
            // Map.Instance is this object when only one Map exists.
            Map.Instance.AddTitle("Level 9");
            GameManager.Instance.Level = 9;
        }
        // Current 9
        else if (GameManager.Instance.Level == 9)
        {
            mapCamera.transform.position = new Vector3(300, 20, -150);
            Map.Instance.AddTitle("Level 8");
            GameManager.Instance.Level = 8;
        }
        // Current 8
        else if (GameManager.Instance.Level == 8)
        {
            mapCamera.transform.position = new Vector3(150, 20, -150);
            Map.Instance.AddTitle("Level 7");
            GameManager.Instance.Level = 7;
        }
        // Current 7
        else if (GameManager.Instance.Level == 7)
        {
            mapCamera.transform.position = new Vector3(0, 20, -150);
            Map.Instance.AddTitle("Level 6");
            GameManager.Instance.Level = 6;
        }
        // Current 6
        else if (GameManager.Instance.Level == 6)
        {
            mapCamera.transform.position = new Vector3(600, 20, 0);
            Map.Instance.AddTitle("Level 5");
            GameManager.Instance.Level = 5;
        }
        // Current 5
        else if (GameManager.Instance.Level == 5)
        {
            mapCamera.transform.position = new Vector3(450, 20, 0);
            Map.Instance.AddTitle("Level 4");
            GameManager.Instance.Level = 4;
        }
        // Current 4
        else if (GameManager.Instance.Level == 4)
        {
            mapCamera.transform.position = new Vector3(300, 20, 0);
            Map.Instance.AddTitle("Level 3");
            GameManager.Instance.Level = 3;
        }
        // Current 3
        else if (GameManager.Instance.Level == 3)
        {
            mapCamera.transform.position = new Vector3(150, 20, 0);
            Map.Instance.AddTitle("Level 2");
            GameManager.Instance.Level = 2;
        }
        // Current 2
        else if (GameManager.Instance.Level == 2)
        {
            mapCamera.transform.position = new Vector3(0, 20, 0);
            Map.Instance.AddTitle("Level 1");
            GameManager.Instance.Level = 1;
        }
        // Current 1
        else if (GameManager.Instance.Level == 1)
        {
            // The Forest, Level 0, sits apart from both rows at x -280.
            mapCamera.transform.position = new Vector3(-280, 20, 0);
            Map.Instance.AddTitle("Forest");
            GameManager.Instance.Level = 0;
        }
    }

    /// <summary>
    /// The reverse walk, raising Level by one over the same layout; at Level 10 or any value
    /// outside 0 to 9 nothing changes.
    /// </summary>
    public void ChangeMapLevelDown()
    {
        // Current 0
        if (GameManager.Instance.Level == 0)
        {
            mapCamera.transform.position = new Vector3(0, 20, 0);
            Map.Instance.AddTitle("Level 1");
            GameManager.Instance.Level = 1;
        }
        // Current 1
        else if (GameManager.Instance.Level == 1)
        {
            mapCamera.transform.position = new Vector3(150, 20, 0);
            Map.Instance.AddTitle("Level 2");
            GameManager.Instance.Level = 2;
        }
        // Current 2
        else if (GameManager.Instance.Level == 2)
        {
            mapCamera.transform.position = new Vector3(300, 20, 0);
            Map.Instance.AddTitle("Level 3");
            GameManager.Instance.Level = 3;
        }
        // Current 3
        else if (GameManager.Instance.Level == 3)
        {
            mapCamera.transform.position = new Vector3(450, 20, 0);
            Map.Instance.AddTitle("Level 4");
            GameManager.Instance.Level = 4;
        }
        // Current 4
        else if (GameManager.Instance.Level == 4)
        {
            mapCamera.transform.position = new Vector3(600, 20, 0);
            Map.Instance.AddTitle("Level 5");
            GameManager.Instance.Level = 5;
        }
        // Current 5
        else if (GameManager.Instance.Level == 5)
        {
            // Level 6 starts the second row, so the camera wraps from x 600 back to x 0 and moves
            // to z -150.
            mapCamera.transform.position = new Vector3(0, 20, -150);
            Map.Instance.AddTitle("Level 6");
            GameManager.Instance.Level = 6;
        }
        // Current 6
        else if (GameManager.Instance.Level == 6)
        {
            mapCamera.transform.position = new Vector3(150, 20, -150);
            Map.Instance.AddTitle("Level 7");
            GameManager.Instance.Level = 7;
        }
        // Current 7
        else if (GameManager.Instance.Level == 7)
        {
            mapCamera.transform.position = new Vector3(300, 20, -150);
            Map.Instance.AddTitle("Level 8");
            GameManager.Instance.Level = 8;
        }
        // Current 8
        else if (GameManager.Instance.Level == 8)
        {
            mapCamera.transform.position = new Vector3(450, 20, -150);
            Map.Instance.AddTitle("Level 9");
            GameManager.Instance.Level = 9;
        }
        // Current 9
        else if (GameManager.Instance.Level == 9)
        {
            mapCamera.transform.position = new Vector3(600, 20, -150);
            Map.Instance.AddTitle("Level 10");
            GameManager.Instance.Level = 10;
        }
    }
}
