/*
 * Loads LangData entries from the langJson asset into data during Awake and publishes itself as
 * Instance; Start initializes the I2Localization only when GameApp.Instance exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SnakeWar;

public class ResLang : MonoBehaviour
{
	public static string currentLang;

	public I2Localization localization;

	public TextAsset langJson;

	public readonly List<LangData> data = new List<LangData>();

	public static ResLang Instance { get; private set; }

	private void Awake()
	{
		ResLang.Instance = this;
		this.data.AddRange(LitJson.JsonMapper.ToObject<List<LangData>>(this.langJson.text));
	}

	private void Start()
	{
		if (GameApp.Instance != null)
		{
			this.localization.Init();
		}
	}
}
