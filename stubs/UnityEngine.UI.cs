// Stand-in for Unity's UI package (UnityEngine.UI) and its events: plain values, and buttons whose
// onClick the player invokes in place of a tap.
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill;
        public Color color = new Color(1, 1, 1);

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}
