// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour with its coroutines, Invoke and messages. Engine.Frame (Engine.cs) runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // Clones the object (a component's whole GameObject), placed at position; returns the kind given.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var clone = source.Clone(null);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.Wake();
            return original is GameObject ? clone : clone.components[source.components.IndexOf((Component)original)];
        }
        // Removed before the GUI pass of the frame in which t game seconds have passed.
        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Engine.clock + t));
        public static void DestroyObject(Object obj, float t = 0) => Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).keep = true;
        internal virtual void Remove() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, keep;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set { activeSelf = value; Wake(); } }
        public void SetActiveRecursively(bool state)
        {
            foreach (var child in transform.children) child.gameObject.SetActiveRecursively(state);
            active = state;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Wake();
            return component;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Matches the name exactly. Unity's GameObject.Find also reads a name that contains '/' as
        /// a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// Never throws here. Unity throws when the tag is not defined in the project's tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Deliver(new[] { this }, methodName, value, options);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var chain = new List<GameObject>();
            for (var t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
            Deliver(chain, methodName, value, options);
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Deliver(Engine.objects.Where(o => o.activeInHierarchy && o.transform.IsChildOf(transform)).ToList(), methodName, value, options);

        static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var behaviour in targets.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                received |= behaviour.Call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Awake for each behaviour that has not woken, on this object and its children, once they are active.
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
            {
                behaviour.awake = true;
                behaviour.Call("Awake");
            }
            foreach (var child in transform.children.ToList()) child.gameObject.Wake();
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.components.AddRange(components.Skip(1).Select(c => c.CloneTo(clone)));
            foreach (var child in transform.children.ToList()) child.gameObject.Clone(clone.transform);
            return clone;
        }

        internal override void Remove()
        {
            base.Remove();
            Engine.objects.Remove(this);
            components.ForEach(c => c.destroyed = true);
            foreach (var child in transform.children.ToList()) child.gameObject.Remove();
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => gameObject.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName) => gameObject.BroadcastMessage(methodName);

        internal Component CloneTo(GameObject owner)
        {
            // Fields are copied member by member, so a cloned component still points at the
            // original's objects. Unity's Instantiate redirects references inside the copied
            // hierarchy to the copies.
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            if (clone is MonoBehaviour behaviour) behaviour.awake = behaviour.started = false;
            return clone;
        }
        internal override void Remove()
        {
            base.Remove();
            gameObject.components.Remove(this);
        }
    }

    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // There is no scale here; Unity's world position also applies each parent's
            // localScale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root => parent == null ? this : parent.root;
        public bool IsChildOf(Transform ancestor) => this == ancestor || (parent != null && parent.IsChildOf(ancestor));
        /// <summary>
        /// Looks only at direct children with exactly that name. Unity's Transform.Find also
        /// accepts a path such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public void DetachChildren() => children.ToList().ForEach(c => c.parent = null);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it calls no OnEnable or OnDisable, as Unity would.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutine.Step();
            return coroutine;
        }
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.clock + time));
        public static void print(object message) => Debug.Log(message);

        // Calls the method by name, with the value where it takes one; one that returns IEnumerator
        // runs as a coroutine. False when the behaviour has no such method.
        internal bool Call(string methodName, object value = null)
        {
            var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == methodName && m.GetParameters().Length <= 1)
                .OrderByDescending(m => m.GetParameters().Length == (value == null ? 0 : 1)).FirstOrDefault();
            if (method == null) return false;
            var result = method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 1 ? new[] { value } : null, null);
            if (result is IEnumerator routine) StartCoroutine(routine);
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Runs to its next yield: null waits a frame, WaitForSeconds scaled game time, a Coroutine its end.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        Coroutine waitFor;
        double due;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
        internal bool Ready => frame < Engine.frameCount && Engine.clock + Engine.Epsilon >= due && (waitFor == null || waitFor.done);
        internal void Step()
        {
            frame = Engine.frameCount;
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            waitFor = routine.Current as Coroutine;
            due = Engine.clock + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            if (!Engine.coroutines.Contains(this)) Engine.coroutines.Add(this);
        }
    }
}
