/*
 * Holds the current round's stats in a singleton. OnGameStart clears them. SetWeight and SetScore
 * only ever raise values. OnGameOver turns the round into lasting records in StorageSnake, then
 * refreshes OwnInfo.
 */
using UnityEngine;

namespace SnakeWar
{
	public class SnakeData
	{
		public static SnakeData Ins { get; } = new SnakeData();

		public void OnGameStart(PlayMode mode)
		{
			this.mode = mode;
			this.score = this.revive = this.weight = this.rank = this.kills = this.eatCoin = this.survival = 0;
			// propMul5 is not cleared here, so a five-times multiplier bought before a round
			// carries into it.
			this.scoreMul = this.propMul5 ? 5 : 1;
			this.dieNurMul = 1;
		}

		public void SetWeight(int weight)
		{
			// Keeps the round's peak weight, so a smaller report later in the round is ignored.
			this.weight = Mathf.Max(this.weight, weight);
		}

		public void SetScore(int score)
		{
			this.score = Mathf.Max(this.score, score);
		}

		public void OnGameOver()
		{
			// Both times are in milliseconds and integer division drops the rest, so 65400 ms
			// becomes 65 seconds.
			this.survival = (int)((SnakeGame.Now - SnakeGame.Ins.beginTime) / 1000L);
			if (this.score > StorageSnake.GetMaxScore())
			{
				StorageSnake.SetMaxScore(this.score);
			}
			if (this.survival > StorageSnake.GetMaxSurvival())
			{
				StorageSnake.SetMaxSurvival(this.survival);
			}
			StorageSnake.AddCoin(this.eatCoin);
			// The round's score is also added as experience.
			StorageSnake.AddGameExp(this.score);
			StorageSnake.AddPlayNum();
			StorageSnake.AddKillers(this.kills);
			this.LoadOwnInfo();
		}

		public PlayMode mode;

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

		public int survival;

		public void LoadOwnInfo()
		{
			OwnInfo info = OwnInfo.Ins;
			string nick = StorageSnake.GetNick();
			// A null or empty stored nick shows as "Player".
			info.nick = string.IsNullOrEmpty(nick) ? DefaultNick : nick;
			info.coin = StorageSnake.GetCoin();
			info.survival = StorageSnake.GetMaxSurvival();
			info.maxScore = StorageSnake.GetMaxScore();
			info.playTime = StorageSnake.GetPlayTime();
			info.playNum = StorageSnake.GetPlayNum();
			info.exp = StorageSnake.GetGameExp();
		}

		private const string DefaultNick = "Player";
	}
}
