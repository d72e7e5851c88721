/*
 * Runs one snake match in a Unity scene. Awake sets the shared statics, OnCreate loads config and
 * names, and GameStart builds the map, food, the player snake and the AI snakes before switching
 * status to Playing. FixedUpdate moves every snake, runs AI on staggered frames, grows off-screen
 * AI and updates food, then removes snakes that died during the step and respawns AI outside
 * battle mode. Update advances the millisecond clock Now and, only while Playing, runs the timer
 * or shrink-zone logic, region visibility, ranking refresh and radar expiry. GameOver and GameExit
 * close the match, and GameExit resets everything for the next start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace SnakeWar
{
	public class SnakeGame:UnityEngine.MonoBehaviour
	{
		[NonSerialized]public SnakeAct ctx;
		public Transform ui;
		public Transform ai;
		public Transform dieBreath;
		public SnakeObj character;
		public SnakeCamera Camera;
		public GameStatus status = GameStatus.Waiting;
		[NonSerialized]public static int myBodyLen = 0;
		/// <summary>
		/// Fallback body config, used when BodyConfig has no items or no item with the wanted id;
		/// the player snake is always built from it.
		/// </summary>
		private static readonly BodyCfgItem body0 = new BodyCfgItem(
			Sizeall: new float[]{24f,32f,42f,49f,61f},
			Bspeed : new float[]{8.16f,8.50f,8.84f},
			Aspeed : new float[]{12.96f,13.32f,13.68f}
		);
		private long PlayTimeId;
		/// <summary>
		/// 现在的时间
		/// </summary>
		public static long Now;
		/// <summary>
		/// Counts fixed steps taken while the status is Playing or Reviving.
		/// </summary>
		public static int FrameIndex;
		/// <summary>
		/// Set to 3 in Awake, so each AI snake thinks on one fixed step in three.
		/// </summary>
		public static int FrameInterval;
		/// <summary>
		/// Cycles 0, 1, 2, 0 … each AIUpdate; an AI snake runs when BuildIndex % FrameInterval
		/// equals it, which spreads AI cost across steps.
		/// </summary>
		public static int FrameComp;
		/// <summary>
		/// 现在在显示新手礼包吗
		/// </summary>
		public static bool IsGiftShow;
		/// <summary>
		/// All snakes, including the player; dead ones are removed only at the end of FixedUpdate.
		/// </summary>
		public readonly List<SnakeObj> snakes = new List<SnakeObj>();
		/// <summary>
		/// Deaths queue here so that removal happens after the update loop has finished walking the
		/// snakes list.
		/// </summary>
		private readonly List<SnakeObj> diesTmp = new List<SnakeObj>();
		/// <summary>
		/// Maps a dead AI's BuildIndex to the whole second at which its mini-map marker expires
		/// (Now/1000 + RadarDieSec).
		/// </summary>
		public readonly Dictionary<int,int> diesRadar = new Dictionary<int, int>();
		public readonly Dictionary<int,Vector3> diesRadarPos = new Dictionary<int, Vector3>();
		public static int eatNutrition;
		public static SnakeSkin mySkin;
		/// <summary>
		/// 重新生成自己的大概位置偏差
		/// </summary>
		public static int deltaBornX;
		public static int deltaBornY;
		[SerializeField]
		public BodyConfig BodyConfig;
		[NonSerialized]
		public BodyCfgItem bodyCfg;
		/// <summary>
		/// Position inside the current turns row; bcIndex selects the row modulo the row count.
		/// </summary>
		private int bcCount;
		private int bcIndex;
		/// <summary>
		/// Keys are gathered first because removing from diesRadar while enumerating it would
		/// throw.
		/// </summary>
		private readonly List<int> tmpRadarDelList = new List<int>();
		
		private int tmpBuildAiNum;
		private readonly List<string> nicks = new List<string>
		{
			"Chicken_Dog",
		};

		public Image uiC1;
		public Image uiC2;
		
		/// <summary>
		/// Sized in ZoneApply: mapC1 is the current zone, mapC2 is the next zone (0.6 of it), and
		/// mapC3 is the whole map.
		/// </summary>
		public BoxCollider2D mapC1;
		public BoxCollider2D mapC2;
		public BoxCollider2D mapC3;
		public UIAtlas lblKill;
		public BattleMask bMask;
		public GameObject tipDanger;
		private int killNum = 0;
		/// <summary>
		/// 缩圈用变量
		/// </summary>
		private float widthHalf;
		private float heightHalf;
		/// <summary>
		/// 游戏中所有地图子区域 key地图区域名称  数据坐标值转换为视角坐标
		/// </summary>
		private readonly Dictionary<string, SnakeRegion> viewRegion = new Dictionary<string, SnakeRegion>();
		/// <summary>
		/// 缓存数据坐标和视角坐标之间比较的结果
		/// </summary>
		private readonly Dictionary<string, string> cmpRegions = new Dictionary<string, string>();
		/// <summary>
		/// 缓存临时子地图区域
		/// </summary>
		private readonly List<string> tmpRegions = new List<string>();
		public UIAtlas timing;
		public UIAtlas shrinkTip;
		public Transform topBattle;
		[NonSerialized]public long beginTime = 0;
		/// <summary>
		/// Ranking UI refreshes at most once per 1000 ms of Now.
		/// </summary>
		private long lastTopUpdate;
		
		private bool isTiming;
		/// <summary>
		/// 倒计时用变量
		/// </summary>
		private float timeLast;
		/// <summary>
		/// Starts at -1 so the first ModeUpdate always writes the timer label.
		/// </summary>
		private int timeLastSec;
		
		
		private const int ShrinkCount = 3;
		public static int ShrinkIndex;

		/// <summary>
		/// Shrink i starts once the living count drops to ShrinkTrigger[i] or fewer. With 5 alive,
		/// the first shrink begins after an 8 s countdown; the third one has a 0 s countdown.
		/// </summary>
		private static readonly int[] ShrinkTrigger = {
			5,
			3,
			2
		};
		private static readonly int[] ShrinkTime = {
			8,
			6,
			0
		};
		
		public UIJoystick joystick;
		public Transform bottles;
		public MinMap minMap;
		public SnakeGameUiFlyScore flyScore;
		public SnakeTopPlayers topPlayers;
		public UIAtlas tipToast;
		public GameTask task;
		public GameObject dunpai;
		public GameObject mul10;
		
		public static SnakeGame Ins { get; private set; }
		
		public bool isBattle { get; private set; }
		/// <summary>
		/// True only while the zone-scaling tween runs, not during its countdown.
		/// </summary>
		public static bool IsShrinking { get; private set; }
		public SnakeData Data
		{
			get
			{
				return SnakeData.Ins;
			}
		}
		
		private void Awake()
		{
			// The statics are set here, before OnCreate or GameStart read them, and the in-game UI
			// stays hidden until a match starts.
			SnakeGame.Ins = this;
			SnakeGame.FrameInterval = 3;
			SnakeGame.deltaBornX = SnakeGame.deltaBornY = 5;
			SnakeGame.eatNutrition = 1;
			this.ui.gameObject.SetActive(false);
		}

		public void OnCreate(SnakeAct ctx)
		{
			this.ctx = ctx;
			SnakeItems.ReadConfig();
			SnakeObj.InitGrowUp();
			// Resource nicknames are appended after the built-in entry, and GetNick picks
			// uniformly from the combined list.
			this.nicks.AddRange(ResSnake.Ins.nicks);
			this.joystick.onExecuted += this.JoystickExecuted;
			SnakeData.Ins.LoadOwnInfo();
		}

		/// <summary>
		/// Order matters: the map must exist before food and spawns, and the character must exist
		/// before AI, because RandomPos(AwayDist) measures distance from the character's head.
		/// AIBodyCfgReset rewinds the turn cursor so the first row sets the AI count.
		/// </summary>
		public void GameStart(PlayMode mode)
		{
			this.Data.OnGameStart(mode);
			this.isBattle = mode == PlayMode.Battle;
			SnakeGame.ShrinkIndex = this.killNum = 0;
			SnakeGame.IsShrinking = false;
			SnakeGame.Now = (long)(Time.time * 1000f);
			this.beginTime = this.lastTopUpdate = SnakeGame.Now;
			ResSnake.Ins.FoodFace = StorageSnake.GetOptFace();
			this.ui.gameObject.SetActive(true);
			this.UIOnGameStart();
			this.AIBodyCfgReset();
			this.BuildPlayFood();
			this.BuildCharacter();
			this.BuildPlayAI();
			// With ten or fewer snakes the player already ranks in the top ten, so the top-ten
			// toast is pre-marked as shown.
			this.top10Tip = this.snakes.Count <= 10;
			this.ModeOnGameStart();
			this.status = GameStatus.Playing;
			SoundMgr.MusicPlay(false, ResSnake.Ins.sMusicRoom);
		}
		
		/// <summary>
		/// On revive, the new head lands near the old head and is clamped into the map, and the
		/// score restarts at half of Data.score with integer division (101 gives 50). A fresh start
		/// uses a random position and a score of 0.
		/// </summary>
		public void BuildCharacter( bool isRevive = false)
		{
			SnakeObj s = new SnakeObj();
			s.isCharacter = true;
			s.Init(this.ItemOf(SnakeGame.body0, 0, 0));
			s.head.position = isRevive ? SnakeGame.InMap(this.character.head.position + new Vector3(Random.Range(-SnakeGame.deltaBornX, SnakeGame.deltaBornX), Random.Range(-SnakeGame.deltaBornY, SnakeGame.deltaBornY))) : this.RandomPos(0f);
			s.OnBuild(SnakeGame.mySkin, isRevive ? this.Data.score / 2 : 0, OwnInfo.Ins.nick);
			s.PlayStart(isRevive);
			this.snakes.Add(s);
			this.character = s;
			this.Camera.target = s;
		}

		/// <summary>
		/// 生成玩家贪吃蛇
		/// </summary>
		public void BuildPlayAI() {
			// The AI count equals the length of the current turns row. Each AIBodyCfgCheck picks
			// that snake's body config and moves the cursor. The style is 0 to 2 because the
			// integer Random.Range excludes its maximum.
			List<List<int>> turns = this.Turns();
			int n = turns.Count > 0 ? turns[this.bcIndex % turns.Count].Count : 0;
			for (int i = 0; i < n; i++)
			{
				this.AIBodyCfgCheck();
				this.BuildOneRandom(this.RandomPos(AwayDist), Random.Range(0, 3), this.bodyCfg.food);
				this.tmpBuildAiNum++;
			}
		}
		
		/// <summary>
		/// 游戏开始执行
		/// </summary>
		public void ModeOnGameStart()
		{
			this.isTiming = this.Data.mode == PlayMode.Timing;
			this.timeLast = TimingSeconds;
			this.timeLastSec = -1;
			if (this.isBattle)
			{
				this.BattleGameStart();
			}
		}

		/// <summary>
		/// The status guard makes repeated calls harmless. A dead player ranks as 1 plus the number
		/// of living snakes with a higher score; a living player keeps the rank SortRank just gave.
		/// The pop-up tween is targeted at this, so DOKill in GameExit cancels it.
		/// </summary>
		public void GameOver(float delay = 1f,bool isNum1 = false)
		{
			if (this.status == GameStatus.GameOver)
			{
				return;
			}
			this.status = GameStatus.GameOver;
			this.SortRank();
			this.Data.rank = this.character.isDie ? 1 + this.Alive(s => s.score > this.Data.score) : this.character.rank;
			this.Data.OnGameOver();
			AnaLog.GameOver(this.Data.survival);
			SoundMgr.SoundPlay2D(ResSnake.Ins.sGameOver);
			DOVirtual.DelayedCall(delay, () => this.ctx.PopUpUI(isNum1 ? ResSnake.Ins.layVictory : ResSnake.Ins.layGameOver)).SetTarget(this);
		}
		
		/// <summary>
		/// An AI death is queued for removal, and while the player's radar is on it also gets a
		/// mini-map marker for RadarDieSec seconds, keyed by BuildIndex. A player death ends a
		/// battle match, and in other modes it shows who made the kill and offers a revive.
		/// </summary>
		public void OnSnakeBeDefeated(SnakeObj obj)
		{
			this.diesTmp.Add(obj);
			if (obj == this.character)
			{
				if (this.isBattle)
				{
					this.BattleGameOver();
					return;
				}
				if (obj.killer != null)
				{
					this.TipBeKill(obj.killer.roleName);
				}
				this.CheckRevive();
			}
			else if (this.character.botRadar)
			{
				GameObject go = this.minMap.AddPoint(ResSnake.Ins.spMinMapTran);
				this.minMap.SetPoint(go, obj.head.position);
				this.diesRadar[obj.BuildIndex] = (int)(SnakeGame.Now / 1000L) + RadarDieSec;
				this.diesPoint[obj.BuildIndex] = go;
			}
		}

		/// <summary>
		/// The new snake reuses the old one's data, skin, name and nutrition, and spawns at least
		/// AwayDist from the player when RandomPos finds such a spot.
		/// </summary>
		public void ReBorn(SnakeObj previous)
		{
			this.snakes.Remove(previous);
			SnakeObj s = new SnakeObj();
			s.Init(previous.data);
			s.Inherit(previous);
			s.head.position = this.RandomPos(AwayDist);
			s.OnBuild(s.skin, s.data.nutrition, s.roleName);
			s.PlayStart(true);
			this.snakes.Add(s);
		}

		public void OnReviveOk()
		{
			this.Data.revive++;
			this.GameRevive();
		}

		/// <summary>
		/// DOKill(false) stops every tween targeted at this, including a pending game-over pop-up
		/// and any shrink countdown.
		/// </summary>
		public void GameExit()
		{
			this.DOKill(false);
			foreach (SnakeObj s in this.snakes)
			{
				s.Release();
			}
			SnakeMap.Ins.EntityReset();
			this.snakes.Clear();
			this.diesTmp.Clear();
			this.diesRadar.Clear();
			this.diesPoint.Clear();
			this.minMap.Clear();
			this.character = null;
			this.Camera.target = null;
			this.ui.gameObject.SetActive(false);
			this.status = GameStatus.Waiting;
			this.ctx.home.gameObject.SetActive(true);
			this.ctx.home.Show();
			SoundMgr.MusicPlay(false, ResSnake.Ins.sMusicHall);
		}

		/// <summary>
		/// Reviving keeps FixedUpdate simulating while Update's mode, ranking and radar logic
		/// pauses. With MaxRevive = 1 only one revive is offered per match.
		/// </summary>
		public void CheckRevive()
		{
			this.status = GameStatus.Reviving;
			if (this.Data.revive < MaxRevive)
			{
				this.ctx.PopUpUI(ResSnake.Ins.layRevive);
			}
			else
			{
				this.GameOver();
			}
		}

		/// <summary>
		/// Bottle indicators are hidden and killNum resets, so the kill-streak sound starts again
		/// from the first clip.
		/// </summary>
		private void GameRevive()
		{
			this.status = GameStatus.Playing;
			this.killNum = 0;
			foreach (FoodId bot in SnakeConfig.FoodBot)
			{
				this.OnBotShowHide(bot, false);
			}
			this.BuildCharacter(true);
		}

		private void Update()
		{
			// Now is in milliseconds since startup, taken from Time.time; it updates even when not
			// Playing.
			SnakeGame.Now = (long)(Time.time * 1000f);
			if (this.status != GameStatus.Playing)
			{
				return;
			}
			this.ModeUpdate();
			this.ViewRegionUpdate();
			if (SnakeGame.Now - this.lastTopUpdate >= 1000L)
			{
				this.lastTopUpdate = SnakeGame.Now;
				this.UIBattleSync();
			}
			foreach (KeyValuePair<int, int> kv in this.diesRadar)
			{
				// The stored value is in seconds, so it is multiplied back to milliseconds before
				// comparing with Now.
				if (kv.Value * 1000L <= SnakeGame.Now)
				{
					this.tmpRadarDelList.Add(kv.Key);
				}
			}
			foreach (int id in this.tmpRadarDelList)
			{
				this.diesRadar.Remove(id);
				Object.Destroy(this.diesPoint[id]);
				this.diesPoint.Remove(id);
			}
			this.tmpRadarDelList.Clear();
		}

		private void JoystickExecuted(Vector2 dir)
		{
			if (this.status == GameStatus.Playing && !this.character.isDie)
			{
				// Converts the stick vector to degrees, counter-clockwise from +x; (0, 1) gives
				// 90.
				this.character.TurnDir(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
			}
		}

		/// <summary>
		/// The modulo keeps FrameComp within 0 to FrameInterval-1, so in each step only the AI
		/// snakes whose BuildIndex falls in that slot run their logic.
		/// </summary>
		public void AIUpdate()
		{
			SnakeGame.FrameComp = (SnakeGame.FrameComp + 1) % SnakeGame.FrameInterval;
			foreach (SnakeObj s in this.snakes)
			{
				if (!s.isCharacter && !s.isDie && s.BuildIndex % SnakeGame.FrameInterval == SnakeGame.FrameComp)
				{
					s.AIUpdate();
				}
			}
		}

		public SnakeObj BuildOneRandom(Vector3 pos, int style, int nutrition)
		{
			SnakeObj s = new SnakeObj();
			s.Init(this.ItemOf(this.bodyCfg, style, nutrition));
			s.head.position = pos;
			ResSnake r = ResSnake.Ins;
			// Eye, mouth and colour indexes fall within each resource list's bounds because the
			// integer Random.Range excludes the count.
			s.OnBuild(new SnakeSkin { eye = Random.Range(0, r.eyes.Count), mouth = Random.Range(0, r.mouths.Count), currentColorIndex = Random.Range(0, r.colors.Count) }, nutrition, this.GetNick(nutrition));
			s.PlayStart();
			this.snakes.Add(s);
			return s;
		}

		private string GetNick(int nutrition)
		{
			return this.nicks[Random.Range(0, this.nicks.Count)];
		}


		public void ShowBot(FoodId bot)
		{
			this.OnBotShowHide(bot, true);
		}

		public void OnBotShowHide(FoodId bot, bool show = true)
		{
			// Bottle UI children must follow FoodId order starting at BotMagnetic, which maps to
			// child 0.
			this.bottles.GetChild(bot - FoodId.BotMagnetic).gameObject.SetActive(show);
		}

		#region 王者战斗起始

		public void BattleGameStart()
		{
			this.BattleCircleInit();
			SnakeGame.ShrinkIndex = 0;
		}

		public void BattleGameOver()
		{
			bool win = !this.character.isDie && this.Alive(null) == 1;
			if (win)
			{
				SoundMgr.SoundPlay2D(ResSnake.Ins.sShrinkVictory);
			}
			this.GameOver(1f, win);
		}

		public void ShrinkCCStart(float time)
		{
			this.shrinkTip.gameObject.SetActive(true);
			// The countdown tween goes from time down to 0 over time seconds and shows its
			// ceiling. It then scales the half extents captured at that moment from ×1 to ×0.6
			// over 5 s, so 50×50 becomes 30×30 and a later shrink starts from 30.
			DOVirtual.Float(time, 0f, time, v => this.shrinkTip.SetText(GameApp.GetLangText("Battle.ShrinkCutdown", ((int)Math.Ceiling(v)).ToString()))).SetTarget(this).SetEase(Ease.Linear).OnComplete(() =>
			{
				SnakeGame.IsShrinking = true;
				this.shrinkTip.SetText(LocalizationManager.GetTermTranslation("Battle.Shrinking"));
				float w = this.widthHalf, h = this.heightHalf;
				DOVirtual.Float(1f, ShrinkMul, ShrinkDuration, k =>
				{
					this.widthHalf = w * k;
					this.heightHalf = h * k;
					this.ZoneApply();
				}).SetTarget(this).OnComplete(() =>
				{
					SnakeGame.IsShrinking = false;
					this.shrinkTip.gameObject.SetActive(false);
				});
			});
		}
		public void BattleCircleInit()
		{
			// The zone begins as the full map.
			this.widthHalf = SnakeMap.MapRight;
			this.heightHalf = SnakeMap.MapTop;
			this.ZoneApply();
		}
		#endregion

		
		/// <summary>
		/// Dead snakes are removed after all updates, AI, food and growth have run for this step.
		/// Outside battle mode each removed AI is respawned right away, which keeps the AI count
		/// steady.
		/// </summary>
		private void FixedUpdate()
		{
			if (this.status != GameStatus.Playing && this.status != GameStatus.Reviving)
			{
				return;
			}
			SnakeGame.FrameIndex++;
			for (int i = 0; i < this.snakes.Count; i++)
			{
				this.snakes[i].ObjUpdate();
			}
			this.AIUpdate();
			this.AIAddFood();
			this.FoodUpdate();
			foreach (SnakeObj d in this.diesTmp)
			{
				this.snakes.Remove(d);
				if (d != this.character && !this.isBattle)
				{
					this.ReBorn(d);
				}
			}
			this.diesTmp.Clear();
		}
		
		public void OnKillOne()
		{
			this.killNum++;
			this.Data.kills++;
			this.lblKill.SetText(this.Data.kills.ToString());
			this.TipKill();
			// The clip index is min(killNum, 5) - 1, so kills 1 to 5 each get their own sound and
			// later kills repeat the fifth.
			SoundMgr.SoundPlay2D(ResSnake.Ins.sKill1to5[Mathf.Min(this.killNum, 5) - 1]);
		}
		
		private void UIBattleSync()
		{
			List<SnakeObj> list = this.SortRank();
			if (this.isBattle)
			{
				this.topBattle.Find("alive").GetComponent<Text>().text = list.Count.ToString();
				this.topBattle.Find("kill").GetComponent<Text>().text = this.Data.kills.ToString();
			}
			this.topPlayers.Refresh(list, this.character);
			// The top-ten toast fires at most once per match, the first time a living player
			// reaches rank 10 or better.
			if (!this.top10Tip && !this.character.isDie && this.character.rank <= 10)
			{
				this.top10Tip = true;
				this.TipTop10();
			}
		}

		public void AIAddFood()
		{
			foreach (SnakeObj s in this.snakes)
			{
				// Only AI snakes that are alive and off-screen gain score here. Random.Range(0, n)
				// == 0 has a 1 in n chance, where n is drawn from minMove.x to maxMove.y - 1 (20
				// to 59 with the defaults).
				if (!s.isCharacter && !s.isDie && !s.isVisible && Random.Range(0, Random.Range(s.data.minMove.x, s.data.maxMove.y)) == 0)
				{
					s.AddScore(SnakeGame.eatNutrition);
				}
			}
		}

		public void AIBodyCfgReset()
		{
			this.bcIndex = this.bcCount = 0;
			// Falls back to body0 when there is no config asset or the list is empty.
			this.bodyCfg = this.BodyConfig?.items?.FirstOrDefault() ?? SnakeGame.body0;
		}
		/// <summary>
		/// Walks the turns table row by row. With rows [[1,2],[3]], successive calls select ids 1,
		/// 2, 3, then 1 again, and bcIndex wraps modulo the row count.
		/// </summary>
		public void AIBodyCfgCheck()
		{
			List<List<int>> turns = this.Turns();
			if (turns.Count == 0)
			{
				return;
			}
			List<int> row = turns[this.bcIndex % turns.Count];
			int id = row[this.bcCount];
			this.bodyCfg = this.BodyConfig?.items?.Find(x => x.id == id) ?? SnakeGame.body0;
			if (++this.bcCount >= row.Count)
			{
				this.bcCount = 0;
				this.bcIndex++;
			}
		}

		public void BuildPlayFood()
		{
			this.ctx.map.Init(MapRadius);
			SnakeMap.Ins.Init(this.ctx.map);
			foreach (SnakeRegion r in SnakeMap.Ins.regions.Values)
			{
				r.SetBorder(0);
			}
			this.widthHalf = SnakeMap.MapRight;
			this.heightHalf = SnakeMap.MapTop;
			SnakeRegion any = SnakeMap.Ins.regions.Values.First();
			for (int i = 0; i < BottleNum + CoinNum + CandyNum; i++)
			{
				// Indexes 0 to 11 cycle through the bottle ids, 12 to 31 are coins, and the
				// remaining 400 take FoodFood[i % count]. Every item goes in through the first
				// region.
				FoodId fid = i < BottleNum ? SnakeConfig.FoodBot[i % SnakeConfig.FoodBot.Count] : i < BottleNum + CoinNum ? FoodId.Coin : SnakeConfig.FoodFood[i % SnakeConfig.FoodFood.Count];
				any.NewFoodFromPool(fid, FoodType.Candy, this.RandomPos(0f));
			}
		}
		
		public void FoodUpdate()
		{
			foreach (SnakeRegion r in SnakeMap.Ins.regions.Values)
			{
				r.OnUpdate();
			}
		}

		private void ViewRegionUpdate()
		{
			Rect v = this.Camera.View;
			this.tmpRegions.Clear();
			// The query is centred on the camera view rect, and every region not returned is set
			// invisible.
			SnakeMap.Ins.GetCoverRegion(new Vector2(v.x + v.width / 2f, v.y + v.height / 2f), this.tmpRegions, v.width, v.height);
			foreach (KeyValuePair<string, SnakeRegion> kv in SnakeMap.Ins.regions)
			{
				kv.Value.SetVisible(this.tmpRegions.Contains(kv.Key));
			}
		}
		
		public bool IsOutCamera(SnakeEntity obj, float radius)
		{
			Rect v = this.Camera.View;
			Vector3 p = obj.position;
			// True only when the whole circle of this radius lies outside the view rect; partial
			// overlap counts as on-camera.
			return p.x + radius < v.x || p.x - radius > v.x + v.width || p.y + radius < v.y || p.y - radius > v.y + v.height;
		}
		
		private void ModeUpdate()
		{
			if (this.isTiming)
			{
				this.timeLast -= Time.deltaTime;
				// The ceiling makes 0.2 s left still show 1, and the 0 floor keeps the label from
				// going negative.
				int sec = Mathf.Max(0, (int)Math.Ceiling(this.timeLast));
				if (sec != this.timeLastSec)
				{
					this.timeLastSec = sec;
					this.timing.SetText(sec.TimerToMMSS());
				}
				if (this.timeLast <= 0f)
				{
					this.SortRank();
					// The player wins the timed mode only if alive and ranked 1 after the final
					// sort.
					this.GameOver(1f, !this.character.isDie && this.character.rank == 1);
				}
			}
			if (this.isBattle)
			{
				this.CheckShrink();
				this.tipDanger.SetActive(this.character.isInToxin);
				if (this.Alive(null) <= 1)
				{
					this.BattleGameOver();
				}
			}
		}

		/// <summary>
		/// 王者猎杀缩圈
		/// </summary>
		private void CheckShrink()
		{
			// The shrinkTip check allows only one countdown or shrink at a time, and ShrinkIndex
			// is post-incremented so each trigger fires once.
			if (SnakeGame.ShrinkIndex < ShrinkCount && !this.shrinkTip.gameObject.activeSelf && this.Alive(null) <= ShrinkTrigger[SnakeGame.ShrinkIndex])
			{
				SoundMgr.SoundPlay2D(ResSnake.Ins.sShrinkTip);
				this.ShrinkCCStart(ShrinkTime[SnakeGame.ShrinkIndex++]);
			}
		}
		

		public void UIOnGameStart()
		{
			this.lblKill.SetText("0");
			for (int i = 0; i < this.bottles.childCount; i++)
			{
				this.bottles.GetChild(i).gameObject.SetActive(false);
			}
			this.tipDanger.SetActive(false);
			this.tipToast.gameObject.SetActive(false);
			this.timing.gameObject.SetActive(this.Data.mode == PlayMode.Timing);
			this.shrinkTip.gameObject.SetActive(false);
			this.topBattle.gameObject.SetActive(this.isBattle);
			this.bMask.Show(this.isBattle);
			this.uiC1.gameObject.SetActive(this.isBattle);
			this.uiC2.gameObject.SetActive(this.isBattle);
			this.dunpai.SetActive(this.Data.propDun);
			this.mul10.SetActive(this.Data.scoreMul > 1);
			this.joystick.gameObject.SetActive(StorageSnake.GetOptJoystick());
		}
		public void TipKill()
		{
			this.TipToast(ResSnake.Ins.icoTipKill, ScriptLocalization.GameToastKillOne);
		}

		public void TipBeKill(string name)
		{
			this.TipToast(ResSnake.Ins.icoTipBeKill, GameApp.GetLangText("GameToast.BeKill", name));
		}

		public void TipTop10()
		{
			this.TipToast(ResSnake.Ins.icoTipTop, ScriptLocalization.GameToastTopTen);
		}
		
		public void TipCoin()
		{
			this.TipToast(ResSnake.Ins.icoTipCoin, ScriptLocalization.GameToastGet1Coin);
		}

		public void TipToast(Sprite sprite,string text)
		{
			this.tipToast.icon.sprite = sprite;
			this.tipToast.SetText(text);
			this.tipToast.gameObject.SetActive(true);
			CanvasGroup cg = this.tipToast.GetComponent<CanvasGroup>();
			this.tipToast.DOKill(false);
			DOVirtual.Float(TipTime, 0f, TipTime, t => cg.alpha = Mathf.Min(1f, t / TipFade)).SetTarget(this.tipToast).OnComplete(() => this.tipToast.gameObject.SetActive(false));
		}

		public void OnBtnBack()
		{
			if (this.status == GameStatus.Playing)
			{
				this.ctx.PopUpUI(ResSnake.Ins.layGameExit);
			}
		}

		private bool top10Tip;

		private readonly Dictionary<int, GameObject> diesPoint = new Dictionary<int, GameObject>();

		private const float MapRadius = 50f;

		private const int TimingSeconds = 180;

		private const int MaxRevive = 1;

		private const int RadarDieSec = 5;

		private const float ShrinkMul = 0.6f;

		private const float ShrinkDuration = 5f;

		private const float TipTime = 2f;

		private const float TipFade = 0.5f;

		private const float AwayDist = 20f;

		/// <summary>
		/// Spawn and clamp margin kept inside the map edge.
		/// </summary>
		private const float SpawnPad = 10f;

		private const int BottleNum = 12;

		private const int CoinNum = 20;

		private const int CandyNum = 400;

		private static readonly Vector2Int BornLen = new Vector2Int(6, 10);

		private static readonly Vector2Int AiMoveMin = new Vector2Int(20, 30);

		private static readonly Vector2Int AiMoveMax = new Vector2Int(40, 60);

		private static readonly Vector2 AvoidParam = new Vector2(0.5f, 0.5f);

		public bool InZone(Vector3 p, float pad)
		{
			// A strict box test on absolute coordinates, so the zone is centred on the origin; pad
			// narrows it on every side.
			return Mathf.Abs(p.x) < this.widthHalf - pad && Mathf.Abs(p.y) < this.heightHalf - pad;
		}

		private int Alive(Func<SnakeObj, bool> match)
		{
			return this.snakes.Count(s => !s.isDie && (match == null || match(s)));
		}

		private List<SnakeObj> SortRank()
		{
			// Ranks are 1-based over living snakes by descending score; dead snakes keep whatever
			// rank they last had.
			List<SnakeObj> list = this.snakes.Where(s => !s.isDie).OrderByDescending(s => s.score).ToList();
			for (int i = 0; i < list.Count; i++)
			{
				list[i].rank = i + 1;
			}
			return list;
		}

		private List<List<int>> Turns()
		{
			return this.Data.mode == PlayMode.Timing ? SnakeItems.TurnTiming : this.isBattle ? SnakeItems.TurnBattle : SnakeItems.TurnEndless;
		}

		private SnakeItem ItemOf(BodyCfgItem c, int style, int nutrition)
		{
			return new SnakeItem
			{
				name = c.id,
				nutrition = nutrition,
				maxBody = c.body,
				safeRadius = c.safe,
				judgeRadius = c.judge,
				born = SnakeGame.BornLen,
				minMove = SnakeGame.AiMoveMin,
				maxMove = SnakeGame.AiMoveMax,
				style = style,
				avoidWeight = new List<Vector2Int> { new Vector2Int(0, c.weight1), new Vector2Int(1, c.weight2), new Vector2Int(2, c.weight3) },
				avoidParam = new List<Vector2> { SnakeGame.AvoidParam },
				attackProb = c.attach,
				attackCD = c.cd
			};
		}

		private static Vector3 InMap(Vector3 p)
		{
			// MapRight bounds both axes, so the clamp region is a square.
			float r = SnakeMap.MapRight - SpawnPad;
			return new Vector3(Mathf.Clamp(p.x, -r, r), Mathf.Clamp(p.y, -r, r));
		}

		private Vector3 RandomPos(float away)
		{
			float r = SnakeMap.MapRight - SpawnPad;
			Vector3 p = default(Vector3);
			// Makes up to 20 tries to land at least away from the player. If every try is too
			// close, the last sample is returned anyway, and with no character the first sample is
			// used.
			for (int i = 0; i < 20; i++)
			{
				p = new Vector3(Random.Range(-r, r), Random.Range(-r, r));
				if (this.character == null || (p - this.character.head.position).magnitude >= away)
				{
					break;
				}
			}
			return p;
		}

		private void ZoneApply()
		{
			// The zone size is the full width and height; mini-map images scale it by
			// MinMapPosMul, and the next-zone preview applies ShrinkMul as well.
			Vector2 z = new Vector2(this.widthHalf, this.heightHalf) * 2f;
			this.bMask.SetZone(this.widthHalf, this.heightHalf);
			this.mapC1.size = z;
			this.mapC2.size = z * ShrinkMul;
			this.mapC3.size = new Vector2(SnakeMap.MapRight, SnakeMap.MapTop) * 2f;
			this.uiC1.rectTransform.sizeDelta = z * SnakeMap.MinMapPosMul;
			this.uiC2.rectTransform.sizeDelta = z * (ShrinkMul * SnakeMap.MinMapPosMul);
		}
	}
}
