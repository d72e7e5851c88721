/*
 * Base component for panels; OnCreate is an empty hook receiving the owning Activity.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanel : MonoBehaviour
{
	public Activity context;

	public virtual void OnCreate(Activity context)
	{
	}
}
