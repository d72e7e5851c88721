/*
 * MonoBehaviour holding three Image references: ico, mask and gray.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHoleImage : MonoBehaviour
{
	public Image ico;

	public Image mask;

	public Image gray;
}
