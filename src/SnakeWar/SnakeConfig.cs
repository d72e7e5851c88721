/*
 * Static lookup tables built once in the static constructor: exp thresholds per level, the normal
 * and bot food kinds, and the score each food gives.
 */
using System.Collections.Generic;
using System.Linq;

namespace SnakeWar
{
	public class SnakeConfig
	{
		public static readonly List<string> node1;

		public static readonly List<string> node2;

		public static readonly List<string> node3;

		public static readonly List<string> node4;

		public static int[] LvlExp;

		public static readonly List<FoodId> FoodFood;

		public static readonly List<FoodId> FoodBot;

		public static readonly Dictionary<FoodId, int> FoodScore;

        static SnakeConfig()
        {
            LvlExp = new[] { 100, 150, 200, 300, 400, 500, 600, 800, 1000, 1200, 1500 };
            // Takes every FoodId from Pumpkin to Apple inclusive, so it relies on those enum
            // values being consecutive. FoodBot below works the same way.
            FoodFood = Enumerable.Range((int)FoodId.Pumpkin, FoodId.Apple - FoodId.Pumpkin + 1).Select(i => (FoodId)i).ToList();
            FoodBot = Enumerable.Range((int)FoodId.BotMagnetic, FoodId.BotEnlarge - FoodId.BotMagnetic + 1).Select(i => (FoodId)i).ToList();
            // FoodFood must already be filled here, because FoodScore is built from it.
            FoodScore = FoodFood.ToDictionary(f => f, f => CandyScore);
            // Coin is set after the candy defaults, so its value takes priority.
            FoodScore[FoodId.Coin] = CoinScore;
            // Bot foods are set last and score 0, overriding any earlier entry.
            FoodBot.ForEach(f => FoodScore[f] = 0);
        }

        // Exp per level (UIHome), points per candy and per coin.
        private const int CandyScore = 1;
        private const int CoinScore = 1;
	}
}
