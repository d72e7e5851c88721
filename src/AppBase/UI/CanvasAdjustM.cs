using UnityEngine;
using UnityEngine.UI;

namespace AppBase.UI;

public class CanvasAdjustM : MonoBehaviour
{
	/// <summary>
	/// Unity calls Start once, before the first frame update, and only while the component is
	/// enabled.
	/// </summary>
	private void Start()
	{
		CanvasScaler scaler = base.GetComponent<CanvasScaler>();
		Vector2 design = scaler.referenceResolution;
		// Wider than the design: fit the height; narrower: fit the width.
		scaler.matchWidthOrHeight = ((float)Screen.width / (float)Screen.height > design.x / design.y) ? 1f : 0f;
	}
}
