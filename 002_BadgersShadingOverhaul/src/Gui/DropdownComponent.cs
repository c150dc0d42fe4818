/*
 * Attaches to the settings panel, fills its CatSelector dropdown and forwards value changes to a
 * DropdownHandler that receives the Dropdown itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Badgers_Shading_Overhaul.Gui
{
    internal class DropdownComponent : MonoBehaviour
    {
        private Dropdown dropDown;

        public void PopulateItems(List<string> Items)
        {
            dropDown = gameObject.GetComponent<RectTransform>().Find("CatSelector").GetComponent<Dropdown>();
            // AddOptions appends, so a second call repeats the items.
            dropDown.AddOptions(Items);
        }

        public void ValueChangedHandler(DropdownHandler dropDownHandler)
        {
            dropDown.onValueChanged.AddListener(delegate
            {
                dropDownHandler(dropDown);
            });
        }
    }
}
