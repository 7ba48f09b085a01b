/*
 * Opens one file chosen as the main bill and returns a fresh LoadStatistics describing the
 * outcome. FileType classifies the file first, and the result picks one branch. Unknown, GAEB
 * 2000, other XML and CSV files are rejected with fatal errors. GAEB 90 files are parsed and
 * turned into a tgGAEB tree, X31 files load into _myGAEBx31, and any other type goes through
 * tgGAEB.LoadFromFile, which may merge an embedded backup. Every branch writes to the shared
 * handler state, namely CurrentMainFile, the additional-file properties, the save flags, _myGAEB
 * and WinGAEBGlobals.CurrentState, and only files still set as the main file reach
 * UpdateDataContext. Exceptions raised in the body are caught, so the returned statistics are the
 * only failure signal.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;


using GaebXmlData;
using GaebXmlX31Data;
using System.Linq;
using WinGAEB.LoadStatistics;
using WinGAEB.Import;


namespace WinGAEB
{    
    public partial class GAEB_XML_Handler : INotifyPropertyChanged
    {
        #region Functions
        /// <summary>
        /// OpenDA83File
        /// (Open a local GAEB DA83 file)
        /// 
        /// 2014/04/25  create new LoadStatistics for each new file...
        /// 
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public LoadStatistics.LoadStatistics OpenDA83File(string filePath)
        {
            // A new statistics object is created per call, so findings from a previously opened
            // file never carry over. Callers read success or failure from its fatal errors and
            // messages, not from an exception.
            LoadStatistics.LoadStatistics theStats = new LoadStatistics.LoadStatistics();

            // ex is reused. FileType sets it first, then LoadGAEB90LV or tgGAEB.LoadFromFile
            // refill it as an out argument, and each null check directly follows the call that set
            // it.
            Exception ex = null;

            try
            {
                // The bad-file record is filled before classification, so it names this path even
                // when a later step fails. GaebVersion starts as a generic placeholder, and only
                // the GAEB 2000 and other-XML branches overwrite it.
                WinGAEBGlobals.FileLog.LogInfo("Open file", filePath);
                _badFileInformation.FileName = filePath;
                _badFileInformation.GaebVersion = "unbekanntes Format";

                // 2014/03/17 check if supported filetype
                string fileType = FileType(filePath, out ex);
                // A failure of type detection itself takes precedence over every type check. Every
                // failure in this method follows the same pattern: two fatal-error entries (a
                // short title and the detailed text with the path) plus a tMessage with its own
                // code in MessagesAward, so each cause can be told apart by code.
                if (ex != null)
                {
                    string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]" + GaebXmlData.StringHelper.Message(ex, 3);
                    theStats.AddFatalError("Ladefehler");
                    theStats.AddFatalError(errorText);

                    var message = new tMessage("E1044", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                        nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                    theStats.MessagesAward.AddError(message);
                }
                else if (fileType == FILETYPE_UNKNOWN)
                {
                    // Rejected types leave the current main and additional file properties
                    // unchanged, so whatever was loaded earlier stays registered.
                    string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]Der Dateityp wird nicht unterstützt.";
                    theStats.AddFatalError("Ladefehler");
                    theStats.AddFatalError(errorText);

                    var message = new tMessage("E1045", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                        nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                    theStats.MessagesAward.AddError(message);
                }
                else if (fileType == FILETYPE_GAEB90)
                {
                    // 2014/03/17 is GAEB 90 file
                    Gaeb90Parser dp90;
                    // LoadGAEB90LV fills dp90 and ex and writes its own findings into theStats.
                    // Four outcomes follow: an exception, a parser with a tree, a parser without a
                    // tree, and no parser at all.
                    LoadGAEB90LV(filePath, out dp90, out ex, theStats);
                    if (ex != null)
                    {
                        string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]" + GaebXmlData.StringHelper.Message(ex, 3);
                        theStats.AddFatalError("Ladefehler");
                        theStats.AddFatalError(errorText);

                        var message = new tMessage("E1046", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                            nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                        theStats.MessagesAward.AddError(message);
                    }
                    else if (dp90 != null)
                    {
                        // 2014/03/17 we have a Gaeb90Parser, so we have a tgGAEB structure
                        if (dp90.Baum != null)
                        {
                            // The main-file properties are set and the additional ones cleared
                            // before the tree is built. The branches below then only override them
                            // when the input turns out not to be a main file.
                            CurrentMainFile = filePath;
                            CurrentMainFileInfo = new FileInfo(filePath);
                            // reset additional file information
                            CurrentAdditionalFile = null;
                            LastLoadedAdditionalFile = null;
                            CurrentAdditionalFileInfo = null;

                            GAEBBuildInfo theBuildInformation;
                            // BuildObjectTree turns the GAEB 90 tree into the tgGAEB model used by
                            // the rest of the handler. Its build information supplies the OZ mask
                            // that is later passed to UpdateDataContext.
                            _myGAEB = GaebXmlData.tgGAEB.BuildObjectTree(dp90.Baum, theStats, out theBuildInformation);

                            // The DP check comes before the null check. A DP value of "84" moves
                            // the path to the additional-file properties even when a tree was
                            // built, and _myGAEB keeps that tree, but no data context update or
                            // state change happens on this path.
                            if (dp90.Baum.DP() == "84")
                            {
                                // DA84 selected as input table, we are not supposed to handle it
                                CurrentMainFile = null;
                                CurrentMainFileInfo = null;
                                CurrentAdditionalFile = filePath;
                                LastLoadedAdditionalFile = filePath;
                                CurrentAdditionalFileInfo = new FileInfo(filePath);
                            }// 2014/03/17 we have a tgGAEB structure
                            else if (_myGAEB == null)
                            {
                                // A null tree after a parse without exception leaves no current
                                // file at all. No error is added here, so any reason must come
                                // from what BuildObjectTree wrote into theStats.
                                CurrentMainFile = null;
                                CurrentMainFileInfo = null;
                                // reset additional file information
                                CurrentAdditionalFile = null;
                                LastLoadedAdditionalFile = null;
                                CurrentAdditionalFileInfo = null;
                            }
                            else
                            {
                                // display data in DataClass (e.g. logical structure)
                                DataContext.Edited = false;
                                WinGAEBGlobals.FileLog.LogInfo("File open success!", filePath);

                                // we have a data structure, so check it is DA83 or DA81 to allow editing
                                // default status after reading a file is ReadOnly
                                if (dp90.Baum.DP() == "83")
                                {
                                    // Only a DP value of "83" allows price editing; any other
                                    // value opens the file read only. The state is set before
                                    // UpdateDataContext runs.
                                    WinGAEBGlobals.CurrentState = State.EditingPrices;
                                }
                                else
                                {
                                    WinGAEBGlobals.CurrentState = State.ReadOnlyFileOpen;
                                    // * remark: only Mengen reading possible
                                }
                                // The main type is d83 and the additional type none, because a
                                // GAEB 90 file opened here never has an attached additional file.
                                // The OZ mask comes from the tree build above.
                                UpdateDataContext(theStats, filePath, InfoClass.FileLoadedType.d83, InfoClass.FileLoadedType.none, InfoClass.GAEBType.GAEB90, theBuildInformation.OzMask); // <<<<<------------

                                // values 
                                int zhlOfPositions = Import.DA90ImportData.CountLines(filePath, "21");

                                // The pre-count comes from a line scan of the raw file by
                                // DA90ImportData.CountLines, independent of the parser, and is
                                // stored as the award PositionsInFile. PositionsTotal is read back
                                // from the same statistics for comparison.
                                theStats.Statistics.SetCounterAward(CounterTypeEnum.PositionsInFile, zhlOfPositions);
                                int? zhlOfPositionsProcessed = theStats.Statistics.GetCounterAward(CounterTypeEnum.PositionsTotal);

                                // This compares an int? with an int, so a missing PositionsTotal
                                // counter (null) also counts as unequal and raises the mismatch.
                                // For example, 120 counted lines against 118 processed positions
                                // adds one non-fatal error with both numbers in the text.
                                if (zhlOfPositionsProcessed != zhlOfPositions)
                                {
                                    string theText = $"Die Anzahl der verarbeiteten ({zhlOfPositionsProcessed}) stimmt nicht mit der vorgelesenen Anzahl ({zhlOfPositions}) überein.[nl]Bitte überprüfen Sie das Ergebnis des Importes.";

                                    theStats.AddError(theText);

                                    var message = new tMessage("E1203", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                                        nameof(OpenDA83File) + "()", "Error", "Item Count", theText);

                                    theStats.MessagesAward.AddError(message);
                                }

                                WinGAEBGlobals.FileLog.LogInfo("UpdateDataContext success!", filePath);
                            }
                        }
                        else
                        {
                            // A parser without a tree and without an exception is still reported
                            // as a fatal load error with its own code. Otherwise the call would
                            // end with nothing loaded and nothing reported.
                            string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]Keine Exception, aber auch kein GAEB 90 Baum Objekt";
                            theStats.AddFatalError("Ladefehler");
                            theStats.AddFatalError(errorText);

                            var message = new tMessage("E1047", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                                nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                            theStats.MessagesAward.AddError(message);
                        }
                    }
                    else
                    {
                        // The same applies when LoadGAEB90LV returns neither a parser nor an
                        // exception.
                        string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]Keine exception, aber auch kein Parser Objekt.";
                        theStats.AddFatalError("Ladefehler");
                        theStats.AddFatalError(errorText);

                        var message = new tMessage("E1048", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                            nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                        theStats.MessagesAward.AddError(message);
                    }
                }
                else if (fileType == FILETYPE_GAEB2000)
                {
                    // GAEB 2000 is recognised but refused. Unlike the unknown-type case, this
                    // branch records the detected version in _badFileInformation.
                    string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]Der Dateityp GAEB 2000 wird nicht unterstützt.";
                    theStats.AddFatalError("Ladefehler");
                    theStats.AddFatalError(errorText);

                    var message = new tMessage("E1049", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                        nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                    theStats.MessagesAward.AddError(message);

                    _badFileInformation.GaebVersion = FILETYPE_GAEB2000;
                }
                else if (fileType == FILETYPE_OTHERXML)
                {
                    string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]Es ist keine GAEB XML Datei.";
                    theStats.AddFatalError("Ladefehler");
                    theStats.AddFatalError(errorText);

                    var message = new tMessage("E1050", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                        nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                    theStats.MessagesAward.AddError(message);

                    // The bad-file record is marked as an unknown XML format rather than keeping
                    // the generic placeholder set at the start.
                    _badFileInformation.GaebVersion = "unbekanntes XML Format";
                }
                else if (fileType == FILETYPE_GAEBCSV)
                {
                    // CSV files are refused as a main file. The message text asks the user to load
                    // the file as an additional offer instead.
                    string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]Bitte laden Sie diese Datei als Angebot dazu.";
                    theStats.AddFatalError("Ladefehler");
                    theStats.AddFatalError(errorText);

                    var message = new tMessage("E1051", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                        nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                    theStats.MessagesAward.AddError(message);
                }
                else if (fileType == FILETYPE_GAEBXML_X31)
                {
                    // 2014/03/17 read GAEB XML X31 file which does not contain prices
                    LoadStatistics.LoadStatistics theStatsLocal = new LoadStatistics.LoadStatistics();
                    
                    // X31 data loads into its own statistics object and into the separate field
                    // _myGAEBx31, so _myGAEB is left untouched. theStatsLocal is merged into
                    // theStats only on success; on failure the caller sees only the exception
                    // text.
                    Exception exLocal = null;
                    tgGAEBQD.LoadFromFile(filePath, out _myGAEBx31, out exLocal, theStatsLocal);

                    if (exLocal == null)
                    {
                        // A successful X31 load never becomes the main file. It is registered as
                        // the additional file, and SaveAsNeeded is forced to true.
                        CurrentMainFile = null;
                        CurrentMainFileInfo = null;
                        CurrentAdditionalFile = filePath;
                        LastLoadedAdditionalFile = filePath;
                        CurrentAdditionalFileInfo = new FileInfo(filePath);

                        // HINT: GAEB DA X31 can only be saved via Save As...
                        SaveAsNeeded = true;

                        theStats.AddAllStats(theStatsLocal);
                    }
                    else {
                        string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]" + GaebXmlData.StringHelper.Message(exLocal, 3);
                        theStats.AddFatalError("Ladefehler");
                        theStats.AddFatalError(errorText);

                        var message = new tMessage("E1052", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                            nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                        theStats.MessagesAward.AddError(message);
                    }
                }
                else
                {
                    // 2014/03/17 read GAEB xml file 

                    tgGAEB.LoadFromFile(filePath, out _myGAEB, out ex, theStats);

                    // Any type not matched above is treated as GAEB XML. tgGAEB.LoadFromFile
                    // writes its findings straight into theStats and sets _myGAEB.
                    if (ex != null)
                    {
                        string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]" + GaebXmlData.StringHelper.Message(ex, 3);
                        theStats.AddFatalError("Ladefehler");
                        theStats.AddFatalError(errorText);

                        var message = new tMessage("E1186", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                            $"{nameof(OpenDA83File)}()", "error", "Ladefehler", errorText);

                        theStats.MessagesAward.AddError(message);
                    }
                    else if (_myGAEB != null)
                    {
                        // A plain XML file starts as the main file with nothing additional, and
                        // with SaveDA84FileAsCompound and SaveAsNeeded both true. The backup and
                        // DA84 checks below may move the path to the additional-file properties
                        // and change these flags.
                        CurrentMainFile = filePath;
                        CurrentMainFileInfo = new FileInfo(filePath);
                        // reset additional file information
                        CurrentAdditionalFile = null;
                        LastLoadedAdditionalFile = null;
                        CurrentAdditionalFileInfo = null;
                        // 2014/03/17 set save as as default to preserve file type and properties
                        SaveDA84FileAsCompound = true;
                        SaveAsNeeded = true;

                        // The items are counted here from the file itself, before _myGAEB may be
                        // replaced. This count is stored below as the quote PositionsInFile.
                        int anzPos = CountItems(filePath, null);

                        // 2014/03/20 read GAEBBackup information
                        if (_myGAEB.GAEBBackup != null)
                        {

                            // 2014/03/11 check if GAEBBackup contains valid information
                            if (_myGAEB.GAEBBackup.Award != null && _myGAEB.GAEBBackup.Award.BoQ != null)
                            {
                                // A file whose GAEBBackup holds both an Award and a BoQ is handled
                                // as a compound file. The backup becomes the main model in
                                // _myGAEB, and the loaded data becomes the other side merged into
                                // it. The backup link is cleared on the loaded object before the
                                // merge.
                                tgGAEB theBackupGAEB_BAK = _myGAEB;   // theData_BAK
                                _myGAEB = null;
                                _myGAEB = (tgGAEB)theBackupGAEB_BAK.GAEBBackup;

                                tgGAEB theBackupGAEB = theBackupGAEB_BAK;
                                theBackupGAEB_BAK.GAEBBackup = null;

                                // SameStructure runs with the loaded data before BuildOZ and
                                // Merge. BuildOZ on both trees uses dummy statistics. The count
                                // returned for the loaded tree becomes the quote PositionsTotal,
                                // next to the earlier pre-count anzPos.
                                _myGAEB.SameStructure(theBackupGAEB);
                                _myGAEB.BuildOZ(LoadStatistics.LoadStatistics.GetDummy());
                                
                                int positions_other = theBackupGAEB.BuildOZ(LoadStatistics.LoadStatistics.GetDummy());
                                theStats.Statistics.SetCounterQuote(CounterTypeEnum.PositionsTotal, positions_other);
                                theStats.Statistics.SetCounterQuote(CounterTypeEnum.PositionsInFile, anzPos);

                                // 2014/03/11 ignore errors that occur during Merge
                                LoadStatistics.LoadStatistics localStats = new LoadStatistics.LoadStatistics();

                                // Merge gets its own statistics inside an InfoClass, with x84 as
                                // the additional file type. Afterwards all of info.LoadStats is
                                // copied into theStats, so merge findings still reach the caller.
                                InfoClass info = new InfoClass(localStats, null, _myGAEB.MainFileType, InfoClass.FileLoadedType.x84, InfoClass.GAEBType.none);

                                _myGAEB.Merge(theBackupGAEB, info);

                                // 2014/08/29 Account for Merge Warning
                                theStats.AddAllStats(info.LoadStats);

                                // On this path the same path is registered as both the main and
                                // the additional file. It is also the only path that sets
                                // SaveAsNeeded to false.
                                CurrentAdditionalFile = filePath;
                                LastLoadedAdditionalFile = filePath;
                                CurrentAdditionalFileInfo = new FileInfo(filePath);

                                // 2014/11/05 DA84 kind to preserve: if the file contains a BACKUP, it is a DA84 file
                                SaveDA84FileAsCompound = true;
                                SaveAsNeeded = false;
                            }
                            else
                            {
                                // 2014/03/07 from a version previous to 16.0.2 it could happen that the DA84 file did not have a LV inside since
                                // the DA83 file was not saved with the GAEBBackup information

                                // the file could not be connected with a Leistungsverzeichnis, so we have to treat it as a additional file
                                CurrentMainFile = null;
                                // A backup without Award or BoQ cannot be shown. The file becomes
                                // additional only, the backup is dropped, and a warning rather
                                // than a fatal error is recorded. Because CurrentMainFile is now
                                // null, the display block below is skipped.
                                CurrentMainFileInfo = null;
                                CurrentAdditionalFile = filePath;
                                LastLoadedAdditionalFile = filePath;
                                CurrentAdditionalFileInfo = new FileInfo(filePath);

                                SaveAsNeeded = true;

                                _myGAEB.GAEBBackup = null;


                                string errorText = "Fehler beim Lesen zusätzlicher Informationen der Datei \"" + filePath + "\"[nl]Die ausgewählte Datei wurde mit einer älteren Version erstellt und kann ohne dazugehöriges Leistungsverszeichnis nicht angezeigt werden.";
                                theStats.AddWarning(errorText);

                                var message = new tMessage("W2029", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                                    nameof(OpenDA83File) + "()", "Warning", "Versionsproblem", errorText);

                                theStats.MessagesAward.AddWarning(message);
                            }
                        }
                        else
                        {
                            // 2014/03/17 is no backup, check if we have an x84 only file that could not be edited
                            if (_myGAEB.IsDA84() == true)
                            {
                                // the file could not be connected with a Leistungsverzeichnis, so we have to treat it as a additional file
                                CurrentMainFile = null;
                                // Without a backup, a file that IsDA84 reports is likewise moved
                                // to the additional-file properties and skips the display block.
                                // Any other XML file stays the main file.
                                CurrentMainFileInfo = null;
                                CurrentAdditionalFile = filePath;
                                LastLoadedAdditionalFile = filePath;
                                CurrentAdditionalFileInfo = new FileInfo(filePath);

                                SaveAsNeeded = true;
                            }
                        }


                        // Only files still set as the main file reach the display. On the
                        // additional-only paths, _myGAEB keeps the loaded data, but no data
                        // context update or state change happens.
                        if (CurrentMainFile != null)
                        {
                            // display data in DataClass (e.g. logical structure)
                            DataContext.Edited = false;
                            WinGAEBGlobals.FileLog.LogInfo("File open success!", filePath);

                            // we have a data structure, so check it is DA83 or DA81 to allow editing
                            // default status after reading a file is ReadOnly
                            if (_myGAEB.IsDA83() == true)
                            {
                                // IsDA83 decides between price editing and read only, as in the
                                // GAEB 90 branch. After a backup merge, _myGAEB holds the backup
                                // model, so the backup's type is the one checked.
                                WinGAEBGlobals.CurrentState = State.EditingPrices;
                            }
                            else
                            {
                                WinGAEBGlobals.CurrentState = State.ReadOnlyFileOpen;
                                // * remark: only Mengen reading possible
                            }
                            // The additional type is x84 exactly when the backup merge set
                            // CurrentAdditionalFile. No OZ mask is passed for XML files.
                            UpdateDataContext(theStats, filePath, InfoClass.FileLoadedType.x83, (CurrentAdditionalFile != null ? InfoClass.FileLoadedType.x84 : InfoClass.FileLoadedType.none), InfoClass.GAEBType.GAEBXML, null); // <<<<<------------

                            // values                         
                            int zhlOfPositions = CountItems(filePath, theStats);

                            // The items are counted a second time, now with theStats, and this
                            // count is stored as the award PositionsInFile next to the award
                            // PositionsTotal.
                            theStats.Statistics.SetCounterAward(CounterTypeEnum.PositionsInFile, zhlOfPositions);
                            int? zhlOfPositionsProcessed = theStats.Statistics.GetCounterAward(CounterTypeEnum.PositionsTotal);

                            // The mismatch check runs only when the count is positive, so zero
                            // counted items raise no item-count error. A null PositionsTotal still
                            // compares unequal and is reported.
                            if (zhlOfPositions > 0)
                            {
                                if (zhlOfPositionsProcessed != zhlOfPositions)
                                {
                                    string theText = $"Die Anzahl eingelesener Positionen ({zhlOfPositionsProcessed}) stimmt nicht mit der vorgelesenen Anzahl ({zhlOfPositions}) überein.[nl]Bitte überprüfen Sie das Ergebnis des Importes.";

                                    theStats.AddError(theText);
                                    var message = new tMessage("E1203", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                                        nameof(OpenDA83File) + "()", "Error", "Item Count", theText);

                                    theStats.MessagesAward.AddError(message);
                                }
                            }
                            WinGAEBGlobals.FileLog.LogInfo("UpdateDataContext success!", filePath);
                        }
                    }
                    else
                    {
                        // otherwise the user will think, everything is fine ... but nothing was loaded ..
                        string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]Keine GAEB Daten gelesen.";
                        // A load with no exception but a null model is reported as fatal, so the
                        // caller sees the failure instead of an empty result.
                        theStats.AddFatalError("Ladefehler");
                        theStats.AddFatalError(errorText);
                        var message = new tMessage("E1053", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler), 
                            nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                        theStats.MessagesAward.AddError(message);
                    }
                }
            }
            catch (UnauthorizedAccessException ex0815)
            {
                // Access-denied errors get their own message code; apart from that, both catch
                // blocks build the same texts. Handler state changed before the exception keeps
                // whatever values it had reached.
                string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]" + GaebXmlData.StringHelper.Message(ex0815, 3);
                theStats.AddFatalError("Ladefehler");
                theStats.AddFatalError(errorText);
                var message = new tMessage("E1054", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                    nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                theStats.MessagesAward.AddError(message);
            }
            catch (Exception ex0815)
            {
                string errorText = "Fehler beim Öffnen der Datei \"" + filePath + "\"[nl]" + GaebXmlData.StringHelper.Message(ex0815, 3);
                theStats.AddFatalError("Ladefehler");
                theStats.AddFatalError(errorText);
                var message = new tMessage("E1055", nameof(GAEB_XML_Handler), nameof(GAEB_XML_Handler),
                    nameof(OpenDA83File) + "()", "Error", "Ladefehler", errorText);

                theStats.MessagesAward.AddError(message);
            }
            // Every path, including both catch blocks, ends here. Callers judge success from the
            // fatal errors and messages collected in these statistics.
            return theStats;
        }
        #endregion // Functions

    }
}
