using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SnakeWar
{
	public class ChestDlg : UIDialog
	{
		private static ChestDlg _dlg;
		public static readonly Vector3 RotateVector = new Vector3(0f, 0f, 20f);
		private OnlineChest online;
		public Text lblTop, lblBottom, lblOpen;
		public Transform btnOpen, btnMul2, btnSkip;
		public Image chest, flash;
		private bool isOpenOk;
		
		public static void ShowDlg(OnlineChest online)
		{
			_dlg = (ChestDlg)ShowEffect<ChestDlg>("dlg_chest");
			_dlg.online = online;
		}

		public override void OnShown()
		{
			RefreshData();
		}

		private void ShowOpened(bool isOpened)
		{
			btnOpen.gameObject.SetActive(!isOpened);
			btnMul2.gameObject.SetActive(!isOpened);
			btnSkip.gameObject.SetActive(!isOpened);
			chest.sprite = CommIconManager.Instance.GetChestSprite(online.color);
			if (isOpened)
			{
				int coin = online.GetCoin();
				int length = coin.ToString().Length;
				lblOpen.text = coin.ToString();
				UIUtility.ShowTextFix(lblOpen);
				if (length > 4)
				{
					lblOpen.transform.DOScale(0.6f, 0f);
				}
				else
				{
					lblOpen.transform.DOScale(1f, 0f);
				}
				lblTop.text = SeTools.GetPlat(online.color, 1);
				lblBottom.text = SeTools.GetPlat(online.color, 2);
				flash.DOFade(1f, 0f);
				flash.DOFade(0f, 0.618f);
			}
		}

		public void OnBtnOpen()
		{
			Sound.PlayEff("eff_time_cd");
			ShowOpened(true);
			OnlineManager.Instance.ClaimChest(online.transID);
			Client.Instance.send_timebox_open(online.ID);
		}

		public void OnBtnMul2()
		{
			Client.Instance.send_timebox_doublebox(online.ID);
		}

		public void OnBtnSkip()
		{
			ShowInter(0);
			Dismiss();
		}

		public override void Dismiss()
		{
			ClickDismiss(() => { base.Dismiss(); });
		}
	}
}
