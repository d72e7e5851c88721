using UnityEngine;

namespace SnakeWar
{
    /// <summary>
    /// A head is a body segment that also carries a breath delta and a colour.
    /// </summary>
    public class SnakeHead : SnakeBody
    {
        public float moveBreathDelta;

        public Color color;
    }
}
