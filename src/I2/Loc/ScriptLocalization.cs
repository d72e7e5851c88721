/*
 * Exposes fixed localization term keys as static string properties, so game code reads translated
 * toast, battle, task and word texts by property instead of typing key strings. Each property is
 * an expression body that calls LocalizationManager.GetTermTranslation on every read. Nothing is
 * cached, so the value follows whatever language is current at the moment of the read.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string GameToastBeKill => LocalizationManager.GetTermTranslation("GameToast.BeKill");

		public static string GameToastGet1Coin => LocalizationManager.GetTermTranslation("GameToast.Get1Coin");

		public static string GameToastKillOne => LocalizationManager.GetTermTranslation("GameToast.KillOne");

		public static string GameToastTopTen => LocalizationManager.GetTermTranslation("GameToast.TopTen");

		public static string BattleShrinking => LocalizationManager.GetTermTranslation("Battle.Shrinking");

		public static string BattleShrinkCutdown => LocalizationManager.GetTermTranslation("Battle.ShrinkCutdown");

		public static string TaskDesc1 => LocalizationManager.GetTermTranslation("Task.Desc1");

		public static string TaskDesc2 => LocalizationManager.GetTermTranslation("Task.Desc2");

		public static string TaskDesc3 => LocalizationManager.GetTermTranslation("Task.Desc3");

		public static string TaskDesc4 => LocalizationManager.GetTermTranslation("Task.Desc4");

		public static string TaskDesc5 => LocalizationManager.GetTermTranslation("Task.Desc5");

		/// <summary>
		/// Term keys may hold several dot-separated parts, as in Toast.Buy.Success; the property
		/// name is the key with its dots removed.
		/// </summary>
		public static string ToastBuySuccess => LocalizationManager.GetTermTranslation("Toast.Buy.Success");

		public static string ToastCoinLess => LocalizationManager.GetTermTranslation("Toast.Coin.Less");

		public static string ToastRateSubmit => LocalizationManager.GetTermTranslation("Toast.Rate.Submit");

		public static string WordClaim => LocalizationManager.GetTermTranslation("Word.Claim");

		public static string WordClaimed => LocalizationManager.GetTermTranslation("Word.Claimed");

		public static string WordLvlUnlock => LocalizationManager.GetTermTranslation("Word.LvlUnlock");

		public static string OnlineTipTop => LocalizationManager.GetTermTranslation("OnlineTip.Top");
	}
}
