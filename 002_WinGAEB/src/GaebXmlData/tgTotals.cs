/*
 * Holds the totals of a bill of quantities, lot or group as XML-serialized values, where each
 * optional decimal is paired with a Specified flag that XmlSerializer reads to decide whether the
 * element is written. The discount setters parse the bidder's input, keep the percent and amount
 * discounts mutually exclusive, and recompute the total after discount. MarkupElements builds the
 * totals table from the tree item's AccumulatedPrices. It pushes the file's discount into those
 * sums and subscribes handlers so that both the displayed spans and the stored fields follow later
 * changes to prices, discount or VAT. The explicit conversion copies the values into a tGaebTotals
 * for the load log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.LoadStatistics;

namespace GaebXmlData
{
    /// <summary>
    /// <para xml:lang="de">Summen eines Leistungsverzeichnisses, Loses oder einer LV-Gruppe: Gesamtbetrag, Nachlass, MwSt., brutto</para>
    /// <para xml:lang="en">totals</para>
    /// </summary>
    [XmlType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgTotals
    {
        /// <summary>wofür die Summen stehen (wird beim Aufbau der Anzeige gesetzt)</summary>
        public enum TotalType
        {
            /// <summary>LV-Gruppe</summary>
            standard,
            /// <summary>Los</summary>
            lot,
            /// <summary>ganzes Leistungsverzeichnis mit MwSt. und brutto</summary>
            All,
            /// <summary>Leistungsverzeichnis unterhalb der obersten Gliederungsebene, ohne MwSt. und brutto</summary>
            NotBolCategory,
        }

        /// <summary>
        /// Nullable so that "no total in the file" is distinct from a total of 0; TakeSums relies
        /// on this to leave a priceless item without a total.
        /// </summary>
        private decimal? totalField;
        private decimal discountPcntField;
        /// <summary>
        /// Each Specified flag follows the XmlSerializer convention: the paired value is written
        /// only while the flag is true, and reading sets the flag when the element is present.
        /// </summary>
        private bool discountPcntFieldSpecified;
        private decimal discountAmtField;
        private bool discountAmtFieldSpecified;
        private decimal totAfterDiscField;
        private bool totAfterDiscFieldSpecified;
        private decimal vATField;
        private bool vATFieldSpecified;
        private decimal totalGrossField;
        private bool totalGrossFieldSpecified;

        /// <summary>
        /// Starts with every value unspecified, so a new object serializes to an empty totals
        /// element until values are set.
        /// </summary>
        public tgTotals()
        {
            this.totalField = null;
            this.discountPcntFieldSpecified = false;
            this.discountAmtFieldSpecified = false;
            this.totAfterDiscFieldSpecified = false;
            this.vATFieldSpecified = false;
            this.totalGrossFieldSpecified = false;
            this.MyType = TotalType.standard;
        }

        /// <summary>
        /// A null source leaves the defaults from the parameterless constructor. MyType is copied
        /// as well, although it is never serialized.
        /// </summary>
        public tgTotals(tgTotals src)
            : this()
        {
            if (src != null)
            {
                this.totalField = src.totalField;
                this.discountPcntField = src.discountPcntField;
                this.discountPcntFieldSpecified = src.discountPcntFieldSpecified;
                this.discountAmtField = src.discountAmtField;
                this.discountAmtFieldSpecified = src.discountAmtFieldSpecified;
                this.totAfterDiscField = src.totAfterDiscField;
                this.totAfterDiscFieldSpecified = src.totAfterDiscFieldSpecified;
                this.vATField = src.vATField;
                this.vATFieldSpecified = src.vATFieldSpecified;
                this.totalGrossField = src.totalGrossField;
                this.totalGrossFieldSpecified = src.totalGrossFieldSpecified;
                this.MyType = src.MyType;
            }
        }

        /// <summary>Gesamtbetrag</summary>
        public decimal? Total
        {
            get { return this.totalField; }
            set { this.totalField = value; }
        }

        /// <summary>
        /// XmlSerializer calls this to omit the Total element while no total is known.
        /// </summary>
        public bool ShouldSerializeTotal()
        {
            return this.totalField.HasValue;
        }

        /// <summary>Nachlass in Prozent</summary>
        public decimal DiscountPcnt
        {
            get { return this.discountPcntField; }
            set { this.discountPcntField = value; }
        }

        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML; it only steers whether DiscountPcnt is
        /// written. The same holds for the other Specified properties below.
        /// </summary>
        [XmlIgnore]
        public bool DiscountPcntSpecified
        {
            get { return this.discountPcntFieldSpecified; }
            set { this.discountPcntFieldSpecified = value; }
        }

        /// <summary>Nachlass als Betrag</summary>
        public decimal DiscountAmt
        {
            get { return this.discountAmtField; }
            set { this.discountAmtField = value; }
        }

        [XmlIgnore]
        public bool DiscountAmtSpecified
        {
            get { return this.discountAmtFieldSpecified; }
            set { this.discountAmtFieldSpecified = value; }
        }

        /// <summary>Gesamtbetrag nach Nachlass</summary>
        public decimal TotAfterDisc
        {
            get { return this.totAfterDiscField; }
            set { this.totAfterDiscField = value; }
        }

        [XmlIgnore]
        public bool TotAfterDiscSpecified
        {
            get { return this.totAfterDiscFieldSpecified; }
            set { this.totAfterDiscFieldSpecified = value; }
        }

        /// <summary>Mehrwertsteuersatz</summary>
        public decimal VAT
        {
            get { return this.vATField; }
            set { this.vATField = value; }
        }

        [XmlIgnore]
        public bool VATSpecified
        {
            get { return this.vATFieldSpecified; }
            set { this.vATFieldSpecified = value; }
        }

        /// <summary>Gesamtbetrag brutto</summary>
        public decimal TotalGross
        {
            get { return this.totalGrossField; }
            set { this.totalGrossField = value; }
        }

        [XmlIgnore]
        public bool TotalGrossSpecified
        {
            get { return this.totalGrossFieldSpecified; }
            set { this.totalGrossFieldSpecified = value; }
        }

        /// <summary>wofür die Summen stehen (LV-Gruppe, Los, LV)</summary>
        [XmlIgnore]
        public TotalType MyType { get; set; }

        /// <summary>Summen für das Ladeprotokoll</summary>
        public static explicit operator tGaebTotals(tgTotals src)
        {
            // A missing Total becomes 0 with TotalSpecified false, so the log can still tell that
            // no total was given.
            tGaebTotals result = new tGaebTotals();
            result.Total = src.Total ?? 0m;
            result.TotalSpecified = src.Total.HasValue;
            result.DiscountAmt = src.DiscountAmt;
            result.DiscountAmtSpecified = src.DiscountAmtSpecified;
            result.DiscountPcnt = src.DiscountPcnt;
            result.DiscountPcntSpecified = src.DiscountPcntSpecified;
            result.TotAfterDisc = src.TotAfterDisc;
            result.TotAfterDiscSpecified = src.TotAfterDiscSpecified;
            result.VAT = src.VAT;
            result.VATSpecified = src.VATSpecified;
            result.TotalGross = src.TotalGross;
            result.TotalGrossSpecified = src.TotalGrossSpecified;
            return result;
        }

        #region discount entry
        /// <summary>liest eine Eingabe ("%" und Anführungszeichen werden ignoriert)</summary>
        internal static bool TryParseAmount(string value, out decimal result)
        {
            // Trims quotes, spaces and percent signs only at the ends; for example, "12,5 %" in
            // quotes becomes 12,5. Null becomes an empty string, which fails to parse and returns
            // false.
            string text = (value ?? "").Trim(new char[] { '"', ' ', '%' });
            // The invariant culture is tried only when the current culture rejects the text, so
            // text the current culture accepts is never reinterpreted.
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out result)
                || decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>setzt den Nachlass in Prozent (ein Betragsnachlass entfällt); leere Eingabe löscht den Nachlass</summary>
        public void SetRelativeDiscount(string value)
        {
            decimal percent;
            // On success, the amount discount is cleared because the two discount kinds are kept
            // exclusive.
            if (TryParseAmount(value, out percent))
            {
                this.DiscountPcnt = percent;
                this.DiscountPcntSpecified = true;
                this.DiscountAmt = 0m;
                this.DiscountAmtSpecified = false;
            }
            else
            {
                // Unparsable input clears the percent discount as well as empty input does. An
                // amount discount that is already set stays untouched in this branch.
                this.DiscountPcnt = 0m;
                this.DiscountPcntSpecified = false;
            }
            // Runs in both branches, so TotAfterDisc always matches the discount that remains.
            UpdateTotAfterDisc();
        }

        /// <summary>setzt den Nachlass als Betrag (ein Prozentnachlass entfällt); leere Eingabe löscht den Nachlass</summary>
        public void SetAbsoluteDiscount(string value)
        {
            decimal amount;
            // Mirrors SetRelativeDiscount, with the roles of amount and percent swapped.
            if (TryParseAmount(value, out amount))
            {
                this.DiscountAmt = amount;
                this.DiscountAmtSpecified = true;
                this.DiscountPcnt = 0m;
                this.DiscountPcntSpecified = false;
            }
            else
            {
                this.DiscountAmt = 0m;
                this.DiscountAmtSpecified = false;
            }
            UpdateTotAfterDisc();
        }

        /// <summary>rechnet den Betrag nach Nachlass aus Gesamtbetrag und Nachlass</summary>
        private void UpdateTotAfterDisc()
        {
            // A result is produced only with a known Total and at least one discount. If both
            // flags are set, as a read file can have them, the percent discount wins. Example: a
            // Total of 333.33 at 3 % gives 9.9999, rounded to 10.00, so TotAfterDisc becomes
            // 323.33.
            if (this.Total.HasValue && (this.DiscountPcntSpecified || this.DiscountAmtSpecified))
            {
                decimal discount = this.DiscountPcntSpecified
                    ? Math.Round(this.Total.Value * this.DiscountPcnt / 100m, 2, MidpointRounding.AwayFromZero)
                    : this.DiscountAmt;
                this.TotAfterDisc = this.Total.Value - discount;
                this.TotAfterDiscSpecified = true;
            }
            else
            {
                // The old TotAfterDisc value is left in place, but it is no longer written because
                // its flag is off.
                this.TotAfterDiscSpecified = false;
            }
        }

        /// <summary>
        /// übernimmt die Summen des Anzeigebaums, die die gespeicherten Dateien tragen, sobald die Positionen Preise haben:
        /// Gesamtbetrag, Betrag nach Nachlass und für das ganze LV (mit bekanntem MwSt.-Satz) MwSt.-Satz und brutto
        /// </summary>
        private void TakeSums(AccumulatedPrices sums, TotalType totalType)
        {
            // Skips an item with a net sum of 0 that had no total in the file. An existing Total
            // is still overwritten, even with 0.
            if (sums.TreePriceFull.NetSum == 0m && !this.Total.HasValue)
                return;
            // Rounds half away from zero to cents; for example, 1234.565 becomes 1234.57.
            this.Total = Math.Round(sums.TreePriceFull.NetSum, 2, MidpointRounding.AwayFromZero);
            UpdateTotAfterDisc();
            // Only the whole bill of quantities gets VAT and gross values, and only when a VAT
            // rate is known. A known low rate alone still sets the gross total, but VAT is set
            // only from the high rate.
            if (totalType == TotalType.All && (sums.HighVatRate.HasValue || sums.LowVatRate.HasValue))
            {
                // VAT is the rate of the LV (as GAEB 90 record 99 carries it), not an amount
                if (sums.HighVatRate.HasValue)
                {
                    this.VAT = (decimal)sums.HighVatRate.Value;
                    this.VATSpecified = true;
                }
                this.TotalGross = Math.Round(sums.TotalGros, 2, MidpointRounding.AwayFromZero);
                this.TotalGrossSpecified = true;
            }
        }
        #endregion

        #region markup
        /// <summary>
        /// Builds a three-cell row: an empty margin cell, the bold label and the amount. Marking
        /// the row as TotalsSum tags it as a totals row.
        /// </summary>
        private static MarkupElement TotalsRow(string label, MarkupElement amount, string fontDef)
        {
            MarkupElement amountCell = TableElementBuilder.Cell(amount);
            amountCell.Style = "margin-top:2;";
            MarkupElement row = TableElementBuilder.Row(new MarkupElement[] {
                TableElementBuilder.CellWithMargin(""),
                TableElementBuilder.Cell(label, "margin-top:2;", "font-weight:bold;" + fontDef),
                amountCell });
            row.MarkupType = MarkupElementType.TotalsSum;
            return row;
        }

        /// <summary>
        /// Currency-formatted number span whose field type identifies which total it shows.
        /// </summary>
        private static BidirectionalMarkupElement AmountSpan(decimal amount, GaebInputFieldType fieldType)
        {
            return BidirectionalMarkupElement.NumberSpan(MarkupElement.DEFAULT_NUMBER_FORMAT_STRING, new DecimalEx(amount),
                NumberFormatType.eCurrency, null, null, fieldType);
        }

        /// <summary>
        /// Anzeige der Summen unter einer LV-Gruppe, einem Los oder dem LV aus den Preisen des Anzeigebaums:
        /// Summe, Nachlass (vom Bieter einzugeben), Summe nach Nachlass; MwSt. und brutto nur für das ganze LV.
        /// Ändern sich Preise oder Nachlass, zeigen die Felder die neuen Summen.
        /// </summary>
        public List<MarkupElement> MarkupElements(DataClass treeItem, InfoClass parentInfo, tgAward award, TotalType totalType)
        {
            // MyType records the kind of the last display built from this object.
            this.MyType = totalType;
            // GAEB 90 requests are shown in the fixed-length font.
            string fontDef = (parentInfo.GaebTypeOfRequest == InfoClass.GAEBType.GAEB90) ? "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";" : "";
            // The currency of the award info takes precedence; without it, the currency of the VAT
            // rate center is used.
            string currency = (award != null && award.AwardInfo != null && !string.IsNullOrEmpty(award.AwardInfo.Cur))
                ? award.AwardInfo.Cur : parentInfo.VatRateCenter.CurrencyShort;
            AccumulatedPrices sums = treeItem.SumPrice;

            string name = (treeItem.Name != null) ? treeItem.Name.Trim() : "";
            // The whole bill of quantities, at the top level or below it, is labelled the same
            // way. Groups and lots use their own trimmed name.
            string label = (totalType == TotalType.All || totalType == TotalType.NotBolCategory) ? "Summe Leistungsverzeichnis" : "Summe " + name;

            // Nachlass aus der Datei in die Summen des Baumes übernehmen
            if (this.DiscountPcntSpecified)
                sums.SetDiscountRelativeInv(this.DiscountPcnt.ToString(CultureInfo.CurrentCulture));
            else if (this.DiscountAmtSpecified)
                sums.SetDiscountAbsoluteInv(this.DiscountAmt.ToString(CultureInfo.CurrentCulture));
            // CallOnChangeTotalGros follows every change of the prices, the discount and the VAT rates
            TakeSums(sums, totalType);
            // The initial TakeSums call above runs after the file's discount has been pushed into
            // the sums, so the stored totals start out consistent with them. This handler keeps
            // the same sums and type, which repeats that update on every later gross change.
            sums.CallOnChangeTotalGros += delegate (decimal newVal) { TakeSums(sums, totalType); };

            // The width row defines the three columns that TotalsRow fills.
            MarkupElement table = TableElementBuilder.Table(new MarkupElement[] { TableElementBuilder.TableWidthRow(new int[] { 120, 0, 150 }) });
            table.Style = "margin-top:5;";

            // The span starts with the current net sum and is then updated by CallOnChangeFull.
            BidirectionalMarkupElement total = AmountSpan(sums.TreePriceFull.NetSum, GaebInputFieldType.SumPrice);
            sums.CallOnChangeFull += delegate (DoubleDecimal newVal) { total.SetContent(newVal.NetSum); };
            table.Children.Add(TotalsRow(label + " (" + currency + ")", total, fontDef));

            // Only the percent discount is editable. Input is passed to SetRelativeDiscount, which
            // stores it here, and to sums.SetDiscountRelativeInv, which recalculates the tree sums
            // and fires their change events. Without a percent discount, the field starts out
            // null, even if the file carried an amount discount.
            BidirectionalMarkupElement discount = EditableMarkupElement.NumberSpan("{0:#,##0.00##}",
                this.DiscountPcntSpecified ? new DecimalEx(this.DiscountPcnt) : new DecimalEx(DecimalEx.SpecialType.Null),
                NumberFormatType.ePercentage, SetRelativeDiscount, sums.SetDiscountRelativeInv, GaebInputFieldType.DiscountPercent);
            // The discount is optional in this table, so an empty field counts as valid.
            discount.OwnContentIsValid = true;
            table.Children.Add(TotalsRow("Nachlass in %", discount, fontDef));

            BidirectionalMarkupElement afterDiscount = AmountSpan(sums.TreePriceDiscounted.NetSum, GaebInputFieldType.SumPriceAfterDisc);
            sums.CallOnChangeResult += delegate (DoubleDecimal oldVal, DoubleDecimal newVal) { afterDiscount.SetContent(newVal.NetSum); };
            table.Children.Add(TotalsRow("Summe nach Nachlass (" + currency + ")", afterDiscount, fontDef));

            // NotBolCategory shares the bill-of-quantities label, but like groups and lots it gets
            // no VAT or gross rows.
            if (totalType == TotalType.All)
            {
                BidirectionalMarkupElement vatAmount = AmountSpan(sums.VatAmount, GaebInputFieldType.Vat);
                sums.CallOnChangeVatAmount += delegate (decimal newVal) { vatAmount.SetContent(newVal); };
                table.Children.Add(TotalsRow("MwSt. (" + currency + ")", vatAmount, fontDef));

                BidirectionalMarkupElement gross = AmountSpan(sums.TotalGros, GaebInputFieldType.SumPriceGross);
                sums.CallOnChangeTotalGros += delegate (decimal newVal) { gross.SetContent(newVal); };
                table.Children.Add(TotalsRow("Gesamtbetrag brutto (" + currency + ")", gross, fontDef));
            }

            List<MarkupElement> result = new List<MarkupElement>();
            result.Add(table);
            return result;
        }

        /// <summary>
        /// Eingabe des Auf- bzw. Abgebots in Prozent (LV-Gruppe mit BidUpDown); mit bRequired zählt das Feld als auszufüllen
        /// </summary>
        public List<MarkupElement> MarkupElementsBidUpDown(DataClass treeItem, InfoClass parentInfo, TotalType totalType, string text, string fontDef, bool bRequired)
        {
            // Builds a single editable row. Unlike MarkupElements, it neither calls TakeSums nor
            // subscribes to the sums, so the stored totals are not refreshed from here.
            this.MyType = totalType;
            string label = "Auf-/Abgebot in %" + (string.IsNullOrEmpty(text) ? "" : " " + text);
            AccumulatedPrices sums = treeItem.SumPrice;
            // Only a percent value is pushed into the tree sums; an amount discount from the file
            // is not used here.
            if (this.DiscountPcntSpecified)
                sums.SetDiscountRelativeInv(this.DiscountPcnt.ToString(CultureInfo.CurrentCulture));

            BidirectionalMarkupElement percent = EditableMarkupElement.NumberSpan(
                "{0:#,##0.00##}",
                this.DiscountPcntSpecified ? new DecimalEx(this.DiscountPcnt) : new DecimalEx(DecimalEx.SpecialType.Null),
                NumberFormatType.eSignedPercentage,
                SetRelativeDiscount,
                sums.SetDiscountRelativeInv,
                GaebInputFieldType.DiscountPercent);
            // The field is invalid only when it is required and no percent is set. For example,
            // with bRequired true and no value, it counts as still to be filled.
            percent.OwnContentIsValid = this.DiscountPcntSpecified || !bRequired;

            MarkupElement row = TotalsRow(label, percent, fontDef);
            List<MarkupElement> result = new List<MarkupElement>();
            result.Add(row);
            return result;
        }
        #endregion
    }
}
