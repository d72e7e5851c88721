/*
 * Each static method here reports one analytics event through ValneniaBridge.AnalysisLog, using
 * its own name from nameof as the event name, so renaming a method also renames the event it
 * sends. Methods without parameters send the name alone. The others add one string value: a site
 * name, a scene, a sku, a revive source, or a number turned into text. No state is kept, so the
 * methods can be called in any order and any number of times.
 */
using LanviVia;
using UnityEngine;

namespace SnakeWar
{
	public class AnaLog
	{
		public static void HomeBtnCoinAdd()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnCoinAdd));
		}

		public static void HomeBtnTheme()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnTheme));
		}

		public static void HomeBtnRemoveAds()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnRemoveAds));
		}

		public static void HomeBtnVideoCoins()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnVideoCoins));
		}

		public static void HomeBtnInfo()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnInfo));
		}

		public static void HomeBtnSetting()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnSetting));
		}

		public static void HomeBtnMarket()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnMarket));
		}

		public static void HomeBtnOnlineChest()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnOnlineChest));
		}

		public static void HomeBtnSignIn()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnSignIn));
		}

		public static void HomeBtnTask()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnTask));
		}

		public static void HomeBtnRank()
		{
			ValneniaBridge.AnalysisLog(nameof(HomeBtnRank));
		}

		public static void HomeBtnSite(string name)
		{
			// The site name is passed on unchanged as the event's value.
			ValneniaBridge.AnalysisLog(nameof(HomeBtnSite), name);
		}

		public static void ShareBtnShare(string scene)
		{
			ValneniaBridge.AnalysisLog(nameof(ShareBtnShare), scene);
		}

		public static void ThemeBtnCoinAdd()
		{
			ValneniaBridge.AnalysisLog(nameof(ThemeBtnCoinAdd));
		}

		public static void ThemeBtnBuy()
		{
			ValneniaBridge.AnalysisLog(nameof(ThemeBtnBuy));
		}

		public static void ThemeBtnRevoke()
		{
			ValneniaBridge.AnalysisLog(nameof(ThemeBtnRevoke));
		}

		public static void VideoCoinConfirm()
		{
			ValneniaBridge.AnalysisLog(nameof(VideoCoinConfirm));
		}

		/// <summary>
		/// The sku is sent as given, so it should match the product ids in ChargeData, such as
		/// "coin_small" or "remove_ad", for purchase events to line up.
		/// </summary>
		public static void MarketBtnBuy(string sku)
		{
			ValneniaBridge.AnalysisLog(nameof(MarketBtnBuy), sku);
		}

		public static void OnlineChestOpen()
		{
			ValneniaBridge.AnalysisLog(nameof(OnlineChestOpen));
		}

		public static void OnlineChestMul2()
		{
			ValneniaBridge.AnalysisLog(nameof(OnlineChestMul2));
		}

		public static void SignInConfirm()
		{
			ValneniaBridge.AnalysisLog(nameof(SignInConfirm));
		}

		public static void SignInConfirmMul2()
		{
			ValneniaBridge.AnalysisLog(nameof(SignInConfirmMul2));
		}

		public static void GameStart()
		{
			ValneniaBridge.AnalysisLog(nameof(GameStart));
		}

		public static void GameOver(int sec)
		{
			// The seconds go out as decimal text, so 95 is sent as "95".
			ValneniaBridge.AnalysisLog(nameof(GameOver), sec.ToString());
		}

		public static void GameOverBody(string category, int bodies)
		{
			// Both values are packed into one string joined by "&", so category "bot" with 12
			// bodies is sent as "bot&12".
			ValneniaBridge.AnalysisLog(nameof(GameOverBody), category + "&" + bodies);
		}

		public static void GameReviveConfirm(string by)
		{
			ValneniaBridge.AnalysisLog(nameof(GameReviveConfirm), by);
		}

		public static void GameReviveSkip()
		{
			ValneniaBridge.AnalysisLog(nameof(GameReviveSkip));
		}

		public static void GameReviveClose()
		{
			ValneniaBridge.AnalysisLog(nameof(GameReviveClose));
		}

		public static void GameOverReplay()
		{
			ValneniaBridge.AnalysisLog(nameof(GameOverReplay));
		}

		public static void GameOverShare()
		{
			ValneniaBridge.AnalysisLog(nameof(GameOverShare));
		}

		public static void GameOverClose()
		{
			ValneniaBridge.AnalysisLog(nameof(GameOverClose));
		}

		/// <summary>
		/// The star count is sent as text, so 4 is sent as "4".
		/// </summary>
		public static void AppRate(int star)
		{
			ValneniaBridge.AnalysisLog(nameof(AppRate), star.ToString());
		}
	}
}
