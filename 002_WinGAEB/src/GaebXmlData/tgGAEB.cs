/*
 * Holds the root of a GAEB document as an XmlSerializer-mapped object graph and links it to
 * loading, display, merging and export. An instance comes from one of two sources. Deserialize or
 * LoadFromFile map XML onto the class. The import constructors instead build the award from GAEB
 * 90 data and collect leftover trailer texts. UpdateTree then turns GAEBInfo, PrjInfo, Award and
 * AddText into DataClass nodes with MarkupElement content. The Merge, Apply...Import and Get...
 * methods mostly hand the work to Award and report problems through LoadStatistics. Static state
 * is shared by all instances: _counter feeds the two ID builders, and _loadStatistics is set only
 * while Deserialize runs so the unknown-node handler can report into it.
 */
namespace GaebXmlData
{
    using WinGAEB;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Xml.Serialization.Advanced;
    using WinGAEB.DataObjects;
    using WinGAEB.Import;
    using WinGAEB.LoadStatistics;
    using WinGAEB.Tools;
    using WinGAEB.Baum;

    /// <summary>
    /// XmlSerializer maps this class onto a non-nullable root element named GAEB, and it is hidden
    /// from editor completion lists. The public parameterless constructor is the one the serializer
    /// uses; the other constructors build the same graph from GAEB 90 import data. Members marked
    /// XmlIgnore, and private fields without a public property, stay out of the XML. So
    /// _gaebFormatType, _mainFileType, _ozMaskGaeb90 and _x86BillMarker exist only in memory and
    /// are lost on a save and load round trip.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), XmlRoot(ElementName="GAEB", IsNullable=false)]
    public class tgGAEB : IXml2Tree
    {
        /// <summary>
        /// Style strings are semicolon-separated key:value pairs assigned to MarkupElement.Style of
        /// editable spans. This one limits a span to one unwrapped line of at most 3 characters
        /// with no vertical scroll bar. MarkupElementsInvoice applies it to the invoice type span
        /// and the sequential number span.
        /// </summary>
        [XmlIgnore]
        public const string _additionalTextBoxStyle3 = "MaxLines:1;MaxLength:3;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
        /// <summary>
        /// Same style with a 40-character limit. The invoice rows in MarkupElementsInvoice spell
        /// out the same settings inline, prefixed with a width of 240.
        /// </summary>
        [XmlIgnore]
        public const string _additionalTextBoxStyle40 = "MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
        /// <summary>
        /// Name of the header node that UpdateTree creates as the first child of the tree root.
        /// GAEBInfo, PrjInfo, the invoice data and the award's about section are attached below it.
        /// </summary>
        [XmlIgnore]
        public const string GAEBInfoNodeName = "GAEB Info";
        /// <summary>
        /// Format used by BuildAwardUniqueID: the counter, then an optional separator and a
        /// postfix. With _counter at 7 and postfix "1.2" the result is "ID7_1_2"; with an empty
        /// postfix it is just "ID7".
        /// </summary>
        private const string _idFormatString = "ID{0:D}{1}{2}";
        /// <summary>
        /// Format used by BuildAwardUniqueNewID: the counter padded to at least five digits. A
        /// counter of 42 gives "NEU00042"; a value of 100000 or more is written in full and gets
        /// longer.
        /// </summary>
        private const string _idFormatStringNewId = "NEU{0:D5}";
        /// <summary>
        /// Records where this object came from. It is GAEBXML from the parameterless constructor,
        /// and thus from deserialization, and GAEB90 from the import constructors. UpdateTree
        /// derives x-file types from the award only when this is GAEBXML. ApplyDA90Import builds
        /// lot-prefixed lookups only in that case.
        /// </summary>
        private WinGAEB.InfoClass.GAEBType _gaebFormatType;
        /// <summary>
        /// File type that UpdateTree reports through parentInfo.RequestLoaded. The import
        /// constructors set a d-type from the award's DP, and UpdateTree replaces it with an x-type
        /// for XML sources that have a DP. UpdateTreeInvoice reads the published value to decide
        /// whether invoice data is shown.
        /// </summary>
        private WinGAEB.InfoClass.FileLoadedType _mainFileType;
        /// <summary>
        /// Position number mask handed to GAEB90ExportRootNode. It comes from the build info in the
        /// node-based import constructor and is rebuilt from BoQBkdn by GetGAEB90Export.
        /// GetD84Export uses whatever value is stored at that moment, which is null for an object
        /// that went through neither.
        /// </summary>
        private WinGAEB.Import.OzMask _ozMaskGaeb90;
        /// <summary>
        /// Cache for ContainsX86BillMarker: null means not yet checked, otherwise it holds the last
        /// answer read from PrjInfo. Merge, MergeQuantities and MergeOrders set it back to null, so
        /// the next check reads PrjInfo again.
        /// </summary>
        private bool? _x86BillMarker;
        /// <summary>
        /// Backup copy written in the same extra namespace as VendorBlock. The implicit conversion
        /// near the end of the class builds such an object from a tgGAEB.
        /// </summary>
        private tgGAEB_x83_backup gAEBBackup;
        /// <summary>
        /// Trailer texts that follow the award. The import constructors fill it from trailer input
        /// the award did not consume. UpdateTree shows it under its own node, and GetGAEB90Export
        /// and GetExcelExport write it after the award.
        /// </summary>
        private GaebXmlData.tgAddText[] addTextField;
        private tgAward awardField;
        private tgGAEBInfo gAEBInfoField;
        private tgInvoiceHeader invoiceHeaderField;
        private GaebXmlData.tgPrjInfo prjInfoField;
        private GaebXmlData.SignatureType[] signatureField;
        private string spaceField;
        private tgVendorBlock vendorBlock;
        /// <summary>
        /// Prefix table passed to XmlSerializer.Serialize. Serialize fills it with the wingaeb
        /// prefix on first use and reuses it for every later call on the same instance.
        /// </summary>
        private XmlSerializerNamespaces _ns = new XmlSerializerNamespaces();
        /// <summary>
        /// Deserialize sets this for the length of one call and clears it afterwards. The static
        /// serializer_UnknownNode handler has no other route to the caller's LoadStatistics.
        /// </summary>
        private static LoadStatistics _loadStatistics = null;
        /// <summary>
        /// Shared sequence for BuildAwardUniqueID and BuildAwardUniqueNewID. It starts at 1 and
        /// each call post-increments it, so both ID kinds draw their numbers from one sequence for
        /// the lifetime of the process.
        /// </summary>
        public static int _counter = 1;

        /// <summary>
        /// Leaves every document part null and marks the object as GAEB XML with no file type yet.
        /// XmlSerializer needs this constructor. Separate, GetReducedXML, GetX86Bill and GetX86
        /// also start from it and then fill in their copies.
        /// </summary>
        public tgGAEB()
        {
            this.gAEBInfoField = null;
            this.prjInfoField = null;
            this.awardField = null;
            this.addTextField = null;
            this.signatureField = null;
            this.spaceField = null;
            this._gaebFormatType = WinGAEB.InfoClass.GAEBType.GAEBXML;
            this._ozMaskGaeb90 = null;
            this._mainFileType = WinGAEB.InfoClass.FileLoadedType.none;
            this._x86BillMarker = null;
        }

        /// <summary>
        /// Builds the document from a GAEB 90 node tree. The award constructor runs first and
        /// receives importData and loadStatistics. After that only the top-level children are
        /// examined. Unconsumed TNode.VertraglRegelNachspann nodes become AddText entries, and any
        /// TNode.Zeile node is reported as a line that could not be processed. The header extracted
        /// at the start is applied last through SetHeaderData, which changes nothing unless Award,
        /// Award.AwardInfo and PrjInfo already exist.
        /// </summary>
        public tgGAEB(GAEBBuildInfo buildInfo, GAEB90RootNode importData, LoadStatistics loadStatistics) : this()
        {
            List<tgAddText> list;
            GAEB90Node node;
            tgAddText item;
            int length;
            string lineNo;
            bool firstWarning;
            string message;
            string warningText;
            HeaderData data = ClassConverter.ToHeaderData(importData);
            this._ozMaskGaeb90 = buildInfo.OzMask;
            this.gAEBInfoField = new tgGAEBInfo();
            // Marks GAEBInfo as version Item90. SaveToFile checks for this value and swaps in the
            // program's own GAEBInfo before writing.
            this.gAEBInfoField.Version = tgGAEBInfoVersion.Item90;
            this.prjInfoField = new tgPrjInfo();
            this.invoiceHeaderField = null;
            this._gaebFormatType = WinGAEB.InfoClass.GAEBType.GAEB90;
            this.awardField = new tgAward(buildInfo, importData, loadStatistics);
            // Maps the award's DP onto a d-file type. Each Z variant shares its base type, so
            // Item84Z gives d84, and Item86ZE or Item86ZR give d86. Any value not listed, Item31
            // included, falls to other.
            switch (this.awardField.DP)
            {
                case tgAwardDP.Item81:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d81;
                    break;

                case tgAwardDP.Item82:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d82;
                    break;

                case tgAwardDP.Item83:
                case tgAwardDP.Item83Z:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d83;
                    break;

                case tgAwardDP.Item84:
                case tgAwardDP.Item84Z:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d84;
                    break;

                case tgAwardDP.Item85:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d85;
                    break;

                case tgAwardDP.Item86:
                case tgAwardDP.Item86ZE:
                case tgAwardDP.Item86ZR:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d86;
                    break;

                default:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.other;
                    break;
            }
            list = new List<tgAddText>();
            // Only direct children of the root are visited; nested nodes are not inspected by this
            // loop.
            using (List<GAEB90Node>.Enumerator enumerator = importData.Children.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    GAEB90Node current = enumerator.Current;
                    switch (current.Type)
                    {
                        case TNode.VertraglRegelNachspann:
                            // Nodes already marked Consumed are skipped. An unconsumed node
                            // contributes one tgAddText per child, in child order. It is then
                            // marked Consumed, even when it had no children or a null child list.
                            if (!current.Consumed)
                            {
                                List<GAEB90Node> children = current.Children;
                                if ((children != null) && (children.Count > 0))
                                {
                                    using (List<GAEB90Node>.Enumerator childEnumerator = children.GetEnumerator())
                                    {
                                        while (childEnumerator.MoveNext())
                                        {
                                            node = childEnumerator.Current;
                                            item = new tgAddText(node);
                                            list.Add(item);
                                            item = null;
                                        }
                                    }
                                }
                                current.Consumed = true;
                            }
                            break;

                        // A Zeile node that reaches this level is always reported as an
                        // unprocessed line. The three branches differ only in message code and
                        // text. Each branch writes to the general warnings and to MessagesAward.
                        case TNode.Zeile:
                            // Empty data leaves nothing to identify the line, so a generic warning
                            // with code W2141 is recorded.
                            if (string.IsNullOrEmpty(current.Data))
                            {
                                loadStatistics.AddWarning("Fehler bei LV-Verarbeitung");
                                warningText = "Eine leere Zeile konnte nicht verarbeitet werden.";
                                tMessage lineMessage = new tMessage("W2141", "GAEB_DA_XML.Designer", "GaebXmlData.tgGAEB", "tgGAEB", "Warning", "Fehler bei LV-Verarbeitung", warningText, null);
                                loadStatistics.AddWarning(warningText);
                                loadStatistics.MessagesAward.AddWarning(lineMessage);
                            }
                            else
                            {
                                length = current.Data.Length;
                                // For lines longer than 70 characters the last six characters are
                                // quoted as the line number. For an 80-character line that is
                                // Substring(74, 6).
                                if (length > 70)
                                {
                                    lineNo = current.Data.Substring(length - 6, 6);
                                    // AddWarningOnce returns true only for the first such heading
                                    // in this LoadStatistics. On that first occurrence, a line
                                    // starting with 31 gets the longer W2138 text, which warns
                                    // that large parts of the list may be shown wrongly. A later
                                    // occurrence, or a line of another kind, gets W2139.
                                    firstWarning = loadStatistics.AddWarningOnce("Fehler bei LV-Verarbeitung");
                                    message = "Zeile " + lineNo + " konnte nicht verarbeitet werden.";
                                    if (firstWarning && current.Data.StartsWith("31"))
                                    {
                                        loadStatistics.AddWarning("Da die betroffene Zeile die Zeilenart 31 hat, ist es möglich, dass erhebliche Teile des Leistungsverzeichnisses falsch onder nicht angezeigt werden.");
                                        message = message + "[nl]Da die betroffene Zeile die Zeilenart 31 hat, ist es möglich, dass erhebliche Teile des Leistungsverzeichnisses falsch onder nicht angezeigt werden.";
                                        tMessage lineMessage = new tMessage("W2138", "GAEB_DA_XML.Designer", "GaebXmlData.tgGAEB", "tgGAEB", "Warning", "Fehler bei LV-Verarbeitung", message, null);
                                        loadStatistics.AddWarning(message);
                                        loadStatistics.MessagesAward.AddWarning(lineMessage);
                                    }
                                    else
                                    {
                                        tMessage lineMessage = new tMessage("W2139", "GAEB_DA_XML.Designer", "GaebXmlData.tgGAEB", "tgGAEB", "Warning", "Fehler bei LV-Verarbeitung", message, null);
                                        loadStatistics.AddWarning(message);
                                        loadStatistics.MessagesAward.AddWarning(lineMessage);
                                    }
                                }
                                else
                                {
                                    // A non-empty line of 70 characters or fewer has no trailing
                                    // number to quote, so it produces W2140.
                                    loadStatistics.AddWarning("Fehler bei LV-Verarbeitung");
                                    warningText = "Eine Zeile konnte nicht verarbeitet werden.";
                                    tMessage lineMessage = new tMessage("W2140", "GAEB_DA_XML.Designer", "GaebXmlData.tgGAEB", "tgGAEB", "Warning", "Fehler bei LV-Verarbeitung", warningText, null);
                                    loadStatistics.AddWarning(warningText);
                                    loadStatistics.MessagesAward.AddWarning(lineMessage);
                                }
                            }
                            break;
                    }
                }
            }
            // ToArray yields an empty array, not null, when nothing was collected. UpdateTree and
            // the exports test Length before using it.
            this.addTextField = list.ToArray();
            this.SetHeaderData(data);
        }

