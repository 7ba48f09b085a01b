/*
 * Formats a string of digits as a fixed-point number by inserting a delimiter, a comma by default,
 * a set number of digits from the right and dropping leading zeros.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Ink;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Printing;
namespace WinGAEB.Import
{
    public class FixedPointMask
    {
        private int _rightDecimalDigits;
        private char _delimiter;
 
        private FixedPointMask()
        {
            _rightDecimalDigits = 0;
            _delimiter = ',';
        }

        public FixedPointMask(int rightDecimalDigits) : this()
        {
            _rightDecimalDigits = rightDecimalDigits;
        }

        public FixedPointMask(int rightDecimalDigits, Char delimiter) : this(rightDecimalDigits)
        {
            _delimiter = delimiter;
        }

        /// <summary>
        /// With 2 decimal digits: "12345" gives "123,45", "00123" gives "1,23", "00012" gives
        /// "0,12", "5" gives "0,05", "0" gives "0", and an empty or blank string gives "". Only
        /// leading spaces are trimmed.
        /// </summary>
        public string PrettyPrint(string rawQty)
        {
            string result = "";
            string tmpStr = rawQty.TrimStart();
            Boolean zeroIgnore = false;
            if (tmpStr.Length > _rightDecimalDigits)
            {
                int i = 0;
                foreach (Char c in tmpStr.ToCharArray(0, tmpStr.Length).Reverse())
                {
                    if (i++ == _rightDecimalDigits) result = _delimiter + result;
                    // zeroIgnore becomes true once a digit from 1 to 9 appears left of the
                    // delimiter. Then all leading zeros are stripped; otherwise the result is cut
                    // to its last decimals-plus-two characters, one zero and the delimiter
                    // included.
                    if (zeroIgnore == false && i > _rightDecimalDigits && c > '0' && c <= '9') zeroIgnore = true;
                    result = c + result;
                }
                if (zeroIgnore == true)
                {
                    result = result.TrimStart('0');
                }
                else if (result.Length > _rightDecimalDigits + 2)
                {
                    result = result.Substring(result.Length - (_rightDecimalDigits + 2));
                }
            }
            else if (tmpStr.Length == _rightDecimalDigits || (tmpStr.Length > 0 && tmpStr != "0"))
            {
                result = "0" + _delimiter + tmpStr.PadLeft(_rightDecimalDigits, '0');
            }
            else if (tmpStr == "0")
            {
                result = "0";
            }
            return result;
        }
    }
}
