namespace SnakeWar;

public enum FoodType
{
  Candy,
  DieBody,
  Bottle,
  Coin,
}
