using System.Collections.Generic;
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
		}
	}
}
