// Stand-in for Unity's UI components (Graphic, Image, Text, Selectable, Button, Toggle, ToggleGroup, Slider): only what the game, the host and the tests call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>What the EventSystem hits: an active, enabled graphic with raycastTarget, where its rect lies on screen.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>sizeDelta becomes the sprite's size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;

        internal bool Usable { get { return IsActiveAndEnabled && interactable; } }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Fires onClick when active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Usable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool is_on;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;

        void Awake()
        {
            if (group != null) group.toggles.Add(this);
        }

        /// <summary>Setting a new value fires onValueChanged.</summary>
        public bool isOn
        {
            get { return is_on; }
            set
            {
                if (is_on == value) return;
                is_on = value;
                onValueChanged.Invoke(value);
                if (value && group != null)
                {
                    foreach (Toggle other in group.toggles)
                        if (other != this) other.isOn = false;
                }
            }
        }

        /// <summary>Flips isOn when active and interactable; the on toggle of a group stays on.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (Usable && !(is_on && group != null && !group.allowSwitchOff)) isOn = !isOn;
        }
    }

    /// <summary>At most one toggle of the group is on.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        internal List<Toggle> toggles = new List<Toggle>();
    }

    /// <summary>Pressing and dragging set the value from the pointer's x across the slider's own rect.</summary>
    public class Slider : Selectable, IDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] float slider_value;
        public float minValue = 0f;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Clamped to [minValue, maxValue]; a change fires onValueChanged.</summary>
        public float value
        {
            get { return Mathf.Clamp(slider_value, minValue, maxValue); }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == slider_value) return;
                slider_value = v;
                onValueChanged.Invoke(v);
            }
        }

        public override void OnPointerDown(PointerEventData eventData) { FollowPointer(eventData); }

        public void OnDrag(PointerEventData eventData) { FollowPointer(eventData); }

        void FollowPointer(PointerEventData eventData)
        {
            if (!Usable || !EventSystem.ScreenRect(transform as RectTransform, out Vector2 centre, out Vector2 size) || size.x <= 0) return;
            float t = Mathf.Clamp((eventData.position.x - (centre.x - size.x / 2)) / size.x, 0, 1);
            value = minValue + t * (maxValue - minValue);
        }
    }
}
