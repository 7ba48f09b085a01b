/*
 * Holds one remark text (Hinweistext) of a GAEB XML document in a form XmlSerializer can read and
 * write, or builds it from a GAEB 90 node. UpdateTree turns it into a DataClass tree node whose
 * markup is a root made of three-column tables for the short text, change-order number, STL number
 * and long text. Separate, Merge and GetReducedXML produce reduced or combined copies.
 * GetExcelExport, GetD83Export and GetD84Export write it to the export formats, and ImportDA90Line
 * reads bidder complements back in. Nearly all text handling is passed on to the tgDescription
 * held in Description, and most members give null or false when it is absent.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.Import;
using WinGAEB.LoadStatistics;
using WinGAEB.Baum;

namespace GaebXmlData
{
    /// <summary>
    /// EditorBrowsable(Never) hides the type from IntelliSense, and XmlType makes it available to
    /// XmlSerializer. The two interfaces bind it to the tree building and line import paths used
    /// below.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlType]
    public class tgRemark : IXml2Tree, ILineImporter
    {
        private tgDescription descriptionField;
        private string cONoField;
        private tgAlterBidStatus alterBidStatusField;
        /// <summary>
        /// By the XmlSerializer "Specified" convention, AlterBidStatus is written only while this
        /// is true, so the default Identical status is left out of the XML unless someone sets this
        /// flag.
        /// </summary>
        private bool alterBidStatusFieldSpecified;
        private string idField;

        /// <summary>Settable from Converter2Xml</summary>
        [XmlIgnore]
        public int IndexDuringMerge { get; set; }
        /// <summary>
        /// The parameterless constructor is the one XmlSerializer uses. Every field starts out null
        /// or unspecified, and IndexDuringMerge stays -1 until a caller assigns it.
        /// </summary>
        public tgRemark() { descriptionField = null; cONoField = null; alterBidStatusField = tgAlterBidStatus.Identical; alterBidStatusFieldSpecified = false; idField = null; IndexDuringMerge = -1; }
        /// <summary>
        /// Builds the remark from a GAEB 90 node. Unlike the default constructor, it gets a fresh
        /// ID at once, so remarks imported this way always have an ID.
        /// </summary>
        public tgRemark(GAEB90Node src, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
            : this()
        {
            // Marks the source node as consumed before the description reads from it.
            src.Consumed = true;
            Description = new tgDescription(src, loadStatistics);
            cONoField = null;
            alterBidStatusField = tgAlterBidStatus.Identical;
            alterBidStatusFieldSpecified = false;
            idField = tgGAEB.BuildAwardUniqueID("");
            IndexDuringMerge = -1;
            //
            //  92 Hinweistexte können Bietertextergänzungen haben. Unter GAEB 90 ist das nicht unterstützt
            //
            if (loadStatistics != null && Description != null && Description.WantMerge(null))
            {
                string warning = string.Format(
                                                "Hinweistext enthält Bietertextergänzungen. Dies wird unter GAEB 90 nicht unterstützt"
                                              );
                loadStatistics.AddWarning(warning);
                //
                tMessageSource src2 = null;
                string traversedData = src.TraversedData();
                // The length check of at least 80 keeps Substring(74, 6) inside the string. That
                // call takes indexes 74 to 79, the last six columns of an 80-column line, and uses
                // them as the message line number. Shorter or empty data leaves src2 null, so the
                // message has no source.
                if (!string.IsNullOrEmpty(traversedData) && traversedData.Length >= 80)
                {
                    string lineNo = traversedData.Substring(74, 6);
                    src2 = new tMessageSource();
                    src2.LineNo = lineNo;
                }
                tMessage message = new tMessage( "W2190", "WinGAEB.GAEB90Import", 
                                                                    "GAEB90Import", "tgRemark()",
                                                                    "Warning", "Hinweistext enthält Bietertextergänzungen",
                                                                    warning, src2);
                loadStatistics.MessagesAward.AddWarning(message);
            }
        }
        public tgDescription Description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }
        /// <summary>
        /// Serialized as an xs:nonNegativeInteger but kept as a string, so no numeric check is made
        /// here.
        /// </summary>
        [XmlElement(DataType = "nonNegativeInteger")]
        public string CONo
        {
            get { return cONoField; }
            set { cONoField = value; }
        }
        public tgAlterBidStatus AlterBidStatus
        {
            get { return alterBidStatusField; }
            set { alterBidStatusField = value; }
        }
        /// <summary>
        /// XmlIgnore keeps this flag itself out of the XML. It only controls whether AlterBidStatus
        /// is emitted.
        /// </summary>
        [XmlIgnore]
        public bool AlterBidStatusSpecified
        {
            get { return alterBidStatusFieldSpecified; }
            set { alterBidStatusFieldSpecified = value; }
        }
        /// <summary>
        /// Written as an XML attribute of type xs:ID.
        /// </summary>
        [XmlAttribute(DataType = "ID")]
        public string ID
        {
            get { return idField; }
            set { idField = value; }
        }
        /// <summary>
        /// Adds one Text node for the remark under treeNode and builds its display markup. The root
        /// holds a first table with the header, short text, CONo and STL rows, then further tables
        /// split off from the long text, with page breaks between them. If the description allows
        /// bidder complements, the node is finally turned into an editable item.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            DataClass newNode = new DataClass(parentInfo.VatRateCenter);
            newNode.Type = NodeType.Text;
            newNode.Name = "Hinweistext";
            newNode.MyRemark = this;
            // This also overwrites the ID on the shared parentInfo, not only on the new node.
            parentInfo.ID = this.ID;
            newNode.GaebId = this.ID;

            string firstLine;
            if (this.Description != null)
            {
                // The name stays "Hinweistext" when the description gives no first line or only
                // whitespace.
                firstLine = this.Description.ShortTextFirstLinePart1(parentInfo.LoadStats, "Hinweistext: " + this.ID, false);
                if (firstLine != null && firstLine.Trim().Length > 0)
                    newNode.Name = firstLine;
            }
            // The node is added to the tree before its markup exists. minimalMarkup is assigned at
            // once and filled in place further down.
            newNode.ElementType = parentInfo.ElementType;
            //
            treeNode.AddChild(newNode);			//	in den normalen Tree einordnen
            //
            if (this.Description != null)
                newNode.StlNumber = this.Description.STLNumber();
            string shortTextFirstLine = null;
            // Joins both parts of the first short-text line for the bold header cell, while the
            // node name above uses only part 1.
            if (this.Description != null)
                shortTextFirstLine = this.Description.ShortTextFirstLinePart1(parentInfo.LoadStats, "Hinweistext: " + this.ID, false) + this.Description.ShortTextFirstLinePart2(parentInfo.LoadStats, "Hinweistext: " + this.ID, false);

            MarkupElement minimalMarkup = new MarkupElement(ElementType.Root);
            newNode.Markup = minimalMarkup;

            // Every table in this method, including the fresh ones begun when the long text
            // splits, is created with this same width row.
            MarkupElement mainTable = TableElementBuilder.Table(TableElementBuilder.TableWidthRow(120, 0, 100));
            MarkupElement stlCellNo = TableElementBuilder.CellWithMoreMargin("Hinweistext");
            stlCellNo.MarkupType = MarkupElementType.ItemType;
            // Both branches build a three-cell row so the column layout stays the same. Only the
            // middle cell differs: bold text, or empty.
            if (shortTextFirstLine != null && shortTextFirstLine.Length > 0)
            {
                MarkupElement stlBoldInner = MarkupElement.Span(shortTextFirstLine, "font-weight:bold;");
                MarkupElement stlBoldCell = new MarkupElement(ElementType.td);
                stlBoldCell.Style = "margin-top:5;";
                stlBoldCell.Children.Add(stlBoldInner);
                MarkupElement secondLine = TableElementBuilder.Row(stlCellNo, stlBoldCell, TableElementBuilder.CellWithMoreMargin(""));
                mainTable.Children.Add(secondLine);
            }
            else
            {
                MarkupElement secondLine = TableElementBuilder.Row(stlCellNo, TableElementBuilder.CellWithMoreMargin(""), TableElementBuilder.CellWithMoreMargin(""));
                mainTable.Children.Add(secondLine);
            }
            if (this.Description != null)
            {
                List<string> otherLines = this.Description.ShortTextOtherLines(parentInfo.LoadStats, "Hinweistext: " + this.ID, false);
                // Each further short-text line gets its own row, with its text in the bold middle
                // cell, tagged OutlineTextMulti.
                foreach (string traversedData in otherLines)
                {
                    MarkupElement otherLinesRow = TableElementBuilder.Row(TableElementBuilder.Cell(""), TableElementBuilder.Cell(traversedData, "", "font-weight:bold;"), TableElementBuilder.Cell(""));
                    otherLinesRow.MarkupType = MarkupElementType.OutlineTextMulti;
                    mainTable.Children.Add(otherLinesRow);
                }
            }

            // Example: CONo "3" adds a row whose first cell reads "Nachtrag 3". An empty or null
            // CONo adds no row.
            if (!string.IsNullOrEmpty(CONo))
            {
                MarkupElement conoCell = TableElementBuilder.Cell(string.Format("Nachtrag {0}",
                                                  CONo), "margin-top:2;", "");
                MarkupElement CONoRow = TableElementBuilder.Row(conoCell, TableElementBuilder.CellWithMargin(""), TableElementBuilder.CellWithMargin(""));
                CONoRow.MarkupType = MarkupElementType.ItemType;
                mainTable.Children.Add(CONoRow);
            }

            // The STL row is only added when the description gave a non-empty STL number.
            if (newNode.StlNumber != null && newNode.StlNumber.Length > 0)
            {
                MarkupElement StlCell = TableElementBuilder.Row(TableElementBuilder.CellWithMargin(""), TableElementBuilder.CellWithMargin(newNode.StlNumber), TableElementBuilder.CellWithMargin(""));
                StlCell.MarkupType = MarkupElementType.CtlgNo;
                mainTable.Children.Add(StlCell);
            }

            // markup is the middle cell now being filled with long text. pos and units are its
            // empty side cells. All three are replaced each time a row is closed.
            MarkupElement markup = new MarkupElement(ElementType.td);
            markup.Style = "margin-top:2;";
            MarkupElement pos = TableElementBuilder.CellWithMargin("");
            MarkupElement units = TableElementBuilder.CellWithMargin("");

            if (this.Description != null)
            {
                var markupElementsLongTextText = this.Description.MarkupElements(parentInfo);
                MarkupElement shortText = MarkupElement.Span(newNode.Name, "font-weight:bold;");
                MarkupElement stlNot = new MarkupElement(ElementType.td);
                MarkupElement bla = new MarkupElement(ElementType.div);
                stlNot.Children.Add(bla);
                bla.Children.Add(shortText);
                // ShortTextMarkup is the div holding the bold name, and ShortTextString repeats
                // the same name as plain text.
                newNode.ShortTextMarkup = bla;
                newNode.ShortTextString = newNode.Name;
                // Uses LoadStatistics.GetDummy() instead of parentInfo.LoadStats, so anything this
                // call reports goes to that object rather than to the caller's statistics.
                newNode.LongTextString = StringHelper.StringListFusion(this.Description.LongTextStrings(WinGAEB.LoadStatistics.LoadStatistics.GetDummy(), "Hinweistext: " + this.ID));
                // LongTextMarkup is only set when there are at least two long-text elements.
                if (markupElementsLongTextText != null && markupElementsLongTextText.Count > 1)
                { 
                    newNode.LongTextMarkup = new MarkupElement(ElementType.Root);
                    newNode.LongTextMarkup.Children.AddRange(markupElementsLongTextText);
                }
                int i = 0;
                // The first element's types become the starting types of the first cell. Unknown
                // is used when there are no elements.
                EditableMarkupElementType currentEditableType = (markupElementsLongTextText.Count > 0 ? markupElementsLongTextText[0].EditableMarkupTypeRaw : EditableMarkupElementType.Unknown);
                MarkupElementType currentMarkupType = markupElementsLongTextText.Count > 0 ? markupElementsLongTextText[0].MarkupType : MarkupElementType.Unknown;
                markup.EditableMarkupType = currentEditableType;
                markup.MarkupType = currentMarkupType;
                // Groups consecutive long-text elements into cells. A cell closes when the
                // editable or markup type changes, always at a page break, and after more than ten
                // elements at a br or p. Example: twelve elements of one type whose eleventh is a
                // br. At the br i is 11, so the first ten are closed into a row, the br is
                // dropped, i becomes 0, and the twelfth starts a new cell with i at 1.
                foreach (MarkupElement item in markupElementsLongTextText)
                {
                    i++;
                    bool generateNewCell = false;
                    bool generateNextCell = false;
                    bool newRow = false;
                    EditableMarkupElementType newType = item.EditableMarkupTypeRaw;
                    MarkupElementType newmType = item.MarkupType;
                    // On a type change the closing cell keeps the old types, and the new current
                    // types go to the cell opened below.
                    if (currentEditableType != newType || currentMarkupType != newmType)
                    {
                        generateNewCell = true;
                        markup.EditableMarkupType = currentEditableType;
                        markup.MarkupType = currentMarkupType;
                        currentEditableType = newType;
                        currentMarkupType = newmType;
                    }
                    //
                    if (item.Type == ElementType.pbr)
                    {
                        generateNewCell = true;
                        newRow = true;
                        generateNextCell = true;
                    }
                    else
                    {
                        // i counts elements since the last split, and it is raised before this
                        // test. So br and p only split once the current cell already holds ten
                        // elements.
                        if (i > 10)
                            switch (item.Type)
                            {
                                case ElementType.br:
                                    generateNewCell = true;
                                    newRow = true;
                                    break;
                                // A p splits without newRow, so the p itself becomes the first
                                // element of the new cell.
                                case ElementType.p:
                                    generateNewCell = true;
                                    break;
                                default:
                                    break;
                            }
                    }
                    if (generateNewCell)
                    {
                        // Closing a cell ends the whole current table. The row goes into
                        // mainTable, mainTable goes into the root, and a new table is begun. The
                        // first split therefore also closes the header table.
                        MarkupElement LangtextZeile = TableElementBuilder.Row(pos, markup, units);
                        LangtextZeile.EditableMarkupType = markup.EditableMarkupTypeRaw;
                        LangtextZeile.MarkupType = markup.MarkupType;
                        mainTable.Children.Add(LangtextZeile);
                        minimalMarkup.Children.Add(mainTable);
                        markup = new MarkupElement(ElementType.td);
                        markup.EditableMarkupType = currentEditableType;
                        markup.MarkupType = currentMarkupType;
                        // Side cells after the first split are plain Cell("") rather than
                        // CellWithMargin.
                        pos = TableElementBuilder.Cell("");
                        units = TableElementBuilder.Cell("");
                        mainTable = TableElementBuilder.Table(TableElementBuilder.TableWidthRow(120, 0, 100));
                        i = 0;
                    }
                    // A page break is placed straight into the root, between the closed table and
                    // the next one, and never inside a cell.
                    if (generateNextCell)
                        minimalMarkup.Children.Add(item);
                    // Page breaks, and br elements that caused a split, are left out of the cell
                    // contents.
                    if (!newRow)
                        markup.Children.Add(item);
                }
                //	vergessene Kollegen einsammeln
            }
            {
                // This block runs even without a description. It closes the last open cell, which
                // may be empty if the final element caused a split, and adds the last table to the
                // root.
                MarkupElement langtextZeile = TableElementBuilder.Row(pos, markup, units);
                langtextZeile.EditableMarkupType = markup.EditableMarkupTypeRaw;
                langtextZeile.MarkupType = markup.MarkupType;
                mainTable.Children.Add(langtextZeile);
                minimalMarkup.Children.Add(mainTable);

                //
                //	Für Hinweistexte die Bietertextergänzungen erlauben:
                //
                if (this.Description != null)
                {
                    // Unlike the constructor, this passes parentInfo to WantMerge.
                    if (this.Description.WantMerge(parentInfo))
                    {
                        newNode.Type = NodeType.OtherEditable;
                        newNode.ContainedEditType = WinGAEB.ContainsEditableMarkupElementType.ContainsEmptyBidderComplement;
                        // Flags the node as holding a bidder complement (BTE) and gives it zero
                        // own prices and a single fillable item.
                        newNode.PosFlags |= DataClass.POS_FLAG_TYPE.BTE;
                        newNode.OwnPrices = new PositionPrices(0, null);
                        newNode.OwnFillableItems = 1;
                        newNode.OwnPositions = 0;	//	nur eine Positionsnummer pro Position
                        // The item counts as open unless the finished markup reports valid
                        // content.
                        newNode.OwnOpenFillableItems = newNode.Markup.ContentIsValid ? 0 : 1;
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when there is no description or when the description's Separate returns
        /// null. Only the description and ID are copied. CONo and AlterBidStatus keep their
        /// defaults, and IndexDuringMerge stays -1.
        /// </summary>
        public tgRemark Separate(bool reduced)
        {
            tgRemark result = null;
            if (this.descriptionField != null)
            {
                tgDescription selArtDescription = this.descriptionField.Separate(reduced);
                if (selArtDescription != null)
                {
                    result = new tgRemark();
                    result.descriptionField = selArtDescription;
                    result.idField = this.idField;
                }
            }
            return result;
        }
        /// <summary>
        /// Merges only when both remarks have a description and both descriptions allow bidder
        /// complements. Otherwise nothing changes. The quoted label is passed on to the
        /// description's Merge.
        /// </summary>
        public void Merge(tgRemark x84Item, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (this.Description != null && x84Item.Description != null)
                if (this.Description.WantMerge(null) && x84Item.Description.WantMerge(null))
                    this.Description.Merge(x84Item.Description, loadStatistics, "\"Hinweistext\"");
        }
        /// <summary>
        /// Returns null when there is no description.
        /// </summary>
        public string IdOfFirstBidderComplement()
        {
            string result = null;
            if (descriptionField != null)
                result = descriptionField.IdOfFirstBidderComplement();
            return result;
        }
        /// <summary>
        /// Returns null, not an empty list, when there is no description.
        /// </summary>
        public List<string> IdsOfBidderComplements()
        {
            List<string> result = null;
            if (descriptionField != null)
                result = descriptionField.IdsOfBidderComplements();
            return result;
        }
        /// <summary>
        /// This and the two overloads below give false when there is no description.
        /// </summary>
        public bool HasBidderComplement()
        {
            bool result = false;
            if (descriptionField != null)
                result = descriptionField.HasBidderComplement();
            return result;
        }
        public bool HasBidderComplement(string sID)
        {
            bool result = false;
            if (descriptionField != null)
                result = descriptionField.HasBidderComplement(sID);
            return result;
        }
        public bool HasBidderComplements(List<string> sIDs)
        {
            bool result = false;
            if (this.Description != null)
                result = Description.HasBidderComplements(sIDs);
            return result;
        }
        /// <summary>
        /// A Langtext export adds an "HT" line whose text comes from the fused short-text strings,
        /// followed by the description's own export lines. Without a description it logs W2109 to
        /// both logs and leaves only the header line. A Bieterangabe export adds a second "HT" line
        /// plus the bidder complement lines, so asking for both gives two header lines.
        /// </summary>
        public void GetExcelExport(ExportOrder toExport, WinGAEB.LoadStatistics.LoadStatistics loadStatistics, ExcelExportData export)
        {
            if ((toExport.DetailsToExport & ExportType.Langtext) == ExportType.Langtext)
            {
                ExcelExportLine line = new ExcelExportLine();
                line.OZ = "HT";
                line.Descr = "Hinweistext";
                export.Add(line);
                if (this.Description != null)
                {
                    line.Text = StringHelper.StringListFusion(this.Description.ShortTextStrings(loadStatistics, "Hinweistext: " + this.ID));
                    export.AddRange(this.Description.GetExcelExport(loadStatistics, "Hinweistext: " + this.ID));
                }
                else
                {
                    const string logWarning = "Hinweistext ohne Beschreibung";
                    var messageSource = new tMessageSource(null, ID);
                    var message = new tMessage(  "W2109", "GAEB_DA_XML.Convert", 
                                                                                "GaebXmlData.tgRemark", 
                                                                                "GetExcelExport",
                                                                                "Warning", logWarning,
                                                                                logWarning, messageSource);
                    loadStatistics.AddWarning(logWarning);
                    loadStatistics.MessagesAward.AddWarning(message);
                }
            }
            if (this.Description != null && (toExport.DetailsToExport & ExportType.Bieterangabe) != 0)
            {
                ExcelExportLine line = new ExcelExportLine();
                line.OZ = "HT";
                line.Descr = "Hinweistext";
                line.Text = StringHelper.StringListFusion(this.Description.ShortTextStrings(loadStatistics, "Hinweistext: " + this.ID));
                export.Add(line);
                export.AddRange(this.Description.GetExcelExportBidderComplement(loadStatistics, "Hinweistext: " + this.ID));
            }
        }
        /// <summary>
        /// Excel import lines are never taken by a remark. This always returns None and changes
        /// nothing.
        /// </summary>
        public ImportedDetail ImportExcelLine(ExcelImportLine line, bool DA86OpenForEditing)
        {
            ImportedDetail result = ImportedDetail.None;
            return result;
        }
        /// <summary>
        /// Gives true only when the line's OzSubstituteID names a bidder complement of this remark
        /// and the line carries at least one complement. The description then does the import and
        /// decides the result.
        /// </summary>
        public bool ImportDA90Line(DA90ImportLine line, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            bool result = false;
            if (line.OzSubstituteID != null && this.HasBidderComplement(line.OzSubstituteID))
            {
                if (line.BidderComplement != null && line.BidderComplement.Count > 0)
                {
                    if (this.Description != null)
                    {
                        result = this.Description.ImportDA90Line(line, loadStatistics);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Builds a GAEB 90 remark node for the D84 export. The node is attached to parent only
        /// when the description returns at least one bidder complement, so remarks without
        /// complements are left out of this export.
        /// </summary>
        public void GetD84Export(GAEB90ExportNode parent, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            try
            {

                GAEB90ExportHinweistextNode newNode = new GAEB90ExportHinweistextNode();
                bool wasBct = false;
                if (this.Description != null)
                {
                    if (this.Description.HasBidderComplement())
                    {
                        var tcs = this.Description.BidderComplements(loadStatistics, "Hinweistext: " + this.ID);
                        if (tcs != null && tcs.Count > 0)
                        {
                            newNode.TB = true;
                            wasBct = true;
                            foreach (var item in tcs)
                            {
                                newNode.AddBidderComplementLine(item._id, item._content);
                            }
                        }
                    }
                }
                if (wasBct)
                {
                    parent.AddChild(newNode);
                    // An STL number is only written for a node that was attached. Type StLB or
                    // StLK sets the matching flag, other types set neither, and an unspecified
                    // type counts as StLB.
                    if (this.Description != null && this.Description.Item != null && this.Description.Item is tgStLNo)
                    {
                        tgStLNo item1 = this.Description.Item as tgStLNo;
                        if (item1.TypeSpecified)
                        {
                            switch (item1.Type)
                            {
                                case tgStLNoType.StLB:
                                    newNode.StLB = true;
                                    newNode.Stlnr = item1.Value;
                                    break;
                                case tgStLNoType.StLK:
                                    newNode.STLK = true;
                                    newNode.Stlnr = item1.Value;
                                    break;
                            }
                        }
                        else
                        {
                            newNode.StLB = true;
                            newNode.Stlnr = item1.Value;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                const string logError = "Fehler beim Speichern eines Hinweistextes";
                string message = logError + "[nl]" + StringHelper.Message(e, 3);
                var messageSource = new tMessageSource(null, ID);
                var awardMessage = new tMessage(  "E1133", "GAEB_DA_XML.Convert", 
                                                                    "GaebXmlData.tgRemark", 
                                                                    "GetD84Export", 
                                                                    "Error", "Exception",
                                                                     message, messageSource);
                // The error is recorded as fatal and goes into MessagesQuote, while the D83 path
                // records into MessagesAward.
                loadStatistics.AddFatalError(message);
                loadStatistics.MessagesQuote.AddError(awardMessage);
            }
        }
        /// <summary>
        /// Returns a new remark with a reduced description and either the same or a fresh ID,
        /// depending on parentInfo.ConserveIDs. CONo and AlterBidStatus are not carried over. After
        /// an exception, the partly filled result is still returned and the error is logged as
        /// fatal E1134.
        /// </summary>
        public tgRemark GetReducedXML(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, InfoClass parentInfo)
        {
            tgRemark result = new tgRemark();
            try
            {
                if (this.descriptionField != null)
                    result.Description = this.descriptionField.GetReducedXML(loadStatistics, "Remark ID: " + idField);
                if (parentInfo.ConserveIDs)
                    result.ID = this.ID;
                else
                    result.ID = tgGAEB.BuildAwardUniqueID("");
            }
            catch (System.Exception ex)
            {
                string message = StringHelper.Message(ex, 3);
                loadStatistics.AddFatalError(message);
                var messageSource = new tMessageSource(parentInfo.OZ, parentInfo.ID);
                var awardMessage = new tMessage(   "E1134", "GAEB_DA_XML.Convert",
                                                                "GaebXmlData.tgRemark",
                                                                "GetReducedXML()", "Error", "Exception",
                                                                message, messageSource);
                loadStatistics.MessagesAward.AddError(awardMessage);
            }
            return result;
        }
        /// <summary>
        /// Exportiert den Hinweistext als eigenen Knoten in die LV-Gruppe.
        /// Je nach Art der Textergänzung wird TB (Bieter) oder TA gesetzt.
        /// </summary>
        /// <param name="lvGruppe"></param>
        /// <param name="loadStatistics"></param>
        public void GetD83Export(GAEB90ExportLVGruppeNode lvGruppe, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            try
            {
                GAEB90ExportHinweistextNode newNode = new GAEB90ExportHinweistextNode();
                lvGruppe.AddChild(newNode);
                if (this.Description != null)
                {
                    tgTextComplementKind? result = null;
                    result = this.Description.GetD83Export(newNode, loadStatistics, "Hinweistext: " + this.ID);
                    if (result.HasValue)
                    {
                        tgTextComplementKind? temp = result;
                        if (temp.GetValueOrDefault() == tgTextComplementKind.Bidder && temp.HasValue)
                        {
                            newNode.TB = true;
                        }
                        else
                        {
                            newNode.TA = true;
                        }
                    }
                }
                // Same STL rules as in GetD84Export: StLB or StLK set their flag, and an
                // unspecified type counts as StLB.
                if (this.Description != null && this.Description.Item != null && this.Description.Item is tgStLNo)
                {
                    tgStLNo item = this.Description.Item as tgStLNo;
                    if (item.TypeSpecified)
                    {
                        switch (item.Type)
                        {
                            case tgStLNoType.StLB:
                                newNode.StLB = true;
                                newNode.Stlnr = item.Value;
                                break;
                            case tgStLNoType.StLK:
                                newNode.STLK = true;
                                newNode.Stlnr = item.Value;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        newNode.StLB = true;
                        newNode.Stlnr = item.Value;
                    }
                }
            }
            catch (System.Exception e)
            {
                const string logError = "Fehler beim Speichern eines Hinweistextes";
                string message = logError + "[nl]" + StringHelper.Message(e, 3);
                loadStatistics.AddFatalError(message);
                var messageSource = new tMessageSource(null, ID);
                var awardMessage = new tMessage(  "E1135", "GAEB_DA_XML.Convert", 
                                                                    "GaebXmlData.tgRemark", 
                                                                    "GetD83Export()", "Error", "Exception",
                                                                    message, messageSource);
                loadStatistics.MessagesAward.AddError(awardMessage);
            }
        }
        /// <summary>
        /// Uses BuildAwardUniqueNewID, while the constructor and GetReducedXML use
        /// BuildAwardUniqueID("").
        /// </summary>
        public void SetNewId()
        {
            this.idField = tgGAEB.BuildAwardUniqueNewID();
        }
    }
}
