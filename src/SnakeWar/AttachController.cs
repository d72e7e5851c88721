using DG.Tweening;
using UnityEngine;

namespace SnakeWar
{
    /// <summary>
    /// Eat effects: the clouts that fly from an eaten food to the eater's head, and the rampage state
    /// that eaten food reads (off until set).
    /// </summary>
    public class AttachController
    {
        public static readonly AttachController Instance = new AttachController();

        private const float CloutFlyTime = 0.3f;

        public bool isMax;

        public bool isRampage;

        public bool isPlayerRampage;

        public float playerRampageAddBuff = 1f;

        public void PushAiRampage(int num)
        {
        }

        public void InitItemClout(SnakeFood food, Transform target, bool isCharacter)
        {
            MonoPools pools = MonoPools.pools;
            GameObject go = pools.spawnClout.SpawnX(pools.transform);
            go.transform.position = food.position;
            go.transform.DOMove(target.position, CloutFlyTime).OnComplete(() => pools.spawnClout.Enqueue(go));
        }
    }

    public enum ClassicEvent
    {
        Classic_RampageShow,
    }

    public static class EventDispatcher
    {
        public static void TriggerEvent<T>(ClassicEvent e, T arg)
        {
        }
    }
}
