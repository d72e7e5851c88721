/*
 * Shared player profile snapshot, filled from StorageSnake by SnakeData.LoadOwnInfo.
 */
namespace SnakeWar
{
	public class OwnInfo
	{
		public static OwnInfo Ins { get; } = new OwnInfo();

		public string nick;

		public int coin;

		public int survival;

		public int maxScore;

		public int playTime;

		public int playNum;

		public int exp;
	}
}
