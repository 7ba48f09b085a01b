/*
 * Merges an additional file into the GAEB document already held in _myGAEB: either a quote (x84)
 * that brings prices, or a quantity take-off (x31) that brings measured quantities. Both methods
 * return a new LoadStatistics that gathers fatal errors, warnings, info lines and coded tMessage
 * entries, and every exception is caught and turned into such entries. The flow is the same in
 * both: require an open main document, load the file through its data library, build its OZ index,
 * compare its OZ structure with SameStructure, merge into _myGAEB, report position counts and
 * refresh the view with UpdateDataContext. Along the way they set the shared fields
 * CurrentAdditionalFile, LastLoadedAdditionalFile, CurrentAdditionalFileInfo, DataContext.Edited
 * and WinGAEBGlobals.CurrentState. The x84 path also rejects files flagged as DA83, gates quotes
 * made by other programs behind a license flag, and can save the result at once under a fixed file
 * name.
 */
namespace WinGAEB
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Dynamic;
    using System.IO;
    using System.Windows;

    using GaebXmlData;

    using Tools;

    using WinGAEB.LoadStatistics;

    public partial class GAEB_XML_Handler : INotifyPropertyChanged
    {
        /// <summary>
        /// Loads a quote file and merges it into the open main document. The caller learns the
        /// outcome only from the returned statistics. Fatal errors mean nothing was merged.
        /// Warnings mean the merge ran but should be checked.
        /// </summary>
        public LoadStatistics.LoadStatistics OpenX84File(string filePath)
        {
            LoadStatistics.LoadStatistics loadStats = new LoadStatistics.LoadStatistics();

            // With no main document there is nothing to merge prices into, so the method returns
            // at once with E1024 before reading the file or changing any handler state.
            if (this._myGAEB == null)
            {
                loadStats.AddFatalError("Ladefehler");
                var s = "Fehler beim dazu Laden des Angebotes: Kein Leistungsverzeichnis offen";
                tMessage msg = new tMessage("E1024", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Error", "Ladefehler", s);
                loadStats.AddFatalError(s);
                loadStats.MessagesQuote.AddError(msg);
                return (loadStats);
            }

            try
            {
                Exception ex;
                WinGAEBGlobals.FileLog.LogInfo("Open x84 file", filePath);

                // Counts the items straight from the file before the full load. The count is kept
                // only to cross-check the number of positions that BuildOZ indexes further down.
                int lvItems = this.CountItems(filePath, null);

                GaebXmlData.tgGAEB gaebX84;
                // LoadFromFile reports failure through the ex out parameter instead of throwing,
                // so three outcomes are handled: ex set (E1025), an object returned, or neither
                // (E1029 at the end). Passing loadStats lets parse-level messages land in the same
                // statistics that are returned.
                tgGAEB.LoadFromFile(filePath, out gaebX84, out ex, loadStats);

                if (ex != null)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Open x84 file", ex);
                    loadStats.AddFatalError("Ladefehler");
                    var s = "Fehler beim dazu Laden des Angebotes \"" + filePath + "\"[nl]" + GaebXmlData.StringHelper.Message(ex, 3);
                    loadStats.AddFatalError(s);
                    tMessage msg = new tMessage("E1025", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Error", "Exception", s);
                    loadStats.MessagesQuote.AddError(msg);
                    // On failure only the bare file name is stored in the quote file information,
                    // so the statistics still show which file was meant.
                    var fi = new FileInfo(filePath);
                    loadStats.GaebData.FileInformationQuote.FileName = fi != null ? fi.Name : filePath;
                }
                else if (gaebX84 != null)
                {
                    // IsDA83 returns a nullable bool and null counts as false. Only a file that is
                    // explicitly flagged as DA83 goes to the rejecting E1028 branch.
                    if (!(gaebX84.IsDA83() ?? false))
                    {
                        // The additional-file fields are set before the license and structure
                        // checks. The rejecting branches below set them back to null, so a refused
                        // quote leaves no additional file recorded.
                        this.CurrentAdditionalFile = filePath;
                        this.LastLoadedAdditionalFile = filePath;
                        this.CurrentAdditionalFileInfo = new FileInfo(filePath);
                        this.SaveDA84FileAsCompound = true;
                        // Whether a later Save As is required depends only on whether the loaded
                        // quote carries a GAEBBackup: with one it is false, without one it is
                        // true.
                        if (gaebX84.GAEBBackup != null)
                        {
                            this.SaveAsNeeded = false;
                        }
                        else
                        {
                            this.SaveAsNeeded = true;
                        }

                        // and DataContext shows no more an edited state
                        //
                        this.DataContext.Edited = false;

                        WinGAEBGlobals.FileLog.LogInfo("Open x84 file success!", filePath);

                        // BuildOZ indexes the quote's positions and returns how many it found.
                        // That number is stored as PositionsTotal and the pre-count as
                        // PositionsInFile.
                        int positions = gaebX84.BuildOZ(loadStats);
                        loadStats.Statistics.SetCounterQuote(CounterTypeEnum.PositionsTotal, positions);
                        loadStats.Statistics.SetCounterQuote(CounterTypeEnum.PositionsInFile, lvItems);

                        // A mismatch is logged with AddError, not AddFatalError, so loading goes
                        // on. Example: pre-count 120 and BuildOZ 118 give E1203 with both numbers,
                        // and the merge still runs.
                        if (positions != lvItems)
                        {
                            string s = string.Format(
                                @"Die Anzahl eingelesener Positionen ({0}) stimmt nicht mit der vorgelesenen Anzahl ({1}) überein.[nl]Bitte überprüfen Sie das Ergebnis des Importes.",
                                positions,
                                lvItems);
                            loadStats.AddError(s);
                            tMessage msg = new tMessage("E1203", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Error", "Item Count", s);
                            loadStats.MessagesQuote.AddError(msg);
                        }

                        // The comparison result steers the rest of the method. The value different
                        // is fatal and skips the merge. The values unknown, sameExeptLot,
                        // sameExeptIndexLhs, sameExeptIndexRhs and sameExeptLotLevel add a warning
                        // and still merge. Any other value merges without a warning.
                        var ss = this._myGAEB.SameStructure(gaebX84);
                        // Both structure strings start as FILETYPE_UNKNOWN. They are replaced by
                        // the main document's own and compared GAEB90-style OZ strings only when
                        // the structures are not different and the whole Award.BoQ.BoQInfo.BoQBkdn
                        // chain is non-null.
                        string OZStructAward = FILETYPE_UNKNOWN;
                        string OZStructBid = FILETYPE_UNKNOWN;

                        if (ss != tgGAEB.SameStructureReturn.different && this._myGAEB.Award != null
                            && this._myGAEB.Award.BoQ != null && this._myGAEB.Award.BoQ != null
                            && this._myGAEB.Award.BoQ.BoQInfo != null && this._myGAEB.Award.BoQ.BoQInfo.BoQBkdn != null)
                        {
                            OZStructAward = this._myGAEB.Award.BoQ.BoQInfo.OwnGaeb90StyleOz;
                            OZStructBid = this._myGAEB.Award.BoQ.BoQInfo.CmpGaeb90StyleOz;
                        }

                        // License gate. A quote without the program's own tag is accepted only
                        // when ThirdPartyDA84 is enabled. The gate is checked before the
                        // structure, so an unlicensed third-party quote is refused even when its
                        // structure matches.
                        if (!gaebX84.ContainsWinGaebTag() && !WinGAEBGlobals.CopyProtection.ThirdPartyDA84)
                        {
                            var s = "Fehler beim Öffnen der Datei[nl]\"" + filePath + "\"[nl]Sie benötigen eine \"Plus\"-Lizenz, um mit anderen Programmen erstellte Angebote dazu zu laden.[nl]Für weitere Informationen klicken Sie hier:";
                            string s2 = "http://www.vendor.example/preisvergleich.php";
                            // The short title, the explanation and the second text are added as
                            // three separate fatal errors. The message joins the last two with the
                            // [nl] separator.
                            loadStats.AddFatalError("Ladefehler");
                            loadStats.AddFatalError(s);
                            loadStats.AddFatalError(s2);
                            tMessage msg = new tMessage("E1026", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Error", "Ladefehler", s + "[nl]" + s2);
                            loadStats.MessagesQuote.AddError(msg);

                            // store GaebInfo for the possibility to send a request mail
                            if (gaebX84.GAEBInfo != null && this._myGAEB.GAEBInfo != null)
                            {
                                this._myGAEB.GAEBInfo.VersionAdditionalFile = gaebX84.GAEBInfo.Version;
                                this._myGAEB.GAEBInfo.ProgSystemAdditionalFile = gaebX84.GAEBInfo.ProgSystem;
                                this._myGAEB.GAEBInfo.ProgNameAdditionalFile = gaebX84.GAEBInfo.ProgName;
                            } // end of gaebX84.GAEBInfo != null...

                            // no remainings
                            this.CurrentAdditionalFile = null;
                            this.LastLoadedAdditionalFile = null;
                            this.CurrentAdditionalFileInfo = null;
                        }
                        else if (ss == tgGAEB.SameStructureReturn.different)
                        {
                            // different OZ structure

                            var s = "Die OZ-Struktur des Angebots passt nicht zum Leistungsverzeichnis." +
                                    "[nl]" + "OZ Struktur Anfrage (DA83): " + OZStructAward +
                                    "[nl]" + "OZ Struktur Angebot (DA84): " + OZStructBid;
                            loadStats.AddFatalError("Ladefehler");
                            loadStats.AddFatalError(s);
                            tMessage msg = new tMessage("E1021", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "OZ Strukturproblem", s);
                            loadStats.MessagesQuote.AddError(msg);

                            // store GaebInfo for the possibility to send a request mail
                            if (gaebX84.GAEBInfo != null && this._myGAEB.GAEBInfo != null)
                            {
                                this._myGAEB.GAEBInfo.VersionAdditionalFile = gaebX84.GAEBInfo.Version;
                                this._myGAEB.GAEBInfo.ProgSystemAdditionalFile = gaebX84.GAEBInfo.ProgSystem;
                                this._myGAEB.GAEBInfo.ProgNameAdditionalFile = gaebX84.GAEBInfo.ProgName;
                            } // end of gaebX84.GAEBInfo != null...

                            // no remainings
                            this.CurrentAdditionalFile = null;
                            this.LastLoadedAdditionalFile = null;
                            this.CurrentAdditionalFileInfo = null;
                        }
                        else
                        {
                        // From here on the structures are treated as compatible. Each partial
                        // match only adds a warning with its own code and then falls through to
                        // the merge. Both index cases use W2010.
                        if (ss == tgGAEB.SameStructureReturn.unknown)
                        {
                            var s = "Die Strukturinformationen von Ausschreibung (x83) und Angebot (x84) sind nicht vergleichbar."
                                    + "[nl]Bitte überprüfen Sie aufmerksam das Ergebnis des Importes.";
                            loadStats.AddWarning(s);
                                tMessage msg = new tMessage("W2008", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "OZ Strukturproblem", s);
                                loadStats.MessagesQuote.AddWarning(msg);
                        }
                        else if (ss == tgGAEB.SameStructureReturn.sameExeptLot)
                        {
                            var s = "Die Angebotsdatei enthält kein Loskennzeichen."
                                    + "[nl]Es wurde dennoch versucht, die Preise zuzuordnen."
                                    + "[nl]Die Strukturen lauten: "
                                    + OZStructAward + " und " + OZStructBid;
                            loadStats.AddWarning(s);
                                tMessage msg = new tMessage("W2009", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "OZ Strukturproblem", s);
                                loadStats.MessagesQuote.AddWarning(msg);
                            }
                        else if (ss == tgGAEB.SameStructureReturn.sameExeptIndexLhs)
                        {
                            var s = "Das Angebot enthält im Gegensatz zur Ausschreibung Indizes."
                                    + "[nl]Es wurde dennoch versucht, die Daten zuzuordnen."
                                    + "[nl]Die Strukturen lauten: "
                                    + OZStructAward + " und " + OZStructBid;
                            loadStats.AddWarning(s);
                                tMessage msg = new tMessage("W2010", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "OZ Strukturproblem", s);
                                loadStats.MessagesQuote.AddWarning(msg);
                        }
                        else if (ss == tgGAEB.SameStructureReturn.sameExeptIndexRhs)
                        {
                            var s = "Das Angebot enthält im Gegensatz zur Ausschreibung keine Indizes."
                                    + "[nl]Es wurde dennoch versucht, die Daten zuzuordnen."
                                    + "[nl]Die Strukturen lauten: "
                                    + OZStructAward + " und " + OZStructBid;
                            loadStats.AddWarning(s);
                                tMessage msg = new tMessage("W2010", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "OZ Strukturproblem", s);
                                loadStats.MessagesQuote.AddWarning(msg);
                        }
                        else if (ss == tgGAEB.SameStructureReturn.sameExeptLotLevel)
                        {
                            var s = "Die Angebotsdatei enthält keine Losebene."
                                    + "[nl]Es wurde dennoch versucht, die Preise zuzuordnen."
                                    + "[nl]Die Strukturen lauten: "
                                    + OZStructAward + " und " + OZStructBid;
                            loadStats.AddWarning(s);
                                tMessage msg = new tMessage("W2194", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "OZ Strukturproblem", s);
                                loadStats.MessagesQuote.AddWarning(msg);

                                // try to add virtual lot level from DA83-File and reassign
                                gaebX84.AddLotLevel(this._myGAEB.GetOzOfFirstLot());
                                gaebX84.BuildOZ(loadStats);
                        }

                        // Merge gets its own statistics object wrapped in an InfoClass.
                        // AddAllStats then folds those results into loadStats, and the
                        // Positions_loaded checks below read loadStats after this fold-in.
                        LoadStatistics.LoadStatistics statsPricing = new LoadStatistics.LoadStatistics();
                        var infoPricing = new InfoClass(statsPricing, null, this._myGAEB.MainFileType, InfoClass.FileLoadedType.x84, InfoClass.GAEBType.none);

                        _myGAEB.Merge(gaebX84, infoPricing);

                        loadStats.AddAllStats(infoPricing.LoadStats);

                        // Reports how many positions the quote contained. Zero and one give
                        // warnings W2011 and W2012, and larger counts only an info line. For
                        // example, 40 gives the info text with 40.
                        if (positions == 0)
                        {
                            string s = "Es wurden keine Positionsdaten gefunden!";
                            loadStats.AddWarning(s);
                                tMessage msg = new tMessage("W2011", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "Keine Positionen", s);
                                loadStats.MessagesQuote.AddWarning(msg);
                            }
                        else if (positions == 1)
                        {
                            string s = "Es wurde nur eine einzige Position gefunden!";
                            loadStats.AddWarning(s);
                                tMessage msg = new tMessage("W2012", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "Wenig Positionen", s);
                                loadStats.MessagesQuote.AddWarning(msg);
                        }
                        else
                        {
                            loadStats.AddInfo("Eingelesene Daten", string.Format("Es wurden Daten zu {0} Positionen eingelesen.", positions));
                        }

                        // Reports how many positions actually took over data in the merge, which
                        // can differ from the count found. Example: 40 found but 38 matched gives
                        // the info text with 38.
                        if (loadStats.Positions_loaded == 0)
                        {
                            string s = "Es wurden keine Positionsdaten übernommen!";
                            loadStats.AddWarning(s);
                                tMessage msg = new tMessage("W2013", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "Keine Positionen", s);
                                loadStats.MessagesQuote.AddWarning(msg);
                            }
                        else if (loadStats.Positions_loaded == 1)
                        {
                            string s = "Es wurden nur Daten einer einzigen Position übernommen!";
                            loadStats.AddWarning(s);
                                tMessage msg = new tMessage("W2014", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Warning", "Wenig Positionen", s);
                                loadStats.MessagesQuote.AddWarning(msg);
                        }
                        else
                            {
                            loadStats.AddInfo("Zugeordnete Daten", string.Format("Es wurden Daten in {0} Positionen übernommen.", loadStats.Positions_loaded));
                        } // end of loadStats.Positions_loaded == 0, 1 ,else

                        // Switches the application into price editing only after a successful
                        // merge. UpdateDataContext then receives the collected statistics together
                        // with the main file type, the x84 load type and the main document's
                        // format.
                        WinGAEBGlobals.CurrentState = State.EditingPrices;

                        this.UpdateDataContext(loadStats, filePath, this._myGAEB.MainFileType, InfoClass.FileLoadedType.x84, this._myGAEB.GaebFormatType, null);

                        // With the FixedX84Name start argument the merged result is written
                        // straight away to the name FixedX84FileName returns, and a null or empty
                        // name skips the save. SaveAsNeeded is cleared first. A GAEB90 main
                        // document is written as D84, any other format as X84.
                        if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.FixedX84Name))
                        {
                            string destFile = FixedX84FileName();
                            if (!string.IsNullOrEmpty(destFile))
                            {
                                this.SaveAsNeeded = false;

                                if (MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90)
                                {
                                    SaveD84ToFile(destFile);
                                } else
                                {
                                    SaveX84ToFile(destFile, false, false);
                                }
                            }
                        }
                        } // end of ss != tgGAEB.SameStructureReturn.different (else)
                    }
                    else
                    {
                        // A file flagged as DA83 is refused with E1028. The additional-file fields
                        // and the edited state are not touched in this branch.
                        var s = "Fehler beim dazu Laden des Angebotes \"" + filePath + "\"" +
                                "[nl]Die Datei ist als DA 83 gekennzeichnet.";
                        loadStats.AddFatalError("Ladefehler");
                        loadStats.AddFatalError(s);
                        tMessage msg = new tMessage("E1028", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Error", "Ladefehler", s);
                        loadStats.MessagesQuote.AddError(msg);
                        var fi = new FileInfo(filePath);
                        loadStats.GaebData.FileInformationQuote.FileName = fi != null ? fi.Name : filePath;
                    }
                }
                else
                {
                    // No exception and no data object: the file produced nothing usable, so the
                    // load fails with E1029.
                    var s = "Fehler beim dazu Laden des Angebotes \"" + filePath + "\"" +
                            "[nl]Keine GAEB Daten gelesen.";
                    loadStats.AddFatalError("Ladefehler");
                    loadStats.AddFatalError(s);
                    tMessage msg = new tMessage("E1029", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Error", "Ladefehler", s);
                    loadStats.MessagesQuote.AddError(msg);
                    var fi = new FileInfo(filePath);
                    loadStats.GaebData.FileInformationQuote.FileName = fi != null ? fi.Name : filePath;
                }
            }
            catch (UnauthorizedAccessException eexc)
            {
                var s = "Fehler beim dazu Laden des Angebotes \"" + filePath + "\"[nl]" +
                        GaebXmlData.StringHelper.Message(eexc, 3);
                loadStats.AddFatalError("Ladefehler");
                loadStats.AddFatalError(s);
                tMessage msg = new tMessage("E1030", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Error", "Ladefehler", s);
                loadStats.MessagesQuote.AddError(msg);
                var fi = new FileInfo(filePath);
                loadStats.GaebData.FileInformationQuote.FileName = fi != null ? fi.Name : filePath;
            }
            catch (Exception exc)
            {
                var s = "Fehler beim dazu Laden des Angebotes \"" + filePath + "\"[nl]" +
                        GaebXmlData.StringHelper.Message(exc, 3);
                loadStats.AddFatalError("Ladefehler");
                loadStats.AddFatalError(s);
                tMessage msg = new tMessage("E1031", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX84File()", "Error", "Ladefehler", s);
                loadStats.MessagesQuote.AddError(msg);
                var fi = new FileInfo(filePath);
                loadStats.GaebData.FileInformationQuote.FileName = fi != null ? fi.Name : filePath;
            }

            return (loadStats);
        }

        /// <summary>
        /// Loads a quantity take-off file and merges its quantities into the open main document,
        /// reporting through the returned statistics like OpenX84File. There is no item pre-count,
        /// no DA83 check and no license gate here, and a structure mismatch is only a warning.
        /// </summary>
        public LoadStatistics.LoadStatistics OpenX31File(string filePath)
        {
            LoadStatistics.LoadStatistics loadStats = new LoadStatistics.LoadStatistics();

            // Without a main document the method returns at once with E1032 and leaves all handler
            // state unchanged.
            if (this._myGAEB == null)
            {
                var s = "Fehler beim dazu Laden des Aufmaßes: Kein Leistungsverzeichnis offen";
                loadStats.AddFatalError("Ladefehler");
                loadStats.AddFatalError(s);
                tMessage msg = new tMessage("E1032", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Error", "Ladefehler", s);
                loadStats.MessagesQuote.AddError(msg);
                return (loadStats);
            }

            try
            {
                Exception ex;
                WinGAEBGlobals.FileLog.LogInfo("Open x31 file", filePath);

                GaebXmlX31Data.tgGAEBQD gaebX31;
                // Same out-parameter pattern as the quote load: ex set (E1033), an object
                // returned, or neither (E1035). Unlike the quote path, no file name is written
                // into the statistics on failure.
                GaebXmlX31Data.tgGAEBQD.LoadFromFile(filePath, out gaebX31, out ex, loadStats);
                if (ex != null)
                {
                    var s = "Fehler beim dazu Laden des Aufmaßes \"" + filePath + "\"[nl]" +
                            GaebXmlData.StringHelper.Message(ex, 3);
                    loadStats.AddFatalError("Ladefehler");
                    loadStats.AddFatalError(s);
                    tMessage msg = new tMessage("E1033", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Error", "Ladefehler", s);
                    loadStats.MessagesQuote.AddError(msg);
                }
                else if (gaebX31 != null)
                {
                    // The additional-file fields are set before the structure check. Since no
                    // outcome here refuses the file, they stay set once loading succeeds.
                    this.CurrentAdditionalFile = filePath;
                    this.LastLoadedAdditionalFile = filePath;
                    this.CurrentAdditionalFileInfo = new FileInfo(filePath);
                    // and DataContext shows no more an edited state
                    //
                    this.DataContext.Edited = false;

                    WinGAEBGlobals.FileLog.LogInfo("Open x31 file success!", filePath);

                    // BuildOZ here returns a DoubleInt. Only its Left value is used below, as the
                    // number of positions found in the take-off.
                    DoubleInt counters = gaebX31.BuildOZ();

                    var ss = this._myGAEB.SameStructure(gaebX31);
                    // Every structure result only produces a warning, and the merge below runs in
                    // all cases, even when the structures are reported as different. Both index
                    // cases share code W2017.
                    if (ss == tgGAEB.SameStructureReturn.different)
                    {
                        var s = @"Die Strukturinformationen von Auftrag (x86) und " +
                                @"Aufmaß (x31) stimmen nicht überein."
                                + "[nl]Bitte überprüfen Sie aufmerksam das Ergebnis des Importes.";
                        loadStats.AddWarning(s);
                        tMessage msg = new tMessage("W2150", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", s);
                        loadStats.MessagesQuote.AddWarning(msg);
                    }
                    else if (ss == tgGAEB.SameStructureReturn.unknown)
                    {
                        var s = @"Die Strukturinformationen von Auftrag (x86) und " +
                                @"Aufmaß (x31) sind nicht vergleichbar."
                                + "[nl]Bitte überprüfen Sie aufmerksam das Ergebnis des Importes.";
                        loadStats.AddWarning(s);
                        tMessage msg = new tMessage("W2015", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", s);
                        loadStats.MessagesQuote.AddWarning(msg);
                    }
                    else if (ss == tgGAEB.SameStructureReturn.sameExeptLot)
                    {
                        var s = "Die Aufmaßdatei enthält kein Loskennzeichen."
                                + "[nl]Es wurde dennoch versucht, die Daten zuzuordnen.";
                        loadStats.AddWarning(s);
                        tMessage msg = new tMessage("W2016", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", s);
                        loadStats.MessagesQuote.AddWarning(msg);
                    }
                    else if (ss == tgGAEB.SameStructureReturn.sameExeptIndexLhs)
                    {
                        var s = "Die Aufmaßdatei enthält im Gegensatz zum Leistungsverzeichnis Indizes."
                                + "[nl]Es wurde dennoch versucht, die Daten zuzuordnen.";
                        loadStats.AddWarning(s);
                        tMessage msg = new tMessage("W2017", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", s);
                        loadStats.MessagesQuote.AddWarning(msg);
                    }
                    else if (ss == tgGAEB.SameStructureReturn.sameExeptIndexRhs)
                    {
                        var s = "Die Aufmaßdatei enthält im Gegensatz zum Leistungsverzeichnis keine Indizes."
                                + "[nl]Es wurde dennoch versucht, die Daten zuzuordnen.";
                        loadStats.AddWarning(s);
                        tMessage msg = new tMessage("W2017", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "OZ Masken Problem", s);
                        loadStats.MessagesQuote.AddWarning(msg);
                    }

                    // As in the quote path, Merge writes into a separate statistics object that
                    // AddAllStats then folds into loadStats before Positions_loaded is checked.
                    LoadStatistics.LoadStatistics statsPricing = new LoadStatistics.LoadStatistics();
                    var infoQuantities = new InfoClass(statsPricing, null, this._myGAEB.MainFileType, InfoClass.FileLoadedType.x84, InfoClass.GAEBType.none);

                    _myGAEB.Merge(gaebX31, infoQuantities);

                    loadStats.AddAllStats(infoQuantities.LoadStats);

                    // Reports the positions found in the take-off: zero and one are warnings
                    // (W2018, W0019), and more give an info line with the count.
                    if (counters.Left == 0)
                    {
                        string s = "Es wurden keine Positionsdaten gefunden!";
                        loadStats.AddWarning(s);
                        tMessage msg = new tMessage("W2018", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "Keine Positionen", s);
                        loadStats.MessagesQuote.AddWarning(msg);
                    }
                    else if (counters.Left == 1)
                    {
                        string s = "Es wurden nur eine einzige Position gefunden!";
                        loadStats.AddWarning(s);
                        tMessage msg = new tMessage("W0019", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "Wenig Positionen", s);
                        loadStats.MessagesQuote.AddWarning(msg);
                    }
                    else
                    {
                        loadStats.AddInfo("Eingelesene Daten", string.Format("Es wurden Daten zu {0} Positionen eingelesen.", counters.Left));
                    }

                    // Reports how many positions received quantities in the merge, using the same
                    // zero, one and many split as the quote path.
                    if (loadStats.Positions_loaded == 0)
                    {
                        string s = "Es wurden keine Positionsdaten übernommen!";
                        loadStats.AddWarning(s);
                        tMessage msg = new tMessage("W2020", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "Keine Positionen", s);
                        loadStats.MessagesQuote.AddWarning(msg);
                    }
                    else if (loadStats.Positions_loaded == 1)
                    {
                        string s = "Es wurden nur Daten einer einzigen Position übernommen!";
                        loadStats.AddWarning(s);
                        tMessage msg = new tMessage("W2021", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Warning", "Wenig Positionen", s);
                        loadStats.MessagesQuote.AddWarning(msg);
                    }
                    else
                    {
                        loadStats.AddInfo("Zugeordnete Daten", string.Format("Es wurden Daten in {0} Positionen übernommen.", loadStats.Positions_loaded));
                    }

                    // Switches the application into quantity editing. The view is refreshed with
                    // the xam load type, unlike the x84 type used by the quote path.
                    WinGAEBGlobals.CurrentState = State.EditingQuantities;
                    this.UpdateDataContext(loadStats, filePath, this._myGAEB.MainFileType, InfoClass.FileLoadedType.xam, this._myGAEB.GaebFormatType, null);
                }
                else
                {
                    var s = "Fehler beim dazu Laden des Aufmaßes \"" + filePath + "\"" +
                            "[nl]Keine GAEB Daten gelesen.";
                    loadStats.AddFatalError("Ladefehler");
                    loadStats.AddFatalError(s);
                    tMessage msg = new tMessage("E1035", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Error", "Ladefehler", s);
                    loadStats.MessagesQuote.AddError(msg);
                }
            }
            catch (UnauthorizedAccessException eexc)
            {
                var s = "Fehler beim dazu Laden des Aufmaßes \"" + filePath + "\"" +
                        GaebXmlData.StringHelper.Message(eexc, 3);
                loadStats.AddFatalError("Ladefehler");
                loadStats.AddFatalError(s);
                tMessage msg = new tMessage("E1036", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Error", "Ladefehler", s);
                loadStats.MessagesQuote.AddError(msg);
            }
            catch (Exception exc)
            {
                var s = "Fehler beim dazu Laden des Aufmaßes \"" + filePath + "\"" +
                        GaebXmlData.StringHelper.Message(exc, 3);
                loadStats.AddFatalError("Ladefehler");
                loadStats.AddFatalError(s);
                tMessage msg = new tMessage("E1037", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenX31File()", "Error", "Ladefehler", s);
                loadStats.MessagesQuote.AddError(msg);
            }

            return (loadStats);
        }
    }
}
