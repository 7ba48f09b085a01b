/*
 * Reads GAEB content handed over as a string, works out its format, and either loads it into the
 * handler's object tree or records why it could not. C_ReadGaebXmlString uses FileType_S to choose
 * a branch: GAEB 90 goes through LoadGAEB90LV_S and tgGAEB.BuildObjectTree, the fallback branch
 * deserializes GAEB XML (or X31), and GAEB 2000, CSV, other XML and unknown content are refused.
 * Every outcome, including caught exceptions, is written into the freshly created _loadStatistics.
 * GetAsGAEB90String exports the current tree as GAEB 90 text via a temporary file. The two static
 * helpers convert text to uppercase hex and back for a given encoding.
 */
using System;
using System.Text;
using WinGAEB.Tools;
using WinGAEB.LoadStatistics;
using System.Windows.Forms;

using GaebXmlData;
using WinGAEB.Import;


namespace WinGAEB
{
    public partial class GAEB_XML_Handler: System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Einlesen eines String für in die Zwischenablage.
        /// </summary>
        /// <param name="input">Das GAEB i.e.R. Zwischenablageinhalt</param>
        /// <returns>some type of gaeb read, which identifies the reader version</returns>
        public InfoClass.GAEBType C_ReadGaebXmlString(string input, string extensionWithDot)
        {
            // Stays none unless one of the two successful branches (GAEB 90 or GAEB XML) sets it,
            // so callers can treat none as "nothing usable loaded", even where a DA84 or X31 tree
            // was kept.
            InfoClass.GAEBType read_type = InfoClass.GAEBType.none;
            // A new statistics object per call, so messages from an earlier load never mix into
            // this one; every branch and both catch blocks report into it.
            _loadStatistics = new WinGAEB.LoadStatistics.LoadStatistics();
            try
            {
                WinGAEBGlobals.FileLog.LogInfo("C_ReadGaebXmlString", "Start");

                int count = input.Length;
                string helpStr = String.Format("Es wurden {0} Zeichen eingelesen.", count);

                _loadStatistics.AddInfo("Eingelesene Daten XML String", helpStr);

                tMessage mes = new tMessage("I3025", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "info", "Eingelesene Zeichen", helpStr, null);
                _loadStatistics.MessagesAward.AddInfo(mes);

                Exception helpEx1 = null;
                // FileType_S reports its failure through the out parameter instead of throwing, so
                // the exception is checked before the returned type is compared with the FILETYPE_
                // constants.
                string fileType = FileType_S(input, out helpEx1);
                if (helpEx1 != null)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Reading string", helpEx1);
                    _loadStatistics.AddFatalError("Ladefehler");
                    string helpStr1;
                    helpStr1 = "Fehler beim Lesen des Inhaltes\"[nl]" + GaebXmlData.StringHelper.Message(helpEx1, 3);
                    _loadStatistics.AddFatalError(helpStr1);

                    tMessage mes1 = new tMessage("E1091", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr1, null);
                    _loadStatistics.MessagesAward.AddError(mes1);
                }
                else if (fileType == FILETYPE_UNKNOWN)
                {
                    WinGAEBGlobals.FileLog.Log(LogLevel.Error, "Reading string", FILETYPE_UNKNOWN);
                    _loadStatistics.AddFatalError("Ladefehler");
                    string helpStr15;
                    helpStr15 = "Fehler beim Lesen des Inhaltes\"[nl]Der Dateityp wird nicht unterstützt.";
                    _loadStatistics.AddFatalError(helpStr15);

                    tMessage mes2 = new tMessage("E1092", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr15, null);
                    _loadStatistics.MessagesAward.AddError(mes2);
                }
                else if (fileType == FILETYPE_GAEB90)
                {
                    Gaeb90Parser d90_input;
                    Exception helpEx3;
                    // The parser is handed _loadStatistics directly, so its own messages land in
                    // the same report as the ones below.
                    LoadGAEB90LV_S(input, out d90_input, out helpEx3, _loadStatistics);
                    if (helpEx3 != null)
                    {
                        WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Opening file", helpEx3);
                        _loadStatistics.AddFatalError("Ladefehler");
                        string helpStr2;
                        helpStr2 = "Fehler beim Lesen des Inhaltes\"[nl]" + GaebXmlData.StringHelper.Message(helpEx3, 3);
                        _loadStatistics.AddFatalError(helpStr2);

                        tMessage mes3 = new tMessage("E1093", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr2, null);
                        _loadStatistics.MessagesAward.AddError(mes3);
                    }
                    else if (d90_input != null)
                    {
                        if (d90_input.Baum != null)
                        {
                            // No real file exists, so a pseudo name is formed from the given
                            // extension, e.g. ".d83" gives "string.d83", and all FileInfo fields
                            // are cleared.
                            this.CurrentMainFile = "string" + extensionWithDot;
                            this.CurrentMainFileInfo = null;
                            this.CurrentAdditionalFile = null;
                            this.CurrentAdditionalFileInfo = null;
                            GaebXmlData.GAEBBuildInfo buildInfo;
                            // buildInfo is only read later for its OzMask, which goes to
                            // UpdateDataContext in the success branch.
                            _myGAEB = tgGAEB.BuildObjectTree(d90_input.Baum, _loadStatistics, out buildInfo);
                            // A phase "84" tree is treated as an additional file: the name moves
                            // to the additional slot, the built tree stays in _myGAEB, but no
                            // state is set, UpdateDataContext is not called and the result stays
                            // none.
                            if (d90_input.Baum.DP() == "84")
                            {
                                this.CurrentMainFile = null;
                                this.CurrentMainFileInfo = null;
                                this.CurrentAdditionalFile = "string" + extensionWithDot;
                                this.CurrentAdditionalFileInfo = null;
                            }
                            else if (_myGAEB == null)
                            {
                                this.CurrentMainFile = null;
                                this.CurrentMainFileInfo = null;
                                this.CurrentAdditionalFile = null;
                                this.CurrentAdditionalFileInfo = null;
                            }
                            else
                            {
                                WinGAEBGlobals.FileLog.LogInfo("Read string", "success!");
                                // Only phase "83" opens price editing; every other GAEB 90 phase
                                // is opened read-only.
                                if (d90_input.Baum.DP() == "83")
                                {
                                    WinGAEBGlobals.CurrentState = State.EditingPrices;
                                }
                                else
                                {
                                    WinGAEBGlobals.CurrentState = State.ReadOnlyFileOpen;
                                }
                                // In this branch the main type is always given as d83 and no
                                // additional file, whatever phase was read.
                                this.UpdateDataContext(_loadStatistics, this.CurrentMainFile, InfoClass.FileLoadedType.d83, InfoClass.FileLoadedType.none, InfoClass.GAEBType.GAEB90, buildInfo.OzMask);
                                WinGAEBGlobals.FileLog.LogInfo("UpdateDataContext success!", this.CurrentMainFile);
                                read_type = InfoClass.GAEBType.GAEB90;
                            }
                        }
                        else
                        {
                            WinGAEBGlobals.FileLog.Log(LogLevel.Error, "Reading string", "No Gaeb90 parser tree object built");
                            _loadStatistics.AddFatalError("Ladefehler");
                            string helpStr3;
                            helpStr3 = "Fehler beim Lesen des Inhaltes\"[nl]Keine Exception, aber auch kein GAEB 90 Baum Objekt.";
                            _loadStatistics.AddFatalError(helpStr3);

                            tMessage mes4 = new tMessage("E1094", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr3, null);
                            _loadStatistics.MessagesAward.AddError(mes4);
                        }
                    }
                    else
                    {
                        WinGAEBGlobals.FileLog.Log(LogLevel.Error, "Read string", "No Gaeb90 parser object built");
                        _loadStatistics.AddFatalError("Ladefehler");
                        string helpStr4; helpStr4 = "Fehler beim Lesen des Inhaltes[nl]Keine exception, aber auch kein Parser Objekt";
                        _loadStatistics.AddFatalError(helpStr4);

                        tMessage mes5 = new tMessage("E1095", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr4, null);
                        _loadStatistics.MessagesAward.AddError(mes5);
                    }

                }
                else if (fileType == FILETYPE_GAEB2000)
                {
                    WinGAEBGlobals.FileLog.Log(LogLevel.Error, "Read string", FILETYPE_GAEB2000);
                    _loadStatistics.AddFatalError("Ladefehler");
                    string helpStr5; helpStr5 = "Fehler beim Lesen des Inhaltes[nl]Der Dateityp GAEB 2000 wird nicht unterstützt.";
                    _loadStatistics.AddFatalError(helpStr5);

                    tMessage mes6 = new tMessage("E1096", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr5, null);
                    _loadStatistics.MessagesAward.AddError(mes6);
                }
                else if (fileType == FILETYPE_OTHERXML)
                {
                    WinGAEBGlobals.FileLog.Log(LogLevel.Error, "Read string", FILETYPE_OTHERXML);
                    _loadStatistics.AddFatalError("Ladefehler");
                    string helpStr6; helpStr6 = "Fehler beim Lesen des Inhaltes[nl]Es ist kein GAEB XML Inhalt.";
                    _loadStatistics.AddFatalError(helpStr6);

                    tMessage mes7 = new tMessage("E1097", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr6, null);
                    _loadStatistics.MessagesAward.AddError(mes7);
                }
                else if (fileType == FILETYPE_GAEBCSV)
                {
                    WinGAEBGlobals.FileLog.Log(LogLevel.Error, "Read string", FILETYPE_GAEBCSV);
                    _loadStatistics.AddFatalError("Ladefehler");
                    string helpStr7; helpStr7 = "Fehler beim Lesen des Inhaltes[nl]Bitte laden Sie diese Datei als Angebot dazu.";
                    _loadStatistics.AddFatalError(helpStr7);

                    tMessage mes8 = new tMessage("E1098", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr7, null);
                    _loadStatistics.MessagesAward.AddError(mes8);
                }
                else
                {
                    // Any type not caught above is treated as GAEB XML and deserialized straight
                    // into _myGAEB.
                    Exception helpEx8;
                    tgGAEB.Deserialize(input, out this._myGAEB, out helpEx8, _loadStatistics);
                    if (helpEx8 != null)
                    {
                        // If GAEB XML fails, an X31 read is tried with its own statistics, so its
                        // messages only join the report when it succeeds; if it fails too, the
                        // original GAEB XML exception helpEx8 is reported, not helpEx81.
                        WinGAEB.LoadStatistics.LoadStatistics helpStats1 = new WinGAEB.LoadStatistics.LoadStatistics();
                        Exception helpEx81 = null;
                        GaebXmlX31Data.tgGAEBQD.Deserialize(input, out this._myGAEBx31, out helpEx81, helpStats1);
                        if (helpEx81 == null)
                        {
                            this.CurrentMainFile = null;
                            this.CurrentMainFileInfo = null;
                            this.CurrentAdditionalFile = "string" + extensionWithDot;
                            this.CurrentAdditionalFileInfo = null;
                            // An X31 result counts as an additional file that needs saving; state,
                            // data context and the returned type are left unchanged.
                            SaveAsNeeded = true;
                            _loadStatistics.AddAllStats(helpStats1);
                        }
                        else
                        {
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Read string", helpEx8);
                            _loadStatistics.AddFatalError("Ladefehler");
                            string helpStr81;
                            helpStr81 = "Fehler beim Lesen des Inhaltes[nl]" +
                                GaebXmlData.StringHelper.Message(helpEx8, 3);
                            _loadStatistics.AddFatalError(helpStr81);
                            string helpStr82;
                            // The first 100 characters of the input are attached for diagnosis;
                            // Math.Min keeps short input in range, e.g. 40 characters are attached
                            // whole.
                            helpStr82 = input.Substring(0, Math.Min(100, input.Length));
                            _loadStatistics.AddFatalError(helpStr82);

                            tMessage mes9 = new tMessage("E1099", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr81, null);
                            _loadStatistics.MessagesAward.AddError(mes9);
                        }
                    }
                    else if (_myGAEB != null)
                    {
                        // A GAEB XML tree becomes the main pseudo file; it is flagged for saving,
                        // and a DA84 part will be saved as a compound.
                        this.CurrentMainFile = "string" + extensionWithDot;
                        this.CurrentMainFileInfo = null;
                        this.CurrentAdditionalFile = null;
                        this.CurrentAdditionalFileInfo = null;
                        this.SaveDA84FileAsCompound = true;
                        SaveAsNeeded = true;
                        // With a backup present the roles are swapped: the backup becomes the main
                        // tree and the tree just read is merged into it as the x84 additional
                        // data.
                        if (this._myGAEB.GAEBBackup != null) // the read file may be unequal to the created xml file
                        {
                            tgGAEB _cur_gaeb = this._myGAEB;
                            this._myGAEB = null;
                            // The backup is cast to tgGAEB; the tree just read is kept in
                            // _cur_gaeb and _help for the merge.
                            this._myGAEB = (tgGAEB)_cur_gaeb.GAEBBackup;

                            tgGAEB _help;
                            _help = _cur_gaeb;
                            // The read tree is detached from the backup it carried, which is now
                            // _myGAEB itself.
                            _cur_gaeb.GAEBBackup = null;
                            // Both trees get their OZ built before Merge, with dummy statistics
                            // instead of _loadStatistics.
                            _myGAEB.BuildOZ(WinGAEB.LoadStatistics.LoadStatistics.GetDummy());
                            _help.BuildOZ(WinGAEB.LoadStatistics.LoadStatistics.GetDummy());
                            WinGAEB.LoadStatistics.LoadStatistics _loadStats = new WinGAEB.LoadStatistics.LoadStatistics();
                            // Merge reports into its own InfoClass statistics, which are copied
                            // into _loadStatistics right after.
                            InfoClass infoO = new InfoClass(_loadStats, null, _myGAEB.MainFileType, InfoClass.FileLoadedType.x84, InfoClass.GAEBType.none);
                            _myGAEB.Merge(_help, infoO);
                            _loadStatistics.AddAllStats(infoO.LoadStats);

                            // After the merge the additional name is fixed to "string.x84"
                            // whatever extension was passed, and SaveAsNeeded is reset to false.
                            this.CurrentAdditionalFile = "string.x84";
                            this.CurrentAdditionalFileInfo = null;
                            SaveDA84FileAsCompound = true;
                            SaveAsNeeded = false;
                        }
                        else if (this._myGAEB.IsDA84() == true)
                        {
                            this.CurrentMainFile = null;
                            this.CurrentMainFileInfo = null;
                            this.CurrentAdditionalFile = "string" + extensionWithDot;
                            this.CurrentAdditionalFileInfo = null;
                            SaveAsNeeded = true;
                        }


                        WinGAEBGlobals.FileLog.LogInfo("Read string", "success!");
                        // The state follows the phase: DA83 allows price editing, DA86 quantity
                        // editing, all others are read-only.
                        if (this._myGAEB.IsDA83() == true)
                        {
                            WinGAEBGlobals.CurrentState = State.EditingPrices;
                        }
                        else if (this._myGAEB.IsDA86() == true)
                        {
                            WinGAEBGlobals.CurrentState = State.EditingQuantities;
                        }
                        else
                        {
                            WinGAEBGlobals.CurrentState = State.ReadOnlyFileOpen;
                        }
                        // The additional type is x84 whenever CurrentAdditionalFile was set above
                        // (backup or DA84 case), none otherwise; the main name is always passed as
                        // "string" plus the extension.
                        this.UpdateDataContext(_loadStatistics, "string" + extensionWithDot, InfoClass.FileLoadedType.x83, this.CurrentAdditionalFile == null ? InfoClass.FileLoadedType.none : InfoClass.FileLoadedType.x84, InfoClass.GAEBType.GAEBXML, null);
                        WinGAEBGlobals.FileLog.LogInfo("UpdateDataContext success!", "string");
                        read_type = InfoClass.GAEBType.GAEBXML;
                    }
                    else
                    {
                        // Deserialization gave neither an exception nor a tree, so the load is
                        // reported as failed.
                        _loadStatistics.AddFatalError("Ladefehler");
                        string helpStr9; helpStr9 = "Fehler beim Lesen des Inhaltes[nl]Keine GAEB Daten gelesen.";
                        _loadStatistics.AddFatalError(helpStr9);

                        tMessage mes10 = new tMessage("E1100", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr9, null);
                        _loadStatistics.MessagesAward.AddError(mes10);
                    }

                }
 
            }
             catch (UnauthorizedAccessException uEx)
            {
                _loadStatistics.AddFatalError("Ladefehler");
                string helpStr;
                helpStr = "Fehler beim Lesen des Inhaltes[nl]" +
                    GaebXmlData.StringHelper.Message(uEx, 3);
                _loadStatistics.AddFatalError(helpStr);
                string helpStr2;
                helpStr2 = input.Substring(0, Math.Min(100, input.Length));
                _loadStatistics.AddFatalError(helpStr2);

                tMessage mes11 = new tMessage("E1101", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr, null);
                _loadStatistics.MessagesAward.AddError(mes11);
            }
             catch (Exception ex)
             {
                 _loadStatistics.AddFatalError("Ladefehler");
                 string helpStr;
                 helpStr = "Fehler beim Lesen des Inhaltes[nl]" +
                     GaebXmlData.StringHelper.Message(ex, 3);
                 _loadStatistics.AddFatalError(helpStr);
                 string helpStr2;
                 helpStr2 = input.Substring(0, Math.Min(100, input.Length));
                 _loadStatistics.AddFatalError(helpStr2);

                 tMessage mes12 = new tMessage("E1102", "GAEB_XML_Handler", "GAEB_XML_Handler", "C_ReadGaebXmlString()", "Error", "Ladefehler", helpStr, null);
                 _loadStatistics.MessagesAward.AddError(mes12);
             }

