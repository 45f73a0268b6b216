/*
 * The MainMenu scene as the editor holds it: the GameManager and AudioManager that live across
 * scenes, the menu with its Options and Credits panels and six toggles, an EventSystem and a
 * camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MainMenuScene
{
    // Every sound name the scripts play, and the names the scenes give enemies, projectiles and
    // spells in the inspector.
    public static readonly string[] SoundNames =
    {
        "Button", "Buzz", "ChestClose", "ChestOpen", "Crate", "Crunch", "DM-Teleport", "DoorClose",
        "DropItem", "DropMetal", "EnemyDie", "Fizz", "Gulp", "HeroDies", "HeroHurt", "ItemMove", "Key",
        "LevelUp", "Lever", "Meow", "MovingWall", "PageClose", "PageTurn", "Ping", "Rocks", "Secret",
        "Sign", "Spell", "SpellFail", "Spin", "Step", "Sword", "Teleporter", "TorchOut", "WallBump",
        "Growl", "Hit", "EnemyStep", "Fireball", "Impact", "Arrow", "SpellEnd"
    };

    /// <summary>
    /// Objects are built in this order, and the order matters. The SoundLibrary, AmbientLibrary and
    /// MusicLibrary go onto the AudioManager object before AudioManager itself, because
    /// AudioManager's Awake fetches them with GetComponent. Likewise, MainMenu exists before the
    /// buttons that take its methods as listeners.
    /// </summary>
    public static void Build()
    {
        var gameManager = Make.Add<GameManager>(Make.Obj("GameManager"));
        gameManager.cursorArrow = Make.Texture("CursorArrow");

        var audio = Make.Obj("AudioManager");
        var sounds = Make.Add<SoundLibrary>(audio);
        // The array has one group per entry of SoundNames, so index i pairs each name with its
        // group. Each group holds a single placeholder clip named after the sound.
        sounds.soundGroups = new SoundLibrary.SoundGroup[SoundNames.Length];
        for (int i = 0; i < SoundNames.Length; i++)
        {
            // PlaySound2D finds a clip through SoundLibrary.GetClipFromName, so a sound name
            // missing from SoundNames plays nothing.
            sounds.soundGroups[i] = new SoundLibrary.SoundGroup { name = SoundNames[i], clip = new[] { Make.Clip(SoundNames[i]) } };
        }
        Make.Add<AmbientLibrary>(audio).ambientGroups = new[]
        {
            new AmbientLibrary.AmbientGroup { name = "Forest", clip = Make.Clip("Forest") },
            new AmbientLibrary.AmbientGroup { name = "Spooky", clip = Make.Clip("Spooky") }
        };
        // MainTheme sits in the MusicLibrary, not the AmbientLibrary. PlayAmbient still plays it,
        // because it falls back to the music library when the ambient library has no such name.
        Make.Add<MusicLibrary>(audio).musicGroups = new[]
        {
            new MusicLibrary.MusicGroup { name = "MainTheme", clip = Make.Clip("MainTheme") }
        };
        Make.Add<AudioManager>(audio);

        var camera = Make.Obj("Main Camera");
        camera.tag = "MainCamera";
        Make.Add<Camera>(camera);
        // Host.Click selects its target through EventSystem.current, so each scene needs one
        // EventSystem.
        Make.Add<EventSystem>(Make.Obj("EventSystem"));

        var canvas = Make.Canvas("MainMenuCanvas").transform;
        var mainMenu = Make.Add<MainMenu>(Make.Obj("MainMenu", canvas));

        var menu = Make.Ui("Menu", canvas, Vector3.zero);
        Make.Text("MenuTitle", menu.transform, "Main menu");
        Make.Button("NewGame", menu.transform, mainMenu.NewGame);
        Make.Button("Continue", menu.transform, mainMenu.Continue);
        Make.Button("OptionsButton", menu.transform, mainMenu.ShowOptions);
        Make.Button("CreditsButton", menu.transform, mainMenu.ShowCredits);
        Make.Button("Quit", menu.transform, mainMenu.Quit);
        // The loading text starts empty, and Host.Look skips empty texts, so it stays unlisted
        // until something writes to it.
        Make.Add<LoadingText>(Make.Text("LoadingText", menu.transform).gameObject);

        // Options starts 2000 units up. Host.OnScreen counts anything offset by 1000 or more as
        // off screen, so the panel and its six toggles stay unlisted while it sits there.
        var options = Make.Ui("Options", canvas, new Vector3(0f, 2000f, 0f));
        Make.Text("OptionsTitle", options.transform, "Options");
        // The toggles are handed to MainMenu by field, so the menu reads and sets them directly
        // rather than searching by name.
        mainMenu.AmbientToggle = Make.Toggle("AmbientToggle", options.transform);
        mainMenu.HeadBobToggle = Make.Toggle("HeadBobToggle", options.transform);
        mainMenu.ArrowsToggle = Make.Toggle("ArrowsToggle", options.transform);
        mainMenu.ScreenToggle = Make.Toggle("ScreenToggle", options.transform);
        mainMenu.WinLargeToggle = Make.Toggle("WinLargeToggle", options.transform);
        mainMenu.WinSmallToggle = Make.Toggle("WinSmallToggle", options.transform);
        Make.Button("Back", options.transform, mainMenu.ShowMenu);

        // Credits sits at the origin but is inactive, so it is hidden by being deactivated rather
        // than by being moved away.
        var credits = Make.Ui("Credits", canvas);
        Make.Text("CreditsText", credits.transform, "Made by the dungeon crawler team");
        Make.Button("CloseCredits", credits.transform, mainMenu.HideCredits);
        credits.SetActive(false);

        // The panels are assigned last, once each one and its children exist.
        mainMenu.Menu = menu;
        mainMenu.Options = options;
        mainMenu.Credits = credits;
    }
}

// HeroDies and Outro: a message and a button back to the main menu.
public static class EndScene
{
    public static void Build(string name, string message)
    {
        var camera = Make.Obj("Main Camera");
        camera.tag = "MainCamera";
        Make.Add<Camera>(camera);
        Make.Add<EventSystem>(Make.Obj("EventSystem"));
        var canvas = Make.Canvas(name + "Canvas").transform;
        Make.Text(name + "Text", canvas, message);
        // This scene makes no GameManager of its own. The lambda reads GameManager.Instance only
        // when the button is clicked, so it relies on the instance kept from an earlier scene.
        Make.Button("BackToMenu", canvas, () => GameManager.Instance.MainMenu());
    }
}
