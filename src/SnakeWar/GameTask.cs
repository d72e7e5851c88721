using UnityEngine;

namespace SnakeWar
{
    // The in-game daily task panel; the tasks themselves are outside the round.
    public class GameTask : MonoBehaviour
    {
    }
}
