/*
 * Merges a GAEB offer (x84) given as XML text into the bill of quantities already held in _myGAEB,
 * and reads item counts and a vendor license key from GAEB files. OpenX84String runs in order:
 * guard that a document is open, deserialize, reject DA83-marked data, build the OZ numbering,
 * compare OZ structures, then either reject or warn (and perhaps insert a lot level), merge,
 * report counts and update the data context. Outcomes inside its try block are recorded as errors,
 * warnings and info in the returned LoadStatistics rather than thrown. CountItems and
 * GetLicenseFromVendorBlock both parse through LoadXmlWithoutExternalEntities and differ only in
 * which namespace and element name they match.
 */
using GaebXmlData;

using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace WinGAEB
{
    public partial class GAEB_XML_Handler : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Returns a fresh LoadStatistics for every call; callers must inspect its fatal errors and
        /// messages, since the result object is returned on success and failure alike. fileContent
        /// is the complete XML text, not a path.
        /// </summary>
        public WinGAEB.LoadStatistics.LoadStatistics OpenX84String(string fileContent)
        {
            WinGAEB.LoadStatistics.LoadStatistics loadStatistics = new LoadStatistics.LoadStatistics();

            // Without an open bill of quantities there is nothing to merge prices into, so the
            // method returns E1019 before any parsing happens.
            if (_myGAEB == null)
            {
                loadStatistics.AddFatalError("Ladefehler");
                string message = "Fehler beim dazu Laden des Angebotes: Kein Leistungsverzeichnis offen";
                loadStatistics.AddFatalError(message);
                WinGAEB.LoadStatistics.tMessage tMessage = new WinGAEB.LoadStatistics.tMessage("E1019", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Error", "Ladefehler", message);
                loadStatistics.MessagesQuote.AddError(tMessage);
                return loadStatistics;
            }
            try
            {
                WinGAEBGlobals.FileLog.LogInfo("Open x84 string", "string");
                tgGAEB objNewGAEB;
                // Deserialize reports failure through the out exception instead of throwing;
                // objNewGAEB can also come back null with no exception, which falls to the final
                // else branch and yields E1023.
                tgGAEB.Deserialize(fileContent, out objNewGAEB, out Exception ex2, loadStatistics);
                if (ex2 != null)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Open x84 string", ex2);
                    loadStatistics.AddFatalError("Ladefehler");
                    string text = "Fehler beim dazu Laden des Angebotes als string" + StringHelper.Message(ex2, 3);
                    loadStatistics.AddFatalError(text);
                    WinGAEB.LoadStatistics.tMessage tMessage2 = new WinGAEB.LoadStatistics.tMessage("E1020", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Error", "Ladefehler", text);
                    loadStatistics.MessagesQuote.AddError(tMessage2);
                }
                else if (objNewGAEB != null)
                {
                    // Comparing with != true lets every result other than true continue as an
                    // offer; data marked DA83 goes to the else branch and is refused with E1022.
                    if (objNewGAEB.IsDA83() != true)
                    {

                        // No file path exists for string input, so the literal "string" stands in
                        // as the additional file name; it is reset to null again if the structures
                        // turn out to differ.
                        this.CurrentAdditionalFile =  "string" ;



                        this.SaveDA84FileAsCompound = false;
                        // SaveAsNeeded is cleared only when the parsed offer carries a GAEBBackup,
                        // and set otherwise.
                        if (objNewGAEB.GAEBBackup != null)
                        {
                            SaveAsNeeded = false;
                        }
                        else
                        {
                            SaveAsNeeded = true;
                        }
                        this.DataContext.Edited = false;
                        WinGAEBGlobals.FileLog.LogInfo("Open x84 string success!", "string");

                        // ozLen is the count BuildOZ returns for the offer as parsed, taken before
                        // any lot level is inserted below; it drives the W2004/W2005 warnings
                        // after the merge.
                        int ozLen = objNewGAEB.BuildOZ(loadStatistics);
                        // The comparison result chooses the branch: different rejects the offer
                        // without merging, unknown, sameExeptLot, sameExeptIndexLhs,
                        // sameExeptIndexRhs and sameExeptLotLevel add a warning and still merge,
                        // and any other value merges with no warning.
                        tgGAEB.SameStructureReturn returnLastImport = this._myGAEB.SameStructure(objNewGAEB);
                        // Both structure strings default to FILETYPE_UNKNOWN and are replaced only
                        // when the comparison was not unknown and the whole
                        // Award/BoQ/BoQInfo/BoQBkdn chain is non-null, so the messages below never
                        // dereference a missing node.
                        string structOwnGaeb90 = GAEB_XML_Handler.FILETYPE_UNKNOWN;
                        string structCmpGaeb90 = GAEB_XML_Handler.FILETYPE_UNKNOWN;
                        if (returnLastImport != tgGAEB.SameStructureReturn.unknown && _myGAEB.Award != null && _myGAEB.Award.BoQ != null && _myGAEB.Award.BoQ.BoQInfo != null && _myGAEB.Award.BoQ.BoQInfo.BoQBkdn != null)
                        {
                            structOwnGaeb90 = this._myGAEB.Award.BoQ.BoQInfo.OwnGaeb90StyleOz;
                            structCmpGaeb90 = this._myGAEB.Award.BoQ.BoQInfo.CmpGaeb90StyleOz;
                        }
                        // On a structure mismatch the offer is not merged and no data context
                        // update happens; only the fatal error, the offer's version and program
                        // data, and the reset of the additional file properties take effect.
                        if (returnLastImport == tgGAEB.SameStructureReturn.different)
                        {
                            string message2 = $"Die OZ-Struktur des Angebots passt nicht zum Leistungsverzeichnis.[nl]OZ Struktur Anfrage (DA83): {structOwnGaeb90}[nl]OZ Struktur Angebot (DA84): {structCmpGaeb90}";
                            loadStatistics.AddFatalError("Ladefehler");
                            loadStatistics.AddFatalError(message2);
                            WinGAEB.LoadStatistics.tMessage tMessage4 = new LoadStatistics.tMessage(" E1021", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Warning", "Fehler Struktur", message2);
                            loadStatistics.MessagesQuote.AddError(tMessage4);
                            // Version and program data of the rejected offer are copied only when
                            // both documents have GAEBInfo.
                            if (objNewGAEB.GAEBInfo != null && this._myGAEB.GAEBInfo != null)
                            {
                                this._myGAEB.GAEBInfo.VersionAdditionalFile = objNewGAEB.GAEBInfo.Version;
                                this._myGAEB.GAEBInfo.ProgSystemAdditionalFile = objNewGAEB.GAEBInfo.ProgSystem;
                                this._myGAEB.GAEBInfo.ProgNameAdditionalFile = objNewGAEB.GAEBInfo.ProgName;
                            }

                          // Clearing all three additional-file properties leaves no reference to
                          // the rejected offer.
                          this.CurrentAdditionalFile =  null;
                            this.LastLoadedAdditionalFile =  null;
                            this.CurrentAdditionalFileInfo =  null;
                        }
                        else
                        {
                            // An uncomparable structure is not treated as fatal; the user is only
                            // warned to check the import result.
                            if (returnLastImport == tgGAEB.SameStructureReturn.unknown)
                            {
                                loadStatistics.AddWarning("Fehler Struktur");
                                string message3 = "Die Strukturinformationen von Ausschreibung (x83) und Angebot (x84) sind nicht vergleichbar.[nl]Bitte überprüfen Sie aufmerksam das Ergebnis des Importes.";
                                loadStatistics.AddWarning(message3);
                                WinGAEB.LoadStatistics.tMessage tWarning = new WinGAEB.LoadStatistics.tMessage("W2001", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Warning", "Fehler Struktur", message3);
                                loadStatistics.MessagesQuote.AddWarning(tWarning);

                            }
                            else if (returnLastImport == tgGAEB.SameStructureReturn.sameExeptLot)
                            {
                                loadStatistics.AddWarning("Fehler Struktur Loskennzeichen");
                                string message4 = $"Die Angebotsdatei enthält kein Loskennzeichen." + "[nl]" + "Es wurde dennoch versucht, die Preise zuzuordnen." + "[nl]" + "Die Strukturen lauten: " + structOwnGaeb90 + " und " + structCmpGaeb90;
                                loadStatistics.AddWarning(message4);
                                WinGAEB.LoadStatistics.tMessage tMessage6 = new WinGAEB.LoadStatistics.tMessage("W2002", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Warning", "Fehler Struktur", message4);
                                loadStatistics.MessagesQuote.AddWarning(tMessage6);
                            }
                            else if (returnLastImport == tgGAEB.SameStructureReturn.sameExeptIndexLhs)
                            {
                                loadStatistics.AddWarning("Fehler Struktur Indizes");
                                string message5 = $"Das Angebot enthält im Gegensatz zum Leistungsverzeichnis Indizes." + "[nl]" + "Es wurde dennoch versucht, die Daten zuzuordnen." + "[nl]" + "Die Strukturen lauten: " + structOwnGaeb90 + " und " + structCmpGaeb90;
                                loadStatistics.AddWarning(message5);
                                WinGAEB.LoadStatistics.tMessage tMessage7 = new WinGAEB.LoadStatistics.tMessage("W2003", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Warning", "Fehler Struktur", message5);
                                loadStatistics.MessagesQuote.AddWarning(tMessage7);
                            }
                            else if (returnLastImport == tgGAEB.SameStructureReturn.sameExeptIndexRhs)
                            {
                                loadStatistics.AddWarning("Fehler Struktur Indizes");
                                string message5 = $"Das Angebot enthält im Gegensatz zum Leistungsverzeichnis keine Indizes." + "[nl]" + "Es wurde dennoch versucht, die Daten zuzuordnen." + "[nl]" + "Die Strukturen lauten: " + structOwnGaeb90 + " und " + structCmpGaeb90;
                                loadStatistics.AddWarning(message5);
                                WinGAEB.LoadStatistics.tMessage tMessage7 = new WinGAEB.LoadStatistics.tMessage("W2003", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Warning", "Fehler Struktur", message5);
                                loadStatistics.MessagesQuote.AddWarning(tMessage7);
                            }
                            else if (returnLastImport == tgGAEB.SameStructureReturn.sameExeptLotLevel)
                            {
                                // SPA-6421 OZ-Strukturproblem in x84 (FL0) 3/3
                                string message = $"Die Angebotsdatei enthält keine Losebene." + "[nl]" + "Es wurde dennoch versucht, die Preise zuzuordnen." + "[nl]" + "Die Strukturen lauten: " + structOwnGaeb90 + " und " + structCmpGaeb90;
                                loadStatistics.AddWarning(message);
                                WinGAEB.LoadStatistics.tMessage tMessage = new WinGAEB.LoadStatistics.tMessage("W2193", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "OZ Strukturproblem", message);
                                loadStatistics.MessagesQuote.AddWarning(tMessage);

                                // add missing level
                                objNewGAEB.AddLotLevel(this._myGAEB.GetOzOfFirstLot());
                                objNewGAEB.BuildOZ(loadStatistics);
                            }




                          
                            // Merge writes into its own LoadStatistics held by the InfoClass;
                            // AddAllStats then folds those results into the returned object, which
                            // is why Positions_loaded is read only after this point.
                            var ldStats = new LoadStatistics.LoadStatistics();
                            InfoClass info = new InfoClass(ldStats, null, this._myGAEB.MainFileType, InfoClass.FileLoadedType.x84, InfoClass.GAEBType.none);

                            this._myGAEB.Merge(objNewGAEB, info);
                            loadStatistics.AddAllStats(info.LoadStats);
                            // ozLen reports positions read from the offer, e.g. 0 gives W2004, 1
                            // gives W2005 and 5 gives the info "Es wurden Daten zu 5 Positionen
                            // eingelesen.".
                            if (ozLen == 0)
                            {
                                string message6 = $"Es wurden keine Positionsdaten gefunden!";
                                loadStatistics.AddWarning(message6);
                                WinGAEB.LoadStatistics.tMessage tMessage = new WinGAEB.LoadStatistics.tMessage("W2004", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Warning", "Keine Positionen", message6);
                                loadStatistics.MessagesQuote.AddWarning(tMessage);
                            }
                            else if (ozLen == 1)
                            {
                                string message6 = $"Es wurde nur eine einzige Position gefunden!";
                                loadStatistics.AddWarning(message6);
                                WinGAEB.LoadStatistics.tMessage tMessage = new WinGAEB.LoadStatistics.tMessage("W2005", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Warning", "Eine Position", message6);
                                loadStatistics.MessagesQuote.AddWarning(tMessage);
                            }
                            else
                            {
                                loadStatistics.AddInfo("Eingelesene Daten", $"Es wurden Daten zu {ozLen} Positionen eingelesen.");
                            }

                            // Positions_loaded counts positions actually taken over by the merge,
                            // which can be lower than ozLen when offer positions find no match; 0
                            // and 1 again produce warnings.
                            if (loadStatistics.Positions_loaded == 0)
                            {
                                string message6 = $"Es wurden keine Positionsdaten übernommen!";
                                loadStatistics.AddWarning(message6);
                                WinGAEB.LoadStatistics.tMessage tMessage = new WinGAEB.LoadStatistics.tMessage("W2006", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Warning", "Keine Positionen", message6);
                                loadStatistics.MessagesQuote.AddWarning(tMessage);
                            }
                            else if (loadStatistics.Positions_loaded == 1)
                            {
                                string message6 = $"Es wurden nur Daten einer einzigen Position übernommen!";
                                loadStatistics.AddWarning(message6);
                                WinGAEB.LoadStatistics.tMessage tMessage = new WinGAEB.LoadStatistics.tMessage("W2007", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Warning", "Eine Position", message6);
                                loadStatistics.MessagesQuote.AddWarning(tMessage);
                            }
                            else
                            {
                                loadStatistics.AddInfo("Zugeordnete Daten", $"Es wurden Daten in {loadStatistics.Positions_loaded} Positionen übernommen.");
                            }
                            // The price-editing state is entered only on this merge path, never
                            // after a rejection or error.
                            WinGAEBGlobals.CurrentState = State.EditingPrices;

             

                            // The literal "string" again takes the place of a file name, and the
                            // file type and format passed come from the open document, not from
                            // the offer.
                            this.UpdateDataContext(loadStatistics, "string", _myGAEB.MainFileType, InfoClass.FileLoadedType.x84, _myGAEB.GaebFormatType, null);
                        }
                    }

                    else
                    {
                        // An offer import must not accept a tender (DA83) file, so this is a fatal
                        // error and nothing is merged.
                        loadStatistics.AddFatalError("Ladefehler");
                        string message3 = $"Fehler beim dazu Laden des Angebotes.[nl]Die Datei ist als DA 83 gekennzeichnet.";
                        loadStatistics.AddFatalError(message3);
                        WinGAEB.LoadStatistics.tMessage tMessage3 = new WinGAEB.LoadStatistics.tMessage("E1022", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Error", "Ladefehler", message3);
                        loadStatistics.MessagesQuote.AddError(tMessage3);
                    }
                }
                else
                {
                    loadStatistics.AddFatalError("Ladefehler");
                    string message3 = $"Fehler beim dazu Laden des Angebotes.[nl]Keine GAEB Daten gelesen.";
                    loadStatistics.AddFatalError(message3);
                    WinGAEB.LoadStatistics.tMessage tMessage3 = new WinGAEB.LoadStatistics.tMessage("E1023", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Error", "Ladefehler", message3);
                    loadStatistics.MessagesQuote.AddError(tMessage3);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try block, including from BuildOZ, SameStructure
                // or Merge, ends up here as E1165 with up to three levels of exception message.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Open x84 file", ex);
                loadStatistics.AddFatalError("Ladefehler");
                string text = "Fehler beim dazu Laden des Angebotes." + "[nl]" + StringHelper.Message(ex, 3);
                loadStatistics.AddFatalError(text);
                WinGAEB.LoadStatistics.tMessage tMessage4 = new WinGAEB.LoadStatistics.tMessage("E1165", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84String()", "Error", "Exception", text);
                loadStatistics.MessagesQuote.AddError(tMessage4);
            }

            return loadStatistics;
        }

        /// <summary>
        /// Counts Item and MarkupItem elements in the file at filePath; returns -1 on any failure,
        /// and adds a warning to MessagesAward only when a LoadStatistics was passed.
        /// </summary>
        public int CountItems(string filePath, LoadStatistics.LoadStatistics loadStatistics = null)
        {
            int result = -1;
            try
            {
                XElement xml = LoadXmlWithoutExternalEntities(filePath);

                // Descendants excludes the root itself and matches at any depth; an element counts
                // if its namespace is empty or does not contain "wingaeb", so the vendor's own
                // Item elements are left out, e.g. two Item and one MarkupItem in the GAEB
                // namespace give 3.
                result = xml.Descendants()
                    .Where(e => (string.IsNullOrEmpty(e.Name.NamespaceName) || !e.Name.NamespaceName.Contains("wingaeb"))
                                        && (e.Name.LocalName == "Item" || e.Name.LocalName == "MarkupItem")).Count();
            }
            catch (Exception ex)
            {
                if (loadStatistics != null)
                {
                    string message = "Fehler beim Vorlesen der Positionsanzahl\"" + "[nl]" + StringHelper.Message(ex, 3);
                    loadStatistics.AddWarning(message);
                    tMessage tMessage = new tMessage("W2234", "GAEB_XML_Handler", "GAEB_XML_Handler", "CountItems()", "Warning", "Ladefehler", message);
                    loadStatistics.MessagesAward.AddWarning(tMessage);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the text of the first LicenseKey element whose namespace contains "wingaeb", or
        /// null when there is none; load and parse failures are swallowed and also give null.
        /// </summary>
        public string GetLicenseFromVendorBlock(string filePath)
        {
            string result = null;
            try
            {
                XElement xml = LoadXmlWithoutExternalEntities(filePath);
                var licensekeyEl = xml.Descendants()
                    .Where(e => !string.IsNullOrEmpty(e.Name.NamespaceName) && e.Name.NamespaceName.Contains("wingaeb")
                                        &&  e.Name.LocalName == "LicenseKey");

                // With no matching element result stays null, so null does not distinguish a
                // missing key from an unreadable file.
                if (licensekeyEl.Count() > 0)
                {
                    result = licensekeyEl.First().Value;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Loads the whole document into memory; the using block disposes the reader once
        /// XElement.Load has read everything.
        /// </summary>
        private static XElement LoadXmlWithoutExternalEntities(string filePath)
        {
            // DtdProcessing.Parse accepts an inline DTD, a null XmlResolver keeps external DTDs
            // and entities from being fetched, and MaxCharactersFromEntities makes the reader
            // throw an XmlException once entity expansion exceeds 10,000,000 characters; callers
            // turn that exception into -1 or null.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Parse,
                XmlResolver = null,
                MaxCharactersFromEntities = 10000000,
                IgnoreWhitespace = true
            };
            using (XmlReader reader = XmlReader.Create(filePath, settings))
            {
                return XElement.Load(reader);
            }
        }
    }
}
