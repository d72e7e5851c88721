/*
 * Animates coins, already added to storage, flying from a start point to the balance label.
 * OnShown first shows the balance minus the added amount. It then launches one coin whose arrival
 * sets the full balance and bumps and shakes the label, plus extra coins whose count is derived
 * from the amount. Back presses are swallowed, and OnAnimExit dismisses all dialogs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar
{
	public class CollectDlg : UIDialog
	{
		private static CollectDlg _dlg;
		public Text lblCoin;
		private int coinAdd;
		private int unit;
		private Text animLbl;
		private Vector3 startPos;
		public Image flash;
		
		/// <summary>
		/// coinAdd must already be included in StorageSnake.GetCoin when the dialog shows, or the
		/// displayed starting balance is wrong.
		/// </summary>
		public static void ShowDlg(int coinAdd, Vector3 startPos, Text animLbl, int unit = 10)
		{
			_dlg = (CollectDlg)SnakeAct.Ins.PopUpUI(ResSnake.Ins.layCollect);
			_dlg.coinAdd = coinAdd;
			_dlg.startPos = startPos;
			_dlg.animLbl = animLbl;
			_dlg.unit = unit;
		}

		public override void OnShown()
		{
			SoundMgr.SoundPlay(ResSnake.Ins.sCoins);
			int coinHave = StorageSnake.GetCoin();
			int coinBase = coinHave - coinAdd;

			UpdateCoin(coinBase);
			animLbl.text = coinAdd.ToString();

			flash.DOFade(0f, 0f);

			// 金币飞到终点
			int fuli = (int)(unit * Mathf.Sqrt(coinAdd / unit));

			// The coin count grows with the square root of coinAdd/unit, using integer division.
			// For 250 coins with unit 10 it is 10*sqrt(25)=50, so this coin flies plus 40 from the
			// loop. With a count of 10 or less, only this coin flies.
			SpawnCoinFloat(startPos, 0.4f, () =>
            {
                // The full balance appears only once this first coin lands.
                UpdateCoin(coinHave);
                lblCoin.transform.localScale = Vector3.one * 1.25f;
                lblCoin.transform.DOScale(1f, 0.45f).SetEase(Ease.OutElastic);
                Shake();
            });

            for (int i = 10; i < fuli; i++)
			{
                SpawnCoinFloat(startPos, 0.4f);
            }
		}

		private void UpdateCoin(int coin)
		{
			lblCoin.text = CoinEnglish.Ins.GetBankCoin(coin);
		}

		// One coin effect flies from pos to the coin label in t seconds.
		private void SpawnCoinFloat(Vector3 pos, float t, TweenCallback cb = null)
		{
			Transform fx = MonoPools.Ins.SpawnFxCoin();
			fx.position = pos;
			fx.DOMove(lblCoin.transform.position, t).OnComplete(() =>
			{
				MonoPools.Ins.DeSpawn(fx.gameObject);
				cb?.Invoke();
			});
		}

		public override void Dismiss()
		{
			ClickDismiss(() => { base.Dismiss(); });
		}

		public override bool OnBackPressed()
		{
			// never destroy
			return true;
		}

		public override void OnAnimExit(int complete)
		{
			DismissAll();
		}
	}
}
