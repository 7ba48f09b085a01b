/*
 * Holds the award section of a GAEB XML document as a class that XmlSerializer reads and writes:
 * the phase (DP), award info, parties, additional texts and the bill of quantities. The award can
 * be built from a GAEB 90 import or from imported position and header data. Most operations pass
 * the work on to the tgBoQ in BoQ and to the other parts. These operations build the display tree,
 * merge a second tender file or a DA86/DA31 file, derive reduced, X84, X86 and X31 documents, and
 * export to Excel and GAEB 90 lines. Problems are recorded in the LoadStatistics object passed in,
 * and both GAEB 90 export methods also catch exceptions and record them there.
 */
namespace GaebXmlData {
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Windows.Forms;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.ComponentModel;
    using WinGAEB;
    using WinGAEB.Baum;
    using LoadStatistic = WinGAEB.LoadStatistics.LoadStatistics;
    using LoadStatistics = WinGAEB.LoadStatistics;

    /// <summary>
    /// The parameterless constructor leaves DP at Item83 with DPSpecified false. A fresh award is
    /// therefore written without a DP element, and every IsDA check returns null until a phase is
    /// set.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgAward {
        
        /// <summary>
        /// Current phase; it only counts when dpFieldSpecified is true, because the IsDA checks and
        /// XmlSerializer both look at that flag first.
        /// </summary>
        private tgAwardDP dpField;

        private bool dpFieldSpecified;

        /// <summary>
        /// Phase of the second tender file stored by Merge(tgAward, ...). It has no public
        /// property, so XmlSerializer never writes it. GetExcelExport uses it as the title once
        /// dpAdditionalFileSpecified is set.
        /// </summary>
        private tgAwardDP dpAdditionalFile;

        private bool dpAdditionalFileSpecified;

        private tgAwardInfo awardInfoField;
        
        private tgOWN oWNField;

        private tgRequester[] requesterField;
        
        private tgCTR cTRField;

        /// <summary>
        /// Holds the CTR removed by SaveLotNoCTRTotalsPredQty until ReSaveLotNoCTRTotalsPredQty
        /// puts it back; it is not reset after being restored.
        /// </summary>
        private tgCTR cTRBackup;
        
        private tgCnstSite[] cnstSiteField;
        
        private tgNotifSite[] notifSiteField;
        
        private tgAddText[] addTextField;
        
        private tgBoQ boQField;
        
        private tgWgChange wgChangeField;

        /// <summary>
        /// Quantity determination info taken from a DA31 file by Merge(tgQtyDetermination, ...) and
        /// used again by GetX31. Its property is XmlIgnore, so it never appears in the award's own
        /// XML.
        /// </summary>
        private GaebXmlX31Data.tgQtyDetermInfo qtyDetermInfoField;

