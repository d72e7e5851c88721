using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar
{
    // The leaderboard: one name and score line per row for the best snakes, and the player's rank.
    public class SnakeTopPlayers : MonoBehaviour
    {
        public Text[] names;
        public Text[] scores;
        public Text lblRank;

        public void Refresh(List<SnakeObj> sorted, SnakeObj me)
        {
            for (int i = 0; i < names.Length; i++)
            {
                bool has = i < sorted.Count;
                names[i].text = has ? sorted[i].roleName : "";
                scores[i].text = has ? sorted[i].score.ToString() : "";
            }
            lblRank.text = me.rank.ToString();
        }
    }
}
