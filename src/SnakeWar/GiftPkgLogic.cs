/*
 * Runs a rotating gift package that unlocks after enough rounds and then counts down a timer.
 * Awake restores the open flag, the current item index, the timer deadline and the next pop round
 * from Preference, and sets the Ins singleton. OnEnterHome, called on each return to the home
 * screen, opens the package and schedules its pop-ups. It then loads the current item through
 * PkgInfoSet. Update counts down to the deadline and, once it passes, TurnNextPkg moves to the
 * next config item, wrapping to the first, and starts a new countdown.
 */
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

		// The package opens once OpenPlayTime rounds were played; then it pops every PopPerTime rounds.
		public void OnEnterHome()
		{
			int plays = StorageSnake.GetPlayNum();
			if (!this.isOpen && plays >= OpenPlayTime)
			{
				this.isOpen = true;
				// With nextPop equal to plays, the check below passes at once. The seventh round
				// opens the package, shows it, and sets the next pop for round 11.
				this.nextPop = plays;
				Preference.PutBool(KeyGiftPkgOpen, true);
			}
			this.btnGiftPkg.gameObject.SetActive(this.isOpen);
			if (!this.isOpen)
			{
				return;
			}
			this.PkgInfoSet();
			if (plays >= this.nextPop)
			{
				this.nextPop = plays + PopPerTime;
				Preference.PutInt(KeyNextPopTurn, this.nextPop);
				SnakeAct.Ins.PopUpUI(ResSnake.Ins.layGPkg);
			}
		}

		private void PkgInfoSet()
		{
			this.item = this.config.items[this.currIdx];
			if (this.timeTarget == 0L)
			{
				this.timeTarget = DateUtil.CurrentSecondsI() + (long)this.item.time * HourSec;
				Preference.PutLong(KeyGPTimeTarget, this.timeTarget);
			}
		}

		private void Update()
		{
			// item stays null until OnEnterHome has opened the package, so no timer runs before
			// then.
			if (this.item == null)
			{
				return;
			}
			this.timeLast = this.timeTarget - DateUtil.CurrentSecondsI();
			if (this.timeLast <= 0f)
			{
				this.TurnNextPkg();
				return;
			}
			GiftPkgLogic.SetUITimer((int)this.timeLast, this.btnGiftPkg.label);
		}

		public void TurnNextPkg()
		{
			this.currIdx = (this.currIdx + 1) % this.config.items.Count;
			// Clearing the deadline makes PkgInfoSet start a fresh countdown for the new item.
			this.timeTarget = 0L;
			Preference.PutInt(KeyGiftPkgId, this.currIdx);
			this.PkgInfoSet();
		}

		public static void SetUITimer(int time, Text lbl)
		{
			lbl.text = GiftPkgLogic.FormatTime(time);
		}

		// dd:HH:mm from one day up, else HH:mm:ss.
		public static string FormatTime(int seconds)
		{
			int days = seconds / (HourSec * 24);
			int hours = seconds / HourSec % 24;
			int minutes = seconds / 60 % 60;
			if (days > 0)
			{
				return string.Format("{0:D2}:{1:D2}:{2:D2}", days, hours, minutes);
			}
			return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds % 60);
		}

		public static GiftPkgLogic Ins { get; private set; }

		private void Awake()
		{
			GiftPkgLogic.Ins = this;
			this.isOpen = Preference.GetBool(KeyGiftPkgOpen);
			this.currIdx = Preference.GetInt(KeyGiftPkgId);
			this.timeTarget = Preference.GetLong(KeyGPTimeTarget);
			this.nextPop = Preference.GetInt(KeyNextPopTurn);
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
