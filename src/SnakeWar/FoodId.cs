namespace SnakeWar;

public enum FoodId
{
  Pumpkin,
  Cake,
  Cheese,
  Tomato,
  Bread,
  BigMushroom,
  TinyMushroom,
  Carrot,
  Tiramisu,
  Cauliflower,
  Kiwifruit,
  Sandwich,
  Cherry,
  Corn,
  Apple,
  Coin,
  BotMagnetic,
  BotMultiply5,
  BotRadar,
  BotAccelerate,
  BotAgility,
  BotEnlarge,
}
