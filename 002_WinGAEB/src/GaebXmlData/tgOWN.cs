/*
 * Holds the client data block of a GAEB XML document: the address, the DPNo and AwardNo
 * identifiers, country data and additional texts. UpdateTree adds a header node for the data tree,
 * and MarkupElements renders the same data as a table. GetReducedXML, Separate and GetX31 build
 * trimmed copies for other outputs. MergeX31 compares the identifiers of an X31 object with those
 * of an X86 object and records errors on mismatch. GetExcelExportHeaderData copies selected fields
 * into export headers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.LoadStatistics;
using WinGAEB.ImExport;

namespace GaebXmlData
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public class tgOWN : IXml2Markup
    {
        private tgAddress addressField;

        private string dPNoField;

        private string awardNoField;

        private string acctRecNoField;

        private tgCntryType cntryTypeField;

        private bool cntryTypeFieldSpecified;

        private string cntryNameField;

        private tgAddText[] addTextField;

        public tgOWN()
        {
            this.addressField = null;
            this.dPNoField = null;
            this.awardNoField = null;
            this.acctRecNoField = null;
            // CntryType defaults to EEA but stays unflagged, so it is not serialized until
            // CntryTypeSpecified is set.
            this.cntryTypeField = tgCntryType.EEA;
            this.cntryTypeFieldSpecified = false;
            this.cntryNameField = null;
            this.addTextField = null;
        }

        /// <summary>
        /// Adds one child node named "Auftraggeberdaten" to treeNode. The node is marked as a
        /// header with no prices and zero item counts. Its markup root holds a table with a bold
        /// heading row followed by the address rows. Without an address, the root stays empty.
        /// AddText is not rendered here, unlike in MarkupElements.
        /// </summary>
        public void UpdateTree (WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo)
        {
            DataClass Node = new DataClass(parentInfo.VatRateCenter);
            Node.Name = "Auftraggeberdaten";
            Node.Type = NodeType.Text;
            Node.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
            Node.OwnPrices = null;
            Node.OwnFillableItems = 0;
            Node.OwnPositions = 0;
            Node.OwnOpenFillableItems = 0;
            treeNode.AddChild(Node);

            MarkupElement mek = new MarkupElement(ElementType.Root);
            Node.ElementType = DataElementType.HeaderInfo;
            Node.Markup = mek;
            List<MarkupElement> elements = new List<MarkupElement>();

            if (Address != null)
            {
                // Changes the stored address object itself, not a copy, so the setting remains for
                // later rendering through MarkupElements.
                Address.AlwaysShowContact = false;
                List<MarkupElement> add = new List<MarkupElement>();
                MarkupElement tab = TableElementBuilder.TwoColumnsTable();
                add.Add(tab);
                MarkupElement mth = TableElementBuilder.Row(
                    TableElementBuilder.Cell(Node.Name + ":", "margin-top:5;", "font-size:large;font-weight:bold;"),
                    TableElementBuilder.Cell("", "margin-top:5;", null));
                tab.Children.Add(mth);
                tab.Children.AddRange(Address.MarkupElements(parentInfo));
                elements = add;
            }

            mek.Children.AddRange(elements);
        }

        /// <summary>
        /// The table and its heading row are always produced. Address rows go inside the table,
        /// while each additional text is appended after the table as a sibling element.
        /// </summary>
        public List<MarkupElement> MarkupElements (WinGAEB.InfoClass parentInfo)
        {
            List<MarkupElement> result = new List<MarkupElement>();

            MarkupElement table = TableElementBuilder.TwoColumnsTable();
            result.Add(table);
            MarkupElement MainHeader = TableElementBuilder.Row(
                    TableElementBuilder.Cell("Auftraggeberdaten:", "margin-top:5;", "font-size:large;font-weight:bold;"),
                    TableElementBuilder.Cell("", "margin-top:5;", null));
            table.Children.Add(MainHeader);

            if (Address != null)
            {
                table.Children.AddRange(Address.MarkupElements(parentInfo));
            }

            if (AddText != null && AddText.Length > 0)
            {
                foreach (tgAddText ot in AddText)
                {
                    result.AddRange(ot.MarkupElements(parentInfo));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a new object with a cloned address, stripped of extra names, items, contact,
        /// phone, fax, email, VATID and bank details. Only DPNo and AwardNo are carried over;
        /// AcctRecNo, country data and AddText are dropped.
        /// </summary>
        public tgOWN GetReducedXML(LoadStatistics loadStatistics)
        {
            tgOWN OWN = new tgOWN();
            if (Address != null)
            {
                OWN.Address = new tgAddress(Address);
                OWN.Address.Name3 = null;
                OWN.Address.Name4 = null;
                OWN.Address.Items = null;
                OWN.Address.Contact = null;
                OWN.Address.Phone = null;
                OWN.Address.Fax = null;
                OWN.Address.Email = null;
                OWN.Address.VATID = null;
                OWN.Address.Bank = null;
                // A missing postal code becomes an empty string, which XmlSerializer still writes
                // as an element, whereas a null would be omitted.
                if (string.IsNullOrEmpty(OWN.Address.PCode))
                {
                    OWN.Address.PCode = "";
                }
            }
            OWN.DPNo = DPNo;
            OWN.AwardNo = AwardNo;
            return OWN;
        }

        /// <summary>
        /// Returns a new object holding only a copy of the address; every other field keeps its
        /// constructor default.
        /// </summary>
        public tgOWN Separate()
        {
            tgOWN OWN = new tgOWN();
            OWN.Address = new tgAddress(Address);
            return OWN;
        }

        /// <summary>
        /// The address is converted through tgAddress.GetX31. The AddText array reference is shared
        /// with this object rather than copied.
        /// </summary>
        public tgOWN GetX31(bool reduced)
        {
            tgOWN OWN = new tgOWN();
            if (Address != null)
            {
                OWN.Address = Address.GetX31();
            }
            OWN.addTextField = AddText;
            return OWN;
        }

        /// <summary>
        /// A mismatch is raised only when x31 has a value and x86's value is empty or different. An
        /// empty x31 value never mismatches. For example, x31 AwardNo "A1" with x86 "" is a
        /// mismatch, but x31 "" with x86 "A1" is not. If either object is null, nothing is
        /// reported. loadStatistics must be non-null whenever a mismatch occurs.
        /// </summary>
        public static void MergeX31(tgOWN x86, tgOWN x31, LoadStatistics loadStatistics)
        {
            bool awardMismatch = false;
            bool dpNoMismatch = false;
            if ((x86 != null) && (x31 != null))
            {
                if (!string.IsNullOrEmpty(x31.AwardNo))
                {
                    if (!string.IsNullOrEmpty(x86.AwardNo))
                    {
                        // The != operator on strings compares ordinally and is case-sensitive, so
                        // "a1" and "A1" count as different.
                        if (x86.AwardNo != x31.AwardNo)
                        {
                            awardMismatch = true;
                        }
                    }
                    else
                    {
                        awardMismatch = true;
                    }
                }
                if (!string.IsNullOrEmpty(x31.DPNo))
                {
                    if (!string.IsNullOrEmpty(x86.DPNo))
                    {
                        if (x86.DPNo != x31.DPNo)
                        {
                            dpNoMismatch = true;
                        }
                    }
                    else
                    {
                        dpNoMismatch = true;
                    }
                }
            }

            // Each mismatch is recorded twice: as a plain error text, and as a tMessage in
            // MessagesQuote with code E1214 for AwardNo or E1215 for DPNo.
            if (awardMismatch)
            {
                string txt = "Die Vergabenummer <AwardNo> der Abrechnung entpricht nicht der Vergabenummer des Auftrags. "
                    + "Bitte prüfen Sie, ob die Abrechnung wirklich zu diesem Auftrag gehört.";
                loadStatistics.AddError(txt);
                tMessage m = new tMessage(
                    "E1214",
                    "GAEB_DA_XML.Convert",
                    "GaebXmlData.tgOWN",
                    "MergeX31()",
                    "Error",
                    "AwardNo Mismatch",
                    txt,
                    null);
                loadStatistics.MessagesQuote.AddError(m);
            }
            if (dpNoMismatch)
            {
                string txt = "Die DV-Nummer <DPNo> der Abrechnung entpricht nicht der DV-Nummer des Auftrags. "
                    + "Bitte prüfen Sie, ob die Abrechnung wirklich zu diesem Auftrag gehört.";
                loadStatistics.AddError(txt);
                tMessage m = new tMessage(
                    "E1215",
                    "GAEB_DA_XML.Convert",
                    "GaebXmlData.tgOWN",
                    "MergeX31()",
                    "Error",
                    "DpNo Mismatch",
                    txt,
                    null);
                loadStatistics.MessagesQuote.AddError(m);
            }
        }

        /// <summary>
        /// The award header receives AwardNo plus name, street, postal code and city when an
        /// address exists. The offer overload below receives only AwardNo.
        /// </summary>
        public void GetExcelExportHeaderData (ExcelExportHeaderDataDetailsAward ex)
        {
            ex.OWNAwardNo = AwardNo;
            if (Address != null)
            {
                ex.OWNAddressName1 = Address.Name1;
                ex.OWNAddressStreet = Address.Street;
                ex.OWNAddressPcode = Address.PCode;
                ex.OWNAddressCity = Address.City;
            }
        }

        public void GetExcelExportHeaderData (ExcelExportHeaderDataDetailsOffer ex)
        {
            ex.OWNAwardNo = AwardNo;
        }

        public tgAddress Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        [XmlElementAttribute(DataType = "normalizedString")]
        public string DPNo
        {
            get
            {
                return this.dPNoField;
            }
            set
            {
                this.dPNoField = value;
            }
        }

        [XmlElementAttribute(DataType = "normalizedString")]
        public string AwardNo
        {
            get
            {
                return this.awardNoField;
            }
            set
            {
                this.awardNoField = value;
            }
        }

        [XmlElementAttribute(DataType = "normalizedString")]
        public string AcctRecNo
        {
            get
            {
                return this.acctRecNoField;
            }
            set
            {
                this.acctRecNoField = value;
            }
        }

        public tgCntryType CntryType
        {
            get
            {
                return this.cntryTypeField;
            }
            set
            {
                this.cntryTypeField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CntryTypeSpecified
        {
            get
            {
                return this.cntryTypeFieldSpecified;
            }
            set
            {
                this.cntryTypeFieldSpecified = value;
            }
        }

        [XmlElementAttribute(DataType = "normalizedString")]
        public string CntryName
        {
            get
            {
                return this.cntryNameField;
            }
            set
            {
                this.cntryNameField = value;
            }
        }

        /// <summary>
        /// Each array entry is serialized as a repeated AddText element with no wrapping element.
        /// </summary>
        [XmlElementAttribute("AddText")]
        public tgAddText[] AddText
        {
            get
            {
                return this.addTextField;
            }
            set
            {
                this.addTextField = value;
            }
        }
    }
}
