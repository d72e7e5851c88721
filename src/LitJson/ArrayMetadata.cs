using System;

namespace LitJson;

/// <summary>
/// This is a struct, so assigning it copies the fields. Unset fields are null or false.
/// </summary>
internal struct ArrayMetadata
{
	private Type element_type;
	private bool is_array;
	private bool is_list;
}
