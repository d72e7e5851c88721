/*
 * ScriptableObject asset holding the list of BodyCfgItem profiles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SnakeWar;

public class BodyConfig : ScriptableObject
{
	public List<BodyCfgItem> items;
}
