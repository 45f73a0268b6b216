// Stand-in for the Unity engine: the driver the host calls. It keeps the objects, runs the frames
// in Unity's order, loads the registered scenes, clones prefabs and reports what a player would
// see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Runtime
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
        static readonly List<MonoBehaviour> toWake = new List<MonoBehaviour>();
        static int building;
        internal static bool Building { get { return building > 0; } }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Scene activeScene;
        static string requestedScene;

        // ---- Host API ----------------------------------------------------------------------

        // What a player would see or hear, one line each: "text NAME: TEXT", "sound CLIP",
        // "scene NAME", "fade in COLOUR SECONDS", "fade out ...", "anim OBJECT STATE", "quit".
        public static event Action<string> Output;
        public static readonly List<string> Lines = new List<string>();
        // Debug.Log* messages and exceptions thrown by scripts (which, as in Unity, do not stop the frame).
        public static event Action<string> Logged;
        public static readonly List<string> Errors = new List<string>();

        // The builder makes the scene's objects; their Awake and OnEnable run once it returns.
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Loads a scene at once (the first scene); LoadScene from a script waits for the frame's end.
        public static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.isAsset && !g.dontDestroy) DestroyNow(g);
            activeScene = new Scene(name);
            Say("scene " + name);
            Build(build);
            try { SceneManager.RaiseLoaded(activeScene); }
            catch (Exception e) { Debug.LogException(e); }
            // Objects destroyed while loading (a second singleton) are gone before the next frame.
            RunDestroys();
        }

        // Runs code that makes objects, holding their Awake/OnEnable until it returns, as a scene load does.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) WakeWaiting();
        }

        // A prefab: an object outside every scene that never runs, only serves Instantiate.
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = components.Contains(typeof(RectTransform)) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.isAsset = true;
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        // The objects of the loaded scenes (and DontDestroyOnLoad), active or not.
        public static IEnumerable<GameObject> Objects { get { return SceneObjects(); } }

        // One frame: input edges, Start, FixedUpdate, physics (rigidbodies, triggers), Update,
        // coroutines, LateUpdate, end-of-frame coroutines, destroys, scene load.
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame with the frame's
            // deltaTime, while Unity runs them on a fixed timestep, zero or more times per frame.
            Broadcast("FixedUpdate");
            Physics.Step(Time.deltaTime);
            Broadcast("Update");
            RunCoroutines(false);
            Broadcast("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            if (requestedScene != null)
            {
                string n = requestedScene;
                requestedScene = null;
                LoadSceneNow(n);
            }
            Compact();
        }

        // Frames of deltaTime for the given seconds.
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / deltaTime - 1e-4));
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        // Forgets every object and all engine state (time, input, screen, prefs in memory,
        // reports); registered scenes stay.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); rigidbodies.Clear(); cameras.Clear();
            coroutines.Clear(); doomed.Clear(); toWake.Clear();
            building = 0;
            requestedScene = null;
            activeScene = default(Scene);
            EventSystem.current = null;
            Time.Reset(); Input.Reset(); Screen.Reset(); Cursor.Reset(); RenderSettings.Reset();
            Application.Reset(); PlayerPrefs.Reset(); Physics.Reset(); SceneManager.Reset();
            Lines.Clear(); Errors.Clear();
        }

        // ---- Reports -----------------------------------------------------------------------

        internal static void Say(string line)
        {
            Lines.Add(line);
            Output?.Invoke(line);
        }

        internal static void Note(string kind, object message)
        {
            string text = kind == "log" ? "" + message : kind + ": " + message;
            if (kind == "error" || kind == "exception") Errors.Add(text);
            Logged?.Invoke(text);
        }

        // ---- Objects -----------------------------------------------------------------------

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.IsAsset).ToArray();
        }

        internal static void RegisterObject(GameObject go) { objects.Add(go); }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) rigidbodies.Add(rb);
            else if (c is Camera cam) cameras.Add(cam);
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            rigidbodies.RemoveAll(r => r.destroyed);
            cameras.RemoveAll(c => c.destroyed);
        }

        // ---- Life cycle --------------------------------------------------------------------

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // A method of the script by name, public or not, declared on it or a base script.
        // argCount -1 takes a method with no or one parameter.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 ? n <= 1 : n == argCount)) { found = m; break; }
                }
            methods[key] = found;
            return found;
        }

        // Sends a message to a script; an exception is logged and the frame goes on.
        internal static object Call(MonoBehaviour mb, string message) { return Invoke(mb, FindMethod(mb.GetType(), message, 0), null); }
        internal static object Call(MonoBehaviour mb, string message, object arg) { return Invoke(mb, FindMethod(mb.GetType(), message, 1), new[] { arg }); }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed && FindMethod(mb.GetType(), message, 0) != null) Call(mb, message);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.live || mb.destroyed) continue;
                    mb.started = true;
                    any = true;
                    if (Call(mb, "Start") is IEnumerator routine && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
                }
                if (!any) break;
            }
        }

        // A component was added to, or its object became, active.
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (building > 0) toWake.Add(mb);
            else Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy || mb.go.IsAsset) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || !mb.go.activeInHierarchy) return;
            }
            if (mb.enabled && !mb.live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        static void WakeWaiting()
        {
            while (toWake.Count > 0)
            {
                MonoBehaviour[] list = toWake.ToArray();
                toWake.Clear();
                foreach (MonoBehaviour mb in list) Wake(mb);
            }
        }

        static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
            mb.StopAllCoroutines();
        }

        // An object's activeInHierarchy changed: messages go to it and its children.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.IsAsset) return;
            foreach (Component c in go.components.ToArray())
                if (nowActive) Activate(c); else Deactivate(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || !mb.go.activeInHierarchy || mb.go.IsAsset) return;
            if (mb.enabled && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
        }

        // ---- Destroy -----------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && go.IsAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            doomed.Add((obj, Time.now + Math.Max(0f, t)));
        }

        static void RunDestroys()
        {
            for (int round = 0; round < 8; round++)
            {
                var due = doomed.Where(d => d.due <= Time.now).ToArray();
                if (due.Length == 0) return;
                doomed.RemoveAll(d => d.due <= Time.now);
                foreach (var d in due) DestroyNow(d.target);
            }
        }

        /// <summary>
        /// No OnDestroy message is sent, to the scripts of a destroyed object or to a destroyed
        /// script, while Unity calls OnDestroy on each destroyed script whose Awake has run.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.IsAsset) ActiveChanged(go, false);
                go.transform.Attach(null);
                MarkDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                Deactivate(c);
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---- Scenes ------------------------------------------------------------------------

        internal static void RequestScene(string name) { if (name != null) requestedScene = name; }


        // ---- Coroutines --------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            c.done = true;
            c.owner.coroutines.Remove(c);
        }

        // Runs the coroutine up to its next yield; a yielded IEnumerator runs nested at once.
        static void Step(Coroutine c)
        {
            c.waitingOn = null;
            c.resumeTime = double.NegativeInfinity;
            c.endOfFrame = false;
            while (!c.done)
            {
                if (c.stack.Count == 0) { Stop(c); ResumeWaiters(c); return; }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Stop(c); return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) { c.resumeTime = Time.now + w.seconds; return; }
                if (y is WaitForEndOfFrame) { c.endOfFrame = true; return; }
                if (y is Coroutine other) { if (other.done) continue; c.waitingOn = other; return; }
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                return;
            }
        }

        // A coroutine that yielded one that has just finished goes on at once, as in Unity.
        static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine w in coroutines.ToArray())
                if (!w.done && w.waitingOn == finished && !w.owner.destroyed && w.owner.go.activeInHierarchy) Step(w);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { Stop(c); continue; }
                if (endOfFrame)
                {
                    if (!c.endOfFrame) continue;
                }
                else
                {
                    if (c.endOfFrame || c.yieldFrame >= Time.frameCount) continue;
                    if (c.waitingOn != null && !c.waitingOn.done) continue;
                    if (Time.now < c.resumeTime) continue;
                }
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Instantiate -------------------------------------------------------------------

        internal static Object Clone(Object original, Transform parent, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("Instantiate supports GameObjects and components only.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(src, map);
            foreach (var kv in map.ToArray())
                if (kv.Key is Component from) CopyFields(from, (Component)kv.Value, map);
            clone.name = src.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null) t.Attach(parent);
            else { t.localPosition = position; t.localRotation = rotation; }
            Register(clone);
            if (clone.activeInHierarchy && !clone.IsAsset) ActiveChanged(clone, true);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer };
            go.activeFlag = src.activeFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        static void Register(GameObject go)
        {
            objects.Add(go);
            foreach (Component c in go.components) RegisterComponent(c);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // The instance fields a clone gets from its original: those of the script and of the
        // engine component it builds on, but not the engine's bookkeeping.
        static FieldInfo[] CopiedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            // Every instance field is copied, private and unserialized ones included, while
            // Unity's Instantiate copies only serialized fields and leaves the others at their
            // initial values.
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsDefined(typeof(NotCopiedAttribute), false)) list.Add(f);
            }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        // References into the original hierarchy point at the clones; arrays and lists holding
        // such references are copied; events get their own listeners.
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out object m) ? m : value;
            if (value is UnityEventBase ev) return ev.CopyFor(x => map.TryGetValue(x, out object y) ? y : x);
            if (value is Array arr && !arr.GetType().GetElementType().IsValueType)
            {
                // An array or list holding no reference into the cloned hierarchy is shared with
                // the original, while Unity gives the clone its own copy of every serialized array
                // and list.
                if (!arr.Cast<object>().Any(x => x != null && map.ContainsKey(x))) return value;
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && !type.GetGenericArguments()[0].IsValueType)
            {
                var list = (IList)value;
                if (!list.Cast<object>().Any(x => x != null && map.ContainsKey(x))) return value;
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object x in list) copy.Add(Remap(x, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain class, is shared with the
            // original, while Unity gives the clone its own copy of a serialized plain-class
            // field.
            return value;
        }
    }
}
