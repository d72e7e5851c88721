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

        // Breath gained by the last eat (0.5..15 by the food's kind).
        public float DieBreathDelta;

        // The dieObj of this snake's corpse pieces (SnakeObj.BeDefeated drops them with its BuildIndex).
        public int dieObjId => snake == null ? 0 : snake.BuildIndex;

        // Back to the normal speed.
        public void DecreaseSpeed() => snake.ChangeSpeed(1);
    }
}
