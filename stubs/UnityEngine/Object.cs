// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour: a plain scene graph that lets the game's scripts run without the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;
        private string _name;

        public virtual string name { get => _name; set => _name = value; }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.Destroyed) && (b is null || b.Destroyed);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && Destroyed;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object =>
            Clone(original, parent, null);

        /// <summary>
        /// The rotation argument is ignored here, since this Transform keeps no rotation; Unity
        /// gives the clone that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, position);

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object =>
            FindObjectsOfType<T>(includeInactive).FirstOrDefault();

        /// <summary>
        /// The components of the objects of loaded scenes, active ones only unless asked.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.Objects.Where(o => Engine.InLoadedScene(o) && (includeInactive || o.activeInHierarchy))
                .SelectMany(o => o.Components).OfType<T>().ToArray();

        /// <summary>
        /// Clones the whole hierarchy; references inside it point at the clones, runtime listeners
        /// are not copied.
        /// </summary>
        private static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                         BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(component);
                        if (value is Object o && map.TryGetValue(o, out var clone)) field.SetValue(component, clone);
                        else if (value is Delegate) field.SetValue(component, null);
                        else if (value is UnityEvent) field.SetValue(component, new UnityEvent());
                    }
                }
            }

            copy.transform.SetParent(parent);
            if (position.HasValue) copy.transform.position = position.Value;
            Engine.WakeUp(copy);
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, ActiveSelf = source.ActiveSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included;
                // Unity's Instantiate copies only serialized fields, and the others start from
                // their initial values.
                var clone = (Component)component.MemberwiseClone();
                clone.Owner = copy;
                clone.Awoken = clone.Started = false;
                copy.Components.Add(clone);
                map[component] = clone;
            }

            foreach (var child in source.transform.Children)
            {
                Copy(child.gameObject, map).transform.SetParent(copy.transform);
            }

            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal string OwnScene = Engine.Building ?? Engine.Loaded.FirstOrDefault();
        public int layer;

        /// <summary>
        /// Made while a scene is built, it belongs to that scene; later, to the first loaded one;
        /// before any scene is loaded, it is an asset that gets no messages.
        /// </summary>
        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { Owner = this };
            Components.Add(transform);
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => ActiveSelf;
        public bool activeInHierarchy => ActiveSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal string Scene => transform.parent is null ? OwnScene : transform.parent.gameObject.Scene;

        public void SetActive(bool value)
        {
            ActiveSelf = value;
            if (value) Engine.WakeUp(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds the components that the type requires first.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in require.Types.Where(t => GetComponent(t) is null)) AddComponent(required);
            }

            var component = (Component)Activator.CreateInstance(type);
            component.Owner = this;
            Components.Add(component);
            Engine.WakeUp(component);
            return component;
        }

        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Subtree(includeInactive).SelectMany(o => o.Components).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parent)
            {
                var component = t.gameObject.GetComponent<T>();
                if (component is not null) return component;
            }

            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method name that none of the behaviours has is silently skipped in this stub;
            // Unity's SendMessage, with its default RequireReceiver option, logs an error then.
            foreach (var behaviour in Components.OfType<MonoBehaviour>().ToList()) Engine.Send(behaviour, methodName, value);
        }

        internal IEnumerable<GameObject> Subtree(bool includeInactive = true)
        {
            if (!includeInactive && !activeInHierarchy) return Enumerable.Empty<GameObject>();
            return transform.Children.ToList().SelectMany(c => c.gameObject.Subtree(includeInactive)).Prepend(this);
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken, Started;

        public GameObject gameObject => Owner;
        public Transform transform => Owner.transform;
        public override string name { get => Owner.name; set => Owner.name = value; }

        public T GetComponent<T>() => Owner.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Owner.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => Owner.GetComponentInParent<T>();
    }

    /// <summary>
    /// Positions are kept in world space; a parent's move does not carry its children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => Children.Count;

        public Transform GetChild(int index) => Children[index];

        public void SetParent(Transform newParent)
        {
            gameObject.OwnScene = gameObject.Scene;
            _parent?.Children.Remove(this);
            _parent = newParent;
            _parent?.Children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Gets Awake, Start, FixedUpdate, Update, LateUpdate and OnDestroy by name, as Unity sends them.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(params Type[] types) => Types = types;

        public Type[] Types { get; }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
