using UnityEngine;

namespace AppBase.UI;

public class CameraAdjustO : MonoBehaviour
{
	[SerializeField]
	private float expectedFieldWidth;

	public float ManualWidth;

	public float ManualHeight;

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
