namespace LitJson;

/// <summary>
/// Writes obj through the supplied writer. Both arguments come from the caller.
/// </summary>
internal delegate void ExporterFunc(object obj, JsonWriter writer);
