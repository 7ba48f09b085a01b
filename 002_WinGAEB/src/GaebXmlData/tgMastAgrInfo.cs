/*
 * Holds framework contract data for XML serialization and renders part of it as two-column table
 * rows through MarkupElements. Start and end dates are stored as DateTime values with Specified
 * flags. They are serialized through string shadow properties named MastAgrBeg and MastAgrEnd in
 * yyyy-MM-dd form. Each money and percentage value pairs with a Specified flag that both the
 * serializer and MarkupElements consult. Rendering reads the global application state for the
 * up/down bid row and the parent's currency for amounts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;

namespace GaebXmlData
{
    [XmlTypeAttribute()]
    public class tgMastAgrInfo : IXml2Markup
    {
        private tgYesNo bidUpDownField;

        private bool bidUpDownFieldSpecified;

        private tgMLText mastAgrLblField;

        private string mastAgrNoField;

        private tgFText descripField;

        private System.DateTime mastAgrDateField;

        private bool mastAgrDateFieldSpecified;

        private string mastAgrVersField;

        private decimal totContrValField;

        private bool totContrValFieldSpecified;

        private decimal minContrValField;

        private bool minContrValFieldSpecified;

        private decimal minContrAwdField;

        private bool minContrAwdFieldSpecified;

        private decimal maxContrValField;

        private bool maxContrValFieldSpecified;

        private tgContrValCode contrValCodeField;

        /// <summary>
        /// Always emits the up/down bid row and the start row, then either a duration row or an
        /// end-date row. The label and each amount row are added only when that value is present or
        /// flagged. Fields such as MastAgrNo, Descrip, MastAgrDate, MastAgrVers, ContrValCode,
        /// AwardAgencyAdr and CostResponsible are not rendered. parentInfo must provide a
        /// VatRateCenter whenever any amount is flagged.
        /// </summary>
        public List<MarkupElement> MarkupElements (WinGAEB.InfoClass parentInfo)
        {
            List<MarkupElement> result = new List<MarkupElement>();
            string temp = null;
            // The Ja/Nein answer comes from WinGAEBGlobals.CurrentState, not from the BidUpDown
            // property.
            if (WinGAEBGlobals.CurrentState == State.UpDownBid)
            {
                temp = "Ja";
            }
            else
            {
                temp = "Nein";
            }
            MarkupElement row1 = TableElementBuilder.Row(
                TableElementBuilder.CellWithMargin("Auf-/Abgebotsverfahren:"),
                TableElementBuilder.CellWithMargin(temp));
            result.Add(row1);

            if (MastAgrLbl != null)
            {
                // Joins all text lines of the label into a single cell string.
                string label = StringHelper.StringListFusion(MastAgrLbl.Strings());
                MarkupElement row2 = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Bezeichnung des Rahmenvertrags:"),
                    TableElementBuilder.CellWithMargin(label));
                result.Add(row2);
            }
            
                // The start row is emitted unconditionally, showing "n.a." when no start date is
                // flagged. The "d" format yields the current culture's short date.
                string begDate = "n.a.";
                if (MastAgrBegSpecified)
                {
                    begDate = MastAgrBeg.ToString("d");
                }
                MarkupElement row3 = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Rahmenvertragsbeginn:"),
                    TableElementBuilder.CellWithMargin(begDate));
                result.Add(row3);
                
            // Duration takes priority: when it is flagged, the end date is not shown even if set.
            // The duration is printed as a plain integer with no unit.
            if (MastAgrDurSpecified)
            {
                string dur = MastAgrDur.ToString();
                MarkupElement row4 = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Vertragslaufzeit:"),
                    TableElementBuilder.CellWithMargin(dur));
                result.Add(row4);
            }
            else
            {
                string endDate = "n.a.";
                if (MastAgrEndSpecified)
                {
                    endDate = MastAgrEnd.ToString("d");
                }
                MarkupElement row4 = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Datum Vertragsende:"),
                    TableElementBuilder.CellWithMargin(endDate));
                result.Add(row4);
            }

            if (TotContrValSpecified)
            {
                // Amounts get two decimals and thousands grouping, followed by the currency sign
                // derived from the parent's short currency code. For example, 12500 shows as
                // 12,500.00 or 12.500,00 depending on culture.
                string s = string.Format(
                    "{0:#,##0.00} {1}",
                    TotContrVal,
                    StringHelper.CurrencySign(parentInfo.VatRateCenter.CurrencyShort));
                MarkupElement row6 = TableElementBuilder.Row(
                TableElementBuilder.CellWithMargin("Auftragsgesamtwert:"),
                TableElementBuilder.CellWithMargin(s));
                result.Add(row6);
            }
            if (MinContrValSpecified)
            {
                string s = string.Format(
                    "{0:#,##0.00} {1}",
                    MinContrVal,
                    StringHelper.CurrencySign(parentInfo.VatRateCenter.CurrencyShort));
                MarkupElement row7 = TableElementBuilder.Row(
                TableElementBuilder.CellWithMargin("Wertgrenze für Kleinstaufträge:"),
                TableElementBuilder.CellWithMargin(s));
                result.Add(row7);
            }
            if (MinContrAwdSpecified)
            {
                // One decimal place followed by " %", so 2.5 shows as 2.5 %.
                string s = string.Format(
                    "{0:#,##0.0} %",
                    MinContrAwd);
                MarkupElement row8 = TableElementBuilder.Row(
                TableElementBuilder.CellWithMargin("Zuschlag für Kleinstaufträge:"),
                TableElementBuilder.CellWithMargin(s));
                result.Add(row8);
            }
            if (MaxContrValSpecified)
            {
                string s = string.Format(
                    "{0:#,##0.00} {1}",
                    MaxContrVal,
                    StringHelper.CurrencySign(parentInfo.VatRateCenter.CurrencyShort));
                MarkupElement row9 = TableElementBuilder.Row(
                TableElementBuilder.CellWithMargin("Maximalwert je Auftrag:"),
                TableElementBuilder.CellWithMargin(s));
                result.Add(row9);
            }
            
            return result;
        }
        

        public tgYesNo BidUpDown
        {
            get
            {
                return this.bidUpDownField;
            }
            set
            {
                this.bidUpDownField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BidUpDownSpecified
        {
            get
            {
                return this.bidUpDownFieldSpecified;
            }
            set
            {
                this.bidUpDownFieldSpecified = value;
            }
        }

        public tgMLText MastAgrLbl
        {
            get
            {
                return this.mastAgrLblField;
            }
            set
            {
                // Plain text arriving without Items is rebuilt through the tgMLText string
                // constructor. Any other value, including null, is stored as given.
                if ((value != null) && (value.Items == null) && (false == string.IsNullOrEmpty(value.AsString)))
                {
                    this.mastAgrLblField = new tgMLText(value.AsString);
                }
                else
                {
                    this.mastAgrLblField = value;
                }
            }
        }

        public string MastAgrNo
        {
            get
            {
                return this.mastAgrNoField;
            }
            set
            {
                this.mastAgrNoField = value;
            }
        }

        public tgFText Descrip
        {
            get
            {
                return this.descripField;
            }
            set
            {
                this.descripField = value;
            }
        }

        /// <summary>
        /// Not serialized directly; MastAgrBegString carries it to and from XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public DateTime MastAgrBeg { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MastAgrBegSpecified { get; set; }

        /// <summary>
        /// The getter returns null when no start date is flagged, so no element text is produced.
        /// The setter parses with DateTime.TryParse under the current culture. On failure,
        /// including null, it only clears the flag and keeps the previous MastAgrBeg value.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MastAgrBeg")]
        public string MastAgrBegString
        {
            get
            {
                if (this.MastAgrBegSpecified)
                {
                    return this.MastAgrBeg.ToString("yyyy-MM-dd");
                }
                return null;
            }
            set
            {
                DateTime d;
                if (DateTime.TryParse(value, out d))
                {
                    this.MastAgrBeg = d;
                    this.MastAgrBegSpecified = true;
                }
                else
                {
                    this.MastAgrBegSpecified = false;
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public DateTime MastAgrEnd { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MastAgrEndSpecified { get; set; }

        /// <summary>
        /// Works like MastAgrBegString for the end date: null out when unflagged, and on a failed
        /// parse the flag is cleared while the old value is kept.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MastAgrEnd")]
        public string MastAgrEndString
        {
            get
            {
                if (this.MastAgrEndSpecified)
                {
                    return this.MastAgrEnd.ToString("yyyy-MM-dd");
                }
                return null;
            }
            set
            {
                DateTime d;
                if (DateTime.TryParse(value, out d))
                {
                    this.MastAgrEnd = d;
                    this.MastAgrEndSpecified = true;
                }
                else
                {
                    this.MastAgrEndSpecified = false;
                }
            }
        }

        /// <summary>
        /// Serialized as an integer element. MastAgrDurSpecified gates it by the Specified
        /// convention and also selects the duration row in MarkupElements.
        /// </summary>
        public int MastAgrDur { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MastAgrDurSpecified { get; set; }

        /// <summary>
        /// DataType "date" makes the serializer write only the date part. MastAgrDateSpecified
        /// decides whether it is written at all.
        /// </summary>
        [XmlElementAttribute(DataType = "date")]
        public System.DateTime MastAgrDate
        {
            get
            {
                return this.mastAgrDateField;
            }
            set
            {
                this.mastAgrDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MastAgrDateSpecified
        {
            get
            {
                return this.mastAgrDateFieldSpecified;
            }
            set
            {
                this.mastAgrDateFieldSpecified = value;
            }
        }

        [XmlElementAttribute(DataType = "normalizedString")]
        public string MastAgrVers
        {
            get
            {
                return this.mastAgrVersField;
            }
            set
            {
                this.mastAgrVersField = value;
            }
        }

        public decimal TotContrVal
        {
            get
            {
                return this.totContrValField;
            }
            set
            {
                this.totContrValField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotContrValSpecified
        {
            get
            {
                return this.totContrValFieldSpecified;
            }
            set
            {
                this.totContrValFieldSpecified = value;
            }
        }

        public decimal MinContrVal
        {
            get
            {
                return this.minContrValField;
            }
            set
            {
                this.minContrValField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinContrValSpecified
        {
            get
            {
                return this.minContrValFieldSpecified;
            }
            set
            {
                this.minContrValFieldSpecified = value;
            }
        }

        public decimal MinContrAwd
        {
            get
            {
                return this.minContrAwdField;
            }
            set
            {
                this.minContrAwdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinContrAwdSpecified
        {
            get
            {
                return this.minContrAwdFieldSpecified;
            }
            set
            {
                this.minContrAwdFieldSpecified = value;
            }
        }

        public decimal MaxContrVal
        {
            get
            {
                return this.maxContrValField;
            }
            set
            {
                this.maxContrValField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxContrValSpecified
        {
            get
            {
                return this.maxContrValFieldSpecified;
            }
            set
            {
                this.maxContrValFieldSpecified = value;
            }
        }

        public tgContrValCode ContrValCode
        {
            get
            {
                return this.contrValCodeField;
            }
            set
            {
                this.contrValCodeField = value;
            }
        }

        /// <summary>
        /// These have no Specified flag; a null value means the element is absent.
        /// </summary>
        public tgAddress AwardAgencyAdr { get; set; }

        public tgMLText CostResponsible { get; set; }
    }
}
