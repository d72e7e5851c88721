/*
 * Named, prioritized descriptor that tests a Localize component, creates its target and reports
 * the target's type.
 */
using System;

namespace I2.Loc;

public abstract class ILocalizeTargetDescriptor
{
	public string Name;

	public int Priority;

	public abstract bool CanLocalize(Localize cmp);

	public abstract ILocalizeTarget CreateTarget(Localize cmp);

	public abstract Type GetTargetType();
}
