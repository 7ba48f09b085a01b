/*
 * Holds the GAEBInfo header of a GAEB XML exchange file: format version, version date, creation
 * date and time, creating program and a certification value. Each optional value is paired with a
 * "specified" flag that both the XmlSerializer and CreatedString consult. The factories GetX86,
 * GetReducedXML, GetOwnInfo, Separate and GetX31 build headers that name this program as author
 * and carry the current date and time. Merge, MergeQuantities and MergeOrders fold in header data
 * from a second loaded file. UpdateTree renders a hidden "Dateiinformationen" block into the
 * document tree and keeps the span it wrote, so UpdateCreatedInfo can only replace that text after
 * UpdateTree has run.
 */
namespace GaebXmlData
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Resources;
    using System.Xml.Serialization;
    using WinGAEB;
    using WinGAEB.DataObjects;
    using WinGAEB.LoadStatistics;
    using WinGAEB.Tools;

    /// <summary>
    /// Implements IXml2Tree so that the loader can ask the header to add its own node to the
    /// document tree through UpdateTree.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgGAEBInfo : IXml2Tree
    {
        /// <summary>
        /// Older program tag that ContainsWinGaebTag still treats as this program's own, but only
        /// on an exact match.
        /// </summary>
        public static readonly string OldOwnProgramName = "WinGAEB";
        /// <summary>
        /// Written into ProgSystem by the factories. ContainsWinGaebTag accepts any value that
        /// starts with it, so the "reduced" variant written by Separate and GetReducedXML still
        /// counts as this program's own.
        /// </summary>
        public static readonly string OwnProgramName = "wingaeb xml";


        /// <summary>
        /// Rebuilt on every read so it always carries the current long version string; the
        /// factories write it into ProgName.
        /// </summary>
        public static string OwnProgramNameFieldContent => OwnProgramName + " Version " + WinGAEB.WinGAEBGlobals.VersionStringLong();


        /// <summary>
        /// Span that holds the creation text placed by UpdateTree. It stays null until then, and
        /// while it is null UpdateCreatedInfo does nothing.
        /// </summary>
        private MarkupElement _createdTextSpan;

        /// <summary>
        /// Table cell that owns _createdTextSpan. UpdateTree sets both together, and
        /// UpdateCreatedInfo relies on the cell being set whenever the span is.
        /// </summary>
        private MarkupElement _createdTextCell;

        private tgGAEBInfoVersion versionField;

        /// <summary>
        /// Year-month text such as "2009-12", serialized through VersDate as gYearMonth.
        /// </summary>
        private string versDateField;

        /// <summary>
        /// Public but ignored by the serializer; the XML value goes through the Date string
        /// property. It means something only while dateFieldSpecified is true and holds
        /// DateTime.MinValue otherwise.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()] public System.DateTime dateField;
        private bool dateFieldSpecified;

        /// <summary>
        /// A full DateTime, but Time and CreatedString format only its time of day.
        /// </summary>
        private System.DateTime timeField;
        private bool timeFieldSpecified;

        private string progSystemField;

        private string progNameField;

        private tgGAEBInfoCertific certificField;
        /// <summary>
        /// Because CertificSpecified follows the XmlSerializer "Specified" pattern, Certific is
        /// written only while this flag is true. Every factory here sets it false.
        /// </summary>
        private bool certificFieldSpecified;

        /// <summary>
        /// A fresh instance has version 3.1 dated "2009-12" and no date, time or program. Null
        /// strings and false flags drop those elements, so it serializes only Version and VersDate.
        /// </summary>
        public tgGAEBInfo()
        {
            this.versionField = tgGAEBInfoVersion.Item31;
            this.versDateField = "2009-12";
            this.dateField = System.DateTime.MinValue;
            this.dateFieldSpecified = false;
            this.timeField = System.DateTime.MinValue;
            this.timeFieldSpecified = false;
            this.progSystemField = null;
            this.progNameField = null;
            this.certificField = tgGAEBInfoCertific.Available;
            this.certificFieldSpecified = false;
        }

        /// <summary>
        /// Chains to the default constructor first, so a null string in src leaves the default in
        /// place instead of copying null. For example, a null src VersDate keeps "2009-12". The
        /// additional-file properties are not copied.
        /// </summary>
        public tgGAEBInfo(tgGAEBInfo src) : this()
        {
            this.versionField = src.versionField;
            if (src.versDateField != null) {
                this.versDateField = src.versDateField;
            }

            this.dateField = src.dateField;
            this.dateFieldSpecified = src.dateFieldSpecified;
            this.timeField = src.timeField;
            this.timeFieldSpecified = src.timeFieldSpecified;
            if (src.progSystemField != null) {
                this.progSystemField = src.progSystemField;
            }

            if (src.progNameField != null) {
                this.progNameField = src.progNameField;
            }

            this.certificField = src.certificField;
            this.certificFieldSpecified = src.certificFieldSpecified;
        }

        /// <summary>
        /// Copies this header, keeping its version and VersDate, then restamps date, time and
        /// program with this program's values as of now.
        /// </summary>
        public tgGAEBInfo GetX86()
        {
            return new tgGAEBInfo(this) {
                dateField = DateTime.Today,
                dateFieldSpecified = true,
                timeField = DateTime.Now,
                timeFieldSpecified = true,
                progSystemField = OwnProgramName,
                progNameField = OwnProgramNameFieldContent,
                certificField = tgGAEBInfoCertific.Available,
                certificFieldSpecified = false
            };
        }

        /// <summary>
        /// Builds the German "created" text shown in the file information block. The first branch
        /// is taken when the merged additional file came from this program, or when the loaded file
        /// type is x84, d84, xam or x31. Otherwise a generic "LV erstellt" text is built from this
        /// header's own date and program. A "\r" starts the optional licence line.
        /// </summary>
        public string CreatedString(InfoClass.FileLoadedType lastFileLoaded)
        {
            var msg = "";
            if (ContainsWinGaebTag(this.ProgSystemAdditionalFile) ||
                lastFileLoaded == InfoClass.FileLoadedType.x84 ||
                lastFileLoaded == InfoClass.FileLoadedType.d84 ||
                lastFileLoaded == InfoClass.FileLoadedType.xam ||
                lastFileLoaded == InfoClass.FileLoadedType.x31 ) {
                // The label starts as "Angebot" and is overridden by at most one of the following
                // checks, because lastFileLoaded holds a single value.
                var whattype = "Angebot";
                if (lastFileLoaded == InfoClass.FileLoadedType.xam ||  lastFileLoaded == InfoClass.FileLoadedType.x31) { whattype = "Aufmaß"; }
                if (lastFileLoaded == InfoClass.FileLoadedType.x81) { whattype = "Leistungsbeschreibung"; }
                if (lastFileLoaded == InfoClass.FileLoadedType.x82) { whattype = "Kostenansatz"; }
                if (lastFileLoaded == InfoClass.FileLoadedType.x83) { whattype = "Angebotsaufforderung"; }
                if (lastFileLoaded == InfoClass.FileLoadedType.x85) { whattype = "Nebenangebot"; }
                if (lastFileLoaded == InfoClass.FileLoadedType.x86) { whattype = "Abrechnung"; }
                // Date is formatted "d.MM.yyyy", with the day unpadded and the month padded to two
                // digits. The time is appended as 24-hour "HH:mm" only when it is flagged as
                // specified.
                if (this.dateFieldSpecified) {
                    if (this.timeFieldSpecified) {
                        msg = whattype + " erstellt am " + this.dateField.ToString("d.MM.yyyy") + " um " +
                              this.timeField.ToString("HH:mm");
                    } else
                    {
                        msg = whattype + " erstellt am " + this.dateField.ToString("d.MM.yyyy");
                    }

                    // Names the program that wrote the merged additional file. The licence line is
                    // added only when that program was this one, and shows "<keine Lizenz>" when
                    // no key is loaded.
                    if (!string.IsNullOrEmpty(this.ProgNameAdditionalFile)) {
                        msg = msg + " mit " + this.ProgNameAdditionalFile;
                        if (ContainsWinGaebTag(this.ProgSystemAdditionalFile)) {
                            msg = msg + "\rLizensiert für: " + (WinGAEBGlobals.CopyProtection.CurrentKey != null ? WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier : "<keine Lizenz>");
                        }
                            
                    } else if (lastFileLoaded == InfoClass.FileLoadedType.d84) {
                        // A d84 file without a recorded additional program is attributed to this
                        // program using the short version string, always with the licence line.
                        string ownName = "wingaeb xml" + " Version " + WinGAEBGlobals.VersionString();
                        msg = msg + " mit " + ownName;
                        msg = msg + "\rLizensiert für: " + (WinGAEBGlobals.CopyProtection.CurrentKey != null ? WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier : "<keine Lizenz>");
                    }

                } else if (!string.IsNullOrEmpty(this.ProgName))
                {
                    // Without a date, the text falls back to this header's own ProgName and
                    // ProgSystem rather than the additional-file values set by Merge.
                    msg = whattype + " erstellt mit " + this.ProgName;
                    if (ContainsWinGaebTag(this.ProgSystem)) {
                        msg = msg + "\rLizensiert für: " + (WinGAEBGlobals.CopyProtection.CurrentKey != null ? WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier : "<keine Lizenz>");
                    }
                }

            } else if (this.dateFieldSpecified) {
                // Generic text for files not matched above, again showing the time only when it is
                // specified.
                if (this.timeFieldSpecified) {
                    msg = "LV erstellt am " + this.dateField.ToString("d.MM.yyyy") + " um " +
                          this.timeField.ToString("HH:mm");
                } else {
                    msg = "LV erstellt am " + this.dateField.ToString("d.MM.yyyy");
                }

                if (this.ProgName != null && this.ProgName.Length > 0) {
                    msg = msg + " mit " + this.ProgName;
                }
            } else if (this.ProgName != null && this.ProgName.Length > 0) {
                msg = "LV erstellt mit " + this.ProgName + " " + this.ProgSystem ?? "";
            }

            // Empty when neither a date nor a program name is known.
            return msg;
        }

        /// <summary>
        /// Swaps in a new span rather than editing the old one, and keeps the field pointing at the
        /// span now in the tree so later updates remove the right one.
        /// </summary>
        public void UpdateCreatedInfo(string newInfo)
        {
            if (_createdTextSpan != null) {
                _createdTextCell.Children.Remove(_createdTextSpan);
                _createdTextSpan = MarkupElement.Span(newInfo);
                _createdTextCell.Children.Add(_createdTextSpan);
            }
        }

        /// <summary>
        /// Appends a hidden HeaderInfo node whose markup is a two-column table: a title row, a
        /// version row and a row with the created text. Any exception is caught and recorded as
        /// fatal error E1157 in parentInfo.LoadStats. Because the node is attached before its
        /// markup is built, a failure can leave a partly built node in the tree.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            try {
                DataClass createdClass = new DataClass(parentInfo.VatRateCenter);

                createdClass.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
                createdClass.Name = "Dateiinformationen";
                createdClass.Visible = false;
                createdClass.ElementType = DataElementType.HeaderInfo;
                // Attached before the markup is filled in, so the node is present even if a later
                // step throws.
                treeNode.AddChild(createdClass);

                var root = new MarkupElement(ElementType.Root);
                createdClass.Markup = root;
                var outerTable = TableElementBuilder.TwoColumnsTable();
                outerTable.Style = "margin-top:5;";
                root.Children.Add(outerTable);
                var row2 = TableElementBuilder.Row(TableElementBuilder.Cell("Dateiinformationen:", null, "font-size:large;font-weight:bold;"), TableElementBuilder.Cell(""));
                outerTable.Children.Add(row2);
                var firstRow = new MarkupElement(ElementType.tr);
                outerTable.Children.Add(firstRow);
                var firstInnerCell = TableElementBuilder.CellWithMargin("GAEB Version");
                firstRow.Children.Add(firstInnerCell);

                // Requests loaded as GAEB DA 1990 types d81, d82, d83, d85 or d86 get a fixed
                // version label instead of the enum value.
                if ((parentInfo.RequestLoaded == InfoClass.FileLoadedType.d81) ||
                    (parentInfo.RequestLoaded == InfoClass.FileLoadedType.d82) ||
                    (parentInfo.RequestLoaded == InfoClass.FileLoadedType.d83) ||
                    (parentInfo.RequestLoaded == InfoClass.FileLoadedType.d85) ||
                    (parentInfo.RequestLoaded == InfoClass.FileLoadedType.d86)) {
                    var verStr = "GAEB DA Version 1990";
                    var secondInnerCell = TableElementBuilder.CellWithMargin(verStr);
                    firstRow.Children.Add(secondInnerCell);
                } else
                {
                    // Looks up the member info of the current Version value and passes it to
                    // StringHelper.GetXMLString to get the text shown after "GAEB XML Version". A
                    // null VersDate is shown as "unbekannt".
                    var enumType = Version.GetType();
                    var memInfo = enumType.GetMember(Version.ToString());
                    var versionString = StringHelper.GetXMLString(memInfo);
                    var verStr = "GAEB XML Version " + versionString + " vom " + (VersDate ?? "unbekannt");
                    var secondInnerCell = TableElementBuilder.CellWithMargin(verStr);
                    firstRow.Children.Add(secondInnerCell);
                }

                var secondRow = new MarkupElement(ElementType.tr);
                outerTable.Children.Add(secondRow);
                var secondRowFirstCell = TableElementBuilder.CellWithMargin(""); secondRow.Children.Add(secondRowFirstCell);
                // The second cell is built directly rather than through CellWithMargin, and its
                // own style supplies the top margin.
                var secondRowSecondCell = new MarkupElement(ElementType.td); secondRowSecondCell.Style = "margin-top:2;";
                secondRow.Children.Add(secondRowSecondCell);

                // Uses OfferLoaded when it is not the zero value, otherwise RequestLoaded, to
                // choose the wording in CreatedString.
                var createdString = CreatedString(parentInfo.OfferLoaded != 0 ? parentInfo.OfferLoaded : parentInfo.RequestLoaded);
                // Keeps the cell and span so that UpdateCreatedInfo can later replace the text in
                // place.
                this._createdTextCell = secondRowSecondCell;
                this._createdTextSpan = MarkupElement.Span(createdString);
                secondRowSecondCell.Children.Add(_createdTextSpan);
            } catch (Exception ex) {
                var exceptionMessage = "Exception: [nl] " + StringHelper.Message(ex,3);
                tMessageSource msgSource = new tMessageSource(parentInfo.OZ, parentInfo.ID);
                // The same message goes both to the fatal error list and to the award message
                // list, tagged with the position's OZ and ID.
                WinGAEB.LoadStatistics.tMessage msg = new tMessage("E1157", "GAEB_DA_XML.Convert", "GaebXmlData.tgGAEB", "tgGAEB", "Error", "Exception", exceptionMessage, msgSource );
                parentInfo.LoadStats.AddFatalError(exceptionMessage);
                parentInfo.LoadStats.MessagesAward.AddError(msg);
            }

        }

        /// <summary>
        /// Builds a new header without reading this one: always version 3.1 with "2009-12", the
        /// current date and time, and the program tag with a " reduced" suffix.
        /// </summary>
        public tgGAEBInfo GetReducedXML(LoadStatistics loadStatistics)
        {
            return new tgGAEBInfo() {
                versionField = tgGAEBInfoVersion.Item31,
                versDateField = "2009-12",
                dateField = System.DateTime.Today,
                dateFieldSpecified = true,
                timeField = System.DateTime.Now,
                timeFieldSpecified = true,
                progSystemField = OwnProgramName + " reduced",
                progNameField = OwnProgramNameFieldContent,
                certificField = tgGAEBInfoCertific.Available,
                certificFieldSpecified = false
            };
        }

        /// <summary>
        /// bVersion32 selects 3.2 with "2013-10"; otherwise the result is 3.1 with "2009-12". The
        /// result is stamped with the current date and time and this program's tags.
        /// </summary>
        public static tgGAEBInfo GetOwnInfo(bool bVersion32)
        {
            var info = new tgGAEBInfo();
            if (bVersion32) {
                info.versionField = tgGAEBInfoVersion.Item32;
                info.versDateField = "2013-10";
            } else {
                info.versionField = tgGAEBInfoVersion.Item31;
                info.versDateField = "2009-12";
            }
            info.dateField = System.DateTime.Today;
            info.dateFieldSpecified = true;
            info.timeField = System.DateTime.Now;
            info.timeFieldSpecified = true;
            info.progSystemField = OwnProgramName;
            info.progNameField = OwnProgramNameFieldContent;
            info.certificField = tgGAEBInfoCertific.Available;
            info.certificFieldSpecified = false;
            return info;
        }

        /// <summary>
        /// Only a 3.2 source stays 3.2; every other version, including 3.3 to 3.6 and 90, becomes
        /// 3.1. With reduced set, the source's date and time are kept where they are specified and
        /// only missing values are filled from now. Without it, both are always now.
        /// </summary>
        public tgGAEBInfo Separate(bool reduced, LoadStatistics loadStatistics)
        {
            var info = new tgGAEBInfo();
            if (this.Version == tgGAEBInfoVersion.Item32) {
                info.versionField = tgGAEBInfoVersion.Item32;
                info.versDateField = "2013-10";
            } else {
                info.versionField = tgGAEBInfoVersion.Item31;
                info.versDateField = "2009-12";
            }

            if (reduced) {
                if (this.dateFieldSpecified) {
                    info.dateField = this.dateField;
                    info.dateFieldSpecified = this.dateFieldSpecified;
                } else {
                    info.dateField = System.DateTime.Today;
                    info.dateFieldSpecified = true;
                }

                if (this.timeFieldSpecified) {
                    info.timeField = this.timeField;
                    info.timeFieldSpecified = this.timeFieldSpecified;
                } else {
                    info.timeField = System.DateTime.Now;
                    info.timeFieldSpecified = true;
                }
            } else {
                info.dateField = System.DateTime.Today;
                info.dateFieldSpecified = true;
                info.timeField = System.DateTime.Now;
                info.timeFieldSpecified = true;
            }

            // For example, reduced true gives OwnProgramName followed by " reduced", which
            // ContainsWinGaebTag still recognises.
            info.progSystemField = OwnProgramName + (reduced ? " reduced" : "");
            info.progNameField = OwnProgramNameFieldContent;
            info.certificField = tgGAEBInfoCertific.Available;
            info.certificFieldSpecified = false;
            return info;
        }

        /// <summary>
        /// Folds in the header of a second file. Its version and programs go into the
        /// AdditionalFile properties, which are never serialized, and its date and time replace
        /// this header's only when both are specified. Failures are logged as warnings and not
        /// rethrown, so fields set before the failure stay changed.
        /// </summary>
        public void Merge(tgGAEBInfo x84, InfoClass parentInfo)
        {
            try {
                this.VersionAdditionalFile = x84.versionField;
                if (x84.dateFieldSpecified) {
                    if (x84.timeFieldSpecified) {
                        this.dateField = x84.dateField;
                        this.dateFieldSpecified = x84.dateFieldSpecified;
                        this.timeField = x84.timeField;
                        this.timeFieldSpecified = x84.timeFieldSpecified;
                    }
                }

                // ProgSystemAdditionalFile must be set before the ProgName check below, because
                // ContainsWinGaebTag reads it there.
                if (x84.ProgSystem != null) {
                    ProgSystemAdditionalFile = x84.ProgSystem;
                }

                if (x84.ProgName != null) {
                    ProgNameAdditionalFile = x84.ProgName;
                    if (ContainsWinGaebTag(ProgSystemAdditionalFile)) {
                        // Set only when the other file has a ProgName and its ProgSystem is this
                        // program's tag; it is never reset to false here.
                        parentInfo.OfferLoadedIsOwn = true;
                    }
                }

                // The certification value is taken over only when the other file flags it as
                // specified; the flag here is left unchanged.
                if (x84.certificFieldSpecified == true) {
                    this.certificField = x84.certificField;
                }
            } catch (Exception ex) {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "tgGAEBInfo::Merge", ex);
            }
        }

        /// <summary>
        /// Despite its name, this produces a version 3.2 header dated "2013-10". The time goes
        /// through the Time string setter, which parses the text back into timeField and sets
        /// TimeSpecified, so fractions of a second are dropped.
        /// </summary>
        public tgGAEBInfo GetX31() {
            var info = new tgGAEBInfo();
            info.versionField = tgGAEBInfoVersion.Item32;
            info.versDateField = "2013-10";
            var cultInfo = new CultureInfo("en-US");
            info.DateAsDateTime= DateTime.Now;
            info.DateSpecified = true;
            info.Time = DateTime.Now.ToString("HH:mm:ss", cultInfo);
            info.TimeSpecified = true;
            info.progSystemField = OwnProgramName;
            info.progNameField = OwnProgramNameFieldContent;
            info.certificField = tgGAEBInfoCertific.Available;
            info.certificFieldSpecified = false;
            return info;
        }

        /// <summary>
        /// Restamps this header with the current date and time and takes program system and name
        /// from the other header where they are not null. Version, VersDate and the certification
        /// value stay as they are.
        /// </summary>
        public void MergeQuantities(tgGAEBInfo x86, LoadStatistics loadStatistics)
        {
            try {
                this.dateField = System.DateTime.Today;
                this.dateFieldSpecified = true;
                this.timeField = System.DateTime.Now;
                this.timeFieldSpecified = true;

                if (x86.progSystemField != null) {
                    this.progSystemField = x86.progSystemField;
                }

                if (x86.progNameField != null) {
                    this.progNameField = x86.progNameField;
                }
            } catch (Exception ex) {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "tgGAEBInfo::Merge", ex);
            }
        }

        /// <summary>
        /// Only restamps the date and time; no field of the other header is read.
        /// </summary>
        public void MergeOrders(tgGAEBInfo x86, LoadStatistics loadStatistics)
        {
            try {
                this.dateField = System.DateTime.Today;
                this.dateFieldSpecified = true;
                this.timeField = System.DateTime.Now;
                this.timeFieldSpecified = true;
            } catch (Exception ex) {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "tgGAEBInfo::Merge", ex);
            }
        }

        /// <summary>
        /// Returns false for null or empty input. Otherwise it returns true for any value starting
        /// with OwnProgramName, or exactly equal to OldOwnProgramName. The comparison is
        /// case-sensitive, so a value starting with the old tag followed by more text returns
        /// false.
        /// </summary>
        public static bool ContainsWinGaebTag(string progSystemString)
        {
            var owntag = false;
            if (progSystemString != null && progSystemString.Length > 0) {
                if (progSystemString == OwnProgramName || progSystemString.StartsWith(OwnProgramName) == true || progSystemString == OldOwnProgramName) {
                    owntag = true;
                }
            }

            return owntag;
        }

        /// <summary>
        /// Maps a version to its display label, for example Item90 to "GAEB 90". Any value outside
        /// the listed members, such as a cast integer, gives null.
        /// </summary>
        public static string GetVersionString(tgGAEBInfoVersion o)
        {
            string retVal = null;
            switch (o) {
            case tgGAEBInfoVersion.Item20:
                retVal = "GAEB XML 2.0";
                break;
            case tgGAEBInfoVersion.Item21:
                retVal = "GAEB XML 2.1";
                break;
            case tgGAEBInfoVersion.Item30:
                retVal = "GAEB XML 3.0";
                break;
            case tgGAEBInfoVersion.Item31:
                retVal = "GAEB XML 3.1";
                break;
            case tgGAEBInfoVersion.Item32:
                retVal = "GAEB XML 3.2";
                break;
            case tgGAEBInfoVersion.Item33:
                retVal = "GAEB XML 3.3";
                break;
            case tgGAEBInfoVersion.Item34:
                retVal = "GAEB XML 3.4";
                break;
            case tgGAEBInfoVersion.Item35:
                retVal = "GAEB XML 3.5";
                break;
            case tgGAEBInfoVersion.Item36 :
                retVal = "GAEB XML 3.6";
                break;

            case tgGAEBInfoVersion.Item90:
                retVal = "GAEB 90";
                break;
            default:
                retVal = null;
                break;
            }
            ;
            return retVal;
        }

        /// <summary>
        /// Has no Specified companion, so the XmlSerializer always writes it.
        /// </summary>
        public tgGAEBInfoVersion Version
        {
            get { return this.versionField; }
            set { this.versionField = value; }
        }

        /// <summary>
        /// Version of the file folded in by Merge; it is never serialized.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public tgGAEBInfoVersion VersionAdditionalFile { get; set; }

        /// <summary>
        /// Serialized as an XML gYearMonth value, so the text must be year-month as in "2009-12".
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "gYearMonth")]
        public string VersDate
        {
            get { return this.versDateField; }
            set { this.versDateField = value; }
        }

        /// <summary>
        /// The getter formats the date even when it is not specified, giving "0001-01-01" for
        /// MinValue; the serializer skips it then because DateSpecified is false. The setter, which
        /// deserialization uses, parses with the current culture; text that cannot be parsed resets
        /// the date to MinValue and clears the flag.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string Date
        {
            get { return dateField.ToString("yyyy-MM-dd", new CultureInfo("en-US")); }
            set { if (DateTime.TryParse(value, out dateField)) { dateFieldSpecified = true; } else { dateField = System.DateTime.MinValue; dateFieldSpecified = false; } }
        }

        /// <summary>
        /// Unlike the Date setter, text that cannot be parsed leaves the existing date and flag
        /// untouched.
        /// </summary>
        public void SetDate(string value) { if (DateTime.TryParse(value, out var pdate)) { dateField = pdate; dateFieldSpecified = true; } }
        /// <summary>
        /// Setting this does not touch DateSpecified; callers set the flag themselves, as GetX31
        /// does.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime DateAsDateTime
        {
            get { return this.dateField; }
            set { this.dateField = value; ; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified
        {
            get { return this.dateFieldSpecified; }
            set { this.dateFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string Time
        {
            // Always written as 24-hour time with seconds, using en-US formatting.
            get { return this.timeField.ToString("HH:mm:ss", new CultureInfo("en-US")); }
            // Text that cannot be parsed resets the time to MinValue and clears TimeSpecified, so
            // the Time element is then omitted on output.
            set { if (DateTime.TryParse(value, out this.timeField)) { this.timeFieldSpecified = true; } else { this.timeField = DateTime.MinValue; this.timeFieldSpecified = false; } }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeSpecified
        {
            get { return this.timeFieldSpecified; }
            set { this.timeFieldSpecified = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string ProgSystem
        {
            get { return this.progSystemField; }
            set { this.progSystemField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string ProgName
        {
            get { return this.progNameField; }
            set { this.progNameField = value; }
        }

        /// <summary>
        /// Program system of the file folded in by Merge. CreatedString uses it to decide on the
        /// wording and the licence line.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string ProgSystemAdditionalFile { get; set; }

        /// <summary>
        /// Program name of the file folded in by Merge; if it is empty, CreatedString falls back to
        /// ProgName.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string ProgNameAdditionalFile { get; set; }

        public tgGAEBInfoCertific Certific
        {
            get { return this.certificField; }
            set { this.certificField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CertificSpecified
        {
            get { return this.certificFieldSpecified; }
            set { this.certificFieldSpecified = value; }
        }

        /// <summary>
        /// Serializes with the runtime type, so a derived class's own members are included. The
        /// MemoryStream is rewound before reading so that the whole document is returned.
        /// </summary>
        public virtual string Serialize()
        {
            //--get XML from object-----------------------------------
            var xmlser = new XmlSerializer(this.GetType());
            var ms = new System.IO.MemoryStream();
            xmlser.Serialize(ms, this);
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            var rd = new System.IO.StreamReader(ms);
            return rd.ReadToEnd();
        }

        /// <summary>
        /// Returns false with the exception and a null obj on any parse error. Clearing XmlResolver
        /// stops the reader from resolving external references while reading.
        /// </summary>
        public static bool Deserialize(string xml, out tgGAEBInfo obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                var sr = new System.IO.StringReader(xml);
                var xtr = new System.Xml.XmlTextReader(sr);
                xtr.XmlResolver = null;
                var serializer = new XmlSerializer(typeof(tgGAEBInfo));
                obj = ((tgGAEBInfo)(serializer.Deserialize(xtr)));
                return true;
            } catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Creates or overwrites the file and writes the XML followed by a line break. Any I/O or
        /// serialization error is returned through exception instead of being thrown.
        /// </summary>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try {
                var xml = Serialize();
                var file = new System.IO.FileInfo(fileName);
                var writer = file.CreateText();
                writer.WriteLine(xml);
                writer.Close();
                return true;
            } catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Reads the whole file into a string and hands it to Deserialize. Errors opening or
        /// reading the file are returned through exception with obj left null.
        /// </summary>
        public static bool LoadFromFile(string fileName, out tgGAEBInfo obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try {
                var fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                var reader = new System.IO.StreamReader(fs);
                var xml = reader.ReadToEnd();
                reader.Close();
                fs.Close();

                return Deserialize(xml, out obj, out exception);
            } catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
    }
}
