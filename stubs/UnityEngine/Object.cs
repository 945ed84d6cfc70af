// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): plain objects run headless by Engine, with no drawing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an == bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other == null ? IsNull(this) : other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Gives the bare name, unlike Unity, whose ToString appends the type in parentheses
            // after the name.
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent);
        }

        /// <summary>
        /// worldPositionStays is ignored in this stub, unlike Unity, where it decides whether the
        /// clone keeps its world position or its local one under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Clone(original, parent);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder;
        internal bool prefab;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null, false)
        {
        }

        internal GameObject(string name, Transform parent, bool placeholder)
        {
            this.name = name;
            this.placeholder = placeholder;
            // Every object gets a RectTransform here, unlike Unity, where a new GameObject gets a
            // plain Transform.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            if (parent == null)
            {
                Engine.roots.Add(this);
            }
            else
            {
                transform.SetParent(parent, false);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// True for an object that belongs to a prefab rather than to the loaded scene.
        /// </summary>
        internal bool InPrefab
        {
            get { return transform.root.gameObject.prefab; }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub, unlike Unity, which also calls OnEnable or
            // OnDisable on the object's behaviours when activation changes.
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Engine.AddComponent(this, type);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        /// <summary>
        /// A placeholder that lacks the component gets it, as the scene would have held it.
        /// </summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return AddComponent(type);
            }
            return null;
        }

        private Component Own(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            foreach (Transform t in transform.Walk(false))
            {
                Component c = t.gameObject.Own(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (Transform t in transform.Walk(includeInactive))
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (c is T tc)
                    {
                        list.Add(tc);
                    }
                }
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.Own(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return GetComponent<T>();
        }

        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }

        /// <summary>
        /// Calls the named method with one argument on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                Engine.Call(c, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        private GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            // Setting enabled only stores the flag here, unlike Unity, which calls OnEnable or
            // OnDisable when the value changes on an active object.
            set { m_Enabled = value; }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position is the plain sum of local offsets, with parent rotation and scale
            // ignored, unlike Unity. For example, a parent at (1,0,0) with scale 2 and a child
            // local position of (1,0,0) gives (2,0,0) here, where Unity gives (3,0,0).
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        /// <summary>
        /// On a placeholder a missing child is made as a placeholder too.
        /// </summary>
        public Transform GetChild(int index)
        {
            while (gameObject.placeholder && children.Count <= index)
            {
                new GameObject("Child" + children.Count, this, true);
            }
            return children[index];
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.Find(c => c.gameObject.name == part && !c.destroyed);
                if (next == null && t.gameObject.placeholder)
                {
                    next = new GameObject(part, t, true).transform;
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            List<Transform> list = parentTransform != null ? parentTransform.children : null;
            if (list != null)
            {
                list.Remove(this);
                list.Add(this);
            }
        }

        internal IEnumerable<Transform> Walk(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in children.ToArray())
            {
                foreach (Transform t in child.Walk(includeInactive))
                {
                    yield return t;
                }
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            // Anchored position is read and written as the x and y of localPosition in this stub,
            // unlike Unity, where it is measured from the anchors and pivot.
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
