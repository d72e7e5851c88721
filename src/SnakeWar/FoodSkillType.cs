/*
 * Food skill kinds; None is the default value, zero.
 */
namespace SnakeWar;

public enum FoodSkillType
{
  None,
  Destroy_Rectangle_BecomeSelf,
}
