/*
 * A singleton map that splits the world into a 4×4 grid of SnakeRegion objects keyed "x_y", with
 * each index running from 1 to 4. Init takes the map bounds from the render, clears all entity
 * state and builds the regions. InitMapInfo links each region to its right, bottom and
 * bottom-right neighbours. Entities are placed in regions by turning their position into 0-based
 * grid indexes through RenderMap.Ins.GetRegionKey and adding one to each. GetCoverRegion collects
 * the keys a rectangle spans, for callers that query nearby regions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SnakeWar
{
    public class SnakeMap
    {
        public static readonly SnakeMap Ins = new SnakeMap();

        public readonly Dictionary<string, List<int>> foods = new Dictionary<string, List<int>>();

        public readonly Dictionary<string, List<int>> snakes = new Dictionary<string, List<int>>();

        public readonly Dictionary<int, List<string>> nodes = new Dictionary<int, List<string>>();

        /// <summary>
        /// Food and snake parts by entityId. EntityReset clears both.
        /// </summary>
        public readonly Dictionary<int, SnakeFood> mapFood = new Dictionary<int, SnakeFood>();

        public readonly Dictionary<int, SnakeBody> mapSnake = new Dictionary<int, SnakeBody>();

        public readonly Dictionary<string, SnakeRegion> regions = new Dictionary<string, SnakeRegion>();

        /// <summary>
        /// Sixteen keys in the same "a_b" form that the region methods build by adding one to each
        /// grid index.
        /// </summary>
        public static readonly List<List<string>> RegionName = new List<List<string>>
        {
            new List<string>
            {
                "1_1",
                "1_2",
                "1_3",
                "1_4"
            },
            new List<string>
            {
                "2_1",
                "2_2",
                "2_3",
                "2_4"
            },
            new List<string>
            {
                "3_1",
                "3_2",
                "3_3",
                "3_4"
            },
            new List<string>
            {
                "4_1",
                "4_2",
                "4_3",
                "4_4"
            }
        };

        /// <summary>
        /// Shrink margin for GetCoverRegion. Init recomputes it from the map size.
        /// </summary>
        public static float GridWarn = 250f;

        private RenderMap render;

        /// <summary>
        /// The bounds are symmetric about the origin and set by Init from render.mapSize.
        /// </summary>
        public static float MapLeft = 0.0f;

        public static float MapRight = 0.0f;

        public static float MapTop = 0.0f;

        public static float MapBottom = 0.0f;

        public static float MinMapPosMul = 1f / 10f;
        
        public static Vector2Int MapGrid = new Vector2Int(4, 4);
        
        public static Vector2 MinPointSize = new Vector2(250f, 250f);

        public void Init(RenderMap render)
        {
            // Clears the previous game's entities and regions first. InitMapInfo adds regions with
            // Dictionary.Add, which throws on a duplicate key.
            EntityReset();
            this.render = render;
            MapLeft = render.mapSize.x * -1f;
            MapRight = render.mapSize.x;
            MapTop = render.mapSize.y;
            MapBottom = render.mapSize.y * -1f;
            // Example: a map half-width of 5000 gives 5000 × 0.05 = 250.
            GridWarn = MapRight * GridWarnPerRadius;
            InitMapInfo();
        }

        public void ReInitMap()
        {
            // Only the regions are rebuilt. Unlike Init, the food and snake dictionaries keep
            // their entries.
            foreach (var keyValuePair in regions)
            {
                keyValuePair.Value.Reset();
            }
            regions.Clear();
            InitMapInfo();
        }

        /// <summary>
        /// A duplicate id is logged and ignored, and a missing scene throws. Objects flagged
        /// isUpdateMap are registered in the scene but not placed in a region.
        /// </summary>
        public void AddSnakeFood(SnakeBody obj)
        {
            if (mapSnake.ContainsKey(obj.entityId))
            {
                Debug.LogError($"id相同:{obj.entityId}");
                return;
            }
            if (SnakeGame.Ins == null)
            {
                throw new Exception("xx");
            }

            // The object is registered before the isUpdateMap check, so such objects can still be
            // looked up by id.
            mapSnake.Add(obj.entityId, obj);
            if (obj.isUpdateMap)
            {
                return;
            }
            if (obj.isHead)
            {
                // A head that is not a SnakeHead makes this cast throw. Heads and other parts both
                // go through AddBodyToRegion.
                var character = (SnakeHead)obj;
                AddBodyToRegion(character);
                return;
            }
            AddBodyToRegion(obj);
        }

        public void InitMapInfo()
        {
            foreach (string key in RegionName.SelectMany(v => v))
            {
                var snakeRegion = new SnakeRegion(key);
                regions.Add(key, snakeRegion);
            }
            // Edge cells get empty neighbour keys, which miss in TryGetValue and pass null. The
            // cell at index 3 in both directions has no neighbours at all.
            for (var i = 0; i < 4; i++)
            {
                for (var j = 0; j < 4; j++)
                {
                    var key = RenderMap.Ins.RegionName[j][i];
                    var rightKey = j != 3 ? RenderMap.Ins.RegionName[j + 1][i] : "";
                    var bottomKey = i != 3 ? RenderMap.Ins.RegionName[j][i + 1] : "";
                    var bottomRightKey = j != 3 && i != 3 ? RenderMap.Ins.RegionName[j + 1][i + 1] : "";
                    regions.TryGetValue(rightKey, out var right);
                    regions.TryGetValue(bottomKey, out var bottom);
                    regions.TryGetValue(bottomRightKey, out var bottomRight);
                    // The key comes from RenderMap.Ins.RegionName, so its names must match this
                    // class's RegionName or the indexer throws.
                    regions[key].Init(right, bottom, bottomRight);
                }
            }
        }

        public void AddFoodToRegion(SnakeFood food)
        {
            // Dead food is skipped, so OnTimeout's removal cannot be undone by a late add.
            if (food.isDead)
            {
                return;
            }
            RenderMap.Ins.GetRegionKey(food.position.x, food.position.y, out var regionKeyX, out var regionKeyY);
            // Example: grid indexes 0 and 2 give "1_3". An index outside the grid builds a missing
            // key, and the indexer throws.
            var regionKey = $"{regionKeyX + 1}_{regionKeyY + 1}";
            regions[regionKey].AddFood(food);
        }

        public void AddBodyToRegion(SnakeBody body)
        {
            // Unlike the food path, this passes the entity id to GetRegionKey.
            RenderMap.Ins.GetRegionKey(body.position.x, body.position.y, out var regionKeyX, out var regionKeyY, body.entityId);
            var regionKey = $"{regionKeyX + 1}_{regionKeyY + 1}";
            regions[regionKey].AddBody(body);
        }

        public void RemoveSnakeFromRegion(SnakeEntity node)
        {
            RenderMap.Ins.GetRegionKey(node.position.x, node.position.y, out var regionKeyX, out var regionKeyY);
            var regionKey = $"{regionKeyX + 1}_{regionKeyY + 1}";
            // The key is computed from the current position, so the entity must still be at a spot
            // in the region that holds it.
            regions[regionKey].RemoveEntityFromCurrentRegion(node);
        }

        public void RemoveFoodListFromRegion(List<SnakeFood> list)
        {
            foreach (var food in list)
            {
                RemoveSnakeFromRegion(food);
            }
        }

        public void RefreshBodyRegion(SnakeBody body)
        {
            RenderMap.Ins.GetRegionKey(body.position.x, body.position.y, out var gridX, out var gridY, body.entityId);
            // The body is moved only when its grid cell changes, by removing it and then adding it
            // again.
            if (body.currentRegion.gridX != gridX || body.currentRegion.gridY != gridY)
            {
                RemoveSnakeFromRegion(body);
                AddBodyToRegion(body);
            }
        }

        /// <summary>
        /// Appends to result without clearing it. Region keys for a rectangle around center, where
        /// the y argument is the world y.
        /// </summary>
        public void GetCoverRegion(Vector2 center, List<string> result, float width, float height)
        {
            // The top-left corner: x minus and world y plus half the shrunk size. Example: a width
            // of 1000 with GridWarn 250 clamps to 750, so the offset is 375.
            RenderMap.Ins.GetRegionKey(center.x - Mathf.Clamp(width, 0f, width - GridWarn) / 2f, center.y + Mathf.Clamp(height, 0f, height - GridWarn) / 2f, out var num, out var num2);
            // Each corner index is clamped to 0..RegionCount-1, so a rectangle past the map edge
            // still yields valid keys.
            if (num < 0)
            {
                num = 0;
            }
            if (num >= RenderMap.Ins.RegionCount)
            {
                num = RenderMap.Ins.RegionCount - 1;
            }
            if (num2 < 0)
            {
                num2 = 0;
            }
            if (num2 >= RenderMap.Ins.RegionCount)
            {
                num2 = RenderMap.Ins.RegionCount - 1;
            }
            RenderMap.Ins.GetRegionKey(center.x + Mathf.Clamp(width, 0f, width - GridWarn) / 2f, center.y - Mathf.Clamp(height, 0f, height - GridWarn) / 2f, out var num3, out var num4);
            if (num3 < 0)
            {
                num3 = 0;
            }
            if (num3 >= RenderMap.Ins.RegionCount)
            {
                num3 = RenderMap.Ins.RegionCount - 1;
            }
            if (num4 < 0)
            {
                num4 = 0;
            }
            if (num4 >= RenderMap.Ins.RegionCount)
            {
                num4 = RenderMap.Ins.RegionCount - 1;
            }
            // Adds every index pair between the two corners as 1-based keys, which may repeat keys
            // already in result.
            for (var i = num; i <= num3; i++)
            {
                for (var j = num2; j <= num4; j++)
                {
                    result.Add($"{i + 1}_{j + 1}");
                }
            }
        }

        /// <summary>
        /// Empties the food and snake lists but keeps their keys.
        /// Regions are removed entirely.
        /// </summary>
        public void EntityReset()
        {
            foreach (var keyValuePair in foods)
            {
                keyValuePair.Value.Clear();
            }
            foreach (var keyValuePair in snakes)
            {
                keyValuePair.Value.Clear();
            }
            foreach (var region in regions.Values)
            {
                // Each region is reset before the dictionary drops it.
                region.Reset();
            }
            nodes.Clear();
            mapFood.Clear();
            mapSnake.Clear();
            regions.Clear();
            // Cleared so a new game starts without the corpse-eaten flag.
            isPlayerFoodDieBreathDone = false;
        }

        // GridWarn as a share of the map radius.
        private const float GridWarnPerRadius = 0.05f;

        // Set when a piece of the player's own corpse is eaten.
        public bool isPlayerFoodDieBreathDone;
    }
}
