namespace LitJson;

/// <summary>
/// Takes the input object and returns the converted object.
/// </summary>
internal delegate object ImporterFunc(object input);
