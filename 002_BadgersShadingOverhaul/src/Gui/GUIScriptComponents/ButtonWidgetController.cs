/*
 * Binds a cloned button widget to a caption and a callback: SetParameters writes the child
 * Button/Text label and adds HandlerMethod as a listener on the Button's onClick event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Badgers_Shading_Overhaul.Gui.GUIScriptComponents
{
    public delegate void handlerMethod();


    internal class ButtonWidgetController : MonoBehaviour
    {
        public void SetParameters(string Text, handlerMethod HandlerMethod)
        {



            Text textItem = transform.Find("Button/Text").GetComponent<Text>();
            Button buttonItem = transform.Find("Button").GetComponent<Button>();
            textItem.text = Text;

            buttonItem.onClick.AddListener(delegate
            {
                HandlerMethod();
            });
        }
    }
}
