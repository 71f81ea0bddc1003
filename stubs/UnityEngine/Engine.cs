// Stand-in for Unity's player loop and scene loader: the stand-in's own entry points (NewScene,
// EndLoad, Prefab, Step, Run and the simulated input) plus what Unity does for scripts every frame:
// messages found by reflection, coroutines, Invoke, plain 2D trigger physics, mouse messages,
// deferred Destroy (with OnDestroy), Instantiate with re-pointed references. No drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        public static bool Quitting;
        public static int FrameCount { get; private set; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double at)> Invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(Animator animator, string method, double at)> AnimationEvents = new List<(Animator, string, double)>();
        private static readonly List<(Object target, double at)> Destroys = new List<(Object, double)>();
        private static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool _loading;
        private static GameObject _mouseTarget;

        public static IEnumerable<GameObject> SceneObjects => Objects.Where(x => !x.IsDestroyed).ToList();

        #region Scene

        public static void NewScene()
        {
            foreach (var go in Objects.ToList())
            {
                MarkDestroyed(go);
            }

            Objects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            AnimationEvents.Clear();
            Destroys.Clear();
            _contacts.Clear();
            _mouseTarget = null;
            DG.Tweening.DOTween.KillAll();
            Time.Reset();
            Input.Reset();
            Application.ResetLog();
            // Random is reseeded with a fixed value on every new scene, unlike Unity, which seeds
            // it once when the player starts and does not reseed it on scene loads.
            Random.InitState(1);
            FrameCount = 0;
            Quitting = false;
            _loading = true;
        }

        public static void EndLoad()
        {
            _loading = false;

            foreach (var go in Objects.ToList())
            {
                if (go.activeInHierarchy)
                {
                    AwakeObject(go);
                }
            }
        }

        public static GameObject Prefab(GameObject root)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.IsAsset = true;
                Objects.Remove(t.gameObject);
            }

            return root;
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        private static void AwakeObject(GameObject go)
        {
            foreach (var behaviour in go.Components.OfType<Behaviour>().ToList())
            {
                if (!behaviour.Awoken && !behaviour.IsDestroyed)
                {
                    behaviour.Awoken = true;
                    Call(behaviour, "Awake");
                }

                if (behaviour.Enabled && go.activeInHierarchy && !behaviour.IsDestroyed)
                {
                    Call(behaviour, "OnEnable");
                }
            }
        }

        internal static void ComponentAdded(Component component)
        {
            var go = component.gameObject;

            if (component is Behaviour behaviour && !_loading && !go.IsAsset && go.activeInHierarchy)
            {
                behaviour.Awoken = true;
                Call(behaviour, "Awake");

                if (behaviour.Enabled)
                {
                    Call(behaviour, "OnEnable");
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            var after = go.activeInHierarchy;

            if (before == after || _loading || go.IsAsset)
            {
                return;
            }

            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                if (!after)
                {
                    foreach (var behaviour in t.gameObject.Components.OfType<Behaviour>())
                    {
                        if (behaviour.Awoken && behaviour.Enabled)
                        {
                            Call(behaviour, "OnDisable");
                        }

                        if (behaviour is MonoBehaviour mono)
                        {
                            StopAllCoroutines(mono);
                        }
                    }
                }
                else if (t.gameObject.activeInHierarchy)
                {
                    AwakeObject(t.gameObject);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (_loading || !behaviour.Awoken || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }

            Call(behaviour, behaviour.Enabled ? "OnEnable" : "OnDisable");
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in Objects.ToList())
            {
                if (go.IsDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }

                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }

                foreach (var component in go.Components.Where(type.IsInstanceOfType).ToList())
                {
                    yield return component;
                }
            }
        }

        #endregion

        #region Instantiate and Destroy

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is Component component)
            {
                var clone = (GameObject)Instantiate(component.gameObject, position, rotation, parent);
                return clone.Components[component.gameObject.Components.IndexOf(component)];
            }

            if (!(original is GameObject source))
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var root = Clone(source, map);
            root.name = source.name + "(Clone)";

            foreach (var cloned in map.Values.OfType<Component>())
            {
                RemapFields(cloned, map);
            }

            foreach (var t in root.GetComponentsInChildren<Transform>(true))
            {
                Objects.Add(t.gameObject);
            }

            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation ?? Quaternion.identity;
            }

            if (parent != null)
            {
                root.transform.SetParent(parent, position.HasValue);
            }

            if (!_loading && root.activeInHierarchy)
            {
                foreach (var t in root.GetComponentsInChildren<Transform>())
                {
                    AwakeObject(t.gameObject);
                }
            }

            return root;
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var go = (GameObject)source.ShallowCopy();
            go.Components = new List<Component>();
            go.IsAsset = false;
            map[source] = go;

            foreach (var component in source.Components)
            {
                // Every field of a component is copied here, including ones that are not
                // serialized, unlike Unity's Instantiate, which copies only serialized fields and
                // leaves the others at their initial values.
                var copy = (Component)component.ShallowCopy();
                copy.Owner = go;

                if (copy is Transform t)
                {
                    t.Parent = null;
                    t.Children = new List<Transform>();
                    go.TransformComponent = t;
                }

                if (copy is Behaviour b)
                {
                    b.Awoken = b.Started = false;
                }

                map[component] = copy;
                go.Components.Add(copy);
            }

            foreach (var child in source.transform.Children)
            {
                var childCopy = Clone(child.gameObject, map);
                childCopy.transform.Parent = go.transform;
                go.transform.Children.Add(childCopy.transform);
            }

            return go;
        }

        private static readonly HashSet<Type> EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        private static void RemapFields(object target, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var type = target.GetType(); type != null && !EngineBases.Contains(type); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(target);
                    var remapped = Remap(value, map, depth);

                    if (!ReferenceEquals(value, remapped))
                    {
                        field.SetValue(target, remapped);
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                case string _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var newArray = (Array)array.Clone();

                    for (var i = 0; i < newArray.Length; i++)
                    {
                        newArray.SetValue(Remap(array.GetValue(i), map, depth + 1), i);
                    }

                    return newArray;
            }

            var type = value.GetType();

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);

                foreach (var item in (IList)value)
                {
                    list.Add(Remap(item, map, depth + 1));
                }

                return list;
            }

            if (type.IsClass && type.IsSerializable && !(value is Delegate) && depth < 4)
            {
                var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                RemapFields(copy, map, depth + 1);
                return copy;
            }

            return value;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.IsNull(obj))
            {
                Destroys.Add((obj, Time.TimeD + t));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }

            if (obj is GameObject go)
            {
                go.transform.Parent?.Children.Remove(go.transform);
                go.transform.Parent = null;
                // Scripts on a destroyed GameObject get OnDestroy but no OnDisable first, unlike
                // Unity, which calls OnDisable on the enabled scripts of an active object before
                // OnDestroy.
                MarkDestroyed(go);
                return;
            }

            if (obj is Component component && component.gameObject != null)
            {
                // A single destroyed component also gets OnDestroy without OnDisable, unlike
                // Unity.
                Destroyed(component);
                component.gameObject.Components.Remove(component);
            }

            obj.IsDestroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.Children.ToList())
            {
                MarkDestroyed(child.gameObject);
            }

            foreach (var component in go.Components)
            {
                Destroyed(component);
                component.IsDestroyed = true;
            }

            go.IsDestroyed = true;
            Objects.Remove(go);
        }

        // OnDestroy, for a script that was awake.
        private static void Destroyed(Component component)
        {
            if (component is Behaviour behaviour && behaviour.Awoken && !behaviour.IsDestroyed)
            {
                Call(behaviour, "OnDestroy");
            }
        }

        #endregion

        #region Messages

        private static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);

            if (Methods.TryGetValue(key, out var found))
            {
                return found;
            }

            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }

            return Methods[key] = found;
        }

        internal static bool Call(Object target, string name, params object[] args)
        {
            var method = Find(target.GetType(), name, args.Length);

            if (method == null)
            {
                return false;
            }

            Guard(() => method.Invoke(target, args));
            return true;
        }

        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            if (target.IsDestroyed)
            {
                return false;
            }

            var method = value != null ? Find(target.GetType(), name, 1) : null;

            if (method != null)
            {
                var type = method.GetParameters()[0].ParameterType;
                Guard(() => method.Invoke(target, new[] { value is string text && type != typeof(string) ? Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture) : value }));
                return true;
            }

            return Call(target, name);
        }

        // A script's exception is logged and the loop goes on, as Unity's does.
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }

            var coroutine = new Coroutine { Owner = owner };
            coroutine.Stack.Push(routine);
            Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.Done)
            {
                var top = coroutine.Stack.Peek();
                bool moved;

                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine.Done = true;
                    break;
                }

                if (!moved)
                {
                    coroutine.Stack.Pop();

                    if (coroutine.Stack.Count == 0)
                    {
                        coroutine.Done = true;
                    }

                    continue;
                }

                if (top.Current is IEnumerator nested)
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }

                coroutine.Waiting = top.Current;
                coroutine.YieldFrame = FrameCount;
                coroutine.ResumeAt = top.Current is WaitForSeconds seconds ? Time.TimeD + seconds.Seconds
                    : top.Current is WaitForSecondsRealtime realtime ? Time.RealtimeD + realtime.Seconds : 0;
                return;
            }

            Coroutines.Remove(coroutine);
        }

        private static bool Ready(Coroutine coroutine)
        {
            switch (coroutine.Waiting)
            {
                case WaitForSeconds _:
                    return Time.TimeD + 1e-6 >= coroutine.ResumeAt;
                case WaitForSecondsRealtime _:
                    return Time.RealtimeD + 1e-6 >= coroutine.ResumeAt;
                case Coroutine other:
                    return other.Done;
                default:
                    return FrameCount > coroutine.YieldFrame;
            }
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.Done = true;
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutines.Where(x => x.Owner == owner && x.Stack.Contains(routine)).ToList().ForEach(x => x.Done = true);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            Coroutines.Where(x => ReferenceEquals(x.Owner, owner)).ToList().ForEach(x => x.Done = true);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => Invokes.Add((owner, method, Time.TimeD + time));

        #endregion

        #region Frame loop

        public static void Run(float seconds)
        {
            var frames = (int)Math.Round(seconds / FrameTime);

            for (var i = 0; i < frames && !Quitting; i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            FrameCount++;
            Time.Advance(FrameTime);
            Input.BeginFrame();

            foreach (var behaviour in Behaviours().Where(x => x.Awoken && !x.Started && x.isActiveAndEnabled))
            {
                if (!behaviour.IsDestroyed && behaviour.isActiveAndEnabled)
                {
                    behaviour.Started = true;
                    Call(behaviour, "Start");
                }
            }

            // Physics runs once per rendered frame on Time.deltaTime and FixedUpdate is never
            // called, unlike Unity, which steps 2D physics on the fixed timestep and calls
            // FixedUpdate there.
            Physics();
            Mouse();

            // LateUpdate is never called in this stub, unlike Unity, which calls it on every
            // enabled script after all Update calls.
            foreach (var behaviour in Behaviours().OfType<MonoBehaviour>().Where(x => x.Started))
            {
                if (!behaviour.IsDestroyed && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update");
                }
            }

            foreach (var invoke in Invokes.Where(x => Time.TimeD + 1e-6 >= x.at).ToList())
            {
                Invokes.Remove(invoke);

                if (!invoke.owner.IsDestroyed)
                {
                    Call(invoke.owner, invoke.method);
                }
            }

            foreach (var coroutine in Coroutines.ToList())
            {
                if (coroutine.Done || coroutine.Owner.IsDestroyed)
                {
                    Coroutines.Remove(coroutine);
                }
                else if (Ready(coroutine))
                {
                    Advance(coroutine);
                }
            }

            foreach (var animationEvent in AnimationEvents.Where(x => Time.TimeD + 1e-6 >= x.at).ToList())
            {
                AnimationEvents.Remove(animationEvent);

                if (!animationEvent.animator.IsDestroyed)
                {
                    animationEvent.animator.gameObject.SendMessage(animationEvent.method, null, SendMessageOptions.DontRequireReceiver);
                }
            }

            DG.Tweening.DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);

            foreach (var destroy in Destroys.Where(x => Time.TimeD + 1e-6 >= x.at).ToList())
            {
                Destroys.Remove(destroy);
                DestroyNow(destroy.target);
            }

            Input.EndFrame();
        }

        private static List<Behaviour> Behaviours() => Objects.ToList().Where(x => !x.IsDestroyed).SelectMany(x => x.Components.OfType<Behaviour>().ToList()).ToList();

        private static void Physics()
        {
            foreach (var body in Objects.ToList().Where(x => x.activeInHierarchy).SelectMany(x => x.Components.OfType<Rigidbody2D>()).ToList())
            {
                // Velocity moves the position directly, with no gravity, drag, mass or collision
                // response, unlike a Unity Rigidbody2D.
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }

            var colliders = Objects.ToList().Where(x => x.activeInHierarchy).SelectMany(x => x.Components.OfType<Collider2D>()).Where(x => x.Enabled).ToList();
            var contacts = new HashSet<(Collider2D, Collider2D)>();

            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    // Any two enabled, overlapping colliders count as a contact, without checking
                    // isTrigger or whether either has a Rigidbody2D. Unity sends OnTriggerEnter2D
                    // only when at least one of the colliders is a trigger and at least one has a
                    // Rigidbody2D. This stub also never sends OnTriggerStay2D or any OnCollision
                    // message.
                    if (colliders[i].Overlaps(colliders[j]))
                    {
                        contacts.Add((colliders[i], colliders[j]));
                    }
                }
            }

            var previous = _contacts;
            _contacts = contacts;

            foreach (var (a, b) in previous.Where(x => !contacts.Contains(x)))
            {
                Trigger(a, b, "OnTriggerExit2D");
            }

            foreach (var (a, b) in contacts.Where(x => !previous.Contains(x)))
            {
                Trigger(a, b, "OnTriggerEnter2D");
            }
        }

        private static void Trigger(Collider2D a, Collider2D b, string message)
        {
            foreach (var behaviour in a.gameObject.Components.OfType<MonoBehaviour>().ToList())
            {
                if (!a.gameObject.IsDestroyed)
                {
                    Send(behaviour, message, b);
                }
            }

            foreach (var behaviour in b.gameObject.Components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.gameObject.IsDestroyed)
                {
                    Send(behaviour, message, a);
                }
            }
        }

        private static void Mouse()
        {
            if (Input.touchCount == 0)
            {
                return;
            }

            var touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                var camera = Camera.main;

                if (camera == null)
                {
                    return;
                }

                var point = camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0f));
                // The target is the enabled collider under the first touch that has the lowest z,
                // found by a point overlap. Unity instead picks the object by a raycast from the
                // camera. Only OnMouseDown, OnMouseDrag and OnMouseUp are sent here, while Unity
                // also sends OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
                var hit = Objects.ToList().Where(x => x.activeInHierarchy).SelectMany(x => x.Components.OfType<Collider2D>())
                    .Where(x => x.Enabled && x.OverlapPoint(point)).OrderBy(x => x.transform.position.z).FirstOrDefault();
                _mouseTarget = hit == null ? null : hit.gameObject;
                MouseMessage("OnMouseDown");
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                MouseMessage("OnMouseUp");
                _mouseTarget = null;
            }
            else
            {
                MouseMessage("OnMouseDrag");
            }
        }

        private static void MouseMessage(string message)
        {
            if (_mouseTarget != null)
            {
                _mouseTarget.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
            }
        }

        #endregion

        #region Input

        public static void PressKey(KeyCode key) => Input.Pending.Add(key);

        public static void Touch(float x, float y) => Input.Queue(new Vector2(x, y), TouchPhase.Began);

        public static void Drag(float x, float y) => Input.Queue(new Vector2(x, y), TouchPhase.Moved);

        public static void Release() => Input.Queue(null, TouchPhase.Ended);

        #endregion
    }
}
