using UnityEngine;

namespace SnakeWar
{
    /// <summary>
    /// Anything placed on the map (food, snake bodies): an id, a position on the x/y plane and a size.
    /// </summary>
    public class SnakeEntity
    {
        private static int seq;

        public readonly int entityId = ++seq;

        public Vector3 position;

        public bool isDead;

        public bool isStopUpdate;

        public float size = 1f;

        public float eatRadius;

        public float eatRadiusFixValue;

        public long timeFlush;

        public long healthPoint;

        public readonly StrongRef<long> health = new StrongRef<long>();

        public bool healthChanged;

        public bool isNetUpdate;

        public long time => SnakeGame.Now;

        public void InitPosition(Vector3 position)
        {
            this.position = position;
            isStopUpdate = false;
        }

        // Undoes what one use may have changed.
        public void EntityReset()
        {
            size = 1f;
            eatRadiusFixValue = eatRadius;
        }
    }

    public class StrongRef<T>
    {
        public T Value;

        public void Set(T value) => Value = value;
    }
}
