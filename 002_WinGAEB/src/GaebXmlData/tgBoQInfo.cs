/*
 * Holds the BoQInfo header data of a GAEB XML document for XmlSerializer and turns it into other
 * forms. UpdateTree renders name, label, unit-price component count and level breakdown as markup
 * tables on a tree node, and pushes price-split names and a lots flag into the shared InfoClass;
 * MarkupElements renders the totals. Separate and GetReducedXML build trimmed copies, Merge adopts
 * another header's totals, and SameStructureTolerant with GAEB90StyleOzMask compares and prints
 * breakdowns. A second constructor fills the header from a GAEB 90 import, end totals included.
 * SaveTotals and ReSaveTotals form a pair, with Totals null in between.
 */
namespace GaebXmlData
{
    using System.Xml.Serialization;

    using WinGAEB.LoadStatistics;
    using WinGAEB.Tools;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using WinGAEB.Baum;

    /// <summary>
    /// Mapped by XmlSerializer: public properties become elements, and each bool property named
    /// after another with a Specified suffix decides whether that element is written at all; the
    /// class also implements IXml2Tree.
    /// </summary>
    [XmlType]
    public class tgBoQInfo : IXml2Tree
    {
        /// <summary>
        /// Appends one header node under treeNode and fills its markup with a two-column info
        /// table, plus breakdown tables when levels exist. Besides the tree it writes to parentInfo
        /// (PriceSplitInfo, TopLevelAreLots, load warnings) and may set this.Name from the source
        /// file name, so calling it changes the object it renders.
        /// </summary>
        public void UpdateTree(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo)
        {
            WinGAEB.DataClass treeItem = new WinGAEB.DataClass(parentInfo.VatRateCenter);
            treeItem.Name = "Informationen zum LV";
            // The node joins the tree before its markup is built, so if a later step throws and
            // the catch logs it, the node stays in the tree with the tables added up to that
            // point.
            treeNode.AddChild(treeItem);
            treeItem.ContainedEditType = WinGAEB.ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;

            try
            {
                WinGAEB.MarkupElement markup = new WinGAEB.MarkupElement(WinGAEB.ElementType.Root);
                treeItem.ElementType = WinGAEB.DataElementType.HeaderInfo;
                treeItem.Markup = markup;

                // First table: a bold caption row, then one label/value row per field that has
                // content; a field that is null or empty produces no row.
                WinGAEB.MarkupElement table01 = WinGAEB.DataObjects.TableElementBuilder.TwoColumnsTable();
                markup.Children.Add(table01);

                WinGAEB.MarkupElement row = WinGAEB.DataObjects.TableElementBuilder.Row(
                    WinGAEB.DataObjects.TableElementBuilder.Cell("Informationen zum LV:", "margin-top:2;", "font-size:large;font-weight:bold;"),
                    WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(""));
                table01.Children.Add(row);

                // Only when no Name came from the XML is one derived from the file path, without
                // its extension and cut to at most 20 characters. Example:
                // Angebot_Rohbau_Nordfluegel.x83 has an extension length of 4, leaving 26
                // characters, so Name becomes Angebot_Rohbau_Nordf. The derived name stays on this
                // object after the call.
                if ((string.IsNullOrEmpty(this.Name)) && (!string.IsNullOrEmpty(parentInfo.File)))
                {
                    if (!parentInfo.File.StartsWith("string"))  // wenn die Daten aus einem String geladen werden, wäre der Name "string". Aus diesem kann der Name dann nicht gewonnen werden
                    {
                        var f = new FileInfo(parentInfo.File);
                        int extensionLength = f.Extension.Length;
                        this.Name = f.Name.Substring(0, Math.Min(f.Name.Length - extensionLength, 20));
                    }
                }

                if (!string.IsNullOrEmpty(this.Name))
                {
                    WinGAEB.MarkupElement rowName = WinGAEB.DataObjects.TableElementBuilder.Row(
                        WinGAEB.DataObjects.TableElementBuilder.CellWithMargin("Name:"),
                        WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(this.Name));
                    table01.Children.Add(rowName);
                }

                if (!string.IsNullOrEmpty(this.LblBoQ))
                {
                    WinGAEB.MarkupElement rowLbl = WinGAEB.DataObjects.TableElementBuilder.Row(
                        WinGAEB.DataObjects.TableElementBuilder.CellWithMargin("Bezeichnung:"),
                        WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(this.LblBoQ));
                    table01.Children.Add(rowLbl);
                }


                // A count of one component is rejected: it is reported to both the general load
                // statistics and the award message list, and since the next block requires a count
                // above Item1, no count row is shown and PriceSplitInfo is left as it was.
                if ((this.NoUPCompsSpecified) && (this.NoUPComps == tgBoQInfoNoUPComps.Item1))
                {
                    string msg = "Anzahl der Einheitspreisanteile (NoUPComps): '1' ist kein gültiger Wert und wird igoriert.";

                    tMessage message = new tMessage("W2217", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQInfo", "UpdateTree", "Warning",
                        "Preissplit Informationen", msg, null);

                    (parentInfo.LoadStats).AddWarning(msg);
                    parentInfo.LoadStats.MessagesAward.AddWarning(message);
                }


                // The comparison uses the underlying values of tgBoQInfoNoUPComps, so it depends
                // on the enum's declared order. The switch maps the enum to both a display string
                // and a number; a value not listed yields "0" and no label rows, though the count
                // row is still shown.
                if ((this.NoUPCompsSpecified) && (this.NoUPComps > tgBoQInfoNoUPComps.Item1))
                {
                    string numUPComps = "";
                    int numUPComps2 = 0;

                    switch (this.NoUPComps)
                    {
                        case tgBoQInfoNoUPComps.Item2:
                            numUPComps = "2";
                            numUPComps2 = 2;
                            break;
                        case tgBoQInfoNoUPComps.Item3:
                            numUPComps = "3";
                            numUPComps2 = 3;
                            break;
                        case tgBoQInfoNoUPComps.Item4:
                            numUPComps = "4";
                            numUPComps2 = 4;
                            break;
                        case tgBoQInfoNoUPComps.Item5:
                            numUPComps = "5";
                            numUPComps2 = 5;
                            break;
                        case tgBoQInfoNoUPComps.Item6:
                            numUPComps = "6";
                            numUPComps2 = 6;
                            break;
                        default:
                            numUPComps = "0";
                            numUPComps2 = 0;
                            break;
                    }

                    WinGAEB.MarkupElement rowNoUPComps = WinGAEB.DataObjects.TableElementBuilder.Row(
                        WinGAEB.DataObjects.TableElementBuilder.CellWithMargin("Anzahl der Einheitspreisanteile:"),
                        WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(numUPComps));
                    table01.Children.Add(rowNoUPComps);

                    // PriceSplitInfo on the shared info object is replaced here, so a split set
                    // earlier is discarded whenever this block runs; its Names array is then
                    // filled by the cascade below.
                    parentInfo.PriceSplitInfo = new WinGAEB.PriceSplitNames(numUPComps2);

                    // Each check adds the row and name for one more component, so a count of n
                    // yields rows 1 through n. Example: Item3 gives numUPComps2 = 3, three rows
                    // tagged UPCompX and Names[0] to Names[2] set from LblUPComp1 to LblUPComp3;
                    // null labels are passed through as they are.
                    if (numUPComps2 >= 1)
                    {
                        WinGAEB.MarkupElement rowLblUPComp1 = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin("Bezeichnung des 1. VEP-Anteils"),
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(this.LblUPComp1));
                        rowLblUPComp1.MarkupType = WinGAEB.MarkupElementType.UPCompX;
                        table01.Children.Add(rowLblUPComp1);
                        parentInfo.PriceSplitInfo.Names[0] = this.LblUPComp1;
                    }

                    if (numUPComps2 >= 2)
                    {
                        WinGAEB.MarkupElement rowLblUPComp2 = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin("Bezeichnung des 2. VEP-Anteils"),
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(this.LblUPComp2));
                        rowLblUPComp2.MarkupType = WinGAEB.MarkupElementType.UPCompX;
                        table01.Children.Add(rowLblUPComp2);
                        parentInfo.PriceSplitInfo.Names[1] = this.LblUPComp2;
                    }

                    if (numUPComps2 >= 3)
                    {
                        WinGAEB.MarkupElement rowLblUPComp3 = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin("Bezeichnung des 3. VEP-Anteils"),
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(this.LblUPComp3));
                        rowLblUPComp3.MarkupType = WinGAEB.MarkupElementType.UPCompX;
                        table01.Children.Add(rowLblUPComp3);
                        parentInfo.PriceSplitInfo.Names[2] = this.LblUPComp3;
                    }

