/*
 * Binding validation rule for date text that must parse in the current thread culture. The
 * placeholders "n.a.", the empty string and a single space also pass.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Threading;
using System.Media;

namespace WinGAEB.ValidationRules
{
    public class DateValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                if ((string)value != "n.a.")
                {
                    if ((string)value != "")
                    {
                        if ((string)value != " ")
                        {
                            // The parsed value is discarded; only whether parsing throws matters.
                            // A null value throws here, and so does a non-string value at the
                            // cast. Both land in the catch and are reported invalid.
                            DateTime.Parse((string)value, Thread.CurrentThread.CurrentCulture);
                        }
                    }
                }

            }
            catch
            {
                // A rejected value plays the system Hand sound as well as returning the error
                // text.
                SystemSounds.Hand.Play();
                return new ValidationResult(false, "Kein gültiger Wert.");
            }
            return new ValidationResult(true, null);
        }
    }
}
