/*
 * Covers everything outside a rectangle centred on the world origin with four strips: two tall
 * side strips and two strips above and below. Each strip reaches Depth units beyond the edge. Show
 * switches the whole mask on or off.
 */
using UnityEngine;

namespace SnakeWar
{
    // Darkens the toxin outside the safe zone (half sizes around the map's centre) with four edge sprites.
    public class BattleMask : MonoBehaviour
    {
        public SpriteRenderer left;
        public SpriteRenderer right;
        public SpriteRenderer top;
        public SpriteRenderer bottom;
        private const float Depth = 2000f;

        public void SetZone(float widthHalf, float heightHalf)
        {
            // The side strips run Depth past both the top and the bottom edge, so they also fill
            // the corners. With the top and bottom strips spanning only the inner width, nothing
            // is left uncovered. For example, with half sizes 100 and 50, a one-unit sprite gives
            // a left strip from x -2100 to -100 and from y -2100 to 2100.
            float h = (heightHalf + Depth) * 2f;
            left.transform.position = new Vector3(-widthHalf - Depth / 2f, 0f);
            right.transform.position = new Vector3(widthHalf + Depth / 2f, 0f);
            left.transform.localScale = right.transform.localScale = new Vector3(Depth, h);
            top.transform.position = new Vector3(0f, heightHalf + Depth / 2f);
            bottom.transform.position = new Vector3(0f, -heightHalf - Depth / 2f);
            top.transform.localScale = bottom.transform.localScale = new Vector3(widthHalf * 2f, Depth);
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }
    }
}
