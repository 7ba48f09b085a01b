/*
 * Loads a secondary GAEB document into the main document already open in _myGAEB and merges its
 * data into it. The source is either an x31 measurement held in a string or an x86 file on disk.
 * Both loaders follow the same path: refuse if no main document is open, deserialize, build the
 * OZ, and compare the structure with the main document, adding one warning for each kind of
 * mismatch. They then merge, report how many positions were read and how many were taken over,
 * switch the global state to quantity editing and refresh the data context. Failures inside the
 * loading step are caught and written as fatal errors and message entries into the returned
 * LoadStatistics. The two private helpers at the end hand item marking and untouched-item warnings
 * to an x86 document.
 */
using System;
using System.Windows;
using GaebXmlData;
using GaebXmlX31Data;
using System.IO;
using System.ComponentModel;
using WinGAEB.LoadStatistics;
using System.Linq;

namespace WinGAEB
{
    public partial class GAEB_XML_Handler : INotifyPropertyChanged
    {
#region Deprecated x31
        /// <summary>
        /// Ab WinGAEB 4.0 werden umfangreiche Funktionselemente nicht mehr unterstützt. Dies ist die entsprechende
        /// Sicherung aus der Vergangenheit.
        /// Der letzte Support-zug 3.9.9.0 unterstützt die Funktionselemente.
        /// </summary>
        #region Main file functions
        /// <summary>
        /// Open an x31 string containing GAEB XML data
        /// </summary>
        /// <param name="fileContent">File Content</param>
        /// <returns>LoadStatistics object</returns>
        public LoadStatistics.LoadStatistics OpenX31String(string fileContent)
        {
            // A fresh statistics object is returned on every path, so callers tell success from
            // failure by its fatal errors and error messages.
            LoadStatistics.LoadStatistics localLoadStatistics = new LoadStatistics.LoadStatistics();
            // Precondition: the x31 data is merged into the open main document, so without one
            // there is nothing to merge into and the method returns at once with E1166.
            if (_myGAEB == null)
            {
                string mess = "Fehler beim dazu Laden des Aufmaßes: Kein Leistungsverzeichnis offen";
                localLoadStatistics.AddFatalError("Ladefehler");
                localLoadStatistics.AddFatalError(mess);
                tMessage eStat = new tMessage("E1166", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31String()", "Error", "Ladefehler", mess);
                localLoadStatistics.MessagesQuote.AddError(eStat);
                return localLoadStatistics;
            }
            System.Exception theException;
            try
            {
                // The field is cleared first because Deserialize writes straight into it through
                // the out parameter. If it threw before assigning, an x31 left over from an
                // earlier call would otherwise survive.
                _myGAEBx31 = null;
                // Parse problems come back through theException instead of being thrown. The
                // statistics object is passed in so that messages from deserializing end up in the
                // returned result.
                tgGAEBQD.Deserialize(fileContent, out _myGAEBx31, out theException, localLoadStatistics);
                // A deserialize exception aborts with E1167 before any handler state, global state
                // or data context is changed.
                if (theException != null)
                {
                    string mess = "Fehler beim dazu Laden des Aufmaßes.[nl]" + StringHelper.Message(theException, 3);
                    localLoadStatistics.AddFatalError("Ladefehler");
                    localLoadStatistics.AddFatalError(mess);
                    tMessage eStat = new tMessage("E1167", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Error", "Ladefehler", mess);
                    localLoadStatistics.MessagesQuote.AddError(eStat);
                    return localLoadStatistics;
                }
                if (_myGAEBx31 != null)
                {
                    // The marker "string" stands in for a path because the data came from memory.
                    // For the same reason the last-loaded path and the FileInfo are cleared
                    // instead of set.
                    CurrentAdditionalFile = "string";
                    LastLoadedAdditionalFile = null;
                    CurrentAdditionalFileInfo = null;
                    DataContext.Edited = false;

                    // BuildOZ returns a pair here, and only its Left part is used below, as the
                    // number of positions read. For example, Left = 0 gives W2155, Left = 1 gives
                    // W2156, and Left = 7 gives the info "Daten zu 7 Positionen eingelesen".
                    DoubleInt intLength = _myGAEBx31.BuildOZ();
                    // Every result of the comparison other than the matching ones only adds a
                    // warning. None of them aborts, so the merge below runs even when the
                    // structures differ. Both index cases use the code W2154 and differ only in
                    // their text.
                    tgGAEB.SameStructureReturn returnValue = _myGAEB.SameStructure(_myGAEBx31);
                    if (returnValue == tgGAEB.SameStructureReturn.different)
                    {
                        string mess = "Die Strukturinformationen von Auftrag (x86) und Aufmaß (x31) stimmen nicht überein.[nl]Bitte überprüfen Sie aufmerksam das Ergebnis des Importes.";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2151", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (returnValue == tgGAEB.SameStructureReturn.unknown)
                    {
                        string mess = "Die Strukturinformationen von Auftrag (x86) und Aufmaß (x31) sind nicht vergleichbar.[nl]Bitte überprüfen Sie aufmerksam das Ergebnis des Importes.";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2152", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (returnValue == tgGAEB.SameStructureReturn.sameExeptLot)
                    {
                        string mess = "Die Aufmaßdatei enthält kein Loskennzeichen.[nl]Es wurde dennoch versucht, die Daten zuzuordnen.";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2153", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (returnValue == tgGAEB.SameStructureReturn.sameExeptIndexLhs)
                    {
                        string mess = "Die Aufmaßdatei enthält im Gegensatz zum Leistungsverzeichnis Indizes.[nl]Es wurde dennoch versucht, die Daten zuzuordnen.";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2154", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (returnValue == tgGAEB.SameStructureReturn.sameExeptIndexRhs)
                    {
                        string mess = "Die Aufmaßdatei enthält im Gegensatz zum Leistungsverzeichnis keine Indizes.[nl]Es wurde dennoch versucht, die Daten zuzuordnen.";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2154", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }

                    // The merge fills its own LoadStatistics, wrapped in an InfoClass together
                    // with the main file type. AddAllStats then copies those results into
                    // localLoadStatistics so that they reach the caller.
                    LoadStatistics.LoadStatistics loadStatistics = new LoadStatistics.LoadStatistics();
                    InfoClass infoClass =
                        new InfoClass(loadStatistics,
                            null,
                            _myGAEB.MainFileType,
                            InfoClass.FileLoadedType.x84,
                            InfoClass.GAEBType.none);
                    // The merge writes the deserialized x31 data into the open main document
                    // _myGAEB. The x31 object itself stays referenced in _myGAEBx31.
                    _myGAEB.Merge(_myGAEBx31, infoClass);
                    localLoadStatistics.AddAllStats(infoClass.LoadStats);
                    // Two separate counts are checked. intLength.Left is what the x31 file
                    // contained, and Positions_loaded is read only after the merge statistics were
                    // added. For example, 12 read but 0 taken over gives the info about 12
                    // positions plus warning W2157.
                    if (intLength.Left == 0)
                    {
                        string mess = "Es wurden keine Positionsdaten gefunden!";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2155", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "Keine Positionen", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (intLength.Left == 1)
                    {
                        string mess = "Es wurden nur eine einzige Position gefunden!";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2156", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "Wenig Positionen", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else
                    {
                        localLoadStatistics.AddInfo("Eingelesene Daten", string.Format("Es wurden Daten zu {0} Positionen eingelesen.", intLength.Left));
                    }
                    // Zero and one position taken over each get a warning. Any larger count is
                    // reported only as an info entry.
                    if (localLoadStatistics.Positions_loaded == 0)
                    {
                        string mess = "Es wurden keine Positionsdaten übernommen!";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2157", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "Keine Positionen", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (localLoadStatistics.Positions_loaded == 1)
                    {
                        string mess = "Es wurden nur Daten einer einzigen Position übernommen!";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2158", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "Wenig Positionen", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else
                    {
                        localLoadStatistics.AddInfo("Zugeordnete Daten",
                            string.Format("Es wurden Daten in {0} Positionen übernommen.", localLoadStatistics.Positions_loaded));
                    }
                    // The state switch and the data context refresh happen only on this successful
                    // branch. Every error path returns before reaching them.
                    WinGAEBGlobals.CurrentState = State.EditingQuantities;
                    UpdateDataContext(localLoadStatistics, "string", _myGAEB.MainFileType, InfoClass.FileLoadedType.xam, _myGAEB.GaebFormatType, null);
                }
                else
                {
                    // Deserialize reported no exception but also produced no object. This is
                    // treated as a fatal load error (E1168) with nothing merged.
                    string mess = "Fehler beim dazu Laden des Aufmaßes.[nl]Keine GAEB Daten gelesen.";
                    localLoadStatistics.AddFatalError("Ladefehler");
                    localLoadStatistics.AddFatalError(mess);
                    tMessage eStat = new tMessage("E1168", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Error", "Ladefehler", mess);
                    localLoadStatistics.MessagesQuote.AddError(eStat);
                    return localLoadStatistics;
                }
            }
            catch (Exception e)
            {
                // Catches anything thrown while building the OZ, comparing or merging and reports
                // it as E1169. Because this can happen after the merge has started, the main
                // document may already be partly changed.
                string mess = "Fehler beim dazu Laden des Aufmaßes.[nl]" + StringHelper.Message(e, 3);
                localLoadStatistics.AddFatalError("Ladefehler");
                localLoadStatistics.AddFatalError(mess);
                tMessage eStat = new tMessage("E1169", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Error", "Ladefehler", mess);
                localLoadStatistics.MessagesQuote.AddError(eStat);
                return localLoadStatistics;
            }
            // Reached only after a successful merge. The statistics may still contain the
            // structure and count warnings.
            return localLoadStatistics;
        }
        #endregion
        #endregion

        #region Main file functions
        /// <summary>
        /// Merge a X86 awarded file from the client for a non-prearranged file (new building)
        /// </summary>
        /// <param name="filePath">The path of the X86 file</param>
        /// <returns>LoadStatistics object</returns>
        public LoadStatistics.LoadStatistics OpenAdditionalX86File(string filePath)
        {
            // Same contract as the x31 loader: one statistics object carries every outcome back to
            // the caller.
            LoadStatistics.LoadStatistics localLoadStatistics = new LoadStatistics.LoadStatistics();
            // Quantities are merged into the open main document, so a missing main document stops
            // the import at once with E1038.
            if (_myGAEB == null)
            {
                string mess = "Fehler beim dazu Laden der Abrechnung: Kein Leistungsverzeichnis offen";
                localLoadStatistics.AddFatalError("Ladefehler");
                localLoadStatistics.AddFatalError(mess);
                tMessage eStat = new tMessage("E1038", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Error", "Ladefehler", mess);
                localLoadStatistics.MessagesQuote.AddError(eStat);
                return localLoadStatistics;
            }
            System.Exception theException;
            try
            {
                // The attempt is logged with the path before loading, so a failure that follows
                // can be matched to the file in the log.
                WinGAEBGlobals.FileLog.LogInfo("OpenAdditionalX86File", filePath);
                GaebXmlData.tgGAEB newContractor;
                // The x86 file is loaded into a local document, not into a handler field. Only its
                // quantities are taken over later through MergeQuantities.
                GaebXmlData.tgGAEB.LoadFromFile(filePath, out newContractor, out theException, localLoadStatistics);
                // A load exception stops here with E1039. The message includes the file path, and
                // no state has been changed yet.
                if (theException != null)
                {
                    string mess = "Fehler beim dazu Laden der Abrechnung \"" + filePath + "\"[nl]" + StringHelper.Message(theException, 3);
                    localLoadStatistics.AddFatalError("Ladefehler");
                    localLoadStatistics.AddFatalError(mess);
                    tMessage eStat = new tMessage("E1039", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Error", "Ladefehler", mess);
                    localLoadStatistics.MessagesQuote.AddError(eStat);
                    return localLoadStatistics;
                }
                if (newContractor != null)
                {
                    // Unlike the string loader, this branch records the real path in both the
                    // current and the last-loaded file properties, together with a FileInfo for
                    // it.
                    CurrentAdditionalFile = filePath;
                    LastLoadedAdditionalFile = filePath;
                    CurrentAdditionalFileInfo = new FileInfo(filePath);
                    DataContext.Edited = false;
                    WinGAEBGlobals.FileLog.LogInfo("Open x86 file success!", filePath);
                    
                    // In this variant BuildOZ returns a plain count and writes its own messages
                    // into localLoadStatistics.
                    int intLength = newContractor.BuildOZ(localLoadStatistics);
                    tgGAEB.SameStructureReturn returnValue = _myGAEB.SameStructure(newContractor);
                    // Both structure strings default to FILETYPE_UNKNOWN. That default is what
                    // appears in the warnings when the comparison is unknown or the main document
                    // lacks BoQ information.
                    string ownFormatOzStructure = FILETYPE_UNKNOWN;
                    string otherFormatOzStructure = FILETYPE_UNKNOWN;
                    // Every link from Award to BoQBkdn is checked for null before the structure
                    // strings are read. Both strings come from the main document's BoQInfo (own
                    // versus compared style), not from the loaded file.
                    if (!((returnValue == tgGAEB.SameStructureReturn.unknown)
                          || (_myGAEB.Award == null)
                          || (_myGAEB.Award.BoQ == null)
                          || (_myGAEB.Award.BoQ.BoQInfo == null)
                          || (_myGAEB.Award.BoQ.BoQInfo.BoQBkdn == null)))
                    {
                        ownFormatOzStructure = _myGAEB.Award.BoQ.BoQInfo.OwnGaeb90StyleOz;
                        otherFormatOzStructure = _myGAEB.Award.BoQ.BoQInfo.CmpGaeb90StyleOz;
                    }
                    // As in the x31 path, each mismatch kind adds one warning and the merge still
                    // runs. Three of the messages show both OZ structures to help compare them by
                    // hand.
                    if (returnValue == tgGAEB.SameStructureReturn.different)
                    {
                        string mess =
                            "Die OZ-Struktur des Angebots passt nicht zum Leistungsverzeichnis.[nl]" +
                            "OZ Struktur Anfrage (DA83): " + ownFormatOzStructure + "[nl]" +
                            "OZ Struktur Angebot (DA84): " + otherFormatOzStructure + "[nl]" +
                            "Es wurde dennoch versucht, Angebotsdaten zuzuordnen.";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2159", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (returnValue == tgGAEB.SameStructureReturn.unknown)
                    {
                        string mess = "Die Strukturinformationen von Auftrag (x86) und Abrechnung (x86) sind nicht vergleichbar.[nl]Bitte überprüfen Sie aufmerksam das Ergebnis des Importes.";
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2022", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (returnValue == tgGAEB.SameStructureReturn.sameExeptLot)
                    {
                        string mess =
                            "Die Abrechnungsdatei enthält kein Loskennzeichen.[nl]" +
                            "Es wurde dennoch versucht, die Preise zuzuordnen.[nl]" +
                            "Die Strukturen lauten: " + ownFormatOzStructure + " und " + otherFormatOzStructure;
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2023", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (returnValue == tgGAEB.SameStructureReturn.sameExeptIndexLhs)
                    {
                        string mess =
                            "Die Abrechnungsdatei enthält im Gegensatz zum Leistungsverzeichnis Indizes.[nl]" +
                            "Es wurde dennoch versucht, die Daten zuzuordnen.[nl]" +
                            "Die Strukturen lauten: " + ownFormatOzStructure + " und " + otherFormatOzStructure;
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2024", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }
                    else if (returnValue == tgGAEB.SameStructureReturn.sameExeptIndexRhs)
                    {
                        // This case reuses code W2024 from the Lhs case, so the two can only be
                        // told apart by their message text.
                        string mess =
                            "Die Abrechnungsdatei enthält im Gegensatz zum Leistungsverzeichnis keine Indizes.[nl]" +
                            "Es wurde dennoch versucht, die Daten zuzuordnen.[nl]" +
                            "Die Strukturen lauten: " + ownFormatOzStructure + " und " + otherFormatOzStructure;
                        localLoadStatistics.AddWarning(mess);
                        tMessage wMess = new tMessage("W2024", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Warning", "OZ Masken Problem", mess);
                        localLoadStatistics.MessagesQuote.AddWarning(wMess);
                    }

                  // MergeQuantities takes the quantities from the loaded document into _myGAEB and
                  // returns statistics. These are added to the local ones before the position
                  // counts below are checked.
                  localLoadStatistics.AddAllStats(_myGAEB.MergeQuantities(newContractor));
                  // The number of positions read comes straight from BuildOZ. For example, 0 gives
                  // W2025, 1 gives W2026, and 5 gives an info entry about 5 positions read.
                  if (intLength == 0)
                  {
                    string mess = "Es wurden keine Positionsdaten gefunden!";
                    localLoadStatistics.AddWarning(mess);
                    tMessage wMess = new tMessage("W2025", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Warning", "Keine Positionen", mess);
                    localLoadStatistics.MessagesQuote.AddWarning(wMess);
                  }
                  else if (intLength == 1)
                  {
                    string mess = "Es wurden nur eine einzige Position gefunden!";
                    localLoadStatistics.AddWarning(mess);
                    tMessage wMess = new tMessage("W2026", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Warning", "Wenig Positionen", mess);
                    localLoadStatistics.MessagesQuote.AddWarning(wMess);
                  }
                  else
                  {
                    localLoadStatistics.AddInfo("Eingelesene Daten",
                        string.Format("Es wurden Daten zu {0} Positionen eingelesen.", intLength));
                  }

                  // Positions_loaded is checked after the merge statistics were added. A file with
                  // many positions read can therefore still report that none were taken over
                  // (W2027).
                  if (localLoadStatistics.Positions_loaded == 0)
                  {
                    string mess = "Es wurden keine Positionsdaten übernommen!";
                    localLoadStatistics.AddWarning(mess);
                    tMessage wMess = new tMessage("W2027", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Warning", "Keine Positionen", mess);
                    localLoadStatistics.MessagesQuote.AddWarning(wMess);
                  }
                  else if (localLoadStatistics.Positions_loaded == 1)
                  {
                    string mess = "Es wurden nur Daten einer einzigen Position übernommen!";
                    localLoadStatistics.AddWarning(mess);
                    tMessage wMess = new tMessage("W2028", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Warning", "Wenig Positionen", mess);
                    localLoadStatistics.MessagesQuote.AddWarning(wMess);
                  }
                  else
                  {
                    localLoadStatistics.AddInfo("Zugeordnete Daten",
                        string.Format("Es wurden Daten in {0} Positionen übernommen.", localLoadStatistics.Positions_loaded));
                  }

                  // The global state moves to quantity editing only after a successful merge, and
                  // the data context is then rebuilt from the given path.
                  WinGAEBGlobals.CurrentState = State.EditingQuantities;
                  UpdateDataContext(localLoadStatistics, filePath, _myGAEB.MainFileType, InfoClass.FileLoadedType.xam, _myGAEB.GaebFormatType, null);
                }
                else
                {
                    // Loading gave neither an exception nor a document. This is reported as E1041,
                    // with the path in the text.
                    string mess = "Fehler beim dazu Laden des Aufmaßes \"" + filePath + "\"[nl]Keine GAEB Daten gelesen.";
                    localLoadStatistics.AddFatalError("Ladefehler");
                    localLoadStatistics.AddFatalError(mess);
                    tMessage eStat = new tMessage("E1041", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Error", "Ladefehler", mess);
                    localLoadStatistics.MessagesQuote.AddError(eStat);
                    return localLoadStatistics;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                string mess = "Fehler beim dazu Laden des Aufmaßes \"" + filePath + "\"[nl]" + StringHelper.Message(ex, 3);
                localLoadStatistics.AddFatalError("Ladefehler");
                localLoadStatistics.AddFatalError(mess);
                tMessage eStat = new tMessage("E1042", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Error", "Ladefehler", mess);
                localLoadStatistics.MessagesQuote.AddError(eStat);
            }
            catch (Exception e)
            {
                // Anything else thrown during loading or merging is reported as E1043. A merge
                // that was interrupted may have left the main document partly updated.
                string mess = "Fehler beim dazu Laden des Aufmaßes \"" + filePath + "\"[nl]" + StringHelper.Message(e, 3);
                localLoadStatistics.AddFatalError("Ladefehler");
                localLoadStatistics.AddFatalError(mess);
                tMessage eStat = new tMessage("E1043", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenAdditionalX86File()", "Error", "Ladefehler", mess);
                localLoadStatistics.MessagesQuote.AddError(eStat);
            }
            // Single exit for the success path and both catch branches. Callers must check the
            // statistics instead of expecting an exception.
            return localLoadStatistics;
        }
        #endregion
        #region Additional validations

        /// <summary>
        /// Establish the integrity of an imported file with awarded quantities
        /// </summary>
        /// <param name="awardToProcess">The awarded document to process</param>
        private void PreprocessX86File(GaebXmlData.tgGAEB awardToProcess)
        {
            // Delegates fully to the given document's MarkItemsAsUntouched. Nothing in the handler
            // itself is changed.
            awardToProcess.MarkItemsAsUntouched();
        }

        #endregion
        #region Postprocessing of the imported X86 file in relation

        /// <summary>
        /// Final postprocessing of X86 imported file. Look for the correctness of the record
        /// </summary>
        /// <param name="awardToProcess">The awarded offering to process</param>
        /// <param name="loadStatistics">The final loafd statistics object being build while imoporting</param>
        private void PostprocessX86File(tgGAEB awardToProcess, LoadStatistics.LoadStatistics loadStatistics)
        {
            // Delegates to the given document, which writes its untouched-item warnings into the
            // statistics object passed in.
            awardToProcess.UntouchedItemsWarning(loadStatistics);
        }
        #endregion
    }
}
