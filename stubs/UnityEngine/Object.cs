// Stand-in for the Unity engine, which is not rebuilt: objects, components and transforms of
// the scene, done plainly so that the game's scripts run as they do in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        [NonSerialized] internal bool destroyed;

        internal virtual bool Alive => !destroyed;

        // An object taken out of the scene compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// Only a live GameObject not already dying is queued here; a component passed in is
        /// ignored, unlike Unity, which removes that component from its object.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go && go && !go.dying)
            {
                go.dying = true;
                Engine.dying.Add(go);
            }
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        // Active objects of the scene only, never a prefab or an object handed to Destroy.
        public static Object[] FindObjectsOfType(Type type)
        {
            Object[] found = Engine.Live().SelectMany(go => go.components.Prepend<Object>(go))
                .Where(type.IsInstanceOfType).ToArray();
            Array typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }

        // Copies the object with its children and components into the scene, active; fields that
        // point into the copied object point into the copy.
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy((GameObject)original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    // Private fields are copied here even without SerializeField, unlike Unity,
                    // where such fields of the copy keep their defaults.
                    foreach (var field in t.GetFields(Engine.Members | System.Reflection.BindingFlags.DeclaredOnly)
                        .Where(f => (f.Attributes & System.Reflection.FieldAttributes.NotSerialized) == 0))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && map.ContainsKey(o) ? map[o] : value);
                    }
                }
            }
            if (!Engine.building) Engine.Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = copy;
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.transform = (Transform)copy.components[0];
            foreach (Transform child in original.transform)
                Copy(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene, dying;

        public Transform transform { get; internal set; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => inScene && Alive && activeSelf
            && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal bool Dying => dying || transform.parent is not null && transform.parent.gameObject.Dying;

        public GameObject() : this("New Game Object") { }

        // A RectTransform among the components takes the Transform's place, as for UI objects.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            inScene = true;
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        /// <summary>
        /// A name with slashes is compared whole here, while Unity reads it as a path down the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(go => go.name == name);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            // A TextMesh requires its MeshRenderer.
            if (c is TextMesh) AddComponent<MeshRenderer>();
            if (!Engine.building && activeInHierarchy && c is Behaviour b) Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            if (value)
            {
                activeSelf = true;
                if (!Engine.building) Engine.Activate(this);
                return;
            }
            Behaviour[] running = Engine.Running(this).ToArray();
            activeSelf = false;
            foreach (Behaviour b in running) Engine.Call(b, "OnDisable");
        }

        // Calls the method of that name, public or private, on each script of the object.
        public void SendMessage(string methodName, object value = null,
            SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(script, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.WriteLine("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => Alive ? go.transform
            : throw new MissingReferenceException("The " + GetType().Name + " has been destroyed.");

        public override string name { get => go.name; set => go.name = value; }

        internal override bool Alive => go.Alive;

        public T GetComponent<T>() => go.GetComponent<T>();

        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        [NonSerialized] internal bool awake, started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing here, where Unity returns a Coroutine that can later be handed to
        /// StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform _parent;
        [NonSerialized] List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Parent scale and rotation are left out here; Unity's world position takes both into
            // account.
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }

        public Transform parent { get => _parent; set => SetParent(value); }

        // Keeps the world position, as the engine does.
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Attach(parent);
            position = world;
        }

        internal void Attach(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
