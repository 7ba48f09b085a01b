/*
 * Counts GAEB load statistics in two fixed maps of 24 counters each, one for the award data and
 * one for the quote data, with each counter stored at the index given by its CounterTypeEnum value
 * cast to int. Callers create counters lazily through the Init, Increase and Set methods, read
 * award counts back through GetCounterAward, and can take over the quote map of another instance
 * with AddQuoteStats. The static name and description lookups turn a counter type into German
 * display text. Write84Data decides through the XmlSerializer ShouldSerialize pattern whether the
 * quote map is written.
 */
namespace WinGAEB.LoadStatistics
{
   using System.Xml.Serialization;

   public class tGaebStatistics
   {
      /// <summary>
      /// Slots stay null until a counter of that type is initialized, increased or set, so a null
      /// slot means the counter was never touched, which is different from a count of 0.
      /// </summary>
      public tStatisticCounter[] CounterMapAward { get; set; }

      public tStatisticCounter[] CounterMapQuote { get; set; }

      /// <summary>
      /// Not serialized itself; an instance created by the XmlSerializer through the parameterless
      /// constructor therefore starts with true.
      /// </summary>
      [XmlIgnore]
      public bool Write84Data { get; set; }

      public tGaebStatistics()
      {
         // Every method indexes these arrays by the enum's int value, so a type whose value lies
         // outside 0 to 23 throws IndexOutOfRangeException.
         this.CounterMapAward = new tStatisticCounter[24];
         this.CounterMapQuote = new tStatisticCounter[24];
         this.Write84Data = true;
      }

      /// <summary>
      /// Builds a separate instance whose maps hold new counter objects, so increasing a counter
      /// here does not change the source's counter object.
      /// </summary>
      public tGaebStatistics(tGaebStatistics src)
      {
         // With a null source, nothing is assigned: both maps stay null and Write84Data stays
         // false, unlike the parameterless constructor.
         if (src != null)
         {
            this.CounterMapAward = new tStatisticCounter[24];
            // Reads exactly 24 slots of the source, so the source arrays must be at least that
            // long; null slots are left null in the new array.
            for (int MapCounter = 0; MapCounter < 24; MapCounter = MapCounter + 1)
            {
               if (src.CounterMapAward[MapCounter] != null)
               {
                  this.CounterMapAward[MapCounter] = new tStatisticCounter(src.CounterMapAward[MapCounter]);
               }
            }

            this.CounterMapQuote = new tStatisticCounter[24];
            for (int mapQuoteCounter = 0; mapQuoteCounter < 24; mapQuoteCounter = mapQuoteCounter + 1)
            {
               if (src.CounterMapQuote[mapQuoteCounter] != null)
               {
                  this.CounterMapQuote[mapQuoteCounter] = new tStatisticCounter(src.CounterMapQuote[mapQuoteCounter]);
               }
            }

            this.Write84Data = src.Write84Data;
         }
      }

      /// <summary>
      /// Returns the short German label for a counter type; a value not handled by any case falls
      /// through to the empty string set before the switch.
      /// </summary>
      public static string GetCounterName(CounterTypeEnum type)
      {
         string Result = "";

         switch (type)
         {
            // Undefined gets a placeholder label here, while GetCounterDescription returns the
            // empty string for it.
            case CounterTypeEnum.Undefined:
               Result = "Platzhalter";
               break;
            case CounterTypeEnum.PositionsInFile:
               Result = "Anzahl Positionen in Datei";
               break;
            case CounterTypeEnum.PositionsTotal:
               Result = "Anzahl Positionen geladen";
               break;
            case CounterTypeEnum.PositionPricesNotNull:
               Result = "Bepreiste Positionen";
               break;
            case CounterTypeEnum.PositionPricesNull:
               Result = "Mit 0 bepreiste Positionen";
               break;
            case CounterTypeEnum.PositionPricesEmpty:
               Result = "Nicht bepreiste Positionen";
               break;
            case CounterTypeEnum.PositionsQTBDTotal:
               Result = "Positionen mit freier Menge";
               break;
            case CounterTypeEnum.PositionsQTBDNotNull:
               Result = "Freie Mengen angegeben";
               break;
            case CounterTypeEnum.PositionsQTBDNull:
               Result = "Freie Mengen mit 0 angegeben";
               break;
            case CounterTypeEnum.PositionsQTBDEmpty:
               Result = "Freie Mengen ohne Angabe";
               break;
            case CounterTypeEnum.PositionsWithoutQty:
               Result = "Positionen ohne Menge";
               break;
            case CounterTypeEnum.PositionsWithoutUnit:
               Result = "Positionen ohne Einheit";
               break;
            case CounterTypeEnum.PositionsBidderComplementTotal:
               Result = "Positionen mit Bietertextergänzungen";
               break;
            case CounterTypeEnum.PositionsBidderComplementNotNull:
               Result = "Vollständig ausgefüllte Bietertextergänzungen";
               break;
            case CounterTypeEnum.PositionsBidderComplementEmpty:
               Result = "Nicht ausgefüllte Bietertextergänzungen";
               break;
            case CounterTypeEnum.PositionsBidderCommentNotNull:
               Result = "Anzahl Bieterkommentare";
               break;
            case CounterTypeEnum.InfoMessages:
               Result = "Informative Meldungen";
               break;
            case CounterTypeEnum.Warnings:
               Result = "Warnmeldungen";
               break;
            case CounterTypeEnum.Errors:
               Result = "Fehlermeldungen";
               break;
            case CounterTypeEnum.ReducePositionsTotal:
               Result = "Reduzierte Positionen";
               break;
            case CounterTypeEnum.ReducePositionsGraficRemoved:
               Result = "Gelöschte Grafiken";
               break;
            case CounterTypeEnum.ReducePositionsTableRemoved:
               Result = "Umformatierte Tabellen";
               break;
            case CounterTypeEnum.PositionsQtyDetermTotal:
               Result = "Abgerechnete Positionen";
               break;
            case CounterTypeEnum.PositionsQtyDetermComment:
               Result = "Messtexte (Erfassungskommentare)";
               break;
         }

         return Result;
      }

