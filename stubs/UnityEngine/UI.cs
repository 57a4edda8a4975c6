// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): plain components that hold what the scripts set.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Color starts all zero here, whereas Unity's Graphic starts white.
    /// </summary>
    public class Graphic : Component { public Color color; }

    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic { public Sprite sprite; }

    public class Button : Component { }

    public class InputField : Component
    {
        public string text = "";
        public Graphic placeholder;
        public Events.UnityEvent<string> onEndEdit = new();
    }

    public class Scrollbar : Component
    {
        float position;

        public float value { get => position; set => position = Mathf.Clamp(value, 0, 1); }
    }
}
