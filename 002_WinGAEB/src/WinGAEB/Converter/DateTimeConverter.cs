/*
 * Formats a DateTime as the current thread culture's short date and short time ("g"), and parses
 * edited text back the same way. These are used by WPF bindings, which ignore the culture argument
 * and use the thread culture instead.
 */
using System;
using System.Windows.Data;
using System.Threading;
using System.Globalization;

namespace WinGAEB.Converter
{
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class DateTimeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing assumes the bound value is a DateTime; any other type throws here.
            DateTime dt = (DateTime)value;
            return dt.ToString("g", Thread.CurrentThread.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = value.ToString();

            DateTime dt;
            if (DateTime.TryParse(str, Thread.CurrentThread.CurrentCulture, 
                        DateTimeStyles.None, out dt)) {

                return dt;
            }

            // When the text does not parse, the original string goes back unchanged rather than a
            // DateTime.
            return value;
        }

        #endregion
    }
}
