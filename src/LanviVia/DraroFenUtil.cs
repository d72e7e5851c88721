/*
 * Static holder; its static constructor sets nothing, and the Android property returns null.
 */
using UnityEngine;

namespace LanviVia;

public class DraroFenUtil
{
	public static readonly DraroFenUtil Instance;

	private AndroidJavaObject _Android;

	public static AndroidJavaObject Android => null;

	static DraroFenUtil()
	{
	}
}
