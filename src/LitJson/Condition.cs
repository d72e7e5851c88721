namespace LitJson;

/// <summary>
/// The members are numbered from 0 in declaration order. Reordering them shifts every value.
/// </summary>
internal enum Condition
{
	InArray,
	InObject,
	NotAProperty,
	Property,
	Value
}
