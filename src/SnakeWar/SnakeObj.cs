using System.Collections.Generic;
using UnityEngine;

namespace SnakeWar
{
	public class SnakeObj
	{
		public bool isGlow;

		public int bodyCount;

		public int maxBodyLen;

		public List<Vector2Int> avoidWeight;

		public int avoidWeightTotal;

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

		public readonly int BuildIndex;

		public static int Index;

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

		public static readonly List<int> GrowUpNutrition;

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

		public const float TargetSpace = 0.57142854f;

		public static float OriginalSpeed;

		public const int AccelerateSpeed = 2;

		public const float MBreathMulMax = 1f;

		public const float MBreathAccMulMin = 0.82f;

		public const float MBreathAccMulDelta = 0.015f;

		public const float MBreathNorMulMin = 0.92f;

		public const float MBreathNorMulDelta = 0.008f;

		public const float BodyRadiusMul = 0.9983999f;

		private long lastSubScoreCheck;

		private float subScoreTime;

		public bool isInToxin;

		public float timeToxin;

		private int totalScore;

		private int totalNutrition;

		public static int OriginalSubScore;

		private static readonly float[] MulSubScore;

		private const float PropCheckInterval = 0.25f;

		private float lastPropCheck;

		private void AddBody(int num)
		{
		}

		private void SubBody(int num)
		{
		}

		public SnakeObj OnBuild(SnakeSkin skin, int score, string roleName)
		{
			return null;
		}

		public void PlayStart(bool isReborn = false)
		{
		}

		public void OnDunOver()
		{
		}

		public void ChangeSpeed(int speedMul)
		{
		}

		public void SetGlow(bool isGlow)
		{
		}

		public void ShieldUpdate()
		{
		}

		private void MinMapUpdate()
		{
		}

		public void BeDefeated()
		{
		}

		public void SetVisible(bool isVisible)
		{
		}

		public void AIUpdate()
		{
		}

		private bool FindFeast(Vector3 headPos)
		{
			return default(bool);
		}

		private void TurnToFeast(Vector2 force, bool isFast = true)
		{
		}

		public void AvoidJudge(SnakeBody tmpBody, Vector2 force, float distance)
		{
		}

		public void AvoidSnake(SnakeBody tmpBody, Vector2 force, float distance)
		{
		}

		public void AttackSnake(SnakeBody head, Vector2 force, float distance)
		{
		}

		public void SafeRadiusAdd()
		{
		}

		private void BottleUpdate()
		{
		}

		private void FxEnlarge()
		{
		}

		private void FxMagnetic()
		{
		}

		private void FxMultiply5()
		{
		}

		private void FxRadar()
		{
		}

		private void FxAgility()
		{
		}

		private void FxAccelerate()
		{
		}

		private void FXBottle(FoodId food)
		{
		}

		public static void InitGrowUp()
		{
		}

		public void EatScore(SnakeFood food)
		{
		}

		public void JudgeGrowUp()
		{
		}

		public void TurnDir(float dir)
		{
		}

		private void CheckDirector()
		{
		}

		private void CheckDie()
		{
		}

		private void OnSelfKillOne()
		{
		}

		private void CheckEatFood()
		{
		}

		private void CheckChangeSize()
		{
		}

		public void Init(SnakeItem data)
		{
		}

		private int BuildLvl(int nature)
		{
			return default(int);
		}

		public SnakeObj Inherit(SnakeObj previous)
		{
			return null;
		}

		public bool LvlUpdate(bool isVisible)
		{
			return default(bool);
		}

		public void CheckRandomMove(SnakeObj obj)
		{
		}

		public Vector3 direction
		{
			get;
			private set;
		}

		public void SubScoreCheck()
		{
		}

		public bool CheckBattleMove()
		{
			bool bbb;
			bbb = default(bool);
			return bbb;
		}

		public void ObjUpdate()
		{
		}

		private void Move()
		{
		}

		public void ObjUpdateHide()
		{
		}

		public void ObjUpdateVisible()
		{
		}

		private void PropCheck()
		{
		}
	}
}
