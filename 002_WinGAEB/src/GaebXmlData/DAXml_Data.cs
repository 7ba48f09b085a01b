/*
 * Turns one GAEB XML position into a tree node for the document tree, together with the display
 * markup for that node. UpdateTree first works out the OZ and the normalized OZ from the parent's
 * OZ part, RNoPart and RNoIndex, and records every problem in parentInfo.LoadStats and its
 * MessagesAward list. It then sets the position flags, registers the item's ID, OZ and prices in
 * tables shared through parentInfo, and builds a stack of tables: price row, further short text,
 * VAT control, item type rows, price split, quantity split, reference description, long text, and
 * bidder comment or quantity determination rows. Last come the sub-descriptions. Because the ID
 * and OZ lookups fill up as items are processed, a reference can only resolve to an item whose
 * UpdateTree has already run.
 */
#pragma warning disable 1591

namespace GaebXmlData
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Xml.Schema;
    using WinGAEB;
    using WinGAEB.DataObjects;
    using System.Timers;
    using LoadStatistics = WinGAEB.LoadStatistics;


    public partial class tgItem : IXml2Tree, ILineImporter, IAddFormulaRow
    {
        /// <summary>
        /// Builds a new child node for this item and attaches it to treeNode at the very end, even
        /// when processing throws partway. parentInfo provides the OZ prefix, the VAT rate center,
        /// the load statistics and the shared lookup tables, and this method changes it: its OZ and
        /// ID, the OZ set, the reference dictionaries and the price lists.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            // The node gets the parent's VAT rate center, which the VAT section below reads for
            // the high and low rate.
            DataClass myTreeNode = new DataClass(parentInfo.VatRateCenter);
            myTreeNode.Type = NodeType.Position;

            // Vorbelegung (kann ggf. anderweitig überschrieben werden)
            this._positionType = "Normalbeschreibung";      // Spezielle Beschreibungstypen

            // Ich enthalte als Element leere Textfelder.  //    Ausnahme: PartOfUpDownBoqCtgy
            if (!parentInfo.PartOfUpDownBoqCtgy)
                myTreeNode.ContainedEditType = ContainsEditableMarkupElementType.ContainsEmptyPrice;
            else
                myTreeNode.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkup;

            // Everything up to the sub-descriptions is inside this try. On an exception the node
            // keeps the markup built so far, and the open-item recount and AddChild after the
            // catch still run.
            try
            {
                // OZ verwalten (Probleme detektieren)
                {
                    // Stays -1, which disables the mask check below, unless a parent OZ part
                    // exists and _oz is already non-empty when this method starts.
                    int NumberOZpartsInMask = -1;

                    // Top level without a parent OZ part: the OZ is RNoPart alone.
                    if (string.IsNullOrEmpty(parentInfo.OzPart))
                    {
                        this._oz = RNoPart;
                        if (RNoPart != null)
                        {
                            // The previous normalized value is kept only for the all-zeros case
                            // below.
                            string nPartOld = _normalizedOz ?? "";
                            // Whitespace is trimmed first, then leading zeros and spaces; for
                            // example RNoPart "0012 " becomes "12".
                            this._normalizedOz = RNoPart.Trim().TrimStart(new char[] { '0', ' ' });
                            // If trimming leaves nothing (RNoPart made only of zeros), the value
                            // falls back to "0", but only when the previous normalized OZ
                            // contained a zero.
                            if (nPartOld.Contains("0") && string.IsNullOrEmpty(_normalizedOz))
                                _normalizedOz = "0";
                        }
                        else
                            _normalizedOz = null;
                    }
                    else
                    {
                        // The prefix mismatch text is held here so that its award message can be
                        // created after _oz is rebuilt, with the new OZ as message source.
                        string preErr = null;


                        // An _oz already set on entry is checked against the current hierarchy
                        // level before it is overwritten.
                        if (!string.IsNullOrEmpty(this._oz))
                        {
                            // For example, a parent OZ part "01" with an existing _oz "02.0010"
                            // gives the warning.
                            if (!this._oz.StartsWith(parentInfo.OzPart))
                            {
                                // The same text goes to the plain warning list now and to the
                                // award message list further down.
                                preErr = string.Format("OZ '{0}' entspricht nicht der aktuellen Gliederungsstufe '{1}'", this._oz, parentInfo.OzPart);
                                parentInfo.LoadStats.AddWarning(preErr);
                            }
                            // The dot count of the old OZ serves as the mask depth; "01.02.0010"
                            // gives 2. A single-part OZ gives 0, which also skips the mask check.
                            NumberOZpartsInMask = StringHelper.CountOccurencesOfChar(this._oz, '.');
                        }

                        // The OZ is always rebuilt from the parent part: "01.02" and "0010" give
                        // "01.02.0010". A null RNoPart leaves a trailing dot, and the missing-OZ
                        // check below reports that case.
                        this._oz = parentInfo.OzPart + "." + RNoPart;


                        // Only set when the prefix check above failed.
                        if (preErr != null)
                        {
                            LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                            LoadStatistics.tMessage msg = new LoadStatistics.tMessage("W2191", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Error",
                                                                                      "OZ falsch", preErr, src);
                            parentInfo.LoadStats.MessagesAward.AddWarning(msg);
                        }


                        // The normalized OZ follows the same structure, using the parent's
                        // normalized part and RNoPart passed through
                        // StringHelper.TrimStartZerosExceptTheLastOne.
                        if (RNoPart != null)
                            this._normalizedOz = parentInfo.NormalizedOzPart + "." + StringHelper.TrimStartZerosExceptTheLastOne(RNoPart.Trim());
                        else
                            this._normalizedOz = parentInfo.NormalizedOzPart + ".";
                    }

                    // From here on parentInfo holds this item's OZ (still without the index) and
                    // ID; they are not restored when the method ends.
                    parentInfo.OZ = this._oz;
                    parentInfo.ID = this.ID;

                    // Ohne OZ geht es NICHT!
                    if (RNoPart == null || RNoPart.Length == 0 || RNoPart.Trim().Length == 0)
                    {
                        // A missing OZ produces two plain errors and one E1202 award message; the
                        // message source uses the item ID, because there is no usable OZ.
                        parentInfo.LoadStats.AddError("Ordnungszahl");
                        // The text shows only the parent part followed by ".?".
                        string err = string.Format("Diese Position ({0}.?) hat keine gültige Ordnungszahl", parentInfo.OzPart);
                        parentInfo.LoadStats.AddError(err);

                        // In this branch the OZ is not added to the duplicate set.
                        LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(null, this.ID);
                        LoadStatistics.tMessage msg = new LoadStatistics.tMessage("E1202", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Error",
                                                                                  "Ordnungszahl fehlt", err, src);
                        parentInfo.LoadStats.MessagesAward.AddError(msg);
                    }
                    // Doppelte OZs nicht erlaubt
                    else if (parentInfo._allOzs.Contains(this._oz + this.rNoIndexField))
                    {
                        // The duplicate key is the OZ followed directly by rNoIndexField with no
                        // separator, so "01.0010" with index "a" gives "01.0010a" and is distinct
                        // from "01.0010". A duplicate is reported, but processing continues.
                        string err = string.Format("Position mit Ordnungszahl '{0}' kommt im LV mehrfach vor", (this._oz + this.rNoIndexField));
                        parentInfo.LoadStats.AddError(err);

                        LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                        LoadStatistics.tMessage msg = new LoadStatistics.tMessage("E1190", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Error",
                                                                                  "OZ doppelt", err, src);
                        parentInfo.LoadStats.MessagesAward.AddError(msg);
                    }
                    else
                    {
                        // Only the first occurrence of a key is registered; later ones land in the
                        // duplicate branch.
                        parentInfo._allOzs.Add(this._oz + this.rNoIndexField);
                    }


                    // The index is appended after the duplicate check, so it becomes part of the
                    // final OZ: "01.0010" with index "a" gives "01.0010.a".
                    if (!string.IsNullOrEmpty(RNoIndex))
                    {
                        this._oz = this._oz + "." + this.RNoIndex;
                        // The normalized OZ gets the same suffix, with the index passed through
                        // the same zero-trimming helper.
                        this._normalizedOz = this._normalizedOz + "." + StringHelper.TrimStartZerosExceptTheLastOne(this.RNoIndex.Trim());
                    }


                    // Prüfung der OZ auf Übereinstimmung mit der OZ-Maske
                    if (NumberOZpartsInMask > 0)
                    {
                        // The dot count of the final OZ includes the index. For example, an old
                        // "01.0010" (mask 1) against a rebuilt "01.02.0010" (2 dots) fails, and
                        // the message reports level 3.
                        int n = StringHelper.CountOccurencesOfChar(this._oz, '.');
                        if (NumberOZpartsInMask != n)
                        {
                            // The message shows the mask in GAEB90 form, or "?" when the parent
                            // has no OzMask.
                            string err = string.Format("Die Ordnungszahl passt nicht zur OZ Maske: die Position befindet sich in Ebene {0}, die OZ Maske ist: {1}",
                                                       n + 1, parentInfo.OzMask != null ? parentInfo.OzMask.AsGaeb90OzMask : "?");
                            parentInfo.LoadStats.AddError(err);

                            LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                            LoadStatistics.tMessage msg = new LoadStatistics.tMessage("W2212", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree", "Warnung",
                                                                                      "OZ Masken Problem", err, src);
                            parentInfo.LoadStats.MessagesAward.AddWarning(msg);
                        }
                    }
                }


                // OZ festlegen
                myTreeNode.Oz = this._oz;

                // The display name starts as RNoPart plus an optional ".index"; the first short
                // text line is appended below.
                myTreeNode.Name = this.RNoPart + (this.RNoIndex != null ? "." + this.RNoIndex : "");


                // Spezielle Attribute der Position auswerten
                if (this.NotApplSpecified && this.NotAppl == tgYesNo.Yes)
                {
                    // Cached because later steps read it: it suppresses the missing-description
                    // warning, adds an item type row, blocks the hourly-work row, selects the
                    // bracketed price format and skips the quantity determination rows.
                    this._notApplSpecifiedAndYes = true;

                    // Reported as a plain warning and also as an I3036 info message.
                    string err = string.Format("Position {0} ist als entfällt gekennzeichnet", this._oz);
                    parentInfo.LoadStats.AddWarning(err);

                    LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                    LoadStatistics.tMessage msg = new LoadStatistics.tMessage("I3036", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Information",
                                                                              "Position entfällt ", err, src);
                    parentInfo.LoadStats.MessagesAward.AddInfo(msg);
                }
                else
                    this._notApplSpecifiedAndYes = false;


                // Positionsbeschreibung auswerten
                if (Description != null)
                {
                    // The same first-line text is requested again further down for the short text
                    // cell.
                    myTreeNode.Name = myTreeNode.Name + " " + Description.ShortTextFirstLinePart1(parentInfo.LoadStats, this._oz, true);
                }
                else if (!this._notApplSpecifiedAndYes) // Keine Warnung bei Position entfällt!
                {
                    // A missing description is only reported for positions that are not marked as
                    // dropped.
                    string err = string.Format("Position {0} hat keinen Beschreibungstext", this._oz);
                    parentInfo.LoadStats.AddWarning(err);

                    LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                    LoadStatistics.tMessage msg = new LoadStatistics.tMessage("W2168", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Warning",
                                                                              "Beschreibung fehlt", err, src);
                    parentInfo.LoadStats.MessagesAward.AddWarning(msg);
                }


                // Positionsmengen im Baum festlegen
                if (!parentInfo.PartOfUpDownBoqCtgy)
                {
                    // A normal position counts as one fillable and one open item.
                    // OwnOpenFillableItems may be recomputed after the catch.
                    myTreeNode.OwnFillableItems       = 1;
                    myTreeNode.OwnPositions           = 1;
                    myTreeNode.OwnOpenFillableItems   = 1;
                }
                else
                {
                    // Inside an up/down category the position still counts as a position, but
                    // nothing in it is fillable or open.
                    myTreeNode.OwnFillableItems       = 0;
                    myTreeNode.OwnPositions           = 1;
                    myTreeNode.OwnOpenFillableItems   = 0;
                }


                // Auswertung des Mengeneinheitenfeldes
                this._sQtyUnit = this.QU;


                // Zuordnungszahlen bearbeiten
                if (!string.IsNullOrEmpty(this.ALNGroupNo) && !string.IsNullOrEmpty(this.ALNSerNo))
                {
                    // Both ALN parts are required. Serial "0" marks a base position and any other
                    // serial marks an alternative; for example group "1" with serial "0" is a base
                    // position, while "1" with "2" is an alternative.
                    if (this.ALNSerNo == "0")
                    {
                        this._bBasePosition     = true;
                        this._bAlternPosition   = false;

                        // The flags are OR-ed in, so other flags set on the node stay untouched.
                        myTreeNode.PosFlags     |= DataClass.POS_FLAG_TYPE.BasePosition;
                    }
                    else
                    {
                        this._bBasePosition     = false;
                        this._bAlternPosition   = true;

                        myTreeNode.PosFlags     |= DataClass.POS_FLAG_TYPE.AlternPosition;
                    }
                }


                // Bedarfspositionsbehandlung
                if (this.ProvisSpecified)
                {
                    // WithTotal means on-demand with price; any other specified Provis value means
                    // on-demand without price. When Provis is not specified, both flags are
                    // cleared.
                    if (this.Provis == tgProvis.WithTotal)
                    {
                        this._bOnDemandPositionWithPrice    = true;
                        this._bOnDemandPositionWithoutPrice = false;

                        myTreeNode.PosFlags |= DataClass.POS_FLAG_TYPE.OptionalwPrice;
                    }
                    else
                    {
                        this._bOnDemandPositionWithPrice    = false;
                        this._bOnDemandPositionWithoutPrice = true;

                        myTreeNode.PosFlags |= DataClass.POS_FLAG_TYPE.OptionalwoPrice;
                    }
                }
                else
                {
                    this._bOnDemandPositionWithPrice    = false;
                    this._bOnDemandPositionWithoutPrice = false;
                }


                // Dies Knoten soll als Position behandelt werden
                MarkupElement markup = new MarkupElement(ElementType.Root);
                // The node's markup root is created here; every table below is appended to its
                // children in the order it is added.
                myTreeNode.ElementType = DataElementType.Position;
                myTreeNode.Markup = markup;

                MarkupElement outerTable = null;
                // The outer price table has seven columns when editable DA86 data is loaded and
                // six otherwise, so PriceRow must produce a matching row.
                if (WinGAEBGlobals.LoadingEditableDA86)
                {
                    outerTable = TableElementBuilder.Table(
                        TableElementBuilder.TableWidthRow(
                            new int[] { 120, 0, 80, 100, 30, 80, 80 }
                        )
                    );
                }
                else
                {
                    outerTable = TableElementBuilder.Table(
                        TableElementBuilder.TableWidthRow(
                            new int[] { 120, 0, 65, 30, 70, 100 }
                        )
                    );
                }

                // Leaves a small gap above each position.
                outerTable.Style = "margin-top:5;";


                // All auxiliary tables are built up front. The heading, item type, price split,
                // quantity split, reference description and questions tables are added only when
                // they receive rows; the VAT table and the short/long text table are always added.
                MarkupElement tableHeading = TableElementBuilder.Table(
                    TableElementBuilder.TableWidthRow(
                        new int[] { 120, 0, 100 }
                    )
                );
                MarkupElement tableItemType = TableElementBuilder.Table(
                    TableElementBuilder.TableWidthRow(
                        new int[] { 200, 0, 100 }
                    )
                );
                MarkupElement tableVATControl = TableElementBuilder.Table(
                    TableElementBuilder.TableWidthRow(
                        new int[] { 120, 0, 100 }
                    )
                );
                MarkupElement tablePrice = TableElementBuilder.Table(
                    TableElementBuilder.TableWidthRow(
                        new int[] { 120, 0, 200, 100 }
                    )
                );
                MarkupElement tableQtySplit = TableElementBuilder.Table(
                    TableElementBuilder.TableWidthRow(
                        new int[] { 120, 0, 100 }
                    )
                );
                MarkupElement tableReferenceDescription = TableElementBuilder.Table(
                    TableElementBuilder.TableWidthRow(
                        new int[] { 0, 100 }
                    )
                );
                MarkupElement tableShortLongText = TableElementBuilder.Table(
                    TableElementBuilder.TableWidthRow(
                        new int[] { 120, 0, 100 }
                    )
                );
                MarkupElement innerTableQuestionsDetermination = TableElementBuilder.Table(
                    TableElementBuilder.TableWidthRow(
                        new int[] { 120, 0, 100 }
                    )
                );

                // The outer table is the first child, so the price row appears before everything
                // else.
                markup.Children.Add(outerTable);


                // These stay empty or null without a description, which leaves the catalogue line
                // out.
                string firstShort = "";
                string stlNo = null;
                string wicNbr = null;

                string fStyle = "";
                // For GAEB90 requests, a fixed-length font is applied to the short text and to
                // every item type cell built with fStyle.
                if (parentInfo.GaebTypeOfRequest == InfoClass.GAEBType.GAEB90)
                    fStyle = "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";";
                string styleShortText = "font-weight:bold;" + fStyle;

                if (this.Description != null)
                {
                    firstShort = this.Description.ShortTextFirstLinePart1(parentInfo.LoadStats, this._oz, true);
                    stlNo = this.Description.STLNumber();
                    wicNbr = this.Description.WICNo;
                    // The WIC number is also stored on the node, independent of the catalogue line
                    // shown below.
                    myTreeNode.WicNo = wicNbr;
                }

                // Teilleistungsbehandlung
                int myDfltNumPrices = 0;  //keine Teilleistungen vorhanden
                // A price split applies only when the parent has split prices and this item's
                // UPBkdn says yes. The part count then comes from the parent; otherwise it is 0.
                bool tlgAwardingSituation = parentInfo.PriceSplitInfo != null && parentInfo.PriceSplitInfo.PriceIsSplit
                    && UPBkdnSpecified && UPBkdn == tgYesNo.Yes;
                this._nPreisanteile = tlgAwardingSituation ? parentInfo.PriceSplitInfo.PricePartCount : myDfltNumPrices;

                string myPriceListFormatString = null;

                // Alternatives, on-demand positions without price, dropped positions and positions
                // in an alternative category show prices in brackets. With invariant culture,
                // 1234.5 shows as "(1,234.50)"; the separators depend on the culture.
                if (this._bAlternPosition || this._bOnDemandPositionWithoutPrice ||
                    (this.NotApplSpecified && this.NotAppl == tgYesNo.Yes || parentInfo.PartOfAlternativeBoqCtgy))
                    myPriceListFormatString = "({0:#,##0.00})"; //see also WinGAEBControl::UpdatePositionPrices(...)

                // Holds one price part per split share, or none when there is no split.
                myTreeNode.OwnPrices = new PositionPrices(this._nPreisanteile, myPriceListFormatString);
                // The unit price from the file is only passed on when the XML specified it.
                if (this.UPSpecified)
                {
                    myTreeNode.OwnPrices.UPFromFile = this.UP;
                }

                // Back link from the node to this item.
                myTreeNode.MyItem = this;
                // The short text cell is a div holding a bold span for the first line part; a
                // second part, if any, is added as a multi-line span.
                var spanShort = MarkupElement.Span(firstShort, styleShortText + "minwidth:50;");
                var cellShort = new MarkupElement(ElementType.td);
                var divShort = new MarkupElement(ElementType.div);
                divShort.Children.Add(spanShort);
                cellShort.Children.Add(divShort);

                if (Description != null)
                {
                    string multiLine = this.Description.ShortTextFirstLinePart2(parentInfo.LoadStats, this._oz, true);
                    if (!string.IsNullOrEmpty(multiLine))
                    {
                        var spanMultiLineShortTxt = MarkupElement.Span(multiLine, styleShortText);
                        spanMultiLineShortTxt.MarkupType = MarkupElementType.OutlineTextMulti;
                        divShort.Children.Add(spanMultiLineShortTxt);
                    }
                }

                // The div itself becomes the node's short text markup, so it also contains the
                // second part when there is one.
                myTreeNode.ShortTextMarkup = divShort;
                if (Description != null)
                {
                    // Plain short and long texts are built with LoadStatistics.GetDummy() instead
                    // of parentInfo.LoadStats; the real statistics receive messages from the
                    // first-line and other-lines calls.
                    var shortstrings = StringHelper.StringListFusion(this.Description.ShortTextStrings(LoadStatistics.LoadStatistics.GetDummy(), this._oz));
                    myTreeNode.ShortTextString = shortstrings;
                    var longstrings = StringHelper.StringListFusion(this.Description.LongTextStrings(LoadStatistics.LoadStatistics.GetDummy(), this._oz));
                    myTreeNode.LongTextString = longstrings;
                }

                // The OZ cell uses the same bold short text style.
                MarkupElement tableCellOzInPriceRow = TableElementBuilder.Cell(this._oz, null, styleShortText);
                // PriceRow fills the rest of the row, using the node's prices and parentInfo.
                MarkupElement row = this.PriceRow(
                    tableCellOzInPriceRow,  //cell base
                    cellShort, //cell extra
                    myTreeNode, parentInfo);
                outerTable.Children.Add(row);


                // weitere Kurztextzeilen
                bool headingHasRows = false;
                // Each further short text line becomes a separate row in the heading table, marked
                // as multi-line outline text.
                if (this.Description != null)
                {
                    List<string> otherLinesShort = this.Description.ShortTextOtherLines(parentInfo.LoadStats, this._oz, true);
                    foreach (var el in otherLinesShort)
                    {
                        MarkupElement tableRowFreeSpace1 = TableElementBuilder.Row(
                            TableElementBuilder.Cell(""),
                            TableElementBuilder.Cell(el, "", styleShortText),
                            TableElementBuilder.Cell("")
                        );
                        tableRowFreeSpace1.MarkupType = MarkupElementType.OutlineTextMulti;

                        tableHeading.Children.Add(tableRowFreeSpace1);
                        headingHasRows = true;
                    }
                }

                // Catalogue line: with WIC "123" and STL "X" it reads "MLV-Nr 123 / X"; with only
                // one of them, that one alone.
                if (!string.IsNullOrEmpty(stlNo) || !string.IsNullOrEmpty(wicNbr))
                {
                    string s = "";
                    if (!string.IsNullOrEmpty(wicNbr))
                    {
                        wicNbr = "MLV-Nr " + wicNbr;
                        if (!string.IsNullOrEmpty(stlNo))
                            s = $"{wicNbr} / {stlNo}";
                        else
                            s = wicNbr;
                    }
                    else
                        s = stlNo;

                    MarkupElement tableRowMLVNo = TableElementBuilder.Row(
                        TableElementBuilder.CellWithMargin(""),
                        TableElementBuilder.Cell(s, "margin-top:2;", styleShortText),
                        TableElementBuilder.CellWithMargin("")
                    );
                    // Marked so that this row can be told apart from the short text rows in the
                    // same table.
                    tableRowMLVNo.MarkupType = MarkupElementType.CtlgNo;

                    tableHeading.Children.Add(tableRowMLVNo);
                    headingHasRows = true;
                }

                // The heading table is only added when at least one short text line or the
                // catalogue row exists.
                if (headingHasRows)
                    markup.Children.Add(tableHeading);


                // Set by every item type block below; the item type table is only added when it is
                // true. Several blocks can apply to the same item, and each one appends its own
                // row.
                bool endOfShortDescr = false;
                MarkupElement tableRowItemType = null;

                // Nachtrag
                if (!string.IsNullOrEmpty(this.CONo))
                {
                    // A non-empty CONo marks the item as Nachtrag; a later block can overwrite the
                    // subtype.
                    this._positionSubType = "Nachtrag";

                    MarkupElement predstr = null;

                    // Reported both as a plain warning and as an I3034 info message.
                    string errTxt = string.Format("Position {0} ist als Nachtrag gekennzeichnet", this._oz);
                    parentInfo.LoadStats.AddWarning(errTxt);

                    LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                    LoadStatistics.tMessage msg = new LoadStatistics.tMessage("I3034", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Information",
                                                                              "Position als Nachtrag gekennzeichnet", errTxt, src);
                    parentInfo.LoadStats.MessagesAward.AddInfo(msg);

                    if (this.COStatusSpecified)
                    {
                        // The status, when specified, is shown through its German translation.
                        string info = $"Nachtrag {this.CONo}, Status {WinGAEB.EnumConverter.GermanTranslation(this.COStatusEnum)}";
                        predstr = TableElementBuilder.Cell(info, "margin-top:2;", fStyle);
                    }
                    else
                    {
                        string info = $"Nachtrag {this.CONo}";
                        predstr = TableElementBuilder.Cell(info, "margin-top:2;", fStyle);
                    }

                    tableRowItemType = TableElementBuilder.Row(
                        predstr,
                        TableElementBuilder.CellWithMargin(""),
                        TableElementBuilder.CellWithMargin("")
                    );
                    tableRowItemType.MarkupType = MarkupElementType.ItemType;

                    tableItemType.Children.Add(tableRowItemType);
                    endOfShortDescr = true;
                }


                if (this._notApplSpecifiedAndYes)
                {
                    // Overwrites "Nachtrag" when both apply; for example an item with CONo that is
                    // also dropped ends with the subtype "Position entfällt" and shows two rows.
                    this._positionSubType = "Position entfällt";

                    var preds = TableElementBuilder.Cell(this._positionSubType, "margin-top:2;", fStyle);
                    tableRowItemType = TableElementBuilder.Row(
                        preds,
                        TableElementBuilder.CellWithMargin(""),
                        TableElementBuilder.CellWithMargin("")
                    );
                    tableRowItemType.MarkupType = MarkupElementType.ItemType;

                    tableItemType.Children.Add(tableRowItemType);
                    endOfShortDescr = true;
                }


                // Hourly work is ignored for dropped positions.
                if (this.HourItSpecified && this.HourIt == tgYesNo.Yes && !this._notApplSpecifiedAndYes)
                {
                    this._positionSubType = "Stundenlohnarbeiten";

                    var predsh = TableElementBuilder.Cell("Stundenlohnarbeiten", "margin-top:2;", fStyle);
                    tableRowItemType = TableElementBuilder.Row(
                        predsh,
                        TableElementBuilder.CellWithMargin(""),
                        TableElementBuilder.CellWithMargin("")
                    );
                    tableRowItemType.MarkupType = MarkupElementType.ItemType;

                    tableItemType.Children.Add(tableRowItemType);
                    endOfShortDescr = true;
                }


                // Leitbeschreibung
                if (this.SubDescr != null && this.SubDescr.Length > 0)
                {
                    var preds2 = TableElementBuilder.Cell("Leitbeschreibung", "margin-top:2;", fStyle);
                    tableRowItemType = TableElementBuilder.Row(
                        preds2,
                        TableElementBuilder.CellWithMargin(""),
                        TableElementBuilder.CellWithMargin("")
                    );
                    tableRowItemType.MarkupType = MarkupElementType.ItemType;

                    tableItemType.Children.Add(tableRowItemType);
                    endOfShortDescr = true;

                    // The group created here, holding this node, is handed to every
                    // sub-description's UpdateTree below.
                    _myBidderComplementTypeGroup = new ContainsEditableMarkupElementGroup();
                    _myBidderComplementTypeGroup.Add(myTreeNode);
                    myTreeNode.PosFlags |= DataClass.POS_FLAG_TYPE.SumDescription;
                    // _positionType is overwritten by the later blocks when they apply, so their
                    // order decides the final value.
                    this._positionType = "Leitbeschreibung";
                }


                // Grundposition / Alternativposition
                if (this._bBasePosition || this._bAlternPosition)
                {
                    // Replaces "Leitbeschreibung" if both apply.
                    this._positionType = this._bBasePosition ? "Grundposition" : "Alternativposition";

                    // For example, group "1" and serial "0" produce " Zuordnungszahl: 1.0".
                    string s = $" Zuordnungszahl: {this.ALNGroupNo}.{this.ALNSerNo}";

                    this._groupNo = $"{this.ALNGroupNo}.{this.ALNSerNo}";

                    var predshl = TableElementBuilder.Cell(this._positionType + s, "margin-top:2;", fStyle);
                    tableRowItemType = TableElementBuilder.Row(
                        predshl,
                        TableElementBuilder.CellWithMargin(""),
                        TableElementBuilder.CellWithMargin("")
                    );
                    tableRowItemType.MarkupType = MarkupElementType.ItemType;

                    tableItemType.Children.Add(tableRowItemType);
                    endOfShortDescr = true;
                }


                // Bedarfsposition mit/ohne Preis
                if (this.OnDemandPosition)
                {
                    // The label depends on the with-price flag set above, in the Provis block.
                    this._positionType = this._bOnDemandPositionWithPrice ? "Bedarfsposition mit GB" : "Bedarfsposition ohne GB";

                    var predshl = TableElementBuilder.Cell(this._positionType, "margin-top:2;", fStyle);
                    tableRowItemType = TableElementBuilder.Row(
                        predshl,
                        TableElementBuilder.CellWithMargin(""),
                        TableElementBuilder.CellWithMargin("")
                    );
                    tableRowItemType.MarkupType = MarkupElementType.ItemType;

                    tableItemType.Children.Add(tableRowItemType);
                    endOfShortDescr = true;
                }


                // Bezugsbeschreibung
                if (this.refDescrFieldSpecified && this.refDescrField == tgItemRefDescr.Ref)
                {
                    // The Bezugsbeschreibung type only replaces the default value, never a type
                    // set above.
                    if (this._positionType == "Normalbeschreibung")
                        this._positionType = "Bezugsbeschreibung";

                    var predshl = TableElementBuilder.Cell("Bezugsbeschreibung", "margin-top:2;", fStyle);
                    tableRowItemType = TableElementBuilder.Row(
                        predshl,
                        TableElementBuilder.CellWithMargin(""),
                        TableElementBuilder.CellWithMargin("")
                    );
                    tableRowItemType.MarkupType = MarkupElementType.ItemType;

                    tableItemType.Children.Add(tableRowItemType);
                    endOfShortDescr = true;

                    // This item becomes resolvable for later references. InverseRefIDs is guarded,
                    // so the first ID registered for an OZ is the one kept.
                    parentInfo.RefIDs.Add(this.ID, this._oz);
                    if (!parentInfo.InverseRefIDs.ContainsKey(this._oz))
                        parentInfo.InverseRefIDs.Add(this._oz, this.ID);
                }
                // nun noch die Preise geordnet in die Tabelle des Infoobjektes pushen
                parentInfo.RefIDPositionPrices.Add(this.ID, myTreeNode.OwnPrices);
                parentInfo.RefIDPositionOZs.Add(this.ID, this._oz);

                // When the flag is set, the list is replaced with a new empty one before this item
                // is added, and the flag is cleared, so only the first item after the flag starts
                // a new list.
                if (parentInfo.AllPositionPricesIntercepted)
                {
                    parentInfo.AllBoQCtgyPositionPrices = new List<PositionPrices>();
                    parentInfo.AllBoQCtgyPositionOZs = new List<string>();
                    parentInfo.AllPositionPricesIntercepted = false;
                }
                // Same reset logic for the list of marked positions.
                if (parentInfo.MarkedPositionPricesIntercepted)
                {
                    parentInfo.MarkedPositionPrices = new List<PositionPrices>();
                    parentInfo.MarkedPositionOZs = new List<string>();
                    parentInfo.MarkedPositionPricesIntercepted = false;
                }

                // The price object itself goes into the list, the same one the node holds.
                parentInfo.AllBoQCtgyPositionPrices.Add(myTreeNode.OwnPrices);
                parentInfo.AllBoQCtgyPositionOZs.Add(this._oz);

                // Positions flagged with MarkupIt also go into the marked lists.
                if (this.MarkupItSpecified && this.MarkupIt == tgYesNo.Yes)
                {
                    parentInfo.MarkedPositionPrices.Add(myTreeNode.OwnPrices);
                    parentInfo.MarkedPositionOZs.Add(this._oz);
                }


                // Mehrwertsteuersatz
                MarkupElement predstV = TableElementBuilder.Cell("");
                string vatLevel = null;
                // The Standard level shows the high rate and every other level shows the low rate;
                // for example 19 gives "19.0% MwSt.  " with the culture's decimal sign, and a
                // missing rate gives "n.a.".
                if (myTreeNode.OwnPrices.VAT == VatLevel.Standard)
                {
                    if (parentInfo.VatRateCenter.HighVatRate.HasValue)
                        vatLevel = string.Format("{0:0.0}% MwSt.  ", parentInfo.VatRateCenter.HighVatRate);
                    else
                        vatLevel = "n.a.";
                }
                else
                {
                    if (parentInfo.VatRateCenter.LowVatRate.HasValue)
                        vatLevel = string.Format("{0:0.0}% MwSt.  ", parentInfo.VatRateCenter.LowVatRate);
                    else
                        vatLevel = "n.a.";
                }
                BidirectionalMarkupElement textSpanVatRate = BidirectionalMarkupElement.TextSpan(vatLevel, null, GaebInputFieldType.None);
                // The span keeps the same format string as the text built above.
                textSpanVatRate.NumberFormatString = "{0:0.0}% MwSt.  ";
                // The node keeps a reference to the span as its VAT display.
                myTreeNode.VatRateDisplay = textSpanVatRate;
                predstV.Children.Add(textSpanVatRate);
                // The "ändern" button is only offered when the file is not open read-only;
                // pressing it calls the node's VatButtonPressed.
                if (WinGAEBGlobals.CurrentState != State.ReadOnlyFileOpen)
                {
                    ButtonMarkupElement buttonSetVat = new ButtonMarkupElement("ändern", new ButtonMarkupElement.OnPressedType(myTreeNode.VatButtonPressed));
                    predstV.Children.Add(buttonSetVat);
                }

                predstV.Style = "margin-top:2;margin-bottom:2;";

                MarkupElement tableRowVatControl = TableElementBuilder.Row(
                    TableElementBuilder.Cell("", "margin-top:5;"),
                    predstV,
                    TableElementBuilder.Cell("")
                );
                tableRowVatControl.MarkupType = MarkupElementType.VatControl;

                tableVATControl.Children.Add(tableRowVatControl);

                // The VAT table always comes before the item type table in the markup.
                markup.Children.Add(tableVATControl);

                if (endOfShortDescr)
                    markup.Children.Add(tableItemType);


                // Preisaufteilung
                if (tlgAwardingSituation)
                {
                    // Price split rows come from PriceSplitRows, and the PSP flag marks the node.
                    foreach (MarkupElement price in this.PriceSplitRows(myTreeNode, parentInfo))
                    {
                        tablePrice.Children.Add(price);
                    }
                    markup.Children.Add(tablePrice);
                    myTreeNode.PosFlags |= DataClass.POS_FLAG_TYPE.PSP;
                }


                // Mengenaufteilung
                MarkupElement splitTable = this.QtySplitTable();
                if (splitTable != null)
                {
                    MarkupElement innerCell = new MarkupElement(ElementType.td);
                    innerCell.Children.Add(splitTable);
                    MarkupElement tableRowNumDetermSub = TableElementBuilder.Row(
                        TableElementBuilder.Cell(""),
                        innerCell,
                        TableElementBuilder.Cell("")
                    );
                    tableRowNumDetermSub.MarkupType = MarkupElementType.QtySplit;

                    tableQtySplit.Children.Add(tableRowNumDetermSub);
                    markup.Children.Add(tableQtySplit);
                    myTreeNode.PosFlags |= DataClass.POS_FLAG_TYPE.QSP;
                }


                // A referenced item is either a repetition description (RefRNo) or an execution
                // description (any other choice).
                if (Item != null)
                {
                    // Wiederholungsbeschreibung
                    if (itemElementNameField == ItemChoiceType.RefRNo)
                    {
                        // When IDIsOZ is set, RefOZ is resolved through InverseRefIDs to fill
                        // IDRef; otherwise IDRef is resolved through RefIDs to fill RefOZ. A
                        // missing target leaves a placeholder text as the OZ shown.
                        string firstIdOfBoq = Item.IDRef;
                        string oz = "";
                        if (Item.IDIsOZ)
                        {
                            // Only OZs registered by earlier items can be found here; a failed
                            // lookup gives one warning per distinct text.
                            oz = Item.RefOZ;
                            if (String.IsNullOrEmpty(oz))
                                oz = "<Bezugsposition nicht angegeben>";
                            else if (parentInfo.InverseRefIDs.TryGetValue(oz, out firstIdOfBoq))
                                Item.IDRef = firstIdOfBoq;
                            else
                                parentInfo.LoadStats.AddWarningOnce(string.Format("Die ID der Bezugsposition {0} wurde nicht gefunden.", oz));
                        }
                        else if (string.IsNullOrEmpty(firstIdOfBoq))
                            oz = "<Bezugsposition nicht angegeben>";
                        else if (!parentInfo.RefIDs.TryGetValue(firstIdOfBoq, out oz))
                            oz = "<Bezugsposition nicht gefunden>";
                        else
                            Item.RefOZ = oz;


                        // Unlike the execution branch, this row goes into a separate table that is
                        // added right away.
                        MarkupElement predstw = TableElementBuilder.Cell("Wiederholungsbeschreibung zu " + oz + ", jedoch", "margin-top:2;", fStyle);
                        MarkupElement tableRowShortLongTextExec = TableElementBuilder.Row(
                            predstw, TableElementBuilder.CellWithMargin("")
                        );
                        tableRowShortLongTextExec.MarkupType = MarkupElementType.ItemType;

                        tableReferenceDescription.Children.Add(tableRowShortLongTextExec);
                        markup.Children.Add(tableReferenceDescription);
                    }
                    // Ausführungsbeschreibung
                    else
                    {
                        // Same resolution as above, but warnings are only raised when no offer is
                        // loaded, each with its own message code.
                        string firstIdOfBoq = Item.IDRef;
                        string oz = "";
                        if (Item.IDIsOZ)
                        {
                            oz = Item.RefOZ;
                            if (string.IsNullOrEmpty(oz))
                            {
                                oz = "<Ausführungsbeschreibung nicht angegeben>";
                                if (parentInfo.OfferLoaded == InfoClass.FileLoadedType.none)
                                {
                                    string errTxt = string.Format("Position {0}: Ausführungsbeschreibung wurde im Verweis nicht angegeben.", this._oz);
                                    parentInfo.LoadStats.AddWarning(errTxt);

                                    LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                                    LoadStatistics.tMessage msg = new LoadStatistics.tMessage("W2170", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Warning",
                                                                                             "Ausführungsbeschreibung nicht gefunden", errTxt, src);
                                    parentInfo.LoadStats.MessagesAward.AddWarning(msg);
                                }
                            }
                            else if (parentInfo.InverseRefIDs.TryGetValue(oz, out firstIdOfBoq))
                                Item.IDRef = firstIdOfBoq;
                            else
                            {
                                if (parentInfo.OfferLoaded == InfoClass.FileLoadedType.none)
                                {
                                    string errTxt = string.Format("Position {0}:  Verweis auf Ausführungsbeschreibung {1} konnte nicht aufgelöst werden.", this._oz, oz);
                                    parentInfo.LoadStats.AddWarning(errTxt);

                                    LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                                    LoadStatistics.tMessage msg = new LoadStatistics.tMessage("W2171", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Warning",
                                                                                             "Ausführungsbeschreibung nicht gefunden", errTxt, src);
                                    parentInfo.LoadStats.MessagesAward.AddWarning(msg);
                                }
                            }

                            // The item also registers itself in RefIDs and InverseRefIDs; both
                            // guards stop a second add, since the same registration runs again
                            // after this branch.
                            if (!parentInfo.RefIDs.ContainsKey(this.ID))
                                parentInfo.RefIDs.Add(this.ID, this._oz);
                            if (!parentInfo.InverseRefIDs.ContainsKey(this._oz))
                                parentInfo.InverseRefIDs.Add(this._oz, this.ID);

                        }
                        else if (string.IsNullOrEmpty(firstIdOfBoq))
                        {
                            oz = "<Ausführungsbeschreibung nicht angegeben>";
                            if (parentInfo.OfferLoaded == InfoClass.FileLoadedType.none)
                            {
                                string errTxt = string.Format("Position {0}: Ausführungsbeschreibung wurde im Verweis nicht angegeben.", this._oz);
                                parentInfo.LoadStats.AddWarning(errTxt);

                                LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                                LoadStatistics.tMessage msg = new LoadStatistics.tMessage("W2172", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Warning",
                                                                                         "Ausführungsbeschreibung nicht gefunden", errTxt, src);
                                parentInfo.LoadStats.MessagesAward.AddWarning(msg);
                            }
                        }
                        else if (!parentInfo.RefIDs.TryGetValue(firstIdOfBoq, out oz))
                        {
                            // A failed lookup sets oz through its out parameter, so the
                            // placeholder is assigned afterwards.
                            oz = "<Ausführungsbeschreibung nicht gefunden>";
                            if (parentInfo.OfferLoaded == InfoClass.FileLoadedType.none)
                            {
                                string errTxt = string.Format("Die Ausführungsbeschreibung zu Position {0} wurde nicht gefunden.", this._oz);
                                parentInfo.LoadStats.AddWarning(errTxt);

                                LoadStatistics.tMessageSource src = new LoadStatistics.tMessageSource(this._oz, null);
                                LoadStatistics.tMessage msg = new LoadStatistics.tMessage("W2173", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Warning",
                                                                                        "Ausführungsbeschreibung nicht gefunden", errTxt, src);
                                parentInfo.LoadStats.MessagesAward.AddWarning(msg);
                            }
                        }
                        else
                            Item.RefOZ = oz;

                        // The execution row goes into the short/long text table, so it appears
                        // directly above the long text rows.
                        MarkupElement predsa = TableElementBuilder.Cell("Ausführung gemäß Ausführungsbeschreibung " + oz, "margin-top:2;", fStyle);
                        MarkupElement tableRowShortLongTextExec = TableElementBuilder.Row(
                            TableElementBuilder.CellWithMargin(""), predsa, TableElementBuilder.CellWithMargin("")
                        );
                        tableRowShortLongTextExec.MarkupType = MarkupElementType.ItemType;

                        tableShortLongText.Children.Add(tableRowShortLongTextExec);

                        // Registers this item for references from later items, even when its own
                        // reference did not resolve.
                        if (!parentInfo.RefIDs.ContainsKey(this.ID))
                            parentInfo.RefIDs.Add(this.ID, this._oz);
                        if (!parentInfo.InverseRefIDs.ContainsKey(this._oz))
                            parentInfo.InverseRefIDs.Add(this._oz, this.ID);
                    }
                }


                // eigentlicher Langtext
                MarkupElement mainTableLongText = new MarkupElement(ElementType.td);
                mainTableLongText.Style = "margin-top:2;";

                // Only the first long text row gets side cells with margin; the replacement cells
                // created at a break are plain.
                MarkupElement tableRowLongText = TableElementBuilder.CellWithMargin("");
                MarkupElement tableRowLongTextCont = TableElementBuilder.CellWithMargin("");

                if (this.Description != null)
                {
                    // When WantMerge is true, a bidder complement edit type is added: it replaces
                    // ContainsNoEditableMarkup or is OR-ed onto the raw type, and the BTE flag is
                    // set.
                    if (this.Description.WantMerge(parentInfo))
                    {
                        if (myTreeNode.ContainedEditType == ContainsEditableMarkupElementType.ContainsNoEditableMarkup)
                            myTreeNode.ContainedEditType = ContainsEditableMarkupElementType.ContainsEmptyBidderComplement;
                        else
                            myTreeNode.ContainedEditType = myTreeNode.ContainedEditTypeRaw | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement;
                        myTreeNode.PosFlags |= DataClass.POS_FLAG_TYPE.BTE;
                    }

                    // Only a list with more than one element is also kept as the node's long text
                    // markup.
                    var indirectMarkups = Description.MarkupElements(parentInfo);
                    if (indirectMarkups != null && indirectMarkups.Count > 1)
                    {
                        myTreeNode.LongTextMarkup = new MarkupElement(ElementType.Root);
                        myTreeNode.LongTextMarkup.Children.AddRange(indirectMarkups);
                    }

                    int cntChildren = 0;
                    // The first element's types start the first row, so that element does not
                    // cause a break.
                    EditableMarkupElementType currentEditableMarkupType = indirectMarkups.Count > 0 ? indirectMarkups[0].EditableMarkupTypeRaw : EditableMarkupElementType.None;
                    MarkupElementType curMarkupType = indirectMarkups.Count > 0 ? indirectMarkups[0].MarkupType : MarkupElementType.Default;

                    mainTableLongText.EditableMarkupType = currentEditableMarkupType;
                    mainTableLongText.MarkupType = curMarkupType;

                    // Splits the long text into rows. A new row starts when the editable or markup
                    // type changes, at a page break, or at a paragraph or line break once more
                    // than ten elements have gone into the current row.
                    foreach (MarkupElement el in indirectMarkups)
                    {
                        cntChildren++;

                        // neue Zeile, wenn der Typ wechselt
                        bool hadMarkupBreak = false;
                        bool addToMarkup = false;
                        bool skipElement = false;
                        EditableMarkupElementType nextEditableMarkupType = el.EditableMarkupTypeRaw;
                        MarkupElementType nextMarkupType = el.MarkupType;
                        // On a type change, the current cell is stamped with the old types before
                        // they switch, so the closed row keeps the old type and the new cell gets
                        // the new one.
                        if (currentEditableMarkupType != nextEditableMarkupType || curMarkupType != nextMarkupType)
                        {
                            hadMarkupBreak = true;
                            mainTableLongText.EditableMarkupType = currentEditableMarkupType;
                            mainTableLongText.MarkupType = curMarkupType;

                            currentEditableMarkupType = nextEditableMarkupType;
                            curMarkupType = nextMarkupType;
                        }


                        // neue Zeile bei Seitenumbruch oder nach mehr als 10 Elementen bei Absatz/Zeilenumbruch
                        if (el.Type == ElementType.pbr)
                        {
                            // A page break is not put into a cell; it is added directly to the
                            // markup, between the closed table and the next one.
                            hadMarkupBreak = true;
                            skipElement = true;
                            addToMarkup = true;
                        }
                        else
                        {
                            // For example, with eleven elements of the same type where the
                            // eleventh is a p, the first ten are closed as one row and the p opens
                            // the next. A br at that point is dropped.
                            if (cntChildren > 10)
                            {
                                switch (el.Type)
                                {
                                    case ElementType.p:
                                        hadMarkupBreak = true;
                                        break;
                                    case ElementType.br:
                                        hadMarkupBreak = true;
                                        skipElement = true;
                                        break;
                                }
                            }
                        }


                        if (hadMarkupBreak)
                        {
                            // Das Zeilenergebnis akkumulieren und packen
                            MarkupElement rowLongText = TableElementBuilder.Row(tableRowLongText, mainTableLongText, tableRowLongTextCont);
                            rowLongText.EditableMarkupType = mainTableLongText.EditableMarkupTypeRaw;
                            rowLongText.MarkupType = mainTableLongText.MarkupType;
                            tableShortLongText.Children.Add(rowLongText);
                            markup.Children.Add(tableShortLongText);

                            mainTableLongText = new MarkupElement(ElementType.td);
                            mainTableLongText.EditableMarkupType = currentEditableMarkupType;
                            mainTableLongText.MarkupType = curMarkupType;
                            tableRowLongText = TableElementBuilder.Cell("");
                            tableRowLongTextCont = TableElementBuilder.Cell("");
                            // Each break starts a new table, so one long text can produce several
                            // consecutive tables.
                            tableShortLongText = TableElementBuilder.Table(
                            TableElementBuilder.TableWidthRow(
                                new int[] { 120, 0, 100 }
                                ));

                            // The count restarts for the new row.
                            cntChildren = 0;
                        }

                        if (addToMarkup)
                            markup.Children.Add(el);

                        if (!skipElement)
                            mainTableLongText.Children.Add(el);
                    }
                }

                // Whatever remains becomes the last row. This also runs without a description,
                // which gives an empty long text row under any execution row.
                MarkupElement row3 = TableElementBuilder.Row(tableRowLongText, mainTableLongText, tableRowLongTextCont);
                row3.EditableMarkupType = mainTableLongText.EditableMarkupTypeRaw;
                row3.MarkupType = mainTableLongText.MarkupType;
                tableShortLongText.Children.Add(row3);
                markup.Children.Add(tableShortLongText);


                // Zeilenelemente für Mengenermittlung bzw. Bieterkommentar
                {
                    List<MarkupElement> mbcElement = null;

                    // For editable DA86, quantity determination rows are only built for positions
                    // that are not alternatives, on-demand or dropped; otherwise bidder comment
                    // rows are always requested.
                    if (WinGAEBGlobals.LoadingEditableDA86)
                    {
                        if (!this._bAlternPosition && !this._bOnDemandPositionWithPrice &&
                        !this._bOnDemandPositionWithoutPrice && !this._notApplSpecifiedAndYes)
                        {
                            mbcElement = this.QDetermRow(myTreeNode, parentInfo);

                            if (mbcElement != null && mbcElement.Count > 0)
                            {
                                innerTableQuestionsDetermination.Children.AddRange(mbcElement);
                                // If any rows were returned, the bidder comment edit flag is set
                                // and the questions table is added.
                                myTreeNode.ContainedEditTypeRaw |= ContainsEditableMarkupElementType.ContainsEmptyBidderComment;
                                markup.Children.Add(innerTableQuestionsDetermination);
                            }
                        }
                    }
                    else
                    {
                        mbcElement = this.BidCommRow(myTreeNode, parentInfo);

                        if (mbcElement != null && mbcElement.Count > 0)
                        {
                            innerTableQuestionsDetermination.Children.AddRange(mbcElement);
                            myTreeNode.ContainedEditTypeRaw |= ContainsEditableMarkupElementType.ContainsEmptyBidderComment;
                            markup.Children.Add(innerTableQuestionsDetermination);
                        }
                    }
                }


                // Each sub-description gets this node, parentInfo and the group created in the
                // Leitbeschreibung block.
                if (this.SubDescr != null && this.SubDescr.Length > 0)
                {
                    foreach (tgSubDescr subDescItemObj in this.SubDescr)
                    {
                        // Each sub-description has its own try, so one failure is only written to
                        // the file log and the remaining ones are still processed.
                        try
                        {
                            subDescItemObj.UpdateTree(myTreeNode, parentInfo, _myBidderComplementTypeGroup);
                        }
                        catch (Exception e)
                        {
                            WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgItem::UpdateTree()", e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure becomes a load warning that includes the OZ and the exception
                // text; the node keeps what was built before the failure.
                string warning = string.Format("Bei der Verarbeitung von Position {0} kam es zu einem Problem: {1}.", this.GetOz(), StringHelper.Message(e, 3));
                parentInfo.LoadStats.AddWarning(warning);
            }

            // && binds tighter than ||: the recount runs outside editable DA86, or for positions
            // that are not alternative, on-demand or dropped.
            if (!WinGAEBGlobals.LoadingEditableDA86 || !this._bAlternPosition && !this._bOnDemandPositionWithPrice &&
                !this._bOnDemandPositionWithoutPrice && !this._notApplSpecifiedAndYes)
            {
                // Overrides the earlier count. It checks Markup, or FooterMarkup when Markup is
                // null: valid content gives 0 open items, otherwise 1. For example, an invalid
                // up/down position outside DA86 ends with 1.
                myTreeNode.OwnOpenFillableItems = (myTreeNode.Markup ?? myTreeNode.FooterMarkup).ContentIsValid ? 0 : 1;
            }

            // Always reached, so the node is in the tree even after a caught exception.
            treeNode.AddChild(myTreeNode);
        }
    }
}
