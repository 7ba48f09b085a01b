/*
 * Formats a bound value for display, using the binding's ConverterParameter as a composite format
 * string.
 */
using System;
using System.Windows.Data;

namespace WinGAEB.Converter
{
    [ValueConversion(typeof(object), typeof(string))]
    public class FormattingConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string s = parameter as string;
            if (s != null)
            {
                // For example, the parameter "{0:N2}" and the value 3.5 give "3.50" under an
                // English culture.
                return string.Format(culture, s, value);
            }

            // With no string parameter the plain ToString result is shown, and a null value throws
            // here.
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: edits never write a value back to the source.
            return null;
        }

        #endregion
    }
}
