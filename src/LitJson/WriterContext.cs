namespace LitJson;

/// <summary>
/// A new instance starts with both counts at 0 and every flag false.
/// </summary>
internal class WriterContext
{
	public int Count;

	public bool InArray;

	public bool InObject;

	public bool ExpectingValue;

	public int Padding;
}
