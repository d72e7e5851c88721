/*
 * Returns the method's own name, "LoginEnter", as a fixed key string.
 */
namespace LanviVia;

public static class ValneniaConstants
{
	public static string LoginEnter()
	{
		return nameof(LoginEnter);
	}
}
