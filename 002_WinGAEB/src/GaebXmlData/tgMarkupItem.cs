/*
 * Holds one markup (percentage surcharge) item of a bill of quantities in the shape XmlSerializer
 * reads and writes, and carries it through import, display, merging and export. It is filled
 * either by deserialization or from a GAEB 90 node, and BuildOZ must run before the OZ-based
 * matching in HasOz and the import methods can work. UpdateTree turns the item into a tree node
 * whose markup rate can be edited, gathers the base prices the rate applies to and subscribes to
 * their changes, so each edit reruns Recalculate and writes the base and total back into the item.
 * Merge, MergeOrders, AddToX86 and UntouchedItemsWarning work together through the HasBeenTouched
 * flag when offers or orders are merged. Separate, GetReducedXML and the export methods copy or
 * write out the stored values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.Baum;
using WinGAEB.DataObjects;
using WinGAEB.Import;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace GaebXmlData
{
    /// <summary>
    /// <para xml:lang="de">Zuschlagsposition: Zuschlag in Prozent auf gekennzeichnete Positionen, alle Positionen der LV-Gruppe
    /// oder die aufgeführten Teilmengen</para>
    /// <para xml:lang="en">markup item</para>
    /// </summary>
    [XmlType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgMarkupItem : IXml2Tree, ILineImporter
    {
        /// <summary>GAEB 90 Beträge werden mit Dezimalkomma aufbereitet (FixedPointMask)</summary>
        private static readonly CultureInfo German = CultureInfo.CreateSpecificCulture("de-DE");

        private string cONoField;
        private tgYesNo notApplField;
        private bool notApplFieldSpecified;
        private tgMarkupItemMarkupType markupTypeField;
        private bool markupTypeFieldSpecified;
        private decimal iTMarkupField;
        private bool iTMarkupFieldSpecified;
        private decimal markupField;
        private bool markupFieldSpecified;
        private decimal itField;
        private bool itFieldSpecified;
        private decimal vATField;
        private bool vATFieldSpecified;
        private tgDescription descriptionField;
        private tgMarkupSubQty[] markupSubQtyField;
        private string idField;
        private string rNoPartField;
        private string rNoIndexField;

        /// <summary>
        /// Display OZ as built by BuildOZ or the GAEB 90 constructor; it is shown in the tree, used
        /// in messages and used as the seed for generated IDs.
        /// </summary>
        private string _oz;
        /// <summary>
        /// OZ with leading zeros trimmed per segment; HasOz, ImportExcelLine and ImportDA90Line
        /// compare against this value, so it stays empty until BuildOZ has run for a deserialized
        /// item.
        /// </summary>
        private string _normalizedOz;
        /// <summary>
        /// Unformatted OZ from a GAEB 90 source, kept so GAEB 90 exports can write it back
        /// unchanged; null when the item did not come from GAEB 90.
        /// </summary>
        private string _gaeb90RawOz;
        /// <summary>
        /// Tree node created by UpdateTree; Recalculate does nothing while this is null.
        /// </summary>
        private DataClass _treeNode;
        /// <summary>
        /// Parallel to _basePrices: for each base price, a subquantity to multiply its unit price
        /// by, or -1 meaning the full sum price is used.
        /// </summary>
        private List<decimal> _baseFactors;
        private List<PositionPrices> _basePrices;

        /// <summary>
        /// All *Specified flags start false, so a fresh item emits none of the optional values
        /// until something sets them.
        /// </summary>
        public tgMarkupItem()
        {
            this.cONoField = null;
            this.notApplFieldSpecified = false;
            this.markupTypeField = tgMarkupItemMarkupType.IdentAsMark;
            this.markupTypeFieldSpecified = false;
            this.iTMarkupFieldSpecified = false;
            this.markupFieldSpecified = false;
            this.itFieldSpecified = false;
            this.vATFieldSpecified = false;
            this.descriptionField = null;
            this.markupSubQtyField = null;
            this.idField = null;
            this.rNoPartField = null;
            this.rNoIndexField = null;
            this._oz = "";
            this._normalizedOz = "";
            this._gaeb90RawOz = null;
            this.HasBeenTouched = false;
        }

        /// <summary>
        /// Copies the serialized values and the OZ strings, but not the tree node or the collected
        /// base prices, so a copy has to go through UpdateTree again before its rate can be edited.
        /// </summary>
        public tgMarkupItem(tgMarkupItem src)
            : this()
        {
            this.cONoField = src.cONoField;
            this.notApplField = src.notApplField;
            this.notApplFieldSpecified = src.notApplFieldSpecified;
            this.markupTypeField = src.markupTypeField;
            this.markupTypeFieldSpecified = src.markupTypeFieldSpecified;
            this.iTMarkupField = src.iTMarkupField;
            this.iTMarkupFieldSpecified = src.iTMarkupFieldSpecified;
            this.markupField = src.markupField;
            this.markupFieldSpecified = src.markupFieldSpecified;
            this.itField = src.itField;
            this.itFieldSpecified = src.itFieldSpecified;
            this.vATField = src.vATField;
            this.vATFieldSpecified = src.vATFieldSpecified;
            // The description is copied through its own copy constructor, so edits to the copy's
            // text do not reach the source.
            if (src.descriptionField != null)
                this.descriptionField = new tgDescription(src.descriptionField);
            // Array.Clone copies the array only; the copy still refers to the same tgMarkupSubQty
            // objects as the source.
            if (src.markupSubQtyField != null)
                this.markupSubQtyField = (tgMarkupSubQty[])src.markupSubQtyField.Clone();
            this.idField = src.idField;
            this.rNoPartField = src.rNoPartField;
            this.rNoIndexField = src.rNoIndexField;
            this._oz = src._oz;
            this._normalizedOz = src._normalizedOz;
            this._gaeb90RawOz = src._gaeb90RawOz;
            this.HasBeenTouched = src.HasBeenTouched;
        }

        /// <summary>Zuschlagsposition aus einem GAEB 90 Knoten (Satzart 21 mit Zuschlagskennzeichen Z)</summary>
        public tgMarkupItem(GAEBBuildInfo buildInfo, GAEB90Node node, LoadStatistics loadStatistics)
            : this()
        {
            // A node without children leaves every field at its default and HasBeenTouched false.
            if (node.Children == null || node.Children.Count == 0)
                return;

            // Only the first child is read for the OZ and the state; if it is not of line type
            // "21", the item stays empty apart from HasBeenTouched.
            GAEB90Node child = node.Children[0];
            if (child.LineType == "21")
            {
                // The raw OZ is kept apart from the formatted one so GAEB 90 export can reuse it
                // exactly as it was read.
                this._gaeb90RawOz = child.OZ();
                if (!string.IsNullOrEmpty(this._gaeb90RawOz))
                {
                    // LastPrettyPrinted is updated on the shared mask, so the next item formatted
                    // with the same buildInfo sees this OZ.
                    string pretty = buildInfo.OzMask.PrettyPrint(this._gaeb90RawOz, loadStatistics);
                    buildInfo.OzMask.LastPrettyPrinted = pretty;
                    this._oz = pretty;
                    // If the mask defines an index and this OZ carries one, the last part is the
                    // index and the one before it the item number; otherwise the last part is the
                    // item number and there is no index.
                    if (buildInfo.OzMask.HasIndex && buildInfo.OzMask.PrettyOzHasIndex(pretty))
                    {
                        this.rNoPartField = OzMask.PenultimatePart(pretty);
                        this.rNoIndexField = OzMask.LastPart(pretty);
                    }
                    else
                    {
                        this.rNoPartField = OzMask.LastPart(pretty);
                        this.rNoIndexField = null;
                    }
                }
                // The ID is built even when no OZ was read, in which case it is derived from the
                // empty _oz.
                this.idField = tgGAEB.BuildAwardUniqueID(this._oz);

                // GAEB 90 bezuschlagt die mit "E" gekennzeichneten Positionen
                this.markupTypeField = tgMarkupItemMarkupType.IdentAsMark;
                this.markupTypeFieldSpecified = true;

                // A state of "R" on the first child marks the markup item as not applicable.
                if (child.ItemState() == "R")
                {
                    this.notApplField = tgYesNo.Yes;
                    this.notApplFieldSpecified = true;
                }

                // The total comes from the first child of line type "23", if there is one.
                GAEB90Node sumNode = node.Children.Find(searchNode => searchNode.LineType == "23");
                if (sumNode != null)
                {
                    string sum = sumNode.SumPrice();
                    // Values made only of '-', '0' and blanks (e.g. "  000000-") trim to an empty
                    // string and are treated as having no total, so IT stays unspecified.
                    if (sum != null && sum.Trim(new char[] { '-', '0', ' ' }).Length > 0)
                    {
                        try
                        {
                            // The digits are formatted with two decimal places and a decimal
                            // comma, so they must be parsed with the German culture; a parse
                            // failure is only logged and leaves IT unspecified.
                            this.itField = decimal.Parse(new FixedPointMask(2).PrettyPrint(sum), German);
                            this.itFieldSpecified = true;
                        }
                        catch (Exception e)
                        {
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgMarkupItem::tgMarkupItem()", e);
                        }
                    }
                }

                // A description is built only when the node has more children than the first line.
                if (node.Children.Count > 1)
                    this.descriptionField = new tgDescription(node, loadStatistics);
            }
            // Set whenever the node had children, even if the first child was not a markup line.
            HasBeenTouched = true;
        }

        #region properties
        /// <summary>Nachtragsnummer</summary>
        [XmlElement(DataType = "nonNegativeInteger")]
        public string CONo
        {
            get { return this.cONoField; }
            set { this.cONoField = value; }
        }

        /// <summary>Position entfällt</summary>
        public tgYesNo NotAppl
        {
            get { return this.notApplField; }
            set { this.notApplField = value; }
        }

        /// <summary>
        /// XmlSerializer writes NotAppl only while this is true; every *Specified property below
        /// works the same way for its value.
        /// </summary>
        [XmlIgnore]
        public bool NotApplSpecified
        {
            get { return this.notApplFieldSpecified; }
            set { this.notApplFieldSpecified = value; }
        }

        /// <summary>worauf der Zuschlag berechnet wird</summary>
        public tgMarkupItemMarkupType MarkupType
        {
            get { return this.markupTypeField; }
            set { this.markupTypeField = value; }
        }

        [XmlIgnore]
        public bool MarkupTypeSpecified
        {
            get { return this.markupTypeFieldSpecified; }
            set { this.markupTypeFieldSpecified = value; }
        }

        /// <summary>Betrag, auf den der Zuschlag berechnet wird</summary>
        public decimal ITMarkup
        {
            get { return this.iTMarkupField; }
            set { this.iTMarkupField = value; }
        }

        [XmlIgnore]
        public bool ITMarkupSpecified
        {
            get { return this.iTMarkupFieldSpecified; }
            set { this.iTMarkupFieldSpecified = value; }
        }

        /// <summary>Zuschlag in Prozent</summary>
        public decimal Markup
        {
            get { return this.markupField; }
            set { this.markupField = value; }
        }

        [XmlIgnore]
        public bool MarkupSpecified
        {
            get { return this.markupFieldSpecified; }
            set { this.markupFieldSpecified = value; }
        }

        /// <summary>Gesamtbetrag des Zuschlags</summary>
        public decimal IT
        {
            get { return this.itField; }
            set { this.itField = value; }
        }

        [XmlIgnore]
        public bool ITSpecified
        {
            get { return this.itFieldSpecified; }
            set { this.itFieldSpecified = value; }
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

        public tgDescription Description
        {
            get { return this.descriptionField; }
            set { this.descriptionField = value; }
        }

        /// <summary>bezuschlagte Teilmengen (MarkupType ListInSubQty)</summary>
        [XmlElement("MarkupSubQty")]
        public tgMarkupSubQty[] MarkupSubQty
        {
            get { return this.markupSubQtyField; }
            set { this.markupSubQtyField = value; }
        }

        [XmlAttribute(DataType = "ID")]
        public string ID
        {
            get { return this.idField; }
            set { this.idField = value; }
        }

        [XmlAttribute(DataType = "token")]
        public string RNoPart
        {
            get { return this.rNoPartField; }
            set { this.rNoPartField = value; }
        }

        [XmlAttribute(DataType = "token")]
        public string RNoIndex
        {
            get { return this.rNoIndexField; }
            set { this.rNoIndexField = value; }
        }

        /// <summary>kennzeichnet die Position als im Rahmen des Auftrags zu verwendende Position</summary>
        [XmlIgnore]
        public bool HasBeenTouched { get; set; }
        #endregion

        #region OZ
        /// <summary>
        /// Returns the display OZ, which is empty until BuildOZ or the GAEB 90 constructor has set
        /// it.
        /// </summary>
        public string GetOz()
        {
            return _oz;
        }

        public string GetNormalizedOz()
        {
            return _normalizedOz;
        }

        /// <summary>
        /// First tries an exact match with the normalized OZ, then compares loosened forms of both
        /// strings.
        /// </summary>
        public bool HasOz(string oz)
        {
            bool found = _normalizedOz == oz;
            if (!found && oz != null && _oz != null)
            {
                // Strips leading zeros and blanks, a zero after each dot and a blank after each
                // dot; e.g. "01.02" becomes "1.2" and "1. 5" becomes "1.5", so differently padded
                // OZs still match.
                string myoz = _oz.TrimStart(new char[] { '0', ' ' }).Replace(".0", ".").Replace(". ", ".");
                string maybe = oz.TrimStart(new char[] { '0', ' ' }).Replace(".0", ".").Replace(". ", ".");
                found = myoz == maybe;
            }
            return found;
        }

        /// <summary>setzt die OZ aus RNoPart und RNoIndex zusammen</summary>
        public int BuildOZ(string ozPart, string normalizedOzPart)
        {
            if (this.RNoPart != null)
            {
                // Without a parent part the OZ is just the item number, e.g. RNoPart "0010" gives
                // _oz "0010" and a normalized OZ with its leading zeros trimmed.
                if (string.IsNullOrEmpty(ozPart))
                {
                    _oz = RNoPart;
                    _normalizedOz = StringHelper.TrimStartZerosExceptTheLastOne(RNoPart.Trim());
                }
                else
                {
                    _oz = ozPart + "." + RNoPart;
                    _normalizedOz = normalizedOzPart + "." + StringHelper.TrimStartZerosExceptTheLastOne(RNoPart.Trim());
                }
                // An index is appended to both forms, e.g. parent "01", RNoPart "0010" and
                // RNoIndex "A" give _oz "01.0010.A".
                if (!string.IsNullOrEmpty(this.RNoIndex))
                {
                    _oz += "." + this.RNoIndex;
                    _normalizedOz += "." + StringHelper.TrimStartZerosExceptTheLastOne(RNoIndex.Trim());
                }
            }
            else
            {
                // With no item number the OZ ends in a bare dot after the parent part.
                _oz = ozPart + ".";
                _normalizedOz = normalizedOzPart + ".";
            }
            // Returns 1 in every case, whatever was built.
            return 1;
        }
        #endregion

        #region tree
        /// <summary>
        /// Turns the markup type into the label shown in the tree; IdentAsMark and any other value
        /// fall to the default text.
        /// </summary>
        private string MarkupTypeText()
        {
            switch (this.MarkupType)
            {
                case tgMarkupItemMarkupType.AllInCat:
                    return "Zuschlag auf alle Positionen der LV-Gruppe";
                case tgMarkupItemMarkupType.ListInSubQty:
                    return "Zuschlag auf die aufgeführten Teilmengen";
                default:
                    return "Zuschlag auf die gekennzeichneten Positionen";
            }
        }

        /// <summary>sammelt die Preise, auf die der Zuschlag berechnet wird</summary>
        private void CollectBasePrices(InfoClass parentInfo)
        {
            // The lists are rebuilt on each call, so a second call replaces the earlier base
            // instead of adding to it.
            _basePrices = new List<PositionPrices>();
            _baseFactors = new List<decimal>();
            if (this.MarkupType == tgMarkupItemMarkupType.ListInSubQty)
            {
                if (this.MarkupSubQty != null)
                {
                    foreach (tgMarkupSubQty subQty in this.MarkupSubQty)
                    {
                        PositionPrices prices;
                        // Subquantities whose reference is missing or not found in
                        // RefIDPositionPrices are skipped and add nothing to the base.
                        if (subQty.RefItem != null && subQty.RefItem.IDRef != null && parentInfo.RefIDPositionPrices.TryGetValue(subQty.RefItem.IDRef, out prices))
                        {
                            _basePrices.Add(prices);
                            // A subquantity without a value gets -1, so BaseAmount uses that
                            // position's full sum price instead.
                            _baseFactors.Add(subQty.SubQtySpecified ? subQty.SubQty : -1m);
                        }
                    }
                }
            }
            else if (this.MarkupType == tgMarkupItemMarkupType.AllInCat)
            {
                // The flag on the parent records that the positions of the whole category were
                // taken as a markup base.
                _basePrices.AddRange(parentInfo.AllBoQCtgyPositionPrices);
                parentInfo.AllPositionPricesIntercepted = true;
            }
            else
            {
                // Every type other than ListInSubQty and AllInCat, IdentAsMark included, uses the
                // marked positions collected by the parent.
                _basePrices.AddRange(parentInfo.MarkedPositionPrices);
                parentInfo.MarkedPositionPricesIntercepted = true;
            }
            // Pads the factors with -1 so BaseAmount can index both lists with the same index;
            // only the ListInSubQty branch adds factors of its own.
            while (_baseFactors.Count < _basePrices.Count)
                _baseFactors.Add(-1m);
        }

        /// <summary>Basisbetrag aus den gesammelten Preisen (Teilmengen mit dem Einheitspreis)</summary>
        private decimal BaseAmount()
        {
            // With no base prices the loop does not run and the base is 0.
            decimal amount = 0m;
            for (int i = 0; i < _basePrices.Count; i++)
            {
                // E.g. a unit price of 12.345 times a subquantity of 3 gives 37.035, rounded away
                // from zero to 37.04; a factor of -1 takes the position's sum price unchanged.
                amount += (_baseFactors[i] < 0m) ? _basePrices[i].SumPrice : Math.Round(_basePrices[i].SinglePrice * _baseFactors[i], 2, MidpointRounding.AwayFromZero);
            }
            return amount;
        }

        /// <summary>
        /// rechnet Basis und Gesamtbetrag neu; nach einer Änderung eines Preises oder des Zuschlagssatzes (updateItem)
        /// gehen sie auch in die Zuschlagsposition
        /// </summary>
        private void Recalculate(bool updateItem)
        {
            // Before UpdateTree has run there is no node and no base, so the call is a no-op.
            if (_treeNode == null || _basePrices == null)
                return;
            decimal baseAmount = BaseAmount();
            // The base amount is stored as the node's quantity and the rate as its unit price.
            _treeNode.OwnPrices.Quantity = baseAmount;
            // The rate is stored as a fraction, e.g. 12.5 % becomes 0.125; an unset rate becomes
            // 0.
            _treeNode.OwnPrices.SinglePrice = this.MarkupSpecified ? this.Markup / 100m : 0m;
            // Without updateItem only the tree node changes, so ITMarkup and IT as loaded from the
            // file stay untouched.
            if (updateItem)
            {
                this.ITMarkup = baseAmount;
                this.ITMarkupSpecified = true;
                // IT is taken from the node's sum price as it stands after the quantity and unit
                // price were set above.
                this.IT = _treeNode.OwnPrices.SumPrice;
                // IT is only marked for output while a rate is set, so clearing the rate also
                // drops the total from the XML.
                this.ITSpecified = this.MarkupSpecified;
            }
        }

        /// <summary>Eingabe des Zuschlagssatzes</summary>
        public void SetMarkup(string value)
        {
            decimal percent;
            // An entry that cannot be parsed clears the rate instead of keeping the previous one.
            if (tgTotals.TryParseAmount(value, out percent))
            {
                this.Markup = percent;
                this.MarkupSpecified = true;
            }
            else
            {
                this.Markup = 0m;
                this.MarkupSpecified = false;
            }
            // Runs with updateItem true, so the base and total in the item follow every rate
            // entry.
            Recalculate(true);
        }

        /// <summary>
        /// Builds a position node for this markup item under treeNode: header, type and
        /// not-applicable rows, an editable rate field with a live total, and the long text when
        /// there is one.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            DataClass node = new DataClass(parentInfo.VatRateCenter);
            node.Type = NodeType.Position;
            node.ElementType = DataElementType.Position;

            // Must run before the OZ is used below, so the node and the parent info carry the OZ
            // built from this item's number.
            BuildOZ(parentInfo.OzPart, parentInfo.NormalizedOzPart);
            parentInfo.OZ = _oz;
            parentInfo.ID = this.ID;
            node.Oz = _oz;
            node.GaebId = this.ID;

            // Text read from GAEB 90 is shown in the fixed-length font; other sources get no font
            // definition.
            string fontDef = (parentInfo.GaebTypeOfRequest == InfoClass.GAEBType.GAEB90) ? "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";" : "";
            string shortText = (this.Description != null) ? this.Description.ShortTextFirstLinePart1(parentInfo.LoadStats, _oz, true) : "";
            // E.g. RNoPart "0010" with RNoIndex "A" and short text "Markup" gives the name "0010.A
            // Markup".
            node.Name = (RNoPart ?? "") + (RNoIndex != null ? "." + RNoIndex : "") + " " + shortText;

            MarkupElement markup = new MarkupElement(ElementType.Root);
            node.Markup = markup;
            MarkupElement table = TableElementBuilder.Table(new MarkupElement[] { TableElementBuilder.TableWidthRow(new int[] { 120, 0, 100 }) });
            table.Style = "margin-top:5;";
            markup.Children.Add(table);
            table.Children.Add(TableElementBuilder.Row(new MarkupElement[] {
                TableElementBuilder.Cell(_oz, null, "font-weight:bold;" + fontDef),
                TableElementBuilder.Cell(shortText, null, "font-weight:bold;" + fontDef),
                TableElementBuilder.Cell("") }));
            MarkupElement typeRow = TableElementBuilder.Row(new MarkupElement[] {
                TableElementBuilder.Cell("Zuschlagsposition", "margin-top:2;", fontDef),
                TableElementBuilder.Cell(MarkupTypeText(), "margin-top:2;", fontDef),
                TableElementBuilder.CellWithMargin("") });
            typeRow.MarkupType = MarkupElementType.ItemType;
            table.Children.Add(typeRow);
            if (this.NotApplSpecified && this.NotAppl == tgYesNo.Yes)
            {
                MarkupElement notApplRow = TableElementBuilder.Row(new MarkupElement[] {
                    TableElementBuilder.Cell("Position entfällt", "margin-top:2;", fontDef),
                    TableElementBuilder.CellWithMargin(""), TableElementBuilder.CellWithMargin("") });
                notApplRow.MarkupType = MarkupElementType.ItemType;
                table.Children.Add(notApplRow);
            }

            // Zuschlagssatz (vom Bieter anzugeben), Basis und Gesamtbetrag
            _treeNode = node;
            // The node needs its own prices before Recalculate can write the base and the rate
            // into them.
            node.OwnPrices = new PositionPrices(0, null);
            // _treeNode is assigned just before this so the recalculations below do not return
            // early.
            CollectBasePrices(parentInfo);
            // Every change of a base position's total reruns Recalculate(true), so the base and
            // total in the item follow price edits.
            foreach (PositionPrices prices in _basePrices)
                prices.FunctionToCallOnChangeTotal += delegate (DoubleDecimal newVal) { Recalculate(true); };

            // An unset rate starts as a null value, so the field shows empty instead of 0.
            DecimalEx markupInit = this.MarkupSpecified ? new DecimalEx(this.Markup) : new DecimalEx(DecimalEx.SpecialType.Null);
            // Inside a PartOfUpDownBoqCtgy category the rate field is a
            // BidirectionalMarkupElement; otherwise it is an EditableMarkupElement, and in both
            // cases entries go through SetMarkup.
            BidirectionalMarkupElement markupSpan = parentInfo.PartOfUpDownBoqCtgy
                ? BidirectionalMarkupElement.NumberSpan("{0:#,##0.00##}", markupInit, NumberFormatType.ePercentage, SetMarkup, null, GaebInputFieldType.UnitPrice)
                : EditableMarkupElement.NumberSpan("{0:#,##0.00##}", markupInit, NumberFormatType.ePercentage, SetMarkup, null, GaebInputFieldType.UnitPrice);
            // A rate loaded from the file counts as valid input from the start.
            if (this.MarkupSpecified)
                markupSpan.OwnContentIsValid = true;
            BidirectionalMarkupElement sumSpan = BidirectionalMarkupElement.TextSpan("", null, GaebInputFieldType.SumPrice);
            // The total cell shows whatever text the node's prices report on each change of their
            // total.
            node.OwnPrices.FunctionToCallOnChangeTotalString += delegate (string newVal) { sumSpan.SetContent(newVal); };

            MarkupElement markupCell = new MarkupElement(ElementType.td);
            markupCell.Style = "margin-top:2;";
            markupCell.Children.Add(MarkupElement.Span("Zuschlag ", fontDef));
            markupCell.Children.Add(markupSpan);
            markupCell.Children.Add(MarkupElement.Span(" %", fontDef));
            MarkupElement sumCell = TableElementBuilder.Cell(sumSpan);
            sumCell.Style = "margin-top:2;";
            table.Children.Add(TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.CellWithMargin(""), markupCell, sumCell }));
            // Fills the node's prices once without overwriting ITMarkup and IT as read from the
            // file.
            Recalculate(false);

            if (this.Description != null)
            {
                node.ShortTextMarkup = MarkupElement.Span(shortText, "font-weight:bold;" + fontDef);
                // A dummy statistics object is passed here, so building these plain-text strings
                // adds nothing to the load statistics.
                node.ShortTextString = StringHelper.StringListFusion(this.Description.ShortTextStrings(LoadStatistics.GetDummy(), _oz));
                node.LongTextString = StringHelper.StringListFusion(this.Description.LongTextStrings(LoadStatistics.GetDummy(), _oz));
                List<MarkupElement> longText = this.Description.MarkupElements(parentInfo);
                // The long-text row is added only when the description yields markup elements.
                if (longText.Count > 0)
                {
                    MarkupElement longTextCell = new MarkupElement(ElementType.td);
                    longTextCell.Style = "margin-top:2;";
                    longTextCell.Children.AddRange(longText);
                    MarkupElement longTextRow = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.CellWithMargin(""), longTextCell, TableElementBuilder.CellWithMargin("") });
                    longTextRow.MarkupType = MarkupElementType.CompleteText;
                    table.Children.Add(longTextRow);
                    node.LongTextMarkup = new MarkupElement(ElementType.Root);
                    node.LongTextMarkup.Children.AddRange(longText);
                }
            }

            // The item counts as one position; inside a PartOfUpDownBoqCtgy category it counts as
            // neither fillable nor open.
            node.OwnPositions = 1;
            node.OwnFillableItems = parentInfo.PartOfUpDownBoqCtgy ? 0 : 1;
            // Outside such a category the item stays open until a rate is set.
            node.OwnOpenFillableItems = (parentInfo.PartOfUpDownBoqCtgy || this.MarkupSpecified) ? 0 : 1;
            node.ContainedEditType = parentInfo.PartOfUpDownBoqCtgy ? ContainsEditableMarkupElementType.ContainsNoEditableMarkup : ContainsEditableMarkupElementType.ContainsEmptyPrice;
            treeNode.AddChild(node);
        }
        #endregion

        #region merge
        /// <summary>übernimmt den Zuschlag des Angebots (X84)</summary>
        public void Merge(tgMarkupItem x84, LoadStatistics loadStatistics)
        {
            // Only a taken-over rate or total counts as merged; ITMarkup alone does not add to the
            // loaded-positions count.
            bool merged = false;
            if (x84.MarkupSpecified)
            {
                this.Markup = x84.Markup;
                this.MarkupSpecified = true;
                merged = true;
            }
            // Values the offer does not specify keep their current value in this item.
            if (x84.ITMarkupSpecified)
            {
                this.ITMarkup = x84.ITMarkup;
                this.ITMarkupSpecified = true;
            }
            if (x84.ITSpecified)
            {
                this.IT = x84.IT;
                this.ITSpecified = true;
                merged = true;
            }
            // Description texts are merged only when both sides have one.
            if (this.descriptionField != null && x84.descriptionField != null)
                this.descriptionField.Merge(x84.descriptionField, loadStatistics, _oz);
            if (merged)
                ++loadStatistics.Positions_loaded;
        }

        /// <summary>
        /// Takes over the ID from the order item and marks this item as touched so
        /// UntouchedItemsWarning skips it.
        /// </summary>
        public void MergeOrders(tgMarkupItem x86, LoadStatistics loadStatistics)
        {
            this.ID = x86.ID;
            ++loadStatistics.Positions_loaded;
            this.HasBeenTouched = true;
        }

        /// <summary>nimmt die im Änderungsauftrag fehlende Zuschlagsposition als entfallen auf</summary>
        public void AddToX86(LoadStatistics loadStatistics, tgItemlist itemlist)
        {
            // Keeps the item in the list but marks it not applicable and touched, and records an
            // info message in both the statistics and the quote messages.
            itemlist.ItemsList.Add(this);
            this.MarkItemAsNotAppl();
            this.HasBeenTouched = true;
            string message = string.Format("Zuschlagsposition {0} ist im Änderungsauftrag nicht enthalten und wurde als gelöscht markiert.", GetOz());
            loadStatistics.AddInfo("Auftrag aktualisieren", message);
            tMessageSource source = new tMessageSource(GetOz(), null);
            tMessage stat = new tMessage("I3041", "GAEB_DA_XML.Convert", "GaebXmlData.tgItemlist", "MergeOrders()", "Info", "Auftrag aktualisieren", message, source);
            loadStatistics.MessagesQuote.AddInfo(stat);
        }

        /// <summary>
        /// Replaces the ID with a newly generated one.
        /// </summary>
        public void SetNewId()
        {
            this.idField = tgGAEB.BuildAwardUniqueNewID();
        }

        /// <summary>
        /// Resets the flag that MergeOrders, AddToX86 and UntouchedItemsWarning read.
        /// </summary>
        public void MarkItemsAsUntouched()
        {
            HasBeenTouched = false;
        }

        public void MarkItemAsNotAppl()
        {
            NotAppl = tgYesNo.Yes;
            NotApplSpecified = true;
        }

        /// <summary>
        /// Items still untouched after merging, for example because MarkItemsAsUntouched reset them
        /// and no order item matched, get a new ID and an info message that they were added.
        /// </summary>
        public void UntouchedItemsWarning(LoadStatistics loadStatistics)
        {
            if (!HasBeenTouched)
            {
                SetNewId();
                string message = string.Format("Zuschlagsposition {0} wurde dem LV hinzugefügt.", GetOz());
                loadStatistics.AddInfo("Import", message);
                tMessageSource source = new tMessageSource(GetOz(), null);
                tMessage stat = new tMessage("I3042", "GAEB_DA_XML.Convert", "GaebXmlData.tgItemlist", "MergeOrders(tgItemlist x86)", "Info", "Positionszuordnung", message, source);
                loadStatistics.MessagesQuote.AddInfo(stat);
            }
        }
        #endregion

        #region separate and reduce
        /// <summary>Angebotsteil (X84): Zuschlag und Bietertextergänzungen</summary>
        public tgMarkupItem Separate(bool reduced)
        {
            // Carries only the rate, base, total, bidder part of the description, ID and item
            // number; type, not-applicable flag, VAT, CONo and subquantities keep their defaults.
            tgMarkupItem separated = new tgMarkupItem();
            separated.markupField = this.markupField;
            separated.markupFieldSpecified = this.markupFieldSpecified;
            separated.iTMarkupField = this.iTMarkupField;
            separated.iTMarkupFieldSpecified = this.iTMarkupFieldSpecified;
            separated.itField = this.itField;
            separated.itFieldSpecified = this.itFieldSpecified;
            if (this.descriptionField != null)
                separated.descriptionField = this.descriptionField.Separate(reduced);
            // The OZ strings are not copied, so the separated item's _oz and normalized OZ are
            // empty.
            separated.idField = this.idField;
            separated.rNoPartField = this.rNoPartField;
            separated.rNoIndexField = this.rNoIndexField;
            return separated;
        }

        public tgMarkupItem GetReducedXML(LoadStatistics loadStatistics, InfoClass parentInfo)
        {
            // Copies every serialized value except that the ID is rebuilt from the OZ unless the
            // parent asks to keep IDs.
            tgMarkupItem reduced = new tgMarkupItem();
            try
            {
                reduced.cONoField = this.cONoField;
                reduced.notApplField = this.notApplField;
                reduced.notApplFieldSpecified = this.notApplFieldSpecified;
                reduced.markupTypeField = this.markupTypeField;
                reduced.markupTypeFieldSpecified = this.markupTypeFieldSpecified;
                reduced.iTMarkupField = this.iTMarkupField;
                reduced.iTMarkupFieldSpecified = this.iTMarkupFieldSpecified;
                reduced.markupField = this.markupField;
                reduced.markupFieldSpecified = this.markupFieldSpecified;
                reduced.itField = this.itField;
                reduced.itFieldSpecified = this.itFieldSpecified;
                reduced.vATField = this.vATField;
                reduced.vATFieldSpecified = this.vATFieldSpecified;
                if (this.descriptionField != null)
                    reduced.descriptionField = this.descriptionField.GetReducedXML(loadStatistics, _oz);
                if (this.markupSubQtyField != null)
                    reduced.markupSubQtyField = (tgMarkupSubQty[])this.markupSubQtyField.Clone();
                // A rebuilt ID depends on _oz, so BuildOZ must have run for it to reflect this
                // item's OZ.
                reduced.idField = parentInfo.ConserveIDs ? this.idField : tgGAEB.BuildAwardUniqueID(_oz);
                reduced.rNoPartField = this.rNoPartField;
                reduced.rNoIndexField = this.rNoIndexField;
            }
            catch (Exception ex)
            {
                // An exception is recorded as a fatal error, and the partly filled copy is still
                // returned.
                loadStatistics.AddFatalError(StringHelper.Message(ex, 3));
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgMarkupItem::GetReducedXML()", ex);
            }
            return reduced;
        }
        #endregion

        #region import
        /// <summary>
        /// Trims quotes and blanks and turns null into an empty string, e.g. "\"12,5\"" becomes
        /// "12,5".
        /// </summary>
        private static string CleanedValue(string value)
        {
            return (value ?? "").Trim(new char[] { '"', ' ' });
        }

        public ImportedDetail ImportExcelLine(ExcelImportLine line, bool DA86OpenForEditing)
        {
            ImportedDetail detail = ImportedDetail.None;
            // A line matches only on the normalized OZ and is ignored while DA86OpenForEditing is
            // true.
            if (this._normalizedOz == line.CleanedOZ && !DA86OpenForEditing)
            {
                string markup = CleanedValue(line.UnitPrice);
                // The rate is read from the unit price column; an empty cell changes nothing and
                // returns None.
                if (markup.Length > 0)
                {
                    SetMarkup(markup);
                    // The result flags whether the parsed rate was empty, zero or non-zero.
                    if (!this.MarkupSpecified)
                        detail |= ImportedDetail.PriceEmpty;
                    else if (this.Markup != 0)
                        detail |= ImportedDetail.PriceNotNull;
                    else
                        detail |= ImportedDetail.PriceNull;
                }
            }
            return detail;
        }

        public bool ImportDA90Line(DA90ImportLine line, LoadStatistics loadStatistics)
        {
            bool imported = false;
            // Only a line whose cleaned OZ equals the normalized OZ is taken over; other lines
            // return false without changes.
            if (this._normalizedOz == line.CleanedOZ)
            {
                decimal value;
                // Values are parsed with the German culture, e.g. "12,5" gives a rate of 12.5; a
                // value that fails to parse leaves the current one in place.
                if (!string.IsNullOrEmpty(line.Addition) && decimal.TryParse(line.Addition.Trim(), NumberStyles.Number, German, out value))
                {
                    this.Markup = value;
                    this.MarkupSpecified = true;
                    imported = true;
                }
                if (!string.IsNullOrEmpty(line.SumPrice) && decimal.TryParse(line.SumPrice.Trim(), NumberStyles.Number, German, out value))
                {
                    this.IT = value;
                    this.ITSpecified = true;
                    imported = true;
                }
                // Bidder complements are imported only when the line has some and this item has a
                // description.
                if (line.BidderComplement != null && line.BidderComplement.Count > 0 && this.descriptionField != null)
                    imported |= this.descriptionField.ImportDA90Line(line, loadStatistics);
                // The counter rises once per matching line, however many of its values were taken.
                if (imported)
                    loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsTotal);
            }
            return imported;
        }
        #endregion

        #region export
        public void GetExcelExport(ExportOrder toExport, LoadStatistics loadStatistics, ExcelExportData export)
        {
            ExcelExportLine line = new ExcelExportLine();
            // The OZ cell gets a fixed "OZ " prefix before the display OZ.
            line.OZ = "OZ " + this._oz;
            line.Descr = ExcelExportLine.sDescrMarkup;
            line.OldDescr = ExcelExportLine.sDescrMarkup;
            if (this.Description != null)
                line.Text = this.Description.ShortTextFirstLinePart1(loadStatistics, this._oz, false);
            line.Unit = "%";
            // Uses the current culture, e.g. 12.5 is written as 12.50; an unset rate leaves the
            // cell empty.
            line.UnitPrice = this.MarkupSpecified ? string.Format("{0:###0.00#}", this.Markup) : "";
            // The total is written even when IT is not specified, in which case it shows 0 as
            // 0.00.
            line.SumPrice = string.Format("{0:###0.00#}", this.IT);
            export.Add(line);
            if (this.Description != null && (toExport.DetailsToExport & ExportType.Langtext) != 0)
                export.AddRange(this.Description.GetExcelExport(loadStatistics, this._oz));
            if (this.Description != null && (toExport.DetailsToExport & ExportType.Bieterangabe) != 0)
                export.AddRange(this.Description.GetExcelExportBidderComplement(loadStatistics, this._oz));
        }

        /// <summary>Zuschlagssatz für GAEB 90 (5 Stellen, 2 Nachkommastellen)</summary>
        private string GAEB90Addition()
        {
            // E.g. 12.5 % becomes 1250 and is written as "01250"; -3.75 becomes "-00375".
            long value = (long)Math.Round(this.Markup * 100m, 0, MidpointRounding.AwayFromZero);
            // The sign sits in front of the padded digits, so a negative value is one character
            // longer.
            return (value < 0 ? "-" : "") + string.Format("{0:D5}", Math.Abs(value));
        }

        /// <summary>Betrag für GAEB 90 (12 Stellen in Cent)</summary>
        private static string GAEB90Amount(decimal amount)
        {
            // E.g. 1234.56 becomes 123456 and is written as "000000123456".
            long value = (long)Math.Round(amount * 100m, 0, MidpointRounding.AwayFromZero);
            return (value < 0 ? "-" : "") + string.Format("{0:D12}", Math.Abs(value));
        }

        /// <summary>
        /// Writes this markup item as a child of the given GAEB 90 category node; any exception is
        /// recorded as a fatal error and an award message instead of being thrown.
        /// </summary>
        public void GetGAEB90Export(GAEB90ExportLVGruppeNode parent, LoadStatistics loadStatistics, ExportHelper exportHelper)
        {
            try
            {
                GAEB90ExportNormalbeschreibungNode node = new GAEB90ExportNormalbeschreibungNode();
                parent.AddChild(node);
                // The raw GAEB 90 OZ is preferred; otherwise the display OZ is handed to the node.
                if (_gaeb90RawOz != null)
                    node.OZ = _gaeb90RawOz;
                else
                    node.GaebXmlOz = _oz;
                node.Zuschlagsposition = true;
                if (this.NotApplSpecified && this.NotAppl == tgYesNo.Yes)
                    node.PositionEntfaellt = true;

                // Rate, base and total are written only for the DP values listed here, and for
                // "83" only when BidUpDown is set.
                if (exportHelper.DP == "82" || exportHelper.DP == "85" || exportHelper.DP == "86"
                    || (exportHelper.DP == "83" && exportHelper.BidUpDown))
                {
                    // Rates beyond ±999.99 would not fit five digits in hundredths and are left
                    // out.
                    if (this.MarkupSpecified && Math.Abs(this.Markup) <= 999.99m)
                        node.Addition = GAEB90Addition();
                    // Amounts beyond ±9999999999.99 would not fit twelve digits in cents and are
                    // left out.
                    if (this.ITMarkupSpecified && Math.Abs(this.ITMarkup) <= 9999999999.99m)
                        node.AdditionBase = GAEB90Amount(this.ITMarkup);
                    if (this.ITSpecified && Math.Abs(this.IT) <= 9999999999.99m)
                        node.SumPrice = GAEB90Amount(this.IT);
                }

                if (this.Description != null)
                {
                    // The short text is converted to a list of lines before it is written.
                    List<string> shortText = StringHelper.StringListConversion(this.Description.ShortTextStrings(loadStatistics, _oz), 70, loadStatistics);
                    int lineIndex = 1;
                    foreach (string text in shortText)
                    {
                        node.AddShortTextLine(text);
                        // The check runs after a line has been added, so at most nine short-text
                        // lines are written.
                        if (lineIndex++ == 9)
                            break;
                    }
                    // A returned kind of Bidder sets TB; any other kind sets TA; no kind sets
                    // neither.
                    tgTextComplementKind? complement = this.Description.GetD83Export(node, loadStatistics, _oz);
                    if (complement.HasValue)
                    {
                        if (complement.Value == tgTextComplementKind.Bidder)
                            node.TB = true;
                        else
                            node.TA = true;
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Fehler beim Speichern der Zuschlagsposition\"" + (_gaeb90RawOz ?? _oz) + "\"[nl]" + StringHelper.Message(ex, 3);
                loadStatistics.AddFatalError(message);
                tMessageSource source = new tMessageSource(GetOz(), null);
                tMessage stat = new tMessage("E1216", "GAEB_DA_XML.Convert", "GaebXmlData.tgMarkupItem", "GetGAEB90Export()", "Error", "Exception", message, source);
                loadStatistics.MessagesAward.AddError(stat);
            }
        }

        /// <summary>
        /// Writes only the offer values: the raw OZ, the rate, the total and the bidder complement
        /// lines, with errors recorded in the quote messages.
        /// </summary>
        public void GetD84Export(GAEB90ExportLVGruppeNode parent, LoadStatistics loadStatistics)
        {
            try
            {
                GAEB90ExportNormalbeschreibungNode node = new GAEB90ExportNormalbeschreibungNode();
                parent.AddChild(node);
                // Only the raw GAEB 90 OZ is used, so an item that did not come from GAEB 90 gets
                // a null OZ here.
                node.OZ = _gaeb90RawOz;
                node.Zuschlagsposition = true;
                if (this.MarkupSpecified && Math.Abs(this.Markup) <= 999.99m)
                    node.Addition = GAEB90Addition();
                if (this.ITSpecified && Math.Abs(this.IT) <= 9999999999.99m)
                    node.SumPrice = GAEB90Amount(this.IT);
                if (this.Description != null)
                {
                    // Each bidder complement is written with its own id and content.
                    foreach (TextComplementLine line in this.Description.BidderComplements(loadStatistics, _oz))
                        node.AddBidderComplementLine(line._id, line._content);
                }
            }
            catch (Exception ex)
            {
                string message = "Fehler beim Speichern der Zuschlagsposition\"" + _gaeb90RawOz + "\"[nl]" + StringHelper.Message(ex, 3);
                loadStatistics.AddFatalError(message);
                tMessageSource source = new tMessageSource(GetOz(), null);
                tMessage stat = new tMessage("E1217", "GAEB_DA_XML.Convert", "GaebXmlData.tgMarkupItem", "GetD84Export()", "Error", "Exception", message, source);
                loadStatistics.MessagesQuote.AddError(stat);
            }
        }
        #endregion
    }
}
