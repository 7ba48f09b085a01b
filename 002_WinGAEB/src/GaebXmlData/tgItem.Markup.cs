/*
 * Builds the display rows for one position: the price row, the price-split input rows, the
 * quantity split table, the quantity determination lines and the bidder comment, and it also takes
 * a position missing from a change order into an item list as not applicable. PriceRow and
 * PriceSplitRows share the tree node's PositionPrices. PriceRow loads quantity, unit, unit price
 * and split parts from the item's fields into it. Both methods then hook delegates to input
 * fields, so an edit updates the prices and recomputes the item total through UpdateITFromPrices.
 * A change to a split raises FunctionToCallOnChangeSplit with the sum; PriceSplitRows writes that
 * sum back as the unit price, and PriceRow refreshes the shown unit price with it. QDetermRow
 * falls back on AddFormulaRow, which stores a new line in the first tgQDeterm.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GaebXmlX31Data;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace GaebXmlData
{
    /// <summary>
    /// Zeilen der Positionsanzeige: Preiszeile, Preisanteile, Mengenaufteilung, Mengenermittlung und Bieterkommentar
    /// </summary>
    public partial class tgItem
    {
        /// <summary>
        /// Quantities show three decimals with digit grouping in the current culture, e.g. 1234.5
        /// becomes 1,234.500 where comma groups thousands.
        /// </summary>
        private const string QUANTITY_FORMAT = "{0:#,##0.000}";
        /// <summary>
        /// Prices show at least two and at most three decimals: 12.5 gives 12.50 and 12.345 gives
        /// 12.345.
        /// </summary>
        private const string PRICE_FORMAT = "{0:#,##0.00#}";

        /// <summary>
        /// Wraps an element in a cell with the same top margin that the plain text cells get
        /// through their "margin-top:5;" argument, so the cells in a row line up.
        /// </summary>
        private static MarkupElement CellWith(MarkupElement content)
        {
            MarkupElement cell = TableElementBuilder.Cell(content);
            cell.Style = "margin-top:5;";
            return cell;
        }

        /// <summary>Gesamtbetrag der Position aus Einheitspreis und Menge des Anzeigebaums</summary>
        private void UpdateITFromPrices(PositionPrices prices)
        {
            // Rounds to two decimals away from zero, e.g. 3.333 × 3 = 9.999 gives 10.00 and 0.125
            // × 1 gives 0.13.
            this.itField = Math.Round(prices.SinglePrice * prices.Quantity, 2, MidpointRounding.AwayFromZero);
            // The total counts as specified only when the unit price is.
            this.itFieldSpecified = this.upFieldSpecified;
        }

        /// <summary>
        /// Preiszeile der Position: OZ, Kurztext, Menge (bei zu bearbeitender DA86 ursprüngliche und neue Menge), Einheit,
        /// Einheitspreis und Gesamtbetrag. Vom Bieter auszufüllende Werte sind Eingabefelder; ihre Änderungen gehen in die
        /// Preise des Anzeigebaums und in die Position.
        /// </summary>
        public MarkupElement PriceRow(MarkupElement cellBase, MarkupElement cellExtra, DataClass myTreeNode, InfoClass parentInfo)
        {
            PositionPrices prices = myTreeNode.OwnPrices;
            // A lump sum needs the flag to be specified and Yes; such a position then gets the
            // unit "psch" and a quantity of 1.
            bool lumpSum = this.lumpSumItemFieldSpecified && this.lumpSumItemField == tgYesNo.Yes;
            // Inside an up/down category the unit price and the splits are shown but not editable.
            bool displayOnly = parentInfo.PartOfUpDownBoqCtgy;
            // For GAEB90 requests the text cells use the fixed-width font.
            string fStyle = (parentInfo.GaebTypeOfRequest == InfoClass.GAEBType.GAEB90) ? "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";" : "";
            // Alternative positions, on-demand positions without a price, not-applicable positions
            // and positions in an alternative category show their total in parentheses.
            bool inParentheses = this._bAlternPosition || this._bOnDemandPositionWithoutPrice
                || (this.NotApplSpecified && this.NotAppl == tgYesNo.Yes) || parentInfo.PartOfAlternativeBoqCtgy;

            prices.QuantityUnit = lumpSum ? "psch" : (this.QU ?? "");
            // A missing quantity counts as 0, so such a position totals 0 until a quantity is
            // entered.
            prices.Quantity = lumpSum ? 1m : (this.QtySpecified ? this.Qty : 0m);
            prices.SinglePrice = this.UPSpecified ? this.UP : 0m;
            // Sets the low VAT level only on an exact match with the low rate; otherwise
            // prices.VAT is left as it was.
            if (this.VATSpecified && parentInfo.VatRateCenter.LowVatRate.HasValue && (double)this.VAT == parentInfo.VatRateCenter.LowVatRate.Value)
                prices.VAT = VatLevel.Low;

            List<MarkupElement> cells = new List<MarkupElement>();
            cells.Add(cellBase);
            cells.Add(cellExtra);

            // Menge
            if (WinGAEBGlobals.LoadingEditableDA86)
            {
                // The ordered quantity is the backup when one was taken, so the original quantity
                // stays visible beside the editable new one.
                decimal ordered = this.QtyBackupDone ? this.QtyBackup : this.Qty;
                cells.Add(TableElementBuilder.Cell(string.Format(QUANTITY_FORMAT, ordered), "margin-top:5;", fStyle));
                // The new quantity writes through QDetermEdited; each edit also updates
                // prices.Quantity and then recomputes the total.
                BidirectionalMarkupElement newQty = EditableMarkupElement.NumberSpan(QUANTITY_FORMAT,
                    this.QtySpecified ? new DecimalEx(this.Qty) : new DecimalEx(DecimalEx.SpecialType.Null),
                    NumberFormatType.eAmount, QDetermEdited,
                    delegate (string value) { prices.SetQuantity(value); UpdateITFromPrices(prices); },
                    GaebInputFieldType.Quantity);
                newQty.EditableIfX86 = true;
                // When quantities are zeroed centrally, this field is set to 0 as well.
                parentInfo.VatRateCenter.CallOnZeroQuantities += delegate (string value) { newQty.SetContent(0m); };
                // The field starts as valid only when a quantity exists, so an empty field starts
                // as not valid.
                if (this.QtySpecified)
                    newQty.OwnContentIsValid = true;
                cells.Add(CellWith(newQty));
            }
            else if (this.QtyTBDSpecified && this.QtyTBD == tgYes.Yes && !displayOnly)
            {
                BidirectionalMarkupElement qty = EditableMarkupElement.NumberSpan(QUANTITY_FORMAT,
                    this.QtySpecified ? new DecimalEx(this.Qty) : new DecimalEx(DecimalEx.SpecialType.Null),
                    NumberFormatType.eAmount, SetQty,
                    delegate (string value) { prices.SetQuantity(value); UpdateITFromPrices(prices); },
                    GaebInputFieldType.Quantity);
                if (this.QtySpecified)
                    qty.OwnContentIsValid = true;
                cells.Add(CellWith(qty));
            }
            else
            {
                // A lump sum shows an empty quantity even though prices.Quantity is 1.
                string qtyText = lumpSum ? "" : (this.QtySpecified ? string.Format(QUANTITY_FORMAT, this.Qty) : "");
                cells.Add(TableElementBuilder.Cell(qtyText, "margin-top:5;", fStyle));
            }

            // Einheit
            cells.Add(TableElementBuilder.Cell(prices.QuantityUnit, "margin-top:5;", fStyle));

            // Einheitspreis
            BidirectionalMarkupElement up;
            // A missing unit price starts as the Null special value, not 0.
            DecimalEx upInit = this.UPSpecified ? new DecimalEx(this.UP) : new DecimalEx(DecimalEx.SpecialType.Null);
            // With price splits the unit price cell gets no setter and no edit callback; it only
            // shows the split sum it receives from FunctionToCallOnChangeSplit.
            if (this._nPreisanteile > 0)
            {
                // der Einheitspreis ist die Summe der Preisanteile
                decimal?[] parts = { UPComp1Specified ? UPComp1 : (decimal?)null, UPComp2Specified ? UPComp2 : (decimal?)null,
                                     UPComp3Specified ? UPComp3 : (decimal?)null, UPComp4Specified ? UPComp4 : (decimal?)null,
                                     UPComp5Specified ? UPComp5 : (decimal?)null, UPComp6Specified ? UPComp6 : (decimal?)null };
                // Sets only the first _nPreisanteile split prices, and missing parts count as 0,
                // e.g. with 2 parts, UPComp1 = 10 and UPComp2 unspecified, SplitPrice1 = 10 and
                // SplitPrice2 = 0.
                if (this._nPreisanteile >= 1) prices.SplitPrice1 = parts[0] ?? 0m;
                if (this._nPreisanteile >= 2) prices.SplitPrice2 = parts[1] ?? 0m;
                if (this._nPreisanteile >= 3) prices.SplitPrice3 = parts[2] ?? 0m;
                if (this._nPreisanteile >= 4) prices.SplitPrice4 = parts[3] ?? 0m;
                if (this._nPreisanteile >= 5) prices.SplitPrice5 = parts[4] ?? 0m;
                if (this._nPreisanteile >= 6) prices.SplitPrice6 = parts[5] ?? 0m;
                up = BidirectionalMarkupElement.NumberSpan(PRICE_FORMAT, upInit, NumberFormatType.eCurrency, null, null, GaebInputFieldType.UnitPrice);
                BidirectionalMarkupElement upDisplay = up;
                prices.FunctionToCallOnChangeSplit += delegate (decimal sum) { upDisplay.SetContent(sum); };
            }
            else if (displayOnly || WinGAEBGlobals.LoadingEditableDA86)
            {
                up = BidirectionalMarkupElement.NumberSpan(PRICE_FORMAT, upInit, NumberFormatType.eCurrency, null, null, GaebInputFieldType.UnitPrice);
            }
            else
            {
                // Unit price edits go into the item through SetUP and into prices.SinglePrice, and
                // then the total is recomputed.
                up = EditableMarkupElement.NumberSpan(PRICE_FORMAT, upInit, NumberFormatType.eCurrency, SetUP,
                    delegate (string value) { prices.SetSinglePrice(value); UpdateITFromPrices(prices); },
                    GaebInputFieldType.UnitPrice);
                if (this.UPSpecified)
                    up.OwnContentIsValid = true;
            }
            cells.Add(CellWith(up));

            // Gesamtbetrag
            decimal itInit = this.ITSpecified ? this.IT : Math.Round(prices.SinglePrice * prices.Quantity, 2, MidpointRounding.AwayFromZero);
            // In parentheses 1234.5 shows as (1,234.50) where comma groups thousands.
            string itFormat = inParentheses ? "({0:#,##0.00})" : MarkupElement.DEFAULT_NUMBER_FORMAT_STRING;
            // The total has no setter; it changes only through the prices' total-string event
            // below.
            BidirectionalMarkupElement it = BidirectionalMarkupElement.TextSpan(string.Format(itFormat, itInit), null, GaebInputFieldType.SumPrice);
            prices.FunctionToCallOnChangeTotalString += delegate (string newVal) { it.SetContent(newVal); };
            cells.Add(CellWith(it));

            // Cells in order: base, extra, [original quantity when editing DA86], quantity, unit,
            // unit price, total.
            return TableElementBuilder.Row(cells.ToArray());
        }

        /// <summary>Eingabezeilen der Preisanteile (Teilleistungen); ihre Summe wird zum Einheitspreis</summary>
        public List<MarkupElement> PriceSplitRows(DataClass myTreeNode, InfoClass parentInfo)
        {
            List<MarkupElement> rows = new List<MarkupElement>();
            PositionPrices prices = myTreeNode.OwnPrices;
            bool displayOnly = parentInfo.PartOfUpDownBoqCtgy;
            string fStyle = (parentInfo.GaebTypeOfRequest == InfoClass.GAEBType.GAEB90) ? "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";" : "";

            // On every split change the sum becomes the item's unit price (as text in the current
            // culture) and prices.SinglePrice, and the total is recomputed; PriceRow's subscriber
            // on the same event refreshes the shown unit price.
            prices.FunctionToCallOnChangeSplit += delegate (decimal sum)
            {
                SetUPFromUPComp(sum.ToString(CultureInfo.CurrentCulture));
                prices.SinglePrice = sum;
                UpdateITFromPrices(prices);
            };

            // Three arrays indexed by split number: setters write the item's UPCompN, onEdits
            // update prices.SplitPriceN, values give the start content.
            MarkupElement.FunctionToCallOnEditType[] setters = { SetUPComp1, SetUPComp2, SetUPComp3, SetUPComp4, SetUPComp5, SetUPComp6 };
            MarkupElement.FunctionToCallOnEditType[] onEdits = { prices.SetSplitPrice1, prices.SetSplitPrice2, prices.SetSplitPrice3,
                                                                  prices.SetSplitPrice4, prices.SetSplitPrice5, prices.SetSplitPrice6 };
            decimal?[] values = { UPComp1Specified ? UPComp1 : (decimal?)null, UPComp2Specified ? UPComp2 : (decimal?)null,
                                  UPComp3Specified ? UPComp3 : (decimal?)null, UPComp4Specified ? UPComp4 : (decimal?)null,
                                  UPComp5Specified ? UPComp5 : (decimal?)null, UPComp6Specified ? UPComp6 : (decimal?)null };
            string[] names = (parentInfo.PriceSplitInfo != null) ? parentInfo.PriceSplitInfo.Names : null;

            // Stops at _nPreisanteile or at six splits, whichever comes first.
            for (int i = 0; i < this._nPreisanteile && i < setters.Length; i++)
            {
                // A missing or empty name falls back to a numbered label, e.g. names {"A", ""}
                // gives "A" and "Preisanteil 2".
                string label = (names != null && i < names.Length && !string.IsNullOrEmpty(names[i])) ? names[i] : "Preisanteil " + (i + 1);
                DecimalEx init = values[i].HasValue ? new DecimalEx(values[i].Value) : new DecimalEx(DecimalEx.SpecialType.Null);
                // In display-only mode the span is not editable, but it still gets the same setter
                // and edit callback.
                BidirectionalMarkupElement partSpan = displayOnly
                    ? BidirectionalMarkupElement.NumberSpan(PRICE_FORMAT, init, NumberFormatType.eCurrency, setters[i], onEdits[i], GaebInputFieldType.Pricesplit)
                    : EditableMarkupElement.NumberSpan(PRICE_FORMAT, init, NumberFormatType.eCurrency, setters[i], onEdits[i], GaebInputFieldType.Pricesplit);
                if (values[i].HasValue)
                    partSpan.OwnContentIsValid = true;

                // Four cells (empty, label, input, empty) that fit the price row's columns;
                // UPCompX marks the row as a split row.
                MarkupElement row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin(""),
                    TableElementBuilder.Cell(label, "margin-top:2;", fStyle), CellWith(partSpan), TableElementBuilder.CellWithMargin(""));
                row.MarkupType = MarkupElementType.UPCompX;
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>Tabelle der Mengenaufteilung; null, wenn die Position keine hat</summary>
        public MarkupElement QtySplitTable()
        {
            MarkupElement table = null;
            // Returns null for a missing or empty QtySplit, so callers must check for null.
            if (this.QtySplit != null && this.QtySplit.Length > 0)
            {
                // Column widths 20, 0, 80 and 40; null splits are skipped and each row gets the
                // position's unit, or "" when there is none.
                table = TableElementBuilder.Table(TableElementBuilder.TableWidthRow(new int[] { 20, 0, 80, 40 }));
                foreach (tgQtySplit split in this.QtySplit)
                {
                    if (split != null)
                        table.Children.Add(split.QtySplitRow(this.QU ?? ""));
                }
            }
            return table;
        }

        /// <summary>
        /// fügt der Mengenermittlung eine Zeile an und gibt die Eingabezeile dafür zurück
        /// </summary>
        public FormulaEditorLine AddFormulaRow(string content)
        {
            // New lines always go into the first tgQDeterm; the content is set only when it is
            // non-empty.
            tgQDetermItem line = new tgQDetermItem(false);
            if (!string.IsNullOrEmpty(content))
                line.QTakeoff.SetValue(content);
            if (this.QDetermItem == null || this.QDetermItem.Length == 0)
            {
                // Without any determination block, a single block holding just this line is
                // created.
                this.QDetermItem = new tgQDeterm[] { new tgQDeterm() { QDetermItem = new tgQDetermItem[] { line } } };
            }
            else
            {
                // The arrays have a fixed size, so the line is appended by rebuilding the first
                // block's item array.
                List<tgQDetermItem> lines = new List<tgQDetermItem>();
                if (this.QDetermItem[0].QDetermItem != null)
                    lines.AddRange(this.QDetermItem[0].QDetermItem);
                lines.Add(line);
                this.QDetermItem[0].QDetermItem = lines.ToArray();
            }
            // The returned editor line writes back through the new line's QTakeoff setter.
            return new FormulaEditorLine(content, line.QTakeoff.SetterFunction());
        }

        /// <summary>
        /// Zeilen der Mengenermittlung (zu bearbeitende DA86): je Zeile ein Eingabefeld; ohne Zeilen eine leere Eingabezeile
        /// </summary>
        public List<MarkupElement> QDetermRow(DataClass myTreeNode, InfoClass parentInfo)
        {
            List<MarkupElement> rows = new List<MarkupElement>();
            List<EditableMarkupElement> lines = new List<EditableMarkupElement>();
            // Collects the lines from all blocks and skips null blocks, null items and items
            // without QTakeoff.
            if (this.QDetermItem != null)
            {
                foreach (tgQDeterm determ in this.QDetermItem)
                {
                    if (determ == null || determ.QDetermItem == null)
                        continue;
                    foreach (tgQDetermItem item in determ.QDetermItem)
                    {
                        if (item == null || item.QTakeoff == null)
                            continue;
                        FormulaEditorLine line = new FormulaEditorLine(item.QTakeoff.PrettyRow ?? "", item.QTakeoff.SetterFunction());
                        lines.Add(line.FormulaMarkup);
                    }
                }
            }
            // With no lines, an empty line is added to the item's data through AddFormulaRow, so
            // there is always one input row.
            if (lines.Count == 0)
                lines.Add(AddFormulaRow("").FormulaMarkup);

            // Only the first row carries the "Mengenermittlung" label.
            bool first = true;
            foreach (EditableMarkupElement line in lines)
            {
                line.EditableIfX86 = true;
                MarkupElement row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin(first ? "Mengenermittlung" : ""),
                    CellWith(line), TableElementBuilder.CellWithMargin(""));
                rows.Add(row);
                first = false;
            }
            return rows;
        }

        /// <summary>
        /// Bieterkommentar: Eingabefeld, wenn Bieterkommentare erlaubt sind, sonst die vorhandenen Kommentarzeilen
        /// </summary>
        public List<MarkupElement> BidCommRow(DataClass myTreeNode, InfoClass parentInfo)
        {
            List<MarkupElement> rows = new List<MarkupElement>();
            List<string> comment = new List<string>();
            // Joins the strings of all comment texts and drops "<br>" entries before merging them.
            if (this.BidComm != null)
            {
                foreach (tgMLText text in this.BidComm)
                {
                    if (text != null)
                        comment.AddRange(text.Strings());
                }
            }
            string commentText = StringHelper.StringListFusion(comment.FindAll(s => s != "<br>"), true, true);

            // Editable only when bidder comments are permitted and the position is outside an
            // up/down category.
            if (parentInfo.BidCommPermitted == true && !parentInfo.PartOfUpDownBoqCtgy)
            {
                MarkupElement.FunctionToCallOnEditType setComment = delegate (string value)
                {
                    BidderCommentEdited(value);
                    // After BidderCommentEdited, the field holds the new text only if
                    // bidCommFieldSpecified is set; otherwise it is cleared to null.
                    this.bidCommField = this.bidCommFieldSpecified ? new tgMLText[] { new tgMLText(value) } : null;
                };
                BidirectionalMarkupElement edit = EditableMarkupElement.MultilineTextSpan(commentText, setComment, GaebInputFieldType.BidderComment);
                // Marked valid even when empty, since a comment is optional.
                edit.OwnContentIsValid = true;
                rows.Add(TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Bieterkommentar"), CellWith(edit), TableElementBuilder.CellWithMargin("")));
            }
            else if (commentText.Length > 0)
            {
                // Without edit permission the comment is shown only when there is text; otherwise
                // the list comes back empty.
                rows.Add(TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Bieterkommentar"),
                    TableElementBuilder.Cell(commentText, "margin-top:2;", ""), TableElementBuilder.CellWithMargin("")));
            }
            return rows;
        }

        /// <summary>nimmt die im Änderungsauftrag fehlende Position als entfallen auf</summary>
        public void AddToX86(LoadStatistics loadStatistics, tgItemlist itemlist)
        {
            // The item is added to the list first, then marked not applicable and touched, so the
            // merged list keeps it as deleted.
            itemlist.ItemsList.Add(this);
            this.MarkItemAsNotAppl();
            this.HasBeenTouched = true;
            // The same info text goes to the load statistics and, with code I3040 and the item's
            // OZ as source, to MessagesQuote.
            string message = string.Format("Position {0} ist im Änderungsauftrag nicht enthalten und wurde als gelöscht markiert.", GetOz());
            loadStatistics.AddInfo("Auftrag aktualisieren", message);
            tMessageSource source = new tMessageSource(GetOz(), null);
            tMessage stat = new tMessage("I3040", "GAEB_DA_XML.Convert", "GaebXmlData.tgItemlist", "MergeOrders()", "Info", "Auftrag aktualisieren", message, source);
            loadStatistics.MessagesQuote.AddInfo(stat);
        }
    }
}
