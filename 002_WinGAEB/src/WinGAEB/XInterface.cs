/*
 * Adds a combo box markup element that forwards the chosen item's text to a callback, and
 * DecimalEx, a decimal that can also be marked as null or as valid-empty.
 */
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
// add some needed members (Name, ...) to markup elements

namespace WinGAEB
{
    [XmlType(Namespace = "http://www.tenderviewer.example/toBeReleased")]
    public class ComboBoxMarkupElement : MarkupElement
    {
        public delegate void OnChangedType(string result);
        /// <summary>
        /// Delegates cannot be XML-serialized, so the callback is left out and has to be set again
        /// after deserializing.
        /// </summary>
        [XmlIgnore]
        public OnChangedType OnChanged;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor; this one creates a combo box element
        /// with no name and no callback.
        /// </summary>
        public ComboBoxMarkupElement()
            : this(null, null)
        {
        }
        public ComboBoxMarkupElement(string name, OnChangedType delagateToCall)
            : base(ElementType.cbb, name)
        {
            this.OnChanged = delagateToCall;
        }
        /// <summary>
        /// Reads the selected ComboBoxItem's Content as a string, which is null if the content is
        /// not a string, and passes it on. Any exception, such as from no selection or a sender
        /// that is not a ComboBox, is caught and dropped.
        /// </summary>
        public void ComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.OnChanged != null)
                {
                    string value = ((sender as ComboBox).SelectedItem as ComboBoxItem).Content as string;
                    this.OnChanged(value);
                }
            }
            catch
            {
            }
        }
    }

    [XmlType(Namespace = "http://www.tenderviewer.example/toBeReleased")]
    public class DecimalEx
    {
        public SpecialType _specialType;
        public decimal _decimal;
        [XmlType(Namespace = "http://www.tenderviewer.example/toBeReleased")]
        public enum SpecialType
        {
            None, Null, ValidEmpty
        }

        public static implicit operator DecimalEx(decimal value)
        {
            return (new DecimalEx(value));
        }

        /// <summary>
        /// A null double? becomes 0 with SpecialType.Null. A value is cast to decimal, which throws
        /// OverflowException for NaN, infinity or magnitudes beyond decimal's range.
        /// </summary>
        public static implicit operator DecimalEx(double? value)
        {
            return (new DecimalEx(value));
        }

        public DecimalEx(decimal value)
        {
            _decimal = value;
            _specialType = SpecialType.None;
        }

        private DecimalEx(double? value)
        {
            if (value.HasValue)
            {
                _decimal = (decimal)value.Value;
                _specialType = SpecialType.None;
            }
            else
            {
                _decimal = 0;
                _specialType = SpecialType.Null;
            }
        }

        /// <summary>
        /// Special values always carry 0 as their decimal, so _specialType has to be checked before
        /// _decimal is used.
        /// </summary>
        public DecimalEx(SpecialType specialType)
        {
            this._decimal = 0;
            this._specialType = specialType;
        }
    }
}