                    if (numUPComps2 >= 4)
                    {
                        WinGAEB.MarkupElement rowLblUPComp4 = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin("Bezeichnung des 4. VEP-Anteils"),
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(this.LblUPComp4));
                        rowLblUPComp4.MarkupType = WinGAEB.MarkupElementType.UPCompX;
                        table01.Children.Add(rowLblUPComp4);
                        parentInfo.PriceSplitInfo.Names[3] = this.LblUPComp4;
                    }

                    if (numUPComps2 >= 5)
                    {
                        WinGAEB.MarkupElement rowLblUPComp5 = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin("Bezeichnung des 5. VEP-Anteils"),
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(this.LblUPComp5));
                        rowLblUPComp5.MarkupType = WinGAEB.MarkupElementType.UPCompX;
                        table01.Children.Add(rowLblUPComp5);
                        parentInfo.PriceSplitInfo.Names[4] = this.LblUPComp5;
                    }

                    if (numUPComps2 >= 6)
                    {
                        WinGAEB.MarkupElement rowLblUPComp6 = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin("Bezeichnung des 6. VEP-Anteils"),
                                WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(this.LblUPComp6));
                        rowLblUPComp6.MarkupType = WinGAEB.MarkupElementType.UPCompX;
                        table01.Children.Add(rowLblUPComp6);
                        parentInfo.PriceSplitInfo.Names[5] = this.LblUPComp6;
                    }
                }

                // Breakdown tables appear only for a non-empty BoQBkdn: a caption table, then a
                // four-column table that starts with the header rows from the static
                // tgBoQBkdn.MarkupElements() and gets one block per level.
                if ((this.BoQBkdn != null) && (this.BoQBkdn.Length > 0))
                {
                    WinGAEB.MarkupElement table02 = WinGAEB.DataObjects.TableElementBuilder.TwoColumnsTable();
                    markup.Children.Add(table02);
                    WinGAEB.MarkupElement tableHierarchySegment = WinGAEB.DataObjects.TableElementBuilder.FourColumnsTable();
                    markup.Children.Add(tableHierarchySegment);

                    WinGAEB.MarkupElement headerCellSurcharge = WinGAEB.DataObjects.TableElementBuilder.Cell("Informationen zur Gliederung:", "margin-top:2;", "font-size:large;font-weight:bold;");
                    WinGAEB.MarkupElement rowSegment = WinGAEB.DataObjects.TableElementBuilder.Row(headerCellSurcharge, WinGAEB.DataObjects.TableElementBuilder.CellWithMargin(""));
                    table02.Children.Add(rowSegment);

                    tableHierarchySegment.Children.AddRange(tgBoQBkdn.MarkupElements());
                    // Levels are numbered from 1 in array order, so a breakdown of Lot, BoQLevel,
                    // Item shows 1, 2 and 3; a Lot entry counts like any other level here, unlike
                    // in GAEB90StyleOzMask.
                    int lastIndex = 1;
                    foreach (tgBoQBkdn item in this.boQBkdnField)
                    {
                        WinGAEB.MarkupElement oz = WinGAEB.DataObjects.TableElementBuilder.Cell(
                             string.Format("{0:D}", lastIndex),
                             "margin-top:2;", "margin-left:50;");
                        tableHierarchySegment.Children.AddRange(item.MarkupElements(oz));
                        // A Lot entry at any position sets TopLevelAreLots; this method never sets
                        // it back to false.
                        if (item.Type == tgBoQBkdnType.Lot)
                        {
                            parentInfo.TopLevelAreLots = true;
                        }
                        ++lastIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the file log and UpdateTree returns normally, so
                // callers cannot tell a complete node from a partial one.
                WinGAEB.WinGAEBGlobals.FileLog.LogException(LogLevel.Error,  "tgBoQInfo::UpdateTree()", ex);
            }
        }

        /// <summary>
        /// Renders the totals for treeItem by delegating to tgTotals.MarkupElements; top selects
        /// TotalType.All, otherwise NotBolCategory. Before that it records a copy of Totals as
        /// TotalsFromLoaded8x and makes sure Totals exists, so after the call Totals is never null.
        /// </summary>
        public List<WinGAEB.MarkupElement> MarkupElements(WinGAEB.DataClass treeItem, WinGAEB.InfoClass parentInfo, tgAward award, bool top)
        {
            // The snapshot is taken only while none exists: later calls leave TotalsFromLoaded8x
            // alone even if Totals has changed, until Merge resets it.
            if (this.TotalsFromLoaded8x == null)
            {
                if (this.Totals != null)
                {
                    this.TotalsFromLoaded8x = new tgTotals(this.Totals);
                }
            }

            if (this.Totals == null)
            {
                this.Totals = new tgTotals();
            }

            return this.Totals.MarkupElements(treeItem, parentInfo, award, (top ? tgTotals.TotalType.All : tgTotals.TotalType.NotBolCategory));
        }

        /// <summary>
        /// Takes over the totals of x84: Totals and TotalsFromLoaded8x become two separate new
        /// tgTotals built from x84's totals. The snapshot is cleared first, so when x84 has no
        /// totals this object keeps its own Totals but loses the snapshot, and the next
        /// MarkupElements call takes a fresh one from the kept Totals.
        /// </summary>
        public void Merge(tgBoQInfo x84, LoadStatistics loadStatistics)
        {
            this.TotalsFromLoaded8x = null;

            if (x84.totalsField != null)
            {
                this.totalsField = new tgTotals(x84.totalsField);
                this.TotalsFromLoaded8x = new tgTotals(x84.totalsField);
            }
        }

        /// <summary>
        /// Builds a new header that keeps the name, the level breakdown and the totals, but leaves
        /// CO status, date, outline completeness and unit-price components unspecified, so
        /// XmlSerializer omits them. With reduced set, each level goes through GetReducedXML, and a
        /// dropped price split is reported as warning W2133 to loadStatistics.
        /// </summary>
        public tgBoQInfo Separate(bool reduced, LoadStatistics loadStatistics)
        {
            tgBoQInfo headerInfo = new tgBoQInfo();

            if (Name != null)
            {
                headerInfo.Name = Name;
            }

            headerInfo.cOStatusFieldSpecified = false;
            headerInfo.dateFieldSpecified = false;
            headerInfo.outlComplFieldSpecified = false;

            if (BoQBkdn != null)
            {
                // The copy has the source array's length, but null source entries are skipped
                // without advancing i, so the free slots collect at the end as nulls. Example:
                // levels A, null, B give copies of A and B followed by null.
                headerInfo.BoQBkdn = new tgBoQBkdn[BoQBkdn.Length];
                int i = 0;

                foreach (tgBoQBkdn item in BoQBkdn)
                {
                    if (item != null)
                    {
                        if (reduced)
                        {
                            headerInfo.boQBkdnField[i++] = item.GetReducedXML(loadStatistics);
                        }
                        else
                        {
                            headerInfo.boQBkdnField[i++] = new tgBoQBkdn(item);
                        }
                    }
                }
            }

            // The price split is never carried over; the warning below only tells the user when
            // reducing dropped a count above Item1, and only if loadStatistics is given.
            headerInfo.noUPCompsFieldSpecified = false;

            if ((reduced) && (this.noUPCompsFieldSpecified) && (this.noUPCompsField > tgBoQInfoNoUPComps.Item1) && (loadStatistics != null))
            {
                tMessage message;
                string strHint = "Beim Reduzieren wurden Preissplit Informationen verworfen.";
                message = new tMessage("W2133", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQInfo", "Separate", "Warning",
                    "Preissplit Informationen", strHint, null);

                loadStatistics.AddWarning(strHint);
                loadStatistics.MessagesQuote.AddWarning(message);
            }

            // Totals always end up non-null in the copy: a new tgTotals built from the source, or
            // an empty one.
            if (Totals != null)
            {
                headerInfo.Totals = new tgTotals(Totals);
            }
            else
            {
                headerInfo.Totals = new tgTotals();
            }

            return headerInfo;
        }

        /// <summary>
        /// Copies name, label, OZ mask and date into the award header data, then sets the
        /// unit-price component count and its labels. Labels are appended to export.LblUPComps in
        /// component order; the method does not clear that list first.
        /// </summary>
        public void GetExcelExportHeaderData(WinGAEB.ImExport.ExcelExportHeaderData export)
        {
            export.HeaderDataDetailsAward.BoQInfoName = this.Name;
            export.HeaderDataDetailsAward.BoQInfoLblBoQ = this.LblBoQ;
            // The breakdown is stored as the dotted mask from GAEB90StyleOzMask, which is an empty
            // string for a null breakdown.
            export.HeaderDataDetailsAward.BoQInfoBoQBkdn = GAEB90StyleOzMask(this.BoQBkdn);
            export.HeaderDataDetailsAward.BoQInfoDate = this.Date;

            // Counts Item2 to Item6 set NoUPComps to 2 to 6 and append that many labels; an
            // unspecified count, or one not above Item1, takes the else branch and gives 0.
            // Example: Item4 appends LblUPComp1 to LblUPComp4, and the header string becomes "4".
            if ((this.NoUPCompsSpecified) && (this.NoUPComps > tgBoQInfoNoUPComps.Item1))
            {
                switch (this.NoUPComps)
                {
                    case tgBoQInfoNoUPComps.Item2:
                        export.NoUPComps = 2;
                        export.LblUPComps.Add(this.LblUPComp1);
                        export.LblUPComps.Add(this.LblUPComp2);
                        break;
                    case tgBoQInfoNoUPComps.Item3:
                        export.NoUPComps = 3;
                        export.LblUPComps.Add(this.LblUPComp1);
                        export.LblUPComps.Add(this.LblUPComp2);
                        export.LblUPComps.Add(this.LblUPComp3);
                        break;
                    case tgBoQInfoNoUPComps.Item4:
                        export.NoUPComps = 4;
                        export.LblUPComps.Add(this.LblUPComp1);
                        export.LblUPComps.Add(this.LblUPComp2);
                        export.LblUPComps.Add(this.LblUPComp3);
                        export.LblUPComps.Add(this.LblUPComp4);
                        break;
                    case tgBoQInfoNoUPComps.Item5:
                        export.NoUPComps = 5;
                        export.LblUPComps.Add(this.LblUPComp1);
                        export.LblUPComps.Add(this.LblUPComp2);
                        export.LblUPComps.Add(this.LblUPComp3);
                        export.LblUPComps.Add(this.LblUPComp4);
                        export.LblUPComps.Add(this.LblUPComp5);
                        break;
                    case tgBoQInfoNoUPComps.Item6:
                        export.NoUPComps = 6;
                        export.LblUPComps.Add(this.LblUPComp1);
                        export.LblUPComps.Add(this.LblUPComp2);
                        export.LblUPComps.Add(this.LblUPComp3);
                        export.LblUPComps.Add(this.LblUPComp4);
                        export.LblUPComps.Add(this.LblUPComp5);
                        export.LblUPComps.Add(this.LblUPComp6);
                        break;
                    default:
                        export.NoUPComps = 0;
                        break;
                }
            }
            else
                export.NoUPComps = 0;

            // Set after both branches, so the header text always matches export.NoUPComps.
            export.HeaderDataDetailsAward.NoUPComps = $"{export.NoUPComps}";
        }

        /// <summary>
        /// Compares this breakdown with cmp's through SameStructureTolerant and returns unknown
        /// when either side has no BoQBkdn. As a side effect it stores both dotted OZ masks in
        /// OwnGaeb90StyleOz and CmpGaeb90StyleOz; they change only when a comparison actually ran,
        /// otherwise the values from an earlier call remain.
        /// </summary>
        public tgGAEB.SameStructureReturn SameStructure(tgBoQInfo cmp)
        {
            tgGAEB.SameStructureReturn returnValue = tgGAEB.SameStructureReturn.unknown;

            if ((this != null) && (cmp != null))
            {
                if ((this.BoQBkdn != null) && (cmp.BoQBkdn != null))
                {
                    returnValue = SameStructureTolerant(this.BoQBkdn, cmp.BoQBkdn);

                    _ownGaeb90StyleOz = GAEB90StyleOzMask(this.BoQBkdn);
                    _cmpGaeb90StyleOz = GAEB90StyleOzMask(cmp.BoQBkdn);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Recursively compares two breakdown arrays, tolerating a trailing Index level on one side
        /// and a leading Lot level on the own side. Each tolerated difference strips that level
        /// with tgBoQBkdn.CopyArray and recurses on a shorter array, and a same result from the
        /// recursion becomes the matching sameExcept value. A null or empty array on either side
        /// yields unknown.
        /// </summary>
        public static tgGAEB.SameStructureReturn SameStructureTolerant(tgBoQBkdn[] own, tgBoQBkdn[] cmp)
        {
            tgGAEB.SameStructureReturn returnValue = tgGAEB.SameStructureReturn.unknown;

            if ((own != null) && (cmp != null) && (own.Length > 0) && (cmp.Length > 0))
            {
                // Only own ends with Index: it is stripped and a match is reported as
                // sameExeptIndexRhs; the mirror case below reports sameExeptIndexLhs. When both or
                // neither end with Index, the final else compares lengths and levels.
                if ((own[own.Length - 1].Type == tgBoQBkdnType.Index) && !(cmp[cmp.Length - 1].Type == tgBoQBkdnType.Index))
                {   // all except the last have 'same' level
                    tgBoQBkdn[] ownLevels = tgBoQBkdn.CopyArray(own, false, true);  // remove the index level
                    tgBoQBkdn[] cmpLevels = cmp;
                    tgGAEB.SameStructureReturn hierarchyCompare = SameStructureTolerant(ownLevels, cmpLevels);

                    if (hierarchyCompare == tgGAEB.SameStructureReturn.same)
                        returnValue = tgGAEB.SameStructureReturn.sameExeptIndexRhs;
                    else
                        returnValue = hierarchyCompare;
                }
                else if (!(own[own.Length - 1].Type == tgBoQBkdnType.Index) && (cmp[cmp.Length - 1].Type == tgBoQBkdnType.Index))
                {   // all except the last have 'same' level
                    tgBoQBkdn[] ownLevels = own;
                    tgBoQBkdn[] cmpLevels = tgBoQBkdn.CopyArray(cmp, false, true);  // remove the index level
                    tgGAEB.SameStructureReturn hierarchyCompare = SameStructureTolerant(ownLevels, cmpLevels);

                    if (hierarchyCompare == tgGAEB.SameStructureReturn.same)
                        returnValue = tgGAEB.SameStructureReturn.sameExeptIndexLhs;
                    else
                        returnValue = hierarchyCompare;
                }
                else
                {
                    // Equal lengths: starts from same and, across all levels, keeps the SameType
                    // result with the highest underlying enum value.
                    if (own.Length == cmp.Length)
                    {
                        int i = 0;
                        returnValue = tgGAEB.SameStructureReturn.same;

                        foreach (tgBoQBkdn item in own)
                        {
                            tgGAEB.SameStructureReturn hierarchyCompare = item.SameType(cmp[i++]);

                            if (hierarchyCompare > returnValue)
                                returnValue = hierarchyCompare;
                        }
                    }
                    else
                    if (own.Length == cmp.Length + 1)
                    {
                        // One extra level is tolerated only when own has it and it is a leading
                        // Lot. Example: own Lot, BoQLevel, Item against cmp BoQLevel, Item drops
                        // the lot, compares two levels and gives sameExeptLotLevel if those match;
                        // with the arrays swapped the length check fails and the result is
                        // different.
                        if (own[0].Type == tgBoQBkdnType.Lot)
                        {
                            tgBoQBkdn[] ownLevels = tgBoQBkdn.CopyArray(own, true, false);  // remove the lot level
                            tgBoQBkdn[] cmpLevels = cmp;
                            tgGAEB.SameStructureReturn hierarchyCompare = SameStructureTolerant(ownLevels, cmpLevels);

                            if (hierarchyCompare == tgGAEB.SameStructureReturn.same)
                                returnValue = tgGAEB.SameStructureReturn.sameExeptLotLevel;
                            else
                                returnValue = hierarchyCompare;
                        }
                        else
                            returnValue = tgGAEB.SameStructureReturn.different;
                    }
                    else
                        returnValue = tgGAEB.SameStructureReturn.different;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// True only when the first breakdown level is a Lot; lots at other positions do not count.
        /// </summary>
        public bool HasLots()
        {
            bool returnValue = false;

            if ((BoQBkdn != null) && (BoQBkdn.Length > 0) && (BoQBkdn[0].Type == tgBoQBkdnType.Lot))
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Joins the ToShortString token of each level with dots, skipping empty tokens.
        /// levelNumber starts at 1 and advances only past non-Lot levels, so for Lot, BoQLevel,
        /// Item the tokens are requested with 1, 1 and 2. Null input gives an empty string.
        /// </summary>
        public static string GAEB90StyleOzMask(tgBoQBkdn[] myThis)
        {
            string returnValue = "";

            if (myThis != null)
            {
                int levelNumber = 1;
                bool first = true;

                foreach (tgBoQBkdn entity in myThis)
                {
                    string token = entity.ToShortString(levelNumber);

                    if (!string.IsNullOrEmpty(token))
                    {
                        if (!first)
                            returnValue += ".";

                        returnValue += token;
                    }

                    if (entity.Type != tgBoQBkdnType.Lot)
                        ++levelNumber;

                    first = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Dotted OZ mask of this header from the last SameStructure run that compared breakdowns;
        /// XmlIgnore keeps it out of the XML.
        /// </summary>
        [XmlIgnore]
        public string OwnGaeb90StyleOz
        {
            get
            {
                return _ownGaeb90StyleOz;
            }

            set
            {
                _ownGaeb90StyleOz = value;
            }
        }

        /// <summary>
        /// Counterpart holding the mask of the header passed to SameStructure.
        /// </summary>
        [XmlIgnore]
        public string CmpGaeb90StyleOz
        {
            get
            {
                return _cmpGaeb90StyleOz;
            }

            set
            {
                _cmpGaeb90StyleOz = value;
            }
        }

        /// <summary>
        /// Returns null unless a component count above Item1 is specified; otherwise a
        /// PriceSplitNames sized to the count, with Names filled from LblUPComp1 onward. A count
        /// outside Item2 to Item6 still yields an object, sized 0 with no names. Same mapping as in
        /// UpdateTree, without touching any shared state.
        /// </summary>
        public WinGAEB.PriceSplitNames GetPriceSplit()
        {
            WinGAEB.PriceSplitNames returnValue = null;

            if ((this.NoUPCompsSpecified) && (this.NoUPComps > tgBoQInfoNoUPComps.Item1))
            {
                int numUPComps = 0;

                switch (this.NoUPComps)
                {
                    case tgBoQInfoNoUPComps.Item2:
                        numUPComps = 2;
                        break;
                    case tgBoQInfoNoUPComps.Item3:
                        numUPComps = 3;
                        break;
                    case tgBoQInfoNoUPComps.Item4:
                        numUPComps = 4;
                        break;
                    case tgBoQInfoNoUPComps.Item5:
                        numUPComps = 5;
                        break;
                    case tgBoQInfoNoUPComps.Item6:
                        numUPComps = 6;
                        break;
                    default:
                        numUPComps = 0;
                        break;
                }

                returnValue = new WinGAEB.PriceSplitNames(numUPComps);

                if (numUPComps >= 1)
                    returnValue.Names[0] = this.LblUPComp1;

                if (numUPComps >= 2)
                    returnValue.Names[1] = this.LblUPComp2;

                if (numUPComps >= 3)
                    returnValue.Names[2] = this.LblUPComp3;

                if (numUPComps >= 4)
                    returnValue.Names[3] = this.LblUPComp4;

                if (numUPComps >= 5)
                    returnValue.Names[4] = this.LblUPComp5;
                
                if (numUPComps >= 6)
                    returnValue.Names[5] = this.LblUPComp6;
            }

            return returnValue;
        }

        /// <summary>
        /// Builds the reduced header from name and label, outline completeness, reduced levels,
        /// catalogue assignments, catalogues, CO number and status. CPV codes, date, price-split
        /// fields, LblTime and totals stay at constructor defaults.
        /// </summary>
        public tgBoQInfo GetReducedXML(LoadStatistics loadStatistics)
        {
            tgBoQInfo returnValue = new tgBoQInfo();

            returnValue.nameField = this.nameField;
            returnValue.lblBoQField = this.lblBoQField;

            // Name and label fill each other in: both empty become empty strings; a missing name
            // takes the label, cut to 18 characters plus ".." when the label is longer than 20; a
            // missing label takes the name. Example: a 26-character label gives a 20-character
            // name, its first 18 characters followed by two dots.
            if (string.IsNullOrEmpty(returnValue.Name))
            {
                if (string.IsNullOrEmpty(returnValue.lblBoQField))
                {
                    returnValue.nameField = "";
                    returnValue.lblBoQField = "";
                }
                else
                {
                    if (returnValue.lblBoQField.Length > 20)
                        returnValue.nameField = returnValue.lblBoQField.Substring(0, 18) + "..";
                    else
                        returnValue.nameField = returnValue.lblBoQField;
                }
            }
            else if (string.IsNullOrEmpty(returnValue.lblBoQField))
                returnValue.lblBoQField = returnValue.nameField;

            // An unspecified outline completeness is written as AllTxt and marked specified, so
            // the reduced header always carries this element.
            if (this.outlComplFieldSpecified)
            {
                returnValue.outlComplField = this.outlComplField;
                returnValue.outlComplFieldSpecified = this.outlComplFieldSpecified;
            }
            else
            {
                returnValue.outlComplField = tgBoQInfoOutlCompl.AllTxt;
                returnValue.outlComplFieldSpecified = true;
            }

            // Same null handling as in Separate: non-null levels move to the front of an array of
            // the original length, leaving nulls at the end.
            if (this.BoQBkdn != null)
            {
                returnValue.BoQBkdn = new tgBoQBkdn[this.BoQBkdn.Length];
                int i = 0;

                foreach (tgBoQBkdn item in this.BoQBkdn)
                {
                    if (item != null)
                        returnValue.BoQBkdn[i++] = item.GetReducedXML(loadStatistics);
                }
            }

            // The catalogue arrays are new, but their elements are the same object references as
            // in this header, so a change to an element shows in both.
            if (this.CtlgAssign != null)
            {
                returnValue.CtlgAssign = new tgCtlgAssign[this.CtlgAssign.Length];
                int i = 0;

                foreach (tgCtlgAssign item in this.CtlgAssign)
                {
                    if (item != null)
                        returnValue.CtlgAssign[i++] = item;
                }
            }

            if (this.Ctlg != null)
            {
                returnValue.Ctlg = new tgCtlg[this.Ctlg.Length];
                int i = 0;

                foreach (tgCtlg item in this.Ctlg)
                {
                    if (item != null)
                        returnValue.Ctlg[i++] = item;
                }
            }

            returnValue.CONo = this.CONo;

            // The status is copied through the string property: its getter converts the enum with
            // EnumConverter.AsXmlString and its setter parses that string with Enum.TryParse. The
            // flag is then set to true whatever that parse returned.
            if (this.COStatusSpecified)
            {
                returnValue.COStatus = this.COStatus;
                returnValue.COStatusSpecified = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Moves Totals into totalsBackup and leaves Totals null until ReSaveTotals puts it back.
        /// Calling it again while Totals is null keeps the earlier backup; setting Totals in
        /// between and calling again replaces the backup.
        /// </summary>
        public void SaveTotals()
        {
            if (this.Totals != null)
            {
                totalsBackup = this.Totals;
                this.Totals = null;
            }
        }

        /// <summary>
        /// Restores the saved totals once and clears the backup; with no backup it leaves Totals
        /// untouched.
        /// </summary>
        public void ReSaveTotals()
        {
            if (totalsBackup != null)
            {
                this.Totals = totalsBackup;
                totalsBackup = null;
            }
        }

        /// <summary>
        /// Starts with every optional element unspecified and every reference null, so a fresh
        /// instance writes only what is set later. Non-null defaults such as Approved, MinValue,
        /// AllTxt and Item0 carry no meaning until the matching Specified flag is set.
        /// </summary>
        public tgBoQInfo()
        {
            this.nameField = null;
            this.lblBoQField = null;
            this.cPVCodeField = null;
            this.cONoField = null;
            this.cOStatusField = tgCOStatus.Approved;
            this.cOStatusFieldSpecified = false;
            this.dateField = DateTime.MinValue;
            this.dateFieldSpecified = false;
            this.outlComplField = tgBoQInfoOutlCompl.AllTxt;
            this.outlComplFieldSpecified = false;
            this.boQBkdnField = null;
            this.noUPCompsField = tgBoQInfoNoUPComps.Item0;
            this.noUPCompsFieldSpecified = false;
            this.lblUPComp1Field = null;
            this.lblUPComp2Field = null;
            this.lblUPComp3Field = null;
            this.lblUPComp4Field = null;
            this.lblUPComp5Field = null;
            this.lblUPComp6Field = null;
            this.lblTimeField = null;
            this.ctlgAssignField = null;
            this.totalsField = null;
            this.ctlgField = null;
            this._ownGaeb90StyleOz = null;
            this._cmpGaeb90StyleOz = null;
        }

        /// <summary>
        /// Fills the header from a GAEB 90 import: label from buildInfo.LvName, outline
        /// completeness AllTxt, a breakdown from buildInfo's levels, lot flag, index flag and OZ
        /// mask, a unit-price component count, and totals and discount from the end node of
        /// importData.
        /// </summary>
        public tgBoQInfo(GAEBBuildInfo buildInfo, GAEB90RootNode importData, LoadStatistics loadStatistics) : this()
        {
            GAEB90Node endeLV = null;
            this.nameField = null;
            this.lblBoQField = buildInfo.LvName;

            this.outlComplField = tgBoQInfoOutlCompl.AllTxt;
            this.outlComplFieldSpecified = true;

            // The breakdown gets one slot per level plus one for a lot level. Example: Levels 3
            // with Lots gives four slots: Lot of length 2, two BoQLevel entries with PartLength(0)
            // and PartLength(1), and an Item with PartLength(2). With Index also set, the last
            // slot becomes Index and slot 2 turns from BoQLevel into Item.
            int numLevels = buildInfo.Levels;
            int numLevelsAndLot = numLevels + (buildInfo.Lots ? 1 : 0);

            this.boQBkdnField = new tgBoQBkdn[numLevelsAndLot];

            // The lot level is created only when another slot follows it; with Lots set and Levels
            // 0 the array has one slot, nothing fills it, and it stays null.
            if ((numLevelsAndLot > 1) && (buildInfo.Lots))
            {
                this.boQBkdnField[0] = new tgBoQBkdn();
                this.boQBkdnField[0].Length = "2";
                this.boQBkdnField[0].Type = tgBoQBkdnType.Lot;
            }

            int iFirstLevel = (buildInfo.Lots) ? 1 : 0;

            // The loop covers every slot between the lot slot and the last one; i - iFirstLevel
            // maps a slot back to its OZ mask part, since mask parts are numbered without the lot.
            for (int i = iFirstLevel; i < numLevelsAndLot - 1; ++i)
            {
                this.boQBkdnField[i] = new tgBoQBkdn();
                this.boQBkdnField[i].Length = buildInfo.OzMask.PartLength(i - iFirstLevel).ToString();
                this.boQBkdnField[i].Type = tgBoQBkdnType.BoQLevel;
            }

            if (numLevels >= 1)
            {
                this.boQBkdnField[numLevelsAndLot - 1] = new tgBoQBkdn();

                this.boQBkdnField[numLevelsAndLot - 1].Length = buildInfo.OzMask.PartLength(numLevels - 1).ToString();

                // An index level needs another level to become the item, so with a single level
                // the only slot stays Item even when buildInfo.Index is set.
                if ((buildInfo.Index) && (numLevels > 1))
                {
                    this.boQBkdnField[numLevelsAndLot - 1].Type = tgBoQBkdnType.Index;
                    this.boQBkdnField[numLevelsAndLot - 2].Type = tgBoQBkdnType.Item;
                }
                else
                    this.boQBkdnField[numLevelsAndLot - 1].Type = tgBoQBkdnType.Item;
            }

            // The count is marked specified even without a split, so Item0 is written explicitly.
            this.noUPCompsField = tgBoQInfoNoUPComps.Item0;
            this.noUPCompsFieldSpecified = true;

            if (buildInfo.PriceSplit.PriceIsSplit)
            {
                // Only part counts 2, 3 and 4 are mapped; any other count, 5 and 6 included, falls
                // back to Item0 with no labels. Labels are taken from PriceSplit.Names by
                // position.
                switch (buildInfo.PriceSplit.PricePartCount)
                {
                    case 2: this.noUPCompsField = tgBoQInfoNoUPComps.Item2;
                        this.noUPCompsFieldSpecified = true;
                        this.lblUPComp1Field = buildInfo.PriceSplit.Names[0];
                        this.lblUPComp2Field = buildInfo.PriceSplit.Names[1];
                        this.lblUPComp3Field = null;
                        this.lblUPComp4Field = null;
                        this.lblUPComp5Field = null;
                        this.lblUPComp6Field = null;
                        break;
                    case 3:
                        this.noUPCompsField = tgBoQInfoNoUPComps.Item3;
                        this.noUPCompsFieldSpecified = true;
                        this.lblUPComp1Field = buildInfo.PriceSplit.Names[0];
                        this.lblUPComp2Field = buildInfo.PriceSplit.Names[1];
                        this.lblUPComp3Field = buildInfo.PriceSplit.Names[2];
                        this.lblUPComp4Field = null;
                        this.lblUPComp5Field = null;
                        this.lblUPComp6Field = null;
                        break;
                    case 4:
                        this.noUPCompsField = tgBoQInfoNoUPComps.Item4;
                        this.noUPCompsFieldSpecified = true;
                        this.lblUPComp1Field = buildInfo.PriceSplit.Names[0];
                        this.lblUPComp2Field = buildInfo.PriceSplit.Names[1];
                        this.lblUPComp3Field = buildInfo.PriceSplit.Names[2];
                        this.lblUPComp4Field = buildInfo.PriceSplit.Names[3];
                        this.lblUPComp5Field = null;
                        this.lblUPComp6Field = null;
                        break;
                    default:
                        this.noUPCompsField = tgBoQInfoNoUPComps.Item0;
                        this.noUPCompsFieldSpecified = true;
                        this.lblUPComp1Field = null;
                        this.lblUPComp2Field = null;
                        this.lblUPComp3Field = null;
                        this.lblUPComp4Field = null;
                        this.lblUPComp5Field = null;
                        this.lblUPComp6Field = null;
                        break;
                }
            }
            else
            {
                this.noUPCompsField = tgBoQInfoNoUPComps.Item0;
                this.noUPCompsFieldSpecified = true;
                this.lblUPComp1Field = null;
                this.lblUPComp2Field = null;
                this.lblUPComp3Field = null;
                this.lblUPComp4Field = null;
                this.lblUPComp5Field = null;
                this.lblUPComp6Field = null;
            }

            // Only EndeLV children matter; the other listed node types are accepted without
            // action. Each EndeLV child overwrites endeLV with its child whose LineType is "99",
            // so the last EndeLV decides, and Find yields null when it has no such child.
            foreach (GAEB90Node item in importData.Children)
            {
                switch (item.Type)
                {
                    case TNode.EndeLV:
                        endeLV = item.Children.Find((GAEB90Node p) => { return p.LineType == "99"; });
                        break;
                    case TNode.Ausfuehrungsbeschreibung:
                        break;
                    case TNode.BeginnLV:
                        break;
                    case TNode.Hinweistext:
                        break;
                    case TNode.LeitUndUnterbeschreibung:
                        break;
                    case TNode.LeitUndUnterbeschreibungAusfuehr:
                        break;
                    case TNode.LeitUndUnterbeschreibungWiederh:
                        break;
                    case TNode.Lohnaenderung:
                        break;
                    case TNode.Los:
                        break;
                    case TNode.Losgruppe:
                        break;
                    case TNode.LVGruppe:
                        break;
                    case TNode.Normalbeschreibung:
                        break;
                    case TNode.VertraglRegel:
                        break;
                    case TNode.VertraglRegelPage:
                        break;
                    case TNode.VertraglRegelNachspann:
                        break;
                    case TNode.VertraglRegelNachspannPage:
                        break;
                    case TNode.Zeile:
                        break;
                }
            }

            // Each end amount is used only when it contains a character other than '-', '0' and
            // space, so a field such as "000000" or "- 0" counts as absent and leaves Totals
            // untouched. Totals is created by the first amount that is present.
            if (endeLV != null)
            {
                string endtext;

                endtext = endeLV.Sum();

                if ((endtext != null) && (endtext.Trim(new char[] { '-', '0', ' ' }).Length > 0))
                {
                    if (this.Totals == null)
                    {
                        this.Totals = new tgTotals();
                    }

                    try
                    {
                        // The raw field is formatted by FixedPointMask(2) before decimal.Parse; if
                        // either step throws, Total is set to null and the error is not logged.
                        this.Totals.Total = decimal.Parse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(endtext));
                    }
                    catch (Exception)
                    {
                        this.Totals.Total = null;
                    }
                }

                endtext = endeLV.GrosSum();

                if ((endtext != null) && (endtext.Trim(new char[] { '-', '0', ' ' }).Length > 0))
                {
                    if (this.Totals == null)
                    {
                        this.Totals = new tgTotals();
                    }

                    try
                    {
                        // Gross and VAT follow the same pattern but signal failure through their
                        // Specified flags instead of clearing the value.
                        this.Totals.TotalGross = decimal.Parse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(endtext));
                        this.Totals.TotalGrossSpecified = true;
                    }
                    catch (Exception)
                    {
                        this.Totals.TotalGrossSpecified = false;
                    }
                }

                endtext = endeLV.Ust();

                if ((endtext != null) && (endtext.Trim(new char[] { '-', '0', ' ' }).Length > 0))
                {
                    if (this.Totals == null)
                    {
                        this.Totals = new tgTotals();
                    }

                    try
                    {
                        this.Totals.VAT = decimal.Parse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(endtext));
                        this.Totals.VATSpecified = true;
                    }
                    catch (Exception)
                    {
                        this.Totals.VATSpecified = false;
                    }
                }

                // An absolute discount wins: the relative one is read only when no absolute amount
                // is present. Setting either discount zeroes the other and marks it unspecified,
                // so at most one is written.
                if ((endeLV.DiscAbs() != null) && (endeLV.DiscAbs().Trim(new char[] { '-', '0', ' ' }).Length > 0))
                {
                    if (this.Totals == null)
                    {
                        this.Totals = new tgTotals();
                    }

                    try
                    {
                        this.Totals.DiscountAmt = decimal.Parse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(endeLV.DiscAbs()));
                        this.Totals.DiscountAmtSpecified = true;
                        this.Totals.DiscountPcnt = 0;
                        this.Totals.DiscountPcntSpecified = false;
                    }
                    catch (Exception ex)
                    {
                        this.Totals.DiscountAmtSpecified = false;
                        WinGAEB.WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgBoQCtgy::tgBoQCtgy()", ex);
                    }
                }
                else if ((endeLV.DiscRel() != null) && (endeLV.DiscRel().Trim().Length > 0) && (endeLV.DiscRel() != "1000000"))
                {
                    if (this.Totals == null)
                    {
                        this.Totals = new tgTotals();
                    }

                    try
                    {
                        string xStr;
                        decimal xVal;
                        // The relative value is read with six decimal places as a factor, and
                        // DiscountPcnt = (1 - factor) * 100, so a parsed factor of 0.95 gives 5
                        // and 1.10 gives -10. A raw value of exactly "1000000" is excluded by the
                        // check above and leaves the discount unset.
                        xStr = new WinGAEB.Import.FixedPointMask(6).PrettyPrint(endeLV.DiscRel());
                        xVal = decimal.Parse(xStr);
                        this.Totals.DiscountPcnt = (1 - xVal) * 100;
                        this.Totals.DiscountPcntSpecified = true;
                        this.Totals.DiscountAmt = 0;
                        this.Totals.DiscountAmtSpecified = false;
                    }
                    catch (Exception ex)
                    {
                        this.Totals.DiscountPcntSpecified = false;
                        WinGAEB.WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgBoQCtgy::tgBoQCtgy()", ex);
                    }
                }
            }
        }

        #region Properties

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string LblBoQ
        {
            get
            {
                return this.lblBoQField;
            }
            set
            {
                this.lblBoQField = value;
            }
        }

        /// <remarks/>
        [XmlElement("CPVCode")]
        public tgCPVCode[] CPVCode
        {
            get
            {
                return this.cPVCodeField;
            }
            set
            {
                this.cPVCodeField = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "nonNegativeInteger")]
        public string CONo
        {
            get
            {
                return this.cONoField;
            }
            set
            {
                this.cONoField = value;
            }
        }

        /// <remarks/>
        public string COStatus
        {
            // Serialized as a string: the getter returns EnumConverter.AsXmlString of the stored
            // enum. The setter accepts only text Enum.TryParse understands; otherwise the stored
            // status is kept and COStatusSpecified becomes false, so the element is dropped on the
            // next write.
            get
            {
                return WinGAEB.EnumConverter.AsXmlString(this.cOStatusField);
            }
            set
            {
                tgCOStatus myVal = tgCOStatus.Recog;

                if (Enum.TryParse(value, out myVal))
                {
                    cOStatusField = myVal;
                    this.COStatusSpecified = true;
                }
                else
                    this.COStatusSpecified = false;
            }
        }

        /// <summary>
        /// XmlIgnore: typed access to the same backing field as COStatus, without touching
        /// COStatusSpecified.
        /// </summary>
        [XmlIgnore]
        public tgCOStatus COStatusEnum
        {
            get
            {
                return this.cOStatusField;
            }
            set
            {
                this.cOStatusField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool COStatusSpecified
        {
            get
            {
                return this.cOStatusFieldSpecified;
            }
            set
            {
                this.cOStatusFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string Date
        {
            // Always formatted as yyyy-MM-dd with en-US culture, even when unset. The setter
            // parses with the current culture and on failure resets the field to MinValue and
            // clears DateSpecified, which decides whether the element is written.
            get
            {
                var culture = new System.Globalization.CultureInfo("en-US");
                var dateAndTime = this.dateField;
                return dateAndTime.ToString("yyyy-MM-dd", culture);
            }
            set
            {
                DateTime dt;

                if (DateTime.TryParse(value, out dt))
                {
                    this.dateField = dt;
                    this.dateFieldSpecified = true;
                }
                else
                {
                    this.dateField = DateTime.MinValue;
                    this.dateFieldSpecified = false;
                }
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool DateSpecified
        {
            get
            {
                return this.dateFieldSpecified;
            }
            set
            {
                this.dateFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgBoQInfoOutlCompl OutlCompl
        {
            get
            {
                return this.outlComplField;
            }
            set
            {
                this.outlComplField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool OutlComplSpecified
        {
            get
            {
                return this.outlComplFieldSpecified;
            }
            set
            {
                this.outlComplFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlElement("BoQBkdn")]
        public tgBoQBkdn[] BoQBkdn
        {
            // One entry per level in array order; the methods above treat index 0 as the possible
            // lot level and the last entry as the possible index level.
            get
            {
                return this.boQBkdnField;
            }
            set
            {
                this.boQBkdnField = value;
            }
        }

        /// <remarks/>
        public tgBoQInfoNoUPComps NoUPComps
        {
            // NoUPCompsSpecified decides whether this is written, and every reader in this class
            // checks that flag before using the value.
            get
            {
                return this.noUPCompsField;
            }
            set
            {
                this.noUPCompsField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool NoUPCompsSpecified
        {
            get
            {
                return this.noUPCompsFieldSpecified;
            }
            set
            {
                this.noUPCompsFieldSpecified = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string LblUPComp1
        {
            get
            {
                return this.lblUPComp1Field;
            }

            set
            {
                this.lblUPComp1Field = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string LblUPComp2
        {
            get
            {
                return this.lblUPComp2Field;
            }
            set
            {
                this.lblUPComp2Field = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string LblUPComp3
        {
            get
            {
                return this.lblUPComp3Field;
            }
            set
            {
                this.lblUPComp3Field = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string LblUPComp4
        {
            get
            {
                return this.lblUPComp4Field;
            }
            set
            {
                this.lblUPComp4Field = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string LblUPComp5
        {
            get
            {
                return this.lblUPComp5Field;
            }
            set
            {
                this.lblUPComp5Field = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string LblUPComp6
        {
            get
            {
                return this.lblUPComp6Field;
            }
            set
            {
                this.lblUPComp6Field = value;
            }
        }

        /// <remarks/>
        [XmlElement(DataType = "normalizedString")]
        public string LblTime
        {
            get
            {
                return this.lblTimeField;
            }
            set
            {
                this.lblTimeField = value;
            }
        }

        /// <remarks/>
        [XmlElement("CtlgAssign")]
        public tgCtlgAssign[] CtlgAssign
        {
            get
            {
                return this.ctlgAssignField;
            }
            set
            {
                this.ctlgAssignField = value;
            }
        }

        /// <remarks/>
        public tgTotals Totals
        {
            // Null while SaveTotals is in effect; MarkupElements replaces a null value with an
            // empty tgTotals.
            get
            {
                return this.totalsField;
            }

            set
            {
                this.totalsField = value;
            }
        }

        /// <summary>
        /// XmlIgnore: separate copy of the totals taken by MarkupElements or Merge, never written
        /// to the XML.
        /// </summary>
        [XmlIgnore]
        public tgTotals TotalsFromLoaded8x
        {
            get
            {
                return this.totalsFromLoaded84Field;
            }

            set
            {
                this.totalsFromLoaded84Field = value;
            }
        }

        /// <remarks/>
        [XmlElement("Ctlg")]
        public tgCtlg[] Ctlg
        {
            get
            {
                return this.ctlgField;
            }
            set
            {
                this.ctlgField = value;
            }
        }

        #endregion

        #region private member variables

        private string nameField;

        private string lblBoQField;

        private tgCPVCode[] cPVCodeField;

        private string cONoField;

        private tgCOStatus cOStatusField;

        /// <summary>
        /// Each Specified flag pairs with the value field before it and is exposed through an
        /// XxxSpecified property that gates serialization.
        /// </summary>
        private bool cOStatusFieldSpecified;

        private System.DateTime dateField;

        private bool dateFieldSpecified;

        private tgBoQInfoOutlCompl outlComplField;

        private bool outlComplFieldSpecified;

        private tgBoQBkdn[] boQBkdnField;

        private tgBoQInfoNoUPComps noUPCompsField;

        private bool noUPCompsFieldSpecified;

        private string lblUPComp1Field;

        private string lblUPComp2Field;

        private string lblUPComp3Field;

        private string lblUPComp4Field;

        private string lblUPComp5Field;

        private string lblUPComp6Field;

        private string lblTimeField;

        private tgCtlgAssign[] ctlgAssignField;

        private tgTotals totalsField;
        /// <summary>
        /// Holds Totals between SaveTotals and ReSaveTotals; null otherwise.
        /// </summary>
        private tgTotals totalsBackup;
        /// <summary>
        /// Backing field of TotalsFromLoaded8x, set by MarkupElements and Merge.
        /// </summary>
        private tgTotals totalsFromLoaded84Field;

        private tgCtlg[] ctlgField;

        /// <summary>
        /// OZ masks cached by SameStructure for OwnGaeb90StyleOz and CmpGaeb90StyleOz.
        /// </summary>
        private string _ownGaeb90StyleOz;
        private string _cmpGaeb90StyleOz;
        #endregion

    }
}
