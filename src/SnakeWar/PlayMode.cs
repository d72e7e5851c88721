/*
 * The modes a round can be played in; Endless is value zero.
 */
namespace SnakeWar;

public enum PlayMode
{
  Endless,
  Timing,
  Battle,
  Bluetooth,
  Online,
}
