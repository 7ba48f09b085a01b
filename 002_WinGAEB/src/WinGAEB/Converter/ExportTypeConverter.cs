using System;
using System.Windows.Data;

namespace WinGAEB.Converter
{
    /// <summary>
    /// Bindet eine CheckBox an ein Flag (ConverterParameter) eines ExportType-Werts.
    /// Merkt sich den zuletzt gelesenen Wert, damit beim Zurückschreiben die übrigen Flags erhalten bleiben;
    /// daher eine Instanz je gebundener Quelle (z. B. in den Resources des Controls).
    /// </summary>
    [ValueConversion(typeof(ExportType), typeof(bool))]
    public class ExportTypeConverter : IValueConverter
    {
        private ExportType _current;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Stores the whole value so ConvertBack can keep the other flags. The box is checked
            // only if every bit of the parameter is set.
            _current = (ExportType)value;
            return (_current & (ExportType)parameter) == (ExportType)parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Sets or clears only the parameter's bits in the last value read. For example, with
            // A|B, unchecking B gives A.
            _current = (bool)value ? _current | (ExportType)parameter : _current & ~(ExportType)parameter;
            return _current;
        }
    }
}
