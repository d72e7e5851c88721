using UnityEngine;

namespace AppBase.UI;

public class CanvasAdjustM : MonoBehaviour
{
	/// <summary>
	/// Unity calls Start once, before the first frame update, and only while the component is
	/// enabled.
	/// </summary>
	private void Start()
	{
	}
}
