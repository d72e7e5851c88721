/// <summary>
/// Abstract base; each subclass turns a long coin amount into a string.
/// </summary>
public abstract class CoinCountry
{
	public abstract string GetBankCoin(long coin);
}
