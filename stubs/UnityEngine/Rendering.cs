// Stand-in for the Unity engine: camera, screen, cursor, lights, renderers, materials, textures,
// sprites and the animator. Nothing is drawn; what scripts read back is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Runtime.cameras.ToArray())
                    if (!c.destroyed && c.enabled && c.CompareTag("MainCamera") && c.gameObject.activeInHierarchy && !c.gameObject.IsAsset) return c;
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // A ray from the camera through a screen point; the screen centre is straight ahead.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = pos.x / Screen.width * 2f - 1f, ny = pos.y / Screen.height * 2f - 1f;
            Vector3 local = new Vector3(nx * h * aspect, ny * h, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
        // The monitor's own resolution.
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
        {
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed, preferredRefreshRate);
        }
        /// <summary>
        /// The new size and mode take effect at once and the refresh rate is ignored, while Unity
        /// applies a resolution switch when the current frame is finished.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate = 0)
        {
            Screen.width = width; Screen.height = height; fullScreenMode = fullscreenMode;
        }

        internal static void Reset() { width = 1280; height = 720; fullScreenMode = FullScreenMode.Windowed; }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        internal static Texture2D texture;
        /// <summary>
        /// Only the texture is kept: the hotspot and cursor mode are ignored, unlike Unity.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
        internal static void Reset() { texture = null; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static bool fog;
        internal static void Reset() { ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); fog = false; }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        // A blank placeholder that carries a name.
        public Texture2D(string name) { this.name = name; }
    }

    public sealed class Sprite : Object
    {
        // A blank placeholder that carries a name.
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { values[name] = value; }
    }

    public class Renderer : Component
    {
        bool enabledFlag = true;
        Material mat;
        [NotCopied] MaterialPropertyBlock block;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        // Unity hands each renderer its own copy of the shared material on first use.
        [NotCopied] bool ownMaterial;
        public Material material
        {
            get
            {
                // The copy keeps the source's name unchanged, while Unity names a renderer's own
                // material instance with " (Instance)" appended.
                if (!ownMaterial) { mat = mat == null ? new Material(name) : new Material(mat); ownMaterial = true; }
                return mat;
            }
            set { mat = value; ownMaterial = true; }
        }
        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.values.Clear();
            if (block != null) foreach (var kv in block.values) properties.values[kv.Key] = kv.Value;
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new MaterialPropertyBlock();
            foreach (var kv in properties.values) block.values[kv.Key] = kv.Value;
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public bool flipX;
    }

    public sealed class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] clips;
        public RuntimeAnimatorController(string name, params AnimationClip[] clips) { this.name = name; this.clips = clips; }
        public AnimationClip[] animationClips { get { return clips; } }
    }

    // Reports the states and triggers it is asked to play.
    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool keepAnimatorControllerStateOnDisable;

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        /// <summary>
        /// The layer and normalized time are ignored; only the state name is reported, and no state
        /// is actually entered.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { Tell(stateName); }
        public void SetTrigger(string name) { Tell(name); }

        // Seen unless it lies in the world beyond the main camera's far clip plane.
        void Tell(string state)
        {
            Camera eye = Camera.main;
            if (!(transform is RectTransform) && eye != null && Vector3.Distance(eye.transform.position, transform.position) > eye.farClipPlane) return;
            if (enabled && gameObject.activeInHierarchy && !gameObject.IsAsset) Runtime.Say("anim " + gameObject.name + " " + state);
        }
    }
}
