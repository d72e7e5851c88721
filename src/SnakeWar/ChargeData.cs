/*
 * Maps bought product ids to what the player receives and grants it when a payment succeeds. The
 * static constructor fills SkuRemoveAd and the coin amounts in Rewards before PaySuccess first
 * runs.
 */
using System.Collections.Generic;
using LanviVia;
using UnityEngine;

namespace SnakeWar
{
	public class ChargeData
	{
		public static readonly string[] SkuCharge;

		public static readonly string SkuRemoveAd;

		public static readonly Dictionary<string, string> Prices;

		public static readonly Dictionary<string, int> Rewards;

		public static string CurrencyCode;

		public static readonly Dictionary<string, string> SkuPrice;

		static ChargeData()
		{
			ChargeData.SkuRemoveAd = "remove_ad";
			// Coin packs by sku. For example, "coin_middle" adds 5000 coins.
			ChargeData.Rewards = new Dictionary<string, int>
			{
				{ "coin_small", 1000 },
				{ "coin_middle", 5000 },
				{ "coin_large", 12000 }
			};
		}

		// Registered as ValneniaBridge.PaySuccessCB: gives what the bought sku holds.
		public static void PaySuccess(string sku)
		{
			if (sku == ChargeData.SkuRemoveAd)
			{
				StorageSnake.SetNoAd();
				ValneniaBridge.AdvertBannerHide();
				SnakeAct.Ins.home.btnNoAd.SetActive(false);
			}
			else if (ChargeData.Rewards.TryGetValue(sku, out int coin))
			{
				StorageSnake.AddCoin(coin);
			}
		}
	}
}
