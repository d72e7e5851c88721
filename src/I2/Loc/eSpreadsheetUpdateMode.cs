namespace I2.Loc;

/// <summary>
/// None is 0, so it is the value of default(eSpreadsheetUpdateMode) and of unset fields.
/// </summary>
public enum eSpreadsheetUpdateMode
{
	None,
	Replace,
	Merge,
	AddNewTerms
}
