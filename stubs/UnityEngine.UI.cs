// Stands in for the Unity engine's UI components, with only the members that the project calls.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        /// <summary>
        /// A new value is kept and told to the listeners.
        /// </summary>
        public float value
        {
            get => current;
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Image : MonoBehaviour
    {
        float fill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
