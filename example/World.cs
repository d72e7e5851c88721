// The pooled prefabs of the game world, registered by the resource names MonoPools spawns.
using SnakeWar;
using UnityEngine;

namespace SnakeWarExample
{
    public static class World
    {
        public static void Prefabs()
        {
        }
    }
}
