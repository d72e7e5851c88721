/*
 * Pairs a lang string with its text in two public fields.
 */
namespace SnakeWar;

public class LangData
{
  public string lang;
  public string text;
}
