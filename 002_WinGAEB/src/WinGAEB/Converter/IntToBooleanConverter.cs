/*
 * Ties an int source value to a bool target, for example one radio button per option value, and
 * compares it against the integer in ConverterParameter.
 */
using System;
using System.Windows.Data;

namespace WinGAEB.Converter
{
    [ValueConversion(typeof(Nullable<bool>), typeof(bool))]
    public class IntToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The parameter must parse as an int on every call, or int.Parse throws.
            int parameterInt = int.Parse(parameter.ToString());
            if (value == null)
                return false;

            // For example, parameter "2" with value 2 gives true, and with value 3 gives false.
            return parameterInt == (int)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            int parameterInt = int.Parse(parameter.ToString());
            // An unchecked target writes nothing back, so only the button that becomes checked
            // sets the source.
            if (value is bool && !(bool)value)
                return Binding.DoNothing;

            return parameterInt;
        }

        #endregion
    }
}
