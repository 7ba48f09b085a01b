/*
 * Writes the loaded GAEB document to disk in several formats: X84 offers, D84 for GAEB 90
 * documents, X31 quantities, X86 orders, X83 requests, reduced XML and tab-separated text. Save
 * picks the writer from the current state, and SaveFormatMatches checks the same choice against an
 * existing file. SaveX84ToFile (when asked to), SaveD84ToFile, SaveReducedX84ToFile and
 * SaveX31ToFile end in AdditionalFileSaved, which makes the written path the target of the next
 * Save and clears the edited state. The reduced writers build text through ReducedXml or
 * ReducedX84Xml, reject empty text in CheckedXml and write it with WriteXmlFile, recording
 * problems as fatal messages in the statistics they are given.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using GaebXmlData;
using WinGAEB.Import;
using WinGAEB.Tools;

namespace WinGAEB
{
    /// <summary>
    /// Speichern und Exportieren des geladenen Dokumentes (X84, D84, X31, X83, X86, GAEB 90, reduziertes XML, Excel).
    /// </summary>
    public partial class GAEB_XML_Handler
    {
        /// <summary>
        /// Namespace for reduced XML, which always uses it, and for reduced X84 files whose
        /// GAEBInfo is not version 3.2.
        /// </summary>
        private const string GAEB_DA_XML_NAMESPACE = "http://www.gaeb.de/GAEB_DA_XML/200407";
        /// <summary>
        /// Used only by ReducedX84Xml, when the X84 carries GAEBInfo version 3.2.
        /// </summary>
        private const string GAEB_DA84_32_NAMESPACE = "http://www.gaeb.de/GAEB_DA_XML/DA84/3.2";

        /// <summary>
        /// Speichert das Angebot bzw. die Abrechnung in die dazugeladene Datei.
        /// </summary>
        /// <param name="saveDA84FileAsCompound">X84 mit dem LV speichern</param>
        /// <param name="message">Hinweis für den Anwender oder null</param>
        public bool Save(bool saveDA84FileAsCompound, out string message)
        {
            // On success message stays null, unless the X31 writer hands back a warning.
            message = null;
            // Without a loaded document and a current additional file with its FileInfo there is
            // no target, so the caller is told to use "Save as" and nothing is written.
            if (_myGAEB == null || string.IsNullOrEmpty(CurrentAdditionalFile) || CurrentAdditionalFileInfo == null)
            {
                message = "Es ist keine Datei zum Speichern festgelegt. Bitte verwenden Sie \"Speichern unter\".";
                return false;
            }
            // This check runs before the format check, so an order opened for editing is written
            // as X31 even when the document is GAEB 90.
            if (WinGAEBGlobals.LoadingEditableDA86)
            {
                return SaveX31ToFile(CurrentAdditionalFile, ref message);
            }
            if (_myGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90)
            {
                return SaveD84ToFile(CurrentAdditionalFile);
            }
            // asCurrentFile is true, so the path stays the Save target and SaveDA84FileAsCompound
            // takes the caller's flag.
            return SaveX84ToFile(CurrentAdditionalFile, saveDA84FileAsCompound, true);
        }

        /// <summary>
        /// Hat die Datei das Format, das Save schreibt (X31 zum bearbeiteten Auftrag, D84 zu einem GAEB 90 LV, sonst X84)?
        /// In eine Datei anderen Formates speichert nur "Speichern unter".
        /// </summary>
        public bool SaveFormatMatches(string filePath)
        {
            Exception exception;
            // The exception from FileType is not used; only the returned type string is compared.
            string fileType = FileType(filePath, out exception);
            if (WinGAEBGlobals.LoadingEditableDA86)
            {
                return fileType == FILETYPE_GAEBXML_X31;
            }
            // A GAEB 90 document expects FILETYPE_GAEB90 and any other document expects
            // FILETYPE_GAEBXML; an X31 file fails this test unless an editable order is loaded.
            return fileType == (_myGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90 ? FILETYPE_GAEB90 : FILETYPE_GAEBXML);
        }

        /// <summary>
        /// Speichert das Angebot als X84.
        /// </summary>
        /// <param name="containsLV">das LV wird im X84 mitgespeichert</param>
        /// <param name="asCurrentFile">die Datei wird danach die dazugeladene Datei (Ziel von "Speichern")</param>
        public bool SaveX84ToFile(string fileName, bool containsLV, bool asCurrentFile)
        {
            if (_myGAEB == null)
            {
                return false;
            }
            try
            {
                // The statistics object is new and is not read afterwards, so messages from
                // building the X84 are dropped here; ReducedX84Xml calls GetX84 with true instead
                // of false.
                tgGAEB x84 = _myGAEB.GetX84(false, new LoadStatistics.LoadStatistics());
                // The X84 is cleaned on its own before the LV backup is attached.
                x84.CleanX84BeforeSave();
                if (containsLV)
                {
                    // The backup carries the LV parts of the open document; every member except
                    // PrjInfo is assigned as it is rather than rebuilt.
                    x84.GAEBBackup = new tgGAEB
                    {
                        GAEBInfo = _myGAEB.GAEBInfo,
                        // copy: the backup drops the currency of its PrjInfo
                        PrjInfo = _myGAEB.PrjInfo != null ? new tgPrjInfo(_myGAEB.PrjInfo) : null,
                        Award = _myGAEB.Award,
                        AddText = _myGAEB.AddText,
                        Signature = _myGAEB.Signature,
                        space = _myGAEB.space
                    };
                }

                Exception exception;
                if (!x84.SaveToFile(fileName, true, out exception))
                {
                    // The failure goes only to the log; the caller gets false and no message.
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveX84ToFile", exception);
                    return false;
                }
                if (asCurrentFile)
                {
                    // Only with asCurrentFile does the file become the Save target; otherwise the
                    // earlier target and edited state stay as they were.
                    AdditionalFileSaved(fileName);
                    // Remembers whether the current file holds the LV, so the next Save can pass
                    // the same choice.
                    SaveDA84FileAsCompound = containsLV;
                }
                return true;
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveX84ToFile", ex);
                return false;
            }
        }

        /// <summary>
        /// Speichert das Angebot eines GAEB 90 LV als D84.
        /// </summary>
        public bool SaveD84ToFile(string fileName)
        {
            if (_myGAEB == null)
            {
                return false;
            }
            try
            {
                LoadStatistics.LoadStatistics loadStatistics;
                // The out statistics are filled by the export and decide whether the file is
                // written at all.
                GAEB90ExportRootNode d84 = _myGAEB.GetD84Export(_vatRateCenter, TopLevelAreLots, out loadStatistics);
                Exception exception = null;
                // The checks short-circuit: a null export or fatal errors skip writing, so
                // exception stays null and the log line below falls back to the fatal error texts.
                if (d84 == null || loadStatistics.HasFatalErrors() || !d84.SaveToD84File(fileName, out exception))
                {
                    // For example, a failed write logs the exception message, while an export with
                    // two fatal errors logs both texts joined by a space.
                    WinGAEBGlobals.FileLog.Log(LogLevel.Error, "SaveD84ToFile", exception != null ? exception.Message : string.Join(" ", loadStatistics.FatalErrors));
                    return false;
                }
                AdditionalFileSaved(fileName);
                // A D84 file never holds the LV, so the compound flag is cleared.
                SaveDA84FileAsCompound = false;
                return true;
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveD84ToFile", ex);
                return false;
            }
        }

        /// <summary>
        /// Speichert das reduzierte Angebot (X84); schreibt denselben Text wie C_GaebXml83And84ToReducedX84.
        /// </summary>
        public bool SaveReducedX84ToFile(string fileName, LoadStatistics.LoadStatistics loadStatistics)
        {
            // A null argument is replaced so the helpers always have somewhere to record errors,
            // although the caller then cannot see them.
            LoadStatistics.LoadStatistics statistics = loadStatistics ?? new LoadStatistics.LoadStatistics();
            string xml = ReducedX84Xml(statistics);
            // A null text means a fatal message is already recorded; a failed write is recorded by
            // WriteXmlFile.
            if (xml == null || !WriteXmlFile(fileName, xml, statistics))
            {
                return false;
            }
            AdditionalFileSaved(fileName);
            // The reduced X84 is written without the LV, so the compound flag is cleared.
            SaveDA84FileAsCompound = false;
            return true;
        }

        /// <summary>
        /// Speichert das LV als reduziertes GAEB XML; schreibt denselben Text wie C_GaebXmlToReducedXml (bzw. mit conserveIDs
        /// wie C_GaebXml86And86ToReducedX86).
        /// </summary>
        /// <param name="conserveIDs">die IDs des LV werden beibehalten; ein LV, das noch kein Auftrag ist, wird als Auftrag reduziert</param>
        public bool SaveReducedXMLToFile(string fileName, LoadStatistics.LoadStatistics loadStatistics, bool conserveIDs)
        {
            LoadStatistics.LoadStatistics statistics = loadStatistics ?? new LoadStatistics.LoadStatistics();
            string xml = ReducedXml(statistics, conserveIDs);
            // This writer does not call AdditionalFileSaved, so the Save target and edited state
            // stay unchanged.
            return xml != null && WriteXmlFile(fileName, xml, statistics);
        }

        /// <summary>
        /// Speichert die erfassten Mengen als X31.
        /// </summary>
        /// <param name="message">Hinweis für den Anwender (Warnung beim Erzeugen oder Fehler)</param>
        public bool SaveX31ToFile(string fileName, ref string message)
        {
            if (_myGAEB == null)
            {
                message = "Kein Auftrag geöffnet.";
                return false;
            }
            try
            {
                string warning = null;
                // GetX31 may set warning; it is passed on to the caller even when saving then
                // succeeds.
                GaebXmlX31Data.tgGAEBQD x31 = _myGAEB.GetX31(false, ref warning);
                if (!string.IsNullOrEmpty(warning))
                {
                    // The warning survives a successful save, so a true result can still come with
                    // a message to show; a failed save below replaces it with the error text.
                    message = warning;
                }

                Exception exception;
                if (!x31.SaveToFile(fileName, out exception))
                {
                    message = "Fehler beim Speichern der Datei \"" + fileName + "\"\r\n" + StringHelper.Message(exception, 3);
                    return false;
                }
                // Unlike the X84 and D84 writers, this leaves SaveDA84FileAsCompound as it is.
                AdditionalFileSaved(fileName);
                return true;
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveX31ToFile", ex);
                message = "Fehler beim Speichern der Datei \"" + fileName + "\"\r\n" + StringHelper.Message(ex, 3);
                return false;
            }
        }

        /// <summary>
        /// Speichert einen Auftrag (X86).
        /// </summary>
        /// <param name="myXMLMode">true: Auftrag aus Anfrage und Angebot; false: Abrechnungs-LV des bearbeiteten Auftrags</param>
        public bool SaveX86ToFile(string fileName, LoadStatistics.LoadStatistics loadStatistics, bool myXMLMode)
        {
            // The fallback is made before the null check, so all failures below have statistics to
            // record into.
            LoadStatistics.LoadStatistics statistics = loadStatistics ?? new LoadStatistics.LoadStatistics();
            // Both modes need an award; without one the method returns false and records nothing.
            if (_myGAEB == null || _myGAEB.Award == null)
            {
                return false;
            }
            try
            {
                tgGAEB x86;
                if (myXMLMode)
                {
                    x86 = _myGAEB.GetX86(statistics);
                }
                else
                {
                    x86 = _myGAEB.GetX86Bill(statistics);
                    // The marker is added only to the bill built from the edited order, not to an
                    // order built from request and offer.
                    x86.AddX86BillMarker();
                }

                Exception exception;
                if (!x86.SaveToFile(fileName, false, out exception))
                {
                    AddSaveError(statistics, fileName, exception);
                    return false;
                }
                // Writing an X86 does not change the Save target.
                return true;
            }
            catch (Exception ex)
            {
                AddSaveError(statistics, fileName, ex);
                return false;
            }
        }

        /// <summary>
        /// Speichert das LV als Angebotsaufforderung (X83).
        /// </summary>
        /// <param name="myXMLMode">true: als eigenes Dokument dieses Programms (eigene GAEBInfo)</param>
        public bool SaveX83ToFile(string fileName, bool myXMLMode)
        {
            if (_myGAEB == null || _myGAEB.Award == null)
            {
                return false;
            }
            // MakeDA83 and the own-info step act on the open document itself, so its phase, phase
            // flag and info are saved here and set back in the finally block, whether the save
            // succeeds, fails or throws.
            tgAwardDP dp = _myGAEB.Award.DP;
            bool dpSpecified = _myGAEB.Award.DPSpecified;
            tgGAEBInfo gaebInfo = _myGAEB.GAEBInfo;
            try
            {
                _myGAEB.MakeDA83();
                if (myXMLMode)
                {
                    // A loaded document with GAEBInfo version 3.2 gets own info for 3.2; any other
                    // version, or no info, gets the other variant.
                    _myGAEB.GAEBInfo = tgGAEBInfo.GetOwnInfo(gaebInfo != null && gaebInfo.Version == tgGAEBInfoVersion.Item32);
                }

                Exception exception;
                // The open document itself is serialized while it temporarily carries the DA83
                // phase.
                if (!_myGAEB.SaveToFile(fileName, false, out exception))
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveX83ToFile", exception);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveX83ToFile", ex);
                return false;
            }
            finally
            {
                // the open document keeps its own phase and info
                _myGAEB.Award.DP = dp;
                _myGAEB.Award.DPSpecified = dpSpecified;
                _myGAEB.GAEBInfo = gaebInfo;
            }
        }

        /// <summary>
        /// Exportiert das LV als tabulatorgetrennten Text (für Excel).
        /// </summary>
        /// <param name="excelExport">die Datei ist für Excel bestimmt (*.xls)</param>
        /// <param name="excelOpen">die exportierte Excel-Datei danach öffnen</param>
        public bool ExcelExport(string fileName, ExportType toExport, bool excelExport, bool excelOpen, out LoadStatistics.LoadStatistics loadStatistics)
        {
            // On the early return the out statistics stay null, so callers must allow for null
            // after a false result.
            loadStatistics = null;
            if (_myGAEB == null || _myGAEB.Award == null)
            {
                return false;
            }
            try
            {
                ExcelExportData exportData = _myGAEB.GetExcelExport(new ExportOrder(toExport), out loadStatistics);
                // Counters are filled once the export data exists and before it is written.
                exportData.FillCounters();

                Exception exception;
                if (!exportData.SaveToFile(fileName, toExport, out exception))
                {
                    AddSaveError(loadStatistics, fileName, exception);
                    return false;
                }
                // The file is opened only when it is meant for Excel and opening was asked for;
                // Process.Start hands the file name to the system to open.
                if (excelExport && excelOpen)
                {
                    Process.Start(fileName);
                }
                return true;
            }
            catch (Exception ex)
            {
                // If the exception came before GetExcelExport assigned the statistics they are
                // still null, so new ones are made for the error.
                loadStatistics = loadStatistics ?? new LoadStatistics.LoadStatistics();
                AddSaveError(loadStatistics, fileName, ex);
                return false;
            }
        }

        /// <summary>
        /// Lässt sich die OZ-Maske des LV nach GAEB 90 übertragen?
        /// </summary>
        public OzMask.CompatibilityError CheckGaebXMLBoQBkdn()
        {
            // With no document loaded the mask counts as not readable.
            return _myGAEB != null ? _myGAEB.CheckGaebXMLBoQBkdn() : OzMask.CompatibilityError.NotReadable;
        }

        #region Reduced documents (shared by the C_ members and their file twins)
        /// <summary>
        /// Reduction is allowed for DA81, DA82, DA83 except DA83Z, DA85 and DA86 except DA86ZE and
        /// DA86ZR; the phase tests return nullable values, so null fails the positive tests and
        /// passes the exclusions, e.g. IsDA83 true with IsDA83Z null is allowed.
        /// </summary>
        private bool CanBeReduced()
        {
            return _myGAEB != null
                && (_myGAEB.IsDA81() == true || _myGAEB.IsDA82() == true
                    || (_myGAEB.IsDA83() == true && _myGAEB.IsDA83Z() != true)
                    || _myGAEB.IsDA85() == true
                    || (_myGAEB.IsDA86() == true && _myGAEB.IsDA86ZE() != true && _myGAEB.IsDA86ZR() != true));
        }

        /// <summary>
        /// das LV als reduziertes GAEB XML (immer Version 3.1)
        /// </summary>
        private string ReducedXml(LoadStatistics.LoadStatistics loadStatistics, bool conserveIDs)
        {
            // Other phases, such as offers or bills, give a fatal message and no text.
            if (!CanBeReduced())
            {
                AddFatalMessage(loadStatistics, "E1224", "GetReducedXML", "Konvertierung",
                    "Reduziertes GAEB XML kann nur aus einer Leistungsbeschreibung, einem Kostenansatz, einer Angebotsaufforderung, einem Nebenangebot oder einem Auftrag (DA81, 82, 83, 85 oder 86) erzeugt werden.", false);
                return null;
            }
            try
            {
                // The info gets the offer-loaded state of the current InfoClassObject, or none
                // when there is no such object.
                InfoClass info = new InfoClass(loadStatistics, _vatRateCenter, _myGAEB.MainFileType,
                    InfoClassObject != null ? InfoClassObject.OfferLoaded : InfoClass.FileLoadedType.none, _myGAEB.GaebFormatType);
                info.ConserveIDs = conserveIDs;
                // an LV that is no order yet is reduced as the order that SaveX86ToFile writes (App.ConvertToOrder -z)
                tgGAEB document = conserveIDs && _myGAEB.IsDA86() != true ? _myGAEB.GetX86(loadStatistics) : _myGAEB;
                // The serialized text always uses the 200407 namespace, whatever version the
                // source document has.
                return CheckedXml(document.GetReducedXML(loadStatistics, info).Serialize(GAEB_DA_XML_NAMESPACE), loadStatistics);
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "GAEB_XML_Handler::ReducedXml", ex);
                // Exceptions are logged and also turned into a fatal message, so the caller learns
                // of them only through the statistics.
                AddFatalMessage(loadStatistics, "E1225", "GetReducedXML", "Konvertierung",
                    "Fehler beim Erzeugen des reduzierten GAEB XML[nl]" + StringHelper.Message(ex, 3), false);
                return null;
            }
        }

        /// <summary>
        /// das Angebot als reduziertes X84
        /// </summary>
        private string ReducedX84Xml(LoadStatistics.LoadStatistics loadStatistics)
        {
            if (_myGAEB == null)
            {
                AddFatalMessage(loadStatistics, "E1226", "GetX84", "Konvertierung", "Kein Leistungsverzeichnis offen.", true);
                return null;
            }
            try
            {
                tgGAEB x84 = _myGAEB.GetX84(true, loadStatistics);
                x84.CleanX84BeforeSave();
                // For example, GAEBInfo version 3.2 gives the DA84 3.2 namespace, while any other
                // version or missing info gives the 200407 namespace.
                string xmlNamespace = x84.GAEBInfo != null && x84.GAEBInfo.Version == tgGAEBInfoVersion.Item32 ? GAEB_DA84_32_NAMESPACE : GAEB_DA_XML_NAMESPACE;
                return CheckedXml(x84.Serialize(xmlNamespace), loadStatistics);
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "GAEB_XML_Handler::ReducedX84Xml", ex);
                AddFatalMessage(loadStatistics, "E1227", "GetX84", "Konvertierung",
                    "Fehler beim Erzeugen des reduzierten Angebotes[nl]" + StringHelper.Message(ex, 3), true);
                return null;
            }
        }

        /// <summary>
        /// Serialize liefert bei einem Fehler einen leeren Text
        /// </summary>
        private static string CheckedXml(string xml, LoadStatistics.LoadStatistics loadStatistics)
        {
            // Null and empty text are treated alike, so callers only need to check for null.
            if (string.IsNullOrEmpty(xml))
            {
                AddFatalMessage(loadStatistics, "E1228", "Serialize", "Konvertierung", "Fehler beim Erzeugen der GAEB XML Daten.", false);
                return null;
            }
            return xml;
        }

        /// <summary>
        /// schreibt den Text wie tgGAEB.SaveToFile (UTF-8)
        /// </summary>
        private static bool WriteXmlFile(string fileName, string xml, LoadStatistics.LoadStatistics loadStatistics)
        {
            try
            {
                // FileMode.Create replaces an existing file; Encoding.UTF8 writes a byte order
                // mark and WriteLine adds a line break after the text.
                using (StreamWriter writer = new StreamWriter(new FileStream(fileName, FileMode.Create), Encoding.UTF8))
                {
                    writer.WriteLine(xml);
                }
                return true;
            }
            catch (Exception ex)
            {
                AddSaveError(loadStatistics, fileName, ex);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Every save error is both logged with the file name and recorded as fatal message E1222,
        /// so it reaches the log and the user's statistics.
        /// </summary>
        private static void AddSaveError(LoadStatistics.LoadStatistics loadStatistics, string fileName, Exception exception)
        {
            WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "GAEB_XML_Handler: save " + fileName, exception);
            AddFatalMessage(loadStatistics, "E1222", "SaveToFile", "Speicherfehler",
                "Fehler beim Speichern der Datei \"" + fileName + "\"[nl]" + StringHelper.Message(exception, 3), false);
        }

        /// <summary>
        /// nach dem Speichern ist die geschriebene Datei die dazugeladene Datei
        /// </summary>
        private void AdditionalFileSaved(string fileName)
        {
            // The written file becomes both the Save target and the last loaded additional file.
            CurrentAdditionalFile = fileName;
            LastLoadedAdditionalFile = fileName;
            CurrentAdditionalFileInfo = new FileInfo(fileName);
            // Both flags are cleared, so the document counts as saved and unchanged until the next
            // edit.
            SaveAsNeeded = false;
            DataContext.Edited = false;
        }
    }
}
