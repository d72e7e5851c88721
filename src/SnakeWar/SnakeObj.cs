/*
 * Models one snake in a top-down arena game: a head plus pooled body segments whose count follows
 * nutrition, a visual scale and level that follow growth tables, and timed power-up, shield and
 * toxin state. Init copies AI tuning from a SnakeItem, OnBuild sets score, level and starting
 * length, and PlayStart lays the body out behind the head. Each frame ObjUpdate rotates the
 * direction toward targetAngle, moves, renders, eats, checks death and runs timers. AIUpdate only
 * picks targetAngle and speed. Head and bodies are registered in SnakeMap regions, which
 * collision, eating and AI read through headRegions. InitGrowUp must fill the level tables before
 * any level is built, because GrowUpScale is indexed by level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SnakeWar
{
	public class SnakeObj
	{
		public bool isGlow;

		public int bodyCount;

		public int maxBodyLen;

		/// <summary>
		/// Weighted choice table for AvoidJudge: x selects the reaction (0 avoids, 1 attacks) and y
		/// is its weight; avoidWeightTotal is the sum of y.
		/// </summary>
		public List<Vector2Int> avoidWeight;

		public int avoidWeightTotal;

		/// <summary>
		/// Only element 0 is read: x scales how far ahead of a target's head an attack aims, and y
		/// is the step SafeRadiusAdd adds to tmpSafeRange.
		/// </summary>
		public List<Vector2> avoidParam;

		public float attackProb;

		public float attackCD;

		public Rect moveRect;

		public Vector3 moveTarget;

		public bool isCharacter;

		public bool isShield;

		public bool isDie;

		public float dieTime;

		public int nutrition;

		public int score;

		public int rank;

		public string roleName;

		public SnakeSkin skin;

		public readonly SnakeHead head;

		public readonly List<SnakeBody> bodies;

		public Vector3 deltaMove;

		public GameObject minPoint;

		private float minMapUpdateDelta;

		private SnakeShield shield;

		private float shieldTime;

		public bool isVisible;

		public float visibleMoveMul;

		public readonly int HeadSort;

		/// <summary>
		/// Increasing per-instance number from Index; it staggers which frame a hidden snake
		/// updates on and tags the food it drops.
		/// </summary>
		public readonly int BuildIndex;

		public static int Index;

		/// <summary>
		/// Region keys covering a square around the head, rebuilt by every Move and scanned by the
		/// AI, eating and collision checks.
		/// </summary>
		private readonly List<string> headRegions;

		public Vector3 localScale;

		public float speed;

		private SnakeFood feastFood;

		private long lastAttack;

		public bool botMagnetic;

		public bool botMultiply5;

		public bool botRadar;

		public bool botAccelerate;

		public bool botAgility;

		public bool botEnlarge;

		private float BotTimeEnlarge;

		private float BotTimeMagnetic;

		private float BotTimeMul5;

		private float BotTimeAccelerate;

		private float BotTimeAgility;

		private float BotTimeRadar;

		public bool isMoveBreath;

		public readonly Dictionary<string, int> regions;

		public readonly List<string> tmpEatReg;

		/// <summary>
		/// Level thresholds built by InitGrowUp: 0, 25, 100, 225, 400, 625 nutrition.
		/// </summary>
		public static readonly List<int> GrowUpNutrition;

		/// <summary>
		/// Per-level scale, 0.21 rising linearly to 0.42 at the last level.
		/// </summary>
		public static readonly List<float> GrowUpScale;

		private float targetAngle;

		public const int rotSpeed = 360;

		public static float rotMul;

		public float targetScale;

		private const float SizeChangeInterval = 0.5f;

		private const int SizeChangeMinLen = 40;

		private float lastSizeCheck;

		public float UpdateInterval;

		public float DirChgInterval;

		public int lvl;

		public float deltaUpdate;

		public float deltaDirChg;

		public float judgeRange;

		public float safeRange;

		public float tmpSafeRange;

		public float viewRange;

		public SnakeItem data;

		public const float OriginalScale = 0.21f;

		public const float OriginalSpace = 0.12f;

		/// <summary>
		/// Spacing factor that CheckChangeSize eases toward once the snake has at least
		/// SizeChangeMinLen segments.
		/// </summary>
		public const float TargetSpace = 0.57142854f;

		public static float OriginalSpeed;

		public const int AccelerateSpeed = 2;

		public const float MBreathMulMax = 1f;

		public const float MBreathAccMulMin = 0.82f;

		public const float MBreathAccMulDelta = 0.015f;

		public const float MBreathNorMulMin = 0.92f;

		public const float MBreathNorMulDelta = 0.008f;

		/// <summary>
		/// Shrinks the combined collision radius slightly so segments that just touch do not kill.
		/// </summary>
		public const float BodyRadiusMul = 0.9983999f;

		private long lastSubScoreCheck;

		private float subScoreTime;

		public bool isInToxin;

		public float timeToxin;

		private int totalScore;

		private int totalNutrition;

		public static int OriginalSubScore;

		/// <summary>
		/// Boost cost multiplier per level; levels past the end use the last entry.
		/// </summary>
		private static readonly float[] MulSubScore;

		private const float PropCheckInterval = 0.25f;

		private float lastPropCheck;

		/// <summary>
		/// New segments start at the tail (or at the head when there are none), stacked on it; Move
		/// then pulls them out to the gap one frame at a time.
		/// </summary>
		private void AddBody(int num)
		{
			for (int i = 0; i < num; i++)
			{
				SnakeBody b = SnakeAct.Ins.bodyPool.Spawn();
				b.snake = this;
				b.position = this.bodies.Count > 0 ? this.bodies[this.bodies.Count - 1].position : this.head.position;
				this.bodies.Add(b);
				SnakeMap.Ins.AddBodyToRegion(b);
				this.Show(b, this.isVisible);
			}
			this.bodyCount = this.bodies.Count;
		}

		/// <summary>
		/// Removes from the tail only and stops early if the list empties, so a too-large count is
		/// harmless.
		/// </summary>
		private void SubBody(int num)
		{
			for (int i = 0; i < num && this.bodies.Count > 0; i++)
			{
				SnakeBody b = this.bodies[this.bodies.Count - 1];
				this.bodies.RemoveAt(this.bodies.Count - 1);
				SnakeAct.Ins.bodyPool.DeSpawn(b);
			}
			this.bodyCount = this.bodies.Count;
		}

		/// <summary>
		/// Needs Init first, because data supplies the birth length range. Random.Range with ints
		/// excludes the upper bound, hence the +1 so born.y itself can be rolled. JudgeGrowUp then
		/// adds one segment per NurPerBody nutrition beyond bornLen.
		/// </summary>
		public SnakeObj OnBuild(SnakeSkin skin, int score, string roleName)
		{
			this.skin = skin;
			this.roleName = roleName;
			this.score = this.nutrition = score;
			this.isDie = false;
			this.lvl = this.BuildLvl(score);
			this.targetScale = SnakeObj.GrowUpScale[this.lvl];
			this.localScale = Vector3.one * this.targetScale;
			this.space = SnakeObj.OriginalSpace;
			this.head.snake = this;
			SnakeMap.Ins.AddBodyToRegion(this.head);
			this.bornLen = Random.Range(this.data.born.x, this.data.born.y + 1);
			this.AddBody(this.bornLen);
			this.JudgeGrowUp();
			return this;
		}

		/// <summary>
		/// direction is set at once instead of being eased by CheckDirection, so the bodies can be
		/// laid in a straight line behind the head, each one Gap farther. visibleMoveMul starts at
		/// the hidden value until ObjUpdate calls SetVisible.
		/// </summary>
		public void PlayStart(bool isReborn = false)
		{
			this.TurnDir(Random.Range(0f, 360f));
			this.direction = SnakeObj.Dir(this.targetAngle);
			this.ChangeSpeed(1);
			this.visibleMoveMul = HideMoveMul;
			for (int i = 0; i < this.bodies.Count; i++)
			{
				this.bodies[i].position = this.head.position - this.direction * (this.Gap * (i + 1));
				SnakeMap.Ins.RefreshBodyRegion(this.bodies[i]);
			}
			if (isReborn || (this.isCharacter && SnakeData.Ins.propDun))
			{
				this.isShield = true;
				this.shieldTime = ShieldTime;
				this.shield = new SnakeShield(this);
				if (this.isCharacter)
				{
					SnakeGame.Ins.dunpai.SetActive(true);
				}
			}
			if (this.isCharacter)
			{
				this.minPoint = SnakeGame.Ins.minMap.AddPoint(ResSnake.Ins.spMinMapPoint);
			}
		}

		public void OnDunOver()
		{
			this.isShield = false;
			this.shield?.DeSpawn();
			this.shield = null;
			if (this.isCharacter)
			{
				SnakeGame.Ins.dunpai.SetActive(false);
			}
		}

		/// <summary>
		/// An active accelerate bottle forces double speed whatever multiplier is asked for; glow
		/// follows any speed above base, e.g. speedMul 2 gives 12 and turns glow on.
		/// </summary>
		public void ChangeSpeed(int speedMul)
		{
			this.speed = SnakeObj.OriginalSpeed * (this.botAccelerate ? AccelerateSpeed : speedMul);
			this.SetGlow(this.speed > SnakeObj.OriginalSpeed);
		}

		/// <summary>
		/// Starting at -1 makes Node return the head first, so the head is tinted with the bodies;
		/// hidden nodes have no render and are skipped.
		/// </summary>
		public void SetGlow(bool isGlow)
		{
			this.isGlow = isGlow;
			for (int i = -1; i < this.bodies.Count; i++)
			{
				RenderBody r = this.Node(i).render;
				if (r != null)
				{
					r.render.material = isGlow ? ResSnake.Ins.mAdditive : ResSnake.Ins.mSpDefault;
				}
			}
		}

		public void ShieldUpdate()
		{
			if (this.isShield && (this.shieldTime -= this.Dt) <= 0f)
			{
				this.OnDunOver();
			}
		}

		/// <summary>
		/// Runs at most every MinMapDelta of scaled time. With radar on, every other living snake
		/// gets or moves a marker; otherwise any marker they have is destroyed.
		/// </summary>
		private void MinMapUpdate()
		{
			if ((this.minMapUpdateDelta += this.Dt) < MinMapDelta)
			{
				return;
			}
			this.minMapUpdateDelta = 0f;
			SnakeGame game = SnakeGame.Ins;
			game.minMap.SetPoint(this.minPoint, this.head.position);
			foreach (SnakeObj s in game.snakes)
			{
				if (s == this)
				{
					continue;
				}
				if (this.botRadar && !s.isDie)
				{
					s.minPoint ??= game.minMap.AddPoint(ResSnake.Ins.spMinMapTran);
					game.minMap.SetPoint(s.minPoint, s.head.position);
				}
				else if (s.minPoint != null)
				{
					Object.Destroy(s.minPoint);
					s.minPoint = null;
				}
			}
		}

		/// <summary>
		/// Spreads nutrition over all nodes, head included: nutrition 100 with 19 bodies gives
		/// max(1, 100/20) = 5 per node, times dieNurMul. Food is dropped before Release because
		/// Release despawns the bodies it is placed from.
		/// </summary>
		public void BeDefeated()
		{
			this.isDie = true;
			this.dieTime = SnakeGame.Now;
			int val = Mathf.Max(1, this.nutrition / (this.bodyCount + 1)) * SnakeData.Ins.dieNurMul;
			for (int i = -1; i < this.bodies.Count; i++)
			{
				this.DropFood(this.Node(i), val);
			}
			this.Release();
			SnakeGame.Ins.OnSnakeBeDefeated(this);
		}

		/// <summary>
		/// Hidden snakes are stepped only every HideMoveMul-th frame, so their time step is
		/// multiplied by the same factor to keep speed consistent.
		/// </summary>
		public void SetVisible(bool isVisible)
		{
			this.isVisible = isVisible;
			this.visibleMoveMul = isVisible ? 1f : HideMoveMul;
			for (int i = -1; i < this.bodies.Count; i++)
			{
				this.Show(this.Node(i), isVisible);
			}
			this.shield?.OnShowHide(isVisible);
		}

		/// <summary>
		/// Thinks only once per UpdateInterval, and leaving the battle zone overrides everything
		/// else. The closest other living snake's segment within judgeRange plus own radius
		/// triggers AvoidJudge; otherwise tmpSafeRange decays toward half of safeRange and the
		/// snake chases food or wanders.
		/// </summary>
		public void AIUpdate()
		{
			if (!this.LvlUpdate(this.isVisible) || this.CheckBattleMove())
			{
				return;
			}
			SnakeBody near = null;
			float nd = this.judgeRange + this.Radius;
			foreach (string key in this.headRegions)
			{
				foreach (SnakeBody b in SnakeMap.Ins.regions[key].snakes)
				{
					float d = (b.position - this.head.position).magnitude;
					if (b.snake != this && !b.snake.isDie && d < nd)
					{
						near = b;
						nd = d;
					}
				}
			}
			if (near != null)
			{
				this.AvoidJudge(near, near.position - this.head.position, nd);
				return;
			}
			this.tmpSafeRange = Mathf.Max(this.safeRange * 0.5f, this.tmpSafeRange - this.UpdateInterval);
			if (this.FindFeast(this.head.position))
			{
				this.TurnToFeast(this.feastFood.position - this.head.position, this.feastFood.isDieBreath);
			}
			else
			{
				this.CheckRandomMove(SnakeGame.Ins.character);
			}
		}

		/// <summary>
		/// Compares squared distances within viewRange (8 gives a limit of 64). Death food and
		/// bottles are scaled by 0.25, which makes them count as half as far, so they win over
		/// nearer plain food.
		/// </summary>
		private bool FindFeast(Vector3 headPos)
		{
			this.feastFood = null;
			float best = this.viewRange * this.viewRange;
			foreach (string key in this.headRegions)
			{
				SnakeRegion reg = SnakeMap.Ins.regions[key];
				foreach (SnakeFood f in reg.foods.Concat(reg.bodies))
				{
					float d = (f.position - headPos).sqrMagnitude * (f.isDieBreath || f.foodType == FoodType.Bottle ? 0.25f : 1f);
					if (!f.isBeEat && !f.isDead && d < best)
					{
						best = d;
						this.feastFood = f;
					}
				}
			}
			return this.feastFood != null;
		}

		/// <summary>
		/// Turns toward the vector's angle and boosts when isFast, which also starts boost costs in
		/// SubScoreCheck.
		/// </summary>
		private void TurnToFeast(Vector2 force, bool isFast = true)
		{
			this.TurnDir(Mathf.Atan2(force.y, force.x) * Mathf.Rad2Deg);
			this.ChangeSpeed(isFast ? AccelerateSpeed : 1);
		}

		/// <summary>
		/// Weighted pick: with weights (0,60),(1,40) the total is 100, and a roll of 70 skips the
		/// first entry (70 is not below 60), leaves 10, which is below 40, so it attacks. Entries
		/// with other x values pick nothing.
		/// </summary>
		public void AvoidJudge(SnakeBody tmpBody, Vector2 force, float distance)
		{
			int r = Random.Range(0, this.avoidWeightTotal);
			foreach (Vector2Int w in this.avoidWeight)
			{
				if (r < w.y)
				{
					if (w.x == 0)
					{
						this.AvoidSnake(tmpBody, force, distance);
					}
					else if (w.x == 1)
					{
						this.AttackSnake(tmpBody.snake.head, tmpBody.snake.head.position - this.head.position, distance);
					}
					return;
				}
				r -= w.y;
			}
		}

		public void AvoidSnake(SnakeBody tmpBody, Vector2 force, float distance)
		{
			// Flees straight away from the threat, boosting only when it is inside tmpSafeRange,
			// then widens that range so the next close call triggers boosting sooner.
			this.TurnToFeast(-force, distance < this.tmpSafeRange);
			this.SafeRadiusAdd();
		}

		/// <summary>
		/// The cooldown is compared in milliseconds against SnakeGame.Now. On success it aims at a
		/// point ahead of the target head along its heading, further the greater the distance;
		/// otherwise it falls back to fleeing.
		/// </summary>
		public void AttackSnake(SnakeBody head, Vector2 force, float distance)
		{
			if (SnakeGame.Now - this.lastAttack > this.attackCD * 1000f && Random.value < this.attackProb)
			{
				this.lastAttack = SnakeGame.Now;
				this.TurnToFeast(force + (Vector2)(head.snake.direction * (distance * this.avoidParam[0].x)), true);
			}
			else
			{
				this.AvoidSnake(head, force, distance);
			}
		}

		public void SafeRadiusAdd()
		{
			// Growth stops at safeRange; AIUpdate shrinks it back down to half of safeRange.
			this.tmpSafeRange = Mathf.Min(this.tmpSafeRange + this.avoidParam[0].y, this.safeRange);
		}

		/// <summary>
		/// BotTick is true only on the tick a timer expires, so each flag is cleared exactly then;
		/// enlarge and accelerate also recompute size and speed.
		/// </summary>
		private void BottleUpdate()
		{
			if (this.BotTick(ref this.BotTimeEnlarge, FoodId.BotEnlarge))
			{
				this.botEnlarge = false;
				this.JudgeGrowUp();
			}
			if (this.BotTick(ref this.BotTimeAccelerate, FoodId.BotAccelerate))
			{
				this.botAccelerate = false;
				this.ChangeSpeed(1);
			}
			this.botMagnetic &= !this.BotTick(ref this.BotTimeMagnetic, FoodId.BotMagnetic);
			this.botMultiply5 &= !this.BotTick(ref this.BotTimeMul5, FoodId.BotMultiply5);
			this.botRadar &= !this.BotTick(ref this.BotTimeRadar, FoodId.BotRadar);
			this.botAgility &= !this.BotTick(ref this.BotTimeAgility, FoodId.BotAgility);
		}

		private void FxEnlarge()
		{
			this.botEnlarge = true;
			this.BotTimeEnlarge = BotTime;
			this.JudgeGrowUp();
		}

		private void FxMagnetic()
		{
			this.botMagnetic = true;
			this.BotTimeMagnetic = BotTime;
		}

		private void FxMultiply5()
		{
			this.botMultiply5 = true;
			this.BotTimeMul5 = BotTime;
		}

		private void FxRadar()
		{
			this.botRadar = true;
			this.BotTimeRadar = BotTime;
		}

		private void FxAgility()
		{
			this.botAgility = true;
			this.BotTimeAgility = BotTime;
		}

		private void FxAccelerate()
		{
			this.botAccelerate = true;
			this.BotTimeAccelerate = BotTime;
			this.ChangeSpeed(1);
		}

		private void FXBottle(FoodId food)
		{
			switch (food)
			{
			case FoodId.BotMagnetic:
				this.FxMagnetic();
				break;
			case FoodId.BotMultiply5:
				this.FxMultiply5();
				break;
			case FoodId.BotRadar:
				this.FxRadar();
				break;
			case FoodId.BotAccelerate:
				this.FxAccelerate();
				break;
			case FoodId.BotAgility:
				this.FxAgility();
				break;
			case FoodId.BotEnlarge:
				this.FxEnlarge();
				break;
			}
			if (this.isCharacter)
			{
				SnakeGame.Ins.ShowBot(food);
			}
		}

		/// <summary>
		/// With GrowSteps 6 and GrowStep 25, the thresholds grow quadratically and scales linearly
		/// up to twice OriginalScale.
		/// </summary>
		public static void InitGrowUp()
		{
			SnakeObj.GrowUpNutrition.Clear();
			SnakeObj.GrowUpScale.Clear();
			for (int i = 0; i < GrowSteps; i++)
			{
				SnakeObj.GrowUpNutrition.Add(i * i * GrowStep);
				SnakeObj.GrowUpScale.Add(OriginalScale * (1f + i / (float)(GrowSteps - 1)));
			}
		}

		/// <summary>
		/// A fid missing from FoodScore scores 0. Points are truncated before the multipliers: 3
		/// points at dieScale 0.5 gives 1, then 5 with the multiply bottle. Bottles dropped at
		/// death score but apply no effect.
		/// </summary>
		public void EatScore(SnakeFood food)
		{
			SnakeConfig.FoodScore.TryGetValue(food.fid, out int pts);
			pts = (int)(pts * (food.isDieBreath ? food.dieScale : 1f)) * (this.botMultiply5 ? 5 : 1) * (this.isCharacter ? SnakeData.Ins.scoreMul : 1);
			if (food.fid == FoodId.Coin && this.isCharacter)
			{
				SnakeData.Ins.eatCoin++;
				SnakeGame.Ins.TipCoin();
			}
			if (!food.isDieBreath && food.foodType == FoodType.Bottle)
			{
				this.FXBottle(food.fid);
			}
			if (this.isCharacter && pts > 0)
			{
				SnakeGame.Ins.flyScore.Play(pts);
			}
			this.AddScore(pts);
		}

		/// <summary>
		/// Length is bornLen plus one segment per 5 nutrition, clamped to [born.x, maxBodyLen]:
		/// bornLen 10 with nutrition 52 gives 20. Enlarge multiplies only the target scale, not the
		/// level.
		/// </summary>
		public void JudgeGrowUp()
		{
			int len = Mathf.Clamp(this.bornLen + this.nutrition / NurPerBody, this.data.born.x, this.maxBodyLen);
			if (len > this.bodyCount)
			{
				this.AddBody(len - this.bodyCount);
			}
			else if (len < this.bodyCount)
			{
				this.SubBody(this.bodyCount - len);
			}
			this.lvl = this.BuildLvl(this.nutrition);
			this.targetScale = SnakeObj.GrowUpScale[this.lvl] * (this.botEnlarge ? EnlargeMul : 1f);
			if (this.isCharacter)
			{
				SnakeGame.myBodyLen = this.bodyCount;
				SnakeData.Ins.SetWeight(this.nutrition);
			}
		}

		public void TurnDir(float dir)
		{
			this.targetAngle = dir;
		}

		/// <summary>
		/// delta is the signed shortest turn in [-180, 180): current 170 and target -170 give
		/// Repeat(-160, 360) - 180 = 20, a left turn of 20 rather than 340 the other way. The turn
		/// per step is capped at 360 degrees per second times rotMul, doubled by agility.
		/// </summary>
		private void CheckDirection()
		{
			float cur = Mathf.Atan2(this.direction.y, this.direction.x) * Mathf.Rad2Deg;
			float delta = Mathf.Repeat(this.targetAngle - cur + 180f, 360f) - 180f;
			float step = rotSpeed * SnakeObj.rotMul * (this.botAgility ? 2f : 1f) * this.Dt;
			this.direction = SnakeObj.Dir(cur + Mathf.Clamp(delta, -step, step));
		}

		/// <summary>
		/// Out of bounds, a shielded head is clamped back inside; otherwise the snake dies. Any
		/// segment or head of another living snake within the combined radii kills an unshielded
		/// snake; only the first hit counts, and the other snake is recorded as killer.
		/// </summary>
		private void CheckDie()
		{
			Vector3 p = this.head.position;
			if (p.x < SnakeMap.MapLeft || p.x > SnakeMap.MapRight || p.y < SnakeMap.MapBottom || p.y > SnakeMap.MapTop)
			{
				if (this.isShield)
				{
					this.head.position = new Vector3(Mathf.Clamp(p.x, SnakeMap.MapLeft, SnakeMap.MapRight), Mathf.Clamp(p.y, SnakeMap.MapBottom, SnakeMap.MapTop));
				}
				else
				{
					this.BeDefeated();
				}
				return;
			}
			foreach (string key in this.headRegions)
			{
				foreach (SnakeBody b in SnakeMap.Ins.regions[key].snakes)
				{
					SnakeObj o = b.snake;
					float r = (this.Radius + o.Radius) * BodyRadiusMul;
					if (o != this && !o.isDie && !this.isShield && (b.position - p).sqrMagnitude < r * r)
					{
						this.killer = o;
						this.BeDefeated();
						o.OnSelfKillOne();
						return;
					}
				}
			}
		}

		private void OnSelfKillOne()
		{
			if (this.isCharacter)
			{
				SnakeGame.Ins.OnKillOne();
			}
		}

		/// <summary>
		/// Magnet (bottle, or the character's prop) gives a fixed reach of 4; otherwise reach is
		/// the radius, enlarged if active, plus FoodPad. Only visible snakes call this, so hidden
		/// snakes never eat.
		/// </summary>
		private void CheckEatFood()
		{
			float r = this.botMagnetic || (this.isCharacter && SnakeData.Ins.propMagic) ? MagnetRange : this.Radius * (this.botEnlarge ? EnlargeMul : 1f) + FoodPad;
			foreach (string key in this.headRegions)
			{
				SnakeRegion reg = SnakeMap.Ins.regions[key];
				foreach (SnakeFood f in reg.foods.Concat(reg.bodies))
				{
					if (!f.isBeEat && !f.isDead && (f.position - this.head.position).sqrMagnitude < r * r)
					{
						f.OnBeEat(this.head, this.isCharacter);
						this.EatScore(f);
					}
				}
			}
		}

		/// <summary>
		/// Every 0.5 s of scaled time the scale moves halfway to its target, e.g. 0.21 toward 0.42
		/// goes 0.315, then 0.3675.
		/// </summary>
		private void CheckChangeSize()
		{
			if ((this.lastSizeCheck += this.Dt) < SizeChangeInterval)
			{
				return;
			}
			this.lastSizeCheck = 0f;
			this.localScale = Vector3.one * Mathf.Lerp(this.localScale.x, this.targetScale, SizeLerp);
			if (this.bodyCount >= SizeChangeMinLen)
			{
				this.space = Mathf.Lerp(this.space, TargetSpace, SizeLerp);
			}
		}

		/// <summary>
		/// Higher levels think more slowly: level 3 gives a 0.26 s think interval and a 4.5 s
		/// wander-change interval.
		/// </summary>
		public void Init(SnakeItem data)
		{
			this.data = data;
			this.maxBodyLen = data.maxBody;
			this.avoidWeight = data.avoidWeight;
			this.avoidWeightTotal = data.avoidWeight.Sum(w => w.y);
			this.avoidParam = data.avoidParam;
			this.attackProb = data.attackProb;
			this.attackCD = data.attackCD;
			this.judgeRange = data.judgeRadius;
			this.safeRange = data.safeRadius;
			this.tmpSafeRange = this.safeRange * 0.5f;
			this.viewRange = ViewRange;
			this.lvl = this.BuildLvl(data.nutrition);
			this.UpdateInterval = AiThink + this.lvl * 0.02f;
			this.DirChgInterval = DirChg + this.lvl * 0.5f;
		}

		/// <summary>
		/// Returns the highest level whose threshold does not exceed nutrition, floored at 0: 150
		/// gives level 2, since 100 &lt;= 150 &lt; 225.
		/// </summary>
		private int BuildLvl(int nutrition)
		{
			int i = SnakeObj.GrowUpNutrition.Count - 1;
			while (i > 0 && nutrition < SnakeObj.GrowUpNutrition[i])
			{
				i--;
			}
			return i;
		}

		/// <summary>
		/// Copies identity from a previous snake so a reborn snake keeps skin, name, tuning and
		/// player ownership.
		/// </summary>
		public SnakeObj Inherit(SnakeObj previous)
		{
			this.skin = previous.skin;
			this.roleName = previous.roleName;
			this.data = previous.data;
			this.isCharacter = previous.isCharacter;
			return this;
		}

		/// <summary>
		/// Accumulates frame time, doubled interval when hidden. Elapsed time is carried into
		/// deltaDirChg so the wander timer only advances on think ticks.
		/// </summary>
		public bool LvlUpdate(bool isVisible)
		{
			this.deltaUpdate += Time.deltaTime * SnakeGame.FrameInterval;
			if (this.deltaUpdate < this.UpdateInterval * (isVisible ? 1f : 2f))
			{
				return false;
			}
			this.deltaDirChg += this.deltaUpdate;
			this.deltaUpdate = 0f;
			return true;
		}

		/// <summary>
		/// A new target is chosen when the wander timer expires or the head is within 4 radii of
		/// it. It is random in a 30 by 30 square around the given snake (or itself when that is
		/// null or dead), kept EdgePad inside the map.
		/// </summary>
		public void CheckRandomMove(SnakeObj obj)
		{
			if (this.deltaDirChg >= this.DirChgInterval || (this.moveTarget - this.head.position).magnitude < this.Radius * 4f)
			{
				this.deltaDirChg = 0f;
				Vector3 c = (obj == null || obj.isDie ? this : obj).head.position;
				this.moveRect = new Rect(c.x - WanderRange, c.y - WanderRange, WanderRange * 2f, WanderRange * 2f);
				float x = Random.Range(this.moveRect.x, this.moveRect.x + this.moveRect.width);
				float y = Random.Range(this.moveRect.y, this.moveRect.y + this.moveRect.height);
				this.moveTarget = new Vector3(Mathf.Clamp(x, SnakeMap.MapLeft + EdgePad, SnakeMap.MapRight - EdgePad), Mathf.Clamp(y, SnakeMap.MapBottom + EdgePad, SnakeMap.MapTop - EdgePad));
			}
			this.TurnToFeast(this.moveTarget - this.head.position, false);
		}

		public Vector3 direction
		{
			get;
			private set;
		}

		/// <summary>
		/// Called every PropCheckInterval, so boosting without the accelerate bottle costs once per
		/// 0.5 s. Cost is truncated: level 1 gives 1.5 -&gt; 1, level 2 gives 2. If unaffordable or
		/// at minimum length, boosting stops instead; the paid amount drops as food at the tail.
		/// </summary>
		public void SubScoreCheck()
		{
			if (this.speed <= SnakeObj.OriginalSpeed || this.botAccelerate || (this.subScoreTime += PropCheckInterval) < SubScoreInterval)
			{
				return;
			}
			this.subScoreTime = 0f;
			int sub = (int)(SnakeObj.OriginalSubScore * SnakeObj.MulSubScore[Mathf.Min(this.lvl, SnakeObj.MulSubScore.Length - 1)]);
			if (this.nutrition < sub || this.bodyCount <= this.data.born.x)
			{
				this.ChangeSpeed(1);
				return;
			}
			this.DropFood(this.bodies[this.bodies.Count - 1], sub);
			this.AddScore(-sub);
		}

		/// <summary>
		/// Outside the battle zone (with a margin) the snake turns toward the map origin, and true
		/// tells AIUpdate to skip its other decisions.
		/// </summary>
		public bool CheckBattleMove()
		{
			Vector3 p = this.head.position;
			if (!SnakeGame.Ins.InZone(p, EdgePad + this.Radius))
			{
				this.TurnDir(Mathf.Atan2(-p.y, -p.x) * Mathf.Rad2Deg);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hidden snakes run only on frames where FrameIndex plus BuildIndex is divisible by
		/// HideMoveMul, spreading work across frames. The move step can kill the snake, so timers
		/// are skipped afterward.
		/// </summary>
		public void ObjUpdate()
		{
			if (this.isDie)
			{
				return;
			}
			bool v = !SnakeGame.Ins.IsOutCamera(this.head, ViewPad);
			if (v != this.isVisible)
			{
				this.SetVisible(v);
			}
			if (!v && (SnakeGame.FrameIndex + this.BuildIndex) % HideMoveMul != 0)
			{
				return;
			}
			this.CheckDirection();
			if (v)
			{
				this.ObjUpdateVisible();
			}
			else
			{
				this.ObjUpdateHide();
			}
			if (!this.isDie)
			{
				this.CheckChangeSize();
				this.ShieldUpdate();
				this.BottleUpdate();
				this.PropCheck();
			}
		}

		/// <summary>
		/// Follow-the-leader: each body is pulled to exactly gap from the node before it only when
		/// farther away, so bodies closer than gap stay put and regions refresh only for moved
		/// nodes. headRegions covers a square of side 2 × (viewRange + Radius).
		/// </summary>
		private void Move()
		{
			this.head.position += this.direction * (this.speed * this.Dt);
			SnakeMap.Ins.RefreshBodyRegion(this.head);
			float gap = this.Gap;
			Vector3 prev = this.head.position;
			foreach (SnakeBody b in this.bodies)
			{
				Vector3 d = b.position - prev;
				float m = d.magnitude;
				if (m > gap)
				{
					b.position = prev + d * (gap / m);
					SnakeMap.Ins.RefreshBodyRegion(b);
				}
				prev = b.position;
			}
			this.headRegions.Clear();
			float w = (this.viewRange + this.Radius) * 2f;
			SnakeMap.Ins.GetCoverRegion(this.head.position, this.headRegions, w, w);
		}

		/// <summary>
		/// Hidden snakes move and can still die, but they do not render or eat.
		/// </summary>
		public void ObjUpdateHide()
		{
			this.Move();
			this.CheckDie();
		}

		/// <summary>
		/// Every node is re-rendered at the current scale; the head is rotated to its heading minus
		/// 90 degrees.
		/// </summary>
		public void ObjUpdateVisible()
		{
			this.Move();
			for (int i = -1; i < this.bodies.Count; i++)
			{
				SnakeBody b = this.Node(i);
				b.render.RenderUpdate(b);
				b.render.transform.localScale = this.localScale;
			}
			this.head.render.transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(this.direction.y, this.direction.x) * Mathf.Rad2Deg - 90f);
			this.CheckEatFood();
			this.CheckDie();
			if (this.isCharacter && !this.isDie)
			{
				this.MinMapUpdate();
			}
		}

		/// <summary>
		/// Runs every 0.25 s of scaled time. In the toxin each tick costs max(1, score/20), e.g. 20
		/// at score 400; once score cannot cover the loss, an unshielded snake dies.
		/// </summary>
		private void PropCheck()
		{
			if ((this.lastPropCheck += this.Dt) < PropCheckInterval)
			{
				return;
			}
			this.lastPropCheck = 0f;
			this.SubScoreCheck();
			this.isInToxin = SnakeGame.Ins.isBattle && !SnakeGame.Ins.InZone(this.head.position, 0f);
			if (!this.isInToxin)
			{
				this.timeToxin = 0f;
				return;
			}
			this.timeToxin += PropCheckInterval;
			int loss = Mathf.Max(ToxinLoss, this.score / 20);
			if (this.score > loss)
			{
				this.AddScore(-loss);
			}
			else if (!this.isShield)
			{
				this.BeDefeated();
			}
		}

		public SnakeObj killer;

		private int bornLen;

		private float space;

		private const float BodySize = 2.5f;

		private const int NurPerBody = 5;

		private const int GrowSteps = 6;

		private const int GrowStep = 25;

		private const float BotTime = 10f;

		private const float EnlargeMul = 1.5f;

		private const float MagnetRange = 4f;

		private const float FoodPad = 0.3f;

		private const float ShieldTime = 5f;

		private const float ViewRange = 8f;

		private const float ViewPad = 2f;

		private const float AiThink = 0.2f;

		private const float DirChg = 3f;

		private const float WanderRange = 15f;

		private const float EdgePad = 4f;

		private const float SubScoreInterval = 0.5f;

		private const int ToxinLoss = 1;

		private const float MinMapDelta = 0.2f;

		private const int HideMoveMul = 2;

		private const float SizeLerp = 0.5f;

		/// <summary>
		/// Each instance takes the next Index value, so BuildIndex stays unique for the process.
		/// </summary>
		public SnakeObj()
		{
			this.head = new SnakeHead();
			this.bodies = new List<SnakeBody>();
			this.BuildIndex = ++SnakeObj.Index;
			this.headRegions = new List<string>();
		}

		static SnakeObj()
		{
			SnakeObj.GrowUpNutrition = new List<int>();
			SnakeObj.GrowUpScale = new List<float>();
			SnakeObj.MulSubScore = new float[] { 1f, 1.5f, 2f, 3f, 4f, 5f };
			SnakeObj.OriginalSpeed = 6f;
			SnakeObj.OriginalSubScore = 1;
			SnakeObj.rotMul = 1f;
		}

		/// <summary>
		/// Level 0 gives 0.21 × 2.5 = 0.525.
		/// </summary>
		public float Radius => this.localScale.x * BodySize;

		/// <summary>
		/// Level 0 with initial spacing: 0.525 × 0.62 ≈ 0.33 between nodes.
		/// </summary>
		private float Gap => this.Radius * (0.5f + this.space);

		private float Dt => Time.deltaTime * this.visibleMoveMul;

		private static Vector3 Dir(float angle) => new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));

		/// <summary>
		/// Index -1 is the head, letting loops from -1 cover head and bodies alike.
		/// </summary>
		private SnakeBody Node(int i) => i < 0 ? this.head : this.bodies[i];

		/// <summary>
		/// Renders exist only while visible; they are taken from and returned to pools.
		/// </summary>
		private void Show(SnakeBody b, bool isVisible)
		{
			if (isVisible && b.render == null)
			{
				b.render = MonoPools.pools.SpawnSnakeBody(b, this.skin);
				b.render.RenderUpdate(b);
			}
			else if (!isVisible && b.render != null)
			{
				MonoPools.Ins.DeSpawn(b.render.gameObject);
				b.render = null;
			}
		}

		/// <summary>
		/// Score and nutrition both clamp at zero, and length and level are recomputed after every
		/// change.
		/// </summary>
		public void AddScore(int pts)
		{
			this.score = Mathf.Max(0, this.score + pts);
			this.nutrition = Mathf.Max(0, this.nutrition + pts);
			if (this.isCharacter)
			{
				SnakeData.Ins.SetScore(this.score);
			}
			this.JudgeGrowUp();
		}

		/// <summary>
		/// Picks a random food id; nothing drops if the node has no current region.
		/// </summary>
		private void DropFood(SnakeBody b, int val)
		{
			b.currentRegion?.NewFoodFromPool(SnakeConfig.FoodFood[Random.Range(0, SnakeConfig.FoodFood.Count)], FoodType.DieBody, b.position, true, this.BuildIndex, val);
		}

		/// <summary>
		/// A timer at or below zero is inactive. Otherwise it counts down and reports true only on
		/// the tick it crosses zero, after which it stays inactive.
		/// </summary>
		private bool BotTick(ref float time, FoodId bot)
		{
			if (time <= 0f || (time -= this.Dt) > 0f)
			{
				return false;
			}
			if (this.isCharacter)
			{
				SnakeGame.Ins.OnBotShowHide(bot, false);
			}
			return true;
		}

		/// <summary>
		/// Hiding first returns every render to its pool; then the shield, marker, head region
		/// entry and all bodies are released.
		/// </summary>
		public void Release()
		{
			if (this.isVisible)
			{
				this.SetVisible(false);
			}
			this.OnDunOver();
			if (this.minPoint != null)
			{
				Object.Destroy(this.minPoint);
				this.minPoint = null;
			}
			SnakeMap.Ins.RemoveSnakeFromRegion(this.head);
			this.SubBody(this.bodyCount);
		}
	}
}
