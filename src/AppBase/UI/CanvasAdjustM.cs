using UnityEngine;
using UnityEngine.UI;

namespace AppBase.UI;

public class CanvasAdjustM : MonoBehaviour
{
	private void Start()
	{
		CanvasScaler scaler = base.GetComponent<CanvasScaler>();
		Vector2 design = scaler.referenceResolution;
		// Wider than the design: fit the height; narrower: fit the width.
		scaler.matchWidthOrHeight = ((float)Screen.width / (float)Screen.height > design.x / design.y) ? 1f : 0f;
	}
}
