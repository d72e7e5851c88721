/*
 * Shows an online chest reward dialog bound to the OnlineChest passed to ShowDlg. Opening the
 * chest, either directly or through a rewarded advert, switches the view to the coin amount. It
 * then credits that amount times one or two and hands off to CollectDlg for the coin animation.
 * Skipping shows an interstitial and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LanviVia;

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
			_dlg = (ChestDlg)SnakeAct.Ins.PopUpUI(ResSnake.Ins.layChest);
			_dlg.online = online;
		}

		public override void OnShown()
		{
			ShowOpened(false);
		}

		/// <summary>
		/// False brings back the three buttons. True hides them, writes the chest's coin amount,
		/// shrinks labels longer than four digits (12345 is scaled to 0.6) and fades the flash
		/// overlay from opaque to clear over 0.618 seconds.
		/// </summary>
		private void ShowOpened(bool isOpened)
		{
			btnOpen.gameObject.SetActive(!isOpened);
			btnMul2.gameObject.SetActive(!isOpened);
			btnSkip.gameObject.SetActive(!isOpened);
			if (isOpened)
			{
				int coin = online.GetCoin();
				int length = coin.ToString().Length;
				lblOpen.text = coin.ToString();
				if (length > 4)
				{
					lblOpen.transform.DOScale(0.6f, 0f);
				}
				else
				{
					lblOpen.transform.DOScale(1f, 0f);
				}
				flash.DOFade(1f, 0f);
				flash.DOFade(0f, 0.618f);
			}
		}

		public void OnBtnOpen()
		{
			SoundMgr.SoundPlay(ResSnake.Ins.sCoins);
			ShowOpened(true);
			Claim(1);
			AnaLog.OnlineChestOpen();
		}

		public void OnBtnMul2()
		{
			AnaLog.OnlineChestMul2();
			// The doubled claim runs only inside this callback, so the button itself credits
			// nothing.
			ValneniaBridge.AdvertRewardShow("OnlineChest", "Mul2", delegate
			{
				ShowOpened(true);
				Claim(2);
			});
		}

		private void Claim(int mul)
		{
			// The amount is read before OnRewardDismiss runs. It is also stored before CollectDlg
			// opens, because CollectDlg finds its starting balance by subtracting the amount from
			// the stored total.
			int coin = online.GetCoin() * mul;
			StorageSnake.AddCoin(coin);
			online.OnRewardDismiss();
			CollectDlg.ShowDlg(coin, lblOpen.transform.position, lblOpen);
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
