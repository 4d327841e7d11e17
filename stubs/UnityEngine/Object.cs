// Stands in for the Unity engine: objects, game objects and their components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool _destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null and tests false, as in the engine.
        public static implicit operator bool(Object o) => !(o is null) && !o._destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object
        {
            T copy = Clone(original);
            if (copy is GameObject root) EngineLoop.Activated(root);
            return copy;
        }

        // The pose is set before the copy awakes, as in the engine.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Clone(original);
            var root = copy as GameObject;
            root.transform.position = position;
            root.transform.rotation = rotation;
            EngineLoop.Activated(root);
            return copy;
        }

        private static T Clone<T>(T original) where T : Object
        {
            if (!(original is GameObject source))
            {
                var copy = (T)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            return root as T;
        }

        public static void Destroy(Object obj) => EngineLoop.s_destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target)._persistent = true;

        // The copy keeps the source's active flag and local pose; it lands at the root when parent is null.
        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.layer = source.layer;
            copy._activeSelf = source._activeSelf;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source._components.Where(c => !(c is Transform)))
            {
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in source.transform._children.ToArray())
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // Scripts keep their public fields, engine components all their state; references into the
        // copied hierarchy point at the copies.
        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute)) || !(engine || field.IsPublic)) continue;
                    object value = field.GetValue(source);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        value = mapped;
                    }
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        var copied = (Array)array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                        {
                            if (copied.GetValue(i) is Object item && map.TryGetValue(item, out Object mappedItem)) copied.SetValue(mappedItem, i);
                        }
                        value = copied;
                    }
                    field.SetValue(copy, value);
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal bool _persistent;

        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            EngineLoop.s_objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            _activeSelf = value;
            if (value) EngineLoop.Activated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            EngineLoop.Activated(this);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Hierarchy()
            .Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go._components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform._children.ToArray().SelectMany(child => child.gameObject.Hierarchy()));

        internal Component Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _started;
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        // Scale ignores rotation, as the plain engine stand-in allows.
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, _localPosition);
            set => _localPosition = _parent == null ? value : Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale);
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            _parent?._children.Remove(this);
            _parent = newParent;
            newParent?._children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                _localScale = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
            }
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) _localRotation = _localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        private static Vector3 Divide(Vector3 v, Vector3 d) =>
            new Vector3(d.x == 0 ? v.x : v.x / d.x, d.y == 0 ? v.y : v.y / d.y, d.z == 0 ? v.z : v.z / d.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
