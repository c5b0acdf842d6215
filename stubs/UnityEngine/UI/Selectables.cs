// Stand-in for UnityEngine.UI's controls (Unity engine, not available here): Button, Toggle, Slider, Scrollbar, InputField hold their values and invoke their listeners on change.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        Graphic target;

        public bool interactable { get; set; } = true;

        // Without one set, the target graphic is the control's own Graphic, as a control made in the editor has.
        public Graphic targetGraphic
        {
            get { return target != null ? target : GetComponent<Image>(); }
            set { target = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { target = value; }
        }
    }

    // The host clicks a button with onClick.Invoke().
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float min, max = 1f, current;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public float value { get { return current; } set { Set(value); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        float sizeValue = 0.2f;
        public float size { get { return sizeValue; } set { sizeValue = Mathf.Clamp01(value); } }
    }

    public class InputField : Selectable
    {
        string current = "";
        public string text { get { return current; } set { current = value ?? ""; } }
    }
}
