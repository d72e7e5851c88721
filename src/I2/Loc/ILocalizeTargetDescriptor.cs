using System;

namespace I2.Loc;

/// <summary>
/// Subclasses must implement all three abstract members. Name and Priority are public fields that
/// the creator sets.
/// </summary>
public abstract class ILocalizeTargetDescriptor
{
	public string Name;

	public int Priority;

	public abstract bool CanLocalize(Localize cmp);

	public abstract ILocalizeTarget CreateTarget(Localize cmp);

	public abstract Type GetTargetType();
}
