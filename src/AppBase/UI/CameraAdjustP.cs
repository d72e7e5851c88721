using UnityEngine;

namespace AppBase.UI;

public class CameraAdjustP : MonoBehaviour
{
	public float ManualWidth;

	public float ManualHeight;

	private void Start()
	{
		Camera camera = base.GetComponent<Camera>();
		float aspect = (float)Screen.width / (float)Screen.height;
		float design = this.ManualWidth / this.ManualHeight;
		// A screen narrower than the design one widens the view so the design width stays in it.
		if (aspect < design)
		{
			float half = Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2f) * design / aspect;
			camera.fieldOfView = 2f * Mathf.Atan(half) * Mathf.Rad2Deg;
		}
	}
}
