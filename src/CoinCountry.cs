public abstract class CoinCountry
{
	/// <summary>
	/// The amount is a long, so values beyond the int range need no narrowing before formatting.
	/// </summary>
	public abstract string GetBankCoin(long coin);
}
