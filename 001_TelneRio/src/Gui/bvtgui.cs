/*
 * Builds and drives an in-game settings window from prefabs held by a BVTAssets instance. BVTUI
 * clones the canvas and keeps its hidden WidgetSpace object as a template, which UIPanel clones
 * once per named panel and fills with slider, button, label and toggle widgets at growing vertical
 * offsets. Panels are registered by name with AddUIPanel; SetActiveUIPanel shows one and hides the
 * rest. ToggleMenu shows or hides the whole canvas while freeing the cursor and pausing camera and
 * player control. SetupMainPanel fills the category dropdown and routes its changes to a caller's
 * handler, and MouseDragComponent lets the main panel be dragged.
 */
using System.Collections.Generic;
using TelneRio.Gui.GUIScriptComponents;
using BepInEx;
using BepInEx.Configuration;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TelneRio.Gui
{
    class BVTUI
    {



        //Assets
        private GameObject BVTCanvas;

        /// <summary>
        /// Set only when the assets report loaded; CreateUI and every UIPanel read their prefabs
        /// from it.
        /// </summary>
        private BVTAssets bvtAssets;

        /// <summary>
        /// Name of the panel currently shown, used by SetActiveUIPanel to skip a switch to the same
        /// panel.
        /// </summary>
        private string ActiveUIPanelName;
        /// <summary>
        /// Hidden template that UIPanel clones for each panel; it stays inactive, so every clone
        /// starts inactive until AddUIPanel or SetActiveUIPanel enables it.
        /// </summary>
        private GameObject widgetSpace = null;

        private GameObject mainCanvas = null;
        private GameObject mainPanel = null;

        private Dictionary<string, UIPanel> UIPanels = new Dictionary<string, UIPanel>();

        /// <summary>
        /// Tracks whether the canvas is shown; ToggleMenu flips it on each call.
        /// </summary>
        public bool showMenu = false;
        public bool UICreated = false;

        public BVTUI(BVTAssets Assets)
        {
            bLog.Log("Attempting to create UI");
            if (Assets.assetsLoaded)
            {
                bvtAssets = Assets;
                // AddUIComponents needs the cloned canvas, so it runs only when CreateUI found a
                // canvas prefab.
                if (CreateUI())
                {
                    AddUIComponents();
                }
                bLog.Log("UI created");
                UICreated = true;
            }
            else
            {
                bLog.Log("Unable to create UI due to missing assets");
            }
        }

        private bool CreateUI()
        {
            mainCanvas = bvtAssets.GetCanvas();
            if (mainCanvas != null)
            {
                BVTCanvas = UnityEngine.Object.Instantiate(mainCanvas);
                // The canvas prefab must contain this exact path, otherwise Find returns null and
                // reading gameObject throws.
                widgetSpace = BVTCanvas.GetComponent<RectTransform>().Find("Panel/ScrollView/Viewport/Content/WidgetSpace").gameObject;
                widgetSpace.SetActive(false);
                BVTCanvas.SetActive(false);
                return true;
            }
            else
            {
                BVTCanvas = null;
                return false;
            }
        }

        /// <summary>
        /// Call only after construction succeeded, since mainPanel is set in AddUIComponents.
        /// PopulateItems must come first because it looks up the dropdown that ValueChangedHandler
        /// attaches to.
        /// </summary>
        public void SetupMainPanel(DropdownHandler dropDownHandler, List<string> Category)
        {
            mainPanel.GetComponent<DropdownComponent>().PopulateItems(Category);
            mainPanel.GetComponent<DropdownComponent>().ValueChangedHandler(dropDownHandler);
        }

        /// <summary>
        /// Returns null when no canvas was created, so callers must check the result before passing
        /// it to AddUIPanel.
        /// </summary>
        public UIPanel CreateUIPanel(string Name)
        {
            if (widgetSpace != null)
            {
                UIPanel uIPanel = new UIPanel(Name, widgetSpace, BVTCanvas, bvtAssets);

                if (uIPanel != null)
                {
                    return uIPanel;
                }
            }
            return null;
        }

        public void AddUIPanel(UIPanel Panel, bool SetActive = false)
        {
            // Only a panel passed with SetActive true is shown here; others keep the inactive
            // state copied from the template.
            if (SetActive)
            {
                Panel.panel.SetActive(true);
                ActiveUIPanelName = Panel.panel.name;
            }
            // Height is half the summed slider steps (height plus spacing); for example two
            // sliders at 40 high each add 120, giving 240 and a height of 120.
            Panel.panel.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, Panel.totalHeight / 2);
            // Panel names are the keys, so adding a second panel with the same name throws
            // ArgumentException.
            UIPanels.Add(Panel.name, Panel);
        }

        public void SetActiveUIPanel(string PanelName)
        {
            // Asking for the panel already active does nothing; an unknown name hides every panel
            // and leaves ActiveUIPanelName as it was.
            if (PanelName != ActiveUIPanelName)
            {
                foreach (UIPanel panel in UIPanels.Values)
                {
                    if (PanelName == panel.name)
                    {
                        panel.panel.SetActive(true);
                        ActiveUIPanelName = PanelName;
                    }
                    else
                    {
                        panel.panel.SetActive(false);
                    }
                }
            }
        }

        public void ToggleMenu()
        {
            // Does nothing if no canvas was created. Opening unlocks and shows the cursor and
            // disables the game camera and the local player's controller so input reaches the
            // menu; closing reverses each of these steps.
            if (BVTCanvas != null)
            {
                if (!showMenu)
                {
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                    GameCamera.instance.enabled = false;
                    Player.m_localPlayer.GetComponent<PlayerController>().enabled = false;

                    showMenu = true;

                    BVTCanvas.SetActive(true);
                }
                else
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;
                    GameCamera.instance.enabled = true;
                    Player.m_localPlayer.GetComponent<PlayerController>().enabled = true;

                    showMenu = false;

                    BVTCanvas.SetActive(false);
                }
            }
        }

        private void AddUIComponents()
        {
            // Both components go on the canvas's Panel object: dragging moves the whole window,
            // and DropdownComponent later finds its CatSelector child there.
            mainPanel = BVTCanvas.GetComponent<RectTransform>().Find("Panel").gameObject;
            if (mainPanel != null)
            {
                mainPanel.AddComponent<MouseDragComponent>();
                mainPanel.AddComponent<DropdownComponent>();
            }
        }
    }

    public delegate void DropdownHandler(Dropdown dd);

    internal class DropdownComponent : MonoBehaviour
    {
        private Dropdown dropDown = null;

        /// <summary>
        /// Must run before ValueChangedHandler, which uses the dropdown found here; AddOptions
        /// appends, so a second call lists the items twice.
        /// </summary>
        public void PopulateItems(List<string> Items)
        {
            dropDown = GetComponent<RectTransform>().Find("CatSelector").GetComponent<Dropdown>();
            dropDown.AddOptions(Items);
        }

        public void ValueChangedHandler(DropdownHandler dropDownHandler)
        {
            // The handler is given the Dropdown itself, from which it can read the selected index.
            dropDown.onValueChanged.AddListener(delegate { dropDownHandler(dropDown); });
        }
    }

    public enum WidgetType
    {
        Slider,
        Button
    }

    class UIPanel
    {
        public string name;

        public GameObject panel = null;

        /// <summary>
        /// Vertical gap added after every widget, in the panel's local units.
        /// </summary>
        private float widgetPanelSpacing = 80f;
        /// <summary>
        /// Grows only in AddSliderWidget; AddUIPanel halves it to size the panel.
        /// </summary>
        public float totalHeight = 0f;

        private BVTAssets bvtAssets;

        private float lastWidgetHeight;
        /// <summary>
        /// Local y position for the next widget, starting at 0 and growing by each widget's height
        /// plus the spacing.
        /// </summary>
        private float widgetPanelOffset;

        public UIPanel(string Name, GameObject SourcePanel, GameObject MainCanvas, BVTAssets Assets)
        {
            // The clone is parented under the scroll view's Content, so panels scroll with it.
            panel = UnityEngine.Object.Instantiate(SourcePanel, MainCanvas.GetComponent<RectTransform>().Find("Panel/ScrollView/Viewport/Content").transform);
            name = Name;
            bvtAssets = Assets;
        }

        /// <summary>
        /// Each widget is placed at the offset left by the previous one; the offset grows by each
        /// widget's height plus the spacing, so no two widgets land at the same height.
        /// </summary>
        public bool AddSliderWidget(ref ConfigEntry<float> bvtConfigValue, float MinValue, float MaxValue, SliderHandlerMethod sliderHandlerMethod = null, string precision = "0.00")
        {
            GameObject sourceWidget = bvtAssets.GetSliderWidget();
            if (sourceWidget != null)
            {
                // Only the prefab's child named Widget is cloned, placed directly under this
                // panel.
                GameObject myWidget = UnityEngine.Object.Instantiate(sourceWidget.GetComponent<RectTransform>().Find("Widget").gameObject, panel.transform);
                if (myWidget != null)
                {
                    lastWidgetHeight = myWidget.GetComponent<RectTransform>().rect.height;
                    myWidget.AddComponent<SliderWidgetController>();
                    myWidget.transform.localPosition = new Vector3(0f, widgetPanelOffset, 0f);
                    widgetPanelOffset += lastWidgetHeight + widgetPanelSpacing;
                    // Only slider widgets add to totalHeight; buttons, labels and toggles advance
                    // widgetPanelOffset alone.
                    totalHeight += lastWidgetHeight + widgetPanelSpacing;

                    SliderWidgetController widgetController = myWidget.GetComponent<SliderWidgetController>();
                    if (widgetController != null)
                    {
                        bLog.Log("Widget Controller added");
                        widgetController.SetParameters(ref bvtConfigValue, MinValue, MaxValue, sliderHandlerMethod, precision);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false when the button prefab is missing; then nothing is added and the offset
        /// does not move.
        /// </summary>
        public bool AddButtonWidget(string Text, handlerMethod HandlerMethod)
        {
            GameObject sourceWidget = bvtAssets.GetButtonWidget();
            if (sourceWidget != null)
            {
                GameObject myWidget = UnityEngine.Object.Instantiate(sourceWidget.GetComponent<RectTransform>().Find("Widget").gameObject, panel.transform);
                if (myWidget != null)
                {
                    myWidget.AddComponent<ButtonWidgetController>();
                    lastWidgetHeight = myWidget.GetComponent<RectTransform>().rect.height;
                    myWidget.transform.localPosition = new Vector3(0f, widgetPanelOffset, 0f);
                    widgetPanelOffset += lastWidgetHeight + widgetPanelSpacing;

                    ButtonWidgetController widgetController = myWidget.GetComponent<ButtonWidgetController>();

                    if (widgetController != null)
                    {
                        bLog.Log("Widget controller addded");
                        widgetController.SetParameters(Text, HandlerMethod);
                    }
                    return true;
                }
            }
            return false;
        }

        public bool AddLabelWidget(string Text)
        {
            GameObject sourceWidget = bvtAssets.GetLabelWidget();
            if (sourceWidget != null)
            {
                GameObject myWidget = UnityEngine.Object.Instantiate(sourceWidget.GetComponent<RectTransform>().Find("Widget").gameObject, panel.transform);
                if (myWidget != null)
                {
                    myWidget.AddComponent<LabelWidgetController>();
                    bLog.Log("Added label widget to UI");
                    lastWidgetHeight = myWidget.GetComponent<RectTransform>().rect.height;
                    myWidget.transform.localPosition = new Vector3(0f, widgetPanelOffset, 0f);
                    widgetPanelOffset += lastWidgetHeight + widgetPanelSpacing;

                    LabelWidgetController widgetController = myWidget.GetComponent<LabelWidgetController>();

                    if (widgetController != null)
                    {
                        widgetController.SetParameters(Text);
                    }

                    return true;
                }
            }

            return false;
        }

        public bool AddToggleWidget(string Text, bool state, GUIScriptComponents.ToggleHandler toggleHandler)
        {
            GameObject sourceWidget = bvtAssets.GetToggleWidget();
            if (sourceWidget != null)
            {
                GameObject myWidget = UnityEngine.Object.Instantiate(sourceWidget.GetComponent<RectTransform>().Find("Widget").gameObject, panel.transform);
                if (myWidget != null)
                {
                    myWidget.AddComponent<ToggleWidgetController>();
                    bLog.Log("Added toggle widget to UI");
                    lastWidgetHeight = myWidget.GetComponent<RectTransform>().rect.height;
                    myWidget.transform.localPosition = new Vector3(0f, widgetPanelOffset, 0f);
                    widgetPanelOffset += lastWidgetHeight + widgetPanelSpacing;

                    ToggleWidgetController widgetController = myWidget.GetComponent<ToggleWidgetController>();

                    if (widgetController != null)
                    {
                        // state becomes the toggle's starting value; with a null toggleHandler the
                        // toggle gets no callback.
                        widgetController.SetParameters(Text, state, toggleHandler);
                    }

                    return true;
                }
            }

            return false;
        }
    }
}

namespace TelneRio
{
    /// <summary>
    /// Moves the RectTransform it is attached to by following pointer drag events on that object.
    /// </summary>
    internal class MouseDragComponent : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        private Vector2 dragStartPosition = new Vector2();
        private Vector2 menuPos = new Vector2();
        private Vector2 pointerOffset = new Vector2();

        public void OnBeginDrag(PointerEventData eventData)
        {
            menuPos = GetComponent<RectTransform>().position;
            dragStartPosition = eventData.position;
            // The grab point relative to the panel. For example, with the panel at (100,100) and
            // the pointer at (130,110) the offset is (30,10); releasing at (230,210) places the
            // panel at (200,200).
            pointerOffset = this.dragStartPosition - this.menuPos;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 position = eventData.position;
            // The per-frame pointer movement is added to menuPos, so the panel follows the pointer
            // at the grab offset.
            Vector2 mDelta = position - dragStartPosition;
            menuPos += mDelta;

            GetComponent<RectTransform>().position = this.menuPos;

            // Storing the latest pointer position makes the next delta cover only the movement
            // since this event.
            this.dragStartPosition = position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            GetComponent<RectTransform>().position = (eventData.position - this.pointerOffset);
        }
    }
}
