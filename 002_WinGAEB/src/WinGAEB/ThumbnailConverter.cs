/*
 * A WPF value converter that supports neither direction: Convert and ConvertBack each throw
 * NotSupportedException on every call, whatever the value, target type, parameter or culture.
 */
using System;
using System.Windows.Data;

namespace WinGAEB
{
    public class ThumbnailConverter : IValueConverter
    {
        #region Public member functions
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
