using System.Collections.Generic;
using UnityEngine;

namespace SnakeWar
{
    /// <summary>
    /// One segment of a snake (the head is a SnakeHead). The owner sets snake and render; a pooled
    /// body gives its render back and leaves its region.
    /// </summary>
    public class SnakeBody : SnakeEntity, IObjPool
    {
        public SnakeObj snake;

        public RenderBody render;

        public SnakeRegion currentRegion;

        public bool isUpdateMap;

        public bool hasSkin;

        public bool isHead => this is SnakeHead;

        public Transform transform => render.transform;

        // What the body drops when its snake dies.
        public FoodId fid;

        public FoodType type = FoodType.DieBody;

        public float speed, speedLimit, beattracterDelta;

        public int beattracterId;

        public bool isMove;

        public List<Vector3> moveNodes;

        public void OnSpawn()
        {
        }

        public void OnDeSpawn()
        {
            if (render != null)
            {
                (isHead ? MonoPools.pools.spawnHead : MonoPools.pools.spawnBody).Enqueue(render);
                render = null;
            }
            currentRegion?.snakes.Remove(this);
            currentRegion = null;
            SnakeMap.Ins.mapSnake.Remove(entityId);
        }
    }
}
