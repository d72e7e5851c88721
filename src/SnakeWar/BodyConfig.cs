using System.Collections.Generic;
using UnityEngine;

namespace SnakeWar;

/// <summary>
/// This is an asset type. Items are read from the saved asset, and the list may be empty.
/// </summary>
public class BodyConfig : ScriptableObject
{
	public List<BodyCfgItem> items;
}