      /// <summary>
      /// Returns the longer German explanation for a counter type; like GetCounterName, any value
      /// without a case yields the empty string.
      /// </summary>
      public static string GetCounterDescription(CounterTypeEnum type)
      {
         string Result = "";

         switch (type)
         {
            case CounterTypeEnum.Undefined:
               Result = "";
               break;
            case CounterTypeEnum.PositionsInFile:
               Result = "Anzahl Positionen in Datei";
               break;
            case CounterTypeEnum.PositionsTotal:
               Result = "Anzahl Positionen geladen";
               break;
            case CounterTypeEnum.PositionPricesNotNull:
               Result = "Anzahl Positionen mit Preisangabe";
               break;
            case CounterTypeEnum.PositionPricesNull:
               Result = "Anzahl Positionen mit Preisangabe gleich 0,00";
               break;
            case CounterTypeEnum.PositionPricesEmpty:
               Result = "Anzahl Positionen ohne Preisangabe";
               break;
            case CounterTypeEnum.PositionsQTBDTotal:
               Result = "Anzahl Positionen mit Kennzeichen \"freie Menge\"";
               break;
            case CounterTypeEnum.PositionsQTBDNotNull:
               Result = "Anzahl Positionen \"freie Menge\" mit ausgefüllter Menge";
               break;
            case CounterTypeEnum.PositionsQTBDNull:
               Result = "Anzahl Positionen \"freie Menge\" mit Menge gleich 0.00";
               break;
            case CounterTypeEnum.PositionsQTBDEmpty:
               Result = "Anzahl Positionen \"freie Menge\" mit nicht ausgefüllter Menge";
               break;
            case CounterTypeEnum.PositionsWithoutQty:
               Result = "Anzahl Positionen ohne Menge - außer \"freie Menge\"";
               break;
            case CounterTypeEnum.PositionsWithoutUnit:
               Result = "Anzahl Positionen ohne Einheit";
               break;
            case CounterTypeEnum.PositionsBidderComplementTotal:
               Result = "Anzahl Elemente mit Bietertextergänzung(en)";
               break;
            case CounterTypeEnum.PositionsBidderComplementNotNull:
               Result = "Anzahl Elemente mit ausgefüllter Bietertextergänzung";
               break;
            case CounterTypeEnum.PositionsBidderComplementEmpty:
               Result = "Anzahl Elemente mit mind. einer nicht ausgefüllten Bietertextergänzung";
               break;
            case CounterTypeEnum.PositionsBidderCommentNotNull:
               Result = "Anzahl Elemente mit Bieterkommentar";
               break;
            case CounterTypeEnum.InfoMessages:
               Result = "Anzahl der Info Meldungen im Meldungsteil der Statistiken";
               break;
            case CounterTypeEnum.Warnings:
               Result = "Anzahl der Warnungen im Meldungsteil der Statistiken";
               break;
            case CounterTypeEnum.Errors:
               Result = "Anzahl der Fehlermeldungen im Meldungsteil der Statistiken";
               break;
            case CounterTypeEnum.ReducePositionsTotal:
               Result = "Anzahl der reduzierten Positionen";
               break;
            case CounterTypeEnum.ReducePositionsGraficRemoved:
               Result = "Anzahl der gelöschten Grafiken";
               break;
            case CounterTypeEnum.ReducePositionsTableRemoved:
               Result = "Anzahl der umformatierten Tabellen";
               break;
            case CounterTypeEnum.PositionsQtyDetermTotal:
               Result = "Anzahl der abgerechnete Positionen";
               break;
            case CounterTypeEnum.PositionsQtyDetermComment:
               Result = "Anzahl der Positionen mit Messtext";
               break;
         }

         return Result;
      }

