// Stand-in for Unity's object model (UnityEngine): objects with components and children, copies, destroys,
// and behaviours that get the engine's messages by name.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects live in Engine.objects from construction until removed. A destroyed object and its
    /// components compare equal to null, and behaviours get messages found by name through
    /// reflection.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy();
            copy.transform.position = position;
            // Every copied behaviour is woken, even one on an inactive object, unlike Unity, which
            // waits for activation before it calls Awake.
            foreach (MonoBehaviour behaviour in copy.GetComponentsInChildren<MonoBehaviour>())
                behaviour.Wake();
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is GameObject gameObject)
                Engine.destroys.Add((gameObject, Engine.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        internal bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = System.Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        internal GameObject Copy()
        {
            // The copy keeps the original's name, where Unity adds "(Clone)".
            GameObject copy = new GameObject(name);
            copy.active = active;
            copy.transform.position = transform.position;
            foreach (Component component in components)
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy().transform.parent = copy.transform;
            return copy;
        }

        internal void Remove()
        {
            destroyed = transform.destroyed = true;
            foreach (Component component in components)
                component.destroyed = true;
            foreach (Transform child in transform.children)
                child.gameObject.Remove();
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        // A copy with its own arrays, so that no clone shares them with the original.
        internal virtual Component Clone()
        {
            Component clone = (Component)MemberwiseClone();
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.GetValue(clone) is System.Array array)
                    field.SetValue(clone, array.Clone());
            return clone;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 forward
        {
            // Always along z, since this stub has no rotation, unlike Unity, where it follows the
            // rotation.
            get { return new Vector3(0, 0, 1); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform = value;
                // Null throws here, and the old parent keeps this child, whereas in Unity null
                // makes the transform a root.
                value.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        internal override Component Clone()
        {
            MonoBehaviour clone = (MonoBehaviour)base.Clone();
            clone.awoken = clone.started = false;
            return clone;
        }

        internal void Wake()
        {
            awoken = true;
            Send("Awake");
        }

        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
