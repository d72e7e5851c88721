using System.Collections;
using System.Collections.Specialized;

namespace LitJson;

/// <summary>
/// IList and IDictionary both declare Contains, Remove, Clear and IsReadOnly. Where these must
/// differ, use explicit implementation.
/// </summary>
public interface IJsonWrapper : IList, ICollection, IEnumerable, IOrderedDictionary, IDictionary
{
	void SetJsonType(JsonType type);
}
