using System.Collections.Generic;

namespace WinGAEB.Settings
{
    /// <summary>
    /// Währung als ISO-Kürzel und ausgeschriebener Name.
    /// </summary>
    public class CurrencyStrings
    {
        private static readonly string[,] _knownCurrencies =
        {
            { "EUR", "Euro" },
            { "CHF", "Schweizer Franken" },
            { "GBP", "Britisches Pfund" },
            { "USD", "US-Dollar" },
        };

        /// <summary>
        /// Starts with empty texts rather than null.
        /// </summary>
        public CurrencyStrings()
        {
            CurrencyShort = "";
            CurrencyLong = "";
        }

        /// <summary>
        /// An unknown code keeps the code itself as its long name: "EUR" gives "Euro", while "JPY"
        /// gives "JPY". The match is exact and case-sensitive, so "eur" is not found.
        /// </summary>
        public CurrencyStrings(string currencyShort)
        {
            CurrencyShort = currencyShort;
            CurrencyLong = currencyShort;
            for (int i = 0; i < _knownCurrencies.GetLength(0); i++)
            {
                if (_knownCurrencies[i, 0] == currencyShort)
                {
                    CurrencyLong = _knownCurrencies[i, 1];
                }
            }
        }

        /// <summary>
        /// ISO-Kürzel, z. B. "EUR"
        /// </summary>
        public string CurrencyShort { get; set; }

        /// <summary>
        /// Ausgeschriebener Name, z. B. "Euro"
        /// </summary>
        public string CurrencyLong { get; set; }

        /// <summary>
        /// Kürzel der Währungen, mit denen die Einstellungen vorbelegt werden.
        /// </summary>
        public static IEnumerable<string> DefaultCurrencies()
        {
            // Yields the four codes of the table in table order.
            for (int i = 0; i < _knownCurrencies.GetLength(0); i++)
            {
                yield return _knownCurrencies[i, 0];
            }
        }
    }
}
