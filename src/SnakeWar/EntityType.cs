/*
 * Distinguishes food entities from snake entities with two enum values.
 */
namespace SnakeWar;

public enum EntityType
{
  Food,
  Snake,
}
