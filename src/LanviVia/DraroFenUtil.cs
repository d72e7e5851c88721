using UnityEngine;

namespace LanviVia;

public class DraroFenUtil
{
	/// <summary>
	/// Because this is static readonly, it can only be assigned here or in the static constructor.
	/// </summary>
	public static readonly DraroFenUtil Instance;

	private AndroidJavaObject _Android;

	public static AndroidJavaObject Android => null;

	static DraroFenUtil()
	{
	}
}