        /// <summary>
        /// Builds the document from a flat DataPos list and separately parsed header data. The
        /// steps follow the node-based constructor, but trailer texts come from every unconsumed
        /// element whose type flags include Trailer. It sets neither GAEBInfo.Version nor an
        /// OzMask, so GetD84Export on such an object starts with a null mask.
        /// </summary>
        public tgGAEB(List<DataPos> importData, HeaderData importHeader, LoadStatistics loadStatistics) : this()
        {
            List<tgAddText> list;
            this.gAEBInfoField = new tgGAEBInfo();
            this.prjInfoField = new tgPrjInfo();
            this.invoiceHeaderField = null;
            this._gaebFormatType = WinGAEB.InfoClass.GAEBType.GAEB90;
            this.awardField = new tgAward(importData, importHeader, loadStatistics);
            // Same DP-to-file-type mapping as in the node-based constructor.
            switch (this.awardField.DP)
            {
                case tgAwardDP.Item81:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d81;
                    break;

                case tgAwardDP.Item82:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d82;
                    break;

                case tgAwardDP.Item83:
                case tgAwardDP.Item83Z:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d83;
                    break;

                case tgAwardDP.Item84:
                case tgAwardDP.Item84Z:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d84;
                    break;

                case tgAwardDP.Item85:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d85;
                    break;

                case tgAwardDP.Item86:
                case tgAwardDP.Item86ZE:
                case tgAwardDP.Item86ZR:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.d86;
                    break;

                default:
                    this._mainFileType = WinGAEB.InfoClass.FileLoadedType.other;
                    break;
            }
            list = new List<tgAddText>();
            using (List<DataPos>.Enumerator enumerator = importData.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    DataPos current = enumerator.Current;
                    // dataElementType is tested as a bit set, so an element that combines Trailer
                    // with other flags also matches. Each match becomes one tgAddText and is
                    // marked Consumed.
                    if (((current.dataElementType & DataPos.DataElementType.Trailer) == DataPos.DataElementType.Trailer) && !current.Consumed)
                    {
                        tgAddText text = new tgAddText(current);
                        list.Add(text);
                        text = null;
                        current.Consumed = true;
                    }
                }
            }
            this.addTextField = list.ToArray();
            this.SetHeaderData(importHeader);
        }

        /// <summary>
        /// Copies parsed header values into PrjInfo, the award's addresses, AwardInfo and GAEBInfo.
        /// Nothing happens, and false is returned, when Award, Award.AwardInfo or PrjInfo is null
        /// or headerData is null. Empty strings and empty arrays leave existing values alone. The
        /// return value is true only when a non-empty LblPrj was copied, so many other fields may
        /// change while false is returned.
        /// </summary>
        public bool SetHeaderData(HeaderData headerData)
        {
            bool flag = false;
            if (((this != null) && (this.Award != null)) && ((this.Award.AwardInfo != null) && (this.PrjInfo != null)))
            {
                if (headerData != null)
                {
                    if ((headerData.LblPrj != null) && (headerData.LblPrj.Length > 0))
                    {
                        this.PrjInfo.LblPrj = headerData.LblPrj;
                        flag = true;
                    }
                    if ((headerData.Descrip != null) && (headerData.Descrip.Length > 0))
                    {
                        this.PrjInfo.Descrip = new GaebXmlData.tgFText(headerData.Descrip);
                    }
                    if (this.Award != null)
                    {
                        // Both addresses are assigned without a null test. The AGAddress and
                        // ANAddress setters ignore null and create OWN or CTR on demand.
                        this.AGAddress = headerData.OwnAddress;
                        if ((headerData.RequesterAddresses != null) && (headerData.RequesterAddresses.Length > 0))
                        {
                            this.RequesterAddresses = headerData.RequesterAddresses;
                        }
                        this.ANAddress = headerData.CTRAddress;
                        if ((headerData.CnstSiteAddresses != null) && (headerData.CnstSiteAddresses.Length > 0))
                        {
                            this.CnstSiteAddresses = headerData.CnstSiteAddresses;
                        }
                        if ((headerData.NotifSiteAddresses != null) && (headerData.NotifSiteAddresses.Length > 0))
                        {
                            this.NotifSiteAddresses = headerData.NotifSiteAddresses;
                        }
                    }
                    if (this.Award != null && this.Award.AwardInfo != null)
                    {
                        // Enumerations from the header are converted through EnumConverter. Where
                        // the model has a ...Specified flag it is set together with the value.
                        // XmlSerializer writes such optional values only when that flag is true.
                        if (headerData.CatSpecified)
                        {
                            this.Award.AwardInfo.Cat = WinGAEB.EnumConverter.ConvertToAwardInfoCat(headerData.Cat);
                        }
                        if (headerData.SpecialCatSpecified)
                        {
                            this.Award.AwardInfo.SpecialType = WinGAEB.EnumConverter.Convert(headerData.SpecialCat);
                            this.Award.AwardInfo.SpecialTypeSpecified = true;
                        }
                        if ((headerData.Currency != null) && (headerData.Currency.Length > 0))
                        {
                            this.Award.AwardInfo.Cur = headerData.Currency;
                        }
                        if ((headerData.CurrencyLong != null) && (headerData.CurrencyLong.Length > 0))
                        {
                            this.Award.AwardInfo.CurLbl = headerData.CurrencyLong;
                        }
                        // The bid date goes into GAEBInfo rather than AwardInfo, and only when
                        // GAEBInfo exists.
                        if (headerData.BidDateSpecified && (this.GAEBInfo != null))
                        {
                            this.GAEBInfo.DateAsDateTime = headerData.BidDate;
                            this.GAEBInfo.DateSpecified = true;
                        }
                        // An opening time is taken only together with an opening date; a time
                        // without a date is dropped.
                        if (headerData.OpenDateSpecified)
                        {
                            this.Award.AwardInfo.OpenDateField = headerData.OpenDate;
                            this.Award.AwardInfo.OpenDateSpecified = true;
                            if (headerData.OpenTimeSpecified)
                            {
                                this.Award.AwardInfo.OpenTimeField = headerData.OpenTime;
                                this.Award.AwardInfo.OpenTimeSpecified = true;
                            }
                        }
                        if (headerData.EvalEndSpecified)
                        {
                            this.Award.AwardInfo.EvalEndField = headerData.EvalEnd;
                            this.Award.AwardInfo.EvalEndSpecified = true;
                        }
                        if ((headerData.SubmLoc != null) && (headerData.SubmLoc.Length > 0))
                        {
                            this.Award.AwardInfo.SubmLoc = headerData.SubmLoc;
                        }
                        if (headerData.CnstStartSpecified)
                        {
                            this.Award.AwardInfo.CnstStartField = headerData.CnstStart;
                            this.Award.AwardInfo.CnstStartSpecified = true;
                        }
                        if (headerData.CnstEndSpecified)
                        {
                            this.Award.AwardInfo.CnstEndField = headerData.CnstEnd;
                            this.Award.AwardInfo.CnstEndSpecified = true;
                        }
                        if (headerData.CnstEndSpecified)
                        {
                            this.Award.AwardInfo.CnstEndField = headerData.CnstEnd;
                            this.Award.AwardInfo.CnstEndSpecified = true;
                        }
                    }
                    // BidCommPerm is tri-state. Null leaves PrjInfo untouched, true writes Yes and
                    // false writes No; both written cases mark the value as specified.
                    if (headerData.BidCommPerm.HasValue)
                    {
                        if (this.PrjInfo == null)
                        {
                            this.PrjInfo = new GaebXmlData.tgPrjInfo();
                        }
                        bool? nullable = headerData.BidCommPerm;
                        if (nullable.GetValueOrDefault() && nullable.HasValue)
                        {
                            this.PrjInfo.BidCommPerm = tgYesNo.Yes;
                            this.PrjInfo.BidCommPermSpecified = true;
                        }
                        else
                        {
                            this.PrjInfo.BidCommPerm = tgYesNo.No;
                            this.PrjInfo.BidCommPermSpecified = true;
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Serialized as an element in the extra namespace that Serialize maps to the wingaeb
        /// prefix. This keeps it apart from the elements of the document's main namespace.
        /// </summary>
        [XmlElement(Namespace="http://www.vendor.example/toBeReleased")]
        public tgVendorBlock VendorBlock
        {
            get
            {
                return this.vendorBlock;
            }
            set
            {
                this.vendorBlock = value;
            }
        }

        [XmlElement(Namespace="http://www.vendor.example/toBeReleased")]
        public tgGAEB_x83_backup GAEBBackup
        {
            get
            {
                return this.gAEBBackup;
            }
            set
            {
                this.gAEBBackup = value;
            }
        }

        public tgGAEBInfo GAEBInfo
        {
            get
            {
                return this.gAEBInfoField;
            }
            set
            {
                this.gAEBInfoField = value;
            }
        }

        public tgPrjInfo PrjInfo
        {
            get
            {
                return this.prjInfoField;
            }
            set
            {
                this.prjInfoField = value;
            }
        }

        public tgInvoiceHeader InvoiceHeader
        {
            get
            {
                return this.invoiceHeaderField;
            }
            set
            {
                this.invoiceHeaderField = value;
            }
        }

        /// <summary>
        /// XmlSerializer calls a public ShouldSerializeX method to decide whether to write X.
        /// Returning false keeps InvoiceHeader out of every serialized tgGAEB. GetX31 instead
        /// passes the header on to the tgGAEBQD it builds.
        /// </summary>
        public bool ShouldSerializeInvoiceHeader()
        {
            return false;
        }

        public tgAward Award
        {
            get
            {
                return this.awardField;
            }
            set
            {
                this.awardField = value;
            }
        }

        /// <summary>
        /// Written as repeated AddText elements directly under the root, with no wrapping element.
        /// </summary>
        [XmlElement("AddText")]
        public GaebXmlData.tgAddText[] AddText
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

        /// <summary>
        /// Signature elements in the XML digital signature namespace. GetX86 and GetX86Bill set
        /// this to null in their copies.
        /// </summary>
        [XmlElement("Signature", Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public GaebXmlData.SignatureType[] Signature
        {
            get
            {
                return this.signatureField;
            }
            set
            {
                this.signatureField = value;
            }
        }

        /// <summary>
        /// Maps the xml:space attribute, qualified in the reserved XML namespace, onto a plain
        /// string.
        /// </summary>
        [XmlAttribute(Form=XmlSchemaForm.Qualified, Namespace="http://www.w3.org/XML/1998/namespace")]
        public string space
        {
            get
            {
                return this.spaceField;
            }
            set
            {
                this.spaceField = value;
            }
        }

        /// <summary>
        /// Read-only; the constructor that created the object fixes its value.
        /// </summary>
        [XmlIgnore]
        public WinGAEB.InfoClass.GAEBType GaebFormatType
        {
            get
            {
                return this._gaebFormatType;
            }
        }

        /// <summary>
        /// The public setter lets callers override the constructor's value. UpdateTree may still
        /// replace it for XML sources that have a DP.
        /// </summary>
        [XmlIgnore]
        public WinGAEB.InfoClass.FileLoadedType MainFileType
        {
            get
            {
                return this._mainFileType;
            }
            set
            {
                this._mainFileType = value;
            }
        }

        /// <summary>
        /// Prefers LblPrj and falls back to NamePrj, treating an empty LblPrj as missing. With
        /// LblPrj "" and NamePrj "Bau A" the result is "Bau A". With neither set it is an empty
        /// string, never null.
        /// </summary>
        [XmlIgnore]
        public string ProjectName
        {
            get
            {
                string str = "";
                if (this.prjInfoField != null)
                {
                    if ((this.prjInfoField.LblPrj != null) && (this.prjInfoField.LblPrj.Length > 0))
                    {
                        str = this.prjInfoField.LblPrj;
                    }
                    else if ((this.prjInfoField.NamePrj != null) && (this.prjInfoField.NamePrj.Length > 0))
                    {
                        str = this.prjInfoField.NamePrj;
                    }
                }
                return str;
            }
        }

        /// <summary>
        /// Reads LblPrj only, without the NamePrj fallback that ProjectName uses. Both GAEB 90
        /// exports put this value into the begin node as ProBez.
        /// </summary>
        [XmlIgnore]
        public string ProjectLbl
        {
            get
            {
                string lblPrj = "";
                if ((this.prjInfoField != null) && (!(this.prjInfoField.LblPrj == null) && (this.prjInfoField.LblPrj.Length > 0)))
                {
                    lblPrj = this.prjInfoField.LblPrj;
                }
                return lblPrj;
            }
        }

        /// <summary>
        /// Each link from Award down to BoQInfo is checked, so a partly built document yields an
        /// empty string instead of an exception.
        /// </summary>
        [XmlIgnore]
        public string LVLbl
        {
            get
            {
                string lblBoQ = "";
                if (((this.Award != null) && (this.Award.BoQ != null)) && ((this.Award.BoQ.BoQInfo != null) && !string.IsNullOrEmpty(this.Award.BoQ.BoQInfo.LblBoQ)))
                {
                    lblBoQ = this.Award.BoQ.BoQInfo.LblBoQ;
                }
                return lblBoQ;
            }
        }

        /// <summary>
        /// Same guarded chain through awardField, returning BoQInfo.Name or an empty string.
        /// </summary>
        [XmlIgnore]
        public string LVName
        {
            get
            {
                string name = "";
                if (((this.awardField != null) && (this.awardField.BoQ != null)) && ((this.awardField.BoQ.BoQInfo != null) && ((this.awardField.BoQ.BoQInfo.Name != null) && (this.awardField.BoQ.BoQInfo.Name.Length > 0))))
                {
                    name = this.awardField.BoQ.BoQInfo.Name;
                }
                return name;
            }
        }

        /// <summary>
        /// Returns Name1 of the OWN address. AGNameFromFile below reads Name1FromFile of the same
        /// address instead. Both GAEB 90 exports use this value as AGBez unless
        /// CopyProtection.FixedAG is set.
        /// </summary>
        [XmlIgnore]
        public string AGName
        {
            get
            {
                string name1 = "";
                if (((this.Award != null) && (this.Award.OWN != null)) && ((this.Award.OWN.Address != null) && ((this.Award.OWN.Address.Name1 != null) && (this.Award.OWN.Address.Name1.Length > 0))))
                {
                    name1 = this.Award.OWN.Address.Name1;
                }
                return name1;
            }
        }

        [XmlIgnore]
        public string AGNameFromFile
        {
            get
            {
                string name1FromFile = "";
                if (((this.Award != null) && (this.Award.OWN != null)) && ((this.Award.OWN.Address != null) && !string.IsNullOrEmpty(this.Award.OWN.Address.Name1FromFile)))
                {
                    name1FromFile = this.Award.OWN.Address.Name1FromFile;
                }
                return name1FromFile;
            }
        }

        /// <summary>
        /// Returns Name1 of the CTR address; both GAEB 90 exports use it as ANBez.
        /// </summary>
        [XmlIgnore]
        public string ANName
        {
            get
            {
                string name1 = "";
                if (((this.Award != null) && (this.Award.CTR != null)) && ((this.Award.CTR.Address != null) && !string.IsNullOrEmpty(this.Award.CTR.Address.Name1)))
                {
                    name1 = this.Award.CTR.Address.Name1;
                }
                return name1;
            }
        }

        /// <summary>
        /// Converts between the XML address type and WinGAEB.Address by explicit casts. The getter
        /// returns null when any link is missing. The setter ignores a null value or a missing
        /// award and otherwise creates OWN first if needed, so assigning null never clears an
        /// address that is already there.
        /// </summary>
        [XmlIgnore]
        public WinGAEB.Address AGAddress
        {
            get
            {
                WinGAEB.Address address = null;
                if (((this.Award != null) && (this.Award.OWN != null)) && (this.Award.OWN.Address != null))
                {
                    address = (WinGAEB.Address)this.Award.OWN.Address;
                }
                return address;
            }
            set
            {
                if (((this.Award != null) && (value != null)) && (this.Award != null))
                {
                    if (this.Award.OWN == null)
                    {
                        this.Award.OWN = new tgOWN();
                    }
                    this.Award.OWN.Address = (tgAddress)value;
                }
            }
        }

        /// <summary>
        /// Same pattern for the CTR party, reached through awardField directly.
        /// </summary>
        [XmlIgnore]
        public WinGAEB.Address ANAddress
        {
            get
            {
                WinGAEB.Address address = null;
                if (((this.awardField != null) && (this.awardField.CTR != null)) && (this.awardField.CTR.Address != null))
                {
                    address = (WinGAEB.Address)this.awardField.CTR.Address;
                }
                return address;
            }
            set
            {
                if (((this.awardField != null) && (value != null)) && (this.awardField != null))
                {
                    if (this.awardField.CTR == null)
                    {
                        this.awardField.CTR = new tgCTR();
                    }
                    this.awardField.CTR.Address = (tgAddress)value;
                }
            }
        }

        /// <summary>
        /// The getter returns null rather than an empty array when there are no requesters, and
        /// keeps their order. The setter replaces the whole Requester array with one new
        /// tgRequester wrapper per address. A null or empty value is ignored, so this property
        /// cannot clear the list.
        /// </summary>
        [XmlIgnore]
        public WinGAEB.Address[] RequesterAddresses
        {
            get
            {
                WinGAEB.Address[] addressArray = null;
                if (((this.awardField != null) && (this.awardField.Requester != null)) && (this.awardField.Requester.Length > 0))
                {
                    int index = 0;
                    addressArray = new WinGAEB.Address[this.awardField.Requester.Length];
                    foreach (tgRequester requester in this.awardField.Requester)
                    {
                        addressArray[index++] = (WinGAEB.Address)requester.Address;
                    }
                }
                return addressArray;
            }
            set
            {
                WinGAEB.Address[] addressArray;
                int index;
                if (((this.awardField != null) && (value != null)) && (value.Length > 0))
                {
                    index = 0;
                    this.awardField.Requester = new tgRequester[value.Length];
                    addressArray = value;
                    foreach (WinGAEB.Address address in addressArray)
                    {
                        this.awardField.Requester[index] = new tgRequester();
                        this.awardField.Requester[index++].Address = (tgAddress)address;
                    }
                }
            }
        }

        /// <summary>
        /// Same conversion as RequesterAddresses, applied to construction site entries: null when
        /// there are none, and full replacement on a non-empty assignment.
        /// </summary>
        [XmlIgnore]
        public WinGAEB.Address[] CnstSiteAddresses
        {
            get
            {
                WinGAEB.Address[] addressArray = null;
                if (((this.awardField != null) && (this.awardField.CnstSite != null)) && (this.awardField.CnstSite.Length > 0))
                {
                    int index = 0;
                    addressArray = new WinGAEB.Address[this.awardField.CnstSite.Length];
                    foreach (tgCnstSite site in this.awardField.CnstSite)
                    {
                        addressArray[index++] = (WinGAEB.Address)site.Address;
                    }
                }
                return addressArray;
            }
            set
            {
                WinGAEB.Address[] addressArray;
                int index;
                if (((this.awardField != null) && (value != null)) && (value.Length > 0))
                {
                    index = 0;
                    this.awardField.CnstSite = new tgCnstSite[value.Length];
                    addressArray = value;
                    foreach (WinGAEB.Address address in addressArray)
                    {
                        this.awardField.CnstSite[index] = new tgCnstSite();
                        this.awardField.CnstSite[index++].Address = (tgAddress)address;
                    }
                }
            }
        }

        /// <summary>
        /// Same conversion again, applied to NotifSite entries.
        /// </summary>
        [XmlIgnore]
        public WinGAEB.Address[] NotifSiteAddresses
        {
            get
            {
                WinGAEB.Address[] addressArray = null;
                if (((this.awardField != null) && (this.awardField.NotifSite != null)) && (this.awardField.NotifSite.Length > 0))
                {
                    int index = 0;
                    addressArray = new WinGAEB.Address[this.awardField.NotifSite.Length];
                    foreach (tgNotifSite site in this.awardField.NotifSite)
                    {
                        addressArray[index++] = (WinGAEB.Address)site.Address;
                    }
                }
                return addressArray;
            }
            set
            {
                WinGAEB.Address[] addressArray;
                int index;
                if (((this.awardField != null) && (value != null)) && (value.Length > 0))
                {
                    index = 0;
                    this.awardField.NotifSite = new tgNotifSite[value.Length];
                    addressArray = value;
                    foreach (WinGAEB.Address address in addressArray)
                    {
                        this.awardField.NotifSite[index] = new tgNotifSite();
                        this.awardField.NotifSite[index++].Address = (tgAddress)address;
                    }
                }
            }
        }

        /// <summary>
        /// Email of the OWN address, or an empty string when any link is missing or the value is
        /// empty.
        /// </summary>
        [XmlIgnore]
        public string MailToAddress
        {
            get
            {
                string email = "";
                if (((this.Award != null) && (this.Award.OWN != null)) && ((this.Award.OWN.Address != null) && ((this.Award.OWN.Address.Email != null) && (this.Award.OWN.Address.Email.Length > 0))))
                {
                    email = this.Award.OWN.Address.Email;
                }
                return email;
            }
        }

        /// <summary>
        /// Returns null unless the award has a BoQInfo. Both GAEB 90 exports test for null and
        /// check PricePartCount before reading the names.
        /// </summary>
        public PriceSplitNames GetPriceSplit()
        {
            PriceSplitNames names = null;
            if (((this.awardField != null) && (this.awardField.BoQ != null)) && (this.awardField.BoQ.BoQInfo != null))
            {
                names = this.awardField.BoQ.BoQInfo.GetPriceSplit();
            }
            return names;
        }

        /// <summary>
        /// Null when PrjInfo is missing or BidCommPerm is not specified. Any specified value other
        /// than Yes counts as false.
        /// </summary>
        [XmlIgnore]
        public bool? ShowBidcomm
        {
            get
            {
                bool? nullable = null;
                if ((this.prjInfoField != null) && this.prjInfoField.BidCommPermSpecified)
                {
                    if (this.prjInfoField.BidCommPerm == tgYesNo.Yes)
                    {
                        nullable = true;
                    }
                    else
                    {
                        nullable = false;
                    }
                }
                return nullable;
            }
        }

        /// <summary>
        /// Fills the display tree in a fixed order. First comes a header node named
        /// GAEBInfoNodeName, and currency and DP data are pushed into parentInfo. GAEBInfo,
        /// PrjInfo, the optional invoice data and the award's about section go under that header.
        /// The award body, cash discount footer, award trailer, AddText node and signature line
        /// then follow as further children of treeNode. RequestLoaded must be set before
        /// UpdateTreeInvoice runs, because that method decides on it.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            // tgAddText keeps a static counter. It is set to 0 here so each build starts from 0
            // instead of continuing from the previous one.
            tgAddText._counter = 0;
            DataClass treeNode_ = new DataClass(parentInfo.VatRateCenter);
            treeNode_.Name = GAEBInfoNodeName;
            // The header node gets Level0 0; the AddText node further down gets Level0 2.
            treeNode_.GenericOz = new GenericOz();
            treeNode_.GenericOz.Level0 = 0;
            treeNode_.ElementType = DataElementType.TopStructure;
            treeNode.AddChild(treeNode_);
            if (this.awardField != null) 
            {
                if (this.awardField.AwardInfo != null)
                {
                    // The short and long currency forms go into the shared VatRateCenter, which
                    // every DataClass created here receives in its constructor.
                    if (this.awardField.AwardInfo.Cur != null)
                    {
                        parentInfo.VatRateCenter.CurrencyShort = this.awardField.AwardInfo.Cur;
                    }
                    if (this.awardField.AwardInfo.CurLbl != null)
                    {
                        parentInfo.VatRateCenter.CurrencyLong = this.awardField.AwardInfo.CurLbl;
                    }
                }
                // Only XML sources with a specified DP derive the file type here; GAEB 90 sources
                // keep the d-type set by their constructor. As in the constructors, Z variants
                // collapse onto their base type, so Item83Z gives x83.
                if (this.awardField.DPSpecified)
                {
                    parentInfo.Dp = this.awardField.DP;
                    if (_gaebFormatType == InfoClass.GAEBType.GAEBXML)
                    {
                        switch (this.awardField.DP)
                        {
                            case tgAwardDP.Item31:
                                _mainFileType = InfoClass.FileLoadedType.x31;
                                break;

                            case tgAwardDP.Item81:
                                _mainFileType = InfoClass.FileLoadedType.x81;
                                break;

                            case tgAwardDP.Item82:
                                _mainFileType = InfoClass.FileLoadedType.x82;
                                break;

                            case tgAwardDP.Item83:
                            case tgAwardDP.Item83Z:
                                _mainFileType = InfoClass.FileLoadedType.x83;
                                break;

                            case tgAwardDP.Item84:
                            case tgAwardDP.Item84Z:
                                _mainFileType = InfoClass.FileLoadedType.x84;
                                break;

                            case tgAwardDP.Item85:
                                _mainFileType = InfoClass.FileLoadedType.x85;
                                break;

                            case tgAwardDP.Item86:
                            case tgAwardDP.Item86ZE:
                            case tgAwardDP.Item86ZR:
                                _mainFileType = InfoClass.FileLoadedType.x86;
                                // For the Item86 family, parentInfo is switched to bill mode when
                                // PrjInfo carries the bill marker or an editable DA86 is being
                                // loaded. ContainsX86BillMarker caches its answer in
                                // _x86BillMarker.
                                if (ContainsX86BillMarker() || WinGAEBGlobals.LoadingEditableDA86)
                                {
                                    parentInfo.Dp86Bill = true;
                                }
                                else
                                {
                                    parentInfo.Dp86Bill = false;
                                }
                                break;

                            default:
                                _mainFileType = InfoClass.FileLoadedType.other;
                                break;
                        }
                    }
                }
            }
            // Assigned even when there is no award. In that case the constructor's value is passed
            // on, which is none for a deserialized object.
            parentInfo.RequestLoaded = _mainFileType;

            if (this.GAEBInfo != null)
            {
                this.GAEBInfo.UpdateTree(treeNode_, parentInfo);
            }
            if (this.PrjInfo != null)
            {
                this.PrjInfo.UpdateTree(treeNode_, parentInfo);
            }
            // In editable DA86 mode, the objects MarkupElementsInvoice reads are created when
            // missing. InvoiceHeader is dereferenced there without a check. QtyDetermInfo and CTR
            // are also created, plus a single empty AddText on CTR that gives the two comment rows
            // something to read.
            if (WinGAEBGlobals.LoadingEditableDA86)
            {
                if (InvoiceHeader == null)
                {
                    InvoiceHeader = new tgInvoiceHeader();
                }
                if (Award != null)
                {
                    if (Award.QtyDetermInfo == null)
                    {
                        Award.QtyDetermInfo = new GaebXmlX31Data.tgQtyDetermInfo();
                    }
                    if (Award.CTR == null)
                    {
                        Award.CTR = new tgCTR();
                    }
                    if ((Award.CTR.AddText == null) || (Award.CTR.AddText.Count() == 0))
                    {
                        Award.CTR.AddText = new[] { new tgAddText() };
                    }
                }
                UpdateTreeInvoice(treeNode_, parentInfo);
            }
            if (Award != null)
            {
                // The about section goes under the header node. The body goes directly under
                // treeNode, as siblings of the header.
                Award.UpdateTreeAbout(treeNode_, parentInfo);
            }
            if (Award != null)
            {
                Award.UpdateTreeBody(treeNode, parentInfo);
            }
            if (this.Award != null)
            {
                // Cash discount markup is appended to the footer of treeNode's last child. The
                // header was added first, so GetLastChild always has a node to return. A missing
                // footer is created, and the node is then flagged TopStructure.
                List<MarkupElement> list = this.Award.CashDiscountMarkup(parentInfo);
                if (list != null)
                {
                    MarkupElement footerMarkup = null;
                    if (treeNode.GetLastChild().FooterMarkup == null)
                    {
                        footerMarkup = new MarkupElement(ElementType.Root);
                        treeNode.GetLastChild().FooterMarkup = footerMarkup;
                        treeNode.GetLastChild().ElementType = DataElementType.TopStructure;
                    }
                    else
                    {
                        footerMarkup = treeNode.GetLastChild().FooterMarkup;
                    }
                    footerMarkup.Children.AddRange(list);
                }
            }
            if (Award != null)
            {
                Award.UpdateTreeTrailer(treeNode, parentInfo);
            }
            // Trailer texts get one node, named Zusatztext or Zusatztexte depending on whether
            // there is one text or several. All texts share one InfoClass derived from parentInfo
            // with ElementType Trailer.
            if ((this.AddText != null) && (this.AddText.Length > 0))
            {
                DataClass addTextNode = new DataClass(parentInfo.VatRateCenter) {
                    Name = (this.AddText.Length > 1) ? "Zusatztexte" : "Zusatztext",
                    GenericOz = new GenericOz()
                };
                addTextNode.GenericOz.Level0 = 2;
                treeNode_.ElementType = DataElementType.Trailer;
                treeNode.AddChild(addTextNode);
                InfoClass info = new InfoClass(parentInfo, false);
                info.ElementType = DataElementType.Trailer;
                foreach (tgAddText text in this.AddText)
                {
                    text.UpdateTree(addTextNode, info);
                }
            }
            // Always appended last, also when there is no award.
            SignatureLine(treeNode, parentInfo);
        }

        /// <summary>
        /// Adds the invoice data node only for x86 or d86 files while an editable DA86 is loading.
        /// For x81, x82, d81 and d82 it returns at once. For every other type the node is built but
        /// discarded without being added. The node is a header text with no editable markup or
        /// positions of its own, and all its content comes from MarkupElementsInvoice.
        /// </summary>
        public void UpdateTreeInvoice(DataClass treeNode, InfoClass parentInfo)
        {
            DataClass child = new DataClass(parentInfo.VatRateCenter) {
                Name = "Abrechnungsdaten"
            };
            bool flag = false;
            switch (parentInfo.RequestLoaded)
            {
                case InfoClass.FileLoadedType.x81:
                case InfoClass.FileLoadedType.x82:
                case InfoClass.FileLoadedType.d81:
                case InfoClass.FileLoadedType.d82:
                {
                    return;
                }
                case InfoClass.FileLoadedType.x86:
                case InfoClass.FileLoadedType.d86:
                {
                    flag = WinGAEBGlobals.LoadingEditableDA86;
                    break;
                }
                default:
                {
                    flag = false;
                    break;
                }
            }
            child.Type = NodeType.Text;
            child.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
            child.OwnPrices = null;
            MarkupElement topNode = new MarkupElement(ElementType.Root);
            child.ElementType = DataElementType.HeaderInfo;
            child.Markup = topNode;
            List<MarkupElement> tableList = null;
            if (flag)
            {
                tableList = MarkupElementsInvoice(parentInfo, child.Name + ":");
                treeNode.AddChild(child);
            }
            else
            {
                return;
            }
            // topNode is already the node's Markup, so filling it after AddChild still reaches the
            // tree.
            topNode.Children.AddRange(tableList);
            // The invoice node carries no fillable items or positions, so all three of its own
            // counters are zero.
            child.OwnFillableItems = 0;
            child.OwnPositions = 0;
            child.OwnOpenFillableItems = 0;
        }

        /// <summary>
        /// Builds one two-column table: a title row with sHeader and a Bearbeiten button, then a
        /// label/value row per invoice field. Building the view also writes defaults into the
        /// model. A missing GAEBInfo date becomes today, a missing invoice type becomes deduction
        /// and a missing settlement type becomes accumulated. A missing CnstSite, outline text or
        /// detail text is created empty. InvoiceHeader must not be null.
        /// </summary>
        public List<MarkupElement> MarkupElementsInvoice(InfoClass parentInfo, string sHeader)
        {
            List<MarkupElement> list = new List<MarkupElement>();
            MarkupElement table = TableElementBuilder.TwoColumnsTable();
            list.Add(table);
            MarkupElement emptyCell = new MarkupElement(ElementType.td);
            MarkupElement headerCell = new MarkupElement(ElementType.td);
            MarkupElement headerTextDiv = new MarkupElement(ElementType.div);
            MarkupElement buttonDiv = new MarkupElement(ElementType.div);
            MarkupElement headerDiv = new MarkupElement(ElementType.div);
            MarkupElement headerSpan = MarkupElement.Span(sHeader, "font-size:large;font-weight:bold;");
            // The button carries a callback that calls WinGAEBMainWindow.StaticShowInvoiceDialog
            // when it is pressed.
            MarkupElement button = new WinGAEB.ButtonMarkupElement("Bearbeiten", () => WinGAEB.WinGAEBMainWindow.StaticShowInvoiceDialog());
            headerCell.Style = "margin-top:5;";
            headerTextDiv.Children.Add(headerSpan);
            buttonDiv.Style = "align:right;vertical-align:middle;";
            buttonDiv.Children.Add(button);
            headerDiv.Children.Add(headerTextDiv);
            headerDiv.Children.Add(buttonDiv);
            headerCell.Children.Add(headerDiv);
            MarkupElement row = TableElementBuilder.Row(new MarkupElement[] { headerCell, emptyCell });
            table.Children.Add(row);

            // Each value span gets a width of 240 plus the same one-line, 40-character settings as
            // _additionalTextBoxStyle40.
            MarkupElement invoiceNoSpan = MarkupElement.Span(this.InvoiceHeader.InvoiceNo);
            invoiceNoSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
            MarkupElement invoiceNoCell = new MarkupElement(ElementType.td);
            invoiceNoCell.Style = "margin-top:2;";
            invoiceNoCell.Children.Add(invoiceNoSpan);
            row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Belegnummer / Rechnungsreferenz:"), invoiceNoCell });
            table.Children.Add(row);

            string str = null;
            if (this.InvoiceHeader.InvoiceDateSpecified)
            {
                DateTime invoiceDate = this.InvoiceHeader.InvoiceDate;
                // The "d" format is the current culture's short date pattern.
                str = invoiceDate.ToString("d");
            }
            else
            {
                str = "";
            }
            MarkupElement invoiceDateSpan = MarkupElement.Span(str);
            invoiceDateSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
            MarkupElement invoiceDateCell = new MarkupElement(ElementType.td);
            invoiceDateCell.Style = "margin-top:2;";
            invoiceDateCell.Children.Add(invoiceDateSpan);
            row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Belegdatum:"), invoiceDateCell });
            table.Children.Add(row);

            if (this.GAEBInfo != null)
            {
                string dateText;
                if (this.GAEBInfo.DateSpecified)
                {
                    dateText = this.GAEBInfo.dateField.ToString("d");
                }
                else
                {
                    // Without a date, the capture date is set to today and marked specified, so
                    // the value shown is also what the model holds from then on.
                    this.GAEBInfo.dateField = DateTime.Today;
                    this.GAEBInfo.DateSpecified = true;
                    dateText = this.GAEBInfo.dateField.ToString("d");
                }
                MarkupElement dateSpan = MarkupElement.Span(dateText);
                dateSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                MarkupElement dateCell = new MarkupElement(ElementType.td);
                dateCell.Style = "margin-top:5;";
                dateCell.Children.Add(dateSpan);
                row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Datum der Erfassung:", "margin-top:5;", null), dateCell });
                table.Children.Add(row);
            }
            // The site row and the start row need QtyDetermInfo; the end row below repeats the
            // same test on its own.
            if ((this.Award != null) && (this.Award.QtyDetermInfo != null))
            {
                if (this.Award.QtyDetermInfo.CnstSite == null)
                {
                    this.Award.QtyDetermInfo.CnstSite = new tgCnstSite();
                }
                MarkupElement siteSpan = MarkupElement.Span(this.Award.QtyDetermInfo.CnstSite.CnstSiteName);
                siteSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                MarkupElement siteCell = new MarkupElement(ElementType.td);
                siteCell.Style = "margin-top:2;";
                siteCell.Children.Add(siteSpan);
                row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Leistungsort:"), siteCell });
                table.Children.Add(row);
                str = null;
                if (this.Award.QtyDetermInfo.ServiceProvisionStartDateSpecified)
                {
                    str = this.Award.QtyDetermInfo.ServiceProvisionStartDate.ToString("d");
                }
                else
                {
                    str = "";
                }
                MarkupElement startSpan = MarkupElement.Span(str);
                startSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                MarkupElement startCell = new MarkupElement(ElementType.td);
                startCell.Style = "margin-top:2;";
                startCell.Children.Add(startSpan);
                row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Beginn der Leistungserbringung:"), startCell });
                table.Children.Add(row);
            }
            if ((this.Award != null) && (this.Award.QtyDetermInfo != null))
            {
                str = null;
                if (this.Award.QtyDetermInfo.ServiceProvisionEndDateSpecified)
                {
                    DateTime serviceProvisionEndDate = this.Award.QtyDetermInfo.ServiceProvisionEndDate;
                    str = serviceProvisionEndDate.ToString("d");
                }
                else
                {
                    str = "";
                }
                MarkupElement endSpan = MarkupElement.Span(str);
                endSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                MarkupElement endCell = new MarkupElement(ElementType.td);
                endCell.Style = "margin-top:2;";
                endCell.Children.Add(endSpan);
                row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Ende der Leistungserbringung:"), endCell });
                table.Children.Add(row);
            }
            // The invoice type, a two-space spacer and the sequential number share one div in a
            // single cell. Both editable spans are limited to three characters.
            MarkupElement sequentialNoSpan = MarkupElement.Span(this.InvoiceHeader.SequentialNo);
            sequentialNoSpan.Style = _additionalTextBoxStyle3;
            MarkupElement spacerSpan = MarkupElement.Span("  ");
            string invoiceTypeText = null;
            if (this.InvoiceHeader.InvoiceTypeSpecified)
            {
                invoiceTypeText = tgInvoiceHeader.InvoiceTypeToString(this.InvoiceHeader.InvoiceType);
            }
            else
            {
                // An unspecified invoice type is shown as deduction and stored in the header as
                // well.
                invoiceTypeText = tgInvoiceHeader.InvoiceTypeToString(tgInvoiceHeaderInvoiceType.deduction);
                this.InvoiceHeader.InvoiceType = tgInvoiceHeaderInvoiceType.deduction;
                this.InvoiceHeader.InvoiceTypeSpecified = true;
            }
            MarkupElement invoiceTypeSpan = MarkupElement.Span(invoiceTypeText);
            invoiceTypeSpan.Style = _additionalTextBoxStyle3;
            MarkupElement invoiceTypeCell = new MarkupElement(ElementType.td);
            invoiceTypeCell.Style = "margin-top:5;";
            MarkupElement invoiceTypeDiv = new MarkupElement(ElementType.div);
            invoiceTypeDiv.Children.Add(invoiceTypeSpan);
            invoiceTypeDiv.Children.Add(spacerSpan);
            invoiceTypeDiv.Children.Add(sequentialNoSpan);
            invoiceTypeCell.Children.Add(invoiceTypeDiv);
            row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Belegart, lfd. Nr.:", "margin-top:5;", null), invoiceTypeCell });
            table.Children.Add(row);
            string settlementTypeText = null;
            if (this.InvoiceHeader.SettlementTypeSpecified)
            {
                settlementTypeText = tgInvoiceHeader.SettlementTypeToString(this.InvoiceHeader.SettlementType);
            }
            else
            {
                // An unspecified settlement type is shown and stored as accumulated. Its span uses
                // a width of 180 and a three-character limit.
                settlementTypeText = tgInvoiceHeader.SettlementTypeToString(tgInvoiceHeaderSettlementType.accumulated);
                this.InvoiceHeader.SettlementType = tgInvoiceHeaderSettlementType.accumulated;
                this.InvoiceHeader.SettlementTypeSpecified = true;
            }
            MarkupElement settlementTypeSpan = MarkupElement.Span(settlementTypeText);
            settlementTypeSpan.Style = "width:180;MaxLines:1;MaxLength:3;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
            MarkupElement settlementTypeCell = new MarkupElement(ElementType.td);
            settlementTypeCell.Style = "margin-top:2;";
            settlementTypeCell.Children.Add(settlementTypeSpan);
            row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Abrechnungsart:"), settlementTypeCell });
            table.Children.Add(row);
            if ((this.Award != null) && (this.Award.CTR != null))
            {
                str = null;
                // Only the first CTR AddText is read; its outline lines are joined into one string
                // by StringHelper.StringListFusion. With no AddText, the cell shows an empty span.
                if ((this.Award.CTR.AddText != null) && (this.Award.CTR.AddText.Count() > 0))
                {
                    tgAddText text = this.Award.CTR.AddText[0];
                    if (text.OutlineAddText == null)
                    {
                        text.OutlineAddText = new tgMLText();
                    }
                    tgMLText outlineAddText = text.OutlineAddText;
                    str = StringHelper.StringListFusion(outlineAddText.Strings());
                }
                else
                {
                    str = "";
                }
                MarkupElement outlineSpan = MarkupElement.Span(str);
                outlineSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                MarkupElement outlineCell = new MarkupElement(ElementType.td);
                outlineCell.Style = "margin-top:2;";
                outlineCell.Children.Add(outlineSpan);
                row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Kurztext der Erfassung / Blattnummer:"), outlineCell });
                table.Children.Add(row);
            }
            if ((this.Award != null) && (this.Award.CTR != null))
            {
                MarkupElement detailCell = new MarkupElement(ElementType.td);
                detailCell.Style = "margin-top:2;";
                if ((this.Award.CTR.AddText != null) && (this.Award.CTR.AddText.Count() > 0))
                {
                    tgAddText detailText = this.Award.CTR.AddText[0];
                    if (detailText.DetailAddText == null)
                    {
                        detailText.DetailAddText = new tgFText();
                    }
                    tgFText detailAddText = detailText.DetailAddText;
                    // The detail text is extracted with a dummy object from
                    // LoadStatistics.GetDummy, since this method receives no statistics object of
                    // its own.
                    str = StringHelper.StringListFusion(detailAddText.Strings(LoadStatistics.GetDummy(), "AddText"));
                    detailCell.Children.Add(MarkupElement.Span(str));
                }
                else
                {
                    detailCell.Children.Add(MarkupElement.Span(""));
                }
                row = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("Bemerkung zur Erfassung:"), detailCell });
                table.Children.Add(row);
            }
            return list;
        }

        /// <summary>
        /// Folds a loaded x84 into this document. A null x84 is recorded as fatal error E1111 in
        /// MessagesQuote, and nothing changes. Otherwise GAEBInfo and PrjInfo are merged when both
        /// sides have them, six quote counters are initialised, and Award.Merge runs with the same
        /// LoadStats. Award must be set, because it is used without a test.
        /// </summary>
        public void Merge(tgGAEB x84, InfoClass parentInfo)
        {
            this._x86BillMarker = null;
            if (x84 == null)
            {
                parentInfo.LoadStats.AddFatalError("Ladefehler");
                string str = "Importfehler: leere Datei? (keine Objekte gefunden)";
                tMessage message = new tMessage("E1111", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "Merge(tgGAEB x84)", "Error", "Ladefehler", str, null);
                parentInfo.LoadStats.AddFatalError(str);
                parentInfo.LoadStats.MessagesQuote.AddError(message);
                return;
            }
            if ((this.GAEBInfo != null) && (x84.GAEBInfo != null))
            {
                this.GAEBInfo.Merge(x84.GAEBInfo, parentInfo);
            }
            if ((this.PrjInfo != null) && (x84.PrjInfo != null))
            {
                this.PrjInfo.Merge(x84.PrjInfo, parentInfo.LoadStats);
            }
            parentInfo.LoadStats.Statistics.InitCounterQuote(CounterTypeEnum.PositionsQTBDNotNull);
            parentInfo.LoadStats.Statistics.InitCounterQuote(CounterTypeEnum.PositionsQTBDNull);
            parentInfo.LoadStats.Statistics.InitCounterQuote(CounterTypeEnum.PositionsBidderComplementNotNull);
            parentInfo.LoadStats.Statistics.InitCounterQuote(CounterTypeEnum.PositionsBidderComplementEmpty);
            parentInfo.LoadStats.Statistics.InitCounterQuote(CounterTypeEnum.PositionPricesNull);
            parentInfo.LoadStats.Statistics.InitCounterQuote(CounterTypeEnum.PositionPricesNotNull);
            this.Award.Merge(x84.awardField, parentInfo.LoadStats);
        }

        /// <summary>
        /// Merges quantities from an x86 and returns a new LoadStatistics holding only this merge's
        /// messages. A null x86 yields fatal error E1112 in that object. Otherwise GAEBInfo
        /// quantities are merged when both sides exist, and Award.MergeQuantities does the rest.
        /// </summary>
        public LoadStatistics MergeQuantities(tgGAEB x86)
        {
            this._x86BillMarker = null;
            LoadStatistics loadStatistics = new LoadStatistics();
            if (x86 == null)
            {
                loadStatistics.AddFatalError("Ladefehler");
                string str = "Importfehler: leere Datei? (keine Objekte gefunden)";
                tMessage message = new tMessage("E1112", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "MergeQuantities(tgGAEB x86)", "Error", "Ladefehler", str, null);
                loadStatistics.AddFatalError(str);
                loadStatistics.MessagesQuote.AddError(message);
                return loadStatistics;
            }
            if ((this.GAEBInfo != null) && (x86.GAEBInfo != null))
            {
                this.GAEBInfo.MergeQuantities(x86.GAEBInfo, loadStatistics);
            }
            this.Award.MergeQuantities(x86.awardField, loadStatistics);
            return loadStatistics;
        }

        /// <summary>
        /// Counterpart of MergeQuantities for orders, with the same null handling and the same
        /// fresh LoadStatistics. GAEBInfo.MergeOrders and Award.MergeOrders do the work.
        /// </summary>
        public LoadStatistics MergeOrders(tgGAEB x86)
        {
            this._x86BillMarker = null;
            LoadStatistics loadStatistics = new LoadStatistics();
            if (x86 == null)
            {
                loadStatistics.AddFatalError("Ladefehler");
                string str = "Importfehler: leere Datei? (keine Objekte gefunden)";
                tMessage message = new tMessage("E1112", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "MergeQuantities(tgGAEB x86)", "Error", "Ladefehler", str, null);
                loadStatistics.AddFatalError(str);
                loadStatistics.MessagesQuote.AddError(message);
                return loadStatistics;
            }
            if ((this.GAEBInfo != null) && (x86.GAEBInfo != null))
            {
                this.GAEBInfo.MergeOrders(x86.GAEBInfo, loadStatistics);
            }
            this.Award.MergeOrders(x86.awardField, loadStatistics);
            return loadStatistics;
        }

        /// <summary>
        /// Merges a quantity determination document. A null x31 gives fatal error E1113. When
        /// present, its InvoiceHeader replaces this one outright. Its QtyDeterm is merged into the
        /// award after two quantity counters are initialised.
        /// </summary>
        public void Merge(GaebXmlX31Data.tgGAEBQD x31, InfoClass parentInfo)
        {
            this._x86BillMarker = null;
            if (x31 == null)
            {
                parentInfo.LoadStats.AddFatalError("Ladefehler");
                string str = "Importfehler: leere Datei? (keine Objekte gefunden)";
                tMessage message = new tMessage("E1113", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "Merge(GaebXmlX31Data.tgGAEBQD x31)", "Error", "Ladefehler", str, null);
                parentInfo.LoadStats.AddFatalError(str);
                parentInfo.LoadStats.MessagesQuote.AddError(message);
                return;
            }
            if ((this.GAEBInfo != null) && (x31.GAEBInfo != null))
            {
                this.GAEBInfo.Merge(x31.GAEBInfo, parentInfo);
            }
            parentInfo.LoadStats.Statistics.InitCounterQuote(CounterTypeEnum.PositionsQtyDetermComment);
            parentInfo.LoadStats.Statistics.InitCounterQuote(CounterTypeEnum.PositionsQtyDetermTotal);
            if (x31.InvoiceHeader != null)
            {
                this.InvoiceHeader = x31.InvoiceHeader;
            }
            if (x31.QtyDeterm != null)
            {
                this.Award.Merge(x31.QtyDeterm, parentInfo);
            }
        }

        /// <summary>
        /// Starts the award's numbering with empty lot and CTR prefixes and returns the count the
        /// award reports, or 0 when there is no award.
        /// </summary>
        public int BuildOZ(LoadStatistics loadStatistics)
        {
            int count = 0;
            string lot = "";
            string ctr = "";
            if (this.Award != null)
            {
                count = this.Award.BuildOZ(loadStatistics, lot, ctr);
            }
            return count;
        }

        /// <summary>
        /// This method and the helpers below it up to BackupQty forward to Award. Without an award
        /// they do nothing, or return null or 0.
        /// </summary>
        public void MarkItemsAsUntouched()
        {
            if (this.Award != null)
            {
                this.Award.MarkItemsAsUntouched();
            }
        }

        public void MarkItemsAsNotAppl()
        {
            if (this.Award != null)
            {
                this.Award.MarkItemsAsNotAppl();
            }
        }

        public void UntouchedItemsWarning(LoadStatistics loadStatistics)
        {
            if (this.Award != null)
            {
                this.Award.UntouchedItemsWarning(loadStatistics);
            }
        }

        public string GetOzOfFirstLot()
        {
            if (this.Award != null)
            {
                return this.Award.GetOzOfFirstLot();
            }
            return null;
        }

        public LoadStatistics AddLotLevel(string lotNo)
        {
            if (this.Award != null)
            {
                return this.Award.AddLotLevel(lotNo);
            }
            return null;
        }

        public int ZeroQty(LoadStatistics loadStatistics)
        {
            int count = 0;
            if (this.Award != null)
            {
                count = this.Award.ZeroQty(loadStatistics);
            }
            return count;
        }

        public int BackupQty()
        {
            int count = 0;
            if (this.Award != null)
            {
                count = this.Award.BackupQty();
            }
            return count;
        }

        /// <summary>
        /// Builds a new tgGAEB from separated copies of GAEBInfo, PrjInfo and the award (through
        /// SeparateX84), plus the xml:space value. AddText, Signature and InvoiceHeader are not
        /// carried over. The copy keeps the default GAEBXML format and the file type none.
        /// </summary>
        private tgGAEB Separate(bool reduced, LoadStatistics loadStatistics)
        {
            tgGAEB gaeb = new tgGAEB();
            if (this.gAEBInfoField != null)
            {
                gaeb.gAEBInfoField = this.gAEBInfoField.Separate(reduced, loadStatistics);
            }
            if (this.prjInfoField != null)
            {
                gaeb.prjInfoField = this.prjInfoField.Separate(reduced, loadStatistics);
            }
            if (this.awardField != null)
            {
                gaeb.awardField = this.awardField.SeparateX84(reduced, loadStatistics);
            }
            if (this.spaceField != null)
            {
                gaeb.spaceField = this.spaceField;
            }
            return gaeb;
        }

        /// <summary>
        /// Works like Separate but calls each part's GetReducedXML, and it also reduces every
        /// AddText entry. Afterwards the copy's GAEBInfo gets a created-by string built for
        /// parentInfo.OfferLoaded.
        /// </summary>
        public tgGAEB GetReducedXML(LoadStatistics loadStatistics, InfoClass parentInfo)
        {
            tgGAEB gaeb = new tgGAEB();
            if (this.gAEBInfoField != null)
            {
                gaeb.gAEBInfoField = this.gAEBInfoField.GetReducedXML(loadStatistics);
            }
            if (this.prjInfoField != null)
            {
                gaeb.prjInfoField = this.prjInfoField.GetReducedXML(loadStatistics);
            }
            if (this.awardField != null)
            {
                gaeb.awardField = this.awardField.GetReducedXML(loadStatistics, parentInfo);
            }
            if ((this.addTextField != null) && (this.addTextField.Length > 0))
            {
                List<tgAddText> list = new List<tgAddText>();
                foreach (tgAddText text in this.addTextField)
                {
                    list.Add(text.GetReducedXML(loadStatistics));
                }
                gaeb.addTextField = list.ToArray();
            }
            if ((this.gAEBInfoField != null) && (gaeb.gAEBInfoField != null))
            {
                string createdString = gaeb.gAEBInfoField.CreatedString(parentInfo.OfferLoaded);
                gaeb.gAEBInfoField.UpdateCreatedInfo(createdString);
            }
            return gaeb;
        }

        /// <summary>
        /// Returns the separated copy. The created-by string for x84 is written into this object's
        /// GAEBInfo, not into the copy's.
        /// </summary>
        public tgGAEB GetX84(bool reduced, LoadStatistics loadStatistics)
        {
            tgGAEB gaeb = Separate(reduced, loadStatistics);
            if ((this.gAEBInfoField != null) && (gaeb.gAEBInfoField != null))
            {
                string createdString = gaeb.gAEBInfoField.CreatedString(InfoClass.FileLoadedType.x84);
                this.gAEBInfoField.UpdateCreatedInfo(createdString);
            }
            return gaeb;
        }

        /// <summary>
        /// Builds a quantity determination document from three parts: GAEBInfo through GetX31, the
        /// InvoiceHeader object itself, and QtyDeterm from the award, which may set warning. The
        /// static _blattnummerCounter of GAEB90ExportLineDA11 is reset before the award runs. The
        /// created-by string for xam is written into this object's GAEBInfo.
        /// </summary>
        public GaebXmlX31Data.tgGAEBQD GetX31(bool reduced, ref string warning)
        {
            GaebXmlX31Data.tgGAEBQD gaebQD = new GaebXmlX31Data.tgGAEBQD();
            WinGAEB.GAEB90ExportLineDA11._blattnummerCounter.Reset();
            if (this.GAEBInfo != null)
            {
                gaebQD.GAEBInfo = this.GAEBInfo.GetX31();
            }
            if (this.InvoiceHeader != null)
            {
                gaebQD.InvoiceHeader = this.InvoiceHeader;
            }
            if (this.Award != null)
            {
                gaebQD.QtyDeterm = this.Award.GetX31(reduced, ref warning);
            }
            if ((this.GAEBInfo != null) && (gaebQD.GAEBInfo != null))
            {
                string createdString = gaebQD.GAEBInfo.CreatedString(InfoClass.FileLoadedType.xam);
                this.GAEBInfo.UpdateCreatedInfo(createdString);
            }
            return gaebQD;
        }

        /// <summary>
        /// Returns NotReadable when BoQBkdn cannot be reached; otherwise it returns the result of
        /// OzMask.CheckGaebXMLBoQBkdn for that breakdown.
        /// </summary>
        public OzMask.CompatibilityError CheckGaebXMLBoQBkdn()
        {
            OzMask.CompatibilityError result = OzMask.CompatibilityError.None;
            if ((((this.Award != null) && (this.Award.BoQ != null)) && (this.Award.BoQ.BoQInfo != null)) && (this.Award.BoQ.BoQInfo.BoQBkdn != null))
            {
                result = OzMask.CheckGaebXMLBoQBkdn(this.Award.BoQ.BoQInfo.BoQBkdn);
            }
            else
            {
                result = OzMask.CompatibilityError.NotReadable;
            }
            return result;
        }
        
        /// <summary>
        /// Converts the document into a GAEB 90 export tree. The tree holds a
        /// GAEB90ExportVertragRegelNode from the award's AddText, a begin node with labels,
        /// currency and price part names, and the award's own nodes. It ends with a second
        /// VertragRegel node built from this object's AddText. Exceptions are caught and reported
        /// as fatal error E1114, and the root is still returned with whatever had been added. The
        /// LoadStatistics is created here and handed back through the out parameter.
        /// </summary>
        public GAEB90ExportRootNode GetGAEB90Export(VatRateCenter vatRateCenter, bool topLevelAreLots, out LoadStatistics loadStatistics)
        {
            loadStatistics = new LoadStatistics();
            // Type defaults to 83 and is refined only when a BoQBkdn exists, in which case the
            // mask is also rebuilt from it. Item84 and Item84Z map to 83 as well, as does any DP
            // not listed, such as Item31.
            string type = "83";
            if (((this.Award != null) && (this.Award.BoQ != null)) && ((this.Award.BoQ.BoQInfo != null) && (this.Award.BoQ.BoQInfo.BoQBkdn != null)))
            {
                this._ozMaskGaeb90 = OzMask.FromGaebXMLBoQBkdn(this.Award.BoQ.BoQInfo.BoQBkdn);
                switch (this.awardField.DP)
                {
                    case tgAwardDP.Item81:
                        type = "81";
                        break;

                    case tgAwardDP.Item82:
                        type = "82";
                        break;

                    case tgAwardDP.Item83:
                    case tgAwardDP.Item83Z:
                        type = "83";
                        break;

                    case tgAwardDP.Item84:
                    case tgAwardDP.Item84Z:
                        type = "83";
                        break;

                    case tgAwardDP.Item85:
                        type = "85";
                        break;

                    case tgAwardDP.Item86:
                    case tgAwardDP.Item86ZE:
                    case tgAwardDP.Item86ZR:
                        type = "86";
                        break;

                    default:
                        type = "83";
                        break;
                }
            }
            GAEB90ExportRootNode child = new GAEB90ExportRootNode(this._ozMaskGaeb90, vatRateCenter, topLevelAreLots, type);
            try
            {
                GAEB90ExportVertragRegelNode vertragRegelNode = new GAEB90ExportVertragRegelNode();
                // Each award-level AddText entry becomes one page node holding the lines
                // GetGAEB90ExportTextLines returns for the argument 0x48. Entries that yield no
                // lines add no page. The node itself is added even when it stays empty.
                if (((this.awardField != null) && (this.awardField.AddText != null)) && (this.awardField.AddText.Length > 0))
                {
                    foreach (tgAddText text in this.awardField.AddText)
                    {
                        List<string> gAEB90ExportTextLines = text.GetGAEB90ExportTextLines(0x48, loadStatistics);
                        if ((gAEB90ExportTextLines != null) && (gAEB90ExportTextLines.Count > 0))
                        {
                            GAEB90ExportVertragRegelPageNode pageNode = new GAEB90ExportVertragRegelPageNode();
                            foreach (string line in gAEB90ExportTextLines)
                            {
                                pageNode.AddTextLine(line);
                            }
                            vertragRegelNode.AddChild(pageNode);
                        }
                    }
                }
                child.AddChild(vertragRegelNode);
                GAEB90ExportBeginnLVNode beginnLVNode = new GAEB90ExportBeginnLVNode();
                beginnLVNode.LvBez = this.LVLbl;
                beginnLVNode.ProBez = this.ProjectLbl;
                // When CopyProtection.FixedAG is set, the current key's AGANIdentifier is used as
                // AGBez instead of AGName.
                if (WinGAEBGlobals.CopyProtection.FixedAG)
                {
                    beginnLVNode.AGBez = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
                }
                else
                {
                    beginnLVNode.AGBez = this.AGName;
                }
                beginnLVNode.ANBez = this.ANName;
                if ((this.awardField != null) && (this.awardField.AwardInfo != null))
                {
                    if (this.awardField.AwardInfo.Cur != null)
                    {
                        beginnLVNode.Currency = this.awardField.AwardInfo.Cur;
                    }
                    if (this.awardField.AwardInfo.CurLbl != null)
                    {
                        beginnLVNode.CurrencyLong = this.awardField.AwardInfo.CurLbl;
                    }
                    // BidUpDown is switched on in the export helper only when MastAgrInfo
                    // specifies Yes.
                    if ((this.awardField.AwardInfo.MastAgrInfo != null) && (this.awardField.AwardInfo.MastAgrInfo.BidUpDownSpecified && (this.awardField.AwardInfo.MastAgrInfo.BidUpDown == tgYesNo.Yes)))
                    {
                        child.ExportHelper.BidUpDown = true;
                    }
                }
                // Price part names go into the begin node only for 2 to 4 parts. With 3 parts,
                // Names[0] to Names[2] are passed and the fourth name is null. A single part needs
                // no names. More than 4 parts give warning W2031, and the names are left out.
                PriceSplitNames priceSplit = this.GetPriceSplit();
                if ((priceSplit != null) && (priceSplit.PricePartCount > 1))
                {
                    if (priceSplit.PricePartCount > 4)
                    {
                        loadStatistics.AddWarning("Einheitspreisanteile");
                        string warningString = "Die GAEB XML-Datei enthält zu viele Einheitspreisanteile.[nl]Es wird lediglich der EP in die GAEB 90 Datei übernommen.";
                        tMessage message = new tMessage("W2031", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "GetGAEB90Export", "Warning", "Einheitspreisanteile", warningString, null);
                        loadStatistics.AddWarning(warningString);
                        loadStatistics.MessagesAward.AddWarning(message);
                    }
                    else
                    {
                        string einhName1 = priceSplit.Names[0];
                        string einhName2 = priceSplit.Names[1];
                        string einhName3 = (priceSplit.PricePartCount > 2) ? priceSplit.Names[2] : null;
                        string einhName4 = (priceSplit.PricePartCount > 3) ? priceSplit.Names[3] : null;
                        beginnLVNode.SetBezEpAn(priceSplit.PricePartCount, einhName1, einhName2, einhName3, einhName4);
                    }
                }
                child.AddChild(beginnLVNode);
                // Award is used here without a null test. A missing award throws, which the catch
                // below reports as E1114.
                this.Award.GetGAEB90Export(child, loadStatistics);
                GAEB90ExportVertragRegelNode trailerNode = new GAEB90ExportVertragRegelNode();
                // The trailer node is added only when AddText has entries, unlike the leading
                // node, which is always added.
                if ((this.AddText != null) && (this.AddText.Length > 0))
                {
                    foreach (tgAddText trailerText in this.AddText)
                    {
                        List<string> lines = trailerText.GetGAEB90ExportTextLines(0x48, loadStatistics);
                        if ((lines != null) && (lines.Count > 0))
                        {
                            GAEB90ExportVertragRegelPageNode trailerPageNode = new GAEB90ExportVertragRegelPageNode();
                            foreach (string trailerLine in lines)
                            {
                                trailerPageNode.AddTextLine(trailerLine);
                            }
                            trailerNode.AddChild(trailerPageNode);
                        }
                    }
                    child.AddChild(trailerNode);
                }
            }
            catch (Exception exception)
            {
                loadStatistics.AddFatalError("Konvertierung");
                string errorString = "Fehler beim Konvertieren des Leistungsverzeichnisses.[nl]" + StringHelper.Message(exception, 3);
                tMessage errorMessage = new tMessage("E1114", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "GetGAEB90Export", "Error", "Konvertierung", errorString, null);
                loadStatistics.AddFatalError(errorString);
                loadStatistics.MessagesAward.AddError(errorMessage);
            }
            return child;
        }

        /// <summary>
        /// Writes an 84 export tree with the stored mask, a begin node and the award's D84 nodes.
        /// It has no VertragRegel or trailer nodes and no BidUpDown flag. Warnings and errors go to
        /// MessagesQuote: the price part warning as W2032 and any exception as fatal error E1115.
        /// </summary>
        public GAEB90ExportRootNode GetD84Export(VatRateCenter vatRateCenter, bool topLevelAreLots, out LoadStatistics loadStatistics)
        {
            GAEB90ExportRootNode child = new GAEB90ExportRootNode(this._ozMaskGaeb90, vatRateCenter, topLevelAreLots, "84");
            loadStatistics = new LoadStatistics();
            try
            {
                GAEB90ExportBeginnLVNode beginnLVNode = new GAEB90ExportBeginnLVNode();
                beginnLVNode.LvBez = this.LVLbl;
                beginnLVNode.ProBez = this.ProjectLbl;
                if (WinGAEBGlobals.CopyProtection.FixedAG)
                {
                    beginnLVNode.AGBez = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
                }
                else
                {
                    beginnLVNode.AGBez = this.AGName;
                }
                beginnLVNode.ANBez = this.ANName;
                if (this.awardField != null)
                {
                    if ((this.awardField.AwardInfo != null) && (this.awardField.AwardInfo.Cur != null))
                    {
                        beginnLVNode.Currency = this.awardField.AwardInfo.Cur;
                    }
                    if ((this.awardField.AwardInfo != null) && (this.awardField.AwardInfo.CurLbl != null))
                    {
                        beginnLVNode.CurrencyLong = this.awardField.AwardInfo.CurLbl;
                    }
                }
                PriceSplitNames priceSplit = this.GetPriceSplit();
                if ((priceSplit != null) && (priceSplit.PricePartCount > 1))
                {
                    if (priceSplit.PricePartCount > 4)
                    {
                        loadStatistics.AddWarning("Einheitspreisanteile");
                        string warningString = "Die GAEB XML-Datei enthält zu viele Einheitspreisanteile.[nl]Es wird lediglich der EP in die GAEB 90 Datei übernommen.";
                        tMessage message = new tMessage("W2032", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "GetD84Export", "Warning", "Einheitspreisanteile", warningString, null);
                        loadStatistics.AddWarning(warningString);
                        loadStatistics.MessagesQuote.AddWarning(message);
                    }
                    else
                    {
                        string einhName1 = priceSplit.Names[0];
                        string einhName2 = priceSplit.Names[1];
                        string einhName3 = (priceSplit.PricePartCount > 2) ? priceSplit.Names[2] : null;
                        string einhName4 = (priceSplit.PricePartCount > 3) ? priceSplit.Names[3] : null;
                        beginnLVNode.SetBezEpAn(priceSplit.PricePartCount, einhName1, einhName2, einhName3, einhName4);
                    }
                }
                child.AddChild(beginnLVNode);
                this.Award.GetD84Export(child, loadStatistics);
            }
            catch (Exception exception)
            {
                loadStatistics.AddFatalError("Exception");
                string errorString = "Fehler beim Speichern des Leistungsverzeichnisses[nl]" + StringHelper.Message(exception, 3);
                loadStatistics.AddFatalError(errorString);
                tMessage errorMessage = new tMessage("E1115", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "GetD84Export()", "Error", "Exception", errorString, null);
                loadStatistics.MessagesQuote.AddError(errorMessage);
            }
            return child;
        }

        /// <summary>
        /// Collects Excel export data in a fixed order. It starts with header data from the award,
        /// completed by PrjInfo. PrjInfo.AddText follows when DetailsToExport includes
        /// Vorbemerkungen, then the award, then this object's AddText when it includes Nachspann.
        /// Award must be set, because it is used without a test.
        /// </summary>
        public ExcelExportData GetExcelExport(ExportOrder toExport, out LoadStatistics loadStatistics)
        {
            ExcelExportData data = new ExcelExportData();
            loadStatistics = new LoadStatistics();
            data.HeaderData = this.Award.GetExcelExportHeaderData();
            if (this.PrjInfo != null)
            {
                this.PrjInfo.GetExcelExportHeaderData(data.HeaderData);
                if (((this.PrjInfo.AddText != null) && (this.PrjInfo.AddText.Length > 0)) && ((toExport.DetailsToExport & WinGAEB.ExportType.Vorbemerkungen) == WinGAEB.ExportType.Vorbemerkungen))
                {
                    foreach (tgAddText text in this.PrjInfo.AddText)
                    {
                        text.GetExcelExport(toExport, loadStatistics, data);
                    }
                }
            }
            this.Award.GetExcelExport(toExport, loadStatistics, data);
            if (((this.AddText != null) && (this.AddText.Length > 0)) && ((toExport.DetailsToExport & WinGAEB.ExportType.Nachspann) == WinGAEB.ExportType.Nachspann))
            {
                foreach (tgAddText trailerText in this.AddText)
                {
                    trailerText.GetExcelExport(toExport, loadStatistics, data);
                }
            }
            return data;
        }

        /// <summary>
        /// Applies imported spreadsheet lines to positions found by CleanedOZ, and returns how many
        /// positions received a price, null prices included. Only lines whose OZ starts with "OZ"
        /// count as positions; lines with no matching object are listed as unassigned. In editable
        /// DA86 mode only quantity imports are counted. Otherwise each imported line is classified
        /// once by price and separately for quantity.
        /// </summary>
        public int ApplyExcelImport(ExcelImportData importData, LoadStatistics loadStatistics)
        {
            ImportedDetail detail;
            int positionCount = 0;
            int priceNotNullCount = 0;
            int priceNullCount = 0;
            int priceEmptyCount = 0;
            int quantityCount = 0;
            int unassignedCount = 0;
            List<string> list = null;
            int notImportedCount = 0;
            string warningString = "";
            foreach (ExcelImportLine line in importData.ImportLines)
            {
                if (line.OZ.StartsWith("OZ"))
                {
                    positionCount++;
                    ILineImporter objectByOZ = this.GetObjectByOZ(line.CleanedOZ, null);
                    if (objectByOZ == null)
                    {
                        unassignedCount++;
                        if (list == null)
                        {
                            list = new List<string>();
                        }
                        list.Add(line.OZ);
                    }
                    else if (WinGAEBGlobals.LoadingEditableDA86)
                    {
                        detail = objectByOZ.ImportExcelLine(line, true);
                        if ((detail & ImportedDetail.Quantity) != ImportedDetail.None)
                        {
                            quantityCount++;
                        }
                        else
                        {
                            notImportedCount++;
                        }
                    }
                    else
                    {
                        // Before a body imports its line it is given the BoQ totals through
                        // TmpTotals, which requires Award.BoQ.BoQInfo to exist.
                        if (objectByOZ is tgBoQBody)
                        {
                            (objectByOZ as tgBoQBody).TmpTotals = this.Award.BoQ.BoQInfo.Totals;
                        }
                        detail = objectByOZ.ImportExcelLine(line, false);
                        if (detail != ImportedDetail.None)
                        {
                            // Price classes are checked in order, so a line reporting both
                            // PricePart and PriceNull counts as not-null. A line with a result but
                            // no price flag, such as Quantity alone, counts as empty. Quantity is
                            // counted independently, so PriceNull | Quantity raises both
                            // priceNullCount and quantityCount by 1.
                            if ((detail & (ImportedDetail.PriceNotNull | ImportedDetail.PricePart)) != ImportedDetail.None)
                            {
                                priceNotNullCount++;
                            }
                            else if ((detail & ImportedDetail.PriceNull) != ImportedDetail.None)
                            {
                                priceNullCount++;
                            }
                            else if ((detail & ImportedDetail.PriceEmpty) != ImportedDetail.None)
                            {
                                priceEmptyCount++;
                            }
                            else
                            {
                                priceEmptyCount++;
                            }
                            if ((detail & ImportedDetail.Quantity) != ImportedDetail.None)
                            {
                                quantityCount++;
                            }
                        }
                        else
                        {
                            // A line that imported nothing counts both as not imported and as an
                            // empty price.
                            notImportedCount++;
                            priceEmptyCount++;
                        }
                    }
                }
            }
            // Header lines only update the CTR address, creating CTR and its address when needed.
            // Both spellings, PCode and Pcode, are accepted; other details are ignored.
            if (importData.HeaderLines.Count > 0)
            {
                foreach (Kopfdaten kopfdaten in importData.HeaderLines)
                {
                    string path = kopfdaten.Path;
                    if ((path != null) && (path == "/GAEB/Award/CTR/Address"))
                    {
                        if (this.Award.CTR == null)
                        {
                            this.Award.CTR = new tgCTR();
                        }
                        if (this.Award.CTR.Address == null)
                        {
                            this.Award.CTR.Address = new tgAddress();
                        }
                        switch (kopfdaten.Detail)
                        {
                            case "Name1":
                                this.Award.CTR.Address.Name1 = kopfdaten.Content;
                                break;

                            case "Street":
                                this.Award.CTR.Address.Street = kopfdaten.Content;
                                break;

                            case "PCode":
                            case "Pcode":
                                this.Award.CTR.Address.PCode = kopfdaten.Content;
                                break;

                            case "City":
                                this.Award.CTR.Address.City = kopfdaten.Content;
                                break;
                        }
                    }
                }
            }
            // Unassigned OZ values are written to the warnings one by one. list is non-null here
            // because it grows together with unassignedCount.
            if (unassignedCount > 0)
            {
                if (unassignedCount == 1)
                {
                    loadStatistics.AddWarning("Positionszuordnung");
                    warningString = "Die folgende Position wurde nicht zugeordnet:";
                    loadStatistics.AddWarning("Die folgende Position wurde nicht zugeordnet:");
                }
                else
                {
                    loadStatistics.AddWarning(string.Format("Die folgenden {0} Positionen wurden nicht zugeordnet:", unassignedCount));
                    warningString = "Die folgenden {0} Positionen wurden nicht zugeordnet:" + unassignedCount + "[nl]";
                }
                foreach (string oz in list)
                {
                    loadStatistics.AddWarning(oz);
                    warningString = warningString + oz + ", ";
                    tMessageSource messageSource = new tMessageSource(oz, null);
                    tMessage message = new tMessage("W2033", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "ApplyExcelImport()", "Warning", "Positionszuordnung", warningString, messageSource);
                }
            }
            // Outside editable DA86 mode, a run with no quantities stays silent. In that mode it
            // becomes a warning, because quantities are the only thing that mode counts.
            if (!WinGAEBGlobals.LoadingEditableDA86)
            {
                if (quantityCount > 0)
                {
                    if (quantityCount == 1)
                    {
                        loadStatistics.AddInfo("Zugeordnete Zeilen", string.Format("In einer Position wurden die Menge importiert.", new object[0]));
                    }
                    else
                    {
                        loadStatistics.AddInfo("Zugeordnete Zeilen", string.Format("In {0} Positionen wurden Mengen importiert.", quantityCount));
                    }
                }
            }
            else if (quantityCount > 1)
            {
                loadStatistics.AddInfo("Zugeordnete Zeilen", string.Format("In {0} Positionen wurden Mengen importiert.", quantityCount));
            }
            else if (quantityCount > 0)
            {
                loadStatistics.AddInfo("Zugeordnete Zeilen", string.Format("In einer Position wurde die Menge importiert.", new object[0]));
            }
            else
            {
                loadStatistics.AddWarning("Es wurden keine Mengen importiert!");
            }
            // The price summary is given only outside editable DA86 mode, where prices are
            // counted.
            if (!WinGAEBGlobals.LoadingEditableDA86)
            {
                if ((priceNotNullCount + priceNullCount) > 1)
                {
                    loadStatistics.AddInfo("Zugeordnete Zeilen", string.Format("Es wurden in {0} Positionen Preise importiert.", priceNotNullCount + priceNullCount));
                }
                else if ((priceNotNullCount + priceNullCount) > 0)
                {
                    loadStatistics.AddInfo("Zugeordnete Zeilen", "Es wurden nur ein Preis importiert.");
                }
                else
                {
                    loadStatistics.AddWarning("Positionszuordnung");
                    warningString = "Es wurden keine Preise importiert!";
                    loadStatistics.AddWarning("Es wurden keine Preise importiert!");
                    tMessage noPricesMessage = new tMessage("W2034", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "ApplyExcelImport()", "Warning", "Positionszuordnung", warningString, null);
                }
            }
            // This run's totals are passed to SetCounterQuote. The return value counts both
            // non-null and null prices.
            loadStatistics.Statistics.SetCounterQuote(CounterTypeEnum.PositionsTotal, positionCount);
            loadStatistics.Statistics.SetCounterQuote(CounterTypeEnum.PositionPricesNotNull, priceNotNullCount);
            loadStatistics.Statistics.SetCounterQuote(CounterTypeEnum.PositionPricesNull, priceNullCount);
            loadStatistics.Statistics.SetCounterQuote(CounterTypeEnum.PositionPricesEmpty, priceEmptyCount);
            loadStatistics.Statistics.SetCounterQuote(CounterTypeEnum.PositionsQTBDNotNull, quantityCount);
            return (priceNotNullCount + priceNullCount);
        }

        /// <summary>
        /// Applies a DA90ImportData to this document and returns how many matched lines were of
        /// line type 23. Header values come first: bidder address, date, OZ mask string and the
        /// version of the additional file. Each line is then matched to an object by OZ, lot or
        /// substitute ID and imported. Totals, currency and cash discount are taken over last.
        /// Unmatched lines are listed as warnings, and a summary info or warning closes the run.
        /// </summary>
        public int ApplyDA90Import(DA90ImportData importData, LoadStatistics loadStatistics)
        {
            int lineType23Count = 0;
            int importedCount = 0;
            int unassignedCount = 0;
            int failedCount = 0;
            List<string> list = null;
            string warningString = "";
            // A non-empty bidder address replaces CTR with a new tgCTR built from it, whether or
            // not a CTR existed before.
            if (((importData.BidderAddress != null) && (importData.BidderAddress.Length > 0)) && (this.Award != null))
            {
                if (this.Award.CTR == null)
                {
                    this.Award.CTR = new tgCTR(importData.BidderAddress);
                }
                else
                {
                    this.Award.CTR = new tgCTR(importData.BidderAddress);
                }
            }
            if (((importData.LvDate != null) && (importData.LvDate.Length > 0)) && (this.GAEBInfo != null))
            {
                // The date is parsed with the current culture. A failed parse clears the date and
                // marks it unspecified.
                string s = importData.LvDate.Trim();
                System.DateTime minValue = System.DateTime.MinValue;
                if (DateTime.TryParse(s, out minValue))
                {
                    this.GAEBInfo.DateAsDateTime = minValue;
                    this.GAEBInfo.DateSpecified = true;
                }
                else
                {
                    this.GAEBInfo.DateAsDateTime = DateTime.MinValue;
                    this.GAEBInfo.DateSpecified = false;
                }
            }
            if (this.GAEBInfo != null)
            {
                this.GAEBInfo.VersionAdditionalFile = tgGAEBInfoVersion.Item90;
            }
            if (((this.Award != null) && (this.Award.BoQ != null)) && ((this.Award.BoQ.BoQInfo != null) && (importData.OzMask != null)))
            {
                this.Award.BoQ.BoQInfo.CmpGaeb90StyleOz = importData.OzMask.AsStringWithDots;
            }
            // Six quote counters are initialised before the line loop, in which ImportDA90Line
            // receives loadStatistics.
            loadStatistics.Statistics.InitCounterQuote(CounterTypeEnum.PositionsQTBDNotNull);
            loadStatistics.Statistics.InitCounterQuote(CounterTypeEnum.PositionsQTBDNull);
            loadStatistics.Statistics.InitCounterQuote(CounterTypeEnum.PositionsBidderComplementNotNull);
            loadStatistics.Statistics.InitCounterQuote(CounterTypeEnum.PositionsBidderComplementEmpty);
            loadStatistics.Statistics.InitCounterQuote(CounterTypeEnum.PositionPricesNull);
            loadStatistics.Statistics.InitCounterQuote(CounterTypeEnum.PositionPricesNotNull);
            foreach (DA90ImportLine line in importData)
            {
                if (line != null)
                {
                    if ((line.OZ != null) && (line.OZ.Length > 0))
                    {
                        ILineImporter objectByOZ = null;
                        // For XML sources with a lot number, the lookup key joins lot and OZ with
                        // a dot, after removing leading zeros from the lot. LotNo "003" and
                        // CleanedOZ "01.0010" give "3.01.0010", and an all-zero "000" becomes "0".
                        // Other sources pass the lot separately to the two-argument lookup.
                        if ((this._gaebFormatType == InfoClass.GAEBType.GAEBXML) && !string.IsNullOrEmpty(line.LotNo))
                        {
                            string lotNo = line.LotNo.TrimStart(new char[] { '0' });
                            if (string.IsNullOrEmpty(lotNo))
                            {
                                lotNo = "0";
                            }
                            string ozForLumpSumRegex = lotNo + "." + line.CleanedOZ;
                            objectByOZ = this.GetObjectByOZ(ozForLumpSumRegex, null);
                        }
                        else
                        {
                            objectByOZ = this.GetObjectByOZ(line.CleanedOZ, line.LotNo);
                        }
                        if (objectByOZ == null)
                        {
                            // Substitute OZ lines are matched by ID only when the OZ lookup fails.
                            // ErsatzOZ:MarkLblNo goes through the bidder complement ID and
                            // ErsatzOZ:PerfNo through the performance description ID. Both require
                            // an OzSubstituteID.
                            if (line.OZ.StartsWith("ErsatzOZ:MarkLblNo"))
                            {
                                if (line.OzSubstituteID != null)
                                {
                                    objectByOZ = this.GetObjectByBidderComplementID(line);
                                }
                            }
                            else if (line.OZ.StartsWith("ErsatzOZ:PerfNo") && (line.OzSubstituteID != null))
                            {
                                objectByOZ = this.GetObjectByPerfDescID(line);
                            }
                        }
                        if (objectByOZ != null)
                        {
                            if (objectByOZ.ImportDA90Line(line, loadStatistics))
                            {
                                importedCount++;
                            }
                            else
                            {
                                failedCount++;
                            }
                            // Line type 23 is counted for every matched line, whether or not its
                            // import succeeded; this count is the method's return value.
                            if (line.IsLineType23)
                            {
                                lineType23Count++;
                            }
                        }
                        else
                        {
                            unassignedCount++;
                            if (list == null)
                            {
                                list = new List<string>();
                            }
                            list.Add(line.OZ);
                        }
                    }
                    else if (line.LotNo != null)
                    {
                        // Lines without an OZ but with a lot number are applied to the lot. A lot
                        // that is not found is neither counted as failed nor listed as unassigned.
                        ILineImporter lotImporter = this.GetObjectByOZ(line.LotNo);
                        if (lotImporter != null)
                        {
                            if (lotImporter.ImportDA90Line(line, loadStatistics))
                            {
                                importedCount++;
                            }
                            else
                            {
                                failedCount++;
                            }
                        }
                    }
                    else
                    {
                        failedCount++;
                    }
                }
                else
                {
                    failedCount++;
                }
            }
            // Totals are touched only when the BoQ has a Totals object. Each amount is formatted
            // through FixedPointMask with 2 decimals before parsing. A failed parse restores the
            // previous value and logs the exception. A VAT that does not parse is reset to 0 and
            // unspecified instead.
            if (((this.Award != null) && (this.Award.BoQ != null)) && ((this.Award.BoQ.BoQInfo != null) && (this.Award.BoQ.BoQInfo.Totals != null)))
            {
                if (importData.Vat != null)
                {
                    try
                    {
                        this.Award.BoQ.BoQInfo.Totals.VAT = decimal.Parse(importData.Vat);
                        this.Award.BoQ.BoQInfo.Totals.VATSpecified = true;
                    }
                    catch (Exception)
                    {
                        this.Award.BoQ.BoQInfo.Totals.VAT = 0M;
                        this.Award.BoQ.BoQInfo.Totals.VATSpecified = false;
                    }
                }
                bool flag = false;
                if ((importData.TotalNet != null) && (importData.TotalNet.Trim().Length > 0))
                {
                    System.Nullable<decimal> total = this.Award.BoQ.BoQInfo.Totals.Total;
                    try
                    {
                        this.Award.BoQ.BoQInfo.Totals.Total = decimal.Parse(new FixedPointMask(2).PrettyPrint(importData.TotalNet));
                        flag = true;
                    }
                    catch (Exception exOuter1)
                    {
                        this.Award.BoQ.BoQInfo.Totals.Total = total;
                        WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgGAEB::ApplyDA90Import()", exOuter1);
                    }
                }
                if ((importData.TotalGross != null) && (importData.TotalGross.Trim().Length > 0))
                {
                    decimal totalGross = this.Award.BoQ.BoQInfo.Totals.TotalGross;
                    bool totalGrossSpecified = this.Award.BoQ.BoQInfo.Totals.TotalGrossSpecified;
                    try
                    {
                        this.Award.BoQ.BoQInfo.Totals.TotalGross = decimal.Parse(new FixedPointMask(2).PrettyPrint(importData.TotalGross));
                        this.Award.BoQ.BoQInfo.Totals.TotalGrossSpecified = true;
                        flag = true;
                    }
                    catch (Exception exOuter2)
                    {
                        this.Award.BoQ.BoQInfo.Totals.TotalGross = totalGross;
                        this.Award.BoQ.BoQInfo.Totals.TotalGrossSpecified = totalGrossSpecified;
                        WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgGAEB::ApplyDA90Import()", exOuter2);
                    }
                }
                decimal discountAmt;
                bool discountAmtSpecified;
                // An absolute discount takes precedence over a relative one, and setting either
                // kind clears the other.
                if ((importData.DiscAbs != null) && (importData.DiscAbs.Trim().Length > 0))
                {
                    discountAmt = this.Award.BoQ.BoQInfo.Totals.DiscountAmt;
                    discountAmtSpecified = this.Award.BoQ.BoQInfo.Totals.DiscountAmtSpecified;
                    try
                    {
                        this.Award.BoQ.BoQInfo.Totals.DiscountAmt = decimal.Parse(new FixedPointMask(2).PrettyPrint(importData.DiscAbs));
                        this.Award.BoQ.BoQInfo.Totals.DiscountAmtSpecified = true;
                        this.Award.BoQ.BoQInfo.Totals.DiscountPcnt = 0M;
                        this.Award.BoQ.BoQInfo.Totals.DiscountPcntSpecified = false;
                        flag = true;
                    }
                    catch (Exception exOuter3)
                    {
                        this.Award.BoQ.BoQInfo.Totals.DiscountAmt = discountAmt;
                        this.Award.BoQ.BoQInfo.Totals.DiscountAmtSpecified = discountAmtSpecified;
                        WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgGAEB::ApplyDA90Import()", exOuter3);
                    }
                }
                else if ((importData.DiscRel != null) && (importData.DiscRel.Trim().Length > 0))
                {
                    // The relative value is a factor, turned into a percentage as (1 - factor) *
                    // 100, so a factor of 0.97 gives 3. Here discountAmt and discountAmtSpecified
                    // hold the previous percentage for the rollback.
                    discountAmt = this.Award.BoQ.BoQInfo.Totals.DiscountPcnt;
                    discountAmtSpecified = this.Award.BoQ.BoQInfo.Totals.DiscountPcntSpecified;
                    try
                    {
                        string maskedString = new FixedPointMask(6).PrettyPrint(importData.DiscRel);
                        decimal discountFactor = decimal.Parse(maskedString);
                        this.Award.BoQ.BoQInfo.Totals.DiscountPcnt = (1M - discountFactor) * 100M;
                        this.Award.BoQ.BoQInfo.Totals.DiscountPcntSpecified = true;
                        this.Award.BoQ.BoQInfo.Totals.DiscountAmt = 0M;
                        this.Award.BoQ.BoQInfo.Totals.DiscountAmtSpecified = false;
                        flag = true;
                    }
                    catch (Exception exOuter4)
                    {
                        this.Award.BoQ.BoQInfo.Totals.DiscountPcnt = discountAmt;
                        this.Award.BoQ.BoQInfo.Totals.DiscountPcntSpecified = discountAmtSpecified;
                        WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgGAEB::ApplyDA90Import()", exOuter4);
                    }
                }
                // When a total, gross total or discount was taken over, a copy of Totals is kept
                // in TotalsFromLoaded8x. VAT alone does not trigger the copy.
                if (flag)
                {
                    this.Award.BoQ.BoQInfo.TotalsFromLoaded8x = new tgTotals(this.Award.BoQ.BoQInfo.Totals);
                }
            }
            // The imported currency replaces Cur. The previous Cur is kept in CurFrom83, and the
            // new one is also stored in CurFrom84. CurLbl takes Waebez even when that is null.
            if (((this.Award != null) && (this.Award.AwardInfo != null)) && ((importData.Waeku != null) && (importData.Waeku.Length > 0)))
            {
                try
                {
                    this.Award.AwardInfo.CurFrom83 = this.Award.AwardInfo.Cur;
                    this.Award.AwardInfo.Cur = importData.Waeku;
                    this.Award.AwardInfo.CurFrom84 = importData.Waeku;
                    this.Award.AwardInfo.CurLbl = importData.Waebez;
                }
                catch (Exception)
                {
                    loadStatistics.AddWarning("Fehler Währung");
                    warningString = "Fehler beim Übertragen der Währung. Bitte kontrollieren Sie die Angaben!";
                    loadStatistics.AddWarning(warningString);
                    tMessage message = new tMessage("W2035", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "ApplyDA90Import", "Warning", "Fehler Währung", warningString, null);
                    loadStatistics.MessagesQuote.AddWarning(message);
                }
            }
            // Only an existing first cash discount entry is updated, and only when both days and
            // percent are present. TypeOfDays is set to calendardays but left unspecified. Any
            // exception, such as a percent that does not parse, produces warning W2036.
            if ((((this.Award != null) && (this.Award.AwardInfo != null)) && ((this.Award.AwardInfo.CashDiscount != null) && (this.Award.AwardInfo.CashDiscount.Length > 0))) && ((importData.CashDiscDays != null) && (importData.CashDiscPercent != null)))
            {
                try
                {
                    tgCashDiscount discount = this.Award.AwardInfo.CashDiscount[0];
                    discount.DiscountPcnt = decimal.Parse(importData.CashDiscPercent);
                    discount.DiscountPcntSpecified = true;
                    discount.CashDiscDays.Days = importData.CashDiscDays;
                    discount.CashDiscDays.TypeOfDays = tgCashDiscDaysTypeOfDays.calendardays;
                    discount.CashDiscDays.TypeOfDaysSpecified = false;
                }
                catch (Exception)
                {
                    loadStatistics.AddWarning("Fehler Zahlungsziel");
                    warningString = "Fehler beim Übertragen des Zahlungszieles bitte kontrollieren Sie die Angaben!";
                    loadStatistics.AddWarning(warningString);
                    tMessage cashDiscountMessage = new tMessage("W2036", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "ApplyDA90Import", "Warning", "Fehler Zahlungsziel", warningString, null);
                    loadStatistics.MessagesQuote.AddWarning(cashDiscountMessage);
                }
            }
            // Each unassigned OZ goes into the warnings and into MessagesQuote as W2037, with the
            // OZ as its source.
            if (unassignedCount > 0)
            {
                if (unassignedCount == 1)
                {
                    loadStatistics.AddWarning("Positionszuordnung");
                    loadStatistics.AddWarning("Die folgende Position wurde nicht zugeordnet:");
                }
                else
                {
                    loadStatistics.AddWarning(string.Format("Die folgenden {0} Positionen wurden nicht zugeordnet:", unassignedCount));
                }
                foreach (string oz in list)
                {
                    loadStatistics.AddWarning(oz);
                    warningString = string.Format("Die Angebotsposition {0} aus der D84 konnte nicht zugeordnet werden.", oz);
                    tMessageSource messageSource = new tMessageSource(oz, null);
                    tMessage unassignedMessage = new tMessage("W2037", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "ApplyDA90Import()", "Warning", "Positionszuordnung", warningString, messageSource);
                    loadStatistics.MessagesQuote.AddWarning(unassignedMessage);
                }
            }
            // One info line covers any imported lines. When none were imported, warning W2038 is
            // recorded through AddError in MessagesQuote.
            if (importedCount > 1)
            {
                loadStatistics.AddInfo("Zugeordnete Zeilen", string.Format("Es wurden in {0} Positionen Daten importiert.", importedCount));
            }
            else if (importedCount > 0)
            {
                loadStatistics.AddInfo("Zugeordnete Zeilen", "Es wurden nur ein Datensatz importiert.");
            }
            else
            {
                loadStatistics.AddWarning("Positionszuordnung");
                warningString = "Es wurden keine Daten importiert!";
                loadStatistics.AddWarning("Es wurden keine Daten importiert!");
                tMessage noDataMessage = new tMessage("W2038", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "ApplyDa90Import()", "Warning", "Positionszuordnung", warningString, null);
                loadStatistics.MessagesQuote.AddError(noDataMessage);
            }
            return lineType23Count;
        }

        /// <summary>
        /// Builds a document from a GAEB 90 root node, casting it to GAEBBuildInfo and passing that
        /// out. A null importData, or a cast that yields null, returns null and leaves
        /// treeBuildInfo null.
        /// </summary>
        public static tgGAEB BuildObjectTree(GAEB90RootNode importData, LoadStatistics loadStatistics, out GAEBBuildInfo treeBuildInfo)
        {
            tgGAEB gaeb = null;
            treeBuildInfo = null;
            if (importData != null)
            {
                treeBuildInfo = (GAEBBuildInfo)importData;
                if (treeBuildInfo != null)
                {
                    gaeb = new tgGAEB(treeBuildInfo, importData, loadStatistics);
                }
            }
            return gaeb;
        }

        /// <summary>
        /// Returns null for a null or empty list instead of building an empty document.
        /// </summary>
        public static tgGAEB BuildObjectTree(List<DataPos> importData, HeaderData importHeader, LoadStatistics loadStatistics)
        {
            tgGAEB gaeb = null;
            if ((importData != null) && (importData.Count > 0))
            {
                gaeb = new tgGAEB(importData, importHeader, loadStatistics);
            }
            return gaeb;
        }

        /// <summary>
        /// An empty OZ gives null without touching Award; otherwise Award must be set. los is
        /// passed on as the lot.
        /// </summary>
        public ILineImporter GetObjectByOZ(string oz, string los)
        {
            ILineImporter objectByOZ = null;
            if (!string.IsNullOrEmpty(oz))
            {
                objectByOZ = this.Award.GetObjectByOZ(oz, los);
            }
            return objectByOZ;
        }

        /// <summary>
        /// Lot-only lookup, used for DA 90 lines that have a lot number but no OZ. Here awardField
        /// must be set for a non-empty los.
        /// </summary>
        public ILineImporter GetObjectByOZ(string los)
        {
            ILineImporter objectByOZ = null;
            if ((los != null) && (los.Length > 0))
            {
                objectByOZ = this.awardField.GetObjectByOZ(los);
            }
            return objectByOZ;
        }

        /// <summary>
        /// Both substitute lookups return null for an empty OzSubstituteID; otherwise the award
        /// searches with the whole line.
        /// </summary>
        public ILineImporter GetObjectByBidderComplementID(DA90ImportLine line)
        {
            ILineImporter objectByBidderComplementID = null;
            string ident = line.OzSubstituteID;
            if ((ident != null) && (ident.Length > 0))
            {
                objectByBidderComplementID = this.Award.GetObjectByBidderComplementID(line);
            }
            return objectByBidderComplementID;
        }

        public ILineImporter GetObjectByPerfDescID(DA90ImportLine line)
        {
            ILineImporter objectByPerfDescID = null;
            string ident = line.OzSubstituteID;
            if ((ident != null) && (ident.Length > 0))
            {
                objectByPerfDescID = this.Award.GetObjectByPerfDescID(line);
            }
            return objectByPerfDescID;
        }

        /// <summary>
        /// Builds the backup form from the current GAEBInfo, PrjInfo, Award, AddText, Signature and
        /// xml:space. Cur and CurLbl are then cleared on the PrjInfo the backup holds.
        /// </summary>
        public static implicit operator tgGAEB_x83_backup(tgGAEB gaeb)
        {
            tgGAEB_x83_backup xbackup = new tgGAEB_x83_backup();
            xbackup.GAEBInfo = gaeb.GAEBInfo;
            xbackup.PrjInfo = gaeb.PrjInfo;
            if (xbackup.PrjInfo != null)
            {
                xbackup.PrjInfo.Cur = null;
                xbackup.PrjInfo.CurLbl = null;
            }
            xbackup.Award = gaeb.Award;
            xbackup.AddText = gaeb.AddText;
            xbackup.Signature = gaeb.Signature;
            xbackup.space = gaeb.space;
            return xbackup;
        }

        /// <summary>
        /// Copy for an x86 bill: a fresh GAEBInfo from GetOwnInfo(false), a PrjInfo made by the
        /// copy constructor, the award's bill form, the same AddText array and no signature.
        /// </summary>
        public tgGAEB GetX86Bill(LoadStatistics loadStatistics)
        {
            tgGAEB gaeb = new tgGAEB();
            gaeb.GAEBInfo = tgGAEBInfo.GetOwnInfo(false);
            gaeb.PrjInfo = new tgPrjInfo(this.PrjInfo);
            gaeb.Award = this.Award.GetX86Bill(loadStatistics);
            gaeb.AddText = this.AddText;
            gaeb.Signature = null;
            gaeb.space = this.space;
            return gaeb;
        }

        /// <summary>
        /// Copy for an x86: GAEBInfo from GetX86, a copied PrjInfo and the award's x86 form.
        /// BidCommPermSpecified is cleared on the copy, so XmlSerializer leaves BidCommPerm out.
        /// </summary>
        public tgGAEB GetX86(LoadStatistics loadStatistics)
        {
            tgGAEB gaeb = new tgGAEB();
            gaeb.GAEBInfo = this.GAEBInfo.GetX86();
            gaeb.PrjInfo = new tgPrjInfo(this.PrjInfo);
            gaeb.PrjInfo.BidCommPermSpecified = false;
            gaeb.Award = this.Award.GetX86(loadStatistics);
            gaeb.AddText = this.AddText;
            gaeb.Signature = null;
            gaeb.space = this.space;
            return gaeb;
        }

        /// <summary>
        /// This method and the three after it forward to the award and do nothing when there is
        /// none.
        /// </summary>
        public void CleanX84BeforeSave()
        {
            if (this.Award != null)
            {
                this.Award.CleanBeforeSave();
            }
        }

        public void MakeDA83()
        {
            if (this.Award != null)
            {
                this.Award.MakeDA83();
            }
        }

        public void SaveLotNoCTRTotalsPredQty()
        {
            if (this.Award != null)
            {
                this.Award.SaveLotNoCTRTotalsPredQty();
            }
        }

        public void ReSaveLotNoCTRTotalsPredQty()
        {
            if (this.Award != null)
            {
                this.Award.ReSaveLotNoCTRTotalsPredQty();
            }
        }

        /// <summary>
        /// The first call reads PrjInfo and caches the answer in _x86BillMarker; later calls return
        /// the cached value. A missing PrjInfo counts as false. The merge methods reset the cache
        /// to null.
        /// </summary>
        public bool ContainsX86BillMarker()
        {
            bool flag = false;
            if (this._x86BillMarker.HasValue)
            {
                bool? nullable = this._x86BillMarker;
                flag = nullable.HasValue ? nullable.GetValueOrDefault() : false;
            }
            else if ((this.PrjInfo != null) && this.PrjInfo.ContainsX86BillMarker())
            {
                flag = true;
                this._x86BillMarker = true;
            }
            else
            {
                flag = false;
                this._x86BillMarker = false;
            }
            return flag;
        }

        /// <summary>
        /// True only when GAEBInfo exists and tgGAEBInfo.ContainsWinGaebTag accepts its ProgSystem.
        /// </summary>
        public bool ContainsWinGaebTag()
        {
            bool flag = false;
            if ((this.GAEBInfo != null) && tgGAEBInfo.ContainsWinGaebTag(this.GAEBInfo.ProgSystem))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Adds the marker to PrjInfo, creating PrjInfo when needed, unless ContainsX86BillMarker
        /// already reports one.
        /// </summary>
        public void AddX86BillMarker()
        {
            if (!this.ContainsX86BillMarker())
            {
                if (this.PrjInfo == null)
                {
                    this.PrjInfo = new tgPrjInfo();
                }
                this.PrjInfo.AddX86BillMarker();
            }
        }

        /// <summary>
        /// Each IsDA... query returns null when there is no award, so callers can tell an unknown
        /// type from a definite false.
        /// </summary>
        public bool? IsDA81()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA81();
            }
            return nullable;
        }

        public bool? IsDA82()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA82();
            }
            return nullable;
        }

        public bool? IsDA83()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA83();
            }
            return nullable;
        }

        public bool? IsDA83Z()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA83Z();
            }
            return nullable;
        }

        public bool? IsDA84()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA84();
            }
            return nullable;
        }

        public bool? IsDA84Z()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA84Z();
            }
            return nullable;
        }

        public bool? IsDA85()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA85();
            }
            return nullable;
        }

        public bool? IsDA86()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA86();
            }
            return nullable;
        }

        public bool? IsDA86ZE()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA86ZE();
            }
            return nullable;
        }

        public bool? IsDA86ZR()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA86ZR();
            }
            return nullable;
        }

        public bool? IsDA8_1256_()
        {
            bool? nullable = null;
            if (this.Award != null)
            {
                nullable = this.Award.IsDA8_1256_();
            }
            return nullable;
        }

        /// <summary>
        /// Returns unknown when either side has no award; otherwise the two awards compare
        /// themselves.
        /// </summary>
        public SameStructureReturn SameStructure(tgGAEB cmp)
        {
            SameStructureReturn unknown = SameStructureReturn.unknown;
            if ((this != null) && ((cmp != null) && ((this.Award != null) && (cmp.Award != null))))
            {
                unknown = this.Award.SameStructure(cmp.Award);
            }
            return unknown;
        }

        /// <summary>
        /// Appends an invisible SignatureLine node holding a five-column table. It has two empty
        /// spacer rows, then a row whose three middle cells have a bottom border. Below those cells
        /// a caption row carries Bieterstempel, Datum and the signature label. Both outer columns
        /// stay empty. Any exception is recorded as fatal error E1156, with parentInfo's OZ and ID
        /// as its source.
        /// </summary>
        public void SignatureLine(DataClass treeNode, InfoClass parentInfo)
        {
            try
            {
                DataClass treeNode_ = new DataClass(parentInfo.VatRateCenter) {
                    Name = "Unterschriftenzeile",
                    Visible = false,
                    ElementType = DataElementType.SignatureLine
                };
                treeNode.AddChild(treeNode_);
                MarkupElement topNode = new MarkupElement(ElementType.Root);
                treeNode_.Markup = topNode;
                MarkupElement table = TableElementBuilder.FiveColumnsTable();
                table.Style = "margin-top:5;";
                topNode.Children.Add(table);
                MarkupElement firstRow = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null) });
                table.Children.Add(firstRow);
                MarkupElement secondRow = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null) });
                table.Children.Add(secondRow);
                MarkupElement lineRow = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("", "align:right;border-bottom:0,5;margin-top:5;", null), TableElementBuilder.Cell("", "align:right;border-bottom:0,5;margin-top:5;", null), TableElementBuilder.Cell("", "align:right;border-bottom:0,5;margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null) });
                table.Children.Add(lineRow);
                MarkupElement captionRow = TableElementBuilder.Row(new MarkupElement[] { TableElementBuilder.Cell("", "margin-top:5;", null), TableElementBuilder.Cell("Bieterstempel", "margin-top:5;", null), TableElementBuilder.Cell("Datum", "margin-top:5;", null), TableElementBuilder.Cell("rechtsverbindliche Unterschrift", "margin-top:5;", null), TableElementBuilder.Cell("", "margin-top:5;", null) });
                table.Children.Add(captionRow);
            }
            catch (Exception exception)
            {
                string warningString = "Fehler bei Verarbeitung der Unterschriftenzeile [nl] " + StringHelper.Message(exception, 3);
                tMessageSource messageSource = new tMessageSource(parentInfo.OZ, parentInfo.ID);
                tMessage message = new tMessage("E1156", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "tgGAEB", "Error", "Fehler bei Verarbeitung der Unterschriftenzeile", warningString, messageSource);
                parentInfo.LoadStats.AddFatalError(warningString);
                parentInfo.LoadStats.MessagesAward.AddError(message);
            }
        }

        /// <summary>
        /// MethodImplOptions.Synchronized on a static method locks on the type. This method and
        /// BuildAwardUniqueNewID therefore never increment _counter at the same time. Dots in the
        /// postfix become underscores, so counter 5 and postfix "2.1" give "ID5_2_1".
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static string BuildAwardUniqueID(string postfixRaw)
        {
            string separator = "";
            string postfix = "";
            if (!string.IsNullOrEmpty(postfixRaw))
            {
                separator = "_";
                postfix = postfixRaw.Replace('.', '_');
            }
            string id = string.Format(_idFormatString, _counter++, separator, postfix);
            return id;
        }

        /// <summary>
        /// Shares the type lock and the counter with BuildAwardUniqueID; a counter of 6 gives
        /// "NEU00006".
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static string BuildAwardUniqueNewID()
        {
            string id = string.Format(_idFormatStringNewId, _counter++);
            return id;
        }

        /// <summary>
        /// Compares against a quantity determination document, returning unknown when either the
        /// award or QtyDeterm is missing.
        /// </summary>
        public SameStructureReturn SameStructure(GaebXmlX31Data.tgGAEBQD cmp)
        {
            SameStructureReturn unknown = SameStructureReturn.unknown;
            if ((this != null) && ((cmp != null) && ((this.Award != null) && (cmp.QtyDeterm != null))))
            {
                unknown = this.Award.SameStructure(cmp.QtyDeterm);
            }
            return unknown;
        }

        /// <summary>
        /// Returns false when there is no award.
        /// </summary>
        public bool ContainsQuantities()
        {
            bool flag = false;
            if (this.Award != null)
            {
                flag = this.Award.ContainsQuantities();
            }
            return flag;
        }

        /// <summary>
        /// Writes this object to a string with tab indentation and CRLF line breaks. xmlNamespace
        /// becomes the default namespace, and the extra namespace gets the wingaeb prefix. Any
        /// exception is logged and an empty string is returned, which SaveToFile treats as a
        /// failure.
        /// </summary>
        public virtual string Serialize(string xmlNamespace)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(tgGAEB), xmlNamespace);
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.NewLineChars = "\r\n";
                settings.Indent = true;
                settings.IndentChars = "\t";
                MemoryStream stream = new MemoryStream();
                XmlWriter writer = XmlWriter.Create(stream, settings);
                if (this._ns.Count == 0)
                {
                    this._ns.Add("wingaeb", "http://www.vendor.example/toBeReleased");
                }
                serializer.Serialize(writer, this, this._ns);
                // The stream is rewound so ReadToEnd starts at the beginning of the written XML.
                stream.Seek(0L, SeekOrigin.Begin);
                StreamReader reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
            catch (Exception exception)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgGAEB::Serialize()", exception);
            }
            return "";
        }

        /// <summary>
        /// Parses a GAEB document from a string. The root must be an element named GAEB. Its xmlns
        /// value becomes the serializer's default namespace, so documents in different schema
        /// namespaces map onto the same classes. Any other root leaves obj null and returns false
        /// with no exception. A thrown exception is logged and handed back, and loadStatistics is
        /// released again at the end.
        /// </summary>
        public static bool Deserialize(string xml, out tgGAEB obj, out Exception exception, LoadStatistics loadStatistics)
        {
            _loadStatistics = loadStatistics;
            exception = null;
            obj = null;
            bool flag = false;
            try
            {
                // &nbsp; is an HTML entity that XML does not predefine. It is replaced by a space
                // before parsing, since an undefined entity makes the XML reader fail.
                xml = xml.Replace("&nbsp;", " ");
                StringReader input = new StringReader(xml);
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;
                settings.IgnoreWhitespace = true;
                // With CheckCharacters off, characters outside the XML character range pass
                // through instead of raising an error.
                settings.CheckCharacters = false;
                using (XmlReader reader = XmlReader.Create(input, settings))
                {
                    if (reader.IsStartElement("GAEB"))
                    {
                        string xmlNamespace = reader["xmlns"];
                        XmlSerializer serializer = new XmlSerializer(typeof(tgGAEB), xmlNamespace);
                        serializer.UnknownNode += new XmlNodeEventHandler(tgGAEB.serializer_UnknownNode);
                        obj = (tgGAEB)serializer.Deserialize(reader);
                    }
                }
                flag = (obj != null);
            }
            catch (Exception exception2)
            {
                exception = exception2;
                flag = false;
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgGAEB::Deserialize()", exception2);
            }
            _loadStatistics = null;
            return flag;
        }

        /// <summary>
        /// Reports unknown nodes that have no namespace prefix (Name equals LocalName), except
        /// attributes; prefixed nodes and attributes pass silently. An unknown element Foo with
        /// text x gives warning W2209, quoting the line number, Element, "Foo" and the content. It
        /// works only during Deserialize, while _loadStatistics is set.
        /// </summary>
        private static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            if ((e.Name == e.LocalName) && (e.NodeType != System.Xml.XmlNodeType.Attribute))
            {
                string nodeType = (e.NodeType == XmlNodeType.Element) ? "Element" : "Objekt";
                string content = string.IsNullOrEmpty(e.Text) ? null : String.Format(" mit Inhalt: \"{0}\"", e.Text);
                string sString = String.Format("In Zeile {0} ist ein unbekanntes {1}: \"{2}\"{3}", e.LineNumber, nodeType, e.Name, content);
                _loadStatistics.AddWarning("Unbekanntes XML Objekt");
                _loadStatistics.AddWarning(sString);
                tMessage message = new tMessage("W2209", "tgGAEB", "tgGAEB", "XmlSerializer", "Warning", "Fehler Struktur", sString, null);
                _loadStatistics.MessagesAward.AddWarning(message);
            }
        }

        /// <summary>
        /// Saves this document as UTF-8 XML. The default namespace depends on GAEBInfo.Version and,
        /// for Item32, on saveAnX84 or the award's DP. A version 90 document gets the program's own
        /// GAEBInfo for the write. Failures come back through exception with false as the result.
        /// </summary>
        public virtual bool SaveToFile(string fileName, bool saveAnX84, out Exception exception)
        {
            bool flag = false;
            exception = null;
            try
            {
                string xmlNamespace = "http://www.gaeb.de/GAEB_DA_XML/200407";

                bool wasVersion90 = false;
                // A version 90 GAEBInfo is replaced by GetOwnInfo(true). After a successful write
                // only its Version is set back to Item90, and the replacement object stays in
                // place.
                if ((this.GAEBInfo != null) && (this.GAEBInfo.Version == tgGAEBInfoVersion.Item90))
                {
                    wasVersion90 = true;
                    this.GAEBInfo = tgGAEBInfo.GetOwnInfo(true);
                }

                // For Item32 the global CurrentGaebVersion is set for the serialization, and the
                // namespace follows saveAnX84 or the DP. DPs not listed, including the Z variants,
                // keep the default namespace. Other versions are written as Version31 with the
                // default namespace.
                if ((this.GAEBInfo != null) && (this.GAEBInfo.Version == tgGAEBInfoVersion.Item32))
                {
                    WinGAEBGlobals.CurrentGaebVersion = GaebVersion.Version32;

                    if (saveAnX84)
                    {
                        xmlNamespace = "http://www.gaeb.de/GAEB_DA_XML/DA84/3.2";
                    }
                    else
                    {
                        switch (this.Award.DP)
                        {
                            case tgAwardDP.Item31:
                                xmlNamespace = "http://www.gaeb.de/GAEB_DA_XML/DA31/3.2";
                                break;

                            case tgAwardDP.Item81:
                                xmlNamespace = "http://www.gaeb.de/GAEB_DA_XML/DA81/3.2";
                                break;

                            case tgAwardDP.Item82:
                                xmlNamespace = "http://www.gaeb.de/GAEB_DA_XML/DA82/3.2";
                                break;

                            case tgAwardDP.Item83:
                                xmlNamespace = "http://www.gaeb.de/GAEB_DA_XML/DA83/3.2";
                                break;

                            case tgAwardDP.Item84:
                                xmlNamespace = "http://www.gaeb.de/GAEB_DA_XML/DA84/3.2";
                                break;

                            case tgAwardDP.Item85:
                                xmlNamespace = "http://www.gaeb.de/GAEB_DA_XML/DA85/3.2";
                                break;

                            case tgAwardDP.Item86:
                                xmlNamespace = "http://www.gaeb.de/GAEB_DA_XML/DA86/3.2";
                                break;
                        }
                    }
                }
                else
                {
                    WinGAEBGlobals.CurrentGaebVersion = GaebVersion.Version31;
                }

                string temp = this.Serialize(xmlNamespace);
                if (string.IsNullOrEmpty(temp))
                {
                    throw new InvalidOperationException("Serialization returned no content.");
                }
                // FileMode.Create overwrites an existing file. Encoding.UTF8 writes a byte order
                // mark ahead of the text, and WriteLine adds a final line break.
                FileStream stream = new FileStream(fileName, FileMode.Create);
                using (StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.UTF8))
                {
                    writer.WriteLine(temp);
                    writer.Close();
                }

                flag = true;
                // After the write, the global version is set back to None.
                WinGAEBGlobals.CurrentGaebVersion = GaebVersion.None;
                if (wasVersion90)
                {
                    GAEBInfo.Version = tgGAEBInfoVersion.Item90;
                }
            }
            catch (Exception exception2)
            {
                exception = exception2;
            }
            return flag;
        }

        /// <summary>
        /// Loads in two passes. The first reads only up to the root element, to learn the encoding
        /// from the XML declaration; XmlResolver is null so no external resources are fetched. The
        /// second reads the whole file as text in that encoding, trims trailing NUL characters and
        /// passes the result to Deserialize. If either pass fails, the method returns false with
        /// the exception.
        /// </summary>
        public static bool LoadFromFile(string fileName, out tgGAEB obj, out Exception exception, LoadStatistics loadStatistics)
        {
            exception = null;
            obj = null;
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            try
            {
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (XmlTextReader textReader = new XmlTextReader(fileStream))
                    {
                        textReader.XmlResolver = null;
                        textReader.MoveToContent();
                        encoding = textReader.Encoding;
                    }
                }
            }
            catch (Exception exception1)
            {
                exception = exception1;
                return false;
            }

            try
            {
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader reader = new StreamReader(stream, encoding))
                    {
                        string temp = reader.ReadToEnd();
                        reader.Close();
                        temp = temp.TrimEnd(new char[] { '\0' });
                        return tgGAEB.Deserialize(temp, out obj, out exception, loadStatistics);
                    }
                }
            }
            catch (Exception exception1)
            {
                exception = exception1;
                return false;
            }
        }

        /// <summary>
        /// unknown is what both SameStructure overloads return when an award or QtyDeterm is
        /// missing. The other values come from the award's own comparisons.
        /// </summary>
        public enum SameStructureReturn
        {
            same,
            unknown,
            sameExeptIndexLhs,
            sameExeptIndexRhs,
            sameExeptLot,
            sameExeptLotLevel,
            different
        }
    }
}
