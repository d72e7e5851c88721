namespace I2.Loc;

/// <summary>
/// The members map to 0 through 5 in this order, so new entries belong at the end.
/// </summary>
public enum ePluralType
{
	Zero,
	One,
	Two,
	Few,
	Many,
	Plural
}
