/*
 * After the other updates of each frame, centres the camera on the target's head and keeps the
 * camera's own z. View works out the visible world rectangle, assuming an orthographic camera.
 */
using UnityEngine;

namespace SnakeWar
{
    // Follows the target snake's head; View is the world rect the camera sees.
    public class SnakeCamera : MonoBehaviour
    {
        public SnakeObj target;
        private Camera cam;

        public Rect View
        {
            get
            {
                // The Camera component is looked up on the first use of View.
                if (cam == null) cam = GetComponent<Camera>();
                // For example, size 10 and aspect 1.5 at position (5, 5) give a 30 by 20 rect
                // whose corner is at (-10, -5).
                float h = cam.orthographicSize * 2f;
                float w = h * cam.aspect;
                Vector3 p = transform.position;
                return new Rect(p.x - w / 2f, p.y - h / 2f, w, h);
            }
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the head has already moved this frame.
        /// </summary>
        private void LateUpdate()
        {
            if (target == null) return;
            Vector3 h = target.head.position;
            transform.position = new Vector3(h.x, h.y, transform.position.z);
        }
    }
}
