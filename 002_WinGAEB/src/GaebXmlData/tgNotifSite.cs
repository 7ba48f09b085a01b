/*
 * Models XML-serializable party and site records and turns them into display markup for a document
 * tree. The site and requester classes render a read-only two-column table: a bold heading row, an
 * optional name row and the address rows, with additional texts following the table. tgCTR is the
 * most involved class. Its UpdateTree adds a child node whose editability depends on which file
 * type was loaded; editable nodes get input rows and a button that runs FillFromSettings. It also
 * copies, reduces and merges its data with instances read from other files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;
using System.Xaml;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.ImExport;
using WinGAEB.LoadStatistics;
using WinGAEB.Settings;

namespace GaebXmlData {
    /// <summary>
    /// Serializable record with an address, an identifier, a name and additional texts;
    /// MarkupElements turns it into a read-only table and does not render the identifier.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlType]
    public class tgNotifSite : IXml2Markup {
        #region Private fields

        private tgAddress addressField;

        private string notifSiteIDNoField;

        private string notifSiteNameField;

        private tgAddText[] addTextField;

        #endregion

        #region Public methods

        /// <summary>
        /// Returns a list whose first element is a two-column table. The table gets a bold heading
        /// row with an empty right cell, then a name row, then the address rows. Each additional
        /// text's elements go into the returned list after the table, not into the table, so they
        /// appear below it as separate top-level elements.
        /// </summary>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo) {
            List<MarkupElement> returnelements = new List<MarkupElement>();

            MarkupElement table = TableElementBuilder.TwoColumnsTable();
            returnelements.Add(table);

            MarkupElement row = TableElementBuilder.Row(
                                                        TableElementBuilder.Cell("Informationen zum Benachrichtigungsort:",
                                                                                 cellStyle: null, spanStyle: "font-size:large;font-weight:bold;"),
                                                        TableElementBuilder.Cell(""));
            table.Children.Add(row);

            // A null name and an empty name both skip the name row; the heading row is always
            // added.
            if ((NotifSiteName != null) && (NotifSiteName.Length > 0)) {
                MarkupElement row1 = TableElementBuilder.Row(TableElementBuilder.Cell("Name:"),
                                                             TableElementBuilder.Cell(NotifSiteName));
                table.Children.Add(row1);
            }

            if (Address != null) {
                // The address supplies its own rows, which become children of the same table, so
                // they line up in the two columns after the name row.
                table.Children.AddRange(Address.MarkupElements(parentInfo));
            }

            if ((AddText != null) && (AddText.Length > 0)) {
                foreach (tgAddText addText in AddText) {
                    returnelements.AddRange(addText.MarkupElements(parentInfo));
                }
            }

            return returnelements;
        }

        #endregion

        #region Public properties

        public tgAddress Address {
            get { return addressField; }
            set { addressField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string NotifSiteIDNo {
            get { return notifSiteIDNoField; }
            set { notifSiteIDNoField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string NotifSiteName {
            get { return notifSiteNameField; }
            set { notifSiteNameField = value; }
        }

        [XmlElement("AddText")]
        public tgAddText[] AddText {
            get { return addTextField; }
            set { addTextField = value; }
        }

        #endregion
    }

    /// <summary>
    /// Same shape and rendering as tgNotifSite but with its own heading text, plus a method that
    /// sets the name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlType]
    public class tgCnstSite : IXml2Markup {
        #region Private fields

        private tgAddress addressField;

        private string cnstSiteIDNoField;

        private string cnstSiteNameField;

        private tgAddText[] addTextField;

        #endregion

        #region Public methods

        /// <summary>
        /// Follows the same steps as tgNotifSite.MarkupElements: heading row, name row only when
        /// the name is non-empty, address rows inside the table, additional texts after it.
        /// </summary>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo) {
            List<MarkupElement> returnelements = new List<MarkupElement>();

            MarkupElement table = TableElementBuilder.TwoColumnsTable();
            returnelements.Add(table);

            MarkupElement row = TableElementBuilder.Row(
                                                        TableElementBuilder.Cell("Informationen zum Ausführungsort:",
                                                                                 cellStyle: null, spanStyle: "font-size:large;font-weight:bold;"),
                                                        TableElementBuilder.Cell(""));
            table.Children.Add(row);

            if ((CnstSiteName != null) && (CnstSiteName.Length > 0)) {
                MarkupElement row1 = TableElementBuilder.Row(TableElementBuilder.Cell("Name:"),
                                                             TableElementBuilder.Cell(CnstSiteName));
                table.Children.Add(row1);
            }

            if (Address != null) {
                table.Children.AddRange(Address.MarkupElements(parentInfo));
            }

            if ((AddText != null) && (AddText.Length > 0)) {
                foreach (tgAddText addText in AddText) {
                    returnelements.AddRange(addText.MarkupElements(parentInfo));
                }
            }

            return returnelements;
        }

        #endregion

        #region Public properties

        public tgAddress Address {
            get { return addressField; }
            set { addressField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string CnstSiteIDNo {
            get { return cnstSiteIDNoField; }
            set { cnstSiteIDNoField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string CnstSiteName {
            get { return cnstSiteNameField; }
            set { cnstSiteNameField = value; }
        }

        /// <summary>
        /// Sets CnstSiteName through a method call instead of the property setter.
        /// </summary>
        public void SetCnstSiteName(string value) {
            CnstSiteName = value;
        }

        [XmlElement("AddText")]
        public tgAddText[] AddText {
            get { return addTextField; }
            set { addTextField = value; }
        }

        #endregion
    }

    /// <summary>
    /// Holds a name, a date and a number. The date is kept as a DateTime with a separate flag that
    /// says whether a date was actually given.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlType]
    public class tgInsAs {
        #region Private fields

        private string insAsNameField;

        private DateTime insAsDateField;

        /// <summary>
        /// Exposed through InsAsDateSpecified. XmlSerializer reads a property named after the
        /// member with a "Specified" suffix to decide whether to write the element, so this flag
        /// controls whether InsAsDate is written.
        /// </summary>
        private bool insAsDateFieldSpecified;

        private string insAsNoField;

        #endregion

        #region Constuctors

        /// <summary>
        /// Starts with no date: DateTime.MinValue with the flag cleared, so the date element is not
        /// serialized.
        /// </summary>
        public tgInsAs() {
            insAsNameField = null;
            insAsDateField = DateTime.MinValue;
            insAsDateFieldSpecified = false;
            insAsNoField = null;
        }

        /// <summary>
        /// Copies every field. Strings are immutable, so sharing the references is enough. When a
        /// source string is null the field keeps its default null, and the date and its flag are
        /// always copied together.
        /// </summary>
        public tgInsAs(tgInsAs src) {
            if (src.insAsNameField != null)
                insAsNameField = src.insAsNameField;
            insAsDateField = src.insAsDateField;
            insAsDateFieldSpecified = src.insAsDateFieldSpecified;
            if (src.insAsNoField != null)
                insAsNoField = src.insAsNoField;
        }

        #endregion

        #region Public methods

#pragma warning disable 1573
        /// <summary>
        /// The body is empty, so calling it adds nothing to the tree.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo) {
        }
#pragma warning restore 1573
        #endregion

        #region Public properties


        [XmlElement(DataType = "normalizedString")]
        public string InsAsName {
            get { return insAsNameField; }
            set { insAsNameField = value; }
        }

        /// <summary>
        /// Serializes the date as text. The getter always formats the stored value, including
        /// DateTime.MinValue when no date was set, so callers use InsAsDateSpecified to tell a real
        /// date from the default.
        /// </summary>
        [XmlElement(DataType = "normalizedString")]
        public string InsAsDate {
            get {
                // A fixed culture keeps the year-month-day output independent of the machine's
                // regional settings.
                var culture = new System.Globalization.CultureInfo("en-US");
                return insAsDateField.ToString(format: "yyyy-MM-dd", provider: culture);
            }
            set {
                // TryParse uses the current culture. A successful parse stores the date and sets
                // the flag. A failed parse, including a null value, resets the date to MinValue
                // and clears the flag, so the element is then left out on serialization.
                if (DateTime.TryParse(value, out insAsDateField)) {
                    insAsDateFieldSpecified = true;
                } else {
                    insAsDateField = DateTime.MinValue;
                    insAsDateFieldSpecified = false;
                }
            }
        }

        [XmlIgnore]
        public bool InsAsDateSpecified {
            get { return insAsDateFieldSpecified; }
            set { insAsDateFieldSpecified = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string InsAsNo {
            get { return insAsNoField; }
            set { insAsNoField = value; }
        }

        #endregion
    }

    /// <summary>
    /// Party record that implements IXml2Tree. It builds an editable or read-only tree node,
    /// supplies reduced, separated and X31 copies, merges incoming data and feeds export header
    /// fields.
    /// </summary>
    [XmlType]
    public class tgCTR : IXml2Tree {
        #region Private fields

        private tgAddress addressField;

        private string dPNoField;

        private string awardNoField;

        private string acctsPayNoField;

        private string bidderNoField;

        /// <summary>
        /// Each enum field below is paired with a Specified flag. XmlSerializer writes the enum
        /// element only when its flag is true, so the enum's default value alone never appears in
        /// the output.
        /// </summary>
        private tgCntryType cntryTypeField;

        private bool cntryTypeFieldSpecified;

        private string cntryNameField;

        private tgCTRSectorType sectorTypeField;

        private bool sectorTypeFieldSpecified;

        private tgCTRPrefBidType prefBidTypeField;

        private bool prefBidTypeFieldSpecified;

        private tgCTRSCType sCTypeField;

        private bool sCTypeFieldSpecified;

        private tgInsAs insAsField;

        private tgAddText[] addTextField;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets the enums to fixed starting values with their flags cleared, so a new instance
        /// serializes with none of the four enum elements.
        /// </summary>
        public tgCTR() {
            addressField = null;
            dPNoField = null;
            awardNoField = null;
            acctsPayNoField = null;
            bidderNoField = null;
            cntryTypeField = tgCntryType.EEA;
            cntryTypeFieldSpecified = false;
            cntryNameField = null;
            sectorTypeField = tgCTRSectorType.Crafts;
            sectorTypeFieldSpecified = false;
            prefBidTypeField = tgCTRPrefBidType.DisplPers;
            prefBidTypeFieldSpecified = false;
            sCTypeField = tgCTRSCType.InHouseWrk;
            sCTypeFieldSpecified = false;
            insAsField = null;
            addTextField = null;
        }

        /// <summary>
        /// Same defaults as the parameterless constructor, except that the address is built from
        /// the given string.
        /// </summary>
        public tgCTR(string sAddress) {
            addressField = new tgAddress(sAddress);
            dPNoField = null;
            awardNoField = null;
            acctsPayNoField = null;
            bidderNoField = null;
            cntryTypeField = tgCntryType.EEA;
            cntryTypeFieldSpecified = false;
            cntryNameField = null;
            sectorTypeField = tgCTRSectorType.Crafts;
            sectorTypeFieldSpecified = false;
            prefBidTypeField = tgCTRPrefBidType.DisplPers;
            prefBidTypeFieldSpecified = false;
            sCTypeField = tgCTRSCType.InHouseWrk;
            sCTypeFieldSpecified = false;
            insAsField = null;
            addTextField = null;
        }

        /// <summary>
        /// Deep copy. It chains to this() for the defaults, then makes new tgAddress, tgInsAs and
        /// tgAddText instances through their copy constructors and shares only the immutable
        /// strings. A source AddText array that is null or empty leaves the copy's AddText null.
        /// </summary>
        public tgCTR(tgCTR src) : this() {
            if (src.addressField != null)
                addressField = new tgAddress(src.addressField);
            if (src.dPNoField != null)
                dPNoField = src.dPNoField;
            if (src.awardNoField != null)
                awardNoField = src.awardNoField;
            if (src.acctsPayNoField != null)
                acctsPayNoField = src.acctsPayNoField;
            if (src.bidderNoField != null)
                bidderNoField = src.bidderNoField;
            cntryTypeField = src.cntryTypeField;
            cntryTypeFieldSpecified = src.cntryTypeFieldSpecified;
            if (src.cntryNameField != null)
                cntryNameField = src.cntryNameField;
            sectorTypeField = src.sectorTypeField;
            sectorTypeFieldSpecified = src.sectorTypeFieldSpecified;
            prefBidTypeField = src.prefBidTypeField;
            prefBidTypeFieldSpecified = src.prefBidTypeFieldSpecified;
            sCTypeField = src.sCTypeField;
            sCTypeFieldSpecified = src.sCTypeFieldSpecified;
            if (src.insAsField != null)
                insAsField = new tgInsAs(src.insAsField);
            if (src.addTextField != null && src.addTextField.Length > 0) {
                addTextField = new tgAddText[src.addTextField.Length];
                int i = 0;
                foreach (tgAddText v in src.addTextField) {
                    addTextField[i++] = new tgAddText(v);
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets DPNo through a method call instead of the property setter.
        /// </summary>
        public void SetDPNo(string value) {
            DPNo = value;
        }

        /// <summary>
        /// Builds a new instance that carries only the address and four identifiers. The address
        /// copy drops Name3, Name4, Items, contact, phone, fax, email, VAT ID and bank data. The
        /// enum values, InsAs and AddText keep the constructor defaults, so the enum elements are
        /// not written.
        /// </summary>
        public tgCTR GetReducedXML(LoadStatistics loadStatistics) {
            var CTR1 = new tgCTR();

            if (Address != null) {
                CTR1.Address = new tgAddress(Address);
                CTR1.Address.Name3 = null;
                CTR1.Address.Name4 = null;
                CTR1.Address.Items = null;
                CTR1.Address.Contact = null;
                CTR1.Address.Phone = null;
                CTR1.Address.Fax = null;
                CTR1.Address.Email = null;
                CTR1.Address.VATID = null;
                CTR1.Address.Bank = null;
                // XmlSerializer leaves out a null string element but writes an empty one for "",
                // so replacing a null or empty PCode with "" keeps a PCode element in the reduced
                // output.
                if (string.IsNullOrEmpty(CTR1.Address.PCode)) {
                    CTR1.Address.PCode = "";
                }
            }
            CTR1.DPNo = DPNo;
            CTR1.AwardNo = AwardNo;
            CTR1.AcctsPayNo = AcctsPayNo;
            CTR1.BidderNo = BidderNo;

            return CTR1;
        }

        /// <summary>
        /// Adds one child node under treeNode that describes this party. parentInfo.RequestLoaded
        /// sets the node name and whether the markup is editable. The node is attached before its
        /// markup is built, and the fillable-item counts are set from the same editable flag at the
        /// end.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo) {
            var ctr = new DataClass(parentInfo.VatRateCenter);

            var creatingEditable = true;
            // Each case traces to a result. x83, x84, d83 and d84 give an editable "Bieterdaten"
            // node. x85 and d85 give a read-only one. x86 and d86 give "Auftragnehmerdaten", with
            // editability taken from WinGAEBGlobals.LoadingEditableDA86. Any other type not listed
            // keeps creatingEditable true and leaves Name unset.
            switch (parentInfo.RequestLoaded) {
                case InfoClass.FileLoadedType.x83:
                case InfoClass.FileLoadedType.x84:
                case InfoClass.FileLoadedType.d83:
                case InfoClass.FileLoadedType.d84:
                    ctr.Name = "Bieterdaten";
                    creatingEditable = true;
                    break;

                case InfoClass.FileLoadedType.x85:
                case InfoClass.FileLoadedType.d85:
                    ctr.Name = "Bieterdaten";
                    creatingEditable = false;
                    break;

                case InfoClass.FileLoadedType.x86:
                case InfoClass.FileLoadedType.d86:
                    ctr.Name = "Auftragnehmerdaten";
                    creatingEditable = WinGAEBGlobals.LoadingEditableDA86;
                    break;

                case InfoClass.FileLoadedType.x81:
                case InfoClass.FileLoadedType.x82:
                case InfoClass.FileLoadedType.d81:
                case InfoClass.FileLoadedType.d82:
                    ctr.Name = " ";
                    // Returning here, before AddChild, means these four file types add no node at
                    // all; the DataClass built above is discarded.
                    return;

                default:
                    break;
            }

            // An editable node carries zero-valued own prices and is marked as containing an empty
            // complement to fill. A read-only node is plain header text without prices.
            if (creatingEditable) {
                ctr.Type = NodeType.OtherEditable;
                ctr.ContainedEditType = ContainsEditableMarkupElementType.ContainsEmptyBidderComplement;
                ctr.OwnPrices = new PositionPrices(0, null);
            } else {
                ctr.Type = NodeType.Text;
                ctr.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
                ctr.OwnPrices = null;
            }

            treeNode.AddChild(ctr);
            var root = new MarkupElement(ElementType.Root);
            ctr.ElementType = DataElementType.HeaderInfo;
            ctr.Markup = root;

            List<MarkupElement> aeList = new List<MarkupElement>();
            // Editable markup element for DA83 X83 X84
            if (creatingEditable) {
                // The editable path needs an address to bind input rows to, so a missing one is
                // replaced by an empty address. That address is stored on this object, and the
                // change persists after UpdateTree returns.
                if (Address == null) {
                    Address = new tgAddress("");
                }
                // Ties the always-show-contact behaviour to the same global flag that decides
                // editability for x86/d86 files.
                Address.AlwaysShowContact = WinGAEBGlobals.LoadingEditableDA86;
                // The heading passed in is the node name plus a colon, for example "Bieterdaten:".
                aeList = EditableElements(parentInfo, ctr.Name + ":");
            }
            // Other markup elements
            else {
                // On the read-only path a null address leaves aeList empty, so the node's root
                // markup gets no children.
                if (Address != null) {
                    Address.AlwaysShowContact = false;
                    var returnelements = new List<MarkupElement>();

                    MarkupElement table = TableElementBuilder.TwoColumnsTable();
                    returnelements.Add(table);

                    // The read-only heading row uses the node name plus a colon and a top margin
                    // on both cells; the address rows follow inside the same table.
                    MarkupElement row = TableElementBuilder.Row(
                                                                TableElementBuilder.Cell(ctr.Name + ":", cellStyle: "margin-top:5;", spanStyle: "font-size:large;font-weight:bold;"),
                                                                TableElementBuilder.Cell("", cellStyle: "margin-top:5;"));
                    table.Children.Add(row);
                    table.Children.AddRange(Address.MarkupElements(parentInfo));
                    aeList = returnelements;
                }
            }
            root.Children.AddRange(aeList);

            // An editable node counts as one fillable item. It stays open (1) while
            // ctr.Markup.ContentIsValid is false and counts as filled (0) once the content is
            // valid. A read-only node contributes no fillable items.
            if (creatingEditable) {
                ctr.OwnFillableItems = 1;
                ctr.OwnPositions = 0;
                ctr.OwnOpenFillableItems = ctr.Markup.ContentIsValid ? 0 : 1;
            } else {
                ctr.OwnFillableItems = 0;
                ctr.OwnPositions = 0;
                ctr.OwnOpenFillableItems = 0;
            }
        }

        /// <summary>
        /// Builds the editable table. Its first row holds, in the left cell, a div with the bold
        /// heading and a right-aligned button that calls FillFromSettings; the right cell is empty.
        /// The address's editable rows follow inside the table, and additional texts come after it
        /// as separate elements.
        /// </summary>
        public List<MarkupElement> EditableElements(InfoClass parentInfo, string sAddressHeader) {
            var returnelements = new List<MarkupElement>();

            MarkupElement table = TableElementBuilder.TwoColumnsTable();
            returnelements.Add(table);

            // Address
            var insertAddressBtn = new MarkupElement(ElementType.td);           // Cell where Aus Einstellungen... Button is placed

            // Header and Button
            var addressHeader = new MarkupElement(ElementType.td);
            var ahLeft = new MarkupElement(ElementType.div);
            var ahRight = new MarkupElement(ElementType.div);
            var ahDiv = new MarkupElement(ElementType.div);
            var ahText = MarkupElement.Span(sAddressHeader, "font-size:large;font-weight:bold;");               // Header "Bieterdaten"
            // FillFromSettings is passed as a delegate and runs later when the button is used. It
            // writes into the address's edit spans, which belong to the rows created further down
            // in this method.
            var btn = new ButtonMarkupElement("Aus Einstellungen übernehmen", FillFromSettings);    // Button "Aus Einstellungen übernehmen"

            insertAddressBtn.Style = "margin-top:5;";
            ahLeft.Children.Add(ahText);
            ahRight.Style = "align:right;vertical-align:middle;";
            ahRight.Children.Add(btn);
            ahDiv.Children.Add(ahLeft);
            ahDiv.Children.Add(ahRight);
            insertAddressBtn.Children.Add(ahDiv);

            // Adress row
            MarkupElement addressRow = TableElementBuilder.Row(insertAddressBtn, addressHeader);
            table.Children.Add(addressRow);

            string aganName = null;
            // When the copy protection reports a fixed AN, the key's AGAN identifier replaces
            // Name1 and the first address line is locked, so the user cannot edit that name.
            if (WinGAEBGlobals.CopyProtection.FixedAN) {
                aganName = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
            }
            if (Address != null) {
                if (aganName != null) {
                    Address.Name1 = aganName;
                    Address.FirstLineLocked = true;
                }
                // For GAEB90 requests every address line after the first is locked as well.
                if (parentInfo.GaebTypeOfRequest == InfoClass.GAEBType.GAEB90) {
                    Address.OtherLinesLocked = true;
                }
                // With a null address no input rows are added. UpdateTree always creates an
                // address before calling this method, so that case arises only for other callers.
                table.Children.AddRange(Address.EditableElements(parentInfo));
            }

            if (AddText != null && AddText.Length > 0) {
                foreach (tgAddText addText in AddText) {
                    returnelements.AddRange(addText.MarkupElements(parentInfo));
                }
            }

            return returnelements;
        }

        /// <summary>
        /// Copies the stored settings address into this address, but only under a plus licence;
        /// otherwise it opens the needs-licence window and changes nothing. Each field is written
        /// to the field's edit span when markup already exists, so the visible input updates;
        /// otherwise it goes through the address setter. If the settings address or this address is
        /// null, nothing is copied.
        /// </summary>
        public void FillFromSettings() {
            if (WinGAEBGlobals.CopyProtection.IsPlusLicense) {
                ApplicationSettings applicationSettings = WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings;
                if (applicationSettings.CTR != null) {
                    if (Address != null) {
                        // Name1 comes from the settings only without a fixed AN. With a fixed AN
                        // it is always the key's AGAN identifier, which matches the locked first
                        // line set up in EditableElements.
                        if (!WinGAEBGlobals.CopyProtection.FixedAN) {
                            if (Address.Name1EditSpan != null) {
                                Address.Name1EditSpan.Content = applicationSettings.CTR.Name1;
                            } else {
                                Address.SetName1(applicationSettings.CTR.Name1);
                            }
                        }
                        else {
                            if (Address.Name1EditSpan != null) {
                                Address.Name1EditSpan.Content = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
                            } else {
                                Address.SetName1(WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier);
                            }
                        }
                        if (Address.Name2EditSpan != null) {
                            Address.Name2EditSpan.Content = applicationSettings.CTR.Name2;
                        } else {
                            Address.SetName2(applicationSettings.CTR.Name2);
                        }
                        if (Address.StreetEditSpan != null) {
                            Address.StreetEditSpan.Content = applicationSettings.CTR.Street;
                        }
                        else {
                            Address.SetStreet(applicationSettings.CTR.Street);
                        }
                        if (Address.PCodeEditSpan != null) {
                            Address.PCodeEditSpan.Content = applicationSettings.CTR.PCode;
                        }
                        else {
                            Address.SetPCode(applicationSettings.CTR.PCode);
                        }
                        if (Address.CityEditSpan != null) {
                            Address.CityEditSpan.Content = applicationSettings.CTR.City;
                        }
                        else {
                            Address.SetCity(applicationSettings.CTR.City);
                        }
                        if (Address.ContactEditSpan != null) {
                            Address.ContactEditSpan.Content = applicationSettings.CTR.Contact;
                        } else {
                            Address.SetContact(applicationSettings.CTR.Contact);
                        }
                        if (Address.PhoneEditSpan != null) {
                            Address.PhoneEditSpan.Content = applicationSettings.CTR.Phone;
                        } else {
                            Address.SetPhone(applicationSettings.CTR.Phone);
                        }
                        if (Address.FaxEditSpan != null) {
                            Address.FaxEditSpan.Content = applicationSettings.CTR.Fax;
                        } else {
                            Address.SetFax(applicationSettings.CTR.Fax);
                        }
                        if (Address.EmailEditSpan != null) {
                            Address.EmailEditSpan.Content = applicationSettings.CTR.Email;
                        } else {
                            Address.SetEmail(applicationSettings.CTR.Email);
                        }
                    }
                }
            } else {
                WinGAEB.WinGAEBMainWindow.StaticShowNeedsLicenseWindow(true);
            }
        }

        /// <summary>
        /// Merges incoming data into this instance. A null argument is ignored completely and
        /// raises no warning. DPNo is overwritten only when the incoming value is non-null, so an
        /// existing DPNo survives a missing one.
        /// </summary>
        public void Merge(tgCTR x84, LoadStatistics loadStatistics) {
            if (x84 != null) {
                Merge(x84.Address, loadStatistics);
                if (x84.DPNo != null) {
                    DPNo = x84.DPNo;
                }
            }
        }

        /// <summary>
        /// Decides whether a bidder name is known while merging the address. The cases trace as
        /// follows. Own address present and incoming present: merged, with the flag set from the
        /// incoming Name1. Own address present and incoming null: nothing merged, the flag stays
        /// true and the warning is raised. Own address missing: it is copied from the incoming
        /// address, or set to an empty address when that is null.
        /// </summary>
        private void Merge(tgAddress x84Address, LoadStatistics loadStatistics) {
            bool noKnownBidder = true;
            if (Address != null) {
                if (x84Address != null) {
                    if (x84Address.Name1 == null || x84Address.Name1 == "") {
                        noKnownBidder = true;
                    } else {
                        noKnownBidder = false;
                    }
                    Address.Merge(x84Address, loadStatistics);
                }
            } else {
                if (x84Address != null) {
                    if (x84Address.Name1 == null || x84Address.Name1 == "") {
                        noKnownBidder = true;
                    } else {
                        noKnownBidder = false;
                    }
                    Address = new tgAddress(x84Address);
                } else {
                    noKnownBidder = true;
                    Address = new tgAddress("");
                }
            }
            // The warning text is added to the load statistics, and the same text is also recorded
            // as a structured message in MessagesQuote.
            if (noKnownBidder) {
                loadStatistics.AddWarning("Bietername nicht angegeben");
                var siMsgDescr = "Bietername nicht angegeben.";
                var msg = new tMessage("W2160", "GAEB_DA_XML.Convert", "GaebXmlData.tgCTR", "Merge(tgCTR x84)", "Warning", "Bietername", siMsgDescr);
                loadStatistics.AddWarning(siMsgDescr);
                loadStatistics.MessagesQuote.AddWarning(msg);
            }
        }

        /// <summary>
        /// x31 must not be null, because its Address is read without a check. A missing own address
        /// becomes a copy of x31's address; an existing one is merged. A non-empty x31 AddText
        /// replaces this AddText with the same array instance, not a copy.
        /// </summary>
        public void MergeX31(tgCTR x31, LoadStatistics loadStatistics) {
            if (x31.Address != null) {
                if (Address == null) {
                    Address = new tgAddress(x31.Address);
                } else {
                    Address.MergeX31(x31.Address, loadStatistics);
                }
            }

            if (x31.AddText != null && x31.AddText.Count() > 0) {
                AddText = x31.AddText;
            }
        }

        /// <summary>
        /// Returns a new instance holding only a copy of the address and DPNo; every other field
        /// keeps the constructor defaults.
        /// </summary>
        public tgCTR Separate() {
            var returnElem = new tgCTR();
            if (Address != null) {
                returnElem.Address = new tgAddress(Address);
            }
            returnElem.DPNo = DPNo;
            return returnElem;
        }

        /// <summary>
        /// The address comes from tgAddress.GetX31. AddText is shared by reference, so changes to
        /// its elements show in both instances.
        /// </summary>
        public tgCTR GetX31(bool reduced) {
            var returnCTR = new tgCTR();
            if (Address != null) {
                returnCTR.Address = Address.GetX31();
            }
            returnCTR.addTextField = AddText;
            return returnCTR;
        }

        /// <summary>
        /// Always writes AwardNo, even when it is null. The name, street, postcode and city fields
        /// are written only when an address exists; otherwise the export keeps its previous values.
        /// </summary>
        public void GetExcelExportHeaderData(ExcelExportHeaderDataDetailsOffer export) {
            export.OWNAwardNo = AwardNo;
            if (Address != null) {
                export.CTRAddressName1 = Address.Name1;
                export.CTRAddressStreet = Address.Street;
                export.CTRAddressPcode = Address.PCode;
                export.CTRAddressCity = Address.City;
            }
        }

        #endregion

        #region Properties

        public tgAddress Address {
            get { return addressField; }
            set { addressField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string DPNo {
            get { return dPNoField; }
            set { dPNoField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string AwardNo {
            get { return awardNoField; }
            set { awardNoField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string AcctsPayNo {
            get { return acctsPayNoField; }
            set { acctsPayNoField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string BidderNo {
            get { return bidderNoField; }
            set { bidderNoField = value; }
        }

        public tgCntryType CntryType {
            get { return cntryTypeField; }
            set { cntryTypeField = value; }
        }

        /// <summary>
        /// Must be true for CntryType to be serialized; the same rule applies to the other
        /// Specified properties below.
        /// </summary>
        [XmlIgnore]
        public bool CntryTypeSpecified {
            get { return cntryTypeFieldSpecified; }
            set { cntryTypeFieldSpecified = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string CntryName {
            get { return cntryNameField; }
            set { cntryNameField = value; }
        }

        public tgCTRSectorType SectorType {
            get { return sectorTypeField; }
            set { sectorTypeField = value; }
        }

        [XmlIgnore]
        public bool SectorTypeSpecified {
            get { return sectorTypeFieldSpecified; }
            set { sectorTypeFieldSpecified = value; }
        }

        public tgCTRPrefBidType PrefBidType {
            get { return prefBidTypeField; }
            set { prefBidTypeField = value; }
        }

        [XmlIgnore]
        public bool PrefBidTypeSpecified {
            get { return prefBidTypeFieldSpecified; }
            set { prefBidTypeFieldSpecified = value; }
        }

        public tgCTRSCType SCType {
            get { return sCTypeField; }
            set { sCTypeField = value; }
        }

        [XmlIgnore]
        public bool SCTypeSpecified {
            get { return sCTypeFieldSpecified; }
            set { sCTypeFieldSpecified = value; }
        }

        public tgInsAs InsAs {
            get { return insAsField; }
            set { insAsField = value; }
        }

        [XmlElement("AddText")]
        public tgAddText[] AddText {
            get { return addTextField; }
            set { addTextField = value; }
        }

        #endregion
    }

    /// <summary>
    /// Same shape and rendering as tgNotifSite, with its own heading text; RequestIDNo is not
    /// rendered.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlType]
    public class tgRequester : IXml2Markup {
        #region Private fields

        private tgAddress addressField;

        private string requestIDNoField;

        private string requestNameField;

        private tgAddText[] addTextField;

        #endregion

        #region Public methods

        /// <summary>
        /// Follows the same steps as tgNotifSite.MarkupElements: bold heading row, name row only
        /// when the name is non-empty, address rows inside the table, additional texts after it.
        /// </summary>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo) {
            List<MarkupElement> returnelements = new List<MarkupElement>();

            MarkupElement table = TableElementBuilder.TwoColumnsTable();
            returnelements.Add(table);

            MarkupElement row = TableElementBuilder.Row(
                                                        TableElementBuilder.Cell("Bedarfsträger-Daten:",
                                                                                 cellStyle: null, spanStyle: "font-size:large;font-weight:bold;"),
                                                        TableElementBuilder.Cell(""));
            table.Children.Add(row);

            if ((RequestName != null) && (RequestName.Length > 0)) {
                MarkupElement row1 = TableElementBuilder.Row(TableElementBuilder.Cell("Name:"),
                                                             TableElementBuilder.Cell(RequestName));
                table.Children.Add(row1);
            }

            if (Address != null) {
                table.Children.AddRange(Address.MarkupElements(parentInfo));
            }

            if ((AddText != null) && (AddText.Length > 0)) {
                foreach (tgAddText addText in AddText) {
                    returnelements.AddRange(addText.MarkupElements(parentInfo));
                }
            }

            return returnelements;
        }

        #endregion

        #region Public properties

        public tgAddress Address {
            get { return addressField; }
            set { addressField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string RequestIDNo {
            get { return requestIDNoField; }
            set { requestIDNoField = value; }
        }

        [XmlElement(DataType = "normalizedString")]
        public string RequestName {
            get { return requestNameField; }
            set { requestNameField = value; }
        }

        [XmlElement("AddText")]
        public tgAddText[] AddText {
            get { return addTextField; }
            set { addTextField = value; }
        }

        #endregion
    }
}
