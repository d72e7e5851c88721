/*
 * Scene-wide app singleton that other classes test through Instance to tell whether the full app
 * is running. It starts a once-per-second timer, restores the time scale when focus returns,
 * destroys object trees recursively, and formats localized text through the I2
 * LocalizationManager.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class GameApp : GameAppBase
{
	public static GameApp Instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		GameApp.Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		// Unity finds "updatePerS" by its name string, first after 1 second and then every second,
		// so renaming that method is not caught at compile time.
		base.InvokeRepeating("updatePerS", 1f, 1f);
	}

	/// <summary>
	/// The null check uses Unity's overloaded equality, so already destroyed objects are skipped
	/// too; Object.Destroy is deferred to the end of the frame.
	/// </summary>
	public static void Destroy(Component obj)
	{
		if (obj != null)
		{
			if (obj is Transform)
			{
				Transform transform = obj as Transform;
				// For a Transform, each child is passed back in as a Transform, and the foreach
				// below then also walks the children as GameObjects.
				for (int i = 0; i < transform.childCount; i++)
				{
					GameApp.Destroy(transform.GetChild(i));
				}
			}
			foreach (Transform child in obj.transform)
			{
				GameApp.Destroy(child.gameObject);
			}
			UnityEngine.Object.Destroy(obj.gameObject);
		}
	}

	public static void Destroy(GameObject obj)
	{
		if (obj != null)
		{
			foreach (Transform child in obj.transform)
			{
				GameApp.Destroy(child.gameObject);
			}
			UnityEngine.Object.Destroy(obj);
		}
	}

	public void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			// Only gaining focus resets the time scale; losing focus leaves it as it is.
			Time.timeScale = 1f;
		}
	}

	public static string GetLangText(string msg, string replace1)
	{
		// An untranslated term falls back to the key itself as the format string; with term "Score
		// {0}" and "5" the result is "Score 5", and a placeholder past the supplied arguments
		// makes string.Format throw.
		return string.Format(I2.Loc.LocalizationManager.GetTermTranslation(msg) ?? msg, replace1);
	}

	public static string GetLangText(string msg, string replace1, string replace2)
	{
		return string.Format(I2.Loc.LocalizationManager.GetTermTranslation(msg) ?? msg, replace1, replace2);
	}

	public static string GetLangText(string msg, string replace1, string replace2, string replace3)
	{
		return string.Format(I2.Loc.LocalizationManager.GetTermTranslation(msg) ?? msg, replace1, replace2, replace3);
	}

	public static void SetLanguage(string LangName)
	{
		I2.Loc.LocalizationManager.CurrentLanguage = LangName;
		// Copies the language the manager reports after the assignment, not the argument, so both
		// stores hold the same value.
		SnakeWar.ResLang.currentLang = I2.Loc.LocalizationManager.CurrentLanguage;
	}
}
