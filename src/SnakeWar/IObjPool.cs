/*
 * Declares the OnSpawn and OnDeSpawn callbacks that implementing objects must provide.
 */
namespace SnakeWar;

public interface IObjPool
{
  void OnDeSpawn();
  void OnSpawn();
}
