using System.Collections.Generic;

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
        }
	}
}
