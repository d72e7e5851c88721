/*
 * Singleton holding shared assets: a toast prefab and the default menu sound.
 */
using UnityEngine;

public class ResAssets : MonoBehaviour
{
	public GameObject layToast;

	public AudioClip sMenu;

	public static ResAssets Instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		ResAssets.Instance = this;
	}
}
