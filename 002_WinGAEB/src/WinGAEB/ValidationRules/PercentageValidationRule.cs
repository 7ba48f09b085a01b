/*
 * A WPF validation rule for percentage text: it strips spaces and percent signs, parses the rest
 * as a double and requires the number to lie within Min..Max inclusive, with "n.a.", "---" and
 * empty text counted as 0.
 */
using System;
using System.Globalization;
using System.Media;
using System.Windows.Controls;

namespace WinGAEB.ValidationRules
{
    public class PercentageValidationRule : ValidationRule
    {
        #region Public properties
        public double Min
        {
            get { return _min; }
            set { _min = value; }
        }

        public double Max
        {
            get { return _max; }
            set { _max = value; }
        }
        #endregion

        #region Public member functions
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                var number = 0.0;
                var percentageStr = (string)value;
                // A null value throws here and ends in the catch.
                percentageStr = percentageStr.Trim(' ', '%');
                if (percentageStr != "n.a." && percentageStr != "---" && percentageStr != ""
                    && percentageStr != " ")
                {
                    // double.Parse reads the text with the current thread culture; the cultureInfo
                    // argument does not reach it.
                    number = double.Parse(percentageStr);
                }
                // Placeholders arrive here as 0, so "n.a." passes with the default Min of 0 but
                // fails once Min is above 0; "150 %" trims to 150 and fails against the default
                // Max of 100.
                if (number < Min || number > Max)
                {
                    throw new ArgumentException();
                }
            }
            catch
            {
                SystemSounds.Hand.Play();
                return new ValidationResult(false, null);
            }
            return new ValidationResult(true, null);
        }
        #endregion

        #region Class members
        private  double _min;
        private double _max = 100;
        #endregion
    }
}