            return read_type;
        }

        /// <summary>
        /// Exports the current _myGAEB as GAEB 90 text by saving it to a temporary file and reading
        /// that back; the statistics come from GetGAEB90Export, and the result is null when saving
        /// fails or an exception is caught.
        /// </summary>
        public string GetAsGAEB90String(out WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            string output = null;
            // Assigned at once so the out parameter has a value even if an exception is thrown
            // before GetGAEB90Export; callers may get null statistics.
            loadStatistics = null;

            try
            {
                WinGAEBGlobals.FileLog.LogInfo("GetAsGAEB90String", "Start");

                loadStatistics = null;
                Exception helpEx = null;
                GAEB90ExportRootNode export = this._myGAEB.GetGAEB90Export(_vatRateCenter, InfoClassObject.TopLevelAreLots, out loadStatistics);
                // GetTempFileName creates a unique empty file, which SaveToGAEB90File then fills.
                string tempFile = System.IO.Path.GetTempFileName();
                if (export.SaveToGAEB90File(tempFile, out helpEx, loadStatistics))
                {
                    // The file is read back as code page 850 text, and only when saving reported
                    // success; otherwise output stays null.
                    output = System.IO.File.ReadAllText(tempFile, Encoding.GetEncoding("CP850"));
                }
                System.IO.File.Delete(tempFile);
                // Fatal errors from the export take precedence over the save exception; the
                // summary lines are put on top so they come before the detailed messages.
                if (loadStatistics.HasFatalErrors())
                {
                    loadStatistics.AddFatalErrorOnTop("Konvertierung");
                    string helpStr; helpStr = "Schwerer Fehler beim Konvertieren der Ausschreibung.";
                    loadStatistics.AddFatalErrorOnTop(helpStr);

                    tMessage mes = new tMessage("E1109", "GAEB_XML_Handler", "GAEB_XML_Handler", "GetAsGAEB90String()", "Error", "Konvertierung", helpStr, null);
                    loadStatistics.MessagesAward.AddErrorOnTop(mes);
                }
                else if (helpEx != null)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveToGAEB90File", helpEx);
                    loadStatistics.AddFatalErrorOnTop("Konvertierung");
                    string helpStr;
                    helpStr = "Schwerer Fehler beim Konvertieren der Ausschreibung.[nl]" + 
                              GaebXmlData.StringHelper.Message(helpEx, 3);
                    loadStatistics.AddFatalErrorOnTop(helpStr);

                    tMessage mes1 = new tMessage("E1110", "GAEB_XML_Handler", "GAEB_XML_Handler", "GetAsGAEB90String()", "Error", "Konvertierung", helpStr, null);
                    loadStatistics.MessagesAward.AddErrorOnTop(mes1);
                }
                else
                {
                    WinGAEBGlobals.FileLog.LogInfo("GetAsGAEB90String", "success!");
                }

            }
            catch (Exception exx)
            {
                // The exception is only logged; output is returned as set so far, null unless the
                // file had been read back.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "GAEB_XML_Handler::GetAsGAEB90String()", exx);
            }
            return output;
        }

        /// <summary>
        /// Encodes the text with the given encoding and writes each byte as two uppercase hex
        /// digits, e.g. "A" in UTF-8 gives "41"; no preamble is written and the capacity is exactly
        /// two characters per byte.
        /// </summary>
        public static string ConvertStringToHex(
        string input,
        System.Text.Encoding encoding)
        {
            var stringBytes = encoding.GetBytes(input);
            var sb = new StringBuilder(stringBytes.Length * 2);
            foreach (byte b in stringBytes)
            {
                // X2 pads to two digits, e.g. byte 0x0A gives "0A", which ConvertHexToString
                // depends on as it reads fixed pairs.
                sb.AppendFormat("{0:X2}", b);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Inverse of ConvertStringToHex that also accepts a leading encoding preamble: for UTF-8
        /// the preamble EF BB BF is skipped, so "EFBBBF41" has numberChars 8 and preambleLenght 6,
        /// giving one byte 0x41 and the result "A".
        /// </summary>
        public static string ConvertHexToString(string hexInput, System.Text.Encoding encoding)
        {
            int numberChars = hexInput.Length;
            byte[] bytes = encoding.GetPreamble();
            int preambleLenght = 0;
            // BitConverter.ToString gives "EF-BB-BF"; with the dashes removed it is compared
            // case-insensitively, so lowercase hex is matched too.
            if (bytes != null && bytes.Length > 0 && hexInput.StartsWith(BitConverter.ToString(bytes).Replace("-", ""), StringComparison.OrdinalIgnoreCase))
            {
                preambleLenght = bytes.Length * 2;
            }
            // The array holds one byte per hex pair after the preamble, and each pair is parsed
            // from index i with base 16.
            byte[] rawByte = new byte[(numberChars - preambleLenght) / 2];
            for (int i = preambleLenght; i < numberChars; i += 2)
                rawByte[(i - preambleLenght) / 2] = Convert.ToByte(hexInput.Substring(i, 2), 16);
            return encoding.GetString(rawByte);

        }

    }
}
