namespace WinGAEB.LoadStatistics
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Text;
   using GaebXmlData;

   /// <summary>
   /// Lade- und Prüfstatistik, die jeder Ladevorgang zurückgibt: die Meldungstexte (schwere Fehler, Fehler, Warnungen,
   /// Informationen) und das Validierungsprotokoll (<see cref="tGaebLoadStatistics"/>) mit Dateidaten, Zählern und Meldungen.
   /// </summary>
   public class LoadStatistics
   {
      private readonly List<string> _fatalErrors;
      private readonly List<string> _errors;
      private readonly List<string> _warnings;
      private readonly List<KeyValuePair<string, string>> _info;
      private readonly tGaebLoadStatistics _protocol;

      /// <summary>
      /// The lists and the protocol are created once here and never replaced, so the properties
      /// below never return null. The lists are handed out by reference, so adding through
      /// FatalErrors or Warnings changes this instance.
      /// </summary>
      public LoadStatistics()
      {
         this._fatalErrors = new List<string>();
         this._errors = new List<string>();
         this._warnings = new List<string>();
         this._info = new List<KeyValuePair<string, string>>();
         this._protocol = new tGaebLoadStatistics();
         this.Positions_loaded = 0;
      }

      /// <summary>
      /// Statistik für Meldungen, die niemand auswertet.
      /// </summary>
      public static LoadStatistics GetDummy()
      {
         // Every call returns a new instance, so messages written to one dummy never appear in
         // another.
         return new LoadStatistics();
      }

      #region Meldungstexte

      public List<string> FatalErrors
      {
         get { return this._fatalErrors; }
      }

      public List<string> Errors
      {
         get { return this._errors; }
      }

      public List<string> Warnings
      {
         get { return this._warnings; }
      }

      /// <summary>
      /// Informationen als Paare (Überschrift, Text); gleiche Überschriften werden zusammen angezeigt.
      /// </summary>
      public List<KeyValuePair<string, string>> Info
      {
         get { return this._info; }
      }

      public void AddFatalError(string message)
      {
         this._fatalErrors.Add(message);
      }

      public void AddFatalErrorOnTop(string message)
      {
         // Inserting at index 0 puts this message ahead of all fatal errors added so far, and
         // shifts the whole list on each call.
         this._fatalErrors.Insert(0, message);
      }

      public void AddError(string message)
      {
         this._errors.Add(message);
      }

      public void AddWarning(string message)
      {
         this._warnings.Add(message);
      }

      /// <summary>
      /// Fügt die Warnung nur hinzu, wenn derselbe Text noch nicht vorhanden ist.
      /// </summary>
      /// <returns>true, wenn die Warnung hinzugefügt wurde</returns>
      public bool AddWarningOnce(string message)
      {
         // Contains uses ordinal, case-sensitive string equality. Texts that differ only in case
         // or spacing are therefore both kept.
         if (this._warnings.Contains(message))
         {
            return false;
         }
         this._warnings.Add(message);
         return true;
      }

      public void AddInfo(string key, string message)
      {
         // Duplicate keys are allowed and insertion order is kept, which a dictionary would not
         // do.
         this._info.Add(new KeyValuePair<string, string>(key, message));
      }

      public bool HasFatalErrors()
      {
         return this._fatalErrors.Count > 0;
      }

      public bool HasErrors()
      {
         return this._errors.Count > 0;
      }

      public bool HasWarnings()
      {
         return this._warnings.Count > 0;
      }

      public bool HasInfo()
      {
         return this._info.Count > 0;
      }

      /// <summary>
      /// Anzahl der Positionen, in die beim Zusammenführen Daten übernommen wurden.
      /// </summary>
      public int Positions_loaded { get; set; }

      /// <summary>
      /// Name der zuletzt geladenen Datei (Angebot/Aufmaß vor LV), null wenn keine bekannt ist.
      /// </summary>
      public string Last_file_loaded
      {
         get
         {
            // The additional file's name takes precedence over the LV's. An empty name counts as
            // not set, so an empty string is never returned.
            if (!String.IsNullOrEmpty(this.GaebData.FileInformationQuote.FileName))
            {
               return this.GaebData.FileInformationQuote.FileName;
            }
            if (!String.IsNullOrEmpty(this.GaebData.FileInformationAward.FileName))
            {
               return this.GaebData.FileInformationAward.FileName;
            }
            return null;
         }
      }

      #endregion Meldungstexte

      #region Validierungsprotokoll

      public tGaebLoadStatisticsInfo GaebLoadStatisticsInfo
      {
         get { return this._protocol.GaebLoadStatisticsInfo; }
      }

      public tGaebData GaebData
      {
         get { return this._protocol.GaebData; }
      }

      public tGaebStatistics Statistics
      {
         get { return this._protocol.Statistics; }
      }

      public tMessages Messages
      {
         get { return this._protocol.Messages; }
      }

      /// <summary>
      /// Meldungen zur Hauptdatei (LV)
      /// </summary>
      public tGaebMessages MessagesAward
      {
         get { return this._protocol.Messages.MessagesAward; }
      }

      /// <summary>
      /// Meldungen zur zusätzlich geladenen Datei (Angebot, Aufmaß, Auftrag)
      /// </summary>
      public tGaebMessages MessagesQuote
      {
         get { return this._protocol.Messages.MessagesQuote; }
      }

      /// <summary>
      /// Informationsmeldungen werden nur mit Plus-Lizenz ins Protokoll geschrieben.
      /// </summary>
      public bool WritePlusStatistics
      {
         get { return this._protocol.Messages.WritePlusStatistics; }
         set { this._protocol.Messages.WritePlusStatistics = value; }
      }

      /// <summary>
      /// Daten, Zähler und Meldungen der zusätzlichen Datei werden nur geschrieben, wenn eine geladen wurde.
      /// </summary>
      public bool Write84Data
      {
         get { return this._protocol.Messages.Write84Data; }
         set
         {
            // One setter drives four flags, but the getter reads only the flag on Messages.
            this._protocol.GaebData.Write84Data = value;
            this._protocol.GaebData.Write86Data = value;
            this._protocol.Statistics.Write84Data = value;
            this._protocol.Messages.Write84Data = value;
         }
      }

      #endregion Validierungsprotokoll

      #region Zusammenführen

      /// <summary>
      /// Übernimmt alles aus src: die Meldungstexte, die Anzahl übernommener Positionen, die Meldungen zu beiden Dateien
      /// sowie die Zähler und Dateidaten der zusätzlichen Datei.
      /// </summary>
      public void AddAllStats(LoadStatistics src)
      {
         // Merging an instance into itself is skipped; otherwise every message and the position
         // count would be doubled.
         if (src == null || src == this)
         {
            return;
         }

         this._fatalErrors.AddRange(src._fatalErrors);
         this._errors.AddRange(src._errors);
         this._warnings.AddRange(src._warnings);
         this._info.AddRange(src._info);
         // The counts add up: 12 loaded here plus 5 in src gives 17.
         this.Positions_loaded += src.Positions_loaded;

         // LV messages are appended here. Quote messages, counters and file data are merged by
         // each part's own AddQuoteStats.
         this.MessagesAward.Errors.AddRange(src.MessagesAward.Errors);
         this.MessagesAward.Warnings.AddRange(src.MessagesAward.Warnings);
         this.MessagesAward.Information.AddRange(src.MessagesAward.Information);
         this.Messages.AddQuoteStats(src.Messages);

         this.Statistics.AddQuoteStats(src.Statistics);

         // Dateidaten nur übernehmen, wenn src welche zur zusätzlichen Datei hat
         tGaebFileInformation quote = src.GaebData.FileInformationQuote;
         // Unlike Last_file_loaded, an empty string counts as set here. AddQuoteStats also
         // replaces both totals of this instance with the objects from src.
         if (quote.FileName != null || quote.DataExchangePhase != null || quote.GaebVersion != null)
         {
            this.GaebData.AddQuoteStats(src.GaebData);
         }
      }

      /// <summary>
      /// Zusätzliche Infos zusammenfügen (wie <see cref="AddAllStats"/>).
      /// </summary>
      public void AddRange(LoadStatistics src)
      {
         this.AddAllStats(src);
      }

      /// <summary>
      /// Verwirft Meldungen, Zähler und Dateidaten der zusätzlichen Datei, bevor eine neue dazu geladen wird.
      /// </summary>
      public void ClearQuoteStats()
      {
         this.Messages.ClearQuoteStats();
         // The new array is indexed by (int)CounterTypeEnum and has all entries null. Null entries
         // are left out of the HTML counter table.
         this.Statistics.CounterMapQuote = new tStatisticCounter[(int)CounterTypeEnum.CounterTypeEnumMemberCount];
         // With empty quote information, Last_file_loaded falls back to the LV name.
         // EnrichLoadStatisticsWithData can then fill in the quote name again.
         this.GaebData.FileInformationQuote = new tGaebFileInformation();
      }

      #endregion Zusammenführen

      #region Protokoll aufbereiten

      /// <summary>
      /// Trägt die Daten des geladenen LV (Dateiinformationen, Summen, Lose) in das Protokoll ein.
      /// Bereits eingetragene Dateinamen bleiben erhalten.
      /// </summary>
      public void EnrichLoadStatisticsWithData(tgGAEB gaeb, GAEB_XML_Handler handler)
      {
         tGaebFileInformation award = this.GaebData.FileInformationAward;
         tGaebFileInformation quote = this.GaebData.FileInformationQuote;

         if (handler != null)
         {
            // Names that are already set are kept; the handler only fills gaps. The Name of the
            // info object is preferred over the stored CurrentMainFile string.
            if (String.IsNullOrEmpty(award.FileName))
            {
               award.FileName = handler.CurrentMainFileInfo != null ? handler.CurrentMainFileInfo.Name : handler.CurrentMainFile;
            }
            if (String.IsNullOrEmpty(quote.FileName))
            {
               quote.FileName = handler.CurrentAdditionalFileInfo != null ? handler.CurrentAdditionalFileInfo.Name : handler.CurrentAdditionalFile;
            }
         }

         // The handler's file names are recorded even when no GAEB data is passed.
         if (gaeb == null)
         {
            return;
         }

         FillFileInformation(award, gaeb);
         if (gaeb.GAEBInfo != null)
         {
            award.GaebVersion = tgGAEBInfo.GetVersionString(gaeb.GAEBInfo.Version);
            award.Program = gaeb.GAEBInfo.ProgSystem;
            award.ProgramVersion = gaeb.GAEBInfo.ProgName;
         }
         if (gaeb.Award != null && gaeb.Award.DPSpecified)
         {
            award.DataExchangePhase = StringHelper.GetXMLString(typeof(tgAwardDP).GetMember(gaeb.Award.DP.ToString()));
         }

         // Project, LV name, originator and currency come from the same gaeb for both files. Only
         // version and program come from the *AdditionalFile fields.
         if (!String.IsNullOrEmpty(quote.FileName))
         {
            FillFileInformation(quote, gaeb);
            if (gaeb.GAEBInfo != null)
            {
               quote.GaebVersion = tgGAEBInfo.GetVersionString(gaeb.GAEBInfo.VersionAdditionalFile);
               quote.Program = gaeb.GAEBInfo.ProgSystemAdditionalFile;
               quote.ProgramVersion = gaeb.GAEBInfo.ProgNameAdditionalFile;
            }
         }

         if (gaeb.Award != null && gaeb.Award.BoQ != null && gaeb.Award.BoQ.BoQInfo != null)
         {
            tgBoQInfo boqInfo = gaeb.Award.BoQ.BoQInfo;
            if (boqInfo.TotalsFromLoaded8x != null)
            {
               // Totals read from the file get ReadNotCalculated = true, so TotAfterDisc is always
               // written for them.
               this.GaebData.TotalsRead = (tGaebTotals)boqInfo.TotalsFromLoaded8x;
               this.GaebData.TotalsRead.ReadNotCalculated = true;
            }
            // In a read-only open the calculated totals are not taken over; whatever
            // TotalsCalculated held before stays.
            if (boqInfo.Totals != null && WinGAEBGlobals.CurrentState != State.ReadOnlyFileOpen)
            {
               this.GaebData.TotalsCalculated = (tGaebTotals)boqInfo.Totals;
               this.GaebData.TotalsCalculated.ReadNotCalculated = false;
            }
            if (boqInfo.HasLots() && gaeb.Award.BoQ.BoQBody != null)
            {
               // If there are no lots or no BoQBody, Lots keeps its previous value.
               this.GaebData.Lots = gaeb.Award.BoQ.BoQBody.GetLotDescriptors().ToArray();
            }
         }
      }

      private static void FillFileInformation(tGaebFileInformation info, tgGAEB gaeb)
      {
         info.ProjectName = gaeb.ProjectName;
         // LVLbl is used when LVName is null or empty.
         info.BoQName = !String.IsNullOrEmpty(gaeb.LVName) ? gaeb.LVName : gaeb.LVLbl;
         info.OriginatorName = gaeb.AGName;
         if (gaeb.Award != null)
         {
            if (gaeb.Award.AwardInfo != null)
            {
               info.Currency = gaeb.Award.AwardInfo.Cur;
            }
            if (gaeb.Award.BoQ != null && gaeb.Award.BoQ.BoQInfo != null)
            {
               info.OzMask = tgBoQInfo.GAEB90StyleOzMask(gaeb.Award.BoQ.BoQInfo.BoQBkdn);
               // HasLotsSpecified = true makes HasLots written even when it is false. Without
               // BoQInfo it stays unspecified and the HTML cell stays empty.
               info.HasLots = gaeb.Award.BoQ.BoQInfo.HasLots();
               info.HasLotsSpecified = true;
            }
         }
      }

      /// <summary>
      /// Setzt die Zähler der Info-, Warn- und Fehlermeldungen aus den Meldungslisten.
      /// </summary>
      public void FillStatisticCounters()
      {
         // The counters are overwritten, not added to. Call this after all messages are in, for
         // example after AddAllStats. Calling it twice gives the same result.
         this.Statistics.SetCounterAward(CounterTypeEnum.InfoMessages, this.MessagesAward.Information.Count);
         this.Statistics.SetCounterAward(CounterTypeEnum.Warnings, this.MessagesAward.Warnings.Count);
         this.Statistics.SetCounterAward(CounterTypeEnum.Errors, this.MessagesAward.Errors.Count);
         this.Statistics.SetCounterQuote(CounterTypeEnum.InfoMessages, this.MessagesQuote.Information.Count);
         this.Statistics.SetCounterQuote(CounterTypeEnum.Warnings, this.MessagesQuote.Warnings.Count);
         this.Statistics.SetCounterQuote(CounterTypeEnum.Errors, this.MessagesQuote.Errors.Count);
      }

      public void SortMessages()
      {
         this.MessagesAward.Sort();
         this.MessagesQuote.Sort();
      }

      #endregion Protokoll aufbereiten

      #region Speichern

      /// <summary>
      /// Das Validierungsprotokoll als XML-Text.
      /// </summary>
      public string Serialize()
      {
         return this._protocol.Serialize();
      }

      /// <summary>
      /// Schreibt das Validierungsprotokoll nach file; mit html zusätzlich eine HTML-Aufbereitung (gleicher Name, Endung .html)
      /// in dasselbe Verzeichnis.
      /// </summary>
      public bool SaveToFile(string file, bool html, out Exception exception)
      {
         // exception stays null on success.
         exception = null;
         try
         {
            // UTF8Encoding(false) writes no byte-order mark. An existing file is overwritten.
            File.WriteAllText(file, this._protocol.Serialize(), new UTF8Encoding(false));
            if (html)
            {
               // "protocol.xml" becomes "protocol.html". If this write fails, the XML file has
               // already been written but false is returned.
               File.WriteAllText(Path.ChangeExtension(file, ".html"), this._protocol.ToHtml(), new UTF8Encoding(false));
            }
            return true;
         }
         catch (Exception ex)
         {
            exception = ex;
            // Errors are logged and handed back through exception, never rethrown.
            WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "LoadStatistics::SaveToFile()", ex);
            return false;
         }
      }

      #endregion Speichern
   }
}
