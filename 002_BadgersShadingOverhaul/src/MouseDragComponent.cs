/*
 * Lets the user drag the settings panel. The drag start records the panel's position and the
 * pointer's offset from it, and each drag event moves the panel by the pointer's change. The drag
 * end places the panel at the pointer minus that offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Badgers_Shading_Overhaul
{
    internal class MouseDragComponent : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        private Vector2 dragStartPosition;
        private Vector2 menuPos;
        private Vector2 pointerOffset;

        public void OnBeginDrag(PointerEventData eventData)
        {
            menuPos = gameObject.GetComponent<RectTransform>().position;
            dragStartPosition = eventData.position;
            pointerOffset = dragStartPosition - menuPos;
        }
        public void OnDrag(PointerEventData eventData)
        {
            Vector2 dragEndPosition = eventData.position;
            Vector2 dragChange = dragEndPosition - dragStartPosition;
            menuPos = menuPos + dragChange;
            // The panel follows the pointer, keeping the grab point under it.
            gameObject.GetComponent<RectTransform>().position = menuPos;
            dragStartPosition = dragEndPosition;
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            // A panel at (500, 300) grabbed at (520, 310) has an offset of (20, 10); releasing at
            // (700, 400) puts it at (680, 390).
            gameObject.GetComponent<RectTransform>().position = eventData.position - pointerOffset;
        }
    }
}
