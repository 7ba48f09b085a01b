/*
 * Holds the loaded documents and the file state of the main window: the GAEB document, or an x31
 * quantity file, the names of the main and additional files, save flags and the tree root bound as
 * DataContext. UpdateDataContext rebuilds that tree from the loaded document and raises
 * PropertyChanged, while Close resets every piece of state to the empty document. File type
 * detection reads only the first non-blank line, and for XML the root element and its direct
 * children, and answers one of the FILETYPE constants. Companion files of other data exchange
 * phases are found through their names in the same directory.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;

using GaebXmlData;
using GaebXmlX31Data;
using WinGAEB.Import;
using WinGAEB.Tools;

namespace WinGAEB
{
    /// <summary>
    /// Zustand des Daten-Handlers: geladene GAEB Daten, Dateinamen, Speicher-Informationen, der Baum (DataContext)
    /// sowie das Erkennen und Lesen der Dateitypen.
    /// </summary>
    public partial class GAEB_XML_Handler : INotifyPropertyChanged
    {
        #region Constants
        /// <summary>
        /// These strings are the results of FileType and FileType_S, and the loaders compare them
        /// to choose a reader.
        /// </summary>
        public const string FILETYPE_UNKNOWN = "unknown";
        public const string FILETYPE_GAEB90 = "GAEB90";
        public const string FILETYPE_GAEB2000 = "GAEB 2000";
        public const string FILETYPE_OTHERXML = "OtherXML";
        public const string FILETYPE_GAEBCSV = "GAEBCSV";
        public const string FILETYPE_GAEBXML_X31 = "GAEBXML_X31";
        public const string FILETYPE_GAEBXML = "GAEBXML";
        #endregion

        /// <summary>
        /// Name und vermutete Version der zuletzt nicht lesbaren Datei
        /// </summary>
        public struct BadFileInformation
        {
            public string FileName;

            public string GaebVersion;
        }

        #region Fields
        /// <summary>
        /// The main GAEB document, or null; IsFileOpen also counts a loaded x31 quantity file.
        /// </summary>
        private tgGAEB _myGAEB;
        private tgGAEBQD _myGAEBx31;
        private LoadStatistics.LoadStatistics _loadStatistics;
        private BadFileInformation _badFileInformation;
        private SaveInfo _saveInfo;
        private VatRateCenter _vatRateCenter;
        /// <summary>
        /// The tree root shown by the window; never null, since the constructor and Close both set
        /// an empty DataClass.
        /// </summary>
        private DataClass _dataContext;

        /// <summary>
        /// verhindert, dass dieselbe Datei zweimal geöffnet wird (wird vom Hauptfenster gesetzt)
        /// </summary>
        public Mutex _openFileMutex;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        public GAEB_XML_Handler()
        {
            _saveInfo = new SaveInfo();
            _vatRateCenter = new VatRateCenter();
            // The currency strings are set before the first DataClass is built on the VAT rate
            // center.
            _vatRateCenter.SetCurrencyStrings(WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.CurrencyStrings);
            _dataContext = new DataClass(_vatRateCenter);
            // The lambda reads the field when the event fires, so after Close replaces
            // _vatRateCenter, currency changes reach the new instance.
            WinGAEBGlobals.SettingsManager.CurrencyChanged += currency => _vatRateCenter.SetCurrencyStrings(currency);
        }

        #region Properties
        public tgGAEB MyGAEB
        {
            get { return _myGAEB; }
        }

        public tgGAEBQD MyGAEBx31
        {
            get { return _myGAEBx31; }
        }

        public string CurrentMainFile { get; set; }

        public FileInfo CurrentMainFileInfo { get; set; }

        public string CurrentAdditionalFile { get; set; }

        public FileInfo CurrentAdditionalFileInfo { get; set; }

        public string LastLoadedAdditionalFile { get; set; }

        /// <summary>
        /// die dazugeladene Datei, sonst die zuletzt dazugeladene
        /// </summary>
        public string CurrentAdditionalFileWithFallback
        {
            // An empty CurrentAdditionalFile falls back to the file loaded last, which may itself
            // be null.
            get { return !string.IsNullOrEmpty(CurrentAdditionalFile) ? CurrentAdditionalFile : LastLoadedAdditionalFile; }
        }

        public bool IsFileOpen
        {
            get { return _myGAEB != null || _myGAEBx31 != null; }
        }

        /// <summary>
        /// Wurzel des Baumes, der aus dem geladenen LV aufgebaut wird
        /// </summary>
        public DataClass DataContext
        {
            get { return _dataContext; }
            private set
            {
                // The setter raises PropertyChanged, so bindings to DataContext show every rebuilt
                // tree.
                _dataContext = value;
                NotifyPropertyChanged(nameof(DataContext));
            }
        }

        public bool SaveAsNeeded
        {
            get { return _saveInfo.SaveAsNeeded; }
            set { _saveInfo.SaveAsNeeded = value; }
        }

        public bool SaveDA84FileAsCompound
        {
            get { return _saveInfo.SaveDA84FileAsCompound; }
            set { _saveInfo.SaveDA84FileAsCompound = value; }
        }

        /// <summary>
        /// Rechnungsart beim letzten Laden/Speichern der Abrechnung
        /// </summary>
        public tgInvoiceHeaderInvoiceType? InvoiceType
        {
            get { return _saveInfo.InvoiceType; }
            set { _saveInfo.InvoiceType = value; }
        }

        /// <summary>
        /// Rechnungsnummer beim letzten Laden/Speichern der Abrechnung
        /// </summary>
        public string SequentialNo
        {
            get { return _saveInfo.SequentialNo; }
            set { _saveInfo.SequentialNo = value; }
        }

        private InfoClass InfoClassObject { get; set; }

        private bool TopLevelAreLots
        {
            get { return InfoClassObject != null && InfoClassObject.TopLevelAreLots; }
        }
        #endregion

        #region Data context
        /// <summary>
        /// Baut den Baum (DataContext) aus dem geladenen LV neu auf.
        /// </summary>
        public void UpdateDataContext(LoadStatistics.LoadStatistics loadStatistics, string fileName, InfoClass.FileLoadedType requestLoaded,
            InfoClass.FileLoadedType offerLoaded, InfoClass.GAEBType gaebType, OzMask ozMask = null)
        {
            // The InfoClass carries the statistics, the loaded file types and the OZ mask into the
            // tree build.
            InfoClass info = new InfoClass(loadStatistics, _vatRateCenter, requestLoaded, offerLoaded, gaebType);
            info.File = fileName;
            info.OzMask = ozMask;

            DataClass root = new DataClass(_vatRateCenter);
            if (_myGAEB != null)
            {
                // Without a main document the tree stays an empty root.
                _myGAEB.UpdateTree(root, info);
            }
            // building the markup is no entry: the document starts unchanged
            root.Edited = false;
            if (loadStatistics != null)
            {
                // the positions built into the tree: OpenDA83File compares them with the items of the file
                loadStatistics.Statistics.SetCounterAward(LoadStatistics.CounterTypeEnum.PositionsTotal, root.Positions);
            }
            // InfoClassObject is set before DataContext, so PropertyChanged handlers already see
            // the matching TopLevelAreLots.
            InfoClassObject = info;
            DataContext = root;
        }

        /// <summary>
        /// Schließt das geöffnete Dokument.
        /// </summary>
        public void Close()
        {
            // Close resets documents, file names, statistics and save information.
            _myGAEB = null;
            _myGAEBx31 = null;
            CurrentMainFile = null;
            CurrentMainFileInfo = null;
            CurrentAdditionalFile = null;
            CurrentAdditionalFileInfo = null;
            LastLoadedAdditionalFile = null;
            _loadStatistics = null;
            _saveInfo = new SaveInfo();
            // A fresh VAT rate center gets the current currency strings before the empty tree is
            // built on it.
            _vatRateCenter = new VatRateCenter();
            _vatRateCenter.SetCurrencyStrings(WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.CurrencyStrings);
            InfoClassObject = null;
            DataContext = new DataClass(_vatRateCenter);
            // The global state changes only after the empty tree is in place.
            WinGAEBGlobals.CurrentState = State.NoFileOpen;
            WinGAEBGlobals.FileLog.LogInfo("Close", "Document closed");
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // Copying the event to a local keeps the null check and the call on the same delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// merkt sich Rechnungsart und -nummer der Abrechnung, wie sie geladen wurden (nach "Speichern unter" setzt sie das Hauptfenster)
        /// </summary>
        private void RememberInvoiceHeader()
        {
            // With no document or no invoice header, both values are cleared, so the header of an
            // earlier file isn't kept.
            if (_myGAEB != null && _myGAEB.InvoiceHeader != null)
            {
                InvoiceType = _myGAEB.InvoiceHeader.InvoiceType;
                SequentialNo = _myGAEB.InvoiceHeader.SequentialNo;
            }
            else
            {
                InvoiceType = null;
                SequentialNo = null;
            }
        }
        #endregion

        #region File types
        /// <summary>
        /// Bestimmt den Typ einer Datei (GAEB XML, X31, GAEB 90, GAEB 2000, CSV, anderes XML, unbekannt).
        /// </summary>
        public static string FileType(string filePath, out Exception exception)
        {
            // The reader decodes as CP850 unless a byte order mark names another encoding; the XML
            // branch opens its own reader from the start of the file.
            return DetectFileType(() => new StreamReader(filePath, Gaeb90Encoding(), true),
                () => XmlReader.Create(filePath, FileTypeXmlSettings()), out exception);
        }

        /// <summary>
        /// Bestimmt den Typ eines Inhaltes (wie <see cref="FileType"/>).
        /// </summary>
        public string FileType_S(string content, out Exception exception)
        {
            // The BOM is trimmed before the XML reader is created, so the content starts with the
            // declaration.
            return DetectFileType(() => new StringReader(content),
                () => XmlReader.Create(new StringReader(content.TrimStart('\uFEFF')), FileTypeXmlSettings()), out exception);
        }

        private static string DetectFileType(Func<TextReader> openText, Func<XmlReader> openXml, out Exception exception)
        {
            // Both readers are opened lazily, so the XML reader is created only when the first
            // line starts with "<".
            exception = null;
            try
            {
                string firstLine;
                using (TextReader reader = openText())
                {
                    // Leading blank lines are skipped; if the content holds only blank lines,
                    // firstLine ends as null and the type is unknown.
                    firstLine = reader.ReadLine();
                    while (firstLine != null && firstLine.Trim().Length == 0)
                    {
                        firstLine = reader.ReadLine();
                    }
                }
                if (firstLine == null)
                {
                    return FILETYPE_UNKNOWN;
                }

                // Only the prefix checks use the trimmed line; the GAEB 90 check below uses the
                // raw line, where a leading blank would change the length.
                string line = firstLine.TrimStart('\uFEFF', ' ', '\t');
                if (line.StartsWith("<"))
                {
                    using (XmlReader reader = openXml())
                    {
                        return XmlFileType(reader);
                    }
                }
                // "#begin[" is matched ignoring case, whereas "Hierarchie" must match exactly.
                if (line.StartsWith("#begin[", StringComparison.OrdinalIgnoreCase))
                {
                    return FILETYPE_GAEB2000;
                }
                if (line.StartsWith("Hierarchie"))
                {
                    return FILETYPE_GAEBCSV;
                }
                // GAEB 90: 80 Zeichen lange Zeilen, beginnend mit der Satzart 00 oder einer T-Zeile
                if (firstLine.Length == 80 && (firstLine.StartsWith("00") || (firstLine[0] == 'T' && char.IsDigit(firstLine[1]))))
                {
                    // For example, an 80-character line starting with "T1" is GAEB 90, but the
                    // same text padded to 81 characters is unknown.
                    return FILETYPE_GAEB90;
                }
                return FILETYPE_UNKNOWN;
            }
            catch (Exception ex)
            {
                // Any read or parse error gives an unknown type and is handed to the caller
                // through the out parameter.
                exception = ex;
                return FILETYPE_UNKNOWN;
            }
        }

        private static string XmlFileType(XmlReader reader)
        {
            // MoveToContent skips the declaration, so the check sees the root element; any root
            // other than GAEB is other XML.
            reader.MoveToContent();
            if (reader.NodeType != XmlNodeType.Element || reader.LocalName != "GAEB")
            {
                return FILETYPE_OTHERXML;
            }

            // The root's namespace is kept for the fallback after the children have been read.
            string xmlNamespace = reader.NamespaceURI ?? "";
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                // The loop walks only the root's direct children: Skip jumps over each child's
                // whole subtree, and depth 0 means the root's end tag.
                while (!reader.EOF && reader.Depth > 0)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // The first of QtyDeterm or Award decides; for example, an Award before a
                        // QtyDeterm gives plain GAEB XML.
                        if (reader.LocalName == "QtyDeterm")
                        {
                            return FILETYPE_GAEBXML_X31;
                        }
                        if (reader.LocalName == "Award")
                        {
                            return FILETYPE_GAEBXML;
                        }
                        reader.Skip();
                    }
                    else
                    {
                        reader.Read();
                    }
                }
            }
            // Without either element, a namespace containing "DA31" marks an x31 file, and
            // anything else is plain GAEB XML.
            return xmlNamespace.Contains("DA31") ? FILETYPE_GAEBXML_X31 : FILETYPE_GAEBXML;
        }

        private static XmlReaderSettings FileTypeXmlSettings()
        {
            // DTDs are ignored and no resolver is set, so no DTD or external resource is loaded
            // while the type is detected.
            return new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null,
                IgnoreComments = true,
                IgnoreWhitespace = true,
                IgnoreProcessingInstructions = true
            };
        }

        /// <summary>
        /// prüft, ob die Datenaustauschphase des geladenen Dokumentes zur Dateiendung passt
        /// </summary>
        public MatchReturn CurrentFileTypeMatchesExtension(string filePath)
        {
            MatchReturn result = new MatchReturn();
            // For example, "Angebot.X84" gives "x84": the extension is lowercased and has no dot.
            result._extension = Path.GetExtension(filePath).TrimStart('.').ToLower();
            result._type = null;

            if (_myGAEB != null && _myGAEB.Award != null && _myGAEB.Award.DPSpecified)
            {
                // GAEB 90 files use "d" and all other formats "x", so a DA84 in GAEB XML expects
                // "x84".
                string letter = _myGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90 ? "d" : "x";
                // a DA84 file holding its LV is main and additional file at once
                string phase = filePath == CurrentAdditionalFile ? "84" : _myGAEB.Award.DP.ToString().Substring(4, 2);
                // The phase is taken from characters 4 and 5 of the DP value's name.
                result._type = letter + phase;
            }
            else if (_myGAEBx31 != null)
            {
                result._type = "x31";
            }

            // It matches when no type is known, when the extension is "xml", or when it equals the
            // expected type; "lv.xml" always matches.
            result._match = result._type == null || result._extension == "xml" || result._extension == result._type;
            return result;
        }
        #endregion

        #region Matching files
        public static bool MatchingDA83Exists(string filePath)
        {
            return MatchingFileExists(MatchingDA83Name(filePath));
        }

        public static string MatchingDA83Name(string filePath)
        {
            // For example, "LV.X84" gives "LV.X83".
            return MatchingPhaseName(filePath, '3');
        }

        public static bool MatchingDA84Exists(string filePath)
        {
            return MatchingFileExists(MatchingDA84Name(filePath));
        }

        public static string MatchingDA84Name(string filePath)
        {
            return MatchingPhaseName(filePath, '4');
        }

        public static bool MatchingDA86Exists(string filePath)
        {
            return MatchingFileExists(MatchingDA86Name(filePath));
        }

        /// <summary>
        /// Auftrag (x86) zu einer Abrechnung: gleicher Name, sonst der längste x86-Name, mit dem der Name der Abrechnung beginnt
        /// (Abrechnungen heißen z.B. "Auftrag Abschlag 01.x31").
        /// </summary>
        public static string MatchingDA86Name(string filePath)
        {
            try
            {
                // The full path yields the directory even for a bare file name.
                string directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
                string baseName = Path.GetFileNameWithoutExtension(filePath);
                string sameName = Path.Combine(directory, baseName + ".x86");
                if (File.Exists(sameName))
                {
                    return sameName;
                }
                // For example, for "Auftrag Abschlag 01.x31", both "Auftrag.x86" and "Auftrag
                // Abschlag.x86" are prefixes; the longer one wins, and with no prefix the result
                // is null.
                return Directory.GetFiles(directory, "*.x86")
                    .Where(f => baseName.StartsWith(Path.GetFileNameWithoutExtension(f), StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(f => Path.GetFileNameWithoutExtension(f).Length)
                    .FirstOrDefault();
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "MatchingDA86Name", ex);
                return null;
            }
        }

        /// <summary>
        /// Gibt es Abrechnungsdateien (x31 und/oder xam), deren Name mit dem Namen des Auftrags beginnt?
        /// </summary>
        public static bool MatchingDA31Exist(string filePath, bool x31, bool xam)
        {
            try
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
                string baseName = Path.GetFileNameWithoutExtension(filePath);
                // The wildcard also matches a file of exactly the order's name, such as
                // "Auftrag.x31".
                return (x31 && Directory.GetFiles(directory, baseName + "*.x31").Length > 0)
                    || (xam && Directory.GetFiles(directory, baseName + "*.xam").Length > 0);
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "MatchingDA31Exist", ex);
                return false;
            }
        }

        /// <summary>
        /// Vorschlag für den Namen der Excel-Exportdatei: Angebot, sonst LV
        /// </summary>
        public string MatchingXLSName()
        {
            // The offer's name is preferred; with neither file known there is no suggestion.
            FileInfo info = CurrentAdditionalFileInfo ?? CurrentMainFileInfo;
            return info != null ? Path.GetFileNameWithoutExtension(info.Name) + ".xls" : null;
        }

        /// <summary>
        /// gleicher Name mit der Datenaustauschphase 8n: x83 &lt;-&gt; x84, d83 &lt;-&gt; d84
        /// </summary>
        private static string MatchingPhaseName(string filePath, char phase)
        {
            string extension = Path.GetExtension(filePath);
            // The extension must be a dot plus three characters, with x or d first and 8 second;
            // for example, ".x31" gives null.
            if (extension.Length != 4 || "xXdD".IndexOf(extension[1]) < 0 || extension[2] != '8')
            {
                return null;
            }
            // Only the last character changes, so "LV.X83" with '4' becomes "LV.X84" and the case
            // of the x is kept.
            return Path.ChangeExtension(filePath, extension.Substring(0, 3) + phase);
        }

        private static bool MatchingFileExists(string matchingName)
        {
            return !string.IsNullOrEmpty(matchingName) && File.Exists(matchingName);
        }
        #endregion

        #region GAEB 90
        /// <summary>
        /// Liest eine GAEB 90 Datei mit dem GAEB 90 Parser in einen Baum (Gaeb90Parser.Baum).
        /// </summary>
        public void LoadGAEB90LV(string filePath, out Gaeb90Parser parser, out Exception exception, LoadStatistics.LoadStatistics loadStatistics)
        {
            // Errors come back through exception, with parser set to null; the statistics collect
            // the parser's messages.
            parser = ParseGAEB90(() => new StreamReader(filePath, Gaeb90Encoding()), nameof(LoadGAEB90LV), out exception, loadStatistics);
        }

        /// <summary>
        /// Liest GAEB 90 Daten aus einem String mit dem GAEB 90 Parser in einen Baum (Gaeb90Parser.Baum).
        /// </summary>
        public void LoadGAEB90LV_S(string content, out Gaeb90Parser parser, out Exception exception, LoadStatistics.LoadStatistics loadStatistics)
        {
            parser = ParseGAEB90(() => new StringReader(content), nameof(LoadGAEB90LV_S), out exception, loadStatistics);
        }

        private static Gaeb90Parser ParseGAEB90(Func<TextReader> open, string function, out Exception exception, LoadStatistics.LoadStatistics loadStatistics)
        {
            exception = null;
            try
            {
                using (TextReader reader = open())
                {
                    Gaeb90Parser parser = new Gaeb90Parser(new Gaeb90Lexer(reader), loadStatistics);
                    // A false result from Parse is turned into a FormatException, so a syntax
                    // error takes the same logged path as a read error.
                    if (!parser.Parse())
                    {
                        throw new FormatException("Die GAEB 90 Daten konnten nicht gelesen werden (Syntaxfehler).");
                    }
                    return parser;
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, function, ex);
                exception = ex;
                return null;
            }
        }

        private static Encoding Gaeb90Encoding()
        {
            try
            {
                return Encoding.GetEncoding("CP850");
            }
            catch
            {
                // If code page 850 isn't available, ASCII is used instead.
                return Encoding.ASCII;
            }
        }
        #endregion
    }
}
