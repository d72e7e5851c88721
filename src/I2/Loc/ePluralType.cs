/*
 * Plural categories: Zero, One, Two, Few, Many and the general Plural.
 */
namespace I2.Loc;

public enum ePluralType
{
	Zero,
	One,
	Two,
	Few,
	Many,
	Plural
}
