/*
 * Fills GAEB 90 offer data from a tgItem and reads offer values back into it, and builds the
 * item's OZ strings and its quantity-determination output for X31. GetD84Export turns quantity,
 * unit price, up to four price parts, total price, bidder complements, bidder comments and
 * sub-descriptions into a GAEB90ExportNormalbeschreibungNode, reporting out-of-range values as
 * warnings in LoadStatistics. ImportExcelLine and ImportDA90Line match an incoming line against
 * _normalizedOz and write quantity, prices and texts through the item's setters. BuildOZ fills _oz
 * and _normalizedOz, and HasOz, GetOz, the importers and all message sources read them, so BuildOZ
 * must run before any of these. GetX31 changes this item's QDetermItem through AddQtyLine or
 * RemoveAllQtyLines before it copies the non-empty lines, and it advances static counters on
 * GAEB90ExportLineDA11.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using System.ComponentModel;

using WinGAEB;
using WinGAEB.LoadStatistics;
using WinGAEB.Import;

namespace GaebXmlData
{
    using GaebXmlX31Data;
    public partial class tgItem : IXml2Tree, ILineImporter, IAddFormulaRow
    {
        /// <summary>
        /// Writes this item as one D84 node under parent, and then lets sub-descriptions that carry
        /// bidder complements export themselves under the same parent. Value problems become
        /// warnings and the field is written blank or as -11111111. An exception ends the method
        /// early and is logged as a fatal error, not rethrown, so the caller goes on with the next
        /// item.
        /// </summary>
        public void GetD84Export(WinGAEB.GAEB90ExportLVGruppeNode parent, LoadStatistics loadStatistics)
        {
            try
            {
                // The node is attached to parent before its fields are filled, so after a caught
                // exception it stays in the parent with only the fields set up to that point.
                WinGAEB.GAEB90ExportNormalbeschreibungNode node84 = new WinGAEB.GAEB90ExportNormalbeschreibungNode();
                parent.AddChild(node84);

                // The node carries _gaeb90RawOz, while every tMessageSource below is built from
                // GetOz(), which returns _oz.
                node84.OZ = _gaeb90RawOz;
                // A quantity is written only when both the TBD flag and the quantity are
                // specified; otherwise DefinedQuantity keeps the value the new node starts with.
                if (QtyTBDSpecified && this.QtySpecified)
                {
                    // The bound allows eight integer digits and three decimals. For example, Qty
                    // 123456789 fails the test and raises warning W2071, while 99999999.999 still
                    // passes.
                    if (Qty > 99999999.999m || Qty < -99999999.999m)
                    {
                        loadStatistics.AddWarning("Stückzahl zu groß");
                        string msg = "Die Stückzahl der Position" + _gaeb90RawOz + " von " + Qty + " ist zu groß für das GAEB 90 Dateiformat.";
                        loadStatistics.AddWarning(msg);
                        WinGAEB.LoadStatistics.tMessageSource src03 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                        WinGAEB.LoadStatistics.tMessage message03 = new WinGAEB.LoadStatistics.tMessage("W2071", // ID
                            "GAEB_DA_XML.Convert", // Source
                            "GaebXmlData.tgItem", // Class
                            "GetD84Export()", // Function
                            "Warning", // Message Type
                            "Stückzahl zu groß", // Title
                            msg, // Message
                            src03 // Source with Index or Position
                        );
                        loadStatistics.MessagesQuote.AddWarning(message03);

                        // An out-of-range quantity is replaced by -11111111, the same value used
                        // below for prices that are too large, lump-sum or unspecified.
                        node84.DefinedQuantity = -11111111;
                    }
                    else
                    {
                        // Here the value lies within ±99999999.999, so it is written unchanged.
                        node84.DefinedQuantity = Qty;
                    }
                }

                // These three flags decide below whether a lump-sum item shows a unit price. Each
                // "Specified" check keeps an unset XML field from counting as Yes or WithoutTotal.
                bool bIsLumpSumItem = (lumpSumItemFieldSpecified && lumpSumItemField == tgYesNo.Yes);
                bool bProvisionWithoutTotal = (provisFieldSpecified && Provis == tgProvis.WithoutTotal);
                bool bAltern = _bAlternPosition;

                // The range check comes first, so a price that is too large is warned about and
                // replaced even for a lump-sum item. The lump-sum rule applies only to prices in
                // range.
                if (UP > 99999999.99m || UP < -99999999.99m)
                {
                    loadStatistics.AddWarning("Preis zu groß");
                    string msg = "Der Preis der Position" + _gaeb90RawOz + " von " + UP + " ist zu groß für das GAEB 90 Dateiformat.";
                    loadStatistics.AddWarning(msg);
                    WinGAEB.LoadStatistics.tMessageSource src04 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                    WinGAEB.LoadStatistics.tMessage message04 = new WinGAEB.LoadStatistics.tMessage("W2072", // ID
                        "GAEB_DA_XML.Convert", // Source
                        "GaebXmlData.tgItem", // Class
                        "GetD84Export()", // Function
                        "Warning", // Message Type
                        "Preis zu groß", // Title
                        msg, // Message
                        src04 // Source with Index or Position
                    );
                    loadStatistics.MessagesQuote.AddWarning(message04);

                    node84.UnitPrice = -11111111;
                }
                else if (bIsLumpSumItem && !bProvisionWithoutTotal && !bAltern)
                {
                    // GPos oder HOAI-GPos
                    node84.UnitPrice = -11111111;
                }
                else if (UPSpecified)
                {
                    // Only a specified, in-range price that is not a plain lump sum reaches the
                    // node as a number.
                    node84.UnitPrice = UP;
                }
                else
                {
                    // A unit price that is not specified gets the same -11111111 as a rejected
                    // one.
                    node84.UnitPrice = -11111111;
                }

                // _nPreisanteile sets how many price parts are written, and the blocks add up: a
                // value of 2 writes parts 1 and 2. Parts beyond its value, or beyond four, are not
                // written here at all.
                if (_nPreisanteile >= 1)
                {
                    // Price parts have ten digits in cents, so the upper bound is 99999999.99.
                    // Negative values are handled in the next branch.
                    if (UPComp1 > 99999999.99m)
                    {
                        loadStatistics.AddWarning("Preisanteil zu groß");
                        string msg = "Der erste Preisanteil der Position " + _gaeb90RawOz + " von " + UPComp1 + " ist zu groß für das GAEB 90 Dateiformat.";
                        loadStatistics.AddWarning(msg);
                        WinGAEB.LoadStatistics.tMessageSource src05 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                        WinGAEB.LoadStatistics.tMessage message05 = new WinGAEB.LoadStatistics.tMessage("W2073", // ID
                            "GAEB_DA_XML.Convert", // Source
                            "GaebXmlData.tgItem", // Class
                            "GetD84Export()", // Function
                            "Warning", // Message Type
                            "Preisanteil zu groß", // Title
                            msg, // Message
                            src05 // Source with Index or Position
                        );
                        loadStatistics.MessagesQuote.AddWarning(message05);

                        // Ten spaces fill the ten-character field, the same text used for a part
                        // that is not specified.
                        node84.PricePart1 = "          ";
                    }
                    else if (UPComp1 < 0)
                    {
                        // A negative part is reported as W2074 and then saved as blank, as the
                        // message itself tells the user.
                        loadStatistics.AddWarning("Preisanteil negativ");
                        string msg = "Der erste Preisanteil der Position " + _gaeb90RawOz + " von " + UPComp1 + " ist negativ." +
                            "[nl]Das GAEB 90 Dateiformat verbietet dies." +
                            "[nl]Der Preisanteil wird als \"nicht angegeben\" gespeichert.";
                        loadStatistics.AddWarning(msg);
                        WinGAEB.LoadStatistics.tMessageSource src06 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                        WinGAEB.LoadStatistics.tMessage message06 = new WinGAEB.LoadStatistics.tMessage("W2074", // ID
                            "GAEB_DA_XML.Convert", // Source
                            "GaebXmlData.tgItem", // Class
                            "GetD84Export()", // Function
                            "Warning", // Message Type
                            "Preisanteil negativ", // Title
                            msg, // Message
                            src06 // Source with Index or Position
                        );
                        loadStatistics.MessagesQuote.AddWarning(message06);

                        node84.PricePart1 = "          ";
                    }
                    else
                    {
                        // The value is turned into cents by multiplying by 100, and the cast drops
                        // any further decimals. For example, 12.345 becomes 1234.5, then 1234,
                        // formatted as "0000001234".
                        Int64 iVal = (Int64)(UPComp1 * 100);
                        // The range checks above run on the value even when the part is not
                        // specified, but only a specified part is written as digits.
                        node84.PricePart1 = UPComp1Specified ? String.Format("{0:D10}", iVal) : "          ";
                    }
                }
                // The second to fourth parts follow the same rules as the first: too large or
                // negative gives a warning with its own ID, in range gives zero-padded cents.
                if (_nPreisanteile >= 2)
                {
                    if (UPComp2 > 99999999.99m)
                    {
                        loadStatistics.AddWarning("Preisanteil zu groß");
                        string msg = "Der zweite Preisanteil der Position " + _gaeb90RawOz + " von " + UPComp2 + " ist zu groß für das GAEB 90 Dateiformat.";
                        loadStatistics.AddWarning(msg);
                        WinGAEB.LoadStatistics.tMessageSource src07 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                        WinGAEB.LoadStatistics.tMessage message07 = new WinGAEB.LoadStatistics.tMessage("W2075", // ID
                            "GAEB_DA_XML.Convert", // Source
                            "GaebXmlData.tgItem", // Class
                            "GetD84Export()", // Function
                            "Warning", // Message Type
                            "Preisanteil zu groß", // Title
                            msg, // Message
                            src07 // Source with Index or Position
                        );
                        loadStatistics.MessagesQuote.AddWarning(message07);

                        node84.PricePart2 = "          ";
                    }
                    else if (UPComp2 < 0)
                    {
                        loadStatistics.AddWarning("Preisanteil negativ");
                        string msg = "Der zweite Preisanteil der Position " + _gaeb90RawOz + " von " + UPComp2 + " ist negativ." +
                            "[nl]Das GAEB 90 Dateiformat verbietet dies." +
                            "[nl]Der Preisanteil wird als \"nicht angegeben\" gespeichert.";
                        loadStatistics.AddWarning(msg);
                        WinGAEB.LoadStatistics.tMessageSource src08 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                        WinGAEB.LoadStatistics.tMessage message08 = new WinGAEB.LoadStatistics.tMessage("W2076", // ID
                            "GAEB_DA_XML.Convert", // Source
                            "GaebXmlData.tgItem", // Class
                            "GetD84Export()", // Function
                            "Warning", // Message Type
                            "Preisanteil negativ", // Title
                            msg, // Message
                            src08 // Source with Index or Position
                        );
                        loadStatistics.MessagesQuote.AddWarning(message08);

                        node84.PricePart2 = "          ";
                    }
                    else
                    {
                        Int64 iVal = (Int64)(UPComp2 * 100);
                        node84.PricePart2 = UPComp2Specified ? String.Format("{0:D10}", iVal) : "          ";
                    }
                }
                if (_nPreisanteile >= 3)
                {
                    if (UPComp3 > 99999999.99m)
                    {
                        loadStatistics.AddWarning("Preisanteil zu groß");
                        string msg = "Der dritte Preisanteil der Position " + _gaeb90RawOz + " von " + UPComp3 + " ist zu groß für das GAEB 90 Dateiformat.";
                        loadStatistics.AddWarning(msg);
                        WinGAEB.LoadStatistics.tMessageSource src09 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                        WinGAEB.LoadStatistics.tMessage message09 = new WinGAEB.LoadStatistics.tMessage("W2077", // ID
                            "GAEB_DA_XML.Convert", // Source
                            "GaebXmlData.tgItem", // Class
                            "GetD84Export()", // Function
                            "Warning", // Message Type
                            "Preisanteil zu groß", // Title
                            msg, // Message
                            src09 // Source with Index or Position
                        );
                        loadStatistics.MessagesQuote.AddWarning(message09);

                        node84.PricePart3 = "          ";
                    }
                    else if (UPComp3 < 0)
                    {
                        loadStatistics.AddWarning("Preisanteil negativ");
                        string msg = "Der dritte Preisanteil der Position " + _gaeb90RawOz + " von " + UPComp3 + " ist negativ." +
                            "[nl]Das GAEB 90 Dateiformat verbietet dies." +
                            "[nl]Der Preisanteil wird als \"nicht angegeben\" gespeichert.";
                        loadStatistics.AddWarning(msg);
                        WinGAEB.LoadStatistics.tMessageSource src10 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                        WinGAEB.LoadStatistics.tMessage message10 = new WinGAEB.LoadStatistics.tMessage("W2078", // ID
                            "GAEB_DA_XML.Convert", // Source
                            "GaebXmlData.tgItem", // Class
                            "GetD84Export()", // Function
                            "Warning", // Message Type
                            "Preisanteil negativ", // Title
                            msg, // Message
                            src10 // Source with Index or Position
                        );
                        loadStatistics.MessagesQuote.AddWarning(message10);

                        node84.PricePart3 = "          ";
                    }
                    else
                    {
                        Int64 iVal = (Int64)(UPComp3 * 100);
                        node84.PricePart3 = UPComp3Specified ? String.Format("{0:D10}", iVal) : "          ";
                    }
                }
                // The fourth part uses IDs W2079 and W2080 and the same ten-digit cent field.
                if (_nPreisanteile >= 4)
                {
                    if (UPComp4 > 99999999.99m)
                    {
                        loadStatistics.AddWarning("Preisanteil zu groß");
                        string msg = "Der vierte Preisanteil der Position " + _gaeb90RawOz + " von " + UPComp4 + " ist zu groß für das GAEB 90 Dateiformat.";
                        loadStatistics.AddWarning(msg);
                        WinGAEB.LoadStatistics.tMessageSource src11 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                        WinGAEB.LoadStatistics.tMessage message11 = new WinGAEB.LoadStatistics.tMessage("W2079", // ID
                            "GAEB_DA_XML.Convert", // Source
                            "GaebXmlData.tgItem", // Class
                            "GetD84Export()", // Function
                            "Warning", // Message Type
                            "Preisanteil zu groß", // Title
                            msg, // Message
                            src11 // Source with Index or Position
                        );
                        loadStatistics.MessagesQuote.AddWarning(message11);
                    }
                    else if (UPComp4 < 0)
                    {
                        loadStatistics.AddWarning("Preisanteil negativ");
                        string msg = "Der vierte Preisanteil der Position " + _gaeb90RawOz + " von " + UPComp4 + " ist negativ." +
                            "[nl]Das GAEB 90 Dateiformat verbietet dies." +
                            "[nl]Der Preisanteil wird als \"nicht angegeben\" gespeichert.";
                        loadStatistics.AddWarning(msg);
                        WinGAEB.LoadStatistics.tMessageSource src12 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                        WinGAEB.LoadStatistics.tMessage message12 = new WinGAEB.LoadStatistics.tMessage("W2080", // ID
                            "GAEB_DA_XML.Convert", // Source
                            "GaebXmlData.tgItem", // Class
                            "GetD84Export()", // Function
                            "Warning", // Message Type
                            "Preisanteil negativ", // Title
                            msg, // Message
                            src12 // Source with Index or Position
                        );
                        loadStatistics.MessagesQuote.AddWarning(message12);

                        node84.PricePart4 = "          ";
                    }
                    else
                    {
                        Int64 iVal = (Int64)(UPComp4 * 100);
                        node84.PricePart4 = UPComp4Specified ? String.Format("{0:D10}", iVal) : "          ";
                    }
                }

                // Gesamtpreis in Cent. 12 Ziffern
                if (IT > 9999999999.99m)
                {
                    loadStatistics.AddWarning("Gesamtpreis zu groß negativ");
                    string msg = "Der Gesamtpreis der Position " + _gaeb90RawOz + " von " + IT + " ist zu groß für das GAEB 90 Dateiformat.";
                    loadStatistics.AddWarning(msg);
                    WinGAEB.LoadStatistics.tMessageSource src13 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                    WinGAEB.LoadStatistics.tMessage message13 = new WinGAEB.LoadStatistics.tMessage("W2081", // ID
                        "GAEB_DA_XML.Convert", // Source
                        "GaebXmlData.tgItem", // Class
                        "GetD84Export()", // Function
                        "Warning", // Message Type
                        "Gesamtpreis zu groß", // Title
                        msg, // Message
                        src13 // Source with Index or Position
                    );
                    loadStatistics.MessagesQuote.AddWarning(message13);

                    // Twelve spaces fill the whole total-price field when the total is too large.
                    node84.SumPrice = "            ";
                }
                else
                {
                    // The total is written as twelve digits in cents. For example, IT 1234.56
                    // becomes 123456 and is written as "000000123456". An unspecified total is
                    // written as twelve spaces.
                    Int64 iVal = (Int64)(IT * 100);
                    node84.SumPrice = ITSpecified ? String.Format("{0:D12}", iVal) : "            ";
                }

                // Bidder complements come from the main description, which receives _oz so its own
                // messages can name the position. Each line is added with its id and content.
                if (Description != null && Description.HasBidderComplement())
                {
                    List<TextComplementLine> bidderComplementlines = Description.BidderComplements(loadStatistics, this._oz);
                    if (bidderComplementlines != null && bidderComplementlines.Count > 0)
                    {
                        foreach (TextComplementLine line in bidderComplementlines)
                        {
                            node84.AddBidderComplementLine(line._id, line._content);
                        }
                    }
                }
                if (BidCommSpecified && BidComm != null)
                {
                    // Bidder comments are broken into lines of at most 55 characters before they
                    // go into the node.
                    List<string> bidderCommentLines = BidderCommentAsStrings(55, loadStatistics);
                    foreach (string line in bidderCommentLines)
                    {
                        // Empty lines from the text conversion are dropped, so no empty comment
                        // line reaches the export.
                        if (!String.IsNullOrEmpty(line))
                        {
                            node84.AddBidderCommentLine(line);
                        }
                    }
                }

                if (this.subDescrField != null && this.subDescrField.Length > 0)
                {
                    foreach (tgSubDescr subDescrField in this.subDescrField)
                    {
                        if (subDescrField != null && subDescrField.HasBidderComplement())
                        {
                            // Sub-descriptions are given parent, not node84, so their output sits
                            // beside this node under the same group.
                            subDescrField.GetD84Export(parent, loadStatistics, this._oz);
                        }
                    }
                }

            }
            catch (System.Exception e)
            {
                // The short "Exception" entry and the detailed message are both recorded, and
                // E1116 is added to the quote messages with the position's _oz as source.
                loadStatistics.AddFatalError("Exception");
                string msg = "Fehler beim Speichern der Position\"" + _gaeb90RawOz + "\"[nl]" + StringHelper.Message(e, 3);
                loadStatistics.AddFatalError(msg);
                WinGAEB.LoadStatistics.tMessageSource src14 = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
                WinGAEB.LoadStatistics.tMessage message14 = new WinGAEB.LoadStatistics.tMessage("E1116", // ID
                    "GAEB_DA_XML.Convert", // Source
                    "GaebXmlData.tgItem", // Class
                    "GetD84Export()", // Function
                    "Error", // Message Type
                    "Exception", // Title
                    msg, // Message
                    src14 // Source with Index or Position
                );
                loadStatistics.MessagesQuote.AddError(message14);
            }
        }

        /// <summary>
        /// Joins the GAEB 90 text lines of every bidder comment text, in array order. It returns an
        /// empty list, never null, when BidComm is null.
        /// </summary>
        public List<string> BidderCommentAsStrings(int lineLength, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            List<string> value = new List<string>();
            if (this.BidComm != null)
            {
                foreach (tgMLText line in this.BidComm)
                {
                    // Each text splits itself to lineLength and reports problems to loadStatistics
                    // with this item's _oz.
                    value.AddRange(line.GetGAEB90ExportTextLines(lineLength, loadStatistics, this._oz));
                }
            }
            return value;
        }

        /// <summary>
        /// Tests first for an exact match with _normalizedOz, and then compares loosely normalized
        /// forms of _oz and oz. oz must not be null, because the fallback calls methods on it.
        /// </summary>
        public bool HasOz(string oz)
        {
            bool found = _normalizedOz == oz;
            if (!found)
            {
                // Leading zeros and spaces are trimmed, and each ".0" and ". " becomes ".". For
                // example, "01.0010" becomes "1.0010" and then "1.010": Replace takes out only one
                // zero after each dot, so "1.10" would not match.
                String myoz = _oz.TrimStart(new char[] { '0', ' ' }).Replace(".0", ".").Replace(". ", ".");
                String maybe = oz.TrimStart(new char[] { '0', ' ' }).Replace(".0", ".").Replace(". ", ".");
                found = myoz == maybe;
            }
            return found;
        }

        public string GetOz()
        {
            return _oz;
        }
        public string GetNormalizedOz()
        {
            return _normalizedOz;
        }

        /// <summary>
        /// Applies one Excel row to this item when its cleaned OZ equals _normalizedOz exactly, and
        /// returns the ImportedDetail flags of what was set. It returns None when the OZ differs or
        /// no cell had content.
        /// </summary>
        public ImportedDetail ImportExcelLine(WinGAEB.ExcelImportLine line, bool DA86OpenForEditing)
        {
            ImportedDetail returned = ImportedDetail.None;
            // Unlike ImportDA90Line, only an exact match counts here; no suffix match is tried.
            if (this._normalizedOz == line.CleanedOZ)
            {
                // set the quantity unless the quantity of the position is set to "locked"
                if ((this.qtyTBDFieldSpecified && this.qtyTBDField == tgYes.Yes) || (DA86OpenForEditing == true))
                {
                    // This runs when the quantity is marked to be filled in, or when the DA86 file
                    // is open for editing. In that editing mode the price block below is skipped
                    // entirely.
                    if (line.Quantity != null && line.Quantity.Length > 0)
                    {
                        // Quotes, minus signs and spaces are trimmed from both ends, and the
                        // trimmed text is what gets passed on. So "-12,5" reaches SetQty as
                        // "12,5", and a cell of just "-" counts as empty.
                        string newVal = line.Quantity.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            SetQty(newVal);
                            returned |= ImportedDetail.Quantity;
                        }
                    }
                }

                // set the unit price and the price parts
                if (DA86OpenForEditing == false)
                {
                    if (line.UnitPrice != null && line.UnitPrice.Length > 0)
                    {
                        string newVal = line.UnitPrice.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            // The result of SetUPWithReturn decides the flag. A non-zero price
                            // gives PriceNotNull; zero with UPSpecified gives PriceNull; zero
                            // without it gives PriceEmpty, which means the text did not produce a
                            // specified price.
                            if (SetUPWithReturn(newVal) != 0)
                            {
                                returned |= ImportedDetail.PriceNotNull;
                            }
                            else if (this.UPSpecified)
                            {
                                returned |= ImportedDetail.PriceNull;
                            }
                            else
                            {
                                returned |= ImportedDetail.PriceEmpty;
                            }
                        }
                    }
                    // Price parts one to six are each set when their cell has content. They all
                    // set the same PricePart flag, so the caller cannot tell which parts arrived.
                    if (line.PricePart1 != null && line.PricePart1.Length > 0)
                    {
                        string newVal = line.PricePart1.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            SetUPComp1(newVal);
                            returned |= ImportedDetail.PricePart;
                        }
                    }
                    if (line.PricePart2 != null && line.PricePart2.Length > 0)
                    {
                        string newVal = line.PricePart2.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            SetUPComp2(newVal);
                            returned |= ImportedDetail.PricePart;
                        }
                    }
                    if (line.PricePart3 != null && line.PricePart3.Length > 0)
                    {
                        string newVal = line.PricePart3.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            SetUPComp3(newVal);
                            returned |= ImportedDetail.PricePart;
                        }
                    }
                    if (line.PricePart4 != null && line.PricePart4.Length > 0)
                    {
                        string newVal = line.PricePart4.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            SetUPComp4(newVal);
                            returned |= ImportedDetail.PricePart;
                        }
                    }
                    if (line.PricePart5 != null && line.PricePart5.Length > 0)
                    {
                        string newVal = line.PricePart5.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            SetUPComp5(newVal);
                            returned |= ImportedDetail.PricePart;
                        }
                    }
                    if (line.PricePart6 != null && line.PricePart6.Length > 0)
                    {
                        string newVal = line.PricePart6.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            SetUPComp6(newVal);
                            returned |= ImportedDetail.PricePart;
                        }
                    }
                }
            }
            return returned;
        }

        /// <summary>
        /// Applies one DA90 line to this item and returns true when quantity, unit price, total
        /// price or the first price part was set. It also updates quote statistics: position totals
        /// and, for imported lines, whether the unit price is zero.
        /// </summary>
        public  bool ImportDA90Line(WinGAEB.Import.DA90ImportLine line, LoadStatistics loadStatistics)
        {
            bool returned = false;
            bool itemUnknown = false;
            // The suffix test also accepts an item whose normalized OZ ends with the line's
            // cleaned OZ, so a shorter OZ from the file can still find its item.
            if (_normalizedOz == line.CleanedOZ || _normalizedOz.EndsWith(line.CleanedOZ)) // the second test is for BG variants
            {
                // A line with no Ub applies to the item itself. A line with Ub is offered only to
                // the sub-descriptions in the else branch.
                if (line.Ub == null)
                {
                    // Once the item itself is addressed it counts toward PositionsTotal, even if
                    // no field gets a value.
                    itemUnknown = true;
                    // set the quantity unless the quantity of the position is set to "locked" for the bidder
                    if (this.qtyTBDFieldSpecified && this.qtyTBDField == tgYes.Yes)
                    {
                        if (line.Quantity != null && line.Quantity.Length > 0)
                        {
                            // The first trim, which includes '-', only tests whether anything is
                            // left besides quotes, minus signs and spaces. The second trim keeps
                            // the sign, so "-5" reaches SetQty as "-5", unlike in ImportExcelLine.
                            string newVal = line.Quantity.Trim(new char[] { '"', '-', ' ' });
                            if (newVal.Length > 0)
                            {
                                newVal = line.Quantity.Trim(new char[] { '"', ' ' });
                                SetQty(newVal);
                                returned = true;
                                // The counters look at Qty after SetQty, so a text that yields
                                // zero is counted under PositionsQTBDNull.
                                if (this.Qty != 0)
                                {
                                    loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsQTBDNotNull);
                                }
                                else
                                {
                                    loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsQTBDNull);
                                }
                            }
                        }
                    }

                    if (line.UnitPrice != null && line.UnitPrice.Length > 0)
                    {
                        string newVal = line.UnitPrice.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            newVal = line.UnitPrice.Trim(new char[] { '"', ' ' });
                            // Unlike ImportExcelLine, the unit price is set no matter whether the
                            // file is open for editing.
                            SetUP(newVal);
                            returned = true;
                        }
                    }

                    // in GAEB 90 the total cost tag and the item unit price tag are same
                    if (this.lumpSumItemFieldSpecified && this.lumpSumItemField == tgYesNo.Yes)
                    {
                        // calculate the total price out of the string
                        // set the unit price
                        // set the total price
                        if (line.SumPrice != null && line.SumPrice.Length > 0)
                        {
                            // For a lump-sum item the sum-price text goes to both UP and IT.
                            // Because this runs after the unit-price step, it overwrites a unit
                            // price set just above.
                            string newVal = line.SumPrice.Trim(new char[] { '"', '-', ' ' });
                            if (newVal.Length > 0)
                            {
                                newVal = line.SumPrice.Trim(new char[] { '"', ' ' });
                                SetUP(newVal);
                                SetIT(newVal);
                                returned = true;
                            }
                        }

                    }
                    else
                    {
                        // not a lump sum item

                        // calculate the total price out of the string
                        // set the total price
                        if (line.SumPrice != null && line.SumPrice.Length > 0)
                        {
                            string newVal = line.SumPrice.Trim(new char[] { '"', '-', ' ' });
                            if (newVal.Length > 0)
                            {
                                newVal = line.SumPrice.Trim(new char[] { '"', ' ' });
                                // A normal item takes only the total from the sum-price field, and
                                // its unit price stays as set above.
                                SetIT(newVal);
                                returned = true;
                            }
                        }
                    }

                    // set the unit price contents
                    if (line.PricePart1 != null && line.PricePart1.Length > 0)
                    {
                        string newVal = line.PricePart1.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            // Only the first price part sets returned; parts two to four are
                            // written but do not, alone, mark the line as imported or change the
                            // counters.
                            newVal = line.PricePart1.Trim(new char[] { '"', ' ' });
                            SetUPComp1(newVal);
                            returned = true;
                        }
                    }
                    if (line.PricePart2 != null && line.PricePart2.Length > 0)
                    {
                        string newVal = line.PricePart2.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            newVal = line.PricePart2.Trim(new char[] { '"', ' ' });
                            SetUPComp2(newVal);
                        }
                    }
                    if (line.PricePart3 != null && line.PricePart3.Length > 0)
                    {
                        string newVal = line.PricePart3.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            newVal = line.PricePart3.Trim(new char[] { '"', ' ' });
                            SetUPComp3(newVal);
                        }
                    }
                    if (line.PricePart4 != null && line.PricePart4.Length > 0)
                    {
                        string newVal = line.PricePart4.Trim(new char[] { '"', '-', ' ' });
                        if (newVal.Length > 0)
                        {
                            newVal = line.PricePart4.Trim(new char[] { '"', ' ' });
                            SetUPComp4(newVal);
                        }
                    }

                    // Complement lines are passed on only when the description itself has bidder
                    // complements to fill, so they are ignored for items without them.
                    if (line.BidderComplement != null && line.BidderComplement.Count > 0
                        && descriptionField != null && descriptionField.HasBidderComplement())
                    {
                        descriptionField.ImportDA90Line(line, loadStatistics);
                    }

                    if (line.BidderComment != null && line.BidderComment.Count > 0)
                    {
                        // All comment lines are merged into one text by StringListFusion and
                        // wrapped in a tgMLText.
                        tgMLText aText = new tgMLText(StringHelper.StringListFusion(line.BidderComment, true, true));
                        if (aText != null)
                        {
                            // The bidder comment array is replaced by a single new entry, so any
                            // comment the item had before is dropped.
                            this.bidCommField = new tgMLText[] { new tgMLText(aText) };
                            this.bidCommFieldSpecified = true;
                        }
                    }

                }
                else
                {
                    // For a sub-description line, each sub-description with bidder complements
                    // gets the line and decides for itself whether to take it. returned stays
                    // false here, so the statistics below do not count these lines.
                    if (line.BidderComplement != null && line.BidderComplement.Count > 0)
                    {
                        int index = 0;
                        if (index < line.BidderComplement.Count && this.subDescrField != null && this.subDescrField.Length > 0)
                        {
                            foreach (tgSubDescr subDescrField in this.subDescrField)
                            {
                                if (subDescrField != null && subDescrField.HasBidderComplement())
                                {
                                    // The count of sub-descriptions that took the line adds one
                                    // for each true result.
                                    index += subDescrField.ImportDA90Line(line, loadStatistics) ? 1 : 0;
                                }
                            }
                        }
                    }
                }
            }
            // The price counters read UP after import, so an item whose unit price was not in this
            // line is counted by its earlier value.
            if (returned)
            {
                if (this.UP != 0)
                {
                    loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionPricesNotNull);
                }
                else
                {
                    loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionPricesNull);
                }
                loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsTotal);
            }
            else
            {
                // An item line that matched but set nothing still adds to PositionsTotal. A line
                // for a sub-description or another OZ adds nothing.
                if (itemUnknown)
                {
                    loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsTotal);
                }
            }
            return returned;
        }

        /// <summary>
        /// Baut die OZ zusammen aus RNoPart, RNoIndex und setzt sie rekursiv in den Positionen.
        /// Zusätzlich wird eine normalisierte OZ errechnet für den Vergleich des Ausschreibungsverzeichnisses und der X83-Datei
        /// im C005-Test.
        /// </summary>
        public int BuildOZ(String ozPart, String normalizedOzPart)
        {
            // Builds _oz by adding RNoPart and RNoIndex to the parent's prefix, and _normalizedOz
            // the same way from the normalized parts. It returns 1 in every case.
            int i = 1;
            if (this.RNoPart != null)
            {
                if (ozPart == "")
                {
                    // At the top level the raw part becomes the OZ. Its normalized form is trimmed
                    // of spaces and leading zeros by StringHelper.TrimStartZerosExceptTheLastOne.
                    _oz = ozPart = RNoPart;
                    _normalizedOz = normalizedOzPart = StringHelper.TrimStartZerosExceptTheLastOne(RNoPart.Trim());
                }
                else
                {
                    // Below the top level the parts are joined with dots; for example, prefix
                    // "01.02" and RNoPart "0030" give _oz "01.02.0030". Writing to ozPart changes
                    // only the local copy, not the caller's string.
                    _oz = ozPart = ozPart + "." + RNoPart;
                    _normalizedOz = normalizedOzPart = normalizedOzPart + "." + StringHelper.TrimStartZerosExceptTheLastOne(RNoPart.Trim());
                }
                if (this.RNoIndex != null && this.RNoIndex.Length > 0)
                {
                    // The index is added only to the item's own fields, after the prefix has been
                    // built.
                    _oz += "." + this.RNoIndex;
                    _normalizedOz += "." + StringHelper.TrimStartZerosExceptTheLastOne(RNoIndex.Trim());
                }
            }
            else
            {
                // Without RNoPart the OZ is the prefix with a trailing dot, for example "01.02.".
                _oz = ozPart + ".";
                _normalizedOz = normalizedOzPart + ".";
            }
            return i;
        }
        /// <summary>
        /// Zeilen der Mengenermittlungs im X31 schreiben.
        /// </summary>
        public tgItemQD GetX31(ref string warning)
        {
            // Builds the X31 quantity-determination entry for this item, or returns null when
            // there is no quantity and no non-empty determination line. It changes this item's
            // QDetermItem and may write a message into warning.
            tgItemQD returned = new tgItemQD();            
            bool modified = false;

            // These counters are static and shared. Each call moves the sheet number on by one and
            // restarts the line counter, so the order of the calls decides the numbering.
            GAEB90ExportLineDA11._blattnummerCounter++;
            GAEB90ExportLineDA11._zeileCounter.Reset();

            // A quantity of zero is handled like a missing one and goes to the else branch.
            if (this.QtySpecified && this.Qty != 0)
            {
                if (returned.QtyDeterm == null)
                {
                    returned.QtyDeterm = new tgQDeterm();
                }
                returned.QtyDeterm.QtySpecified = true;
                returned.QtyDeterm.Qty = this.Qty;        
                modified = true;

                // When the item has no real determination lines, a line for the quantity is added
                // to the item itself, so the collection below picks it up.
                if (!HasLinesExceptComments())
                {
                    AddQtyLine();
                }
            }
            else
            {
                if (returned.QtyDeterm != null)
                {
                    returned.QtyDeterm.QtySpecified = false;
                }
                // Removing the lines leaves QDetermItem null, so the collection below finds
                // nothing. A zero-quantity item therefore returns null and its measurement lines
                // are lost, which is what the warning reports.
                RemoveAllQtyLines(ref warning);
            }
            // The identifying fields are copied only after the quantity decision, and they alone
            // do not set modified.
            returned.ID = this.ID;
            returned.RNoPart = this.RNoPart;
            returned.RNoIndex = this.RNoIndex;


            // Collect the non-empty quantity determination lines.
            if (this.QDetermItem != null && this.QDetermItem.Length > 0)
            {
                // Every non-empty line from all determination groups is copied into one flat list.
                // The structure of the groups is not kept.
                List<tgQDetermItem> aList = new List<tgQDetermItem>();
                foreach (tgQDeterm qDeterminationListElement in this.QDetermItem)
                {
                    if (qDeterminationListElement != null)
                    {
                        if (qDeterminationListElement.QDetermItem != null && qDeterminationListElement.QDetermItem.Length > 0)
                        {
                            foreach (tgQDetermItem qDeterminationItem in qDeterminationListElement.QDetermItem)
                            {
                                if (qDeterminationItem != null && qDeterminationItem.QTakeoff != null && !qDeterminationItem.IsEmpty())
                                {
                                    // Each copy is rebuilt from the line's QTakeoff row and not
                                    // shared with the item.
                                    aList.Add(new tgQDetermItem(qDeterminationItem.QTakeoff.Row, true));
                                }
                            }
                        }
                    }
                }
                if (aList.Count > 0)
                {  
                    if (returned.QtyDeterm == null)
                    {
                        returned.QtyDeterm = new tgQDeterm();
                    }
                    returned.QtyDeterm.QDetermItem = aList.ToArray();
                    modified = true;
                }
            }
            // If neither a quantity nor any lines were set, null is returned instead of an entry
            // with only ID and OZ parts.
            if (!modified)
            {
                returned = null;
            }

            return returned;
        }
        /// <summary>
        /// When the bidder adds quantities to the position we will need the B2.01 and B2.02 lines in the QDetermItem.
        /// </summary>
        public bool HasLinesExceptComments()
        {
            // Returns true as soon as any non-empty takeoff line turns out not to be a comment
            // line. Empty items and null entries are skipped.
            bool returned = false;
            if (this.QDetermItem != null && this.QDetermItem.Length > 0)
            {
                tgQDetermItem aLine = null;
                foreach (tgQDeterm qDetermLine in this.QDetermItem)
                {
                    if (qDetermLine != null)
                    {
                        if (qDetermLine.QDetermItem != null && qDetermLine.QDetermItem.Length > 0)
                        {
                            foreach (tgQDetermItem qDetermSubLine in qDetermLine.QDetermItem)
                            {
                                if (qDetermSubLine != null)
                                {
                                    if (qDetermSubLine.QTakeoff != null && !qDetermSubLine.IsEmpty())
                                    {
                                        aLine = null;
                                        // A temporary line is built from the row only so that
                                        // IsNoCommentLine can check it; it is not stored.
                                        aLine = new tgQDetermItem(qDetermSubLine.QTakeoff.Row, false);
                                        if (aLine.IsNoCommentLine())
                                        {
                                            returned = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Stops the outer loop too, once the inner loop has found a match.
                            if (returned) break;
                        }
                    }
                }
            }
            return returned;
        }

        /// <summary>
        /// Do these mengenermittlungszeilen contain more than an empty "<qdeterm />" line?
        /// </summary>
        public bool HasNonEmptyLines()
        {
            // Returns true when any determination line has a takeoff and is not empty, comment
            // lines included, unlike HasLinesExceptComments.
            bool returned = false;
            if (this.QDetermItem != null && this.QDetermItem.Length > 0)
            {
                foreach (tgQDeterm qDetermLine in this.QDetermItem)
                {
                    if (qDetermLine != null)
                    {
                        if (qDetermLine.QDetermItem != null && qDetermLine.QDetermItem.Length > 0)
                        {
                            foreach (tgQDetermItem qDetermSubLine in qDetermLine.QDetermItem)
                            {
                                if (qDetermSubLine != null)
                                {
                                    if (qDetermSubLine.QTakeoff != null && !qDetermSubLine.IsEmpty())
                                    {
                                        returned = true;
                                    }
                                }
                            }
                            // The inner loop runs to its end, but the outer loop stops after the
                            // first group that had a match.
                            if (returned) break;
                        }
                    }
                }
            }
            return returned;
        }

        public void AddQtyLine()
        {
            // With no determination groups a new one is built from Qty alone. Otherwise the
            // quantity line goes into the first group only.
            if (QDetermItem == null || QDetermItem.Count() == 0)
            {
                QDetermItem = new tgQDeterm[] { tgQDeterm.BuildQtyLine(this.Qty) };
            }
            else
            {
                // The first array element is used as is, so it must not be null when this branch
                // is reached.
                QDetermItem[0].AddQtyLine(this.Qty);
            }
        }
        
        public void RemoveAllQtyLines(ref string warning)
        {
            // Sets warning only when non-empty lines are about to be removed, and leaves the
            // caller's string alone otherwise.
            if (this.QDetermItem != null)
            {
                // An empty array is left as it is and is not set to null.
                if (QDetermItem.Count() == 0) return;

                // Comment-only lines also count as non-empty here, so the warning appears for
                // items that have measurement text but no quantity.
                if (HasNonEmptyLines())
                {
                    warning = "Es existieren Positionen mit Abrechnungskommentar (\"Messtext\"), aber ohne Menge. Diese gehen beim Speichern verloren, da nur Positionen mit erfasster Menge gespeichert werden.";
                }
                // The whole set of determination lines is dropped from the item, not only the
                // quantity lines.
                this.QDetermItem = null;
            }
        }
    }
}
