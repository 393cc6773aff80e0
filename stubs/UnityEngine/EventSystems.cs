// Stand-in for the Unity engine (UnityEngine.EventSystems): UIBehaviour, event data, handler interfaces, EventTrigger (runs its entries on a drag).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }

    public enum EventTriggerType { PointerClick = 4, Drag = 5 }

    public class EventTrigger : MonoBehaviour, IDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [NonSerialized] List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers { get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; } set { m_Delegates = value; } }

        // The event system calls this on a drag over the object: the Drag entries run.
        public virtual void OnDrag(PointerEventData eventData)
        {
            foreach (Entry e in triggers.ToArray()) if (e.eventID == EventTriggerType.Drag) e.callback.Invoke(eventData);
        }
    }
}
