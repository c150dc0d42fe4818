/*
 * Sets up a cloned toggle widget: it gives the child Toggle its starting state and Toggle/Label
 * its caption, and passes later value changes to toggleHandler along with the Toggle itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Badgers_Shading_Overhaul.Gui.GUIScriptComponents
{
    public delegate void ToggleHandler(Toggle t);

    internal class ToggleWidgetController : MonoBehaviour
    {

        public void SetParameters(string Text, bool state, ToggleHandler toggleHandler)
        {


            Text item = transform.Find("Toggle/Label").GetComponent<Text>();
            Toggle tg = transform.Find("Toggle").GetComponent<Toggle>();
            // The state is set before any listener is attached, so this starting value does not
            // reach toggleHandler.
            tg.isOn = state;
            if (toggleHandler != null)
            {

                transform.Find("Toggle").GetComponent<Toggle>().onValueChanged.AddListener(delegate
            {
                toggleHandler(tg);
            });
            }

            item.text = Text;
        }
    }
}
