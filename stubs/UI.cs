// Stand-in for Unity's UI components (UnityEngine.UI): a Text prints its new text as a screen line,
// a Slider keeps its value within 0..maxValue and calls onValueChanged when the value changes.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string _text = "";

        public string text
        {
            get => _text;
            set
            {
                if (_text != value)
                {
                    _text = value;
                    Engine.Print($"{gameObject.name}: \"{value}\"");
                }
            }
        }
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Image : Component
    {
        public float fillAmount;
    }

    public class Slider : Component
    {
        public float maxValue = 1;
        public Action<float> onValueChanged;
        private float _value;

        public float value
        {
            get => _value;
            set
            {
                float clamped = Math.Clamp(value, 0, maxValue);
                if (clamped != _value)
                {
                    _value = clamped;
                    onValueChanged?.Invoke(clamped);
                }
            }
        }
    }
}