        public tgAwardDP DP {
            get {
                return this.dpField;
            }
            set {
                this.dpField = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer writes DP only when this is true, and sets it to true when reading a file
        /// that has DP. That is why every constructor and phase method below sets DP and this flag
        /// together.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DPSpecified {
            get {
                return this.dpFieldSpecified;
            }
            set {
                this.dpFieldSpecified = value;
            }
        }
        
        public tgAwardInfo AwardInfo {
            get {
                return this.awardInfoField;
            }
            set {
                this.awardInfoField = value;
            }
        }
        
        public tgOWN OWN {
            get {
                return this.oWNField;
            }
            set {
                this.oWNField = value;
            }
        }


        /// <summary>
        /// XmlElement on an array makes each Requester a repeated element with no wrapper element;
        /// UpdateTreeAbout treats a null array as empty.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Requester")]
        public tgRequester[] Requester {
            get {
                return this.requesterField;
            }
            set {
                this.requesterField = value;
            }
        }
        
        public tgCTR CTR {
            get {
                return this.cTRField;
            }
            set {
                this.cTRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CnstSite")]
        public tgCnstSite[] CnstSite {
            get {
                return this.cnstSiteField;
            }
            set {
                this.cnstSiteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NotifSite")]
        public tgNotifSite[] NotifSite {
            get {
                return this.notifSiteField;
            }
            set {
                this.notifSiteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddText")]
        public tgAddText[] AddText {
            get {
                return this.addTextField;
            }
            set {
                this.addTextField = value;
            }
        }
        
        public tgBoQ BoQ {
            get {
                return this.boQField;
            }
            set {
                this.boQField = value;
            }
        }
        
        public tgWgChange WgChange {
            get {
                return this.wgChangeField;
            }
            set {
                this.wgChangeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public GaebXmlX31Data.tgQtyDetermInfo QtyDetermInfo {
            get {
                return this.qtyDetermInfoField;
            }
            set {
                this.qtyDetermInfoField = value;
            }
        }

        #region Konstruktoren
        /// <summary>
        /// Every other constructor chains here, so anything an import does not set keeps these
        /// defaults: DP Item83 but unspecified, and all parts null.
        /// </summary>
        public tgAward() {
            this.dpField = tgAwardDP.Item83;
            this.dpFieldSpecified = false;
            this.awardInfoField = null;
            this.oWNField = null;
            this.requesterField = null;
            this.cTRField = null;
            this.cnstSiteField = null;
            this.notifSiteField = null;
            this.addTextField = null;
            this.boQField = null;
            this.wgChangeField = null;
        }

        /// <summary>
        /// erzeugt die Vergabe aus einer importierten GAEB-90-Datei
        /// </summary>
        public tgAward(GAEBBuildInfo buildInfo, GAEB90RootNode importData, LoadStatistic loadStatistics) : this() {
            // A null or empty DP keeps the defaults from this(), which is Item83 unspecified. Any
            // code not listed instead stores Item31 unspecified; for example, "99" leaves
            // DPSpecified false, so the IsDA checks return null.
            string dp = importData.DP();
            if (dp != null && dp.Length > 0) {
                switch (dp) {
                    case "31":
                        this.dpField = tgAwardDP.Item31;
                        this.dpFieldSpecified = true;
                        break;
                    case "81":
                        this.dpField = tgAwardDP.Item81;
                        this.dpFieldSpecified = true;
                        break;
                    case "82":
                        this.dpField = tgAwardDP.Item82;
                        this.dpFieldSpecified = true;
                        break;
                    case "83":
                        this.dpField = tgAwardDP.Item83;
                        this.dpFieldSpecified = true;
                        break;
                    case "84":
                        this.dpField = tgAwardDP.Item84;
                        this.dpFieldSpecified = true;
                        break;
                    case "85":
                        this.dpField = tgAwardDP.Item85;
                        this.dpFieldSpecified = true;
                        break;
                    case "86":
                        this.dpField = tgAwardDP.Item86;
                        this.dpFieldSpecified = true;
                        break;
                    default:
                        this.dpField = tgAwardDP.Item31;
                        this.dpFieldSpecified = false;
                        break;
                }
            }

            // AwardInfo is built from the whole root node first, and the BoQ builder at the end
            // receives the same root after the leading contract rule nodes have been marked
            // consumed.
            this.awardInfoField = new tgAwardInfo(importData);

            // die vertraglichen Regelungen am Anfang werden zu Zusatztexten
            List<tgAddText> addTexts = new List<tgAddText>();
            // Only the leading run of VertraglRegel nodes becomes additional text, because the
            // loop stops at the first child of any other type. A contract rule node after that
            // point is neither converted nor marked consumed here. Each child of a rule node
            // becomes one tgAddText, and the rule node is marked consumed even when it has no
            // children.
            foreach (GAEB90Node node in importData.Children) {
                if (node.Type != TNode.VertraglRegel)
                    break;
                List<GAEB90Node> children = node.Children;
                if (children != null && children.Count > 0) {
                    foreach (GAEB90Node child in children)
                        addTexts.Add(new tgAddText(child));
                }
                node.Consumed = true;
            }
            // Always assigned, so after a GAEB 90 import AddText is an empty array rather than
            // null when the file had no leading contract rules.
            this.addTextField = addTexts.ToArray();

            this.boQField = new tgBoQ(buildInfo, importData, loadStatistics);
        }

        /// <summary>
        /// erzeugt die Vergabe aus importierten Positionsdaten und Kopfdaten
        /// </summary>
        public tgAward(List<DataPos> importData, HeaderData importHeader, LoadStatistic loadStatistics) : this() {
            // Same DP mapping as the GAEB 90 constructor, read from the header data; this path
            // builds no additional texts, so AddText stays null.
            string dp = importHeader.DP;
            if (dp != null && dp.Length > 0) {
                switch (dp) {
                    case "31":
                        this.dpField = tgAwardDP.Item31;
                        this.dpFieldSpecified = true;
                        break;
                    case "81":
                        this.dpField = tgAwardDP.Item81;
                        this.dpFieldSpecified = true;
                        break;
                    case "82":
                        this.dpField = tgAwardDP.Item82;
                        this.dpFieldSpecified = true;
                        break;
                    case "83":
                        this.dpField = tgAwardDP.Item83;
                        this.dpFieldSpecified = true;
                        break;
                    case "84":
                        this.dpField = tgAwardDP.Item84;
                        this.dpFieldSpecified = true;
                        break;
                    case "85":
                        this.dpField = tgAwardDP.Item85;
                        this.dpFieldSpecified = true;
                        break;
                    case "86":
                        this.dpField = tgAwardDP.Item86;
                        this.dpFieldSpecified = true;
                        break;
                    default:
                        this.dpField = tgAwardDP.Item31;
                        this.dpFieldSpecified = false;
                        break;
                }
            }

            this.awardInfoField = new tgAwardInfo(importHeader);
            this.boQField = new tgBoQ(importData, importHeader, loadStatistics);
        }
        #endregion

        #region Treeview für das erste Bild, Darstellung GAEB

        /// <summary>
        /// 'About' sensu GAEB: Vergabe- bzw. Bestelldaten, Beteiligte, LV-Summe und Zusatztexte
        /// </summary>
        public void UpdateTreeAbout(DataClass treeNode, InfoClass parentInfo) {
            // The code below attaches, in order, the header data node, the OWN and CTR parts, the
            // totals node, an optional preface node and finally the BoQ header parts. The OWN, CTR
            // and BoQ parts add their nodes through their own UpdateTree calls on treeNode.
            DataClass dataNode = new DataClass(parentInfo.VatRateCenter);
            dataNode.ElementType = DataElementType.HeaderInfo;

            if (parentInfo.Dp == tgAwardDP.Item86)
                dataNode.Name = "Bestelldaten";
            else
                dataNode.Name = "Vergabedaten";
            // With the global editable-DA86 flag set, the header node is editable and gets a
            // PositionPrices built with 0. Otherwise it is a read-only text header with no prices.
            if (WinGAEBGlobals.LoadingEditableDA86) {   //editierbare DA86
                dataNode.Type = NodeType.OtherEditable;
                dataNode.ContainedEditType = ContainsEditableMarkupElementType.ContainsEmptyBidderComplement;

                dataNode.OwnPrices = new PositionPrices(0, null);
            }
            else {
                dataNode.Type = NodeType.Text;
                dataNode.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
                dataNode.OwnPrices = null;
            }
            treeNode.AddChild(dataNode);

            MarkupElement markupNode = new MarkupElement(ElementType.Root);
            dataNode.ElementType = DataElementType.HeaderInfo;
            dataNode.Markup = markupNode;
            // Award info rows go into the two-column table. The markup for requesters,
            // construction sites and notification sites is appended to the root next to that
            // table, not inside it.
            MarkupElement headerInfoTable = WinGAEB.DataObjects.TableElementBuilder.TwoColumnsTable();
            markupNode.Children.Add(headerInfoTable);

            if (AwardInfo != null)
                headerInfoTable.Children.AddRange(AwardInfo.MarkupElements(parentInfo, this));

            // A null array is replaced by an empty one, so absent elements simply add no markup.
            foreach (tgRequester x in Requester ?? new tgRequester[0]) {
                markupNode.Children.AddRange(x.MarkupElements(parentInfo));
            }

            foreach (tgCnstSite x in CnstSite ?? new tgCnstSite[0]) {
                markupNode.Children.AddRange(x.MarkupElements(parentInfo));
            }

            foreach (tgNotifSite x in NotifSite ?? new tgNotifSite[0]) {
                markupNode.Children.AddRange(x.MarkupElements(parentInfo));
            }

            if (OWN != null) {
                // Name1FromFile keeps the name as read from the file before it can be overwritten.
                // When FixedAG is set, Name1 is replaced with the current key's identifier, and an
                // address is created from that identifier if OWN had none.
                if (OWN.Address != null)
                    OWN.Address.Name1FromFile = OWN.Address.Name1;  // urspruenlicher, sichtbarer Wert
                
                if (WinGAEBGlobals.CopyProtection.FixedAG) {
                    if (OWN.Address == null)
                        OWN.Address = new tgAddress(WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier);
                    else
                        OWN.Address.Name1 = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
                }
                OWN.UpdateTree(treeNode, parentInfo);
            }

            // gibt es keinen CTR-Block, generiere einen leeren
            if (CTR == null)
                CTR = new tgCTR("") ;
            // The empty CTR created just above stays on this award, so a later save or export also
            // sees a CTR that was not in the file.
            CTR.UpdateTree(treeNode, parentInfo);

            #region ein node für die Summendaten des LVs
            
            // The totals node name is chosen from the phase in parentInfo, not from this award's
            // DP. For example, Item84Z gives "Angebotsdaten", and any phase not listed falls back
            // to "LV-Summe".
            DataClass dataNode2 = new DataClass(parentInfo.VatRateCenter);
            dataNode2.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
            switch (parentInfo.Dp) {
                case tgAwardDP.Item31:
                    dataNode2.Name = "Abrechnungssumme";
                    break;
                case tgAwardDP.Item81:
                case tgAwardDP.Item82:
                    dataNode2.Name = "LV-Summe";
                    break;
                case tgAwardDP.Item83:
                case tgAwardDP.Item83Z:
                case tgAwardDP.Item84:
                case tgAwardDP.Item84Z:
                case tgAwardDP.Item85:
                    dataNode2.Name = "Angebotsdaten";
                    break;
                case tgAwardDP.Item86:
                case tgAwardDP.Item86ZE:
                case tgAwardDP.Item86ZR:
                    dataNode2.Name = "Auftragssumme";
                    break;
                default:
                    dataNode2.Name = "LV-Summe";
                    break;
            }
            dataNode2.ElementType = DataElementType.HeaderInfo;

            treeNode.AddChild(dataNode2);
            
            //  markup fuer den Kopf des LV bzw. der Angebotswertung
            MarkupElement markupNode2 = new MarkupElement(ElementType.Root);
            dataNode2.ElementType = DataElementType.HeaderInfo;
            dataNode2.Markup = markupNode2;

            // Kopf des LV bzw. der Angebotswertung insgesamt in das node2
            if (BoQ != null)
                markupNode2.Children.AddRange(BoQ.TotalsMarkupElements(parentInfo,this));

            #endregion            

            #region einen node über die Vorbemerkungen
            // A preface node is created only when there is at least one additional text, and its
            // name is singular for exactly one. The texts are built with a derived InfoClass whose
            // ElementType is Preface.
            if (AddText != null && AddText.Length> 0) {
                DataClass dataNode3 = new DataClass(parentInfo.VatRateCenter);
                dataNode3.Name = (AddText.Length > 1) ? "Zusatztexte" : "Zusatztext";
                dataNode3.ElementType = DataElementType.Preface;
                treeNode.AddChild(dataNode3);

                InfoClass info = new InfoClass(parentInfo, false);
                info.ElementType = DataElementType.Preface;

                foreach (tgAddText x in AddText)
                    x.UpdateTree(dataNode3, info);
            }
            #endregion

            #region LV-Kopfdaten anlegen
            // BoQ header nodes are added last, after the totals and preface nodes.
            if (BoQ != null)
                    BoQ.UpdateTreeAbout(treeNode, parentInfo);
            #endregion
        }

        /// <summary>
        /// 'Body' sensu GAEB: die Positionen des LV
        /// </summary>
        public void UpdateTreeBody(DataClass treeNode, InfoClass parentInfo) {
            // Without a BoQ the body adds nothing to treeNode.
            if (BoQ != null)
                BoQ.UpdateTree(treeNode, parentInfo , this);
        }

        /// <summary>
        /// 'Trailer' sensu GAEB: der Abschluss des LV, sofern vorhanden
        /// </summary>
        public void UpdateTreeTrailer(DataClass treeNode, InfoClass parentInfo) {
            // A trailer part is added only when the BoQ reports that it has one.
            if (BoQ != null && BoQ.HasTrailer())
                BoQ.UpdateTreeTrailer(treeNode, parentInfo);
        }

        #endregion

        #region mehrere Hilfsfunktionen
        /// <summary>
        /// liefert das Markup, das das Skonto beschreibt, sofern es es gibt (innerhalb von tgAwardInfo)
        /// </summary>
        public List<MarkupElement> CashDiscountMarkup(InfoClass parentInfo) {
            // Returns null, not an empty list, when there is no AwardInfo. BuildCashDiscountFields
            // runs before the markup is read so that the markup reflects the current discount
            // data.
            List<MarkupElement> retval = null;
            if (AwardInfo != null) {
                AwardInfo.BuildCashDiscountFields();
                retval = AwardInfo.CashDiscountMarkup(parentInfo);
            }
            return retval;
        }

        // DP 81 -> a81 ./DP[. = '81']
        public bool? IsDA81() {
            // Three-way result: null when no DP was given, otherwise whether DP is exactly Item81;
            // IsDA82, IsDA85, IsDA83Z and IsDA84Z follow the same pattern.
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (this.dpField == tgAwardDP.Item81)
                    retval = true;
                else
                    retval = false;
            return retval;
        }
        // DP 82 -> a82 ./DP[. = '82']
        public bool? IsDA82() {
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (this.dpField == tgAwardDP.Item82)
                    retval = true;
                else
                    retval = false;
            return retval;
        }
        // DP 83/83Z -> v83 ./DP[. = '83']
        public bool? IsDA83() {
            // Both Item83 and Item83Z count as 83 here, while IsDA83Z picks out only the Z
            // variant.
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (this.dpField == tgAwardDP.Item83)
                    retval = true;
                else if (this.dpField == tgAwardDP.Item83Z)
                    retval = true;
                else
                    retval = false;
            return retval;
        }
        // DP 83Z -> v83Z
        public bool? IsDA83Z() {
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (this.dpField == tgAwardDP.Item83Z)
                    retval = true;
                else
                    retval = false;
            return retval;
        }
        // DP 84/84Z -> v84 ./DP[. = '84']
        public bool? IsDA84() {
            // Both Item84 and Item84Z count as 84 here, while IsDA84Z picks out only the Z
            // variant.
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (this.dpField == tgAwardDP.Item84)
                    retval = true;
                else if (this.dpField == tgAwardDP.Item84Z)
                    retval = true;
                else
                    retval = false;
            return retval;
        }
        // DP 84Z -> v84Z ./DP[. = '84Z']
        public bool? IsDA84Z() {
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (this.dpField == tgAwardDP.Item84Z)
                    retval = true;
                else
                    retval = false;
            return retval;
        }
        // DP 85 -> v85 ./DP[. = '85']
        public bool? IsDA85() {
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (this.dpField == tgAwardDP.Item85)
                    retval = true;
                else
                    retval = false;
            return retval;
        }
        // DP 86/86ZE/86ZR -> r86 ./DP[. = '86']
        public bool? IsDA86() {
            // True for Item86, Item86ZE and Item86ZR. The variant checks read DP through the
            // property, which returns the same field.
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (this.dpField == tgAwardDP.Item86)
                    retval = true;
                else if (DP == tgAwardDP.Item86ZE || DP == tgAwardDP.Item86ZR)
                    retval = true;
                else
                    retval = false;
            return retval;
        }
        // DP 86ZE -> r86ZE
        public bool? IsDA86ZE() {
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (DP == tgAwardDP.Item86ZE)
                    retval = true;
                else
                    retval = false;
            return retval;
        }
        // DP 86ZR -> r86ZR
        public bool? IsDA86ZR() {
            bool? retval = null;
            if (this.dpFieldSpecified)
                if (DP == tgAwardDP.Item86ZR)
                    retval = true;
                else
                    retval = false;
            return retval;
        }

        /// <summary>
        /// True for 81, 82, 85, 86, 86ZE and 86ZR; false for any other specified phase such as 31,
        /// 83 or 84Z; null when DP is unspecified.
        /// </summary>
        public bool? IsDA8_1256_() {
            bool? retval = null;
            if (this.dpFieldSpecified) {
                if (   this.dpField == tgAwardDP.Item81 
                    || this.dpField == tgAwardDP.Item82 
                    || this.dpField == tgAwardDP.Item85 
                    || this.dpField == tgAwardDP.Item86 
                    || this.dpField == tgAwardDP.Item86ZE 
                    || this.dpField == tgAwardDP.Item86ZR)
                    retval = true;
                else
                    retval = false;
            }
            return retval;
        }
        #endregion

        #region Erzeugen / Aktualisieren X83- bzw. X86-Elemente
        /// <summary>
        ///     MakeDA83 setzt die beiden Felder DP und DPSpecified auf DA83
        /// </summary>
        public void MakeDA83() {
            // Both branches end with DP Item83 and DPSpecified true, whatever the earlier state
            // was.
            if (DPSpecified == false) {
                DPSpecified = true;
                DP = tgAwardDP.Item83;
            }
            else
                DP = tgAwardDP.Item83;
        }

        /// <summary>
        ///     MakeDA86 setzt die beiden Felder DP und DPSpecified auf DA86
        /// </summary>
        public void MakeDA86() {
            // Sets the flag and the value together so that XmlSerializer writes DP 86.
            this.dpFieldSpecified = true;
            this.dpField = tgAwardDP.Item86;
        }
        #endregion

        #region "X84-Merge für beide Ausschreibungs-DAT-Dateien"
        /// <summary>
        /// Merge tgAward
        /// </summary>
        public void Merge(tgAward x84, LoadStatistic loadStatistics) {
            // The second file's phase is stored in dpAdditionalFile and this award's own DP is
            // left unchanged; GetExcelExport and the offer header data later read the stored
            // value.
            if (x84.DPSpecified) {
                this.dpAdditionalFile = x84.DP;
                this.dpAdditionalFileSpecified = true;
            }

            //awardInfo beider Aussschreibungs-Dateien mischen
            if (this.awardInfoField != null && x84.awardInfoField != null)
                this.awardInfoField.Merge(x84.awardInfoField, loadStatistics);

            //CTR der beiden Dateien mischen - falls die zweite Datei eine CTR-Adresse hat
            if (x84.cTRField != null)
                if (x84.cTRField.Address != null) {
                    // A CTR is merged only when the second file's CTR has an address. An empty
                    // tgCTR is created first if this award has none, so the merge always has a
                    // target.
                    if (this.cTRField == null)
                        this.cTRField = new tgCTR();
                    this.cTRField.Merge(x84.cTRField, loadStatistics);
                }

            //BoQ-Inhalte von beiden Dateien mischen
            if (this.boQField != null && x84.boQField != null)
                this.boQField.Merge(x84.boQField, loadStatistics);
            else {
                // The generic "Ladefehler" entry is added only if no fatal error exists yet,
                // followed by the specific message. E1149 marks this spot in the quote messages.
                if (!loadStatistics.HasFatalErrors())
                    loadStatistics.AddFatalError("Ladefehler");
                string msg = "Fehler: Ausschreibung ohne Leistungsverzeichnis (boQField ist null).";
                loadStatistics.AddFatalError(msg);
                LoadStatistics.tMessage tmsg = new LoadStatistics.tMessage("E1149", "GAEB_DA_XML.Convert", "GaebXmlData.tgAward", "Merge()", "Error", "Ladefehler", msg);
                loadStatistics.MessagesQuote.AddError(tmsg);
            }

            // WgChange is merged only when both sides have one; a WgChange that only the second
            // file has is not taken over.
            if (this.wgChangeField != null && x84.wgChangeField != null)
                this.wgChangeField.Merge(x84.wgChangeField, loadStatistics);
        }
        #endregion "X84-Merge für beide Ausschreibungs-DAT-Dateien"

        #region DA-Wechsel X86 <--> X84 + unabhängig davon ein Menge-mergen DA86

        /// <summary>
        /// Mengen aus einer DA86 uebernehmen
        /// </summary>
        public void MergeQuantities(tgAward x86, LoadStatistic loadStatistics) {
            // Same error handling as Merge(tgAward, ...), here with code E1150, when either award
            // lacks a BoQ.
            if (this.BoQ != null && x86.BoQ != null)
                this.BoQ.MergeQuantities(x86.BoQ, loadStatistics);
            else {
                if (!loadStatistics.HasFatalErrors())
                    loadStatistics.AddFatalError("Ladefehler");
                string msg = "Fehler: Ausschreibung ohne Leistungsverzeichnis (boQField ist null).";
                loadStatistics.AddFatalError(msg);
                LoadStatistics.tMessage tmsg = new LoadStatistics.tMessage("E1150", "GAEB_DA_XML.Convert", "GaebXmlData.tgAward", "MergeQuantities()", "Error", "Ladefehler", msg);
                loadStatistics.MessagesQuote.AddError(tmsg);
            }
        }

        /// <summary>
        /// Auftragsdaten aus einer DA86 uebernehmen
        /// </summary>
        public void MergeOrders(tgAward x86, LoadStatistic loadStatistics) {
            if (this.BoQ != null && x86.BoQ != null)
                this.BoQ.MergeOrders(x86.BoQ, loadStatistics);
            else {
                if (!loadStatistics.HasFatalErrors())
                    loadStatistics.AddFatalError("Ladefehler");
                string msg = "Fehler: Ausschreibung ohne Leistungsverzeichnis (boQField ist null).";
                loadStatistics.AddFatalError(msg);
                // This reuses code E1150 from MergeQuantities; only the method name in the message
                // tells the two apart.
                LoadStatistics.tMessage tmsg = new LoadStatistics.tMessage("E1150", "GAEB_DA_XML.Convert", "GaebXmlData.tgAward", "MergeOrders()", "Error", "Ladefehler", msg);
                loadStatistics.MessagesQuote.AddError(tmsg);
            }
        }
        
        /// <summary>
        /// liefert eine reduzierte Kopie der Vergabe
        /// </summary>
        public tgAward GetReducedXML(LoadStatistic loadStatistics, InfoClass parentInfo) {
            // Only DP, AwardInfo, OWN, CTR, AddText and BoQ are copied, each through its own
            // GetReducedXML. Requester, CnstSite, NotifSite and WgChange stay null in the copy.
            tgAward retval = new tgAward();

            if (this.dpFieldSpecified) {
                retval.dpField = this.dpField;
                retval.dpFieldSpecified = true;
            }
            else { // fehlt DP? dann immer die 83 annehmen
                // A missing DP becomes Item83 in the copy, so the reduced award always carries a
                // DP.
                retval.dpField = tgAwardDP.Item83;
                retval.dpFieldSpecified = true;
            }

            if (awardInfoField != null) 
                retval.awardInfoField = this.awardInfoField.GetReducedXML(loadStatistics);

            if (this.oWNField != null)
                retval.oWNField = this.oWNField.GetReducedXML(loadStatistics);

            if (this.cTRField != null) 
                retval.cTRField = this.cTRField.GetReducedXML(loadStatistics);

            // An empty AddText array is not copied, so the copy holds null instead of an empty
            // array.
            if (addTextField != null && addTextField.Count() > 0) {
                List<tgAddText> newList = new List<tgAddText>();
                foreach (tgAddText v in addTextField) {
                    newList.Add(v.GetReducedXML(loadStatistics));
                }
                retval.addTextField = newList.ToArray();
            }

            if (boQField != null) 
                retval.boQField = this.boQField.GetReducedXML(loadStatistics, parentInfo);
            return retval;
        }

        /// <summary>
        /// The result always has DP Item84. With reduced set, OWN and WgChange are left out and CTR
        /// comes from GetReducedXML; otherwise OWN and CTR come from Separate. The BoQ receives the
        /// flag itself.
        /// </summary>
        public tgAward SeparateX84(bool reduced, LoadStatistic loadStatistics) {
            tgAward retval = new tgAward();

            retval.dpField = tgAwardDP.Item84;
            retval.dpFieldSpecified = true;

            if (this.AwardInfo != null) 
                retval.AwardInfo = this.AwardInfo.SeparateX84(reduced);

            if (this.OWN != null && !reduced)
                 retval.OWN = this.OWN.Separate();

            if (this.CTR != null) 
                if (reduced)
                    retval.CTR = this.CTR.GetReducedXML(loadStatistics);
                else 
                    retval.CTR = this.CTR.Separate();              

            if (this.BoQ != null) 
                retval.boQField = this.BoQ.Separate(reduced, loadStatistics);

            // WgChange is built anew through its copying constructor instead of being shared with
            // this award.
            if (this.WgChange != null && !reduced) 
                retval.wgChangeField = new tgWgChange(this.WgChange, loadStatistics);

            return retval;
        }

        /// <summary>
        /// nimmt das DA86-Element heraus
        /// </summary>
        /// <returns></returns>
        public tgAward GetX86Bill(LoadStatistic loadStatistics) {
            // DP becomes 86 through MakeDA86. OWN and CTR are converted with GetX31(true), and
            // additional texts are not carried over.
            tgAward retval = new tgAward();

            retval.MakeDA86();

            if (this.awardInfoField != null) 
                retval.awardInfoField = this.awardInfoField.GetX86Bill();

            if (this.OWN!= null) 
                retval.OWN = this.OWN.GetX31(true);

            if (this.CTR != null) 
                retval.CTR = this.CTR.GetX31(true);

            if (this.boQField != null) 
                retval.boQField = this.boQField.GetX86Bill();

            if (this.wgChangeField != null) 
                retval.wgChangeField = new tgWgChange(this.wgChangeField, loadStatistics);

            return retval;
        }

        /// <summary>
        /// erzeugt ein DA86-Element, das die Daten dieser Vergabe (inkl. Mengen) uebernimmt
        /// </summary>
        /// <returns></returns>
        public tgAward GetX86(LoadStatistic loadStatistics) {
            // Unlike GetX86Bill, OWN, CTR, the AddText array and the BoQ are assigned by
            // reference. Changes made through the result therefore also show in this award; only
            // WgChange is built anew here.
            tgAward retval = new tgAward();

            retval.MakeDA86();
            if (this.AwardInfo != null)
                retval.AwardInfo = this.AwardInfo.GetX86();

            if (this.OWN != null) 
                retval.OWN = this.OWN;

            if (this.CTR != null) 
                retval.CTR = this.CTR;

            if (this.AddText != null) 
                retval.AddText = this.AddText;

            if (this.BoQ != null) 
                retval.BoQ = this.BoQ;  // Mengen uebernehmen

            if (this.wgChangeField != null) 
                retval.wgChangeField = new tgWgChange(this.wgChangeField, loadStatistics);

            return retval;
        }
        #endregion

        #region X31 - Aufmass
        /// <summary>
        /// GetX31 erzeugt ein DA31-Dokument fuer das Aufmass
        /// </summary>
        /// <param name="reduced"></param>
        /// <param name="warning"></param>
        /// <returns>neues DA31-Dokument</returns>
        public GaebXmlX31Data.tgQtyDetermination GetX31(bool reduced, ref String warning) {
            // DP is the text "31" because tgQtyDetermination keeps DP as a string, not as
            // tgAwardDP.
            GaebXmlX31Data.tgQtyDetermination retval = new GaebXmlX31Data.tgQtyDetermination();
            retval.DP = "31";

            // Parameter der Aufmassdatei
            retval.QtyDetermInfo = QtyDetermInfo;
            // AwardInfo -> ContrNo, ContrDate
            if (AwardInfo != null) {
                retval.QtyDetermInfo.ContrNo = AwardInfo.ContrNo;
                if (AwardInfo.ContrDateSpecified) {
                    retval.QtyDetermInfo.ContrDate = AwardInfo.ContrDate;
                    retval.QtyDetermInfo.ContrDateSpecified = AwardInfo.ContrDateSpecified;
                }
            }
            retval.QtyDetermInfo.MethodDescription = GaebXmlX31Data.tgQtyDetermInfoMethodDescription.REB230031979;

            if (OWN != null)
                retval.OWN = OWN.GetX31(reduced);

            if (CTR != null)
                retval.CTR = CTR.GetX31(reduced);

            // A new tgBoQQD is filled in place by boQField.GetX31, which can add text to warning
            // through the ref parameter.
            if (this.boQField != null) {
                retval.BoQ = new GaebXmlX31Data.tgBoQQD();
                this.boQField.GetX31(retval.BoQ, ref warning);
            }

            return retval;
        }
        #endregion

        #region Cleaning of object before saving
        /// <summary>
        /// bereinigt die Vergabeinformationen vor dem Speichern
        /// </summary>
        public void CleanBeforeSave() {
            // Only AwardInfo is cleaned; without it this does nothing.
            if (AwardInfo != null)
                AwardInfo.CleanBeforeSave();
        }
        #endregion

        #region generate excel string array for export 
        public void GetExcelExport(ExportOrder toExport, LoadStatistic loadStatistics, ExcelExportData export) {
            // ergaenzung vorbemerkungen
            
            if (this.AddText != null && this.AddText.Length > 0 && (toExport.DetailsToExport & ExportType.Vorbemerkungen) == ExportType.Vorbemerkungen) {
                // Preface texts are exported only when the Vorbemerkungen bit is set in
                // DetailsToExport. The check uses a mask, so other export bits can be set at the
                // same time.
                foreach (tgAddText x in this.AddText) {
                    x.GetExcelExport(toExport, loadStatistics, export);
                }
            }
            if (this.boQField != null) {
                // The title is the long form of DP, replaced by the second file's phase once
                // Merge(tgAward, ...) has stored one.
                String titel = GaebXmlData.StringHelper.AsLongString(this.DP);
                if (this.dpAdditionalFileSpecified)
                    titel = GaebXmlData.StringHelper.AsLongString(this.dpAdditionalFile);
                this.boQField.GetExcelExport(toExport, loadStatistics, export, titel);
            }
            else
                loadStatistics.AddFatalError("Die Ausschreibung hat keinen LV Hauptteil");
        }
        /// <summary>
        /// The result is filled in this order: phases first, then AwardInfo, then OWN into both the
        /// award and offer details, CTR only into the offer details, and finally the BoQ.
        /// </summary>
        public WinGAEB.ImExport.ExcelExportHeaderData GetExcelExportHeaderData() {
            WinGAEB.ImExport.ExcelExportHeaderData export = new WinGAEB.ImExport.ExcelExportHeaderData();
            GetExcelExportHeaderData (export);
            if (this.AwardInfo != null)
                this.AwardInfo.GetExcelExportHeaderData(export);
            if (this.OWN != null) {
                this.OWN.GetExcelExportHeaderData(export.HeaderDataDetailsAward);
                this.OWN.GetExcelExportHeaderData(export.HeaderDataDetailsOffer);
            }
            if (this.CTR != null)
                this.CTR.GetExcelExportHeaderData(export.HeaderDataDetailsOffer);
            if (this.BoQ != null)
                this.BoQ.GetExcelExportHeaderData(export);
            return export;
        }
        public void GetExcelExportHeaderData(WinGAEB.ImExport.ExcelExportHeaderData export) {
            // Uses reflection on the tgAwardDP type to get the member matching each value's name
            // and passes it to StringHelper.GetXMLString. The offer side reads dpAdditionalFile,
            // which holds the enum's default value when no second file was merged.
            Type t = this.DP.GetType();
            export.HeaderDataDetailsAward.AwardDp = StringHelper.GetXMLString(t.GetMember(this.DP.ToString()));
            export.HeaderDataDetailsOffer.AwardDp = StringHelper.GetXMLString(t.GetMember(this.dpAdditionalFile.ToString()));
        }
        #endregion

        #region generate DA84-file for GAEB 90 export (current version)
        public void GetD84Export(GAEB90ExportRootNode parent, LoadStatistic loadStatistics) {
            // Exceptions from the BoQ export or the formatting below are caught and recorded as
            // fatal error E1152 in the quote messages, so the caller keeps whatever parent already
            // holds.
            try {
                if (this.boQField != null) {
                    this.boQField.GetD84Export(parent, loadStatistics);
                    if (this.awardInfoField != null) {
                        // The EndeLV node is looked up after the BoQ export has run, so nodes
                        // added by that call are included. Without AwardInfo or without such a
                        // node, the discount and VAT fields are left untouched.
                        GAEB90ExportNode node = parent.Children.Find(delegate(GAEB90ExportNode node2) { return node2.Type == TNode.EndeLV; });
                        GAEB90ExportEndeLVNode endeLVNode = node as GAEB90ExportEndeLVNode;
                        if (endeLVNode != null) {
                            // Defaults are blanks of the field width, 2 and 4 characters, kept
                            // when there is no discount, no percent or no day count. Only the
                            // first cash discount is used: days become two digits, and the percent
                            // is multiplied by 100 and truncated. For example, 14 days at 2.5
                            // gives "14" and "0250". D2 and D4 only set a minimum width, so larger
                            // values produce longer strings.
                            String cashDiscDays = "  ";
                            String cashDiscounPcnt = "    ";
                            if (this.awardInfoField.CashDiscount != null && this.awardInfoField.CashDiscount.Length > 0) {
                                tgCashDiscount discount = this.awardInfoField.CashDiscount[0];
                                if (discount.DiscountPcntSpecified) {
                                    if (discount.CashDiscDays != null) {
                                        if (discount.CashDiscDays.GetDays().HasValue) {
                                            int days = (int)(discount.CashDiscDays.GetDays() ?? 0);
                                            cashDiscDays = String.Format("{0:D2}", days);
                                            int pcnt = (int)(discount.DiscountPcnt * 100);
                                            cashDiscounPcnt = String.Format("{0:D4}", pcnt);
                                        }
                                    }
                                }
                            }
                            endeLVNode.CashDiscountDays = cashDiscDays;
                            endeLVNode.CashDiscountPercent = cashDiscounPcnt;

                            // VAT is encoded the same way: 19.0 becomes 1900 and is written as
                            // "1900", and a value such as 19.995 is truncated to "1999".
                            int vat = (int)(parent.ExportHelper.Vat * 100);
                            String vatPcnt = String.Format("{0:D4}", vat);
                            endeLVNode.Vat = vatPcnt;
                        }
                    }

                }
                else {
                    String msg = "Die Ausschreibung hat keinen LV Hauptteil";
                    loadStatistics.AddFatalError(msg);
                    LoadStatistics.tMessage tmsg = new LoadStatistics.tMessage("E1151", "GAEB_DA_XML.Convert", "GaebXmlData.tgAward", "GetD84Export()", "Error", "Die Ausschreibung hat keinen LV Hauptteil", msg);
                    loadStatistics.MessagesQuote.AddError(tmsg);
                }
            }
            catch (Exception ex) {
                String msg = "Fehler beim Speichern des Leistungsverzeichnisses" + StringHelper.Message(ex);
                loadStatistics.AddFatalError(msg);
                LoadStatistics.tMessage tmsg = new LoadStatistics.tMessage("E1152", "GAEB_DA_XML.Convert", "GaebXmlData.tgAward", "GetD84Export()", "Error", "Exception", msg);
                loadStatistics.MessagesQuote.AddError(tmsg);
            }
        }

        #endregion

        /// <summary>
        /// The lookup runs only for a non-empty oz, and los is passed on without a check; without a
        /// BoQ the result is null.
        /// </summary>
        public ILineImporter GetObjectByOZ(string oz, string los) {
            ILineImporter retval = null;
            if (!string.IsNullOrEmpty(oz) && this.BoQ != null) {
                retval = BoQ.GetObjectByOZ (oz, los);
            }
            return retval;
        }
        /// <summary>
        /// This overload checks los instead and hands it to the BoQ lookup that takes a single
        /// argument.
        /// </summary>
        public ILineImporter GetObjectByOZ(string los) {
            ILineImporter retval = null;
            if (los != null && los.Length > 0 && this.boQField != null) {
                retval = boQField.GetObjectByOZ(los);
            }
            return retval;
        }
        /// <summary>
        /// Both ID lookups require a non-empty OzSubstituteID on the line but pass the whole line
        /// on to the BoQ.
        /// </summary>
        public ILineImporter GetObjectByBidderComplementID(WinGAEB.Import.DA90ImportLine line) {
            ILineImporter retval = null;
            string OzSubstituteID = line.OzSubstituteID;
            if (OzSubstituteID != null && OzSubstituteID.Length > 0 && this.boQField != null) {
                retval = BoQ.GetObjectByBidderComplementID(line);
            }
            return retval;
        }
        public ILineImporter GetObjectByPerfDescID(WinGAEB.Import.DA90ImportLine line) {
            ILineImporter retval = null;
            string OzSubstituteID = line.OzSubstituteID;
            if (!string.IsNullOrEmpty(OzSubstituteID) && this.BoQ != null) {
                retval = BoQ.GetObjectByPerfDescID(line);
            }
            return retval;
        }
        /// <summary>
        /// Returns 0 without a BoQ, otherwise the count returned by the BoQ.
        /// </summary>
        public int BuildOZ (LoadStatistic loadStatistics, string ozPart, string normalizedOzPart) {
            int count = 0;
            if (this.BoQ != null) {
                count = BoQ.BuildOZ(loadStatistics, ozPart, normalizedOzPart);
            }
            return count;
        }
        
        #region Strukturvergleich
        /// <summary>
        /// Returns unknown unless both awards have a BoQ; the comparison itself is done by the BoQ.
        /// </summary>
        public tgGAEB.SameStructureReturn SameStructure(tgAward cmp) {
            tgGAEB.SameStructureReturn retval = tgGAEB.SameStructureReturn.unknown;
            if (this != null && cmp != null && this.BoQ != null && cmp.BoQ != null) {
                retval = this.BoQ.SameStructure(cmp.BoQ);
            }
            return retval;
        }
        /// <summary>
        /// Same rule as above, comparing against the BoQ of a DA31 quantity determination.
        /// </summary>
        public tgGAEB.SameStructureReturn SameStructure(GaebXmlX31Data.tgQtyDetermination cmp) {
            tgGAEB.SameStructureReturn retval = tgGAEB.SameStructureReturn.unknown;
            if (this != null && cmp != null && this.BoQ != null && cmp.BoQ != null) {
                retval = this.BoQ.SameStructure(cmp.BoQ);
            }
            return retval;
        }

        #endregion

        #region Mengen: Uebernahme aus DA31 - inkl CTR, OWN, AwardInfo/ContrNo/ContrDate-Kopie
        /// <summary>
        /// uebernimmt ein DA31-Aufmass
        /// </summary>
        /// <param name="x31"></param>
        /// <param name="parentInfo"></param>
        public void Merge(GaebXmlX31Data.tgQtyDetermination x31, InfoClass parentInfo) {
            // An incoming CTR is merged into this one or, if this award has none, adopted as the
            // same object.
            if (x31.CTR != null) {
                if (this.CTR != null)
                    this.CTR.MergeX31(x31.CTR, parentInfo.LoadStats);
                else
                    this.CTR = x31.CTR;
            }
            
            // OWN is merged by a static method that receives both sides, either of which can be
            // null at this point.
            tgOWN.MergeX31(this.OWN, x31.OWN, parentInfo.LoadStats);
          
            // QtyDetermInfo is replaced unconditionally, even with null, and GetX31 later starts
            // from this value.
            this.QtyDetermInfo = x31.QtyDetermInfo;

            // Vertragsnummer und -datum kopieren
            if (AwardInfo == null)
                AwardInfo = new tgAwardInfo();
            // ContrNo is copied even when null. ContrDate is copied only when specified, so an
            // unspecified date keeps the existing one. The exchange phase in the load statistics
            // becomes "31" only when the DA31 carries QtyDetermInfo.
            if (x31.QtyDetermInfo != null) {
                AwardInfo.ContrNo = x31.QtyDetermInfo.ContrNo;
                if (x31.QtyDetermInfo.ContrDateSpecified) {
                    AwardInfo.ContrDate = x31.QtyDetermInfo.ContrDate;
                    AwardInfo.ContrDateSpecified = x31.QtyDetermInfo.ContrDateSpecified;
                }

                parentInfo.LoadStats.GaebData.FileInformationQuote.DataExchangePhase = "31";
            }

            // die eigentliche Arbeit
            if (this.boQField != null && x31.BoQ != null)
                this.boQField.Merge(x31.BoQ, parentInfo);
            else {
                // CTR, OWN, QtyDetermInfo and AwardInfo have already been changed before this
                // point, so a missing BoQ leaves them merged while recording fatal error E1153.
                if (!parentInfo.LoadStats.HasFatalErrors())
                    parentInfo.LoadStats.AddFatalError("Ladefehler");
                String msg = "Fehler: Ausschreibung ohne Leistungsverzeichnis (boQField ist null).";
                parentInfo.LoadStats.AddFatalError(msg);
                LoadStatistics.tMessage tmsg = new LoadStatistics.tMessage("E1153", "GAEB_DA_XML.Convert", "GaebXmlData.tgAward", "Merge()", "Error", "Ausschreibung ohne Leistungsverzeichnis", msg);
                parentInfo.LoadStats.MessagesQuote.AddError(tmsg);
            }
        }
        /// <summary>
        /// False when there is no BoQ; otherwise the BoQ decides.
        /// </summary>
        public bool ContainsQuantities() {
            bool retval = false;
            if (this.BoQ!=null) {
                retval = this.BoQ.ContainsQuantities();
            }
            return retval;
        }
        /// <summary>
        /// Returns the count reported by the BoQ, or 0 without one.
        /// </summary>
        public int ZeroQty(LoadStatistic loadStatistics) {
            int retval = 0;
            if (this.boQField!=null) {
                retval = this.BoQ.ZeroQty (loadStatistics);
            }
            return retval;
        }
        /// <summary>
        /// Returns the count reported by the BoQ, or 0 without one.
        /// </summary>
        public int BackupQty() {
            int retval = 0;
            if (this.boQField!=null) {
                retval = this.BoQ.BackupQty();
            }
            return retval;
        }
        #endregion

        #region generate GAEB90 strings for export 
        /// <summary>
        /// generate GAEB90 strings for export
        /// </summary>
        /// <param name="parent">GAEB90ExportRootNode, in dem die Zeilen des Exports landen</param>
        /// <param name="loadStatistics">nimmt Fehler beim Export auf</param>
        public void GetGAEB90Export(GAEB90ExportRootNode parent, LoadStatistic loadStatistics) {
            try {
                if (awardInfoField != null) {
                    // Opening date, opening time and evaluation end are written only when
                    // specified. Dates use two-digit day, month and year separated by dots; the
                    // time uses 24-hour HH:mm, where .NET replaces ':' with the current culture's
                    // time separator.
                    GAEB90ExportNode node = parent.Children.Find(delegate(GAEB90ExportNode node2) { return node2.Type == TNode.BeginnLV; });
                    GAEB90ExportBeginnLVNode beginnLVNode = node as GAEB90ExportBeginnLVNode;
                    if (beginnLVNode != null) {
                        if (awardInfoField.OpenDateSpecified)
                            beginnLVNode.Datang = awardInfoField.OpenDateAsDateTime.ToString("dd.MM.yy");
                        if (awardInfoField.OpenTimeSpecified)
                            beginnLVNode.Datuhr = awardInfoField.OpenTimeAsDateTime.ToString("HH:mm");
                        if (awardInfoField.EvalEndSpecified)
                            beginnLVNode.Datzus = awardInfoField.EvalEndAsDateTime.ToString("dd.MM.yy");
                    }

                }
                // Unlike GetD84Export, errors here go to MessagesAward, with E1154 for a missing
                // BoQ and E1155 for an exception.
                if (boQField != null) {
                    boQField.GetGAEB90Export(parent, loadStatistics, parent.ExportHelper);
                }
                else {
                    String msg = "Die Ausschreibung hat keinen LV Hauptteil.";
                    loadStatistics.AddFatalError(msg);
                    LoadStatistics.tMessage tmsg = new LoadStatistics.tMessage("E1154", "GAEB_DA_XML.Convert", "GaebXmlData.tgAward", "GetGAEB90Export()", "Error", "Ausschreibung hat keinen LV Hauptteil", msg);
                    loadStatistics.MessagesAward.AddError(tmsg);
                }
            }
            catch (Exception ex) {
                String msg = "Fehler beim Konvertieren des Leistungsverzeichnisses" + StringHelper.Message(ex);
                loadStatistics.AddFatalError(msg);
                LoadStatistics.tMessage tmsg = new LoadStatistics.tMessage("E1155", "GAEB_DA_XML.Convert", "GaebXmlData.tgAward", "GetGAEB90Export()", "Error", "Exception", msg);
                loadStatistics.MessagesAward.AddError(tmsg);
            }
        }
        #endregion

        #region SaveNoTotals
        /// <summary>
        /// Call this before serializing and call ReSaveLotNoCTRTotalsPredQty afterwards. CTR moves
        /// to cTRBackup, the BoQ saves its lot totals, and the static tgItem.serializePredQty flag
        /// is cleared; that flag is shared by all tgItem instances, not only this award's.
        /// </summary>
        public void SaveLotNoCTRTotalsPredQty() {
            // remove CTR
            if (CTR != null) {
                cTRBackup = CTR;
                CTR = null;
            }

            // remove lotNo totals
            if (this.BoQ != null) {
                this.BoQ.SaveLotNoTotals();
            }

            // remove DxQtyPred
            tgItem.serializePredQty = false;
        }
        /// <summary>
        /// CTR is restored only when cTRBackup is set. The static flag is always set back to true,
        /// whatever it was before the paired call.
        /// </summary>
        public void ReSaveLotNoCTRTotalsPredQty() {
            // CTR is back
            if (cTRBackup != null)
                CTR = cTRBackup;

            // lotNo totals are back
            if (this.BoQ != null) {
                this.BoQ.ReSaveLotNoTotals();
            }

            // DxQtyPred is back
            tgItem.serializePredQty = true;
        }
        #endregion

        /// <summary>
        /// Returns null when there is no BoQ; otherwise returns whatever the BoQ's AddLotLevel
        /// returns.
        /// </summary>
        public LoadStatistic AddLotLevel(String lotNo) {
            if (BoQ != null)
                return BoQ.AddLotLevel(lotNo);
            else
                return null;
        }
        /// <summary>
        /// Returns null when there is no BoQ.
        /// </summary>
        public string GetOzOfFirstLot() {
            if (BoQ != null)
                return BoQ.GetOzOfFirstLot();
            else
                return null;
        }

        #region mark items
        /// <summary>
        /// Each marking method does nothing when there is no BoQ; the marking itself is done by the
        /// BoQ.
        /// </summary>
        public void MarkItemsAsUntouched() {
            if (BoQ != null)
                BoQ.MarkItemsAsUntouched();
        }

        public void MarkItemsAsNotAppl() {
            if (BoQ != null)
                BoQ.MarkItemsAsNotAppl();
        }

        /// <summary>
        /// collect all positions in the BOQ that need attention and create a warning
        /// </summary>
        /// <param name="loadStatistics"></param>
        public void UntouchedItemsWarning(LoadStatistic loadStatistics) {
            // Without a BoQ no warning is added to loadStatistics.
            if (BoQ != null)
                BoQ.UntouchedItemsWarning(loadStatistics);
        }
        #endregion
    }
}
