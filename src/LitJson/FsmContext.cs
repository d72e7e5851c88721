namespace LitJson;

/// <summary>
/// This is a class, so a change made through one reference is seen by every holder of it.
/// </summary>
internal class FsmContext
{
	public bool Return;

	public int NextState;

	public Lexer L;

	public int StateStack;
}
