namespace SnakeWar
{
	public class SnakeData
	{
		public static SnakeData Ins { get; } = new SnakeData();

		public void OnGameStart(PlayMold mold)
		{
		}

		public void SetWeight(int weight)
		{
		}

		public void SetScore(int score)
		{
		}

		public void OnGameOver()
		{
		}

		static SnakeData()
		{
		}

		public PlayMold mold;

		public int score;

		public int revive;

		public int weight;

		public int rank;

		public int kills;

		public int scoreMul;

		public int dieNurMul;

		public int eatCoin;

		public bool propMagic;

		public bool propMul5;

		public bool propDun;
	}
}
