// Stand-in for the game engine (Unity): the UI controls, their events, the drag interfaces and TextMeshPro's
// text type. Controls raise their events when their value changes; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class RawImage : MonoBehaviour
    {
        public Material material { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; private set; } = new UnityEvent();
        internal override Component Clone() { Button c = (Button)base.Clone(); c.onClick = new UnityEvent(); return c; }
    }

    public class Toggle : MonoBehaviour
    {
        private bool on = true;
        public UnityEvent<bool> onValueChanged { get; private set; } = new UnityEvent<bool>();
        public bool isOn
        {
            get => on;
            set { if (value == on) return; on = value; onValueChanged.Invoke(value); }
        }
        internal override Component Clone() { Toggle c = (Toggle)base.Clone(); c.onValueChanged = new UnityEvent<bool>(); return c; }
    }

    /// <summary>
    /// Nothing here raises onEndEdit or reacts to setting text. Unity's field raises onEndEdit when
    /// the user finishes editing and onValueChanged when its text is set.
    /// </summary>
    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
        public UnityEvent<string> onEndEdit { get; private set; } = new UnityEvent<string>();
        internal override Component Clone() { InputField c = (InputField)base.Clone(); c.onEndEdit = new UnityEvent<string>(); return c; }
    }

    /// <summary>Keeps its value within [minValue, maxValue], also when a new bound clamps it.</summary>
    public class Slider : MonoBehaviour
    {
        private float min, max = 1f, current;
        public UnityEvent<float> onValueChanged { get; private set; } = new UnityEvent<float>();
        public float minValue { get => min; set { min = value; Set(current); } }
        public float maxValue { get => max; set { max = value; Set(current); } }
        public float value { get => current; set => Set(value); }

        private void Set(float input)
        {
            input = Mathf.Clamp(input, min, max);
            if (input == current) return;
            current = input;
            onValueChanged.Invoke(input);
        }
        internal override Component Clone() { Slider c = (Slider)base.Clone(); c.onValueChanged = new UnityEvent<float>(); return c; }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text { get; set; }
        }

        private int selected;
        public List<OptionData> options { get; private set; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; private set; } = new UnityEvent<int>();
        public int value
        {
            get => selected;
            // Any integer is stored here. Unity's Dropdown clamps the value to the option indices
            // and ignores it while there are no options.
            set { if (value == selected) return; selected = value; onValueChanged.Invoke(value); }
        }
        public void AddOptions(List<string> names) => options.AddRange(names.Select(n => new OptionData { text = n }));
        internal override Component Clone()
        {
            Dropdown c = (Dropdown)base.Clone();
            c.options = new List<OptionData>(options);
            c.onValueChanged = new UnityEvent<int>();
            return c;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour { }
}
