namespace SnakeWar;

public enum PlayMold
{
  Endless,
  Timing,
  Battle,
  Bluetooth,
  Online,
}
