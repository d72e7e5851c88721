/*
 * Plain data holder of two int fields, from and to.
 */
namespace I2.Loc;

internal class ArabicMapping
{
	public int from;

	public int to;
}
