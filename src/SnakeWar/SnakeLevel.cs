using System.Collections.Generic;

namespace SnakeWar
{
    /// <summary>
    /// What the regions fill from: no preset food, refills always allowed.
    /// </summary>
    public class SnakeLevel
    {
        public static readonly SnakeLevel level = new SnakeLevel();

        // Ids of the foods the regions build.
        public static int uid;

        public bool hasCharacter => SnakeGame.Ins != null && SnakeGame.Ins.character != null;

        // Refills are allowed while this is at most 30.
        public int left;

        public int food = 25;

        public bool isWaitBoss;

        public int life;

        public readonly List<SnakeFood> foods = new List<SnakeFood>();

        public readonly List<SnakeFood> bodies = new List<SnakeFood>();
    }

    public class SnakeGameEnv
    {
        public static readonly SnakeGameEnv Ins = new SnakeGameEnv();

        // The character is played by the real player.
        public bool isRealPlayer = true;
    }
}
