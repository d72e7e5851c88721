/*
 * Plain data record that pairs a tashkeel character with an int position.
 */
namespace I2.Loc;

internal class TashkeelLocation
{
	public char tashkeel;

	public int position;
}
