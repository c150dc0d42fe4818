/*
 * Provides the MonoBehaviour controllers that connect a cloned widget prefab's child controls to
 * text, values and callbacks. Each controller finds its children by fixed path names under its own
 * transform, so the prefab must contain those children. SetParameters is meant to be called once,
 * right after AddComponent, because every call attaches another listener. The slider controller
 * ties a Slider, an InputField and a BepInEx float ConfigEntry together. A valid typed number is
 * routed through the slider, and the slider's change event writes the config entry and refreshes
 * the text.
 */
using BepInEx.Configuration;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TelneRio.Gui.GUIScriptComponents
{
    public delegate void handlerMethod();
    public delegate void ToggleHandler(Toggle t);
    /// <summary>
    /// Receives the slider's new value and the config entry's description text, in that order.
    /// </summary>
    public delegate void SliderHandlerMethod(float value, string title);

    class ToggleWidgetController : MonoBehaviour
    {
        public void SetParameters(string Text, bool state, ToggleHandler toggleHandler)
        {
            transform.Find("Toggle/Label").GetComponent<Text>().text = Text;
            Toggle tg = transform.Find("Toggle").GetComponent<Toggle>();

            // The state is set before the listener is attached, so the starting value does not
            // call toggleHandler.
            tg.isOn =  state;

            if (toggleHandler != null)
            {
                // The handler is given the Toggle itself and reads the new state from its isOn.
                transform.Find("Toggle").GetComponent<Toggle>().onValueChanged.AddListener(delegate { toggleHandler(tg); });
            }
        }
    }

    class ButtonWidgetController : MonoBehaviour
    {
        public void SetParameters(string Text, handlerMethod HandlerMethod)
        {
            transform.Find("Button/Text").GetComponent<Text>().text = Text;
            // Each click calls HandlerMethod with no arguments; calling SetParameters again would
            // add a second listener and run it twice per click.
            transform.Find("Button").GetComponent<Button>().onClick.AddListener(delegate { HandlerMethod(); });
        }
    }

    class LabelWidgetController : MonoBehaviour
    {
        public void SetParameters(string Text)
        {
            transform.Find("Text").GetComponent<Text>().text = Text;
        }
    }

    class SliderWidgetController : MonoBehaviour
    {
        private string titleText;
        private Text title;
        private Slider slider;
        private InputField textInput;

        private float sliderValue;
        private float sliderMinValue;
        private float sliderMaxValue;
        /// <summary>
        /// Held as the same ConfigEntry object the caller bound, so writes in OnSliderChanged
        /// change that setting directly.
        /// </summary>
        private ConfigEntry<float> bvtConfigItem;
        private string precision = "0.00";

        public void SetParameters(ref ConfigEntry<float> ConfigValue, float MinSliderValue, float MaxSliderValue, SliderHandlerMethod sliderHandlerMethod = null, string Precision = "0.00")
        {
            bvtConfigItem = ConfigValue;
            // For example, a description "Shadow Draw Distance" with default 150 gives the title
            // "Shadow Draw Distance, Default Value: 150".
            titleText = (ConfigValue.Description.Description) + ", Default Value: " + ConfigValue.DefaultValue.ToString();
            sliderMinValue = MinSliderValue;
            sliderMaxValue = MaxSliderValue;
            sliderValue = ConfigValue.Value;
            precision = Precision;
            title = transform.Find("Title").GetComponent<Text>();
            if (title != null)
            {
                title.text = titleText;
            }

            SetValues(sliderMinValue, sliderMaxValue, sliderValue, sliderHandlerMethod);
        }

        private void SetValues(float MinValue, float MaxValue, float Value, SliderHandlerMethod sliderHandlerMethod=null)
        {
            // The text input is looked up before the slider because OnSliderChanged writes to it
            // and can already run while the slider's values are set below.
            textInput = transform.Find("TextInput").GetComponent<InputField>();
            if (textInput != null)
            {
                textInput.onEndEdit.AddListener(delegate { OnTextInputChanged(textInput); });
            }

            slider = transform.Find("Slider").GetComponent<Slider>();
            if (slider != null)
            {
                slider.onValueChanged.AddListener(delegate { OnSliderChanged(slider); });

                if (sliderHandlerMethod != null)
                {
                    // Added after the OnSliderChanged listener, so the config entry already holds
                    // the new value when this handler runs.
                    slider.onValueChanged.AddListener(delegate { sliderHandlerMethod(slider.value, bvtConfigItem.Description.Description); });
                }
                // The listeners are attached by now, so these assignments can raise onValueChanged
                // and write the config entry during setup.
                slider.minValue = MinValue;
                slider.maxValue = MaxValue;
                slider.value = Value;
                // With the default precision "0.00", a value of 8 is shown as "8.00".
                textInput.text = Value.ToString(precision);
            }
        }

        /// <summary>
        /// Text that does not parse as a float is ignored; a valid number goes through the slider,
        /// so it is clamped to the range before being saved. The text box then shows the slider's
        /// value, also when the slider did not change.
        /// </summary>
        private void OnTextInputChanged(InputField textInput)
        {
            float parsedValue;
            if (float.TryParse(textInput.text, out parsedValue))
            {
                slider.value = parsedValue;
            }
            textInput.text = slider.value.ToString(precision);
        }

        private void OnSliderChanged(Slider slider)
        {
            sliderValue = slider.value;
            textInput.text = sliderValue.ToString(precision);
            bvtConfigItem.Value = sliderValue;
        }
    }
}
