// Stand-in for the Unity player loop, and the one class of host-only calls: the scene list, start,
// frame stepping, touches, button presses as the event system makes them, the data folder and a
// reset between runs. A frame is 0.02 s: pending Starts, FixedUpdate (not while timeScale is 0),
// Update, coroutines, then destroys, a pending scene load and text meshes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// A frame always counts as 0.02 s here, however long it takes to run; Unity measures each
        /// frame, so deltaTime varies there.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int? pendingScene;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Component> toWake = new List<Component>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;
        static double clock, realClock;

        // Exceptions thrown by the game's code, which Unity would log and go on from.
        public static readonly List<string> Errors = new List<string>();

        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();

        public static void Reset(string dataPath, int? seed = null)
        {
            foreach (GameObject go in objects.ToList()) MarkDead(go);
            behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); toWake.Clear(); scenes.Clear(); Errors.Clear();
            pendingScene = null; building = false; frame = 0; clock = realClock = 0;
            Time.timeScale = 1; Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Input.touches = new Touch[0];
            SceneManager.active = new Scene { buildIndex = -1 };
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            Random.source = seed == null ? new System.Random() : new System.Random(seed.Value);
        }

        // Scenes in build order.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Start() => LoadNow(0);

        public static void SetTouches(params Touch[] touches) => Input.touches = touches;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time = (float)(clock += Time.deltaTime);
            Time.realtimeSinceStartup = (float)(realClock += FrameTime);
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed step,
            // which may be zero or several times in one frame.
            if (Time.timeScale > 0)
                foreach (MonoBehaviour b in Live().Where(b => b.started)) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in Live().Where(b => b.started)) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && frame > c.steppedFrame && Time.time + 1e-4f >= c.resumeAt) Step(c);
            Input.touches = new Touch[0];
            DestroyPending();
            if (pendingScene is int index)
            {
                pendingScene = null;
                LoadNow(index);
                DestroyPending();
            }
            foreach (GameObject go in objects.Where(o => o.activeInHierarchy).ToList())
                foreach (Text text in go.components.OfType<Text>().Where(t => t.dirty).ToList()) text.BuildMesh();
        }

        // Presses a button as the event system would: only an active one whose Image takes raycasts.
        public static bool Click(string name)
        {
            GameObject go = GameObject.Find(name);
            Button button = go == null ? null : go.GetComponent<Button>();
            Image image = go == null ? null : go.GetComponent<Image>();
            // No pointer position is hit-tested here: the named object's own Button and Image
            // decide, so a button lying under another raycast target is still pressed, unlike
            // Unity, where the topmost target under the pointer gets the press.
            if (button == null || !button.enabled || (image != null && !image.raycastTarget)) return false;
            try { button.onClick.Invoke(); }
            catch (Exception e) { Report(e); }
            return true;
        }

        // The left x of each character of a text's last mesh, after its mesh effects.
        public static float[] CharacterLefts(Text text) => text.characterLefts;

        internal static void Print(string line) => Console.WriteLine(line);

        static void Report(Exception e)
        {
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            string line = e.GetType().Name + ": " + e.Message + " " + where;
            Errors.Add(line);
            Print("exception: " + line);
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
            return index;
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in Roots.Where(o => !o.kept)) Kill(go);
            SceneManager.active = new Scene { buildIndex = index, name = scenes[index].name };
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            List<Component> built = toWake.ToList();
            toWake.Clear();
            foreach (Component c in built.Where(c => c.gameObject.activeInHierarchy)) Wake(c);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            behaviours.ToList().Where(b => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy);

        static void Call(MonoBehaviour b, string name)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(b.GetType(), name)] = method;
            }
            try { method?.Invoke(b, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (c is Behaviour behaviour && behaviour.enabled)
            {
                if (c is MonoBehaviour mb) Call(mb, "OnEnable");
                c.Enabled(true);
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (building) toWake.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        // Runs OnEnable (and Awake the first time) or OnDisable through an object and the children
        // whose own flag is set; a deactivated object's coroutines stop.
        internal static void Activate(GameObject go, bool on)
        {
            if (building) return;
            Walk(go, false, o =>
            {
                foreach (Component c in o.components.ToList())
                {
                    if (on) Wake(c);
                    else if (c is Behaviour b && b.enabled && !(c is MonoBehaviour m && !m.awoken))
                    {
                        if (c is MonoBehaviour mb) Call(mb, "OnDisable");
                        c.Enabled(false);
                        StopCoroutines(r => r.owner == c);
                    }
                }
            });
        }

        internal static void Walk(GameObject go, bool includeInactive, Action<GameObject> action)
        {
            if (go.destroyed || (!includeInactive && !go.activeSelf)) return;
            action(go);
            foreach (Transform child in go.transform.children.ToList()) Walk(child.gameObject, includeInactive, action);
        }

        // Instantiate: copies the object, its components' fields and its children; references into
        // the copied tree point at the copies. Returns the copy of the original asked for.
        internal static Object Copy(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                // Every instance field is copied here, private and non-serialized ones too;
                // Unity's Instantiate copies only serialized fields and leaves the rest at their
                // defaults in the copy.
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                ((Component)pair.Value).Copied();
            }
            if (copy.activeInHierarchy) Activate(copy, true);
            return map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Children are listed first: a copy may be made under its own original.
            List<Transform> children = source.transform.children.ToList();
            var copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            var from = (RectTransform)source.transform;
            var to = (RectTransform)copy.transform;
            to.Attach(parent);
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            to.sizeDelta = from.sizeDelta;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                if (made is Behaviour b) b.enabled = ((Behaviour)c).enabled;
                if (made is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = made;
            }
            foreach (Transform child in children) Clone(child.gameObject, to, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits scaled time.
        static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); }
            if (!more) StopCoroutines(r => r == c);
            else c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.Where(c => match(c))) c.done = true;
            coroutines.RemoveAll(match);
        }

        static void DestroyPending()
        {
            List<Object> pending = toDestroy.ToList();
            toDestroy.Clear();
            foreach (Object o in pending)
            {
                if (o is GameObject go) Kill(go);
                else if (o is Component c && c)
                {
                    if (c is MonoBehaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else o.destroyed = true;
            }
            behaviours.RemoveAll(b => b.destroyed);
            StopCoroutines(c => c.owner.destroyed);
        }

        /// <summary>
        /// No OnDestroy is sent here, unlike Unity, which calls it on each awoken script of a
        /// destroyed object; only OnDisable runs, and only for objects active at the time.
        /// </summary>
        static void Kill(GameObject go)
        {
            if (!go) return;
            if (go.activeInHierarchy) Activate(go, false);
            go.transform.Attach(null);
            MarkDead(go);
        }

        static void MarkDead(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MarkDead(child.gameObject);
        }
    }
}
