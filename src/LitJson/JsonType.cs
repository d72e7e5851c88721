namespace LitJson;

/// <summary>
/// None is 0, so default(JsonType) and any unset field read as None.
/// </summary>
public enum JsonType
{
	None,
	Object,
	Array,
	String,
	Int,
	Long,
	Double,
	Boolean
}
