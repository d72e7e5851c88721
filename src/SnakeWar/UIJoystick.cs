using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SnakeWar
{
    // Floating stick: the press point is the centre, the drag gives the direction. While held,
    // onExecuted gets it each frame; after letting go it is not called, so the snake keeps its heading.
    public class UIJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public RectTransform thumb;
        public float radius = 100f;
        public Action<Vector2> onExecuted;
        private Vector2 origin;

        public Vector2 Direction { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            origin = eventData.position;
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 offset = eventData.position - origin;
            if (offset.magnitude > radius) offset = offset.normalized * radius;
            Direction = offset.normalized;
            if (thumb != null) thumb.localPosition = offset;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Direction = Vector2.zero;
            if (thumb != null) thumb.localPosition = Vector3.zero;
        }

        private void Update()
        {
            if (Direction != Vector2.zero) onExecuted?.Invoke(Direction);
        }
    }
}
