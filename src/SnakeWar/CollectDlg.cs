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
		
		public static void ShowDlg(int coinAdd, Vector3 startPos, Text animLbl, int unit = 10)
		{
			_dlg = (CollectDlg)ShowEffect<CollectDlg>("dlg_coin");
			_dlg.coinAdd = coinAdd;
			_dlg.startPos = startPos;
			_dlg.animLbl = animLbl;
			_dlg.unit = unit;
		}

		public override void OnShown()
		{
			Sound.PlayEff("get_bonus");
			int coinHave = StorageManager.Instance.GetCoin();
			int coinBase = coinHave - coinAdd;

			UpdateCoin(coinBase);
			animLbl.text = coinAdd.ToString();

			flash.DOFade(0f, 0f);

			// 金币飞到终点
			int fuli = (int)(unit * Mathf.Sqrt(coinAdd / unit));

			UIManager.Instance.SpawnCoinFloat(startPos, 0.4f, () =>
            {
                UpdateCoin(coinHave);
                UIUtility.ShowRed(lblCoin.transform);
                Shake();
            });

            for (int i = 10; i < fuli; i++)
			{
                UIManager.Instance.SpawnCoinFloat(startPos, 0.4f);
            }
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
