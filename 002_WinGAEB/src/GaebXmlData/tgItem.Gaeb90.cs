/*
 * Builds an XML-model item from a GAEB 90 item node and defines two small helper types for
 * quantity splits and catalog assignments. The constructor reads the node's first child, which
 * must be a line of type "21", to set the item's ordinal number, kind flags, reference mark,
 * quantity, unit and markup flag. It then reads the other child lines for description,
 * sub-descriptions and unit price. It shares state with other nodes through buildInfo: the
 * ordinal-number mask and its last formatted value, and the counters for alternative and
 * sub-description serial numbers. tgQtySplit holds one quantity or percentage share with its
 * catalog assignments and renders it as a four-cell table row; tgCtlgAssign is the catalog ID and
 * code pair used there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Documents;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.Import;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;
using WinGAEB.Baum;

namespace GaebXmlData
{
    public partial class tgItem :
        IXml2Tree, ILineImporter, IAddFormulaRow
    {
        /// <summary>
        /// Static, so one value is shared by every tgItem; it starts out true.
        /// </summary>
        public static bool serializePredQty = true;

        /// <summary>
        /// All item data comes from node.Children[0] when its LineType is "21"; with no children,
        /// or another first line type, the item keeps only the defaults from this() and is still
        /// marked as touched at the end.
        /// </summary>
        public tgItem(GAEBBuildInfo buildInfo, GAEB90Node node, LoadStatistics loadStatistics)
            : this()
        {
            if (node.Children != null && node.Children.Count > 0)
            {
                var child = node.Children[0];

                if (child.LineType == "21")
                {
                    // The raw ordinal number is kept as read, while _oz receives the formatted
                    // form used for display and for the ID.
                    this._gaeb90RawOz = child.OZ();

                    if ((this._gaeb90RawOz != null) && (this._gaeb90RawOz.Length > 0))
                    {
                        // The mask formats the raw number and reports problems to loadStatistics;
                        // the result is also stored on the shared mask as the last formatted
                        // number.
                        var pretty = buildInfo.OzMask.PrettyPrint(this._gaeb90RawOz, loadStatistics);
                        buildInfo.OzMask.LastPrettyPrinted = pretty;
                        this._oz = pretty;
                        // When the mask uses an index and this number carries one, the last part
                        // is the index and the second-to-last part is the item number; otherwise
                        // the last part is the item number and the index is null.
                        if (buildInfo.OzMask.HasIndex && buildInfo.OzMask.PrettyOzHasIndex (pretty))
                        {
                            this.rNoPartField	= WinGAEB.Import.OzMask.PenultimatePart(pretty);
                            this.rNoIndexField	= WinGAEB.Import.OzMask.LastPart(pretty);
                        }
                        else
                        {
                            this.rNoPartField	= WinGAEB.Import.OzMask.LastPart(pretty);
                            this.rNoIndexField	= null;
                        }
                    }

                    // The ID is built from _oz even when the raw number was empty, in which case
                    // _oz keeps the value this() gave it.
                    this.idField = tgGAEB.BuildAwardUniqueID(this._oz);

                    // The two kind letters are joined into one key, e.g. "N" and "E" give "NE", a
                    // provisional item without total; any pair not listed here leaves the kind
                    // fields at their defaults.
                    switch (child.ItemKind1() + child.ItemKind2())
                    {
                         case "NN":
                            // nothing
                            break;
                            
                        case "NE":
                            this.provisFieldSpecified = true;
                            this.Provis = tgProvis.WithoutTotal;
                            break;
                            
                        case "NM":
                            this.provisFieldSpecified = true;
                            this.Provis = tgProvis.WithTotal;
                            break;
                            
                        // ZZ is split after its third character into group and serial number, e.g.
                        // "0012" gives group "001" and serial "2"; a ZZ shorter than three
                        // characters makes Substring throw.
                        case "AN":
                        {
                            string zz = child.ZZ();
                            string aLNGroupNo = null;
                            string aLNSerNo = null;

                            if (zz != null)
                            {
                                aLNGroupNo = zz.Substring(0, 3);
                                aLNSerNo = zz.Substring(3);
                            }

                            this.aLNGroupNoField = aLNGroupNo;
                            this.aLNSerNoField = aLNSerNo;
                        }
                            break;
                            
                        // The group comes from ZZ, but the serial number comes from the shared
                        // counter in buildInfo; the rest of ZZ is computed and discarded.
                        case "GN":
                        {
                            string zz = child.ZZ();
                            string aLNGroupNo = null;

                            if (zz != null)
                            {
                                aLNGroupNo = zz.Substring(0, 3);
                                zz.Substring(3);
                            }

                            this.aLNGroupNoField = aLNGroupNo;
                            this.aLNSerNoField = buildInfo.ResetAndGetAltSerNo();
                        }
                            break;
                            
                        // Same ZZ split as "AN", plus the provisional-without-total flag.
                        case "AE":
                        {
                            string zz = child.ZZ();
                            string aLNGroupNo = null;
                            string aLNSerNo = null;

                            if (zz != null)
                            {
                                aLNGroupNo = zz.Substring(0, 3);
                                aLNSerNo = zz.Substring(3);
                            }

                            this.aLNGroupNoField = aLNGroupNo;
                            this.aLNSerNoField = aLNSerNo;
                            this.provisFieldSpecified = true;
                            this.Provis = tgProvis.WithoutTotal;
                        }
                            break;
                            
                        // Same as "GN" (serial number from the shared counter), plus the
                        // provisional-with-total flag.
                        case "GM":
                        {
                            string zz = child.ZZ();
                            string aLNGroupNo = null;

                            if (zz != null)
                            {
                                aLNGroupNo = zz.Substring(0, 3);
                                zz.Substring(3);
                            }

                            this.aLNGroupNoField = aLNGroupNo;
                            this.aLNSerNoField = buildInfo.ResetAndGetAltSerNo();
                            this.provisFieldSpecified = true;
                            this.Provis = tgProvis.WithTotal;
                        }
                            break;

                        // "SN" marks an hourly item; "SE" below adds the provisional-without-total
                        // flag to that.
                        case "SN":
                            this.hourItField = tgYesNo.Yes;
                            this.hourItFieldSpecified = true;
                            break;

                        case "SE":
                            this.provisFieldSpecified = true;
                            this.Provis = tgProvis.WithoutTotal;
                            this.hourItField = tgYesNo.Yes;
                            this.hourItFieldSpecified = true;
                            break;
                    }

                    // "B" only sets the reference description to Ref; "W" and "A" also store a
                    // reference item whose value comes from the node's first line of type "28".
                    switch (child.ReferenceMark())
                    {
                        case "B":
                        {
                            this.refDescrFieldSpecified = true;
                            this.refDescrField = tgItemRefDescr.Ref;
                            break;
                        }

                        case "W":
                        {
                            var lineNode = node.Children.Find(searchNode => { return (searchNode.LineType == "28") ? true : false; });
                            // Stays empty when no "28" line exists, so the reference item then
                            // gets an empty number; the target is formatted without statistics.
                            string pretty = "";
                            if (lineNode != null)
                            {
                                var gaeb90RawOz = lineNode.OZ();
                                pretty = buildInfo.OzMask.PrettyPrint(gaeb90RawOz, null);
                            }

                            Item = new tgRefItem(pretty, true);
                            this.itemElementNameField = ItemChoiceType.RefRNo;
                            this.refDescrFieldSpecified = true;
                            this.refDescrField = tgItemRefDescr.Rep;
                            break;
                        }

                        // Unlike "W", this case stores the performance description number
                        // unformatted and leaves refDescr unspecified.
                        case "A":
                        {
                            string ozField = "";
                            var lineNode = node.Children.Find (searchNode => { return (searchNode.LineType == "28") ? true : false; });
                            if(lineNode!=null)
                            {
                                ozField = lineNode.PerfDescrNo();
                            }

                            Item = new tgRefItem(ozField, true);
                            this.itemElementNameField = ItemChoiceType.RefPerfNo;
                            break;
                        }
                    }

                    // Item state "R" marks the item as not applicable.
                    if (child.ItemState() == "R")
                    {
                        this.NotApplSpecified = true;
                        this.NotAppl = tgYesNo.Yes;
                    }

                    // A free-quantity mark sets quantity-to-be-determined and takes a preset
                    // quantity from the first "22" line, or failing that the first "23" line.
                    if (child.Freiemenge() == "X")
                    {
                        this.qtyTBDField = tgYes.Yes;
                        this.qtyTBDFieldSpecified = true;

                        var xxNode = node.Children.Find(searchNode => { return (searchNode.LineType == "22") ? true : false; });
                        if (xxNode == null)
                        {
                            xxNode = node.Children.Find(searchNode => { return (searchNode.LineType == "23") ? true : false; });
                        }

                        if (xxNode != null)
                        {
                            string quantity = xxNode.Quantity();
                            // The field must be exactly 11 characters; leading blanks and any '-'
                            // at either end are removed, then the digits are zero-padded back to
                            // 11 and formatted with three fractional digits before being parsed
                            // with en-US rules.
                            if ((quantity != null) && (quantity.Length == 11))
                            {
                                quantity = quantity.TrimStart();
                                quantity = quantity.Trim(new char[] {'-'});

                                if (quantity.Length > 0)
                                {
                                    try
                                    {
                                        FixedPointMask mask = new FixedPointMask(3, '.');
                                        quantity = mask.PrettyPrint(quantity.PadLeft(11, '0'));
                                        this.qtyField = decimal.Parse(quantity, System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                                        this.qtyFieldSpecified = true;
                                    }
                                    catch (System.Exception e)
                                    {
                                        this.qtyField = 0;
                                        this.qtyFieldSpecified = false;

                                        WinGAEBGlobals.FileLog.LogException (LogLevel.Error, "tgItem::tgItem()", e);
                                    }
                                }
                            }
                        }
                    }

                    // uPBkdn is always specified, as Yes or No, so it is always written out.
                    if (child.PriceSplit() == true)
                    {
                        this.uPBkdnFieldSpecified = true;
                        this.uPBkdnField = tgYesNo.Yes;
                    }
                    else
                    {
                        this.uPBkdnFieldSpecified = true;
                        this.uPBkdnField = tgYesNo.No;
                    }

                    var qty = child.Quantity();
                    var quantityUnit = child.QuantityUnit();

                    // Parsed the same way as the free quantity and, when valid, overwrites any
                    // quantity taken from a "22" or "23" line above; a unit of "psch" in any case
                    // marks a lump-sum item instead and skips the parse.
                    if ((qty != null) && (qty.Length == 11))
                    {
                        if (quantityUnit.ToLower () == "psch")
                        {
                            this.lumpSumItemField = tgYesNo.Yes;
                            this.lumpSumItemFieldSpecified = true;
                        }
                        else
                        {
                            qty = qty.TrimStart();
                            qty = qty.Trim(new char[] { '-' });

                            if (qty.Length > 0)
                            {
                                try
                                {
                                    FixedPointMask mask = new FixedPointMask(3, '.');
                                    qty = mask.PrettyPrint(qty.PadLeft(11, '0'));
                                    this.qtyField = decimal.Parse(qty, System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                                    this.qtyFieldSpecified = true;
                                }
                                catch (System.Exception e)
                                {
                                    this.qtyField = 0;
                                    this.qtyFieldSpecified = false;

                                    WinGAEBGlobals.FileLog.LogException (LogLevel.Error, "tgItem::tgItem()", e);
                                }
                            }
                        }
                    }

                    // Only a non-empty unit is trimmed; a null or empty unit is stored as is.
                    if ((quantityUnit != null) && (quantityUnit.Length > 0))
                    {
                        quantityUnit = quantityUnit.Trim();
                    }
                    this.quField = quantityUnit;

                    var markupMark = child.MarkupMark();
                    // Markup mark "E" flags the item as a markup item.
                    if (markupMark == "E")
                    {
                        this.markupItField = tgYesNo.Yes;
                        this.markupItFieldSpecified = true;
                    }

                    // A description exists only when the node has lines beyond the "21" line.
                    if (node.Children.Count > 1)
                    {
                        this.descriptionField = new tgDescription(node, loadStatistics);
                    }
                    else
                    {
                        this.descriptionField = null;
                    }

                    // The node is converted to a multilingual text by an explicit cast; a non-null
                    // result becomes the single bidder comment.
                    var mlText = (tgMLText)node;
                    if (mlText != null)
                    {
                        this.BidComm = new tgMLText[] { mlText };
                    }

                    // Item type "L" marks a sum description; the shared sub-description counter is
                    // reset first, so each such item numbers its sub-descriptions afresh.
                    if (child.ItemType() == "L")
                    {
                        this.sumDescrField = tgYes.Yes;
                        this.sumDescrFieldSpecified = true;

                        buildInfo.ResetSubDescrSerNo();

                        List<tgSubDescr> sd = new List<tgSubDescr>();
                        // Only children of type Unterknoten become sub-descriptions, in node
                        // order.
                        foreach (GAEB90Node refItemChild in node.Children)
                        {
                            if (refItemChild.Type == TNode.Unterknoten)
                            {
                                var xmlSubDescrItem = new tgSubDescr(buildInfo, refItemChild, loadStatistics);
                                sd.Add(xmlSubDescrItem);
                            }
                        }

                        this.subDescrField = sd.ToArray();
                    }

                    // Base or alternative is decided only when both group and serial number are
                    // non-empty: serial "0" means a base item, any other serial an alternative,
                    // e.g. group "001" with serial "2" is an alternative.
                    if ((this.aLNGroupNoField != null) && (this.aLNGroupNoField.Length > 0) && (this.aLNSerNoField != null) && (this.aLNSerNoField.Length > 0))
                    {
                        if (this.aLNSerNoField == "0")
                        {
                            this._bBasePosition = true;
                            this._bAlternPosition = false;
                        }
                        else
                        {
                            this._bBasePosition = false;
                            this._bAlternPosition = true;
                        }
                    }

                    // A "23" line takes priority as the price source; a "22" line is used only
                    // when no "23" line exists.
                    if (node.Children.Count > 0)
                    {
                        var qtyNode = node.Children.Find(searchNode => searchNode.LineType == "23");
                        if (qtyNode != null)
                        {
                            var up = qtyNode.UnitPrice();
                            // A lump-sum item that is neither provisional without total nor an
                            // alternative takes the total price instead of the unit price.
                            bool lumpSumPositionFlag = this.lumpSumItemFieldSpecified && this.lumpSumItemField == tgYesNo.Yes;
                            bool provAndHasMP = this.provisFieldSpecified && this.Provis == tgProvis.WithoutTotal;
                            bool altPosFlag = this._bAlternPosition;

                            if (lumpSumPositionFlag && ! provAndHasMP  && ! altPosFlag)
                            {
                                up = qtyNode.SumPrice();
                            }
                            // The price needs more than two characters and is formatted with two
                            // fractional digits; a per-mill digit is appended only when its
                            // trimmed form is exactly one character.
                            if ((up != null) && (up.Length > 2))
                            {
                                FixedPointMask mask = new FixedPointMask(2);
                                var upLine = mask.PrettyPrint(up);
                                var mills = qtyNode.UnitPricePerMill();

                                if ((mills != null) && (mills.Trim().Length == 1))
                                {
                                    upLine += mills;
                                }
                                SetUP(upLine);
                            }
                        }
                        else
                        {
                            var upNode = node.Children.Find(searchNode => searchNode.LineType == "22");
                            if (upNode != null)
                            {
                                var up = upNode.UnitPrice();
                                bool lumpSumPositionFlag =  this.lumpSumItemFieldSpecified && this.lumpSumItemField == tgYesNo.Yes;
                                bool provAndHasMP = this.provisFieldSpecified && this.Provis == tgProvis.WithoutTotal;
                                bool altPosFlag = this._bAlternPosition;

                                if (lumpSumPositionFlag && !provAndHasMP && !altPosFlag)
                                {
                                    up = upNode.SumPrice();
                                }
                                if ((up != null) && (up.Length > 2))
                                {
                                    FixedPointMask mask = new FixedPointMask(2);
                                    var upLine = mask.PrettyPrint(up);
                                    var mills = upNode.UnitPricePerMill();

                                    // Unlike the "23" branch, any non-null per-mill value is
                                    // appended, untrimmed.
                                    if (mills != null) 
                                    {
                                        upLine += mills;
                                    }
                                    SetUP(upLine);
                                }
                            }
                        }
                    }
                }
            }
            // Set whether or not a "21" line was found.
            HasBeenTouched = true;
        }
    }


    /// <summary>
    /// One share of an item's quantity: Item holds either an absolute quantity or a percentage, and
    /// ItemElementName tells the serializer whether to write it as Qty or QtyPcnt.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
    public class tgQtySplit
    {
        [System.Xml.Serialization.XmlElementAttribute("QtyPcnt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("Qty", typeof(decimal))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public decimal Item
        {
            get {return this.itemField;}
            set {this.itemField = value;}
        }

        /// <summary>
        /// Not serialized itself; it only selects the element name used for Item.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType1 ItemElementName {
            get {return this.itemElementNameField;}
            set {this.itemElementNameField = value;}
        }

        /// <summary>
        /// Each assignment is serialized as its own CtlgAssign element rather than inside a wrapper
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CtlgAssign")]
        public tgCtlgAssign[] CtlgAssign {
            get {return this.ctlgAssignField;}
            set {this.ctlgAssignField = value;}
        }

        /// <summary>
        /// Returns a row of four cells: empty, the catalog codes, the value with three decimals in
        /// the current culture, and "%" for a percentage or the passed unit otherwise; e.g. codes
        /// "A" and "B" with 12.5 m give "A B ", "12.500" (with a comma separator in a German
        /// culture) and "m".
        /// </summary>
        public WinGAEB.MarkupElement QtySplitRow (string sQttyUnit)
        {
            string sCtlgAssigns = "";

            if (this.CtlgAssign != null)
            {
                foreach (var pCtlgAssign in this.CtlgAssign)
                {
                    // Each code is followed by a space, so the text ends with one; a null code
                    // adds only the space.
                    sCtlgAssigns += (pCtlgAssign.CtlgCode ?? "") + " ";
                }
            }
            else
            {
                // The placeholder is used only when the array is null; an empty array yields an
                // empty cell.
                sCtlgAssigns = "<Kein Name angegeben>";
            }

            var sQtySplit = string.Format ("{0:F3}", this.itemField);
            var sItemElemName = (this.ItemElementName == ItemChoiceType1.QtyPcnt) ? "%" : sQttyUnit;

            return 
                TableElementBuilder.Row
                (
                    TableElementBuilder.Cell (""),
                    TableElementBuilder.Cell (sCtlgAssigns),
                    TableElementBuilder.Cell (sQtySplit),
                    TableElementBuilder.Cell (sItemElemName)
                );
        }

        private decimal itemField;

        private ItemChoiceType1 itemElementNameField;

        private tgCtlgAssign[] ctlgAssignField;
    }

    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsable (System.ComponentModel.EditorBrowsableState.Never)]
    public class tgCtlgAssign
    {
        #region Private Members
        /// <summary>
        /// Identifies the catalog; the code below is the entry within it, and both start out null.
        /// </summary>
        private string ctlgIDField;
        private string ctlgCodeField;
        #endregion Private Members

        public tgCtlgAssign ()
        {
            this.ctlgIDField = null;
            this.ctlgCodeField = null;
        }

        /// <summary>
        /// Copies both strings from src; a null field in src leaves the null set by this().
        /// </summary>
        public tgCtlgAssign(tgCtlgAssign src)
        : this()
        {
            if (src.ctlgIDField != null)
            {
                this.ctlgIDField = src.ctlgIDField;
            }

            if (null != src.ctlgCodeField)
            {
                this.ctlgCodeField = src.ctlgCodeField;
            }
        }

        public void UpdateTree (DataClass treeNode, InfoClass parentInfo)
        {
        }

        /// <summary>
        /// Serialized as an XML normalizedString, a string type without line breaks or tabs.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CtlgID
        {
            get {return this.ctlgIDField;}
            set {this.ctlgIDField = value;}
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CtlgCode
        {
            get {return this.ctlgCodeField;}
            set {this.ctlgCodeField = value;}
        }
    }
}
