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
		Camera camera = base.GetComponent<Camera>();
		float aspect = (float)Screen.width / (float)Screen.height;
		// A screen narrower than the design one keeps expectedFieldWidth in view.
		if (aspect < this.ManualWidth / this.ManualHeight)
		{
			camera.orthographicSize = this.expectedFieldWidth / (2f * aspect);
		}
	}
}
