/*
 * Holds the arena's background and four edge sprites, and turns world points into region grid
 * cells using SnakeMap's bounds and grid size.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace SnakeWar
{
	public class RenderMap : MonoBehaviour
	{
		public void Init(float radius)
		{
			this.mapSize = new Vector2(radius, radius);
			radius += 5f;
			// For radius 100, mapSize is (100, 100), the padded radius is 105 and num is (-105 -
			// 5) * 2 = -220. The edges then sit at ±105 and are scaled to (8, -224.2).
			float num = (-radius - 5f) * 2f;
			this.bg.transform.localScale = new Vector3(num, num);
			this.left.transform.position = new Vector3(-radius, 0f);
			this.right.transform.position = new Vector3(radius, 0f);
			this.top.transform.position = new Vector3(0f, -radius);
			this.bottom.transform.position = new Vector3(0f, radius);
			this.left.transform.localScale = new Vector3(8f, num - 4.2f);
			this.right.transform.localScale = new Vector3(8f, num - 4.2f);
			this.top.transform.localScale = new Vector3(8f, num - 4.2f);
			this.bottom.transform.localScale = new Vector3(8f, num - 4.2f);
		}

		public SpriteRenderer bg;

		public SpriteRenderer left;

		public SpriteRenderer right;

		public SpriteRenderer top;

		public SpriteRenderer bottom;

		public static RenderMap Ins => SnakeAct.Ins.map;

		// Half the map's width and height, before the edges' padding.
		public Vector2 mapSize;

		public List<List<string>> RegionName => SnakeMap.RegionName;

		public int RegionCount => SnakeMap.MapGrid.x;

		/// <summary>
		/// Cells split the SnakeMap bounds evenly: MapLeft -100, MapRight 100 and 10 columns give a
		/// cell width of 20.
		/// </summary>
		public float CellWidth => (SnakeMap.MapRight - SnakeMap.MapLeft) / SnakeMap.MapGrid.x;

		public float CellHeight => (SnakeMap.MapTop - SnakeMap.MapBottom) / SnakeMap.MapGrid.y;

		/// <summary>
		/// 0-based column and row of the region holding (x, y), clamped to the grid; row 0 is at the top.
		/// </summary>
		public void GetRegionKey(float x, float y, out int gx, out int gy, int entityId = 0)
		{
			// With that width, x = -85 gives floor(15 / 20) = 0, and points past either edge are
			// clamped into the first or last column.
			gx = Mathf.Clamp(Mathf.FloorToInt((x - SnakeMap.MapLeft) / this.CellWidth), 0, SnakeMap.MapGrid.x - 1);
			gy = Mathf.Clamp(Mathf.FloorToInt((SnakeMap.MapTop - y) / this.CellHeight), 0, SnakeMap.MapGrid.y - 1);
		}
	}
}
