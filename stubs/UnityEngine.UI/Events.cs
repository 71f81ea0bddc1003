// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.EventSystems
// (EventTrigger and its event data): listeners and their invocation, nothing else.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> Listeners = new List<Delegate>();

        public void RemoveAllListeners() => Listeners.Clear();

        internal void Raise(params object[] args)
        {
            foreach (var listener in Listeners.ToList())
            {
                Engine.Guard(() => listener.DynamicInvoke(args));
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Listeners.Add(call);
        public void Invoke() => Raise();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);
        public void Invoke(T0 arg0) => Raise(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Unity keeps the current EventSystem in a static list that is filled as systems are
        /// enabled. This stub searches the scene on each read instead, and has no setter.
        /// </summary>
        public static EventSystem current => FindObjectOfType<EventSystem>();

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// This stub only stores the object. Unity's SetSelectedGameObject also sends deselect and
        /// select events to the old and new objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 scrollDelta;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        // What the event system does when the pointer does something over this object.
        public void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.Where(x => x.eventID == id).ToList())
            {
                entry.callback.Invoke(eventData);
            }
        }
    }
}
