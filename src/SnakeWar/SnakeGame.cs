using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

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
		public GameStatus status = GameStatus.UnStart;
		[NonSerialized]public static int myBodyLen = 0;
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
		public static int FrameIndex;
		public static int FrameInterval;
		public static int FrameComp;
		/// <summary>
		/// 现在在显示新手礼包吗
		/// </summary>
		public static bool IsGiftShow;
		public readonly List<SnakeObj> snakes = new List<SnakeObj>();
		private readonly List<SnakeObj> diesTmp = new List<SnakeObj>();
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
		private int bcCount;
		private int bcIndex;
		private readonly List<int> tmpRadarDelList = new List<int>();
		
		private int tmpBuildAiNum;
		private readonly List<string> nicks = new List<string>
		{
			"Chicken_Dog",
		};

		public Image uiC1;
		public Image uiC2;
		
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
		private long lastTopUpdate;
		
		private bool isTiming;
		/// <summary>
		/// 倒计时用变量
		/// </summary>
		private float timeLast;
		private int timeLastSec;
		
		
		private const int ShrinkCount = 3;
		public static int ShrinkIndex;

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
		public static bool IsShrinking { get; private set; }
		public SnakeData Data
		{
			get
			{
				return null;
			}
		}
		
		private void Awake()
		{
		}

		public void OnCreate(SnakeAct ctx)
		{
		}

		public void GameStart(PlayMold mold)
		{
		}
		
		public void BuildCharacter( bool isRevive = false)
		{
		}

		/// <summary>
		/// 生成玩家贪吃蛇
		/// </summary>
		public void BuildPlayAI() {
		}
		
		/// <summary>
		/// 游戏开始执行
		/// </summary>
		public void MoldOnGameStart()
		{
		}

		public void GameOver(float delay = 1f,bool isNum1 = false)
		{
		}
		
		public void OnSnakeBeDefeated(SnakeObj obj)
		{
		}

		public void ReBorn(SnakeObj previous)
		{
		}

		public void OnReviveOk()
		{
		}

		public void GameExit()
		{
		}

		public void CheckRevive()
		{
		}

		private void GameRevive()
		{
		}

		private void Update()
		{
		}

		private void JoystickExecuted(Vector2 dir)
		{
		}

		public void AIUpdate()
		{
		}

		public SnakeObj BuildOneRandom(Vector3 pos, int style, int nutrition)
		{
			return null;
		}

		private string GetNick(int nutrition)
		{
			return null;
		}


		public void ShowBot(FoodId bot)
		{
		}

		private void OnBotShowHide(FoodId bot, bool show = true)
		{
		}

		#region 王者战斗起始

		public void BattleGameStart()
		{
		}

		public void BattleGameOver()
		{
		}

		public void ShrinkCCStart(float time)
		{
		}
		public void BattleCircleInit()
		{
		}
		#endregion

		
		private void FixedUpdate()
		{
		}
		
		public void OnKillOne()
		{
		}
		
		private void UIBattleSync()
		{
		}

		public void AIAddFood()
		{
		}

		public void AIBodyCfgReset()
		{
		}
		public void AIBodyCfgCheck()
		{
		}

		public void BuildPlayFood()
		{
		}
		
		public void FoodUpdate()
		{
		}

		private void ViewRegionUpdate()
		{
		}
		
		public bool IsOutCamera(SnakeEntity obj, float radius)
		{
			bool c = default;
			c = false;
			return c;
		}
		
		private void MoldUpdate()
		{
		}

		/// <summary>
		/// 王者猎杀缩圈
		/// </summary>
		private void CheckShrink()
		{
		}
		

		public void UIOnGameStart()
		{
		}
		public void TipKill()
		{
		}

		public void TipBeKill(string name)
		{
		}

		public void TipTop10()
		{
		}
		
		public void TipCoin()
		{
		}

		public void TipToast(Sprite sprite,string text)
		{
		}

		public void OnBtnBack()
		{
		}

		static SnakeGame()
		{
			
		}
	}
}
