// Stand-in for the Unity 4 engine (not Unity's code): objects, components, transforms and the
// MonoBehaviour calls, run headless frame by frame by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Takes only one required type per attribute, where Unity's attribute also takes two or
        /// three, in m_Type1 and m_Type2.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, keepOnLoad, isPrefab;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool InScene { get { return !destroyed && !transform.root.gameObject.isPrefab; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (!was && activeInHierarchy) Host.Activate(this);
            else if (was && !activeInHierarchy) Host.Deactivate(this);
        }

        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

        /// <summary>
        /// Matches only the whole name, where Unity also accepts a path with / and walks down the
        /// hierarchy to that child.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// A tag that is not defined gives null here, where Unity throws a UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Host.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
        /// <summary>
        /// Likewise gives an empty array for an undefined tag, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
        /// <summary>
        /// Always adds a BoxCollider and a renderer. Unity adds a MeshFilter with the shape's mesh
        /// and a matching collider, such as a SphereCollider for Sphere or a MeshCollider for
        /// Plane.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<BoxCollider>();
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material("Default-Diffuse");
            return go;
        }

        public void SendMessage(string methodName) { Host.Send(new[] { this }, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Host.Send(new[] { this }, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Host.Send(new[] { this }, methodName, null, false, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Host.Send(new[] { this }, methodName, value, true, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Host.Send(transform.Ancestry().Select(t => t.gameObject), methodName, value, true, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Host.Send(transform.Ancestry().Select(t => t.gameObject), methodName, null, false, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Host.Send(transform.Descendants().Select(t => t.gameObject), methodName, value, true, options); }
        public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awakened, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }

        public Animation animation { get { return go.animation; } }
        public AudioSource audio { get { return go.audio; } }
        public Renderer renderer { get { return go.renderer; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Collider collider { get { return go.collider; } }
        public Light light { get { return go.light; } }
        public GUITexture guiTexture { get { return go.guiTexture; } }
        public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awakened && go.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal object waitFor;
        internal double resumeAt;
        internal int resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
    }

    public sealed class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Quaternion rotationValue = Quaternion.identity;
        /// <summary>Normalised on assignment, as Unity keeps transforms' rotations.</summary>
        public Quaternion localRotation { get { return rotationValue; } set { rotationValue = value.Normalized(); } }
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                bool was = go.activeInHierarchy;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                localScale = value == null ? s : Vector3.Divide(s, value.lossyScale);
                if (was && !go.activeInHierarchy) Host.Deactivate(go);
                else if (!was && go.activeInHierarchy) Host.Activate(go);
            }
        }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
        public Vector3 InverseTransformPoint(Vector3 point) { return Vector3.Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }
        internal IEnumerable<Transform> Ancestry()
        {
            for (Transform t = this; t != null; t = t.parentTransform) yield return t;
        }
        internal IEnumerable<Transform> Descendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.Descendants()) yield return d;
        }
    }
}
