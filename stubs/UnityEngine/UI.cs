// Stand-in for the Unity engine (UnityEngine.UI): UI components; they keep their state, nothing is drawn; a ToggleGroup keeps one toggle on.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { if (m_OnClick == null) m_OnClick = new ButtonClickedEvent(); return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [NonSerialized] ToggleEvent m_OnValueChanged = new ToggleEvent();
        ToggleGroup m_Group;

        public ToggleEvent onValueChanged
        {
            get { if (m_OnValueChanged == null) m_OnValueChanged = new ToggleEvent(); return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { if (m_Group != null) m_Group.toggles.Remove(this); m_Group = value; if (value != null) value.toggles.Add(this); }
        }

        // A change raises onValueChanged. In a group (while active), one turning on turns the others off, and
        // the last one on stays on unless the group allows switching off (the event still goes out, as in Unity).
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && gameObject.activeInHierarchy && (value || (!m_Group.allowSwitchOff && !m_Group.toggles.Exists(t => t.m_IsOn))))
                {
                    m_IsOn = true;
                    foreach (Toggle t in m_Group.toggles.ToArray()) if (t != this) t.isOn = false;
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal List<Toggle> toggles = new List<Toggle>();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}
