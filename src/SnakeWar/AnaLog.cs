using UnityEngine;

namespace SnakeWar
{
	public class AnaLog
	{
		public static void HomeBtnCoinAdd()
		{
		}

		public static void HomeBtnTheme()
		{
		}

		public static void HomeBtnRemoveAds()
		{
		}

		public static void HomeBtnVideoCoins()
		{
		}

		public static void HomeBtnInfo()
		{
		}

		public static void HomeBtnSetting()
		{
		}

		public static void HomeBtnMarket()
		{
		}

		public static void HomeBtnOnlineChest()
		{
		}

		public static void HomeBtnSignIn()
		{
		}

		public static void HomeBtnTask()
		{
		}

		public static void HomeBtnRank()
		{
		}

		public static void HomeBtnSite(string name)
		{
		}

		public static void ShareBtnShare(string scene)
		{
		}

		public static void ThemeBtnCoinAdd()
		{
		}

		public static void ThemeBtnBuy()
		{
		}

		public static void ThemeBtnRevoke()
		{
		}

		public static void VideoCoinConfirm()
		{
		}

		public static void MarketBtnBuy(string sku)
		{
		}

		public static void OnlineChestOpen()
		{
		}

		public static void OnlineChestMul2()
		{
		}

		public static void SignInConfirm()
		{
		}

		public static void SignInConfirmMul2()
		{
		}

		public static void GameStart()
		{
		}

		public static void GameOver(int sec)
		{
		}

		public static void GameOverBody(string category, int bodies)
		{
		}

		public static void GameReviveConfirm(string by)
		{
		}

		public static void GameReviveSkip()
		{
		}

		public static void GameReviveClose()
		{
		}

		public static void GameOverReplay()
		{
		}

		public static void GameOverShare()
		{
		}

		public static void GameOverClose()
		{
		}

		public static void AppRate(int star)
		{
		}
	}
}
