using UnityEngine;

namespace AppBase.UI;

public class CameraAdjustO : MonoBehaviour
{
	/// <summary>
	/// This is private but serialized, so its value comes from the Inspector and is kept in the
	/// scene data.
	/// </summary>
	[SerializeField]
	private float expectedFieldWidth;

	public float ManualWidth;

	public float ManualHeight;

	/// <summary>
	/// Unity calls Start once, before the first frame update, and only while the component is
	/// enabled.
	/// </summary>
	private void Start()
	{
	}
}