      /// <summary>
      /// Adds one to an award counter and returns the new count, creating the counter on first use.
      /// For example, the first call for PositionsTotal creates it with 0, sets it to 1 and returns
      /// 1; a second call reads 1 and returns 2.
      /// </summary>
      public int IncreaseCounterAward(CounterTypeEnum counterTypeToIncrease)
      {
         int baseValue = 0;
         int increasedValue = 0;

         // Creating the counter with baseValue 0 before the shared increment below lets both
         // branches use the same code path.
         if (this.CounterMapAward[(int)counterTypeToIncrease] == null)
         {
            this.CounterMapAward[(int)counterTypeToIncrease] = new tStatisticCounter(counterTypeToIncrease,
                                                                                     baseValue);
         }
         else
         {
            baseValue = this.CounterMapAward[(int)counterTypeToIncrease].Count;
         }

         increasedValue = baseValue + 1;
         this.CounterMapAward[(int)counterTypeToIncrease].Count = increasedValue;

         return increasedValue;
      }

      /// <summary>
      /// Creates the award counter with the given value or overwrites the existing count; unlike
      /// InitCounterAward, an existing count is replaced.
      /// </summary>
      public void SetCounterAward(CounterTypeEnum counterType, int value)
      {
         if (this.CounterMapAward[(int)counterType] == null)
         {
            this.CounterMapAward[(int)counterType] = new tStatisticCounter(counterType, value);
         }
         else
         {
            this.CounterMapAward[(int)counterType].Count = value;
         }
      }

      /// <summary>
      /// Returns null when the award counter was never created, so callers can tell an untouched
      /// counter from one that holds 0.
      /// </summary>
      public int? GetCounterAward(CounterTypeEnum counterType)
      {
         int? Result = null;

         if (this.CounterMapAward[(int)counterType] != null)
         {
            Result = this.CounterMapAward[(int)counterType].Count;
         }

         return Result;
      }

      /// <summary>
      /// Same create-or-overwrite rule as SetCounterAward, applied to the quote map.
      /// </summary>
      public void SetCounterQuote(CounterTypeEnum counterType, int value)
      {
         if (this.CounterMapQuote[(int)counterType] == null)
         {
            this.CounterMapQuote[(int)counterType] = new tStatisticCounter(counterType, value);
         }
         else
         {
            this.CounterMapQuote[(int)counterType].Count = value;
         }
      }

      /// <summary>
      /// Same steps as IncreaseCounterAward on the quote map: a missing counter is created with 0
      /// and then raised, so the first call returns 1.
      /// </summary>
      public int IncreaseCounterQuote(CounterTypeEnum counterTypeToIncrease)
      {
         int baseValue = 0;
         int increasedValue = 0;

         if (this.CounterMapQuote[(int)counterTypeToIncrease] == null)
         {
            this.CounterMapQuote[(int)counterTypeToIncrease] = new tStatisticCounter(counterTypeToIncrease,
                                                                                     baseValue);
         }
         else
         {
            baseValue = this.CounterMapQuote[(int)counterTypeToIncrease].Count;
         }

         increasedValue = baseValue + 1;
         this.CounterMapQuote[(int)counterTypeToIncrease].Count = increasedValue;

         return increasedValue;
      }

      /// <summary>
      /// Ensures an award counter exists with 0 without touching an existing count, so
      /// GetCounterAward returns 0 instead of null and the entry is present when the map is
      /// serialized.
      /// </summary>
      public void InitCounterAward(CounterTypeEnum counterTypeToInitialize)
      {
         if (this.CounterMapAward[(int)counterTypeToInitialize] == null)
         {
            this.CounterMapAward[(int)counterTypeToInitialize] = new tStatisticCounter(counterTypeToInitialize,
                                                                                       0);
         }
      }

      /// <summary>
      /// Quote-map counterpart of InitCounterAward; a counter that already exists keeps its count.
      /// </summary>
      public void InitCounterQuote(CounterTypeEnum counterTypeToInitialize)
      {
         if (this.CounterMapQuote[(int)counterTypeToInitialize] == null)
         {
            this.CounterMapQuote[(int)counterTypeToInitialize] = new tStatisticCounter(counterTypeToInitialize,
                                                                                       0);
         }
      }
      /// <summary>
      /// Takes over the quote counters of another instance: each slot the source has filled is
      /// replaced by a new counter built from the source's entry, slots null in the source keep
      /// their current value here, and the award map is not touched.
      /// </summary>
      public void AddQuoteStats(tGaebStatistics src)
      {
         for (int MapCounterQuote = 0; MapCounterQuote < 24; MapCounterQuote = MapCounterQuote + 1)
         {
            // Replaces the slot rather than adding the source count to an existing count, so a
            // quote counter of 3 here and 5 in the source ends at whatever the new counter built
            // from the source holds.
            if (src.CounterMapQuote[MapCounterQuote] != null)
            {
               this.CounterMapQuote[MapCounterQuote] = new tStatisticCounter(src.CounterMapQuote[MapCounterQuote]);
            }
         }
      }

      /// <summary>
      /// Called by the XmlSerializer to decide whether CounterMapQuote is written; with Write84Data
      /// false the quote map is omitted, while CounterMapAward has no such method and is always
      /// written.
      /// </summary>
      public bool ShouldSerializeCounterMapQuote()
      {
         return Write84Data == true;
      }

   }
}
