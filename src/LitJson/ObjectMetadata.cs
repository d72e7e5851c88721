using System;
using System.Collections.Generic;

namespace LitJson;

/// <summary>
/// This is a struct, so copies are independent. properties stays null until it is assigned.
/// </summary>
internal struct ObjectMetadata
{
	private Type element_type;
	private bool is_dictionary;
	private IDictionary<string, PropertyMetadata> properties;
}
