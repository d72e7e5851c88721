using System;
using UnityEngine;

namespace I2.Loc;

public interface IResourceManager_Bundles
{
	/// <summary>
	/// The type is fully qualified because importing System makes a bare Object ambiguous.
	/// </summary>
	UnityEngine.Object LoadFromBundle(string path, Type assetType);
}
