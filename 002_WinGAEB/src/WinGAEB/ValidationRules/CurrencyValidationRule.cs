using System.Globalization;
using System.Windows.Controls;
using System.Threading;
using System.Media;

namespace WinGAEB.ValidationRules
{
    public class CurrencyValidationRule : ValidationRule
    {
        int _min;
        int _max;
        NumberStyles _numberStyle = NumberStyles.Currency;

        public int Min
        {
            get { return _min; }
            set { _min = value; }
        }
        
        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) 
        {
            try
            {
                // Accepts "n.a.", the empty string and a single space as placeholders without
                // parsing.
                if (((string)value) != "n.a." && ((string)value) != "" && ((string)value) != " ")
                {
                    // Parses with Currency style and the thread culture, not cultureInfo. A null
                    // or non-string value also throws and is caught as invalid.
                    decimal d = decimal.Parse((string)value, _numberStyle, Thread.CurrentThread.CurrentCulture);
                }
            }
            catch
            {
                // Beeps on every rejected value.
                SystemSounds.Hand.Play();
                return new ValidationResult(false, 
                    "Kein gültiger Wert.");
            }


            return new ValidationResult(true, null);
        }
    }
}
