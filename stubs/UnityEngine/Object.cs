// Stand-in for the Unity engine: objects, components, transforms and behaviours, with the members
// that the game's scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// This stub ignores the rotation; Unity applies it to the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position);

        /// <summary>Marks the object; it goes at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.MarkForDestroy((GameObject)obj);

        /// <summary>
        /// Unity also accepts a component here and keeps its GameObject. In this stub a component
        /// fails the cast and throws.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool persistent;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Register(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This stub only sets the flag. Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            // A RectTransform takes the place of the plain Transform, as in Unity.
            if (component is Transform t && transform != null)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public IEnumerable<T> GetComponents<T>()
        {
            foreach (Component c in components.ToArray())
                if (c is T t)
                    yield return t;
        }

        /// <summary>Calls the named method on every component that has one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                Engine.Call(behaviour, methodName, value);
        }

        /// <summary>
        /// In this stub a tag that is not defined gives null. Unity throws for it.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject o in Engine.objects)
                if (o.tag == tag && o.activeInHierarchy && !o.destroyed)
                    return o;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;      // no rotation is modelled
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        /// <summary>Setting it keeps localPosition, so set it before the local position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        internal override Component Copy()
        {
            Transform copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken;

        internal override Component Copy()
        {
            Behaviour copy = (Behaviour)base.Copy();
            copy.awoken = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Finds the method by name (private too) and runs it at once up to its first yield.</summary>
        public void StartCoroutine(string methodName) => Engine.StartRoutine(this, methodName);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
