/*
 * Holds the project information block of the XML document as a serializable type: project name and
 * label, description, currency, bidder-communication and alternative-bid permissions,
 * question/answer list, additional texts and unit-price fraction digits. UpdateTree renders it as
 * a "Projektdaten" header node and pushes the permission and digit settings onto the parent
 * InfoClass. Merge folds another instance's communications into this one, while GetReducedXML and
 * Separate build new, stripped-down instances for output. AddX86BillMarker and
 * ContainsX86BillMarker place and detect the allowance marker entry from tgCommunication in the
 * communication list.
 */
using GaebXmlData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.ImExport;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace GaebXmlData
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public class tgPrjInfo : object, IXml2Tree
    {

        private string namePrjField;

        private string lblPrjField;

        private tgFText descripField;

        private string curField;

        private string curLblField;

        private tgYesNo bidCommPermField;

        /// <summary>
        /// Paired with bidCommPermField by XmlSerializer's Specified naming convention: BidCommPerm
        /// is written only when this is true, and UpdateTree treats false as "not stated".
        /// </summary>
        private bool bidCommPermFieldSpecified;

        private tgYes alterBidPermField;

        /// <summary>
        /// Same Specified pairing for alterBidPermField; while false, AlterBidPerm is not written.
        /// </summary>
        private bool alterBidPermFieldSpecified;

        private tgCommunication[] communicationField;

        private tgAddText[] addTextField;

        /// <summary>
        /// Kept as a string holding an XML integer; UpdateTree only tests it for the exact text
        /// "2".
        /// </summary>
        private string uPFracDigField;

        /// <summary>
        /// NamePrj starts as an empty string rather than null, so the label fallback in
        /// GetReducedXML is reached only after NamePrj has been set to null; the two permission
        /// values are defaults that stay unwritten while their Specified flags are false.
        /// </summary>
        public tgPrjInfo()
        {
            this.namePrjField = "";
            this.lblPrjField = null;
            this.descripField = null;
            this.curField = null;
            this.curLblField = null;
            this.bidCommPermField = tgYesNo.No;
            this.bidCommPermFieldSpecified = false;
            this.alterBidPermField = tgYes.Yes;
            this.alterBidPermFieldSpecified = false;
            this.communicationField = null;
            this.addTextField = null;
            this.uPFracDigField = null;
        }

        /// <summary>
        /// Kopierkonstruktor
        /// </summary>
        /// <param name="src">Quelle</param>
        public tgPrjInfo(tgPrjInfo src)
            : this() {
            this.namePrjField = src.namePrjField;
            this.lblPrjField = src.lblPrjField;
            if (src.Descrip != null)
                this.Descrip = new tgFText(src.Descrip);
            this.curField = src.curField;
            this.curLblField = src.curLblField;
            this.bidCommPermField = src.bidCommPermField;
            this.bidCommPermFieldSpecified = src.bidCommPermFieldSpecified;
            this.alterBidPermField = src.alterBidPermField;
            this.alterBidPermFieldSpecified = src.alterBidPermFieldSpecified;
            // Each non-null entry is copied into the next free slot, so entries after a skipped
            // null move forward while the new array keeps the source length.
            if (src.communicationField != null &&
                src.communicationField.Length > 0) {
                this.communicationField = new tgCommunication[src.communicationField.Length];
                int i = 0;
                foreach (tgCommunication p in src.communicationField)
                    if (!ReferenceEquals(p, null))
                        this.communicationField[i++] = new tgCommunication(p);
            }
            // Same copy rule as for communications: non-null additional texts are copied in order
            // to the front of an array of the source length.
            if (src.addTextField != null &&
                src.addTextField.Length > 0) {
                this.addTextField = new tgAddText[src.addTextField.Length];
                int i = 0;
                foreach (tgAddText p in src.addTextField)
                    if (p != null)
                        this.addTextField[i++] = new tgAddText(p);
            }
            if (src.uPFracDigField != null)
                this.uPFracDigField = src.uPFracDigField;
        }

        /// <summary>
        /// Wert-Gleichheitsoperator
        /// </summary>
        /// <param name="op1">linker Wert</param>
        /// <param name="op2">rechter Wert</param>
        /// <returns>true, wenn Wert gleich</returns>
        public static bool operator ==(tgPrjInfo op1, tgPrjInfo op2)
        {
            // Two nulls are equal and one null is unequal; otherwise every field check below must
            // hold. Communication arrays must have equal length and equal entries at each index
            // under tgCommunication value equality, and the loop stops at the first mismatch.
            if (ReferenceEquals(op1, null) || ReferenceEquals(op2, null)) return ReferenceEquals(op1, op2);
            bool cond1 = ((op1.namePrjField == null && op2.namePrjField == null) ||
                          (op1.namePrjField != null && op2.namePrjField != null && op1.namePrjField == op2.namePrjField));
            bool cond2 = ((op1.lblPrjField == null && op2.lblPrjField == null) ||
                          (op1.lblPrjField != null && op2.lblPrjField != null && op1.lblPrjField == op2.lblPrjField));
            bool cond3 = ((op1.descripField == null && op2.descripField == null) ||
                          (op1.descripField != null && op2.descripField != null && ReferenceEquals(op1.descripField, op2.descripField)));
            bool cond4 = ((op1.curField == null && op2.curField == null) ||
                          (op1.curField != null && op2.curField != null && op1.curField == op2.curField));
            if (op1.curLblField != null || op2.curLblField != null)
                if (op1.curLblField != null && op2.curLblField != null) { Boolean x = (op1.curLblField == op2.curLblField); }
            // Enum values and their Specified flags are compared separately, so two instances with
            // the same value but different flags are unequal.
            bool cond5 = (op1.bidCommPermField == op2.bidCommPermField);
            bool cond6 = (op1.bidCommPermFieldSpecified == op2.bidCommPermFieldSpecified);
            bool cond7 = (op1.alterBidPermField == op2.alterBidPermField);
            bool cond8 = (op1.alterBidPermFieldSpecified == op2.alterBidPermFieldSpecified);
            bool cond9 = ((op1.communicationField == null && op2.communicationField == null) ||
                          (op1.communicationField != null && op2.communicationField != null && op1.communicationField.Length == op2.communicationField.Length));
            if (cond9 && op1.communicationField != null && op1.communicationField.Length > 0)
                for (int i = 0; i < op1.communicationField.Length && cond9 != false; i++)
                    cond9 = (op1.communicationField[i] == op2.communicationField[i]);
            bool cond10 = ((op1.addTextField == null && op2.addTextField == null) ||
                           (op1.addTextField != null && op2.addTextField != null && op1.addTextField.Length == op2.addTextField.Length));
            if (cond10 && op1.addTextField != null && op1.addTextField.Length > 0)
                for (int i = 0; i < op1.addTextField.Length && cond10 != false; i++)
                    cond10 = ReferenceEquals(op1.addTextField[i], op2.addTextField[i]);
            bool cond11 = ((op1.uPFracDigField == null && op2.uPFracDigField == null) ||
                          (op1.uPFracDigField != null && op2.uPFracDigField != null && op1.uPFracDigField == op2.uPFracDigField));
            return (cond1 && cond2 && cond3 && cond4 && cond5 && cond6 &&
                    cond7 && cond8 && cond9 && cond9 && cond10 && cond11);
        }

        public static bool operator !=(tgPrjInfo op1, tgPrjInfo op2)
        {
            return !(op1 == op2);
        }

        #region IXml2Tree Members

        /// <remarks/>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            // The header node is built only when name or label is non-empty; an exception while
            // building it is logged and does not stop the permission and digit settings below from
            // being applied.
            if ((this.NamePrj != null && this.NamePrj.Length > 0) || (this.LblPrj != null && this.LblPrj.Length > 0)) {
                try {
                    DataClass prjInfoNode = new DataClass(parentInfo.VatRateCenter);
                    prjInfoNode.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
                    prjInfoNode.Name = "Projektdaten";
                    treeNode.AddChild(prjInfoNode);
                    // The header markup is a root element holding a two-column table, with the
                    // additional texts appended after it.
                    MarkupElement headerMarkup = new MarkupElement(ElementType.Root);
                    prjInfoNode.ElementType = DataElementType.HeaderInfo;
                    prjInfoNode.Markup = headerMarkup;

                    MarkupElement projectTable = TableElementBuilder.TwoColumnsTable();
                    projectTable.Style = "margin-top:5;";
                    headerMarkup.Children.Add(projectTable);


                    // Title row; the right cell is left empty so the row fills both columns of the
                    // table.
                    MarkupElement labelRow = TableElementBuilder.Row(
                        TableElementBuilder.Cell("Projektdaten:", null, "font-size:large;font-weight:bold;"),
                        TableElementBuilder.Cell(""));
                    projectTable.Children.Add(labelRow);

                    if (this.NamePrj != null && this.NamePrj.Length > 0) {
                        MarkupElement row1 = TableElementBuilder.Row(
                            TableElementBuilder.CellWithMargin("Projektname:"),
                            TableElementBuilder.CellWithMargin(this.NamePrj)
                            );
                        projectTable.Children.Add(row1);
                    }
                    if (this.LblPrj != null && this.LblPrj.Length > 0) {
                        MarkupElement row2 = TableElementBuilder.Row(
                            TableElementBuilder.CellWithMargin("Projektbezeichnung:"),
                            TableElementBuilder.CellWithMargin(this.LblPrj)
                            );
                        projectTable.Children.Add(row2);
                    }

                    if (this.Descrip != null) {
                        // The description goes in the right column beside an empty left cell,
                        // built from the markup elements of the tgFText.
                        List<MarkupElement> descrip = this.Descrip.MarkupElements(parentInfo);
                        MarkupElement descripCell = new MarkupElement(ElementType.td);
                        descripCell.Children.AddRange(descrip);
                        MarkupElement row3 = TableElementBuilder.Row(TableElementBuilder.CellWithMargin(""), descripCell);
                        projectTable.Children.Add(row3);
                    }

                    // Additional texts are appended to the root after the table, not as table
                    // rows.
                    if ((this.AddText != null) && (this.AddText.Length > 0))
                        foreach (tgAddText at in this.AddText) {
                            headerMarkup.Children.AddRange(at.MarkupElements(parentInfo));
                        }
                }
                catch (Exception e) {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgPrjInfo::UpdateTree()", e);
                }
            }
            if (Cur != null) { int x = Cur.Length; } // not handled as this tag isn't allowed
            if (CurLbl != null) { int x = CurLbl.Length; } // not handled as this tag isn't allowed

            // BidCommPermitted is three-state: null when the element was not given, false for No,
            // and true for any other value.
            if (BidCommPermSpecified)
                parentInfo.BidCommPermitted = (this.BidCommPerm == tgYesNo.No) ? false : true;
            else
                parentInfo.BidCommPermitted = null;

            // Example: "2" sets TwoDigitsEnforced to true, "3" sets it to false, and an absent
            // element sets it to null.
            if (this.uPFracDigField != null) {
                if (this.uPFracDigField == "2")
                    parentInfo.TwoDigitsEnforced = true;
                else
                    parentInfo.TwoDigitsEnforced = false;
            } else {
                parentInfo.TwoDigitsEnforced = null;
            }
        }
        #endregion

        /// <summary>
        /// Combines the communications of x84 into this list. Nothing happens when x84 has none;
        /// when this list is null or empty it takes copies of all of x84's entries.
        /// </summary>
        public void Merge(tgPrjInfo x84, LoadStatistics loadStatistics)
        {
            if (x84.communicationField != null &&
                x84.communicationField.Length > 0) {
                if (this.communicationField == null ||
                    this.communicationField.Length == 0) {
                    this.communicationField = new tgCommunication[x84.communicationField.Length];
                    int i = 0;
                    foreach (tgCommunication f in x84.communicationField)
                        this.communicationField[i++] = new tgCommunication(f);
                }
                else {
                    // Fragen können mehrfach gestellt sein, bereits beantwortete Fragen bleiben an erster Stelle.
                    // Antworten zu doppelt gestellten Fragen werden übernommen, wenn die alte Frage noch nicht beantwortet ist.
                    List<tgCommunication> ncl = new List<tgCommunication>();
                    // The loop works on copies, so the entries of the old array stay untouched
                    // until the finished list replaces the field.
                    foreach (tgCommunication m in this.communicationField)
                        ncl.Add(new tgCommunication(m));
                    foreach (tgCommunication x84item in x84.communicationField)
                    {
                        // Ist die Frage schon vorhanden?
                        Int32 n = ncl.FindIndex(new Predicate<tgCommunication>(x84item.sameQuestion));
                        if (n >= 0)
                        {   // Frage ist schon vorhanden, wenn alte nicht beantwortet ist,
                            // beantworte mit einer evtl. vorhandenen Antwort der neuen.
                            if (!ncl.Find(new Predicate<tgCommunication>(x84item.sameQuestion)).HasAnswer() && 
                                 x84item.HasAnswer())
                            {
                                ncl[n] = new tgCommunication(x84item);
                            }
                        }
                        else
                        {   // Frage ist neu, erweitere die alte Liste um die Frage
                            // New questions go to the end, so existing entries keep their
                            // positions ahead of them. A repeat of the same question later in x84
                            // then matches this added entry.
                            ncl.Add(new tgCommunication(x84item));
                        }
                    }
                    this.communicationField = ncl.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns a new instance that carries only the project name and the bid-communication
        /// fields; every other field keeps its constructor default.
        /// </summary>
        public tgPrjInfo GetReducedXML(LoadStatistics loadStatistics)
        {
            tgPrjInfo reduced = new tgPrjInfo();
            // Minimal-Variante Projektname Pflicht. Wenn gefüllt, dann übernehmen, 
            // sonst aus der projektbezeichnung schneiden (auf max 60 Zeichen reduzieren)
            if (this.namePrjField != null) {
                reduced.namePrjField = this.namePrjField;
            }
            else if (this.lblPrjField != null) {
                // Example: a 75-character label yields its first 60 characters as the name, while
                // a 40-character label is used whole; if both name and label are null, the name
                // stays "".
                if (this.lblPrjField.Length > 60) {
                    reduced.namePrjField = this.lblPrjField.Substring(0, 60);
                }
                else {
                    reduced.namePrjField = this.lblPrjField;
                }
            }
            // BestieterAngebotskommunikation angeboten ist Pflicht.
            if (this.bidCommPermFieldSpecified) {
                reduced.bidCommPermFieldSpecified = true;
                reduced.bidCommPermField = tgYesNo.No; // anfragen nicht zulässig
            }
            else {
                reduced.bidCommPermFieldSpecified = false;
                reduced.bidCommPermField = tgYesNo.No;
            }
            return reduced;
        }

        /// <summary>
        /// Returns a new instance with the project name; the label and copies of the communications
        /// are carried over only when reduced is false. Both permission flags are cleared so
        /// neither permission is written, and description, additional texts, currency and fraction
        /// digits are not carried over.
        /// </summary>
        public tgPrjInfo Separate(Boolean reduced, LoadStatistics loadStatistics)
        {
            tgPrjInfo separated = new tgPrjInfo();
            if (this.namePrjField != null) {
                separated.namePrjField = this.namePrjField;
            }
            if (this.lblPrjField != null && !reduced) {
                separated.lblPrjField = this.lblPrjField;
            }
            separated.bidCommPermFieldSpecified = false;
            separated.alterBidPermFieldSpecified = false;
            if (this.communicationField != null &&
                this.communicationField.Length > 0 && !reduced) {
                separated.communicationField = new tgCommunication[this.communicationField.Length];
                int i = 0;
                // Same copy rule as in the copy constructor: non-null entries fill the array from
                // the front.
                foreach (tgCommunication f in this.communicationField)
                    if (!ReferenceEquals(f, null))
                        separated.communicationField[i++] = new tgCommunication(f);
            }
            return separated;
        }

        /// <summary>
        /// Appends the allowance marker at the end unless any entry already is one, so repeated
        /// calls add it only once; a null or empty list becomes a list holding just the marker.
        /// </summary>
        public void AddX86BillMarker()
        {
            tgCommunication mk = tgCommunication.BuildAllowanceMarker();

            if (this.communicationField != null && this.communicationField.Length > 0) {
                if (!ContainsX86BillMarker()) {
                    List<tgCommunication> lst =
                            this.communicationField.ToList<tgCommunication>();
                    lst.Add(mk);
                    this.communicationField = lst.ToArray();
                }
            }
            else {
                this.communicationField = new tgCommunication[] { mk };
            }
        }

        /// <summary>
        /// True as soon as any entry's question starts with the marker text; a null or empty list
        /// gives false.
        /// </summary>
        public Boolean ContainsX86BillMarker()
        {
            Boolean containing = false;

            if (this.communicationField != null
                && this.communicationField.Length > 0) {
                foreach (tgCommunication comm in this.communicationField) {
                    if (comm.IsAllowanceMarker()) {
                        containing = true;
                        break;
                    }
                }
            }

            return containing;
        }

        /// <summary>
        /// Only the project name and label are passed on to the award header data.
        /// </summary>
        public void GetExcelExportHeaderData(ExcelExportHeaderData export)
        {
            export.HeaderDataDetailsAward.PrjInfoNamePrj = NamePrj;
            export.HeaderDataDetailsAward.PrjInfoLblPrj = LblPrj;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string NamePrj {
            get {
                return this.namePrjField;
            }
            set {
                this.namePrjField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblPrj {
            get {
                return this.lblPrjField;
            }
            set {
                this.lblPrjField = value;
            }
        }

        /// <remarks/>
        public tgFText Descrip {
            get {
                return this.descripField;
            }
            set {
                this.descripField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string Cur {
            get {
                return this.curField;
            }
            set {
                this.curField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CurLbl {
            get {
                return this.curLblField;
            }
            set {
                this.curLblField = value;
            }
        }

        /// <remarks/>
        public tgYesNo BidCommPerm {
            get {
                return this.bidCommPermField;
            }
            set {
                this.bidCommPermField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BidCommPermSpecified {
            get {
                return this.bidCommPermFieldSpecified;
            }
            set {
                this.bidCommPermFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgYes AlterBidPerm {
            get {
                return this.alterBidPermField;
            }
            set {
                this.alterBidPermField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlterBidPermSpecified {
            get {
                return this.alterBidPermFieldSpecified;
            }
            set {
                this.alterBidPermFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Communication")]
        public tgCommunication[] Communication {
            get {
                return this.communicationField;
            }
            set {
                this.communicationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AddText")]
        public tgAddText[] AddText {
            get {
                return this.addTextField;
            }
            set {
                this.addTextField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string UPFracDig {
            get {
                return this.uPFracDigField;
            }
            set {
                this.uPFracDigField = value;
            }
        }
    }
}
