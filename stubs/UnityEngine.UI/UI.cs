// Stand-in for uGUI (UnityEngine.UI): the components' state and events, no drawing and no layout.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor, disabledColor;
        public float colorMultiplier;

        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f };
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        public virtual bool IsInteractable() => interactable;

        /// <summary>
        /// With no EventSystem in the scene, this throws a NullReferenceException. Unity's Select
        /// returns without selecting.
        /// </summary>
        public virtual void Select() => EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn = true;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                {
                    return;
                }

                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float _value;

        public SliderEvent onValueChanged = new SliderEvent();

        // Unity's default range, 0 to 1.
        public float value
        {
            get => _value;
            set
            {
                // The clamp is a fixed 0 to 1. This stub has no minValue, maxValue or
                // wholeNumbers, which Unity's Slider applies here.
                var v = Mathf.Clamp01(value);

                if (v == _value)
                {
                    return;
                }

                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable { }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        private int _value;

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        // The caption the dropdown shows (set by RefreshShownValue, as Unity's does).
        public string shownText { get; private set; } = "";

        public int value
        {
            get => _value;
            set
            {
                var v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);

                if (v == _value)
                {
                    return;
                }

                _value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void RefreshShownValue()
        {
            shownText = _value < options.Count ? options[_value].text : "";
        }

        // What a click on it does: opens the list, a child "Dropdown List" with a ScrollRect and an item
        // "Item i: text" with a Toggle for each option (on for the current value); picking an item sets the
        // value and closes the list.
        public void Show()
        {
            // Here only an existing list stops a second one. Unity's Show also returns when the
            // dropdown is inactive or not interactable.
            if (transform.Find("Dropdown List") != null)
            {
                return;
            }

            var list = new GameObject("Dropdown List", typeof(RectTransform));

            list.transform.SetParent(transform, false);
            list.AddComponent<ScrollRect>();

            for (var i = 0; i < options.Count; i++)
            {
                var index = i;
                var item = new GameObject($"Item {i}: {options[i].text}", typeof(RectTransform));

                item.transform.SetParent(list.transform, false);

                var toggle = item.AddComponent<Toggle>();

                toggle.isOn = i == _value;
                toggle.onValueChanged.AddListener(x =>
                {
                    value = index;
                    Destroy(list);
                });
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition = 1f;

        public virtual void OnScroll(PointerEventData data)
        {
            if (data != null)
            {
                // This moves the normalized position a fixed tenth per unit of scrollDelta.y.
                // Unity's ScrollRect moves the content by the delta times scrollSensitivity and
                // derives the position from the content size.
                verticalNormalizedPosition = Mathf.Clamp01(verticalNormalizedPosition + data.scrollDelta.y * 0.1f);
            }
        }
    }

    public class RectMask2D : UIBehaviour { }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true;
        public bool childForceExpandHeight = true;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit;
        public FitMode verticalFit;
    }
}
