namespace SnakeWar;

public enum FoodType
{
  Candy,
  DieBody,
  Bottle,
  Coin,
  // Pool families named by the food and body switches
  LUCKY,
  NEW,
  COMPENSATION,
  FoodExtra0,
  FoodExtra1,
  Element0,
  Element1,
  Element2,
  Element3,
  Element4,
  Element5,
  Element6,
}
