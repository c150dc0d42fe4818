/*
 * Sets the text of the child named Text in a cloned label widget to the given string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Badgers_Shading_Overhaul.Gui.GUIScriptComponents
{
    internal class LabelWidgetController : MonoBehaviour
    {
        public void SetParameters(string Text)
        {



            Text item = transform.Find("Text").GetComponent<Text>();


            item.text = Text;
        }
    }
}
