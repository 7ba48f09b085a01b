/*
 * Models a cash discount, made of a deadline and an optional percentage. The deadline is given
 * either as a number of days or as a date. MarkupElements renders the deadline first and then one
 * of two things: an editable percentage field wired to SetDiscount, or the text "rein netto". The
 * date and the percentage each carry a Specified flag that controls both serialization and
 * display. The days part counts as absent when its reference is null. The date is serialized
 * through a string property in yyyy-MM-dd form.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using WinGAEB;

namespace GaebXmlData
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public class  tgCashDiscount
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enum DiscountType
        {
            discount,

            net
        }

        private System.DateTime cashDiscDateField;

        private bool cashDiscDateFieldSpecified;

        private tgCashDiscountCashDiscDays cashDiscDaysField;

        private decimal discountPcntField;

        private bool discountPcntFieldSpecified;

        /// <summary>
        /// Leaves CashDiscDays null, so the days part is absent, and leaves both Specified flags
        /// false.
        /// </summary>
        public tgCashDiscount()
        {
            this.cashDiscDateField = new System.DateTime();
            this.cashDiscDaysField = null;
            this.discountPcntField = new decimal(0);
        }

        /// <summary>
        /// Both enum members create an empty days object. The default branch applies only to values
        /// outside the enum, such as a cast integer, and leaves the days null.
        /// </summary>
        public tgCashDiscount(DiscountType whatType)
        {
            switch (whatType)
            {
                case DiscountType.discount:
                case DiscountType.net:
                     this.cashDiscDateField = new System.DateTime();
                     this.cashDiscDaysField = new tgCashDiscountCashDiscDays();
                     this.discountPcntField = new decimal(0);
                     break;
                default:
                     this.cashDiscDateField = new System.DateTime();
                     this.cashDiscDaysField = null;
                     this.discountPcntField = new decimal(0);
                     break;
            }
        }

        /// <summary>
        /// Makes a deep copy. The days object is cloned through its copy constructor rather than
        /// shared. The date and percentage are copied only when flagged; otherwise they are reset
        /// to their defaults.
        /// </summary>
        public tgCashDiscount(tgCashDiscount src)
        {
            if (src.cashDiscDateFieldSpecified)
            {
                this.cashDiscDateField = src.cashDiscDateField;
                this.cashDiscDateFieldSpecified = true;
            }
            else
            {
                this.cashDiscDateField = new System.DateTime();
                this.cashDiscDateFieldSpecified = false;
            }
            
            if (src.cashDiscDaysField != null)
            {
                this.cashDiscDaysField = new tgCashDiscountCashDiscDays(src.cashDiscDaysField);
            }
            else
            {
                this.cashDiscDaysField = null;
            }
            
            if (src.discountPcntFieldSpecified)
            {
                this.discountPcntField = src.discountPcntField;
                this.discountPcntFieldSpecified = true;
            }
            else
            {
                this.discountPcntField = new decimal(0);
                this.discountPcntFieldSpecified = false;
            }
        }

        /// <summary>
        /// When bNoSkonto is false, the percentage field is always shown, even when empty, so it
        /// can be filled in. When it is true, the field is shown only for a specified non-zero
        /// percentage: an unset value or 0 renders "rein netto" instead.
        /// </summary>
        public List<MarkupElement> MarkupElements (bool bNoSkonto, WinGAEB.InfoClass parentInfo, string fontFamily)
        {
            List<MarkupElement> result = new List<MarkupElement>();
            bool show = !bNoSkonto;
            if (bNoSkonto)
            {
                if (!this.DiscountPcntSpecified || this.DiscountPcnt == 0.0M)
                {
                    show = false;
                }
                else
                {
                    show = true;
                }
            }
            else
            {
                show = true;
            }

            // Days take priority. If CashDiscDays is non-null, the date is not rendered even when
            // it is specified.
            if (CashDiscDays != null)
            {
                result.AddRange(CashDiscDays.MarkupElements(parentInfo, fontFamily));
            }
            else if (CashDiscDateSpecified)
            {
                // Formats the date as day.month.year. The trailing space separates it from the
                // percentage that follows.
                string date = string.Format("Bis zum {0:dd.MM.yyyy} ", this.cashDiscDateField);
                result.Add(MarkupElement.Span(date, fontFamily));
            }

            if (show)
            {
                // The format "#,##0.0" shows one decimal place with thousands grouping, so 2 is
                // displayed as 2 followed by one decimal digit.
                BidirectionalMarkupElement skonto = 
                    EditableMarkupElement.NumberSpan(
                        "{0:#,##0.0}",
                        (DiscountPcntSpecified) ? new DecimalEx(DiscountPcnt) : new DecimalEx(DecimalEx.SpecialType.Null),
                        NumberFormatType.ePercentage,
                        SetDiscount,
                        null,
                        GaebInputFieldType.CashDiscount);
                if (DiscountPcntSpecified)
                {
                    skonto.OwnContentIsValid = true;
                }
                result.Add(skonto);
                result.Add(MarkupElement.Span(" Skonto", fontFamily));
            }
            else
            {
                result.Add(MarkupElement.Span("rein netto"));
            }
            return result;
        }

        /// <summary>
        /// Counts as empty when neither the date nor the percentage is flagged and the days object
        /// is either missing or itself empty. An unflagged DiscountPcnt value does not count.
        /// </summary>
        public bool IsEmpty ()
        {
            bool result =
                 !this.cashDiscDateFieldSpecified
                 && (this.cashDiscDaysField == null || this.cashDiscDaysField.IsEmpty())
                 && !this.discountPcntFieldSpecified;
            return result;
        }

        /// <summary>
        /// Strips spaces and percent signs from both ends, so " 3 %" becomes "3". Blank, "n.a." and
        /// "---" reset the value to 0 and clear the flag. A parseable number is stored and flagged.
        /// Anything else resets like a blank. A null value makes Trim throw, which is caught and
        /// logged with both fields left unchanged.
        /// </summary>
        public void SetDiscount (string value)
        {
            try
            {
                string val = value.Trim(new char[] { ' ', '%' });
                decimal number = 0M;
                if ((val == "") || (val == "n.a.") || (val == "---"))
                {
                    this.discountPcntField = 0.0M;
                    this.discountPcntFieldSpecified = false;
                }
                else
                {
                    if (decimal.TryParse(val, out number))
                    {
                        this.discountPcntField = number;
                        this.discountPcntFieldSpecified = true;
                    }
                    else
                    {
                        this.discountPcntField = 0.0M;
                        this.discountPcntFieldSpecified = false;
                    }
                }
            }
            catch (Exception e)
            {
                WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgCashDiscount::SetDiscount()", e);
            }
        }

        /// <summary>
        /// The getter uses the en-US culture for a fixed yyyy-MM-dd form. It returns text even when
        /// the date is unflagged; CashDiscDateSpecified decides whether the serializer writes it.
        /// The setter parses with DateTime.TryParse under the current culture. Null or unparseable
        /// input resets the date to MinValue and clears the flag.
        /// </summary>
        [XmlElementAttribute(DataType = "normalizedString")]
        public string CashDiscDate
        {
            get
            {
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
                return this.cashDiscDateField.ToString("yyyy-MM-dd", culture);
            }
            set
            {
                // TryParse writes straight into the backing field, so a successful parse needs no
                // separate assignment.
                if (System.DateTime.TryParse(value, out this.cashDiscDateField))
                {
                    this.cashDiscDateFieldSpecified = true;
                }
                else
                {
                    this.cashDiscDateField = System.DateTime.MinValue;
                    this.cashDiscDateFieldSpecified = false;
                }
            }
        }

        [XmlIgnoreAttribute()]
        public bool CashDiscDateSpecified
        {
            get
            {
                return this.cashDiscDateFieldSpecified;
            }
            set
            {
                this.cashDiscDateFieldSpecified = value;
            }
        }

        /// <summary>
        /// Has no Specified flag: null means the days part is absent.
        /// </summary>
        public tgCashDiscountCashDiscDays CashDiscDays
        {
            get
            {
                return this.cashDiscDaysField;
            }
            set
            {
                this.cashDiscDaysField = value;
            }
        }

        public decimal DiscountPcnt
        {
            get
            {
                return this.discountPcntField;
            }
            set
            {
                this.discountPcntField = value;
            }
        }

        /// <summary>
        /// Set by SetDiscount and by the copy constructor. It controls serialization of
        /// DiscountPcnt, and whether the value is shown and validated in MarkupElements.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool DiscountPcntSpecified
        {
            get
            {
                return this.discountPcntFieldSpecified;
            }
            set
            {
                this.discountPcntFieldSpecified = value;
            }
        }
    }
}
