/*
 * Holds the number of days allowed for a cash discount, together with the kind of days being
 * counted. The day count is stored as a digit string, which XML serialization reads and writes as
 * the Days attribute. SetDays and GetDays convert between that string and numbers. MarkupElements
 * builds an editable number field that passes user input back through SetDays, and puts a label
 * for the kind of days after it. TypeOfDays is written only when TypeOfDaysSpecified is true,
 * following the XmlSerializer "Specified" convention.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using WinGAEB;
using WinGAEB.Tools;

namespace GaebXmlData
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public class tgCashDiscDays
    {
        private tgCashDiscDaysTypeOfDays typeOfDaysField;

        /// <summary>
        /// Tells the serializer whether TypeOfDays is present. It starts false, so the calendardays
        /// default on its own does not count as data.
        /// </summary>
        private bool typeOfDaysFieldSpecified;

        /// <summary>
        /// Null means no day count. Otherwise it holds a string of decimal digits as produced by
        /// SetDays or read from XML.
        /// </summary>
        private string daysField;

        public tgCashDiscDays()
        {
            this.typeOfDaysField = tgCashDiscDaysTypeOfDays.calendardays;
            this.daysField = null;
        }

        /// <summary>
        /// Copies every field from src, which must not be null. Strings are immutable, so assigning
        /// the same reference gives an independent copy in effect.
        /// </summary>
        public tgCashDiscDays(tgCashDiscDays src)
        {
            this.typeOfDaysField = src.typeOfDaysField;
            this.typeOfDaysFieldSpecified = src.typeOfDaysFieldSpecified;
            if (src.daysField != null)
            {
                this.daysField = src.daysField;
            }
            else
            {
                this.daysField = null;
            }
        }

        /// <summary>
        /// Counts as empty only when there is no day count and the kind of days was not flagged. A
        /// TypeOfDays value set without its flag is ignored here.
        /// </summary>
        public bool IsEmpty ()
        {
            bool result = this.daysField == null
                && !this.typeOfDaysFieldSpecified;
            return result;
        }

        /// <summary>
        /// Blank, a single space and "n.a." clear the value. Any other input must parse as an
        /// unsigned 32-bit integer and is stored re-formatted, so "014" becomes "14". Input that
        /// fails to parse, such as "-3" or "1.5", clears the value instead of keeping the previous
        /// one.
        /// </summary>
        public void SetDays (string value)
        {
            try
            {
                if ((value == "") || (value == " ") || (value == "n.a."))
                {
                    this.daysField = null;
                }
                else
                {
                    UInt32 number = 0;
                    if (UInt32.TryParse(value, out number))
                    {
                        string str = string.Format("{0:D}", number);
                        this.daysField = str;
                    }
                    else
                    {
                        this.daysField = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, leaving the field unchanged.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgCashDiscDays::SetDays()", e);
            }
        }

        /// <summary>
        /// Returns null for a missing value, a placeholder string or text that decimal.TryParse
        /// rejects. Otherwise it returns the parsed number, so "30" gives 30.
        /// </summary>
        public decimal? GetDays ()
        {
            decimal? result = null;
            if ((daysField == null) || (daysField == "") || (daysField == " ") || (daysField == "n.a."))
            {
                result = null;
            }
            else
            {
                decimal number = 0.0M;
                if (decimal.TryParse(daysField, out number))
                {
                    result = number;
                }
                else
                {
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Produces two elements: an editable unsigned-integer span bound to SetDays, then a text
        /// span naming the kind of days. The font family is applied only to the text span.
        /// </summary>
        public List<MarkupElement> MarkupElements (WinGAEB.InfoClass parentInfo, string fontFamily)
        {
            List<MarkupElement> result = new List<MarkupElement>();

            string format = "{0:0}";
            // A missing value is passed as a DecimalEx of type Null, so the field shows as empty
            // rather than as 0.
            BidirectionalMarkupElement days = EditableMarkupElement.NumberSpan(
                format,
                (GetDays() == null) ? new DecimalEx(DecimalEx.SpecialType.Null) : new DecimalEx((decimal)GetDays()),
                NumberFormatType.eUInteger,
                SetDays,
                null,
                GaebInputFieldType.CashDiscount);
            // Only a present number marks the field's own content as valid.
            if (GetDays() != null)
            {
                days.OwnContentIsValid = true;
            }
            result.Add(days);
            MarkupElement restHead = null;
            if (this.TypeOfDaysSpecified)
            {
                switch (this.TypeOfDays)
                {
                    case tgCashDiscDaysTypeOfDays.calendardays:
                        restHead = MarkupElement.Span(" Kalendertage ");
                         break;
                    case tgCashDiscDaysTypeOfDays.weekdays:
                        restHead = MarkupElement.Span(" Wochentage ");
                         break;
                    case tgCashDiscDaysTypeOfDays.workdays:
                        restHead = MarkupElement.Span(" Werktage ");
                         break;
                    // Reached only by enum values outside the three listed, which fall back to the
                    // generic label.
                    default:
                        restHead = MarkupElement.Span(" Tage ");
                         break;
                }
            }
            else
            {
                // Without the Specified flag, the stored TypeOfDays is not consulted, even if it
                // was set.
                restHead = MarkupElement.Span(" Tage ");
            }
            restHead.Style = fontFamily;
            result.Add(restHead);

            return result;
        }

        [XmlAttributeAttribute()]
        public tgCashDiscDaysTypeOfDays TypeOfDays
        {
            get
            {
                return this.typeOfDaysField;
            }
            set
            {
                this.typeOfDaysField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool TypeOfDaysSpecified
        {
            get
            {
                return this.typeOfDaysFieldSpecified;
            }
            set
            {
                this.typeOfDaysFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute(DataType = "positiveInteger")]
        public string Days
        {
            get
            {
                return this.daysField;
            }
            set
            {
                this.daysField = value;
            }
        }
    }
}
