/*
 * A WPF validation rule that accepts text parsing as an unsigned integer, or the placeholders
 * "n.a.", an empty string or a single space; anything else beeps and fails with a message.
 */
using System;
using System.Globalization;
using System.Media;
using System.Windows.Controls;

namespace WinGAEB.ValidationRules
{
    internal class IntegerValidationRule : ValidationRule
    {
        #region Public properties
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
        #endregion

        #region Public member functions
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // A null value passes these comparisons and then makes uint.Parse throw, and a
                // non-string value makes the cast throw; both land in the catch and fail.
                if ((string)value != "n.a." && (string)value != "" && (string)value != " ")
                {
                    // The parsed number is discarded, so only whether parsing succeeds matters.
                    uint.Parse((string)value, _numberStyle, cultureInfo);
                }
            }
            catch (Exception)
            {
                SystemSounds.Hand.Play();
                return new ValidationResult(false, "Kein gültiger Wert.");
            }
            return new ValidationResult(true, null);
        }
        #endregion

        #region Class members
        private int _min;
        private int _max;
        /// <summary>
        /// Only surrounding whitespace is allowed, so " 42 " passes while "-1", "+1", "1.5" and
        /// "1,000" fail.
        /// </summary>
        private NumberStyles _numberStyle = NumberStyles.AllowLeadingWhite |
                                   NumberStyles.AllowTrailingWhite;
        #endregion
    }
}
