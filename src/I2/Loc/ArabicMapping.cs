namespace I2.Loc;

/// <summary>
/// This is a plain mutable holder. Nothing checks the two ints against each other.
/// </summary>
internal class ArabicMapping
{
	public int from;

	public int to;
}
