// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): the hierarchy, components and their lifetime as Unity
// has them; the player loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private int _id = ++_nextId;
        private string _name = "";
        internal bool IsDestroyed;

        public virtual string name { get => _name; set => _name = value; }

        public int GetInstanceID() => _id;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            var xNull = IsNull(x);
            var yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => _id;

        public override string ToString() => $"{name} ({GetType().Name})";

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = ++_nextId;
            copy.IsDestroyed = false;
            return copy;
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);

        public static void DontDestroyOnLoad(Object target)
        {
            // One scene is ever loaded by the stand-in, so nothing to keep.
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Instantiate(original, position, rotation, null);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal bool IsAsset;
        internal Transform TransformComponent;

        /// <summary>
        /// Any string is accepted here. Unity throws when a tag that the project does not define is
        /// assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            Engine.Register(this);

            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => TransformComponent;
        public GameObject gameObject => this;
        public bool activeSelf => ActiveSelf;
        public bool activeInHierarchy => ActiveSelf && !IsDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == ActiveSelf)
            {
                return;
            }

            var before = activeInHierarchy;
            ActiveSelf = value;
            Engine.ActiveChanged(this, before);
        }

        public bool CompareTag(string value) => tag == value;

        internal void Attach(Component component)
        {
            component.Owner = this;

            if (component is Transform transform)
            {
                var old = TransformComponent;
                TransformComponent = transform;

                if (old != null)
                {
                    transform.CopyFrom(old);
                    Components[Components.IndexOf(old)] = transform;
                    old.IsDestroyed = true;
                    return;
                }
            }

            Components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || (type == typeof(RectTransform) && TransformComponent is RectTransform))
            {
                return TransformComponent;
            }

            // This stub adds no components named by RequireComponent, and
            // DisallowMultipleComponent does not stop a second copy. Unity's AddComponent enforces
            // both.
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(transform, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform node, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !node.gameObject.activeInHierarchy)
            {
                return;
            }

            result.AddRange(node.gameObject.Components.OfType<T>());

            foreach (var child in node.Children.ToList())
            {
                Collect(child, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            // The walk checks every ancestor whether active or not. Unity's GetComponentInParent()
            // skips inactive GameObjects.
            for (var node = transform; node != null; node = node.parent)
            {
                var found = node.gameObject.GetComponent<T>();

                if (found != null)
                {
                    return found;
                }
            }

            return default;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;

            foreach (var behaviour in Components.OfType<MonoBehaviour>().ToList())
            {
                received |= Engine.Send(behaviour, methodName, value);
            }

            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        /// <summary>
        /// This matches the whole name only. Unity's GameObject.Find also takes hierarchy paths
        /// with '/', such as "Arm/Hand".
        /// </summary>
        public static GameObject Find(string name) => Engine.SceneObjects.FirstOrDefault(x => x.name == name && x.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject Owner;

        public GameObject gameObject => Owner;
        public Transform transform => Owner.transform;
        public override string name { get => Owner.name; set => Owner.name = value; }
        public string tag { get => Owner.tag; set => Owner.tag = value; }
        public bool CompareTag(string value) => Owner.tag == value;
        public T GetComponent<T>() => Owner.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => Owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => Owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool Enabled = true;
        internal bool Awoken;
        internal bool Started;

        public bool enabled
        {
            get => Enabled;
            set
            {
                if (Enabled == value)
                {
                    return;
                }

                Enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => Enabled && Owner != null && Owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal double ResumeAt;
        internal int YieldFrame;
        internal bool Done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float Seconds;
        public WaitForSecondsRealtime(float time) { Seconds = time; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform Parent;
        internal List<Transform> Children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localEulerAngles;
        private Vector3 _localScale = Vector3.one;

        internal virtual void CopyFrom(Transform old)
        {
            _localPosition = old._localPosition;
            _localRotation = old._localRotation;
            _localEulerAngles = old._localEulerAngles;
            _localScale = old._localScale;
            Parent = old.Parent;
            Children.AddRange(old.Children);
            Children.ForEach(x => x.Parent = this);

            if (Parent != null)
            {
                Parent.Children[Parent.Children.IndexOf(old)] = this;
            }
        }

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }

        public Quaternion localRotation
        {
            get => _localRotation;
            set { _localRotation = value; _localEulerAngles = value.eulerAngles; }
        }

        public Vector3 localEulerAngles
        {
            get => _localEulerAngles;
            set { _localEulerAngles = value; _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => Parent == null ? _localPosition : Parent.TransformPoint(_localPosition);
            set => _localPosition = Parent == null ? value : Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => Parent == null ? _localRotation : Parent.rotation * _localRotation;
            set => localRotation = Parent == null ? value : Inverse(Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => Parent == null ? _localScale : Vector3.Scale(Parent.lossyScale, _localScale);

        private static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Inverse(rotation) * (point - position);
            var scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        private static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        public Transform parent { get => Parent; set => SetParent(value, true); }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            var before = gameObject.activeInHierarchy;

            Parent?.Children.Remove(this);
            Parent = p;
            Parent?.Children.Add(this);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = Parent == null ? Vector3.one : Parent.lossyScale;
                _localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }

            Engine.ActiveChanged(gameObject, before);
        }

        public int childCount => Children.Count;

        public Transform GetChild(int index) => Children[index];

        public Transform Find(string n)
        {
            var node = this;

            foreach (var part in n.Split('/'))
            {
                node = node.Children.FirstOrDefault(x => x.name == part);

                if (node == null)
                {
                    return null;
                }
            }

            return node;
        }

        public void SetSiblingIndex(int index)
        {
            if (Parent == null)
            {
                return;
            }

            Parent.Children.Remove(this);
            Parent.Children.Insert(Mathf.Clamp(index, 0, Parent.Children.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>
        /// The loop runs over a copy of the children taken when it starts, so children added or
        /// removed during the loop are not seen. Unity's enumerator reads the live list through
        /// childCount and GetChild.
        /// </summary>
        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // The stand-in draws nothing: the anchored position is the local position.
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        /// <summary>
        /// The size is always sizeDelta. In Unity that is true only when anchorMin equals
        /// anchorMax; otherwise the rect also depends on the parent's size.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type type, Type type2) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
