using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// These three image references are set in the Inspector and stay null until they are assigned
/// there.
/// </summary>
public class UIHoleImage : MonoBehaviour
{
	public Image ico;

	public Image mask;

	public Image gray;
}
