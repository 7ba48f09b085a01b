namespace WinGAEB.LoadStatistics
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Xml.Serialization;

   /// <summary>
   /// Quellangabe für die Meldung; es ist entweder eine LV-Position oder eine ganzer Datensatz angegeben.
   /// Soweit möglich, ist immer eine OZ angegeben.
   /// </summary>
   public class tMessageSource
   {
      /// <summary>
      /// Ordnungszahl; falls "Lauf" angegeben ist, soll auch die "<LineNo>"-Angabe gemacht werden 
      /// (ggf. 0-0-0-0 für fehlende Stufen)
      /// </summary>
      public string OZ { get; set; }

      /// <summary>
      /// Ordnungszahl; falls "Lauf" angegeben ist, soll auch die "<LineNo>"-Angabe gemacht werden 
      /// (ggf. 0-0-0-0 für fehlende Stufen)
      /// </summary>
      /// <remarks>
      /// Diese Eigenschaft dient der Serialisierung in einem Subscriber oder S84Adapter. Beide sollen den Originalinhalt der 
      /// xml-Datei unverändert übertragen.
      /// </remarks>
      public string OZ2 { get { return OZ; } set { OZ = value; } }

      /// <summary>
      /// Zeilennummer im GAEB-Dokument; falls "OrdinalNumber" mit der Angabe "Lauf" versorgt wurde, soll an dieser Stelle die 
      /// Angabe der Zeilennummer gemacht werden.
      /// </summary>
      public string LineNo { get; set; }

      /// <summary>
      /// Das Element mit der Fehlermeldung
      /// </summary>
      public string ID { get; set; }

      /// <summary>
      /// Das Element mit der Fehlermeldung
      /// </summary>
      /// <remarks>
      /// Diese Eigenschaft dient der Serialisierung in einem Subscriber oder S84Adapter. Beide sollen den Originalinhalt der 
      /// xml-Datei unverändert übertragen.
      /// </remarks>
      public string ID2 { get { return ID; } set { ID = value; } }

      /// <summary>
      /// All three values start as null, and XmlSerializer writes no element for a null string, so
      /// an unset source adds nothing to the output.
      /// </summary>
      public tMessageSource()
      {
         this.OZ = null;
         this.LineNo = null;
         this.ID = null;
      }

      public tMessageSource(string oz)
         : this()
      {
         this.OZ = oz;
      }

      public tMessageSource(string oz, string id)
         : this()
      {
         this.OZ = oz;
         this.ID = id;
      }

      #region Methods for serialization to xml

      /// <summary>
      /// XmlSerializer calls the ShouldSerialize methods by name. OZ2 is written only in the Plus
      /// version with hyperlinks allowed, and ShouldSerializeOZ returns the opposite, so exactly
      /// one of OZ and OZ2 carries the shared value.
      /// </summary>
      public bool ShouldSerializeOZ2()
      {
         // voller Inhalt in OZ ist nur mit PLUS-Version und wenn Hyperlinks erlaubt sind.
         bool Result = (WinGAEBGlobals.CopyProtection.Plus == true) &&
                       (!(WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.NoHyperlinks)));
         return Result;
      }

      public bool ShouldSerializeOZ()
      {
         return !ShouldSerializeOZ2();
      }

      /// <summary>
      /// ID is written only when OZ is null or empty, and then as ID unless ShouldSerializeID2
      /// chooses ID2. When OZ has content, neither ID element appears.
      /// </summary>
      public bool ShouldSerializeID()
      {
         return String.IsNullOrEmpty(OZ) && !this.ShouldSerializeID2();
      }

      /// <summary>
      /// ID2 needs the same Plus and hyperlink conditions as OZ2, plus an empty OZ.
      /// </summary>
      public bool ShouldSerializeID2()
      {
         // ID nur mit Plus-Version und nur Falls Hyperlinks erlaubt sind.
         bool Result = String.IsNullOrEmpty(OZ) &&
                       (WinGAEBGlobals.CopyProtection.Plus == true) &&
                       (!WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.NoHyperlinks));
         return Result;
      }

      #endregion Methods for serialization to xml

      /// <summary>
      /// Precedence is LineNo, then OZ, then ID. With OZ "01.02" and LineNo "17" the result is
      /// "17"; with none of them set the result is "".
      /// </summary>
      public override string ToString()
      {
         string Source = "";
         if (!String.IsNullOrEmpty(OZ))
         {
            Source = OZ;
         }
         else
         {
            if (!String.IsNullOrEmpty(ID))
            {
               Source = ID;
            }
         }

         if (!String.IsNullOrEmpty(LineNo))
         {
            Source = LineNo;
         }

         return Source;
      }
   }

   /// <summary>
   /// The element is named Message in the serialized output, not tMessage.
   /// </summary>
   [XmlType("Message")]
   public class tMessage
   {
      /// <summary>
      /// Fehlermeldungs-Nummer
      /// </summary>
      public string ErrorNumber { get; set; }

      /// <summary>
      /// Modul
      /// </summary>
      public string Module { get; set; }

      /// <summary>
      /// Klasse der Meldung
      /// </summary>
      public string Class { get; set; }

      /// <summary>
      /// Funktion der der Fehler aufgetreten ist.
      /// </summary>
      public string Function { get; set; }

      /// <summary>
      /// Kategorie der Fehlermeldung
      /// </summary>
      public string Category { get; set; }

      /// <summary>
      /// Kurzbeschreibung der Fehlermeldung
      /// </summary>
      public string ShortDescription { get; set; }

      /// <summary>
      /// Beschreibung der Fehlermeldung in einem Absatz
      /// </summary>
      public string LongDescription { get; set; }

      /// <summary>
      /// Quellangabe für die Meldung; es ist entweder eine LV-Position oder eine ganzer Datensatz angegeben.
      /// </summary>
      public tMessageSource MessageOrigin { get; set; }

      public tMessage()
      {
         this.ErrorNumber = null;
         this.Module = null;
         this.Class = null;
         this.Function = null;
         this.Category = null;
         this.ShortDescription = null;
         this.LongDescription = null;
         this.MessageOrigin = null;
      }

      public tMessage(string errorNumber, string module, string messageClass, string messageFunction,
                      string category, string shortDescription, string longDescription)
         : this(errorNumber, module, messageClass, messageFunction, category, shortDescription, longDescription, null)
      {
      }

      public tMessage(string errorNumber, string module, string messageClass, string messageFunction,
                      string category, string shortDescription, string longDescription, tMessageSource messageOrigin)
      {
         this.ErrorNumber = errorNumber;
         this.Module = module;
         this.Class = messageClass;
         this.Function = messageFunction;
         this.Category = category;
         this.ShortDescription = shortDescription;
         // The "[nl]" marker becomes a single space, so "A[nl]B" is stored as "A B". A null or
         // empty description is stored as null and is left out of the output.
         if (!String.IsNullOrEmpty(longDescription))
         {
            this.LongDescription = longDescription.Replace("[nl]", " ");
         }
         else
         {
            this.LongDescription = null;
         }
         this.MessageOrigin = messageOrigin;
      }
   }

   public class tGaebMessages
   {
      public List<tMessage> Errors { get; set; }

      public List<tMessage> Warnings { get; set; }

      public List<tMessage> Information { get; set; }

      /// <summary>
      /// New containers write the Information list until WritePlusStatistics is cleared.
      /// </summary>
      public tGaebMessages()
      {
         this.Errors = new List<tMessage>();
         this.Warnings = new List<tMessage>();
         this.Information = new List<tMessage>();
         this.WritePlusStatistics = true;
      }

      /// <summary>
      /// The lists are new, but they hold the same tMessage objects as src, so changing a message
      /// changes it in both containers.
      /// </summary>
      public tGaebMessages(tGaebMessages src)
      {
         this.Errors = new List<tMessage>(src.Errors);
         this.Warnings = new List<tMessage>(src.Warnings);
         this.Information = new List<tMessage>(src.Information);
         this.WritePlusStatistics = src.WritePlusStatistics;
      }

      /// <summary>
      /// The Add methods silently ignore null.
      /// </summary>
      public void AddError(tMessage newMessage)
      {
         if (newMessage != null)
         {
            this.Errors.Add(newMessage);
         }
      }

      public void AddErrorOnTop(tMessage newMessage)
      {
         if (newMessage != null)
         {
            // Insert at index 0 puts the message first, until Sort reorders the list by
            // ErrorNumber.
            this.Errors.Insert(0, newMessage);
         }
      }

      public void AddWarning(tMessage newMessage)
      {
         if (newMessage != null)
         {
            this.Warnings.Add(newMessage);
         }
      }

      public void AddInfo(tMessage newMessage)
      {
         if (newMessage != null)
         {
            this.Information.Add(newMessage);
         }
      }

      [XmlIgnore]
      public bool WritePlusStatistics { get; set; }

      /// <summary>
      /// Errors and Warnings are always written; Information is written only when
      /// WritePlusStatistics is true.
      /// </summary>
      public bool ShouldSerializeInformation()
      {
         return WritePlusStatistics == true;
      }

      /// <summary>
      /// Each query is deferred and reads the list it sorts, so it is copied into a new list before
      /// Clear; clearing first would leave the list empty. orderby keeps the order of messages with
      /// equal ErrorNumber, compares the numbers as strings (so "10" comes before "9"), and puts
      /// null first.
      /// </summary>
      public void Sort()
      {
         // alphanumeric
         IEnumerable<tMessage> SortedInformation = from pet in Information
                                                   orderby pet.ErrorNumber
                                                   select pet;
         List<tMessage> SortedInformationList = new List<tMessage>();
         SortedInformationList.AddRange(SortedInformation);
         Information.Clear();
         Information.AddRange(SortedInformationList);

         IEnumerable<tMessage> SortedWarnings = from pet in Warnings
                                                orderby pet.ErrorNumber
                                                select pet;
         List<tMessage> SortedWarningsList = new List<tMessage>();
         SortedWarningsList.AddRange(SortedWarnings);
         Warnings.Clear();
         Warnings.AddRange(SortedWarningsList);

         IEnumerable<tMessage> SortedErrors = from pet in Errors
                                              orderby pet.ErrorNumber
                                              select pet;
         List<tMessage> SortedErrorsList = new List<tMessage>();
         SortedErrorsList.AddRange(SortedErrors);
         Errors.Clear();
         Errors.AddRange(SortedErrorsList);
      }
   }

   /// <summary>
   /// Holds the award and quote messages; the two flags here control serialization and are not
   /// written themselves.
   /// </summary>
   public class tMessages
   {
      public tGaebMessages MessagesAward { get; set; }

      public tGaebMessages MessagesQuote { get; set; }

      [XmlIgnore]
      public bool Write84Data { get; set; }

      private bool _writePlusStatistics;
      [XmlIgnore]
      public bool WritePlusStatistics
      {
         get { return this._writePlusStatistics; }
         // The flag is pushed to both containers only when it changes here, so a container whose
         // own flag was set directly keeps it until this value changes.
         set
         {
            if (value != this._writePlusStatistics)
            {
               this._writePlusStatistics = value;
               this.MessagesAward.WritePlusStatistics = value;
               this.MessagesQuote.WritePlusStatistics = value;
            }
         }
      }

      /// <summary>
      /// Both flags start true, matching the default of each new tGaebMessages.
      /// </summary>
      public tMessages()
      {
         this.MessagesAward = new tGaebMessages();
         this.MessagesQuote = new tGaebMessages();
         this.Write84Data = true;
         this._writePlusStatistics = true;
      }

      /// <summary>
      /// The field is copied without the setter, since the copied containers already carry their
      /// own flags.
      /// </summary>
      public tMessages(tMessages src)
      {
         this.MessagesAward = new tGaebMessages(src.MessagesAward);
         this.MessagesQuote = new tGaebMessages(src.MessagesQuote);
         this.Write84Data = src.Write84Data;
         this._writePlusStatistics = src._writePlusStatistics;
      }

      /// <summary>
      /// Only the quote lists are appended, without removing duplicates, and the award messages of
      /// src are ignored. The tMessage objects are shared with src.
      /// </summary>
      public void AddQuoteStats(tMessages src)
      {
         this.MessagesQuote.Information.AddRange(src.MessagesQuote.Information);
         this.MessagesQuote.Warnings.AddRange(src.MessagesQuote.Warnings);
         this.MessagesQuote.Errors.AddRange(src.MessagesQuote.Errors);
      }
      public void ClearQuoteStats()
      {
         this.MessagesQuote.Information.Clear();
         this.MessagesQuote.Warnings.Clear();
         this.MessagesQuote.Errors.Clear();
      }

      /// <summary>
      /// MessagesQuote is written only when Write84Data is true; MessagesAward is always written.
      /// </summary>
      public bool ShouldSerializeMessagesQuote()
      {
         return Write84Data == true;
      }

   }
}
