/*
 * Ties a cloned slider widget to a BepInEx float config entry and keeps the Slider, its InputField
 * and the entry in step. SetParameters stores the entry and the range and fills the Title text. It
 * then calls SetValues, which finds the child controls, attaches listeners and sets the starting
 * value. Moving the slider runs OnSliderChanged, which writes the formatted value to the text box
 * and to the config, and then runs the optional handler. Ending a text edit runs
 * OnTextInputChanged, which pushes a parsed number into the slider and so down the same path.
 */
using BepInEx.Configuration;
using UnityEngine;
using UnityEngine.UI;

namespace Badgers_Shading_Overhaul.Gui.GUIScriptComponents
{
    public delegate void SliderHandlerMethod(float value, string title);

    internal class SliderWidgetController : MonoBehaviour
    {

        private string titleText;
        /// <summary>
        /// Numeric format string for ToString. With "0.00", 0.5 is shown as "0.50", using the
        /// current culture's decimal mark.
        /// </summary>
        private string precision = "0.00";

        private Text title;
        private Slider slider;
        private InputField textInput;

        private float sliderValue;
        private float sliderMinValue;
        private float sliderMaxValue;

        /// <summary>
        /// OnSliderChanged writes each new value into this entry, and its description is passed to
        /// the handler as the title.
        /// </summary>
        private ConfigEntry<float> bvtConfigItem;

        public void SetParameters(ref ConfigEntry<float> ConfigValue, float MinSliderValue, float MaxSliderValue, SliderHandlerMethod sliderHandlerMethod = null, string Precision = "0.00")
        {
            bvtConfigItem = ConfigValue;
            // Example: the description "Bloom" with default 1 gives the title "Bloom, Default
            // Value: 1".
            titleText = ConfigValue.Description.Description + ", Default Value: " + ConfigValue.DefaultValue.ToString();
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

        private void SetValues(float MinValue, float MaxValue, float Value, SliderHandlerMethod sliderHandlerMethod = null)
        {

            textInput = transform.Find("TextInput").GetComponent<InputField>();
            if (textInput != null)
            {
                textInput.onEndEdit.AddListener(delegate
                {
                    OnTextInputChanged(textInput);
                }
                );
            }


            slider = transform.Find("Slider").GetComponent<Slider>();
            if (slider != null)
            {
                slider.onValueChanged.AddListener(delegate
                {
                    OnSliderChanged(slider);
                }
                );
                if (sliderHandlerMethod != null)
                {
                    // This listener is added after the OnSliderChanged listener, so the handler
                    // runs after the config has been written. It receives the slider's value and
                    // the entry's description.
                    slider.onValueChanged.AddListener(delegate
                    {
                        sliderHandlerMethod(slider.value, bvtConfigItem.Description.Description);
                    });

                }

                // The range is set before the value, so Value is clamped to MinValue..MaxValue and
                // not to the prefab's range.
                slider.minValue = MinValue;
                slider.maxValue = MaxValue;
                // The listeners are already attached, so a change here writes the config and calls
                // sliderHandlerMethod.
                slider.value = Value;

                textInput.text = Value.ToString(precision);
            }

        }
        private void OnTextInputChanged(InputField textInput)
        {
            // float.TryParse follows the current culture; text that is not a number is ignored.
            // Out-of-range numbers are clamped by the slider, and the text then shows the slider's
            // value, also when the slider did not change.
            if (float.TryParse(textInput.text, out float parsedValue))
                slider.value = parsedValue;
            textInput.text = slider.value.ToString(precision);
        }
        private void OnSliderChanged(Slider slider)
        {

            // sliderValue mirrors the slider's most recent value.
            sliderValue = slider.value;
            textInput.text = sliderValue.ToString(precision);
            bvtConfigItem.Value = sliderValue;
        }
    }

}
