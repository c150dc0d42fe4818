/*
 * Builds and drives the in-game settings window from the prefabs in BVTAssets. The constructor
 * instantiates the canvas, finds its WidgetSpace container and adds drag and dropdown components
 * to the main panel. Callers then fill the dropdown with SetupMainPanel, build panels with
 * CreateUIPanel and register them with AddUIPanel. The dropdown's handler calls SetActiveUIPanel
 * to show one registered panel and hide the rest, and ToggleMenu shows or hides the whole canvas
 * while freeing or recapturing the mouse and player controls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Badgers_Shading_Overhaul.Gui
{
    internal class BVTUI
    {
        private GameObject BVTCanvas;
        private BVTAssets bvtAssets;
        private GameObject widgetSpace = null;
        private GameObject mainCanvas = null;
        private GameObject mainPanel = null;
        private Dictionary<string, UIPanel> UIPanels = new Dictionary<string, UIPanel>();
        private string ActiveUIPanelName;
        public bool showMenu = false;
        public bool UICreated = false;

        public BVTUI(BVTAssets Assets)
        {
            bLog.Log("Attempting to create UI");
            // Without loaded assets nothing is built and UICreated stays false, so Mod.CreateUI
            // skips its panel setup.
            if (Assets.assetsLoaded)
            {
                bvtAssets = Assets;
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
                BVTCanvas = Object.Instantiate(mainCanvas);
                // The path must match the prefab's hierarchy, because Find returns null on a
                // mismatch and .gameObject then throws. Both objects start hidden until ToggleMenu
                // shows the canvas.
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
        /// Needs AddUIComponents to have run, since it uses the DropdownComponent added there.
        /// Items must be populated before the handler is attached, because PopulateItems is what
        /// locates the Dropdown.
        /// </summary>
        public void SetupMainPanel(DropdownHandler dropDownHandler, List<string> Category, string Title)
        {
            mainPanel.GetComponent<DropdownComponent>().PopulateItems(Category);
            mainPanel.GetComponent<DropdownComponent>().ValueChangedHandler(dropDownHandler);
            mainPanel.transform.Find("TitleText").GetComponent<Text>().text = Title;
        }

        public UIPanel CreateUIPanel(string Name)
        {
            if (widgetSpace != null)
            {
                UIPanel NewPanel = new UIPanel(Name, widgetSpace, BVTCanvas, bvtAssets);
                if (NewPanel != null)
                {
                    return NewPanel;
                }
            }
            return null;
        }

        public void AddUIPanel(UIPanel Panel, bool SetActive = false)
        {
            if (SetActive)
            {
                Panel.panel.SetActive(true);
                ActiveUIPanelName = Panel.panel.name;
            }
            // The panel's height is half its totalHeight, so a totalHeight of 400 gives a
            // sizeDelta of (0, 200).
            Panel.panel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, Panel.totalHeight/2f);
            // Dictionary.Add throws if a panel with the same name is already registered.
            UIPanels.Add(Panel.name, Panel);
        }

        public void SetActiveUIPanel(string PanelName)
        {
            // Re-selecting the active panel does nothing. A name that matches no panel hides all
            // of them and leaves ActiveUIPanelName unchanged.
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

        /// <summary>
        /// Opening frees and shows the cursor and, when a local player exists, disables its
        /// controller and the game camera so input goes to the menu. Closing reverses each step,
        /// and without a canvas the call does nothing.
        /// </summary>
        public void ToggleMenu()
        {
            if (BVTCanvas != null)
            {
                if (!showMenu)
                {
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;

                    if (Player.m_localPlayer != null)
                    {
                        Player.m_localPlayer.GetComponent<PlayerController>().enabled = false;
                        GameCamera.instance.enabled = false;
                    }

                    showMenu = true;
                    BVTCanvas.SetActive(true);
                }
                else
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;

                    if (Player.m_localPlayer != null)
                    {
                        Player.m_localPlayer.GetComponent<PlayerController>().enabled = true;
                        GameCamera.instance.enabled = true;
                    }

                    showMenu = false;
                    BVTCanvas.SetActive(false);
                }
            }
        }

        private void AddUIComponents()
        {
            // Find("Panel") looks only among the direct children of the canvas.
            mainPanel = BVTCanvas.GetComponent<RectTransform>().Find("Panel").gameObject;
            if (mainPanel != null)
            {
                mainPanel.AddComponent<MouseDragComponent>();
                mainPanel.AddComponent<DropdownComponent>();
            }
        }
    }
}
