/*
 * Builds one page of settings widgets inside a canvas's scroll view. The constructor clones a
 * panel template under the canvas's Panel/ScrollView/Viewport/Content. Each Add method clones the
 * "Widget" child of a template from BVTAssets into that panel, attaches the matching controller
 * and passes it its parameters. Widgets are stacked using a running offset that all Add methods
 * share, so the order of the calls sets the layout. Each Add method returns false when the
 * template is null, and toggles added here are kept so that ClearToggles can switch them all off.
 */
using Badgers_Shading_Overhaul.Gui.GUIScriptComponents;
using BepInEx.Configuration;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Badgers_Shading_Overhaul.Gui
{
    public delegate void DropdownHandler(Dropdown dd);

    public enum WidgetType
    {
        Slider,
        Button
    }

    internal class UIPanel
    {
        private BVTAssets bvtAssets;
        public string name;

        /// <summary>
        /// Clone of the source panel; every widget is parented to it.
        /// </summary>
        public GameObject panel = null;
        /// <summary>
        /// Height of the most recently added widget's RectTransform, read right after it is cloned.
        /// </summary>
        private float lastWidgetHeight;

        private float widgetPanelOffset; //controls the spacing between widgets so they don't overlap
        private float widgetPanelSpacing = 80; //Counts pixels to skip
        /// <summary>
        /// Sum of height plus spacing over the slider widgets added by AddSliderWidget.
        /// </summary>
        public float totalHeight = 0;

        /// <summary>
        /// Toggle components of the widgets added by AddToggleWidget, in the order they were added;
        /// ClearToggles walks this list.
        /// </summary>
        private List<Toggle> Toggles = new List<Toggle>();

        public UIPanel(string Name, GameObject SourcePanel, GameObject MainCanvas, BVTAssets Assets)

        {
            // Find is relative to the main canvas's RectTransform, so the canvas must have this
            // child path; the clone becomes a child of Content.
            panel = GameObject.Instantiate(SourcePanel, MainCanvas.GetComponent<RectTransform>().Find("Panel/ScrollView/Viewport/Content").transform);
            name = Name;

            bvtAssets = Assets;
        }

        /// <summary>
        /// The ref only passes the entry on to SliderWidgetController.SetParameters. MinValue and
        /// MaxValue become the slider's range.
        /// </summary>
        public bool AddSliderWidget(ref ConfigEntry<float> bvtConfigValue, float MinValue, float MaxValue, SliderHandlerMethod sliderHandlerMethod = null, string precision = "0.00")
        {
            GameObject sliderSource = bvtAssets.GetSliderWidget();

            if (sliderSource != null)
            {

                // Only the template's child named Widget is cloned, not the template itself.
                GameObject widgetToInstantiate = GameObject.Instantiate(sliderSource.GetComponent<RectTransform>().Find("Widget").gameObject, panel.transform);
                if (widgetToInstantiate != null)
                {
                    lastWidgetHeight = widgetToInstantiate.GetComponent<RectTransform>().rect.height;
                    widgetToInstantiate.AddComponent<SliderWidgetController>();
                    // The first widget sits at offset 0. Each later one sits higher by the last
                    // widget's height plus widgetPanelSpacing, e.g. 40 + 80 = 120.
                    widgetToInstantiate.transform.localPosition = new Vector3(0, widgetPanelOffset, 0);
                    widgetPanelOffset += lastWidgetHeight + widgetPanelSpacing; //offset based on the widget height so they don't overlap
                    // totalHeight grows by the same amount the offset did.
                    totalHeight += lastWidgetHeight + widgetPanelSpacing;
                    // The controller is fetched back from the clone and set up only after the
                    // widget has been positioned.
                    SliderWidgetController sc = widgetToInstantiate.GetComponent<SliderWidgetController>();

                    if (sc != null)
                    {
                        bLog.Log("Widget Controller added");
                        sc.SetParameters(ref bvtConfigValue, MinValue, MaxValue, sliderHandlerMethod, precision); //set up text/slider values
                    }

                    // Returns true once the clone exists, whether or not the controller was found.
                    return true;
                }
            }

            // Reached when BVTAssets returns no slider template.
            return false;

        }

        /// <summary>
        /// Clones and stacks a button widget the same way AddSliderWidget does; HandlerMethod runs
        /// on each click of the cloned Button.
        /// </summary>
        public bool AddButtonWidget(string Text, handlerMethod HandlerMethod)
        {
            GameObject buttonSource = bvtAssets.GetButtonWidget();

            if (buttonSource != null)
            {

                GameObject widgetToInstantiate = GameObject.Instantiate(buttonSource.GetComponent<RectTransform>().Find("Widget").gameObject, panel.transform);
                if (widgetToInstantiate != null)
                {
                    widgetToInstantiate.AddComponent<ButtonWidgetController>();
                    lastWidgetHeight = widgetToInstantiate.GetComponent<RectTransform>().rect.height;
                    widgetToInstantiate.transform.localPosition = new Vector3(0, widgetPanelOffset, 0);
                    widgetPanelOffset += lastWidgetHeight + widgetPanelSpacing; //offset based on the widget height so they don't overlap

                    ButtonWidgetController bc = widgetToInstantiate.GetComponent<ButtonWidgetController>();


                    if (bc != null)
                    {
                        bLog.Log("Widget controller addded");
                        bc.SetParameters(Text, HandlerMethod);
                    }

                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Stacks a text-only widget whose label shows Text.
        /// </summary>
        public bool AddLabelWidget(string Text)
        {
            GameObject labelSource = bvtAssets.GetLabelWidget();

            if (labelSource != null)
            {

                GameObject widgetToInstantiate = GameObject.Instantiate(labelSource.GetComponent<RectTransform>().Find("Widget").gameObject, panel.transform);
                if (widgetToInstantiate != null)
                {
                    widgetToInstantiate.AddComponent<LabelWidgetController>();
                    bLog.Log("Added label widget to UI");
                    lastWidgetHeight = widgetToInstantiate.GetComponent<RectTransform>().rect.height;
                    widgetToInstantiate.transform.localPosition = new Vector3(0, widgetPanelOffset, 0);
                    widgetPanelOffset += lastWidgetHeight + widgetPanelSpacing; //offset based on the widget height so they don't overlap

                    LabelWidgetController lc = widgetToInstantiate.GetComponent<LabelWidgetController>();


                    if (lc != null)
                    {
                        lc.SetParameters(Text);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// state is the toggle's starting value. toggleHandler may be null, in which case no
        /// listener is added.
        /// </summary>
        public bool AddToggleWidget(string Text, bool state, ToggleHandler toggleHandler)
        {
            GameObject toggleSource = bvtAssets.GetToggleWidget();

            if (toggleSource != null)
            {

                GameObject widgetToInstantiate = GameObject.Instantiate(toggleSource.GetComponent<RectTransform>().Find("Widget").gameObject, panel.transform);
                if (widgetToInstantiate != null)
                {
                    widgetToInstantiate.AddComponent<ToggleWidgetController>();
                    // Fetched before SetParameters runs, so the list holds the same Toggle that
                    // the controller configures.
                    Toggles.Add(widgetToInstantiate.transform.Find("Toggle").GetComponent<Toggle>());
                    bLog.Log("Added toggle widget to UI");
                    lastWidgetHeight = widgetToInstantiate.GetComponent<RectTransform>().rect.height;
                    widgetToInstantiate.transform.localPosition = new Vector3(0, widgetPanelOffset, 0);
                    widgetPanelOffset += lastWidgetHeight + widgetPanelSpacing; //offset based on the widget height so they don't overlap

                    ToggleWidgetController tc = widgetToInstantiate.GetComponent<ToggleWidgetController>();


                    if (tc != null)
                    {
                        tc.SetParameters(Text, state, toggleHandler);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unity's Toggle.isOn setter raises onValueChanged only when the value changes, so
        /// handlers run only for toggles that were on.
        /// </summary>
        public void ClearToggles()
        {
            foreach (Toggle t in Toggles)
            {
                t.isOn = false;
            }
        }

    }
}
