/*
 * Holds one bill of quantities from a GAEB XML document: an info block with totals and breakdown,
 * a body of items, and optional lot groups, and passes most operations on to those parts. Imports
 * build it from GAEB 90 data or from line data. Merges copy prices, quantities or orders into the
 * body from a second bill or from an X31 quantity document, and Separate, GetReducedXML and
 * GetX86Bill build new bills from selected parts. Tree display caches one node in a private field,
 * which TotalsMarkupElements replaces. Exports write Excel lines or GAEB 90 nodes, ending with an
 * end-of-list node whose fixed-width sums are computed here, and problems are reported into the
 * passed load statistics instead of being thrown.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;
using WinGAEB;
using WinGAEB.Tools;
using WinGAEB.Import;
using WinGAEB.LoadStatistics;
using WinGAEB.ImExport;
using WinGAEB.Baum;

namespace GaebXmlData
{
    /// <summary>
    /// XmlSerializer maps the public properties to child elements and ID to an attribute; hiding
    /// the type from IntelliSense does not change serialization.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
	[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class tgBoQ {
		
		/// <summary>
		/// Backing field of BoQInfo; it stays null until import or deserialization sets it, or
		/// until one of the methods below creates an empty tgBoQInfo on demand.
		/// </summary>
		private tgBoQInfo boQInfoField;
		/// <summary>
		/// Backing field of BoQBody; most methods either do nothing or report a fatal load error
		/// when it is null.
		/// </summary>
		private tgBoQBody boQBodyField;
		/// <summary>
		/// Lot groups, null when there are none; Merge pairs them with another bill's lot groups by
		/// array position.
		/// </summary>
		private tgLotGrp[] lotGrpField;
		private string idField;

        /// <summary>
        /// Tree node shown for this bill; it is private, so XmlSerializer ignores it. It is created
        /// lazily with the parent's VatRateCenter and reused by UpdateTree.
        /// </summary>
        private WinGAEB.DataClass _treeItem = null;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; every part starts null and is filled
        /// by deserialization or by the other constructors.
        /// </summary>
        public tgBoQ()
        {
            this.boQInfoField = null;
            this.boQBodyField = null;
            this.lotGrpField = null;
            this.idField = null;
        }

        /// <summary>
        /// Builds the info block and the body from a GAEB 90 import tree, and takes the ID from
        /// tgGAEB.BuildAwardUniqueID instead of from the source.
        /// </summary>
        public tgBoQ(GAEBBuildInfo buildInfo, GAEB90RootNode importData, LoadStatistics loadStatistics)
            : this()
        {
            this.boQInfoField = new tgBoQInfo(buildInfo, importData, loadStatistics);
            this.boQBodyField = new tgBoQBody(buildInfo, importData, loadStatistics);
            this.idField = tgGAEB.BuildAwardUniqueID("");
        }

        /// <summary>
        /// Builds only the body from imported line data; BoQInfo stays null until a method that
        /// needs it creates an empty one.
        /// </summary>
        public tgBoQ(List<DataPos> importData, HeaderData importHeader, LoadStatistics loadStatistics)
            : this()
        {
            this.boQBodyField = new tgBoQBody(importData, importHeader, loadStatistics, true);
            this.idField = tgGAEB.BuildAwardUniqueID("");
        }

        public tgBoQInfo BoQInfo
        {
            get { return this.boQInfoField; }
            set { this.boQInfoField = value; }
        }

        public tgBoQBody BoQBody
        {
            get { return this.boQBodyField; }
            set { this.boQBodyField = value; }
        }

        /// <summary>
        /// No wrapper element is written: each array entry becomes its own LotGrp element, and a
        /// null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LotGrp")]
        public tgLotGrp[] LotGrp
        {
            get { return this.lotGrpField; }
            set { this.lotGrpField = value; }
        }

        /// <summary>
        /// Written as an XML attribute of schema type ID.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
        public string ID
        {
            get { return this.idField; }
            set { this.idField = value; }
        }

        /// <summary>
        /// Adds only the info block to the given tree node, but still creates the cached node so
        /// that a later UpdateTree finds it.
        /// </summary>
        public void UpdateTreeAbout(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo)
        {
            if (this._treeItem == null)
                this._treeItem = new WinGAEB.DataClass(parentInfo.VatRateCenter);

            if (this.BoQInfo != null)
                this.BoQInfo.UpdateTree(treeNode, parentInfo);
        }

        /// <summary>
        /// Adds one top-level node for the whole list below treeNode, hangs the body and each lot
        /// group under it, and then builds that node's footer from the totals.
        /// </summary>
        public void UpdateTree(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo, tgAward award)
        {
            DataClass thisNode = null;



            if (this._treeItem == null)
                this._treeItem = new WinGAEB.DataClass(parentInfo.VatRateCenter);

            // Datenblock
            thisNode = this._treeItem;
            // The cached node is reused, so its name, type and GenericOz level are overwritten on
            // every call before it is added to treeNode.
            thisNode.Name = "Leistungsverzeichnis";
            thisNode.ElementType = WinGAEB.DataElementType.TopStructure;
            thisNode.GenericOz = new GenericOz();
            thisNode.GenericOz.Level0 = 1;
            treeNode.AddChild(thisNode);


            if (this.BoQBody != null)
            {
                // The body and each lot group each get a fresh InfoClass built from parentInfo,
                // rather than sharing one.
                InfoClass subInfo = new InfoClass(parentInfo, false);
                this.BoQBody.UpdateTree(thisNode, subInfo, true, true);
            }

            if (this.LotGrp != null)
            {
                foreach (tgLotGrp lotGrp in this.LotGrp)
                {
                    InfoClass subInfo = new InfoClass(parentInfo, false);
                    lotGrp.UpdateTree(thisNode, subInfo);
                }
            }

            // generate footer
            {
                InfoClass subInfo = new InfoClass(parentInfo, false);
                // Label for the totals of the whole list in the footer.
                subInfo.OzPart = "Gesamtes LV";
                {
                    // The footer is rebuilt on every call; any earlier footer content is replaced
                    // by a new root element.
                    thisNode.FooterMarkup = new MarkupElement(ElementType.Root);
                    // An empty tgBoQInfo is created so that footer totals can be produced even
                    // without an info block; it stays attached to this bill afterwards.
                    if (this.BoQInfo == null)
                        this.BoQInfo = new tgBoQInfo();
                    thisNode.FooterMarkup.Children.AddRange(BoQInfo.MarkupElements(thisNode, subInfo, award, false));
                }
            }

        }


        /// <summary>
        /// Returns the totals markup for the whole list followed by a pbr element. Each call
        /// replaces the cached tree node with a new one, so a later UpdateTree works on that new
        /// node.
        /// </summary>
        public List<MarkupElement> TotalsMarkupElements(WinGAEB.InfoClass parentInfo, tgAward award)
        {
            this._treeItem = new WinGAEB.DataClass(parentInfo.VatRateCenter);

            // Same on-demand creation of an empty info block as in UpdateTree; the last argument
            // is true here, while the footer passes false.
            if (this.BoQInfo == null)
                this.BoQInfo = new tgBoQInfo();

            List<MarkupElement> Doku = BoQInfo.MarkupElements(this._treeItem, parentInfo, award, true);
			
            MarkupElement e_Line_Break = new MarkupElement(ElementType.pbr);
            Doku.Add(e_Line_Break);

			return Doku;
        }

        /// <summary>
        /// Only the body contributes trailer nodes; lot groups are not visited.
        /// </summary>
        public void UpdateTreeTrailer(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo)
        {
            if (this.BoQBody != null)
                this.BoQBody.UpdateTreeTrailer(treeNode, parentInfo);
        }

        /// <summary>
        /// Returns false when there is no body.
        /// </summary>
        public bool HasTrailer()
        {
            bool back = false;

            if (this.BoQBody != null)
                back = this.BoQBody.HasTrailer();

            return back;
        }

        /// <summary>
        /// copies all prices of x84 into this.
        /// Does not merge Zuschlagskalkulation or LV Auflistung, only regular Prices.
        /// </summary>
        public void Merge(tgBoQ x84, LoadStatistics loadStatistics)
        {
            // BoQInfo
            if (x84.BoQInfo != null)
            {
                // x84's info block is merged into this one, after first creating an empty info
                // block if this bill has none.
                if (this.BoQInfo == null)
                    this.BoQInfo = new tgBoQInfo();
                 
                 this.BoQInfo.Merge(x84.BoQInfo, loadStatistics);

                // Once price info has been merged, the data exchange phase recorded for the quote
                // becomes "84".
                loadStatistics.GaebData.FileInformationQuote.DataExchangePhase = "84";
            }

            // Prices can only be merged into an existing body. A missing body on either side is a
            // fatal load error, but lot groups are still merged below.
            if (x84.boQBodyField != null)
            {
                if (this.boQBodyField != null)
                    this.boQBodyField.Merge(x84.boQBodyField, loadStatistics);
                else
                {
                    // E1138 marks a missing body in this bill, and E1139 below marks a missing
                    // body in x84; both use the same text.
                    string warning = "Die Ausschreibung (reducedThis) enthält kein Leistungsverzeichnis![nl]Es können keine Preise importiert werden.";
                    loadStatistics.AddFatalError("Ladefehler");
                    loadStatistics.AddFatalError(warning);
                    tMessage message = new tMessage("E1138", "GAEB_DA_XML.Convert", "GaebXmlData.tgBo", "Merge()", "Error", "Ladefehler", warning);
                    loadStatistics.MessagesQuote.AddError(message);
                }
            }
            else
            {
                string warning = "Die Ausschreibung (reducedThis) enthält kein Leistungsverzeichnis![nl]Es können keine Preise importiert werden.";
                loadStatistics.AddFatalError("Ladefehler");
                loadStatistics.AddFatalError(warning);
                tMessage message = new tMessage("E1139", "GAEB_DA_XML.Convert", "GaebXmlData.tgBo", "Merge()", "Error", "Ladefehler", warning);
                loadStatistics.MessagesQuote.AddError(message);
            }

            // Lot groups are paired by position, and only when this bill has at least one and both
            // arrays have the same length; with differing counts no lot prices are merged and no
            // message is written.
            if (this.lotGrpField != null && this.lotGrpField.Length > 0 &&
                x84.lotGrpField != null && this.lotGrpField.Length == x84.lotGrpField.Length)
            {
                int i = 0;
                foreach (tgLotGrp thisLot in this.lotGrpField)
                {
                    // For example, three lots here and three in x84 are merged 0 with 0, 1 with 1
                    // and 2 with 2, without comparing lot numbers.
                    thisLot.Merge(x84.lotGrpField[i], loadStatistics);
                    i++;
                }
            }
        }

        public void MergeQuantities(tgBoQ x86, LoadStatistics loadStatistics)
        {
            // Only the bodies are merged; the info block and lot groups are left as they are.
            if (x86.BoQBody != null)
            {
                if (this.BoQBody != null)
                    this.BoQBody.MergeQuantities(x86.boQBodyField, loadStatistics);
                else
                {
                    // E1140 marks a missing body in this bill, and E1141 below marks a missing
                    // body in x86.
                    string warning = "Der Auftrag (x86) enthält kein Leistungsverzeichnis![nl]Es können keine Preise importiert werden.";
                    loadStatistics.AddFatalError("Ladefehler");
                    loadStatistics.AddFatalError(warning);
                    tMessage message = new tMessage("E1140", "GAEB_DA_XML.Convert", "GaebXmlData.tgBo", "MergeQuantities()", "Error", "Ladefehler", warning);
                    loadStatistics.MessagesQuote.AddError(message);
                }
            }
            else
            {
                string warning = "Die Abrechnung (x86) enthält kein Leistungsverzeichnis![nl]Es können keine Preise importiert werden.";
                loadStatistics.AddFatalError("Ladefehler");
                loadStatistics.AddFatalError(warning);
                tMessage message = new tMessage("E1141", "GAEB_DA_XML.Convert", "GaebXmlData.tgBo", "MergeQuantities()", "Error", "Ladefehler", warning);
                loadStatistics.MessagesQuote.AddError(message);
            }

        }

        public void MergeOrders(tgBoQ x86, LoadStatistics loadStatistics)
        {
            // Same pattern as MergeQuantities: only the bodies are merged, and it reuses the error
            // codes E1140 and E1141.
            if (x86.BoQBody != null)
            {
                if (this.BoQBody != null)
                    this.BoQBody.MergeOrders(x86.BoQBody, loadStatistics);
                else
                {
                    string warning = "Der Änderungsauftrag (x86) enthält kein Leistungsverzeichnis![nl]Es können keine Informationen importiert werden.";
                    loadStatistics.AddFatalError("Ladefehler");
                    loadStatistics.AddFatalError(warning);
                    tMessage message = new tMessage("E1140", "GAEB_DA_XML.Convert", "GaebXmlData.tgBo", "MergeOrders()", "Error", "Ladefehler", warning);
                    loadStatistics.MessagesQuote.AddError(message);
                }
            }
            else
            {
                string warning = "Der Originalauftrag (x86) enthält kein Leistungsverzeichnis![nl]Es können keine Preise importiert werden.";
                loadStatistics.AddFatalError("Ladefehler");
                loadStatistics.AddFatalError(warning);
                tMessage message = new tMessage("E1141", "GAEB_DA_XML.Convert", "GaebXmlData.tgBo", "MergeOrders()", "Error", "Ladefehler", warning);
                loadStatistics.MessagesQuote.AddError(message);
            }

        }

        /// <summary>
        /// Returns a new bill whose info block and body come from their own Separate calls. With
        /// reduced true the lot groups are left out; the ID is carried over unchanged.
        /// </summary>
        public tgBoQ Separate(bool reduced, LoadStatistics loadStatistics)
        {
            tgBoQ toBack = new tgBoQ();
            if (this.boQInfoField != null)
                toBack.boQInfoField = this.boQInfoField.Separate(reduced, loadStatistics);
            if (this.boQBodyField != null)
                toBack.boQBodyField = this.boQBodyField.Separate(reduced, loadStatistics);
            if (this.lotGrpField != null && !reduced)
            {
                // The new array keeps the source's length and order, with each lot group copied
                // through its Separate.
                toBack.lotGrpField = new tgLotGrp[this.lotGrpField.Length];
                int i = 0;
                foreach (tgLotGrp thisLotGrp in this.lotGrpField)
                {
                    toBack.lotGrpField[i++] = thisLotGrp.Separate();
                }
            }
            if (this.idField != null)
                toBack.idField = this.idField;

            return toBack;
        }

        /// <summary>
        /// Reduce XML data and loses all main data (Header, LV Info and Cprices)
        /// and prepares XML for each import type.
        /// </summary>
        public tgBoQ GetReducedXML(LoadStatistics loadStatistics, InfoClass parentInfo)
        {
            // Lot groups are not carried into the reduced bill in any case.
            tgBoQ toBack = new tgBoQ();
            if (this.boQInfoField != null)
                toBack.boQInfoField = this.boQInfoField.GetReducedXML(loadStatistics);

            if (this.boQBodyField != null)
                toBack.boQBodyField = this.boQBodyField.GetReducedXML(loadStatistics, parentInfo);

            // parentInfo must not be null. With ConserveIDs the source ID is kept; otherwise a
            // newly built ID replaces it.
            if (parentInfo.ConserveIDs == true)
            {
                toBack.ID = this.ID;
            }
            else
            {
                toBack.ID = tgGAEB.BuildAwardUniqueID("");
            }

            return toBack;
        }

        public tgBoQ GetX86Bill()
        {
            // Like Separate(false, ...) for the info block and lot groups, but the body goes
            // through its own GetX86Bill.
            tgBoQ toBack = new tgBoQ();
            if (this.boQInfoField != null)
                toBack.boQInfoField = this.boQInfoField.Separate(false, null);

            if (this.boQBodyField != null)
                toBack.boQBodyField = this.boQBodyField.GetX86Bill();

            if (this.lotGrpField != null)
            {
                toBack.lotGrpField = new tgLotGrp[this.lotGrpField.Length];
                int i = 0;
                foreach (tgLotGrp thisLotGrp in this.lotGrpField)
                {
                    toBack.lotGrpField[i++] = thisLotGrp.Separate();
                }
            }

            if (this.idField != null)
                toBack.idField = this.idField;

            return toBack;
        }
        
        /// <summary>
        /// Adds one summary line for the whole list, marked with OZ "LV" and using the phase name
        /// as description, ahead of the body's lines.
        /// </summary>
        public void GetExcelExport(ExportOrder toExport, LoadStatistics loadStatistics, ExcelExportData export, string phaseName)
        {          
			// lv line
			ExcelExportLine e_LvInfoLine = new ExcelExportLine();
			e_LvInfoLine.OZ = "LV";	   //Kennzeichnung des Leistungsverzeichnis Eintrag
            e_LvInfoLine.Descr = phaseName;

            e_LvInfoLine.GroupNo = null;

            if ((this.BoQInfo != null) && (this.BoQInfo.Totals != null))
            {
                // The format "###0.00#" gives two or three decimals with no thousands separator,
                // using the current culture: 1234.5 gives "1234.50" and 12.3456 gives "12.346". A
                // null Total formats as an empty string.
                e_LvInfoLine.SumPrice = String.Format("{0:###0.00#}", this.BoQInfo.Totals.Total);
                e_LvInfoLine.SumPriceDiscounted = String.Format("{0:###0.00#}", this.BoQInfo.Totals.TotAfterDisc);
                // Discounts are written only when their Specified flags are set, in the same way
                // XmlSerializer treats the optional elements.
                if (this.BoQInfo.Totals.DiscountPcntSpecified)
                    e_LvInfoLine.DiscountRelative = String.Format("{0:###0.00#}", this.BoQInfo.Totals.DiscountPcnt);
                if (this.BoQInfo.Totals.DiscountAmtSpecified)
                    e_LvInfoLine.DiscountAbsolute = String.Format("{0:###0.00#}", this.BoQInfo.Totals.DiscountAmt);
            }

            // The LV line is added unconditionally, even when there are no totals.
            export.Add(e_LvInfoLine);

            #region BoQBody -------------------------------

            if (this.BoQBody != null)
                this.BoQBody.GetExcelExport(toExport, loadStatistics, export);
            else
            {
                // A missing body is reported to MessagesAward here, whereas the merges report to
                // MessagesQuote.
                string warning = "Die Ausschreibung hat keinen LV Hauptteil";
                loadStatistics.AddFatalError(warning);
                tMessage message = new tMessage("E1142", "GAEB_DA_XML.Convert", "GaebXmlData.tgBo", "GetExcelExport()", "Error", "Die Ausschreibung hat keinen LV Hauptteil", warning);
                loadStatistics.MessagesAward.AddError(message);
            }

            #endregion -------------------------------
        }

        public void GetExcelExportHeaderData(ExcelExportHeaderData export)
        {
            if (this.BoQInfo != null)
            {
                this.BoQInfo.GetExcelExportHeaderData(export);
            }
        }

        /// <summary>
        /// Erzeugt Inhalt für eine Node Datensatz
        /// </summary>
        public void GetD84Export(GAEB90ExportRootNode parent, LoadStatistics loadStatistics)
        {
            // Everything runs inside try. Any exception becomes fatal error E1144, and because
            // endeLv is added last, no end node is written in that case.
            try
            {
                // für normale LV Positionen
                if (this.BoQBody != null)
                    this.BoQBody.GetD84Export(parent, loadStatistics);
                else
                {
                    string warning = "Die Ausschreibung hat keinen LV Hauptteil";
                    loadStatistics.AddFatalError(warning);
                    tMessage message = new tMessage("E1143", "GAEB_DA_XML.Convert", "GaebXmlData.tgBo", "GetD84Export()", "Error", "Die Ausschreibung hat keinen LV Hauptteil", warning);
                    loadStatistics.MessagesQuote.AddError(message);
                }

                // Write Summary
                GAEB90ExportEndeLVNode endeLv = new GAEB90ExportEndeLVNode();

                // done records whether the current value fitted its field; when it did not, the
                // field is filled with spaces of the same width.
                bool done = false;
                long intValue = 0;

                // Summenpreis
                if ((this.BoQInfo != null) && (this.BoQInfo.Totals != null))
                {
                    // 9999999999.99 is the largest amount that fits 12 digits in cents, since
                    // times 100 it gives 999999999999. A null Total counts as 0 and is written as
                    // "000000000000".
                    if ((this.BoQInfo.Totals.Total ?? 0M) > 9999999999.99M)
                    {
                        loadStatistics.AddWarning("Gesamtpreis zu groß");
                        // Both the short title and the full text are added as warnings, and the
                        // full text is also logged as message W2134.
                        string warning = "Der Gesamtpreis des Leistungsverzeichnisses von " + this.BoQInfo.Totals.Total + " ist zu groß für das GAEB 90 Dateiformat.";
                        tMessage message = new tMessage("W2134", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQ", "GetD84Export", "Warning", "Gesamtpreis zu groß", warning);
                        loadStatistics.AddWarning(warning);
                        loadStatistics.MessagesQuote.AddWarning(message);
                    }
                    else
                    {
                        // Converts to whole cents; the cast drops fractions of a cent, so 1234.567
                        // becomes 123456.7, then 123456, which is written as "000000123456".
                        intValue = (long)((this.BoQInfo.Totals.Total ?? 0M) * 100);
                        done = true;
                    }
                }
                // Twelve spaces keep the column width when the value is missing or too large.
                endeLv.SumPrice = done ? String.Format("{0:D12}", intValue) : "            ";

                // Summenpreis brutto
                done = false;
                intValue = 0;
                // The gross total is written only when TotalGrossSpecified is set; it uses the
                // same limit and cent conversion, with warning code W2135.
                if ((this.boQInfoField != null) && (this.boQInfoField.Totals != null) && (this.boQInfoField.Totals.TotalGrossSpecified))
                {
                    if (this.boQInfoField.Totals.TotalGross > 9999999999.99M)
                    {
                        loadStatistics.AddWarning("Gesamtpreis zu groß");
                        string warning = "Der Gesamtpreis des Leistungsverzeichnisses von " + this.boQInfoField.Totals.TotalGross + " ist zu groß für das GAEB 90 Dateiformat.";
                        tMessage message = new tMessage("W2135", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQ", "GetD84Export", "Warning", "Gesamtpreis zu groß", warning);
                        loadStatistics.AddWarning(warning);
                        loadStatistics.MessagesQuote.AddWarning(message);
                    }
                    else
                    {
                        intValue = (long)(this.boQInfoField.Totals.TotalGross * 100);
                        done = true;
                    }
                }
                endeLv.SumPriceGross = done ? String.Format("{0:D12}", intValue) : "            ";

                // Rabatt prozent
                done = false;
                intValue = 0;
                if ((this.boQInfoField != null) && (this.boQInfoField.Totals != null) && (this.boQInfoField.Totals.DiscountPcntSpecified))
                {
                    // Percentages above 99.9999999 are rejected with W2136 and written as blanks.
                    if (this.boQInfoField.Totals.DiscountPcnt > 99.9999999M)
                    {
                        loadStatistics.AddWarning("Rabatt zu groß");
                        string warning = "Der Rabatt des Leistungsverzeichnisses von " + this.boQInfoField.Totals.DiscountPcnt + " ist zu groß für das GAEB 90 Dateiformat.";
                        tMessage message = new tMessage("W2136", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQ", "GetD84Export", "Warning", "Rabatt zu groß", warning);
                        loadStatistics.AddWarning(warning);
                        loadStatistics.MessagesQuote.AddWarning(message);
                    }
                    else
                    {
                        // The discount is stored as the remaining factor with six decimals: 3.5
                        // gives (100 − 3.5) / 100 = 0.965, then 965000, written as "0965000". A 0
                        // discount gives 1000000, which still fits the seven digits.
                        Decimal val = ((100.0M - this.boQInfoField.Totals.DiscountPcnt) / 100.0M);
                        intValue = (long)(val * 1000000);
                        done = true;
                    }
                }
                // Seven spaces when the percentage is missing or rejected.
                endeLv.DiscountPercent = done ? String.Format("{0:D7}", intValue) : "       ";

                // Rabatt
                done = false;
                intValue = 0;
                if ((this.boQInfoField != null) && (this.boQInfoField.Totals != null) && (this.boQInfoField.Totals.DiscountAmtSpecified))
                {
                    // The absolute discount is converted to cents like the sum price, with warning
                    // code W2137 above the 12-digit limit.
                    if (this.boQInfoField.Totals.DiscountAmt > 9999999999.99M)
                    {
                        loadStatistics.AddWarning("Rabatt zu groß");
                        string warning = "Der Rabatt des Leistungsverzeichnisses von " + this.boQInfoField.Totals.DiscountAmt + " ist zu groß für das GAEB 90 Dateiformat.";
                        tMessage message = new tMessage("W2137", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQ", "GetD84Export", "Warning", "Rabatt zu groß", warning);
                        loadStatistics.AddWarning(warning);
                        loadStatistics.MessagesQuote.AddWarning(message);
                    }
                    else
                    {
                        intValue = (long)(this.boQInfoField.Totals.DiscountAmt * 100);
                        done = true;
                    }
                }
                endeLv.DiscountAmount = done ? String.Format("{0:D12}", intValue) : "            ";

                // The end node is appended after the body's nodes, so it closes the list.
                parent.AddChild(endeLv);
            }
            catch (Exception ex)
            {
                // Exception details from StringHelper.Message are appended to the fatal error
                // text.
                string warning = "Fehler beim Speichern des Leistungsverzeichnisses." + StringHelper.Message(ex, 3);
                loadStatistics.AddFatalError(warning);
                tMessage message = new tMessage("E1144", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQ", "GetD84Export()", "Error", "Exception", warning);
                loadStatistics.MessagesQuote.AddError(message);
            }
        }

        /// <summary>
        /// A null or empty OZ returns null without searching; otherwise the body looks the item up
        /// by OZ and lot.
        /// </summary>
        public ILineImporter GetObjectByOZ(string oz, string los)
        {
            ILineImporter toBack = null;
            if (!String.IsNullOrEmpty(oz))
            {
                if (this.BoQBody != null)
                    toBack = this.BoQBody.GetObjectByOZ(oz, los);
            }
            return toBack;
        }

        /// <summary>
        /// Searches by the lot value alone; a null or empty lot, or a missing body, gives null.
        /// </summary>
        public ILineImporter GetObjectByOZ(string los)
        {
            ILineImporter toBack = null;

            if ((los != null) && (los.Length > 0) && (this.boQBodyField != null))
                toBack = this.boQBodyField.GetObjectByOZ(los);

            return toBack;
        }

        public ILineImporter GetObjectByBidderComplementID(DA90ImportLine line)
        {
            ILineImporter toBack = null;


            // A null or empty OzSubstituteID gives null; line itself must not be null.
            if (!String.IsNullOrEmpty(line.OzSubstituteID) && (this.boQBodyField != null))
                toBack = this.BoQBody.GetObjectByBidderComplementID(line);

            return toBack;
        }

        public ILineImporter GetObjectByPerfDescID(DA90ImportLine line)
        {
            ILineImporter toBack = null;

            // Same guard as the bidder complement lookup, but the search is by performance
            // description ID.
            if (!String.IsNullOrEmpty(line.OzSubstituteID) && (this.BoQBody != null))
           {
                toBack = this.BoQBody.GetObjectByPerfDescID(line);
            }
               

            return toBack;
        }

        /// <summary>
        /// builds an OZ-Code for Excel-Import on items currently marked by Marker=U
        /// </summary>
        /// <returns>the amount of unprocessed items</returns>
        public int BuildOZ(LoadStatistics loadStatistics, string ozPart, string normalizedOzPart)
        {
            // Returns 0 when there is no body.
            int toBack = 0;

            if (this.BoQBody != null)
                toBack = this.BoQBody.BuildOZ(loadStatistics, ozPart, normalizedOzPart);

            return toBack;
        }

        public tgGAEB.SameStructureReturn SameStructure(tgBoQ cmp)
        {
            // Stays unknown unless both bills have an info block; otherwise the info blocks'
            // comparison decides.
            tgGAEB.SameStructureReturn toBack = tgGAEB.SameStructureReturn.unknown;

            if (this != null && cmp != null)
            {

                if (this.BoQInfo != null && cmp.BoQInfo != null)
                {
                    toBack = this.BoQInfo.SameStructure(cmp.BoQInfo);
                }
            }

            return toBack;
        }

        public tgGAEB.SameStructureReturn SameStructure(GaebXmlX31Data.tgBoQQD cmp)
        {
            tgGAEB.SameStructureReturn toBack = tgGAEB.SameStructureReturn.unknown;

            if (this != null && cmp != null)
            {
                // Compares the breakdowns tolerantly and, as a side effect, stores GAEB 90 style
                // OZ masks of both breakdowns on this BoQInfo. Without both breakdowns the result
                // is unknown and the masks are left unchanged.
                if (this.BoQInfo != null &&
                    this.BoQInfo.BoQBkdn != null && cmp.BoQBkdn != null)
                {
                    toBack = tgBoQInfo.SameStructureTolerant(this.BoQInfo.BoQBkdn, cmp.BoQBkdn);
                    this.BoQInfo.OwnGaeb90StyleOz = tgBoQInfo.GAEB90StyleOzMask(this.BoQInfo.BoQBkdn);
                    this.BoQInfo.CmpGaeb90StyleOz = tgBoQInfo.GAEB90StyleOzMask(cmp.BoQBkdn);
                }

            }

            return toBack;
        }

        public void GetX31(GaebXmlX31Data.tgBoQQD sink, ref string warning)
        {
            // Fills the given X31 sink with this ID, a copy of the breakdown array and the
            // converted body.
            sink.ID = this.ID;

            // copy of Bkdn Structure
            sink.BoQBkdn = null;
            // The sink gets a new array holding the same breakdown elements, or null when there
            // are none.
            if (this.BoQInfo != null && this.BoQInfo.BoQBkdn != null && this.BoQInfo.BoQBkdn.Length > 0)
            {
                List<tgBoQBkdn> lister = new List<tgBoQBkdn>();
                foreach (tgBoQBkdn item in this.BoQInfo.BoQBkdn)
                {
                    lister.Add(item);
                }
                sink.BoQBkdn = lister.ToArray();
            }

            // Exceptions from the body conversion are logged to the file log and swallowed; the
            // sink keeps the ID and breakdown, and its BoQBody is not set.
            try
            {
                if (this.BoQBody != null)
                    sink.BoQBody = this.BoQBody.GetX31(ref warning, true);
                else
                    warning = null;
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgBoQ::GetX31()", ex);
            }
        }

        public void Merge(GaebXmlX31Data.tgBoQQD x31, InfoClass parentInfo)
        {
            // Only the bodies take part. Errors go through parentInfo.LoadStats with codes E1145
            // (no body here) and E1146 (no body in x31).
            if (x31.BoQBody != null)
            {
                if (this.BoQBody != null)
                    this.BoQBody.Merge(x31.BoQBody, parentInfo);
                else
                {
                    string warning = "Der Auftrag (x86) enthält kein Leistungsverzeichnis![nl]Es können keine Mengen importiert werden.";
                    parentInfo.LoadStats.AddFatalError("Ladefehler");
                    parentInfo.LoadStats.AddFatalError(warning);
                    tMessage message = new tMessage("E1145", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQ", "Merge()", "Error", "Ladefehler", warning);
                    parentInfo.LoadStats.MessagesQuote.AddError(message);
                }
            }
            else
            {
                string warning = "Das Aufmaß (x31) enthält kein Leistungsverzeichnis![nl]Es können keine Mengen importiert werden.";
                parentInfo.LoadStats.AddFatalError("Ladefehler");
                parentInfo.LoadStats.AddFatalError(warning);
                tMessage message = new tMessage("E1146", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQ", "Merge()", "Error", "Ladefehler", warning);
                parentInfo.LoadStats.MessagesQuote.AddError(message);
            }
        }

        public bool ContainsQuantities()
        {
            bool toBack = false;

            // Returns false when there is no body.
            if (this.BoQBody != null)
                toBack = this.BoQBody.ContainsQuantities();

            return toBack;
        }

        public int ZeroQty(LoadStatistics loadStatistics)
        {
            int toBack = 0;

            // Returns the body's count, or 0 when there is no body.
            if (this.BoQBody != null)
                toBack = this.BoQBody.ZeroQty(loadStatistics);

            return toBack;
        }

        public int BackupQty()
        {
            int toBack = 0;

            // Returns the body's count, or 0 when there is no body.
            if (this.BoQBody != null)
                toBack = this.BoQBody.BackupQty();

            return toBack;
        }

        public void GetGAEB90Export(GAEB90ExportRootNode parent, LoadStatistics loadStatistics, ExportHelper ExportHelper)
        {
            try
            {
                #region Positionsbereich -------------------------------
                // The body writes the position records first; a missing body is a fatal error but
                // the end node is still added.
                if (this.boQBodyField != null)
                    this.boQBodyField.GetGAEB90Export(parent, loadStatistics, ExportHelper);
                else
                {
                    string warning = "Die Ausschreibung hat keinen LV Hauptteil.";
                    loadStatistics.AddFatalError(warning);
                    tMessage message = new tMessage("E1147", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQ", "GetGAEB90Export()", "Error", "Die Ausschreibung hat keinen LV Hauptteil", warning);
                    loadStatistics.MessagesAward.AddError(message);
                }
                #endregion -------------------------------

                // Ende LV file
                GAEB90ExportEndeLVNode endeLv = new GAEB90ExportEndeLVNode();

                // For DP "83" the sum and discount fields are blanked at fixed widths of 12, 12, 7
                // and 12 characters; for other values they are not set here.
                if (ExportHelper.DP == "83")
                {
                    endeLv.SumPrice = "            ";
                    endeLv.SumPriceGross = "            ";
                    endeLv.DiscountPercent = "       ";
                    endeLv.DiscountAmount = "            ";
                }

                // Added inside try after the body, so an exception (E1148 in MessagesAward) leaves
                // the list without an end node.
                parent.AddChild(endeLv);
            }
            catch (Exception ex)
            {
                string warning = "Fehler beim Speichern des Leistungsverzeichnisses" + StringHelper.Message(ex, 3);
                loadStatistics.AddFatalError(warning);
                tMessage message = new tMessage("E1148", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQ", "GetGAEB90Export()", "Error", "Exception", warning);
                loadStatistics.MessagesAward.AddError(message);
            }
        }

        public void SaveLotNoTotals()
        {
            // Saves totals in the order info block, body, lot groups.
            if (this.BoQInfo != null)
                this.BoQInfo.SaveTotals();

            if (this.BoQBody != null)
                this.BoQBody.SaveLotNoTotals();

            if (this.LotGrp != null)
                foreach (tgLotGrp oneLotGrp in this.LotGrp)
                {
                    oneLotGrp.SaveTotals();
                }
        }

        public void ReSaveLotNoTotals()
        {
            // Restores in the reverse order of SaveLotNoTotals: lot groups, body, info block.
            if (this.LotGrp != null)
            {
                foreach (tgLotGrp oneLotGrp in LotGrp)
                {
                    oneLotGrp.ReSaveTotals();
                }
            }
            if (this.BoQBody != null)
                this.BoQBody.ReSaveLotNoTotals();

            if (this.BoQInfo != null)
                this.BoQInfo.ReSaveTotals();

        }

        public LoadStatistics AddLotLevel(string lotNo)
        {
            LoadStatistics toBack = null;

            // Replaces the body with a new body built from lotNo and the old body, so the existing
            // items end up under the new lot level. Without a body nothing changes. The return
            // value is null on every path.
            if (this.BoQBody != null)
            {
                tgBoQBody backup = this.BoQBody;
                this.BoQBody = new tgBoQBody(lotNo, backup);
            }

            return toBack;
        }

        public string GetOzOfFirstLot()
        {
            // Returns null when there is no body.
            if (this.BoQBody != null)
                return this.BoQBody.GetOzOfFirstLot();

            return null;
        }

        /// <summary>
        /// Marks all PositionItemsand EventItems als Marker=U
        /// </summary>
        public void MarkItemsAsUntouched()
        {
            // Only the body's items are marked; without a body nothing happens.
            if (this.BoQBody != null)
            {
                this.BoQBody.MarkItemsAsUntouched();
            }
        }

        /// <summary>
        /// Marks all PositionItemsand EventItems als Marker=A
        /// </summary>
        public void MarkItemsAsNotAppl()
        {
            // Only the body's items are marked; without a body nothing happens.
            if (this.BoQBody != null)
            {
                this.BoQBody.MarkItemsAsNotAppl();
            }
        }

        /// <summary>
        /// Checks if all PositionItems and EventItems are used and throws a warning if not
        /// </summary>
        public void UntouchedItemsWarning(LoadStatistics loadStatistics)
        {
            // Warnings come from the body into loadStatistics; without a body none are added.
            if (this.BoQBody != null)
            {
                this.BoQBody.UntouchedItemsWarning(loadStatistics);
            }
        }
    }
}
