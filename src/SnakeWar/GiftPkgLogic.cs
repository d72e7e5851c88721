using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SnakeWar
{
	public class GiftPkgLogic : MonoBehaviour
	{
		public bool  isOpen { get; private set; }

		public int nextPop { get; private set; }

		public float timeLast { get; private set; }

		public  GiftCfgItem item { get; private set; }

		public void OnEnterHome()
		{
		}

		private void PkgInfoSet()
		{
		}

		private void Update()
		{
		}

		public void TurnNextPkg()
		{
		}

		public static void SetUITimer(int time, Text lbl)
		{
		}

		public static string FormatTime(int seconds)
		{
			return null;
		}

		public static GiftPkgLogic Ins { get; private set; }

		private void Awake()
		{
		}

		public GiftConfig config;

		private const int OpenPlayTime = 7;

		private const int PopPerTime = 4;

		private const int HourSec = 3600;

		public UIButton btnGiftPkg;

		private long timeTarget;

		private int currIdx;

		private const string TimeFormat1 = "{dd:HH:mm}";

		private const string TimeFormat2 = "{HH:MM:ss}";

		private const string KeyGiftPkgOpen = "KeyGiftPkgOpen";

		private const string KeyGiftPkgId = "KeyGiftPkgId";

		private const string KeyGPTimeTarget = "KeyGPTimeTarget";

		private const string KeyNextPopTurn = "KeyNextPopTurn";
	}
}
