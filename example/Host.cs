/*
 * The host: plays the engine's part. It registers the scenes, loads MainMenu, runs frames and
 * turns the typed commands of a player into input (see README.md).
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 1f / 30f;

    public static void Start(string dataPath)
    {
        Runtime.Reset();
        Application.persistentDataPath = dataPath;
        Runtime.RegisterScene("MainMenu", MainMenuScene.Build);
        Runtime.RegisterScene("Dungeon", DungeonScene.Build);
        Runtime.RegisterScene("HeroDies", () => EndScene.Build("HeroDies", "You died"));
        Runtime.RegisterScene("Outro", () => EndScene.Build("Outro", "Thanks for playing the demo"));
        Runtime.LoadSceneNow("MainMenu");
        Runtime.Frame(FrameTime);
    }

    public static void Wait(float seconds)
    {
        Runtime.Run(seconds, FrameTime);
    }

    // Runs one command line; returns false for a line it does not understand.
    public static bool Do(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "press" when words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key):
                Input.Press(key);
                Runtime.Frame(FrameTime);
                Runtime.Frame(FrameTime);
                return true;
            case "hold" when words.Length == 3 && Enum.TryParse(words[1], true, out KeyCode held) && Seconds(words[2], out float time):
                Input.Hold(held, true);
                Wait(time);
                Input.Hold(held, false);
                Runtime.Frame(FrameTime);
                return true;
            case "click" when words.Length == 1:
                Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
                Input.PressMouseButton(0);
                Runtime.Frame(FrameTime);
                Runtime.Frame(FrameTime);
                return true;
            case "click":
                return Click(Find(words[1]));
            case "drag" when words.Length == 3:
                return Drag(Find(words[1]), Find(words[2]));
            case "hover" when words.Length == 2:
                InventoryItem item = ItemIn(Find(words[1]));
                if (item == null) return false;
                item.OnPointerEnter(Pointer(item.gameObject));
                Runtime.Frame(FrameTime);
                return true;
            case "wait" when words.Length == 2 && Seconds(words[1], out float seconds):
                Wait(seconds);
                return true;
            case "look":
                Look();
                return true;
        }
        return false;
    }

    // A player's click on a UI element: it is selected, the left button goes down on it, and its
    // Button, Toggle or pointer handlers take the click.
    static bool Click(GameObject target)
    {
        if (target == null) return false;
        if (target.GetComponent<IPointerClickHandler>() == null && ItemIn(target) != null) target = ItemIn(target).gameObject;
        EventSystem.current?.SetSelectedGameObject(target);
        Input.SetMouseButton(0, true);
        Runtime.Frame(FrameTime);
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(Pointer(target));
        }
        Input.SetMouseButton(0, false);
        Runtime.Frame(FrameTime);
        EventSystem.current?.SetSelectedGameObject(null);
        return true;
    }

    // Drags the item of one slot onto another slot or the drop area, as the event system does:
    // begin drag, drag, drop on the target, end drag.
    static bool Drag(GameObject from, GameObject to)
    {
        InventoryItem item = ItemIn(from);
        if (item == null || to == null) return false;
        PointerEventData pointer = Pointer(item.gameObject);
        pointer.dragging = true;
        item.OnBeginDrag(pointer);
        item.OnDrag(pointer);
        foreach (IDropHandler handler in to.GetComponents<IDropHandler>())
        {
            handler.OnDrop(pointer);
        }
        item.OnEndDrag(pointer);
        Runtime.Frame(FrameTime);
        return true;
    }

    static PointerEventData Pointer(GameObject target)
    {
        return new PointerEventData(EventSystem.current)
        {
            button = PointerEventData.InputButton.Left,
            pointerDrag = target
        };
    }

    static InventoryItem ItemIn(GameObject slot)
    {
        return slot == null ? null : slot.GetComponentInChildren<InventoryItem>();
    }

    // An active object of that name, or else an inactive one.
    public static GameObject Find(string name)
    {
        GameObject[] found = Runtime.Objects.Where(g => g.name == name).ToArray();
        return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
    }

    static bool Seconds(string text, out float seconds)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
    }

    // The hero's tile and facing, health, mana, the texts and toggles on screen and the music.
    static void Look()
    {
        GameObject hero = GameObject.FindWithTag("Hero");
        if (hero != null)
        {
            Vector3 p = hero.transform.position;
            string[] facing = { "north", "east", "south", "west" };
            int f = ((int)Math.Round(hero.transform.eulerAngles.y / 90f) % 4 + 4) % 4;
            Say("hero at tile " + Math.Round(p.x / Make.Tile) + "," + Math.Round(p.z / Make.Tile) + " facing " + facing[f]);
            HealthSystem health = HealthSystem.Instance;
            Say("health " + health.hitPoint.ToString("0") + "/" + health.maxHitPoint.ToString("0") + ", mana " + health.manaPoint.ToString("0") + "/" + health.maxManaPoint.ToString("0"));
        }
        foreach (Text text in Runtime.Objects.SelectMany(g => g.GetComponents<Text>()))
        {
            if (!string.IsNullOrEmpty(text.text) && text.color.a > 0f && OnScreen(text)) Say("  " + text.name + ": " + text.text.Replace("\n", " / "));
        }
        foreach (AudioSource source in Runtime.Objects.SelectMany(g => g.GetComponents<AudioSource>()))
        {
            if (source.isPlaying && source.loop) Say("  playing " + source.clip.name + " at volume " + source.volume.ToString("0.##"));
        }
        foreach (Toggle toggle in Runtime.Objects.SelectMany(g => g.GetComponents<Toggle>()))
        {
            if (OnScreen(toggle)) Say("  " + toggle.name + ": " + (toggle.isOn ? "on" : "off"));
        }
    }

    // A UI element is on screen while its object is active and no panel above it has slid it
    // off the screen.
    static bool OnScreen(Behaviour element)
    {
        if (!element.isActiveAndEnabled) return false;
        Vector3 offset = Vector3.zero;
        for (Transform t = element.transform; t != null && t.GetComponent<Canvas>() == null; t = t.parent)
        {
            offset += t.localPosition;
        }
        return Mathf.Abs(offset.x) < 1000f && Mathf.Abs(offset.y) < 1000f;
    }

    public static void Say(string line)
    {
        Console.WriteLine(line);
    }
}
