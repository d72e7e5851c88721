// Stand-in for UnityEngine (not Unity): UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems.
// No renderer and no event system: the host calls OnPointerDown/OnPointerUp/OnPointerClick itself.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events keep their listeners in a list and invoke a copy of it, so a listener added or
    /// removed during Invoke counts only from the next call. Controls track just a pressed flag and
    /// an interactable flag, call DoStateTransition on each change, and fire click or value events.
    /// A toggle that turns on makes its group switch off the other toggles of that group found in
    /// the scene.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new();
        internal UnityEventBase CloneWith(Func<Delegate, Delegate> remap)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in listeners) e.listeners.Add(remap(d));
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var d in listeners.ToArray()) ((UnityAction)d)(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) { foreach (var d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), fadeDuration = 0.1f
        };
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition { None, ColorTint }
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] bool m_Interactable = true;
        bool pressed;
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public Transition transition { get => m_Transition; set => m_Transition = value; }
        public bool interactable
        {
            get => m_Interactable;
            set { if (m_Interactable == value) return; m_Interactable = value; if (isActiveAndEnabled) DoStateTransition(currentSelectionState, false); }
        }
        /// <summary>
        /// Never gives Highlighted or Selected, since no hover or selection is tracked, unlike
        /// Unity, which derives those from pointer and EventSystem state.
        /// </summary>
        protected SelectionState currentSelectionState => !IsInteractable() ? SelectionState.Disabled : pressed ? SelectionState.Pressed : SelectionState.Normal;
        /// <summary>
        /// Only the flag counts here, unlike Unity, which also refuses interaction when an
        /// enclosing CanvasGroup disallows it.
        /// </summary>
        public bool IsInteractable() => m_Interactable;
        protected virtual void OnEnable() => DoStateTransition(currentSelectionState, true);
        protected virtual void OnDisable() { pressed = false; }
        /// <summary>
        /// Empty here, so a plain Selectable or Button changes no colour, unlike Unity, whose base
        /// applies the ColorTint transition to its target graphic.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!IsInteractable()) return;
            pressed = true;
            DoStateTransition(currentSelectionState, false);
        }
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            pressed = false;
            DoStateTransition(currentSelectionState, false);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group = value; if (value != null && m_IsOn) value.NotifyOn(this); }
        }
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyOn(this);
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable()) return;
            if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff) return;
            isOn = !m_IsOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal void NotifyOn(Toggle on)
        {
            foreach (var t in Object.FindAll<Toggle>())
                if (t != on && t.group == this && t.isOn) t.isOn = false;
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }
        public class DropdownEvent : UnityEvent<int> { }
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
        // No caption is drawn here.
        public void RefreshShownValue() { }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }
}
