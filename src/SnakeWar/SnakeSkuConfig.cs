using System.Collections.Generic;

namespace SnakeWar
{
	public static class SnakeSkuConfig
	{
		// Product bundles of item ids; none are sold offline, so the stored levels apply.
		public static List<List<int>> characters = new List<List<int>>();
	}
}
