/*
 * Holds one sub-description of a GAEB XML item in the shape XmlSerializer reads and writes, with
 * each optional value paired with a Specified flag, and carries it into the program's other
 * formats. Separate makes a reduced copy that Merge or MergeQuantities later folds into a target
 * instance. UpdateTree turns the description into a leaf node with table markup for the tree. The
 * Get...Export methods write Excel rows and GAEB 90 sub-description nodes, reporting limits and
 * exceptions through LoadStatistics, and a second constructor builds an instance from a GAEB 90
 * node. Text and bidder-complement work is delegated to the nested tgDescription, which the
 * methods that use it check for null first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows;

using WinGAEB;

using WinGAEB.LoadStatistics;

using WinGAEB.Import;

using WinGAEB.DataObjects;
using WinGAEB.Baum;

namespace GaebXmlData {
    ///<remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgSubDescr : ILineImporter {

        /// <summary>
        /// Sub-description number as text. It stays null unless XML or the GAEB 90 constructor sets
        /// it, and the tree header prints null as an empty string.
        /// </summary>
        private string subDNoField;

        private tgDescription descriptionField;

        /// <summary>
        /// Whether the quantity is shown. UpdateTree adds a quantity row only when this is Yes, its
        /// flag is set and a quantity is present.
        /// </summary>
        private tgYes qtySpecField;

        /// <summary>
        /// Each ...FieldSpecified flag tells whether its partner value is present; the merge, tree
        /// and export code tests these flags before using the values.
        /// </summary>
        private bool qtySpecFieldSpecified;

        /// <summary>
        /// Quantity-to-be-determined marker. Separate, Merge and both GAEB 90 exports test only its
        /// Specified flag, while UpdateTree also requires the value Yes before flagging the leaf
        /// QTD.
        /// </summary>
        private tgYes qtyTBDField;

        private bool qtyTBDFieldSpecified;

        private decimal qtyField;

        private bool qtyFieldSpecified;

        /// <summary>
        /// Quantity unit text. Separate drops it, and GetD83Export writes it only together with a
        /// real, nonzero quantity.
        /// </summary>
        private string quField;

        /// <summary>
        /// When specified as Yes, UpdateTree gives the leaf the Position node type instead of a
        /// text or editable type.
        /// </summary>
        private tgYesNo uPSpecField;

        private bool uPSpecFieldSpecified;

        private tgYesNo uPBkdnField;

        private bool uPBkdnFieldSpecified;

        /// <summary>
        /// The unit price and its six components are handled alike: Separate copies each with its
        /// flag, and Merge overwrites a target value only when the source flag is set.
        /// </summary>
        private decimal upField;

        private bool upFieldSpecified;

        private decimal uPComp1Field;

        private bool uPComp1FieldSpecified;

        private decimal uPComp2Field;

        private bool uPComp2FieldSpecified;

        private decimal uPComp3Field;

        private bool uPComp3FieldSpecified;

        private decimal uPComp4Field;

        private bool uPComp4FieldSpecified;

        private decimal uPComp5Field;

        private bool uPComp5FieldSpecified;

        private decimal uPComp6Field;

        private bool uPComp6FieldSpecified;


        /// <summary>
        /// Builds a new instance holding just what a later Merge reads: the number, a separated
        /// description, a quantity only for TBD items, and the price values. The spec flags and the
        /// unit are left out, and reduced is passed on to tgDescription.Separate.
        /// </summary>
        public tgSubDescr Separate(bool reduced) {
            tgSubDescr x84 = new tgSubDescr();

            if (this.SubDNo != null) {
                x84.SubDNo = this.SubDNo;
            }
            if (this.Description != null) {
                x84.Description = this.Description.Separate(reduced);
            }

            // in the merge, only number quantities are used in case of an A86
            // but there are really valid use cases of translated A86 positions with TBD on
            // we have to assume that absent quantities are simply overlooked  
            x84.qtySpecFieldSpecified=false;
            x84.qtyTBDFieldSpecified=false;
            // Example: a source with QtyTBDSpecified and Qty 12.5 specified gives a copy with Qty
            // 12.5 and QtySpecified true. A source with a quantity but no TBD flag gives a copy
            // with no quantity.
            if (this.QtyTBDSpecified && this.QtySpecified) {
                x84.Qty = this.Qty;
                x84.QtySpecified = true;
            }
            // quantity unit is useless for the merge
            x84.QU = null;

            // The price-spec and breakdown flags are cleared, while the prices below are copied
            // with their own flags, so an unset price stays unset in the copy.
            x84.uPSpecFieldSpecified=false;
            x84.uPBkdnFieldSpecified = false;

            x84.upField = this.upField;
            x84.upFieldSpecified = this.upFieldSpecified;
            x84.uPComp1Field = this.uPComp1Field;
            x84.uPComp1FieldSpecified = this.uPComp1FieldSpecified;
            x84.uPComp2Field = this.uPComp2Field;
            x84.uPComp2FieldSpecified = this.uPComp2FieldSpecified;
            x84.uPComp3Field = this.uPComp3Field;
            x84.uPComp3FieldSpecified = this.uPComp3FieldSpecified;
            x84.uPComp4Field = this.uPComp4Field;
            x84.uPComp4FieldSpecified = this.uPComp4FieldSpecified;
            x84.uPComp5Field = this.uPComp5Field;
            x84.uPComp5FieldSpecified = this.uPComp5FieldSpecified;
            x84.uPComp6Field = this.uPComp6Field;
            x84.uPComp6FieldSpecified = this.uPComp6FieldSpecified;        

            return x84;
        }


        /// <summary>
        /// Folds values from x84 into this instance. Nothing is ever cleared, so any value absent
        /// in x84 keeps the target's current one.
        /// </summary>
        public void Merge(tgSubDescr x84, LoadStatistics loadStatistics, string sOZ) {
            // Description text is merged only when both sides have one; a description present only
            // in x84 is not adopted.
            if (x84.descriptionField!=null && this.descriptionField!=null) {
                this.descriptionField.Merge(x84.descriptionField, loadStatistics, sOZ);
            }
            // The quantity is taken only if this target is marked TBD. This matches Separate,
            // which copies a quantity only from TBD sources.
            if (this.qtyTBDFieldSpecified && x84.qtyFieldSpecified) {
                this.qtyField = x84.qtyField;
                this.qtyFieldSpecified = true;
            }
            // Example: target UP 10 and source UP 12 with its flag set gives 12. A source UP
            // without its flag leaves 10.
            if (x84.upFieldSpecified) {
                this.upField = x84.upField;
                this.upFieldSpecified = true;
            }
            if (x84.uPComp1FieldSpecified) {
                this.uPComp1Field = x84.uPComp1Field;
                this.uPComp1FieldSpecified = true;
            }
            if (x84.uPComp2FieldSpecified) {
                this.uPComp2Field = x84.uPComp2Field;
                this.uPComp2FieldSpecified = true;
            }
            if (x84.uPComp3FieldSpecified) {
                this.uPComp3Field = x84.uPComp3Field;
                this.uPComp3FieldSpecified = true;
            }
            if (x84.uPComp4FieldSpecified) {
                this.uPComp4Field = x84.uPComp4Field;
                this.uPComp4FieldSpecified = true;
            }
            if (x84.uPComp5FieldSpecified) {
                this.uPComp5Field = x84.uPComp5Field;
                this.uPComp5FieldSpecified = true;
            }
            if (x84.uPComp6FieldSpecified) {
                this.uPComp6Field = x84.uPComp6Field;
                this.uPComp6FieldSpecified = true;
            }
        }


        // the special task of merging container quantities
        public void MergeQuantities(tgSubDescr x86, LoadStatistics loadStatistics, string sOZ) {
            // Unlike Merge, the quantity is adopted whenever x86 has one, with no TBD condition
            // and no change to unit, prices or description.
            if (x86.QtySpecified) {
                this.Qty = x86.Qty;
                this.QtySpecified = true;
            }
        }


        /// <summary>
        /// Adds one leaf for this sub-description under treeItem and builds its markup: a root
        /// holding one or more tables, whose long-text part is split into segments.
        /// tgDescription.WantMerge decides between an editable bidder-complement leaf and a plain
        /// text leaf, and it also decides the fillable-item counts set at the end.
        /// </summary>
        public void UpdateTree(DataClass treeItem, InfoClass parentInfo, 
                               ContainsEditableMarkupElementGroup myGroup) {
            // Without a description no leaf is created, and treeItem is left untouched, including
            // its SuppressContainerProperty.
            if (this.Description == null) {
                return;
            }

            // Once a sub-description leaf is added, the parent item suppresses its container
            // property.
            treeItem.SuppressContainerProperty = true;

            // The leaf takes the parent's VAT rate center and ID, and its name is the first part
            // of the short text's first line.
            DataClass leaf = new DataClass(parentInfo.VatRateCenter);
            leaf.GaebId = parentInfo.ID;
            string nameMerkmal = Description.ShortTextFirstLinePart1(parentInfo.LoadStats, parentInfo.OZ, false);
            leaf.Name = nameMerkmal;
            leaf.PosFlags |= DataClass.POS_FLAG_TYPE.SubDescription;

            // The type starts as Default and is replaced here only by Position. The branches below
            // replace whatever is still Default.
            leaf.Type = NodeType.Default;
            if (this.UPSpecSpecified && (this.UPSpec == tgYesNo.Yes)) {
                leaf.Type = NodeType.Position;
            }
            // The QTD flag needs both the Specified flag and the value Yes.
            if (this.QtyTBDSpecified && (this.QtyTBD==tgYes.Yes)) {
                leaf.PosFlags |= DataClass.POS_FLAG_TYPE.QTD;
            }


            // Editable case: the leaf becomes OtherEditable unless it is already Position, gains
            // the empty-bidder-complement type and BTE, and is registered as a source in the
            // group. Otherwise it becomes Text and is added to the group as a plain member.
            if (Description.WantMerge(parentInfo)) {             
                if (leaf.Type == NodeType.Default) {
                    leaf.Type = NodeType.OtherEditable;
                }
                // If the new leaf reports no editable markup, its type is only the empty bidder
                // complement. Otherwise the parent's raw edit type is combined with that flag.
                if (leaf.ContainedEditType==ContainsEditableMarkupElementType.ContainsNoEditableMarkup) {
                    leaf.ContainedEditType = ContainsEditableMarkupElementType.ContainsEmptyBidderComplement;
                }
                else {
                    leaf.ContainedEditType = treeItem.ContainedEditTypeRaw | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement;
                }

                leaf.PosFlags |= DataClass.POS_FLAG_TYPE.BTE;
     
                if (myGroup != null) {
                    myGroup.AddSrc(leaf);
                }
            }
            else {
                if (leaf.Type == NodeType.Default) {
                    leaf.Type = NodeType.Text;
                }
                if (myGroup != null) {
                    myGroup.Add(leaf);
                }
            }
            // The leaf is attached before its markup is built; the markup below is filled in
            // through the same topElement reference.
            treeItem.AddChild(leaf);

            // Header table: three columns from TableWidthRow(120, 0, 100), a first row with the
            // label and the number, then the short-text name in bold.
            MarkupElement topElement = new MarkupElement(ElementType.Root);
            leaf.ElementType = DataElementType.Position;
            leaf.Markup = topElement;
            MarkupElement tablePart = TableElementBuilder.Table(TableElementBuilder.TableWidthRow(120, 0, 100));
            MarkupElement firstRow = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Unterbeschreibung " + (this.SubDNo ?? "")),
                            TableElementBuilder.CellWithMargin(""), TableElementBuilder.CellWithMargin(""));
            firstRow.MarkupType = MarkupElementType.CompleteText|MarkupElementType.ItemType;
            tablePart.Children.Add(firstRow);
            MarkupElement merkmalPart = TableElementBuilder.Row(TableElementBuilder.CellWithMargin(""),
                TableElementBuilder.Cell(nameMerkmal, "margin-top:2;", "font-weight:bold;"),
                            TableElementBuilder.CellWithMargin(""));
            merkmalPart.MarkupType = MarkupElementType.CompleteText;
            tablePart.Children.Add(merkmalPart);

            // An STL number row is added only for a non-empty number, so both null and an empty
            // string skip it.
            leaf.StlNumber = Description.STLNumber();
            if (leaf.StlNumber != null && leaf.StlNumber.Length > 0) {
                MarkupElement stlPart = TableElementBuilder.Row(TableElementBuilder.CellWithMargin(""),
                    TableElementBuilder.Cell(leaf.StlNumber, "margin-top:2;", "font-weight:bold;"),
                    TableElementBuilder.CellWithMargin(""));
                stlPart.MarkupType = MarkupElementType.CompleteText;
                tablePart.Children.Add(stlPart);
            }

            // Example: Qty 1234.5 with QU m2 is shown as 1,234.50 under en-US, followed by the
            // unit. The pattern keeps at least two and at most three decimals, and the separators
            // follow the current culture.
            if (this.QtySpecSpecified && (this.QtySpec==tgYes.Yes) && this.QtySpecified) {
                string strQty = String.Format("{0:#,##0.00#}", this.qtyField);
                MarkupElement quantityRow = TableElementBuilder.Row(TableElementBuilder.Cell(""),
                    TableElementBuilder.Cell(strQty + "   " + this.QU + "   ", "align:right;", ""),
                    TableElementBuilder.Cell(""));
                quantityRow.MarkupType = MarkupElementType.CompleteText;
                tablePart.Children.Add(quantityRow);
            }

            // hier werden die Langtext-Elemente ausgelesen =================
            MarkupElement tablePartLine = new MarkupElement(ElementType.td);
            // tablePartLine is the open long-text cell that collects elements, with
            // preAsteriskLine and postAsteriskLine as the empty cells on either side. The first
            // pair of side cells has margins; the pairs created after a break are plain cells.
            tablePartLine.Style = "margin-top:2;";
            MarkupElement preAsteriskLine = TableElementBuilder.CellWithMargin("");
            MarkupElement postAsteriskLine = TableElementBuilder.CellWithMargin("");
            if (Description != null) {
                // The first element's types seed the current segment. An empty list leaves a
                // single empty segment typed Unspecified and None.
                List<MarkupElement> tableLineElems = Description.MarkupElements(parentInfo);
                int counter = 0;
                MarkupElementType curLineType = tableLineElems.Count > 0 ? tableLineElems[0].MarkupType : MarkupElementType.Unspecified;
                EditableMarkupElementType lineType1 = tableLineElems.Count > 0 ? tableLineElems[0].EditableMarkupTypeRaw : EditableMarkupElementType.None;

                tablePartLine.MarkupType = curLineType;
                tablePartLine.EditableMarkupType = lineType1;

                // Segmenting loop: a change of markup or editable type closes the current row and
                // table and starts new ones. So does a page break, or a paragraph or line break
                // after more than ten elements.
                foreach (MarkupElement elem in tableLineElems) {
                    counter++;
                    bool breakbefore = false;
                    bool bailAfter = false;
                    bool bailBefore = false;
                    EditableMarkupElementType otherType = elem.EditableMarkupTypeRaw;
                    MarkupElementType otherType1 = elem.MarkupType;
                    // On a type change the closing cell is stamped with the old types, and the new
                    // types become current for the next cell. The element itself still goes into
                    // the new cell.
                    if ((lineType1 != otherType) || (curLineType!=otherType1)) {
                        breakbefore = true;
                        tablePartLine.EditableMarkupType = lineType1;
                        tablePartLine.MarkupType = curLineType;
                        lineType1 = otherType;
                        curLineType = otherType1;
                    }
                    // A page break closes the segment and is placed directly under the root
                    // between two tables, never inside a cell.
                    if (elem.Type == ElementType.pbr) {
                        breakbefore = true;
                        bailAfter = true;
                        bailBefore = true;
                    }
                    else if (counter > 10) { //so lange Absätze zusammenhalten, d.h. max. 10 Absätze pro Zeile
                        // Example: counter resets to 0 at each break and is incremented first, so
                        // the eleventh element after a break is the first that can split. A p
                        // there opens the new cell, while a br splits and is dropped.
                        if (elem.Type == ElementType.p || elem.Type == ElementType.br) {
                            breakbefore = true;
                            bailAfter = (elem.Type == ElementType.br);
                        }
                    }
                    // Closing a segment: the cell is wrapped in a row and appended to the current
                    // table, that table is appended to the root, and then a fresh cell and table
                    // are started.
                    if (breakbefore) {
                        MarkupElement tableTotalLine = TableElementBuilder.Row(preAsteriskLine,
                        tablePartLine, postAsteriskLine);
                        tableTotalLine.EditableMarkupType = tablePartLine.EditableMarkupTypeRaw;
                        tableTotalLine.MarkupType = tablePartLine.MarkupType;
                        tablePart.Children.Add(tableTotalLine);                       
                        topElement.Children.Add(tablePart);
                        tablePartLine = new MarkupElement(ElementType.td);
                        tablePartLine.EditableMarkupType = lineType1;
                        tablePartLine.MarkupType = curLineType;
                        preAsteriskLine = TableElementBuilder.Cell("");
                        postAsteriskLine = TableElementBuilder.Cell("");


                        tablePart = TableElementBuilder.Table(TableElementBuilder.TableWidthRow(120, 0, 100));
                        counter = 0;
                    }
                    if (bailBefore) {
                        topElement.Children.Add(elem); 
                    }
                    if (!bailAfter) {
                        tablePartLine.Children.Add(elem);
                    }
                }

                // The short-text markup is the plain name, and LongTextMarkup gets the cell still
                // open after the loop, that is, the last segment. The string versions are read
                // with LoadStatistics.GetDummy() rather than parentInfo.LoadStats.
                leaf.ShortTextMarkup = MarkupElement.Span(nameMerkmal);
                leaf.LongTextMarkup = tablePartLine;
                if (Description != null) {
                    leaf.ShortTextString = StringHelper.StringListFusion(Description.ShortTextStrings(LoadStatistics.GetDummy(), parentInfo.OZ));
                    leaf.LongTextString = StringHelper.StringListFusion(Description.LongTextStrings(LoadStatistics.GetDummy(), parentInfo.OZ));
                }
            }

            // The last open segment is always closed here, so the root ends with a table even when
            // the description had no elements.
            MarkupElement tailingTotalLine = TableElementBuilder.Row(preAsteriskLine,
                    tablePartLine, postAsteriskLine);
            tailingTotalLine.EditableMarkupType = tablePartLine.EditableMarkupTypeRaw;
            tailingTotalLine.MarkupType = tablePartLine.MarkupType;
            tablePart.Children.Add(tailingTotalLine);
            topElement.Children.Add(tablePart);

            // An editable leaf counts as one fillable item, and that item counts as open while its
            // markup content is not valid. A text leaf counts none, and neither kind counts as a
            // position.
            if (Description.WantMerge(parentInfo)) {
                leaf.OwnFillableItems = 1;
                leaf.OwnPositions = 0;
                leaf.OwnOpenFillableItems = (leaf.Markup.ContentIsValid ? 0 : 1);
            }
            else {
                leaf.OwnFillableItems = 0;
                leaf.OwnPositions = 0;                
                leaf.OwnOpenFillableItems = 0;

            }
        }


        // an entirely empty subdescription is intentionally retained, so there must be a mechanism
        // for telling wether this SubDescrition contains a bidder complement

        public string IdOfFirstBidderComplement() {
            // Null when there is no description, or when the description reports no bidder
            // complement.
            string retVal = null;
            if (descriptionField != null) {
                retVal = descriptionField.IdOfFirstBidderComplement();
            }
            return retVal;
        }


        /// <summary>
        /// True exactly when IdOfFirstBidderComplement would return a non-null id.
        /// </summary>
        public bool HasBidderComplement() {
            string s = null;
            if (descriptionField != null) {
                s = descriptionField.IdOfFirstBidderComplement();
            }
            return s != null;            
        }


        /// <summary>
        /// Asks the description for a bidder complement with the given id; without a description
        /// the answer is false.
        /// </summary>
        public bool HasBidderComplement(string sID) {
            bool retVal = false;
            if (descriptionField != null) {
                retVal = descriptionField.HasBidderComplement(sID);
            }
            return retVal;            
        }


        /// <summary>
        /// Collects Excel rows for the detail kinds set in toExport.DetailsToExport. Long text
        /// (Langtext) and bidder complements (Bieterangabe) are checked independently, and the rows
        /// are appended in that order.
        /// </summary>
        public ExcelExportData GetExcelExport(ExportOrder toExport, LoadStatistics loadStatistics, string oz) {
            ExcelExportData retVal = new ExcelExportData();

            // If long text is requested but there is no description, no rows are added. Instead,
            // warning W2096 goes to the plain warnings and to the award messages, with oz as its
            // source.
            if ((toExport.DetailsToExport & ExportType.Langtext) == ExportType.Langtext) {
                if (Description != null) {
                    retVal.AddRange(Description.GetExcelExport(loadStatistics, oz));
                } else {
                    string s = "Hinweistext ohne Beschreibung";
                    loadStatistics.AddWarning(s);
                    tMessageSource source = new tMessageSource(oz, null);
                    tMessage message =  new tMessage("W2096", "GAEB_DA_XML.Convert", "GaebXmlData.tgSubDescr", "GetExcelExport()", "Warning", "Hinweistext ohne Beschreibung", s, source);
                    loadStatistics.MessagesAward.AddWarning(message);
                }
            }

            // Bidder-complement rows are skipped without a message when there is no description.
            if ((Description != null) && ((toExport.DetailsToExport & ExportType.Bieterangabe) != 0)) {
                retVal.AddRange(Description.GetExcelExportBidderComplement(loadStatistics, oz));
            }

            return retVal;
        }


        /// <summary>
        /// Excel lines are not imported into sub-descriptions: the result is always
        /// ImportedDetail.None and the instance is unchanged.
        /// </summary>
        public ImportedDetail ImportExcelLine(ExcelImportLine line, bool DA86OpenForEditing) {
            ImportedDetail importResult = ImportedDetail.None;
            return importResult;
        }


        /// <summary>
        /// A DA90 line is applied only if it has at least one bidder complement, its trimmed Ub
        /// equals SubDNo exactly, and a description exists. The result is whatever the description
        /// import returns; otherwise it is false.
        /// </summary>
        public bool ImportDA90Line(DA90ImportLine line, LoadStatistics loadStatistics) {
            bool retVal = false;
            if ((line.BidderComplement != null) && (line.BidderComplement.Count > 0) &&
                (line.Ub != null) && (line.Ub.Trim() == SubDNo) &&
                (this.descriptionField != null)) {
                retVal = this.descriptionField.ImportDA90Line(line, loadStatistics);
            }
            return retVal;
        }


        /// <summary>
        /// Writes a GAEB 90 sub-description node under parent. The node is attached first, so after
        /// an exception it stays in parent as filled so far; the error is recorded as fatal and as
        /// E1126 in the quote messages.
        /// </summary>
        public void GetD84Export(GAEB90ExportLVGruppeNode parent, LoadStatistics loadStatistics, string oz) {
            try {
                GAEB90ExportUnterbeschreibungNode subDescriptionNode = new GAEB90ExportUnterbeschreibungNode();
                parent.AddChild(subDescriptionNode);
                subDescriptionNode.UB = this.subDNoField;

                // A quantity is written only for TBD-flagged items. Above 99999999.999, warning
                // W2097 is issued and the node gets no quantity.
                if (this.QtyTBDSpecified && this.QtySpecified) {
                    if (this.Qty > 99999999.999m) {
                        string s = string.Format("Die Stückzahl der Unterbeschreibung {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", this.subDNoField, this.Qty);
                        loadStatistics.AddWarning(s);
                        tMessageSource source = new tMessageSource(oz, null);
                        tMessage message =  new tMessage("W2097", "GAEB_DA_XML.Convert", "GaebXmlData.tgSubDescr", "GetD84Export()", "Warning", "Stückzahl zu groß", s, source);
                        loadStatistics.MessagesAward.AddWarning(message);
                    }
                    else {
                        subDescriptionNode.Quantity = this.Qty;
                    }
                }

                // Each bidder complement is added with its id and content, in the order the
                // description returns them.
                if ((this.Description != null) && (this.Description.HasBidderComplement())) {
                    List<TextComplementLine> bidderComplements = this.Description.BidderComplements(loadStatistics, oz);
                    if ((bidderComplements != null) && (bidderComplements.Count > 0)) {
                        foreach (TextComplementLine compl in bidderComplements) {
                            subDescriptionNode.AddBidderComplementLine(compl._id, compl._content);
                        }
                    }
                }
            }
            catch (Exception exc) {
                string s = "Fehler beim Speichern der Unterbeschreibung\"" +
                    this.subDNoField + "\"[n]" + StringHelper.Message(exc, 3);
                loadStatistics.AddFatalError(s);
                tMessageSource source = new tMessageSource(oz, null);
                tMessage message =  new tMessage("E1126", "GAEB_DA_XML.Convert", "GaebXmlData.tgSubDescr", "GetD84Export()", "Error", "Exception", s, source);
                loadStatistics.MessagesQuote.AddError(message);
            }
        }


        /// <summary>
        /// Writes a GAEB 90 sub-description node with quantity, short text, text-complement flags
        /// and STL number. As in GetD84Export, the node is attached before it is filled; an
        /// exception becomes a fatal error plus E1127 in the award messages.
        /// </summary>
        public tgTextComplementKind? GetD83Export(GAEB90ExportLVGruppeNode parent, LoadStatistics loadStatistics, string oz) {
            tgTextComplementKind? retVal = null;

            try {
                GAEB90ExportUnterbeschreibungNode subDescriptionNode = new GAEB90ExportUnterbeschreibungNode();
                parent.AddChild(subDescriptionNode);
                subDescriptionNode.UB = this.subDNoField;

                // qtyflag records that a real quantity was written, which is the only case in
                // which the unit is written too.
                bool qtyflag = false;
                // Without a TBD flag, a missing, zero or too large quantity is written as
                // -11111111, and a too large one also warns W2098. With the flag set, QtyTbd is
                // set instead, whatever the QtyTBD value. Example: Qty 0 gives -11111111 and no
                // unit, while Qty 5 with a unit gives 5 and the unit.
                if (this.QtyTBDSpecified == false) {
                    if (this.QtySpecified) {
                        if ((this.Qty > 99999999.999m)) {
                            string s = string.Format("Die Stückzahl der Unterbeschreibung {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", this.subDNoField, this.Qty);
                            loadStatistics.AddWarning(s);
                            tMessageSource source = new tMessageSource(oz, null);
                            tMessage message =  new tMessage("W2098", "GAEB_DA_XML.Convert", "GaebXmlData.tgSubDescr", "GetD83Export()", "Warning", "Stückzahl zu groß", s, source);
                            loadStatistics.MessagesAward.AddWarning(message);
                            subDescriptionNode.Quantity = (decimal)(-11111111);
                        }
                        else if (this.Qty == 0) {
                            subDescriptionNode.Quantity = (decimal)(-11111111);
                        } else {
                            subDescriptionNode.Quantity = this.Qty;
                            qtyflag = true;
                        }
                    } else {
                        subDescriptionNode.Quantity = (decimal)(-11111111);
                    }
                }
                else {
                    subDescriptionNode.QtyTbd = true;
                }
                if (qtyflag && (this.QU != null)) {
                    subDescriptionNode.QuantityUnit = this.QU;
                }

                if (this.Description != null) {
                    // The short-text lines pass through StringHelper.StringListConversion with 70,
                    // and at most nine results are added: c counts the added lines, and the loop
                    // stops right after the ninth.
                    List<string> shortTextLines = this.Description.ShortTextStrings(loadStatistics, oz);
                    if (shortTextLines != null) {
                        List<string> formattedLines =  StringHelper.StringListConversion(shortTextLines, 70, loadStatistics);
                        int c = 1;
                        foreach (string s2 in formattedLines) {
                            subDescriptionNode.AddShortTextLine(s2);
                            if (c == 9) {
                                break;
                            }
                            c++;
                        }
                    }
                }

                if (this.Description != null) {
                    tgTextComplementKind? kind = null;
                    // The description writes its complements into the node and reports a kind. The
                    // enum's default value sets TB, any other value sets TA, and no value sets
                    // neither.
                    kind = this.Description.GetD83Export(subDescriptionNode, loadStatistics, oz);
                    if (kind.HasValue) {
                        if ((kind.GetValueOrDefault() == default(tgTextComplementKind)) && kind.HasValue) {
                            subDescriptionNode.TB = true;
                        }
                        else {
                            subDescriptionNode.TA = true;
                        }
                    }
                }

                // StLNo
                if (this.Description != null) {
                    // An STL number in the description's Item sets StLB or STLK along with the
                    // number. Without a type it is treated as StLB, and any other type sets
                    // nothing.
                    if ((this.Description.Item != null) && (this.Description.Item is tgStLNo)) {
                        tgStLNo stlNo = this.Description.Item as tgStLNo;
                        if (stlNo.TypeSpecified) {
                            if (stlNo.Type == tgStLNoType.StLB) {
                                subDescriptionNode.StLB = true;
                                subDescriptionNode.Stlnr = stlNo.Value;
                            }
                            else if (stlNo.Type == tgStLNoType.StLK) {
                                subDescriptionNode.STLK = true;
                                subDescriptionNode.Stlnr = stlNo.Value;
                            }
                        }
                        else {
                            subDescriptionNode.StLB = true;
                            subDescriptionNode.Stlnr = stlNo.Value;
                        }
                    }
                }

            }
            catch (Exception exc) {
                string s = "Fehler beim Speichern der Unterbeschreibung\"" +
                    this.subDNoField + "\"[n]" + StringHelper.Message(exc, 3);
                loadStatistics.AddFatalError(s);
                tMessageSource source = new tMessageSource(oz, null);
                tMessage message =  new tMessage("E1127", "GAEB_DA_XML.Convert", "GaebXmlData.tgSubDescr", "GetD83Export()", "Error", "Exception", s, source);
                loadStatistics.MessagesAward.AddError(message);
            }

            return retVal;
        }


        ///<remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
        public string SubDNo {
            // Declared as positiveInteger for XML but held as a string. ImportDA90Line compares it
            // literally with a trimmed Ub, so extra leading zeros or spaces make the two differ.
            get {
                return this.subDNoField;
            }
            set {
                this.subDNoField = value;
            }
        }

        ///<remarks/>
        public tgDescription Description {
            // May be null; the methods then skip the text work or warn, and UpdateTree adds no
            // leaf.
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        ///<remarks/>
        public tgYes QtySpec {
            get {
                return this.qtySpecField;
            }
            set {
                this.qtySpecField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool QtySpecSpecified {
            // The XmlIgnore Specified properties follow the XmlSerializer convention: reading an
            // element sets its flag to true, and an element is written only while its flag is
            // true.
            get {
                return this.qtySpecFieldSpecified;
            }
            set {
                this.qtySpecFieldSpecified = value;
            }
        }

        ///<remarks/>
        public tgYes QtyTBD {
            get {
                return this.qtyTBDField;
            }
            set {
                this.qtyTBDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool QtyTBDSpecified {
            get {
                return this.qtyTBDFieldSpecified;
            }
            set {
                this.qtyTBDFieldSpecified = value;
            }
        }

        ///<remarks/>
        public decimal Qty {
            get {
                return this.qtyField;
            }
            set {
                this.qtyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool QtySpecified {
            get {
                return this.qtyFieldSpecified;
            }
            set {
                this.qtyFieldSpecified = value;
            }
        }

        ///<remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string QU {
            get {
                return this.quField;
            }
            set {
                this.quField = value;
            }
        }

        ///<remarks/>
        public tgYesNo UPSpec {
            get {
                return this.uPSpecField;
            }
            set {
                this.uPSpecField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool UPSpecSpecified {
            get {
                return this.uPSpecFieldSpecified;
            }
            set {
                this.uPSpecFieldSpecified = value;
            }
        }

        ///<remarks/>
        public tgYesNo UPBkdn {
            get {
                return this.uPBkdnField;
            }
            set {
                this.uPBkdnField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool UPBkdnSpecified {
            get {
                return this.uPBkdnFieldSpecified;
            }
            set {
                this.uPBkdnFieldSpecified = value;
            }
        }

        ///<remarks/>
        public decimal UP {
            get {
                return this.upField;
            }
            set {
                this.upField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool UPSpecified {
            get {
                return this.upFieldSpecified;
            }
            set {
                this.upFieldSpecified = value;
            }
        }

        ///<remarks/>
        public decimal UPComp1 {
            get {
                return this.uPComp1Field;
            }
            set {
                this.uPComp1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool UPComp1Specified {
            get {
                return this.uPComp1FieldSpecified;
            }
            set {
                this.uPComp1FieldSpecified = value;
            }
        }

        ///<remarks/>
        public decimal UPComp2 {
            get {
                return this.uPComp2Field;
            }
            set {
                this.uPComp2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool UPComp2Specified {
            get {
                return this.uPComp2FieldSpecified;
            }
            set {
                this.uPComp2FieldSpecified = value;
            }
        }

        ///<remarks/>
        public decimal UPComp3 {
            get {
                return this.uPComp3Field;
            }
            set {
                this.uPComp3Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool UPComp3Specified {
            get {
                return this.uPComp3FieldSpecified;
            }
            set {
                this.uPComp3FieldSpecified = value;
            }
        }

        ///<remarks/>
        public decimal UPComp4 {
            get {
                return this.uPComp4Field;
            }
            set {
                this.uPComp4Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool UPComp4Specified {
            get {
                return this.uPComp4FieldSpecified;
            }
            set {
                this.uPComp4FieldSpecified = value;
            }
        }

        ///<remarks/>
        public decimal UPComp5 {
            get {
                return this.uPComp5Field;
            }
            set {
                this.uPComp5Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool UPComp5Specified {
            get {
                return this.uPComp5FieldSpecified;
            }
            set {
                this.uPComp5FieldSpecified = value;
            }
        }

        ///<remarks/>
        public decimal UPComp6 {
            get {
                return this.uPComp6Field;
            }
            set {
                this.uPComp6Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore()]
        public bool UPComp6Specified {
            get {
                return this.uPComp6FieldSpecified;
            }
            set {
                this.uPComp6FieldSpecified = value;
            }
        }

        /// <summary>
        /// Defaults: no number, no description, enumerations at Yes and numbers at 0, with every
        /// Specified flag false, so no optional element counts as present until its flag is set.
        /// </summary>
        public tgSubDescr() {
            this.subDNoField = null;
            this.descriptionField = null;
            this.qtySpecField = tgYes.Yes;
            this.qtySpecFieldSpecified = false;
            this.qtyTBDField = tgYes.Yes;
            this.qtyTBDFieldSpecified = false;
            this.qtyField = 0;
            this.qtyFieldSpecified = false;
            this.quField = null;
            this.uPSpecField = tgYesNo.Yes;
            this.uPSpecFieldSpecified = false;
            this.uPBkdnField = tgYesNo.Yes;
            this.uPBkdnFieldSpecified = false;
            this.upField = 0;
            this.upFieldSpecified = false;
            this.uPComp1Field = 0;
            this.uPComp1FieldSpecified = false;
            this.uPComp2Field = 0;
            this.uPComp2FieldSpecified = false;
            this.uPComp3Field = 0;
            this.uPComp3FieldSpecified = false;
            this.uPComp4Field = 0;
            this.uPComp4FieldSpecified = false;
            this.uPComp5Field = 0;
            this.uPComp5FieldSpecified = false;
            this.uPComp6Field = 0;
            this.uPComp6FieldSpecified = false;
        }

        /// <summary>
        /// Builds an instance from a GAEB 90 node. Number, quantity and unit are read only from its
        /// first child, and only when that child's line type is 24; the description is built from
        /// the whole node in every case. this() runs first, so any value not read keeps its
        /// default.
        /// </summary>
        public tgSubDescr (GAEBBuildInfo buildInfo, GAEB90Node node, LoadStatistics loadStatistics) : this() {
            if ((node != null) && (node.Children != null)) {
                GAEB90Node node1 = node.Children[0];
                if (node1.LineType == "24") {
                    string s = node1.SubDescrNo();
                    if (s != null) {
                        this.subDNoField = s.Trim();
                    }

                    s = node1.Quantity();
                    // A quantity is read only from a field of exactly 11 characters. Whitespace is
                    // trimmed first (an empty trim set means whitespace), then dashes, so an
                    // all-dash field is left empty and yields no quantity.
                    if ((s != null) && (s.Length == 11)) {
                        s = s.TrimStart(new char[] { } );
                        // some systems indicate a quantity TBD with 11 dashes
                        s = s.Trim(new char[] { '-' });
                        if (s.Length > 0) {
                            try {
                                // The remaining digits are padded back to 11 with zeros, passed
                                // through FixedPointMask(3, '.'), and parsed with en-US rules, so
                                // '.' is the decimal separator whatever the machine culture is.
                                FixedPointMask mask = new FixedPointMask(3, '.');
                                s = mask.PrettyPrint(s.PadLeft(11, '0'));
                                this.qtySpecField = tgYes.Yes;
                                this.qtySpecFieldSpecified = true;
                                this.qtyField = decimal.Parse(s, System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.CreateSpecificCulture("en-US") as System.IFormatProvider);
                                this.qtyFieldSpecified = true;
                                s = node1.QuantityUnit();
                                if ((s != null) && (s.Length > 0)) {
                                    s = s.Trim();
                                }
                                this.quField = s;
                            }
                            catch (Exception exc) {
                                // On a formatting or parse failure the quantity, its spec flag and
                                // the unit are reset, and the exception is only logged, so
                                // construction continues.
                                this.qtySpecField = tgYes.Yes;
                                this.qtySpecFieldSpecified = false;
                                this.qtyField = 0;
                                this.qtyFieldSpecified = false;
                                this.quField = null;
                                WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgSubDescr::tgSubDescr()", exc);
                            }
                        }
                    }

                    // The TBD flag stays unset for GAEB 90 input, including a field of dashes.
                    this.qtyTBDField = tgYes.Yes;
                    this.qtyTBDFieldSpecified = false;
                }
            }

            this.descriptionField = new tgDescription(node, loadStatistics);
        }
    }
}
