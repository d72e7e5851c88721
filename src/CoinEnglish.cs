/*
 * Formats coin amounts with comma group separators and no decimals, independent of device culture.
 */
using System.Globalization;
using UnityEngine;

public class CoinEnglish : CoinCountry
{
    public static readonly CoinEnglish Ins = new CoinEnglish();

    public override string GetBankCoin(long coin)
    {
        // For example, 1234567 gives "1,234,567" and -1500 gives "-1,500".
        return coin.ToString("N0", CultureInfo.InvariantCulture);
    }
}
