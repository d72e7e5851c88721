namespace LitJson;

/// <summary>
/// Each call supplies the IJsonWrapper that the caller will fill.
/// </summary>
public delegate IJsonWrapper WrapperFactory();
