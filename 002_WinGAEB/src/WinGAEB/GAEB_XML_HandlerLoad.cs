/*
 * Handles loading a second document into the open GAEB document: a DA86 order is opened for
 * entering quantities, and offers (X84, D84, CSV) or quantities (X31, X86) are loaded into it.
 * File and string callers share LoadAdditional and differ only in the loader delegates they pass;
 * string content goes to file-only loaders through a temporary file. Every success path rebuilds
 * the tree through UpdateDataContext or the loader, and failures come back as fatal messages in
 * the returned statistics.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using GaebXmlData;
using WinGAEB.Import;
using WinGAEB.Tools;
using WinGAEB.LoadStatistics;

namespace WinGAEB
{
    /// <summary>
    /// Öffnen eines Auftrags zum Erfassen von Mengen und Dazuladen von Angeboten / Abrechnungsmengen
    /// (aus Dateien und aus Strings).
    /// </summary>
    public partial class GAEB_XML_Handler
    {
        /// <summary>
        /// Öffnet einen Auftrag (DA86) zum Erfassen der Abrechnungsmengen.
        /// </summary>
        public LoadStatistics.LoadStatistics OpenDA86File(string filePath)
        {
            // The order is first opened like an inquiry; the switch to quantity entry happens only
            // for a DA86 in GAEB XML format without fatal errors.
            LoadStatistics.LoadStatistics theStats = OpenDA83File(filePath);

            // Aufmaß für GAEB 90 Dateien ist nicht implementiert: a D86 stays read only
            if (!theStats.HasFatalErrors() && _myGAEB != null && CurrentMainFile != null && _myGAEB.IsDA86() == true
                && _myGAEB.GaebFormatType == InfoClass.GAEBType.GAEBXML)
            {
                WinGAEBGlobals.CurrentState = State.EditingQuantities;
                // die beauftragten Mengen bleiben als Vorbelegung erhalten
                _myGAEB.BackupQty();
                // quantities are saved as x31 via "Save As"
                SaveAsNeeded = true;
                // Quantities are never saved as a compound DA84 file.
                SaveDA84FileAsCompound = false;
                // The rebuild gets a dummy statistics object, so the returned theStats stays the
                // way OpenDA83File made it.
                UpdateDataContext(LoadStatistics.LoadStatistics.GetDummy(), filePath, _myGAEB.MainFileType, InfoClass.FileLoadedType.none, _myGAEB.GaebFormatType, null);
                RememberInvoiceHeader();
                WinGAEBGlobals.FileLog.LogInfo("Open x86 file for editing", filePath);
            }
            return theStats;
        }

        /// <summary>
        /// Lädt zum geöffneten LV eine Datei dazu: zu DA83/85 ein Angebot (X84, D84 oder CSV),
        /// zu DA86 Abrechnungsmengen (X31 oder X86).
        /// </summary>
        /// <param name="filePath">die dazuzuladende Datei</param>
        /// <param name="zeroQuantities">bei einem Auftrag (DA86) vorher alle Mengen löschen</param>
        /// <returns>die Statistik des Ladens der zusätzlichen Datei</returns>
        public LoadStatistics.LoadStatistics LoadAdditionalOffer(string filePath, bool zeroQuantities)
        {
            Exception typeException;
            string fileType = FileType(filePath, out typeException);
            // Each kind of file has a delegate reading it straight from its path; LoadAdditional
            // picks one based on the detected type.
            return LoadAdditional(filePath, fileType, typeException, zeroQuantities,
                () => OpenX84File(filePath),
                () => OpenX31File(filePath),
                () => OpenAdditionalX86File(filePath),
                (importData, loadStatistics) =>
                {
                    LoadStatistics.LoadStatistics readStatistics;
                    bool read = importData.ReadD84FromFile(filePath, out readStatistics);
                    loadStatistics.AddAllStats(readStatistics);
                    return read;
                },
                () => ImportCsvFile(filePath, filePath));
        }

        /// <summary>
        /// String-Variante von <see cref="LoadAdditionalOffer"/>. Bei einem Auftrag (DA86) werden vorher alle Mengen gelöscht.
        /// </summary>
        /// <returns>die Statistik des Ladens (wird nicht in die Statistik des Handlers übernommen)</returns>
        public LoadStatistics.LoadStatistics C_LoadAdditionalOffer(string content)
        {
            Exception typeException;
            string fileType = FileType_S(content, out typeException);
            // String content has no file name (it is reported as "string"), and quantities are
            // always zeroed first.
            return LoadAdditional(null, fileType, typeException, true,
                () => OpenX84String(content),
                () => OpenX31String(content),
                () => LoadFromTempFile(content, ".x86", OpenAdditionalX86File),
                (importData, loadStatistics) => importData.ReadD84FromStream(new StringReader(content), loadStatistics),
                () => LoadFromTempFile(content, ".csv", tempFile => ImportCsvFile(tempFile, null)));
        }

        private LoadStatistics.LoadStatistics LoadAdditional(string filePath, string fileType, Exception typeException, bool zeroQuantities,
            Func<LoadStatistics.LoadStatistics> openX84, Func<LoadStatistics.LoadStatistics> openX31, Func<LoadStatistics.LoadStatistics> openX86,
            Func<DA90ImportData, LoadStatistics.LoadStatistics, bool> readD84, Func<LoadStatistics.LoadStatistics> importCsv)
        {
            LoadStatistics.LoadStatistics loadStatistics = null;
            // The name is used only in messages.
            string name = filePath ?? "string";
            try
            {
                // Without a main document nothing can be loaded into it, which gives the fatal
                // error E1216.
                if (_myGAEB == null)
                {
                    loadStatistics = FatalLoadStatistics("E1216", "Fehler beim dazu Laden: Kein Leistungsverzeichnis offen");
                }
                else if (typeException != null)
                {
                    loadStatistics = FatalLoadStatistics("E1217", "Fehler beim dazu Laden der Datei \"" + name + "\"[nl]" + StringHelper.Message(typeException, 3));
                }
                else if (_myGAEB.IsDA86() == true && (fileType == FILETYPE_GAEBXML_X31 || fileType == FILETYPE_GAEBXML))
                {
                    // Zeroing writes into its own statistics, which are appended after the load's
                    // messages.
                    LoadStatistics.LoadStatistics zeroStatistics = new LoadStatistics.LoadStatistics();
                    if (zeroQuantities)
                    {
                        _myGAEB.ZeroQty(zeroStatistics);
                    }
                    // Because IsDA86() is compared with true and not-true, a null answer counts as
                    // "not an order" and falls through to the offer branches.
                    loadStatistics = fileType == FILETYPE_GAEBXML_X31 ? openX31() : openX86();
                    if (fileType == FILETYPE_GAEBXML_X31 && !loadStatistics.HasFatalErrors())
                    {
                        // the invoice header of the loaded quantities is the saved state
                        RememberInvoiceHeader();
                    }
                    else if (fileType == FILETYPE_GAEBXML && !loadStatistics.HasFatalErrors())
                    {
                        // the quantities are saved as x31, not into the loaded x86
                        SaveAsNeeded = true;
                    }
                    loadStatistics.AddAllStats(zeroStatistics);
                }
                else if (_myGAEB.IsDA86() != true && fileType == FILETYPE_GAEBXML)
                {
                    // Into a document that is not an order, GAEB XML loads as an X84 offer.
                    loadStatistics = openX84();
                }
                else if (_myGAEB.IsDA86() != true && fileType == FILETYPE_GAEB90)
                {
                    loadStatistics = ImportD84(filePath, readD84);
                }
                else if (_myGAEB.IsDA86() != true && fileType == FILETYPE_GAEBCSV)
                {
                    loadStatistics = importCsv();
                }
                else
                {
                    // Any other combination is rejected with E1218, whose text names what the open
                    // document accepts.
                    string expected = _myGAEB.IsDA86() == true ? "Abrechnungsmengen (X31 oder X86)" : "Angebotsdaten (DA84 oder CSV)";
                    loadStatistics = FatalLoadStatistics("E1218", "Fehler beim dazu Laden der Datei \"" + name + "\"[nl]Es können nur " + expected + " dazu geladen werden.");
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "LoadAdditionalOffer", ex);
                LoadStatistics.LoadStatistics exceptionStatistics = FatalLoadStatistics("E1219", "Fehler beim dazu Laden der Datei \"" + name + "\"[nl]" + StringHelper.Message(ex, 3));
                // An exception after a loader returned keeps that loader's messages and adds E1219
                // to them.
                if (loadStatistics == null)
                {
                    loadStatistics = exceptionStatistics;
                }
                else
                {
                    loadStatistics.AddAllStats(exceptionStatistics);
                }
            }
            return loadStatistics;
        }

        private static LoadStatistics.LoadStatistics FatalLoadStatistics(string number, string text)
        {
            LoadStatistics.LoadStatistics loadStatistics = new LoadStatistics.LoadStatistics();
            // Quote is true, so the error is filed among the offer messages.
            AddFatalMessage(loadStatistics, number, "LoadAdditionalOffer", "Ladefehler", text, true);
            return loadStatistics;
        }

        /// <summary>
        /// GAEB 90 Angebot (D84) lesen und die Preise in das LV übernehmen
        /// </summary>
        private LoadStatistics.LoadStatistics ImportD84(string filePath, Func<DA90ImportData, LoadStatistics.LoadStatistics, bool> readD84)
        {
            LoadStatistics.LoadStatistics loadStatistics = new LoadStatistics.LoadStatistics();
            DA90ImportData importData = new DA90ImportData();
            // Prices are taken over only if the D84 was read and no fatal error was recorded.
            if (readD84(importData, loadStatistics) && !loadStatistics.HasFatalErrors())
            {
                _myGAEB.ApplyDA90Import(importData, loadStatistics);
                AdditionalFileLoaded(filePath, loadStatistics, InfoClass.FileLoadedType.d84);
            }
            return loadStatistics;
        }

        /// <summary>
        /// Angebot aus einer CSV/TXT-Datei (Excel-Export) lesen und die Preise in das LV übernehmen
        /// </summary>
        private LoadStatistics.LoadStatistics ImportCsvFile(string fileToRead, string filePath)
        {
            LoadStatistics.LoadStatistics loadStatistics;
            ExcelImportData importData = new ExcelImportData();
            // fileToRead may be a temporary file; filePath is what the handler records, which is
            // null for string content.
            if (importData.ReadFromFile(fileToRead, out loadStatistics) && !loadStatistics.HasFatalErrors())
            {
                _myGAEB.ApplyExcelImport(importData, loadStatistics);
                AdditionalFileLoaded(filePath, loadStatistics, InfoClass.FileLoadedType.csv);
            }
            return loadStatistics;
        }

        private void AdditionalFileLoaded(string filePath, LoadStatistics.LoadStatistics loadStatistics, InfoClass.FileLoadedType offerLoaded)
        {
            // Without a path, the additional file is called "string" and LastLoadedAdditionalFile
            // becomes null.
            CurrentAdditionalFile = filePath ?? "string";
            LastLoadedAdditionalFile = filePath;
            CurrentAdditionalFileInfo = filePath != null ? new FileInfo(filePath) : null;
            // the offer can't be written back into this format
            SaveAsNeeded = true;
            // After an offer has been loaded, prices are being edited.
            WinGAEBGlobals.CurrentState = State.EditingPrices;
            UpdateDataContext(loadStatistics, CurrentAdditionalFile, _myGAEB.MainFileType, offerLoaded, _myGAEB.GaebFormatType, null);
        }

        /// <summary>
        /// Für Loader, die nur Dateien lesen: Inhalt in eine temporäre Datei schreiben (in der Kodierung seiner XML-Deklaration),
        /// laden und die temporäre Datei wieder löschen.
        /// </summary>
        private LoadStatistics.LoadStatistics LoadFromTempFile(string content, string extension, Func<string, LoadStatistics.LoadStatistics> load)
        {
            // A GUID in "N" format, 32 hex digits, keeps parallel calls from sharing a temporary
            // file.
            string tempFile = Path.Combine(Path.GetTempPath(), "wingaeb_" + Guid.NewGuid().ToString("N") + extension);
            try
            {
                // The text is written in the encoding its declaration names, so the bytes on disk
                // match what the declaration says.
                File.WriteAllText(tempFile, content, DeclaredEncoding(content));
                LoadStatistics.LoadStatistics loadStatistics = load(tempFile);
                // If the loader recorded the temporary path, it is replaced with "string" plus the
                // extension, such as "string.x86", so no deleted path stays in the file state.
                if (CurrentAdditionalFile == tempFile)
                {
                    CurrentAdditionalFile = "string" + extension;
                    LastLoadedAdditionalFile = null;
                    CurrentAdditionalFileInfo = null;
                }
                return loadStatistics;
            }
            finally
            {
                // The finally block deletes the temporary file even when the loader throws.
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
        }

        private static Encoding DeclaredEncoding(string content)
        {
            // Only a declaration at the start, optionally after whitespace, is read; for example,
            // encoding="ISO-8859-1" gives the Latin-1 encoding.
            Match declaration = Regex.Match(content, "^\\s*<\\?xml[^>]*encoding\\s*=\\s*[\"']([^\"']+)[\"']");
            if (declaration.Success)
            {
                try
                {
                    return Encoding.GetEncoding(declaration.Groups[1].Value);
                }
                catch (ArgumentException)
                {
                    // An encoding name .NET doesn't know falls back to UTF-8, as does content
                    // without a declaration.
                    return Encoding.UTF8;
                }
            }
            return Encoding.UTF8;
        }

        private static void AddFatalMessage(LoadStatistics.LoadStatistics loadStatistics, string number, string function, string title, string text, bool quote)
        {
            // Title and text become two separate fatal error strings, and one message carries
            // both.
            loadStatistics.AddFatalError(title);
            loadStatistics.AddFatalError(text);
            tMessage message = new tMessage(number, "GAEB_XML_Handler", "GAEB_XML_Handler", function + "()", "Error", title, text, null);
            // Quote is true for loads of additional files and false in the console jobs, which
            // file their errors among the award messages.
            if (quote)
            {
                loadStatistics.MessagesQuote.AddError(message);
            }
            else
            {
                loadStatistics.MessagesAward.AddError(message);
            }
        }
    }
}
