namespace WinGAEB.LoadStatistics
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Reflection;
   using System.Xml.Serialization;
   using WinGAEB;

   /// <summary>
   /// Summen eines LV
   /// </summary>
   public class tGaebTotals
   {
      /// <summary>
      /// Netto-Angebotssumme (alt K244) nach Los-Gruppe
      /// </summary>
      public decimal Total { get; set; }
      /// <summary>
      /// By XmlSerializer convention, Total is written only while TotalSpecified is true. XmlIgnore
      /// keeps the flag itself out of the XML. The same pairing applies to every value below.
      /// </summary>
      [XmlIgnore]
      public bool TotalSpecified { get; set; }

      /// <summary>
      /// Rabattbetrag in absoluter Wahrung (alt K052) nach Los-Gruppe
      /// </summary>
      public decimal DiscountAmt { get; set; }
      [XmlIgnore]
      public bool DiscountAmtSpecified { get; set; }

      /// <summary>
      /// Rabatt (alt K038) nach Los-Gruppe
      /// </summary>
      public decimal DiscountPcnt { get; set; }
      [XmlIgnore]
      public bool DiscountPcntSpecified { get; set; }

      /// <summary>
      /// Auftragssumme nach Abzug des Gesamtrabatts (alt K041) Summe über alle Lose
      /// </summary>
      public decimal TotAfterDisc { get; set; }
      [XmlIgnore]
      public bool TotAfterDiscSpecified { get; set; }

      /// <summary>
      /// Summe aus Auftragssummen nach Abzug des Gesamtrabatts nach Losorder
      /// </summary>
      public decimal TotalLSUM { get; set; }
      [XmlIgnore]
      public bool TotalLSUMSpecified { get; set; }

      /// <summary>
      /// Mehrwehrsteuersatz (alt K3011) Summe über alle Lose
      /// </summary>
      public decimal VAT { get; set; }
      [XmlIgnore]
      public bool VATSpecified { get; set; }

      /// <summary>
      /// Mehrwehrsteuerbetrag (alt K306) Summe über alle Lose
      /// </summary>
      public decimal VATAmount { get; set; }
      [XmlIgnore]
      public bool VATAmountSpecified { get; set; }

      /// <summary>
      /// Geasamtsumme netto in absoluter Wahrung (alt K252) Summe über alle Lose
      /// </summary>
      public decimal TotalGross { get; set; }
      [XmlIgnore]
      public bool TotalGrossSpecified { get; set; }

      /// <summary>
      /// Zeigt an, ob Summen errechnet sind bzw. notwendig sind.
      /// Falls Summen berechnet wurden, ist das auch auf true zu setzen.
      /// </summary>
      [XmlIgnore]
      public bool ReadNotCalculated { get; set; }

      /// <summary>
      /// XmlSerializer calls ShouldSerializeTotAfterDisc to decide whether TotAfterDisc is written.
      /// Read totals always write it. Calculated totals write it only with TotAfterDiscSpecified
      /// and a specified non-zero discount: a percent of 3 qualifies, while a percent of 0 and an
      /// amount of 0 do not.
      /// </summary>
      public bool ShouldSerializeTotAfterDisc()
      {
         bool Result = ReadNotCalculated;
         if (TotAfterDiscSpecified)
         {
            if ((DiscountPcntSpecified && DiscountPcnt != 0) ||
                (DiscountAmtSpecified && DiscountAmt != 0))
            {
               Result = true;
            }
         }
         return Result;
      }
   }

   /// <summary>
   /// XmlType fixes the XML type name independently of the class name. Renaming the class keeps the
   /// file format.
   /// </summary>
   [XmlType("GaebLot")]
   public class tGaebLot
   {
      public string OZ { get; set; }

      public string Name { get; set; }

      /// <summary>
      /// Falls Bieterpreise in das LV eintragen werden müssen, dann sind Art und Form dokumentiert:
      /// "NotNecessary" = Eintragen nicht notwendig
      /// "Optional" = Eintragen freigestellt
      /// "Necessary" = Eintragen notwendig
      /// </summary>
      public string BidUpDownReq { get; set; }

      public tGaebTotals TotalsRead { get; set; }

      public tGaebTotals TotalsCalculated { get; set; }
   }

   [XmlType("GaebLotDescriptor")]
   public class tGaebLotDescriptor
   {
      public string OZ { get; set; }

      public string Name { get; set; }
   }

   [XmlType("GaebLotGroup")]
   public class tGaebLotGroup
   {
      public string LotGroupNumber { get; set; }

      /// <summary>
      /// With XmlElement, each lot is written as a repeated GaebLot element directly under the
      /// group, with no wrapping array element.
      /// </summary>
      [XmlElement]
      public tGaebLotDescriptor[] GaebLot { get; set; }

      public tGaebTotals TotalsRead { get; set; }

      public tGaebTotals TotalsCalculated { get; set; }

      public tGaebLotGroup()
      {
         // An empty LotGroupNumber is still written. Null totals and a null lot array are left out
         // of the XML.
         LotGroupNumber = "";
         TotalsRead = null;
         TotalsCalculated = null;
         GaebLot = null;
      }

      public void AddLot(tGaebLotDescriptor newLot)
      {
         if (GaebLot != null)
         {
            // Each add copies the array: adding n lots one by one copies about n²/2 references.
            // Code holding the old array does not see the new lot.
            List<tGaebLotDescriptor> newLots = new List<tGaebLotDescriptor>(GaebLot);
            newLots.Add(newLot);
            GaebLot = newLots.ToArray();
         }
         else
         {
            GaebLot = new tGaebLotDescriptor[1];
            GaebLot[0] = newLot;
         }
      }

      public void CalculateTotals()
      {
         if (GaebLot != null)
         {
         }
      }
   }

   public class tGaebFileInformation
   {
      /// <summary>
      /// Name der Datei im Filesystem
      /// </summary>
      public string FileName { get; set; }

      /// <summary>
      /// Revisionsstand des XSD-Schemas, auf deren Basis die Datei überprüft wird
      /// </summary>
      public string GaebVersion { get; set; }

      /// <summary>
      /// Name des Programms, mit dem die GAEB-Datei geschrieben wurde (entsprechend <Prg>-Angabe in der GAEB-Datei)
      /// </summary>
      public string Program { get; set; }

      /// <summary>
      /// Versionsangabe des Programms, mit dem die GAEB-Datei geschrieben wurde (entsprechend <PrgRelease>-Angabe in der GAEB-Datei)
      /// </summary>
      public string ProgramVersion { get; set; }

      /// <summary>
      /// Ordnungszahlmaske
      /// </summary>
      public string OzMask { get; set; }

      /// <summary>
      /// Datenaustauschphase des GAEB-Datensatzes
      /// </summary>
      public string DataExchangePhase { get; set; }

      /// <summary>
      /// Name desjenigen, der die Datei erstellt hat
      /// </summary>
      public string OriginatorName { get; set; }

      /// <summary>
      /// Bezeichnung des Projekts
      /// </summary>
      public string ProjectName { get; set; }

      /// <summary>
      /// Bezeichnung des LVs
      /// </summary>
      public string BoQName { get; set; }

      /// <summary>
      /// ISO-3-Zeichen-String der Währung
      /// </summary>
      public string Currency { get; set; }

      public bool HasLots { get; set; }
      [XmlIgnore]
      public bool HasLotsSpecified { get; set; }

      /// <summary>
      /// Falls Bieterpreise in das LV eintragen werden müssen, dann sind Art und Form dokumentiert:
      /// "NotNecessary" = Eintragen nicht notwendig
      /// "Optional" = Eintragen freigestellt
      /// "Necessary" = Eintragen notwendig
      /// </summary>
      public string BidUpDownReq { get; set; }
   }

   public class tGaebData
   {
      public tGaebFileInformation FileInformationAward { get; set; }

      public tGaebFileInformation FileInformationQuote { get; set; }

      public tGaebTotals TotalsRead { get; set; }

      public tGaebTotals TotalsCalculated { get; set; }

      public tGaebLot[] Lots { get; set; }

      public tGaebLotGroup[] LotGroups { get; set; }

      /// <summary>
      /// The Write flags never reach the XML; they only steer the ShouldSerialize methods below.
      /// </summary>
      [XmlIgnore]
      public bool Write84Data { get; set; }

      [XmlIgnore]
      public bool Write86Data { get; set; }

      public tGaebData()
      {
         // Every part is created here, so LoadStatistics can dereference file information and
         // totals without null checks.
         this.FileInformationAward = new tGaebFileInformation();
         this.FileInformationQuote = new tGaebFileInformation();

         this.TotalsRead = new tGaebTotals();
         this.TotalsRead.ReadNotCalculated = true;

         this.TotalsCalculated = new tGaebTotals();
         this.TotalsCalculated.ReadNotCalculated = false;

         this.Lots = null;
         this.LotGroups = null;

         // By default everything is written, until LoadStatistics.Write84Data is set to false.
         this.Write84Data = true;
         this.Write86Data = true;
      }

      /// <summary>
      /// This constructor shares references rather than copying them. File information, totals and
      /// arrays are the same objects as in src, and a null src throws NullReferenceException.
      /// </summary>
      public tGaebData(tGaebData src)
      {
         this.FileInformationAward = src.FileInformationAward;
         this.FileInformationQuote = src.FileInformationQuote;
         this.TotalsRead = src.TotalsRead;
         this.TotalsCalculated = src.TotalsCalculated;
         this.Lots = src.Lots;
         this.LotGroups = src.LotGroups;
         this.Write84Data = src.Write84Data;
         this.Write86Data = src.Write86Data;
      }

      public void AddQuoteStats(tGaebData src)
      {
         // The quote file information and both totals become src's objects; the LV file
         // information is kept.
         this.FileInformationQuote = src.FileInformationQuote;
         this.TotalsRead = src.TotalsRead;
         this.TotalsCalculated = src.TotalsCalculated;
         if (this.Lots != null && src.Lots != null)
         {
            foreach (tGaebLot the_source_tGaebLot in this.Lots)
            {
            }
         }
         if (this.LotGroups != null && src.LotGroups != null)
         {
            foreach (tGaebLotGroup the_source_tGaebLotGroup in this.LotGroups)
            {
            }
         }
      }

      /// <summary>
      /// The LV file information has no such method, so it is always written. Quote data, totals,
      /// lots and lot groups are written while either flag is true.
      /// </summary>
      public bool ShouldSerializeFileInformationQuote()
      {
         return (Write84Data == true || Write86Data == true);
      }

      public bool ShouldSerializeTotalsRead()
      {
         return (Write84Data == true || Write86Data == true);
      }

      public bool ShouldSerializeTotalsCalculated()
      {
         return (Write84Data == true || Write86Data == true);
      }

      public bool ShouldSerializeLots()
      {
         return (Write84Data == true || Write86Data == true);
      }

      public bool ShouldSerializeLotGroups()
      {
         return (Write84Data == true || Write86Data == true);
      }
   }

   public class tGaebLoadStatisticsInfo
   {
      /// <summary>
      /// Gibt die Release-Nummer in der Form P.M an. Hier ist "P" die Major Release-Nummer. Die Release-Nummer wird erhöht, wenn 
      /// eine Veränderung der Datei-Definition erfolgt (neue, gelöschte oder geänderte Elemente), mit der die Analyse der 
      /// Meldungsdatei aufhört zu funktionieren. "M" ist die Release-Nummer, die die Minor Release-Subversion anzeigt. M wird erhöht, 
      /// wenn eine Ergänzung erfolgt (Empfehlungen), die keinen unmittelbaren Einfluss auf das funktionale Handling der Meldungsdatei 
      /// hat. Das Konzept bietet somit die Möglichkeit, auf Änderungen der Meldungsdatei verschieden reagieren zu können. 
      /// Durch die Versionierung wird außerdem ermöglicht, zu dokumentieren, welcher Version der Meldungsdatei 
      /// ein bestimmtes Fehlermanagement unterstützt.
      /// </summary>
      public string Version { get; set; }

      /// <summary>
      /// Datum und Uhrzeit der Erzeugung des Dokuments
      /// </summary>
      [XmlIgnore]
      DateTime CreationDateTime { get; set; }
      [XmlElement("Date")]
      public string DateString
      {
         // "HH" is the 24-hour clock; the date and the time are written as separate elements.
         get { return CreationDateTime.ToString("yyyy-MM-dd"); }
         // Parse replaces the whole value, including any time set before. It uses the current
         // culture and throws on text it cannot read.
         set { CreationDateTime = DateTime.Parse(value); }
      }
      [XmlElement("Time")]
      public string TimeString
      {
         get { return CreationDateTime.ToString("HH:mm:ss"); }
         // The date already set is kept, so Time must be applied after Date. Date is declared
         // first, so it is read first.
         set { CreationDateTime = CreationDateTime.Date + DateTime.Parse(value).TimeOfDay; }
      }

      /// <summary>
      /// Name des Programms das die Statistikdaten erzeugt hat
      /// (3-00/ab 2003-11 Releasenummer in Deutung nach SP.MP; Sample: MDOwner v373 macro engine v192) und Release
      /// 4.0 MDOwner v373 macro engine v197 # Plausibilitätsprüfung v7
      /// Punkt Numerus signalisiert Nachkommauflösung.
      /// </summary>
      public string ProgName { get; set; }

      /// <summary>
      /// Lizenzangabe (frei gestaltbar, oder NULL)
      /// </summary>
      public string Licensee { get; set; }

      /// <summary>
      /// Protokollvariante des dokumentierten LV-Austausches (Not necessary = Keine Angaben notwendig; Original = Original-Austausch; Retouren = Retouren-Austausch)
      /// </summary>
      public string ProtocolVariant { get; set; }

      public tGaebLoadStatisticsInfo()
      {
         this.Version = "1.0";
         // The creation time is local time.
         this.CreationDateTime = DateTime.Now;
         var codeBase = Assembly.GetExecutingAssembly().GetName().Version;
         this.ProgName = "wingaeb xml Version " + codeBase.ToString();
         this.Licensee = null;
         this.ProtocolVariant = null;
      }

      public tGaebLoadStatisticsInfo(tGaebLoadStatisticsInfo src)
      {
         this.Version = src.Version;
         this.CreationDateTime = src.CreationDateTime;
         this.ProgName = src.ProgName;
         this.Licensee = src.Licensee;
         this.ProtocolVariant = src.ProtocolVariant;
      }
   }
}
