// A plain stand-in for the Unity engine's UI widgets and events (nothing renders).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Outline : Behaviour
    {
        public Color effectColor = Color.black;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>A widget whose changed value invokes onValueChanged.</summary>
    public class Selectable<T> : Behaviour
    {
        T current;
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();

        protected T Value
        {
            get { return current; }
            set
            {
                bool changed = !EqualityComparer<T>.Default.Equals(current, value);
                current = value;
                if (changed)
                    onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Selectable<bool>
    {
        public Toggle() { isOn = true; }
        public bool isOn { get { return Value; } set { Value = value; } }
    }

    public class Slider : Selectable<float>
    {
        /// <summary>
        /// Any value is kept, unlike Unity's Slider, which clamps value between minValue and
        /// maxValue.
        /// </summary>
        public float value { get { return Value; } set { Value = value; } }
    }

    public class Dropdown : Selectable<int>
    {
        public int value { get { return Value; } set { Value = value; } }
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }
}
