using System;
using System.Reflection;

namespace LitJson;

/// <summary>
/// Info may be a field or a property. Check IsField before casting it to the concrete member type.
/// </summary>
internal struct PropertyMetadata
{
	public MemberInfo Info;

	public bool IsField;

	public Type Type;
}
