/*
 * Lists four game states: waiting, playing, reviving and game over.
 */
namespace SnakeWar;

public enum GameStatus
{
  Waiting,
  Playing,
  Reviving,
  GameOver,
}
