using System.Collections.Generic;

namespace SnakeWar
{
	public static class SnakeSkuConfig
	{
		// Product bundles of item ids; while none holds an id, the stored levels apply.
		public static List<List<int>> characters = new List<List<int>>();
	}
}
