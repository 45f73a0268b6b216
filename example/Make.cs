/*
 * What the editor would do for the scenes: make objects, add components, set tags and sizes, and
 * build UI elements and prefabs. Missing art and sounds are blank placeholders with their names.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    public const float Tile = 4f;

    public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static GameObject Obj(string name, Transform parent = null)
    {
        return Obj(name, parent, Vector3.zero);
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    // A box collider sized in world units.
    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // A tile-sized object with a trigger box on the floor of a tile, as the hero walks through it.
    public static GameObject Trigger(string name, Transform parent, Vector3 position, float size = 3f)
    {
        var go = Obj(name, parent, position);
        Box(go, new Vector3(size, 3f, size), true);
        return go;
    }

    public static GameObject Wall(Transform parent, Vector3 position, string name = "Wall")
    {
        var go = Obj(name, parent, position);
        go.tag = "Wall";
        Box(go, new Vector3(Tile, Tile, Tile));
        return go;
    }

    public static AudioClip Clip(string name) { return new AudioClip(name); }
    public static Sprite Sprite(string name) { return new Sprite(name); }
    public static Texture2D Texture(string name) { return new Texture2D(name); }

    // A sound source in the world: heard only near it.
    public static AudioSource Audio(GameObject go)
    {
        var source = go.AddComponent<AudioSource>();
        source.spatialBlend = 1f;
        source.maxDistance = 3f * Tile;
        return source;
    }

    public static Animator Animator(GameObject go, params string[] clips)
    {
        var animator = go.AddComponent<Animator>();
        var animationClips = new AnimationClip[clips.Length];
        for (int i = 0; i < clips.Length; i++) animationClips[i] = new AnimationClip(clips[i], 1f);
        animator.runtimeAnimatorController = new RuntimeAnimatorController(go.name, animationClips);
        return animator;
    }

    // A prefab: an object kept outside the scene that Instantiate copies.
    public static GameObject Prefab(string name, params Type[] components)
    {
        return Runtime.Prefab(name, components);
    }

    // ---- UI ----------------------------------------------------------------------------------

    public static GameObject Ui(string name, Transform parent, Vector3 localPosition)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static GameObject Ui(string name, Transform parent)
    {
        return Ui(name, parent, Vector3.zero);
    }

    public static Canvas Canvas(string name)
    {
        return Ui(name, null).AddComponent<Canvas>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Image(string name, Transform parent, string sprite = null)
    {
        var image = Ui(name, parent).AddComponent<Image>();
        if (sprite != null) image.sprite = Sprite(sprite);
        return image;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    public static Toggle Toggle(string name, Transform parent)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<Toggle>();
    }
}
