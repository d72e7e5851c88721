namespace I2.Loc;

/// <summary>
/// This is a plain mutable holder that pairs a char with an int position.
/// </summary>
internal class TashkeelLocation
{
	public char tashkeel;

	public int position;
}
