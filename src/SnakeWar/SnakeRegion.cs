/*
 * One cell of the map grid, owning the food that lies in it. foods holds ordinary food; bodies
 * holds dead-body food and food built while the region is out of view. SetBorder builds the
 * region's starting food once. OnUpdate then ticks every item, shows or hides each render to match
 * the region render's visibility, drops dead bodies and tops food back up to targetFoodNum. Random
 * food is placed at fixed offsets from the region's corner taken from Block, cycling through the
 * entries in rdmBlock. AddFood also registers food in SnakeMap's food table.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace SnakeWar
{
	public class SnakeRegion
	{
		public static float RdmFloor1 = 5f;

		public static float RdmFloor2 = 12f;

		public static float RdmFloor3 = 20f;

		/// <summary>
		/// Static initialisers run in textual order, so Block is built from the first values of
		/// RdmFloor1 to RdmFloor3, and later changes to those fields do not move it. With 5, 12 and
		/// 20, entry 3 is (8.5, 5) and entry 12 is (1, -4).
		/// </summary>
		private static readonly List<Vector3> Block = new List<Vector3>
		{
			new Vector3(SnakeRegion.RdmFloor1, SnakeRegion.RdmFloor1),
			new Vector3(SnakeRegion.RdmFloor1, SnakeRegion.RdmFloor1),
			new Vector3(SnakeRegion.RdmFloor1 + (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor1) / 2f, SnakeRegion.RdmFloor1),
			new Vector3(SnakeRegion.RdmFloor2, SnakeRegion.RdmFloor1),
			new Vector3(SnakeRegion.RdmFloor2, SnakeRegion.RdmFloor1 + (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor1) / 2f),
			new Vector3(SnakeRegion.RdmFloor2, SnakeRegion.RdmFloor2),
			new Vector3(SnakeRegion.RdmFloor1 + (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor1) / 2f, SnakeRegion.RdmFloor2),
			new Vector3(SnakeRegion.RdmFloor1, SnakeRegion.RdmFloor2),
			new Vector3(SnakeRegion.RdmFloor1, SnakeRegion.RdmFloor1 + (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor1) / 2f),
			new Vector3(SnakeRegion.RdmFloor2, (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor3) / 2f),
			new Vector3(SnakeRegion.RdmFloor2, (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor3) / 2f),
			new Vector3(SnakeRegion.RdmFloor1 + (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor3) / 2f, (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor3) / 2f),
			new Vector3(SnakeRegion.RdmFloor3, (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor3) / 2f),
			new Vector3(SnakeRegion.RdmFloor3, SnakeRegion.RdmFloor1 + (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor3) / 2f),
			new Vector3(SnakeRegion.RdmFloor3, SnakeRegion.RdmFloor3),
			new Vector3(SnakeRegion.RdmFloor1 + (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor3) / 2f, SnakeRegion.RdmFloor3),
			new Vector3(SnakeRegion.RdmFloor1, SnakeRegion.RdmFloor3),
			new Vector3(SnakeRegion.RdmFloor1, SnakeRegion.RdmFloor1 + (SnakeRegion.RdmFloor2 - SnakeRegion.RdmFloor3) / 2f)
		};

		public bool isVisible { get; private set; }

		public void SetBorder(int border)
		{
			this.border = border;
			// rdmBlock is empty only before the first build, so later calls just change border.
			// BuildOriginal leaves isVisible true, which is why the SetVisible(false) that follows
			// does act and hides everything just built.
			if (this.rdmBlock.Count == 0)
			{
				this.BuildOriginal();
				this.SetVisible(false);
			}
		}

		public void OnUpdate()
		{
			// Food built out of view becomes a dead body, which never counts towards the target.
			if (this.render.isVisible && this.foods.Count < this.targetFoodNum)
			{
				this.BuildCheck();
			}
			// Visibility is read from the region render, not from this object's own isVisible.
			for (int i = 0; i < this.foods.Count; i++)
			{
				SnakeFood snakeFood = this.foods[i];
				snakeFood.OnFixedUpdate();
				if (this.render.isVisible && snakeFood.render == null)
				{
					snakeFood.OnShowHide(true);
				}
				else if (!this.render.isVisible && snakeFood.render != null)
				{
					snakeFood.OnShowHide(false);
				}
			}
			// Food that OnFoodBeEat builds while the region is out of view is appended to bodies
			// during this loop; since Count is read on each pass, those new items are ticked in
			// the same call.
			for (int j = 0; j < this.bodies.Count; j++)
			{
				SnakeFood snakeDieBody = this.bodies[j];
				snakeDieBody.OnFixedUpdate();
				if (snakeDieBody.isImmediateKill)
				{
					snakeDieBody.isImmediateKill = false;
					this.tmpList.Add(snakeDieBody);
					// Finished items are gathered and removed after the loop, because removing
					// them here would shift the later items and skip one.
					this.OnFoodBeEat();
				}
				else if (snakeDieBody.isDead)
				{
					this.tmpList.Add(snakeDieBody);
					this.OnFoodBeEat();
				}
				else if (this.render.isVisible && snakeDieBody.render == null)
				{
					snakeDieBody.OnShowHide(true);
				}
				else if (!this.render.isVisible && snakeDieBody.render != null)
				{
					snakeDieBody.OnShowHide(false);
				}
			}
			for (int k = 0; k < this.tmpList.Count; k++)
			{
				this.bodies.Remove(this.tmpList[k]);
			}
			this.tmpList.Clear();
		}

		/// <summary>
		/// Acts only on a change. Food takes a render when shown and gives it back when hidden.
		/// </summary>
		public void SetVisible(bool isVisible)
		{
			if (this.isVisible != isVisible)
			{
				for (int i = 0; i < this.foods.Count; i++)
				{
					this.foods[i].OnShowHide(isVisible);
				}
				for (int j = 0; j < this.bodies.Count; j++)
				{
					this.bodies[j].OnShowHide(isVisible);
				}
				this.render.gameObject.SetActive(isVisible);
				this.isVisible = isVisible;
			}
		}

		public void OnFoodBeEat()
		{
			// Keeps the list bounded: above 30 entries the oldest 15 are dropped, so 31 becomes
			// 16.
			if (this.beEatList.Count > 30)
			{
				this.beEatList.RemoveRange(0, 15);
			}
			this.BuildCheck();
		}

		public void BuildCheck()
		{
			// Top-up happens when there is no player character, when the level has at most 30
			// left, or when this region holds at most 30 foods.
			if (!SnakeLevel.level.hasCharacter || SnakeLevel.level.left <= 30 || this.foods.Count <= 30)
			{
				// Random food already counted by rdmCount, less border, is subtracted. Target 25,
				// rdmCount 4, border 2 and 20 foods give 25 - 2 - 20 = 3 new items.
				int num = this.targetFoodNum - (this.rdmCount - this.border) - this.foods.Count;
				if (num <= 0)
				{
					return;
				}
				for (int i = 0; i < num; i++)
				{
					this.BuildRdmFood();
				}
			}
		}

		public void BuildOriginal()
		{
			this.isVisible = true;
			this.rdmBlock.Clear();
			this.rdmBlock.Add(3);
			this.rdmBlock.Add(6);
			this.rdmBlock.Add(9);
			this.rdmBlock.Add(12);
			this.rdmCount = 0;
			// For the starting target, level.food 20 plus border 4 is 24, which is at most 30, so
			// the target is 19; otherwise it is a fixed 25.
			if (SnakeLevel.level.food + this.border <= 30 || (SnakeLevel.level.isWaitBoss && SnakeLevel.level.life <= 2))
			{
				this.targetFoodNum = SnakeLevel.level.food + this.border - 5;
			}
			else
			{
				this.targetFoodNum = 25;
			}
			if (SnakeGame.Ins == null)
			{
				this.targetFoodNum = SnakeLevel.level.food + this.border;
			}
			// In the small branch this count is always -4, so nothing random is built. With target
			// 25, level.food 20 and border 4 it is 2, and with no SnakeGame it is 1.
			int num = this.targetFoodNum - SnakeLevel.level.food - this.border + 1;
			for (int i = 0; i < num; i++)
			{
				this.BuildRdmFood();
			}
			for (int j = 0; j < SnakeLevel.level.foods.Count; j++)
			{
				SnakeFood snakeFood = SnakeLevel.level.foods[j];
				snakeFood.OnShowHide(true);
				snakeFood.render.transform.eulerAngles = new Vector3(0f, 0f, snakeFood.rdmAngle + snakeFood.speed);
				snakeFood.render.transform.SetParent(this.render.transform);
				this.foods.Add(snakeFood);
				// Each adopted level food also advances rdmCount, which feeds BuildCheck's count
				// and shifts where the next random food lands in rdmBlock.
				this.rdmCount++;
			}
			for (int k = 0; k < SnakeLevel.level.bodies.Count; k++)
			{
				SnakeFood snakeDieBody = SnakeLevel.level.bodies[k];
				snakeDieBody.OnShowHide(true);
				snakeDieBody.render.transform.eulerAngles = new Vector3(0f, 0f, snakeDieBody.rdmAngle + snakeDieBody.speed);
				snakeDieBody.render.transform.SetParent(this.render.transform);
				this.bodies.Add(snakeDieBody);
			}
		}

		private void BuildRdmFood()
		{
			// rdmCount doubles as the index into rdmBlock and wraps to 0 at its end, so placement
			// cycles through Block entries 3, 6, 9 and 12.
			if (this.rdmCount >= this.rdmBlock.Count)
			{
				this.rdmCount = 0;
			}
			int foodStatus = this.rdmBlock[this.rdmCount];
			// The post-increment gives each random food a new level-wide id.
			this.BuildDieFood(null, SnakeLevel.uid++, 0f, foodStatus);
			this.rdmCount++;
		}

		public int BuildDieFood(SnakeBody body, int objId, float scale, int dd)
		{
			// dd is a 1-based index into Block; 0 or less builds nothing and returns -1.
			if (dd <= 0)
			{
				return -1;
			}
			// Without a body, the food gets a random id and type Candy; with a body, it keeps the
			// body's id and type and copies its motion below.
			FoodId fid = (body == null) ? SnakeConfig.FoodFood.Random() : body.fid;
			FoodType foodType = (body == null) ? FoodType.Candy : body.type;
			SnakeFood snakeFood = SnakeFood.Init(this, fid, foodType, this.render.transform.position + SnakeRegion.Block[dd - 1], body != null, objId);
			if (body != null)
			{
				snakeFood.alreadySleep = true;
				snakeFood.SetSpeed(body.speed);
				snakeFood.speedLimit = body.speedLimit;
				snakeFood.beattracterId = body.beattracterId;
				snakeFood.beattracterDelta = body.beattracterDelta;
				if (body.isMove)
				{
					snakeFood.SwimNodes(body.moveNodes);
				}
			}
			else if (this.render.isVisible)
			{
				snakeFood.OnShowHide(true);
				snakeFood.render.transform.position = snakeFood.moveHead;
				snakeFood.render.transform.eulerAngles = new Vector3(0f, 0f, snakeFood.rdmAngle + snakeFood.speed);
				snakeFood.render.transform.SetParent(this.render.transform);
				this.foods.Add(snakeFood);
				return 0;
			}
			snakeFood.OnShowHide(true);
			snakeFood.render.transform.position = snakeFood.moveHead;
			snakeFood.render.transform.eulerAngles = new Vector3(0f, 0f, snakeFood.rdmAngle + snakeFood.speed);
			snakeFood.render.transform.SetParent(this.render.transform);
			this.bodies.Add(snakeFood);
			return 0;
		}

		public readonly string name;

		public readonly RenderRegion render;

		public readonly List<SnakeFood> foods = new List<SnakeFood>();

		public readonly List<SnakeFood> bodies = new List<SnakeFood>();

		private readonly List<SnakeFood> tmpList = new List<SnakeFood>();

		private readonly List<int> rdmBlock = new List<int>();

		private int targetFoodNum;

		public int border;

		private int rdmCount;

		public readonly List<long> beEatList = new List<long>();

		private float lastBuildDelta;

		/// <summary>
		/// name is the 1-based "column_row" key; the render sits at the region's bottom-left corner,
		/// which the Block offsets are relative to.
		/// </summary>
		public SnakeRegion(string name)
		{
			this.name = name;
			string[] xy = name.Split('_');
			// For "3_2", gridX is 2 and gridY is 1.
			this.gridX = int.Parse(xy[0]) - 1;
			this.gridY = int.Parse(xy[1]) - 1;
			RenderMap map = RenderMap.Ins;
			this.render = new GameObject(name).AddComponent<RenderRegion>();
			this.render.transform.SetParent(map.transform);
			// Rows count down from MapTop: with MapTop 100 and a cell height of 20, row index 1
			// gives y = 60.
			this.render.transform.position = new Vector3(SnakeMap.MapLeft + this.gridX * map.CellWidth, SnakeMap.MapTop - (this.gridY + 1) * map.CellHeight);
		}

		public readonly int gridX;

		public readonly int gridY;

		public readonly List<SnakeBody> snakes = new List<SnakeBody>();

		public ObjectPool<SnakeFood> snakeFoodPool = SnakeAct.Ins.foodPool;

		public SnakeRegion right;

		public SnakeRegion bottom;

		public SnakeRegion bottomRight;

		public void Init(SnakeRegion right, SnakeRegion bottom, SnakeRegion bottomRight)
		{
			this.right = right;
			this.bottom = bottom;
			this.bottomRight = bottomRight;
		}

		/// <summary>
		/// Gives every food back to the pool and removes the region's render.
		/// </summary>
		public void Reset()
		{
			// Each food is hidden first, so its render is released before the data object goes
			// back to the pool. The lists are cleared only after the loop because Concat reads
			// them lazily.
			foreach (SnakeFood food in this.foods.Concat(this.bodies))
			{
				food.OnShowHide(false);
				food.isDead = true;
				this.snakeFoodPool.DeSpawn(food);
			}
			this.foods.Clear();
			this.bodies.Clear();
			this.snakes.Clear();
			UnityEngine.Object.Destroy(this.render.gameObject);
		}

		public void AddFood(SnakeFood food)
		{
			(food.isDieBreath ? this.bodies : this.foods).Add(food);
			food.region = this;
			SnakeMap.Ins.mapFood[food.entityId] = food;
		}

		public void AddBody(SnakeBody body)
		{
			this.snakes.Add(body);
			body.currentRegion = this;
		}

		/// <summary>
		/// Removes the node from the region it was recorded in, which may differ from the region of
		/// its position.
		/// </summary>
		public void RemoveEntityFromCurrentRegion(SnakeEntity node)
		{
			// Food is removed from the region recorded on it, not from this one, and a body with
			// no recorded region is left as it is.
			if (node is SnakeFood food)
			{
				food.region.RemoveFoodFromRegionKey(food);
			}
			else if (node is SnakeBody body && body.currentRegion != null)
			{
				body.currentRegion.snakes.Remove(body);
				body.currentRegion = null;
			}
		}

		public void RemoveFoodFromRegionKey(SnakeFood food)
		{
			// Both lists are tried because the caller does not say which one holds the food;
			// Remove on a list without it does nothing.
			this.foods.Remove(food);
			this.bodies.Remove(food);
		}

		/// <summary>
		/// Builds a food and files it in the region of its position.
		/// </summary>
		public SnakeFood NewFoodFromPool(FoodId fid, FoodType type, Vector3 position, bool isDieBreath = false, int dieObj = 0, float dieScale = 1f)
		{
			SnakeFood food = SnakeFood.Init(this, fid, type, position, isDieBreath, dieObj, dieScale);
			SnakeMap.Ins.AddFoodToRegion(food);
			return food;
		}
	}
}
