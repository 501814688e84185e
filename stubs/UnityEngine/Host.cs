// Stand-in for the Unity 4 engine (not Unity's code): the player loop that runs the scripts headless.
// The host program registers scenes, prefabs and project settings here and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double next, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static string pendingLevel;
        static double fixedTime;

        /// <summary>Where scene loads, sounds and script errors are printed.</summary>
        public static TextWriter Log = Console.Out;
        /// <summary>Exceptions thrown by scripts, as Unity's console would list them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void SetLayerName(int layer, string name) { LayerMask.names[layer] = name; }
        public static void DefineButton(string name, KeyCode key) { Input.buttons[name] = key; }

        /// <summary>Keeps an object out of the scene so it can be instantiated, as a prefab asset.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.isPrefab = true;
            return obj;
        }

        /// <summary>Destroys everything and resets time, input, GUI and pending work.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) Kill(g);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); Errors.Clear();
            pendingLevel = null; QuitRequested = false; fixedTime = 0;
            Time.Reset(); Input.Reset(); GUI.Reset(); Physics.ignored.Clear();
            AudioListener.volume = 1; AudioListener.pause = false;
            Application.loadedLevelName = "";
            Screen.width = 1280; Screen.height = 720;
            // Every reset seeds Random with 1, so runs repeat the same random sequence, unlike
            // Unity, where the starting seed differs from run to run.
            Random.seed = 1;
        }

        /// <summary>Builds a registered scene at once (what LoadLevel does at the end of a frame).</summary>
        public static bool LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Log.WriteLine("error: scene '" + name + "' is not registered");
                return false;
            }
            foreach (GameObject g in objects.ToList())
                if (g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
            Log.WriteLine("scene " + name);
            Application.loadedLevelName = name;
            int first = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject g in objects.Skip(first).ToList())
                if (g.transform.parent == null && g.InScene && g.activeInHierarchy) Activate(g);
            return true;
        }

        public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }
        public static void Seconds(float seconds) { Frames((int)Math.Round(seconds * 60)); }

        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (!b.started && b.awakened && b.enabled) { b.started = true; CallStart(b); }
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-9)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixed = true;
                foreach (MonoBehaviour b in Running()) Call(b, "FixedUpdate");
                foreach (Rigidbody r in Live<Rigidbody>()) r.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            foreach (MonoBehaviour b in Running()) Call(b, "Update");
            RunCoroutines();
            RunInvokes();
            foreach (NavMeshAgent a in Live<NavMeshAgent>()) if (a.enabled) a.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Running()) Call(b, "LateUpdate");
            // Each enabled renderer's scripts get OnWillRenderObject once per frame here, with no
            // camera or visibility test, unlike Unity, which calls it once for each camera that
            // sees the object.
            foreach (Renderer r in Live<Renderer>())
                if (r.enabled)
                    foreach (MonoBehaviour b in r.gameObject.GetComponents(typeof(MonoBehaviour))) Call(b, "OnWillRenderObject");
            GUI.BeginPass();
            // OnGUI runs once per frame here, and that single pass both records controls and
            // answers the queued click, unlike Unity, which calls OnGUI several times a frame,
            // once per GUI event such as layout, repaint and input.
            foreach (MonoBehaviour b in Running())
                if (Find(b.GetType(), "OnGUI") != null) { GUI.BeginCall(); Call(b, "OnGUI"); }
            GUI.EndPass();
            foreach (var d in destroys.ToList())
                if (d.due <= Time.timeAsDouble + 1e-9) { destroys.Remove(d); DestroyNow(d.target); }
            if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
        }

        // ---- objects and lifecycle ----
        internal static void Register(GameObject g) { objects.Add(g); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.InScene).ToList(); }
        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return objects.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToList();
        }
        static IEnumerable<MonoBehaviour> Running()
        {
            return Live<MonoBehaviour>().Where(b => b.enabled && b.awakened && b.started);
        }

        internal static void ComponentAdded(Component c)
        {
            if (building == 0 && c.go.InScene && c.go.activeInHierarchy) Awake(c);
        }
        internal static void Activate(GameObject root)
        {
            if (building > 0 || !root.InScene) return;
            foreach (Transform t in root.transform.Descendants().ToList())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (!c.awakened) Awake(c);
                    else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
                }
            }
        }
        internal static void Deactivate(GameObject root)
        {
            foreach (Transform t in root.transform.Descendants())
                foreach (Component c in t.gameObject.components)
                    if (c.awakened && c is Behaviour b && b.enabled) Call(c, "OnDisable");
            coroutines.RemoveAll(co => !co.owner.gameObject.activeInHierarchy);
        }
        static void Awake(Component c)
        {
            c.awakened = true;
            if (c is AudioSource a && a.playOnAwake && a.enabled) a.Play();
            if (!(c is MonoBehaviour b)) return;
            Call(b, "Awake");
            MethodInfo main = Find(b.GetType(), "Main");
            if (main != null && main.GetParameters().Length == 0)
            {
                object r = Invoke(b, main, null);
                if (r is IEnumerator e) StartCoroutine(b, e);
            }
            if (b.enabled) Call(b, "OnEnable");
        }
        static void CallStart(MonoBehaviour b)
        {
            MethodInfo m = Find(b.GetType(), "Start");
            if (m == null || m.GetParameters().Length != 0) return;
            object r = Invoke(b, m, null);
            if (r is IEnumerator e) StartCoroutine(b, e);
        }

        internal static void ScheduleDestroy(Object target, float delay) { destroys.Add((target, Time.timeAsDouble + delay)); }
        /// <summary>
        /// Destroying an object or component here only marks it destroyed and unlinks it; neither
        /// this nor Kill calls OnDisable or OnDestroy, unlike Unity, which sends both to the
        /// scripts being destroyed, including those removed by a scene load.
        /// </summary>
        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject g)
            {
                g.transform.parentTransform?.children.Remove(g.transform);
                g.transform.parentTransform = null;
                Kill(g);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (target is Component c)
            {
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else target.destroyed = true;
            coroutines.RemoveAll(co => co.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }
        static void Kill(GameObject g)
        {
            foreach (Transform t in g.transform.Descendants().ToList())
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            building++;
            GameObject dst;
            try { dst = CloneObject(src, null, map, pairs); }
            finally { building--; }
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            dst.name = src.name + "(Clone)";
            dst.transform.position = position ?? src.transform.position;
            dst.transform.rotation = rotation ?? src.transform.rotation;
            dst.transform.localScale = src.transform.lossyScale;
            if (dst.activeSelf) Activate(dst);
            return (Object)map[original];
        }
        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
            if (parent != null) { dst.transform.parentTransform = parent; parent.children.Add(dst.transform); }
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children) CloneObject(child.gameObject, dst.transform, map, pairs);
            return dst;
        }
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    bool engineField = t.Assembly == engine;
                    if (!engineField && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = f.GetValue(src);
                    if (v is Object o) v = map.TryGetValue(o, out object m) ? m : o;
                    else if (v is Array a)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out object me)) copy.SetValue(me, i);
                        v = copy;
                    }
                    else if (!engineField && v != null && !v.GetType().IsValueType && !(v is string)) continue;
                    f.SetValue(dst, v);
                }
        }

        // ---- messages and reflection ----
        internal static MethodInfo Find(Type type, string name, int args = 0)
        {
            if (methods.TryGetValue((type, name + "/" + args), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            methods[(type, name + "/" + args)] = found;
            return found;
        }
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Errors.Add(inner);
                Log.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message + " in " + target.GetType().Name + "." + m.Name);
                return null;
            }
        }
        internal static void Call(Component c, string method)
        {
            MethodInfo m = Find(c.GetType(), method);
            if (m != null) Invoke(c, m, null);
        }
        internal static void Send(IEnumerable<GameObject> targets, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in targets.ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    MethodInfo m = hasValue ? Find(b.GetType(), method, 1) ?? Find(b.GetType(), method) : Find(b.GetType(), method);
                    if (m == null || b.destroyed) continue;
                    received = true;
                    object[] args = m.GetParameters().Length == 1 ? new[] { Convert(value, m.GetParameters()[0].ParameterType) } : null;
                    if (Invoke(b, m, args) is IEnumerator e) StartCoroutine(b, e);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Log.WriteLine("error: SendMessage " + method + " has no receiver!");
        }
        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, value);
            if (type == typeof(int)) return (int)System.Convert.ToDouble(value);
            if (value is IConvertible && (type.IsPrimitive || type == typeof(string))) return System.Convert.ChangeType(value, type);
            return value;
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Errors.Add(e);
                Log.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " in coroutine of " + co.owner.GetType().Name);
                more = false;
            }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            object y = co.routine.Current;
            co.waitFor = null; co.resumeAt = 0;
            co.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds and an unfinished Coroutine are understood; any other yielded
            // value, null included, resumes on the next frame after Update, unlike Unity, where
            // WaitForEndOfFrame resumes at the end of the same frame and WaitForFixedUpdate after
            // the next FixedUpdate.
            if (y is WaitForSeconds w) co.resumeAt = Time.timeAsDouble + w.seconds - 1e-7;
            else if (y is Coroutine c && !c.done) co.waitFor = c;
        }
        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.resumeFrame > Time.frameCount || co.resumeAt > Time.timeAsDouble) continue;
                if (co.waitFor is Coroutine c && !c.done) continue;
                Step(co);
            }
        }
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) { invokes.Add((owner, method, Time.timeAsDouble + time, rate)); }
        static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.owner.destroyed || !inv.owner.gameObject.activeInHierarchy || inv.next > Time.timeAsDouble + 1e-7) continue;
                invokes[i] = (inv.owner, inv.method, inv.next + inv.rate, inv.rate);
                Call(inv.owner, inv.method);
            }
        }

        internal static void RequestLevel(string name) { pendingLevel = name; }
    }
}
