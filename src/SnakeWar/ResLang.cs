using System.Collections.Generic;
using UnityEngine;

namespace SnakeWar;

public class ResLang : MonoBehaviour
{
	public static string currentLang;

	public I2Localization localization;

	public TextAsset langJson;

	public readonly List<LangData> data;

	public static ResLang Instance { get; private set; }
}
