using System;
using System.Collections.Generic;

namespace WinGAEB
{
  /// <summary>
  /// One GAEB data node (position, structure, text and so on) held in public fields. Optional
  /// values come with an XxxSpecified flag that tells a real value apart from the default 0 or
  /// false.
  /// </summary>
  public class DataPos
  {
    /// <summary>
    /// Default is 0, the value the constructor sets, meaning no node kind has been assigned.
    /// </summary>
    public enum NodeType
    { Default = 0,
      Item,
      Text,
      Node,
      OtherEditable
    }//... NodeType
    /// <summary>
    /// Diese enumeration beschreibt verschiedene Typen von Datenelementen.
    /// </summary>
    [Flags]
    public enum DataElementType
    {
      /// <summary>
      /// Unknown and undefined
      /// </summary>
      None = 0x0000,
      /// <summary>
      /// Leistungsposition
      /// </summary>
      Position = 0x0001,
      /// <summary>
      /// Strukturknoten
      /// </summary>
      Structure = 0x0002,
      /// <summary>
      /// An oberster Stelle angelegter Strukturknoten damit
      /// Alle Element einen Parent haben
      /// </summary>
      TopStructure = 0x0004,
      /// <summary>
      /// Angaben zum Leistungsverzeichnis
      /// </summary>
      HeaderInfo = 0x0008,
      /// <summary>
      /// Eröffnungstext
      /// </summary>
      Preface = 0x0010,
      /// <summary>
      /// Vergabeformular
      /// </summary>
      Trailer = 0x0020,
      /// <summary>
      /// Unterschriftszeile
      /// </summary>
      SignatureLine = 0x0040,
      /// <summary>
      /// Text von "Besondere Ausführungs\sbestimmungen"
      /// </summary>
      StructureRemark = 0x0080,

      /// <summary>
      /// Each member takes its own bit, with LotGrp on 0x100, the next bit after StructureRemark.
      /// This keeps combinations unambiguous, e.g. Structure | TopStructure = 0x6. New members need
      /// a free bit as well.
      /// </summary>
      LotGrp = 0x100
    }//... enum DataElementType

    public enum KostentypType
    {
      /// <summary>
      /// Fix price
      /// </summary>
      fix,
      /// <summary>
      /// Price depends on # of users
      /// </summary>
      variabel
    }// enum KostentypType

    public enum PositionstypType
    {
      EtwasAnderes, // Used for Module "Kundenspez."
      StandardPosition,
      GrundPosition,
      AlternativPosition,
      OptionalePosition
    }//enum PositionstypType

    public enum VatLevel
    {
      None,
      Zero,
      Low,
      Standard
    }//enum enlVatLevel

    /// <summary>
    /// Values combine bitwise, e.g. BTE | QSP = 0xA0. Test single flags with a mask or HasFlag
    /// rather than ==, since several may be set at once.
    /// </summary>
    [Flags]
    public enum POS_FLAG_TYPE
    {
      None = 0x0,
      MarkupPosition = 0x1,
      OptionalwPrice = 0x2,
      OptionalwoPrice = 0x4,
      SumDescription = 0x8,
      SubDescription = 0x10,
      /// <summary>
      /// Bieter muss den Preis um einen Text ergänzen
      /// </summary>
      BTE = 0x20,
      QTD = 0x40,
      /// <summary>
      /// Positionsstellungshinweis unvollständig
      /// </summary>
      QSP = 0x80,
      PSP = 0x100,
      BasePosition = 0x200,
      /// <summary>
      /// Alternativposition vórhanden
      /// </summary>
      AlternPosition = 0x400
    }//enum mytpFlag

    public string PositionsNr;
    /// <summary>
    /// <para>Datenherkunft: 81 "Position-Nummer"
    /// </para>
    /// Identifikation eines Bestandteiles des Bewerbungsantrags durch den Auftraggeber.
    /// </summary>
    public string GenerischePositionsNr;
    /// <summary>
    /// <para>Datenherkunft: 84 "Menge"
    /// </para>
    /// Quantity related to the basis unit of the ordering item, already converted using the conversion factor.
    /// </summary>
    public decimal Menge;
    /// <summary>
    /// Indicator for optional element.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool MengeSpecified;

    /// <summary>
    /// <para>Datenherkunft: 83 "Einheitspreis"
    /// </para>
    /// Currency amount of individual item i.e. item total divided  by quantity, related to the order pricing unit, already   converted using the conversion factor.
    /// </summary>
    public decimal Price;

    /// <summary>
    /// Indicator for optional element.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool PriceSpecified;

    public VatLevel vatLevel;
    public int SplitPriceCount;
    public decimal SplitPrice1;
    /// <summary>
    /// With XmlSerializer, SplitPrice1 is written only when SplitPrice1Specified is true, and
    /// XmlIgnore keeps the flag itself out of the XML. Every XxxSpecified field here pairs with its
    /// value the same way.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool SplitPrice1Specified;
    public decimal SplitPrice2;
    [System.Xml.Serialization.XmlIgnore]
    public bool SplitPrice2Specified;
    public decimal SplitPrice3;
    [System.Xml.Serialization.XmlIgnore]
    public bool SplitPrice3Specified;
    public decimal SplitPrice4;
    [System.Xml.Serialization.XmlIgnore]
    public bool SplitPrice4Specified;
    public decimal SplitPrice5;
    [System.Xml.Serialization.XmlIgnore]
    public bool SplitPrice5Specified;
    public decimal SplitPrice6;
    [System.Xml.Serialization.XmlIgnore]
    public bool SplitPrice6Specified;

    /// <summary>
    /// <para>Datenherkunft: 194  "Mengeneinheit "
    /// </para>
    /// Short description of quantity or measure.
    /// </summary>
    public string ME;

    /// <summary>
    /// <para>Datenherkunft: 430 Zusätzliche Artikelnnummer für Eigenscher
    /// </para>
    /// Eindeutige Artikelnummer des Bieters
    /// </summary>
    public string ArtikelNr;
    /// <summary>
    /// Eindeutige Artikelnummer für den Eigenscher
    /// </summary>
    public string InterneArtikelNr;

    /// <summary>
    /// Artikelnummer
    /// </summary>
    public string Artikel;
    /// <summary>
    /// <para>Datenherkunft: 74 "Beschreibungstext"</para>
    /// Longtext description related to one cost item
    /// </summary>
    public string Artikelbeschreibung;
    /// <summary>
    /// Artikelbeschreibung wird von HTML-DISPLAY "embedded" übermittelt
    /// </summary>
    public string ArtikelbeschreibungAlsHtml;

    /// <summary>
    /// Liefertermin
    /// </summary>
    public string Liefertermin;

    /// <summary>
    /// Preiseinheit
    /// </summary>
    public string Preiseinheit;

    /// <summary>
    /// <para>Datenherkunft: 530 Artikelgruppe und Mussartikel
    /// </para>
    /// Ist das die Leistungsposition ein Muss auf der Allgemeine Liste
    /// </summary>
    public bool Mussposition;

    /// <summary>
    /// Indicator for optional element.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool MusspositionSpecified;

    /// <summary>
    /// <para>Datenherkunft: 47 "Anlagenhinweis"
    /// </para>
    /// Liste der hochzuladenden Dateien
    /// </summary>
    public List<string> DateienHochladen;

    /// <summary>
    /// <para>Datenherkunft: 79 "Positionsstellungshinweis"
    /// </para>
    /// QTD, PSP, ...
    /// </summary>
    public List<string> MarkupOZs;

    /// <summary>
    /// <para>Datenherkunft: 85 "Vertragsformular"
    /// </para>
    /// Gruppennummer eines Vertragsformularpunktes (0..=n)
    /// </summary>
    public string GruppennummerZuordnungszahl;
    /// <summary>
    /// <para>Datenherkunft: 85 "Vertragsformular"
    /// </para>
    /// Laufende Nummer eines Vertragsformularpunktes (0..n)
    /// </summary>
    public string LaufendeNummerZuordnungszahl;

    /// <summary>
    /// Typ der Position
    /// </summary>
    public DataPos.PositionstypType Positionstyp;

    /// <summary>
    /// Indicator for optional element.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool PositionstypSpecified;

    /// <summary>
    /// <para>Datenherkunft: 79 "Positionsstellungshinweis"
    /// </para>
    /// QTD, PSP, ...
    /// </summary>
    public DataPos.POS_FLAG_TYPE PosFlags;

    /// <summary>
    /// Type des Knotens
    /// <para>Default = 0,
    /// Item, Text, Node, OtherEditable
    /// </para>
    /// </summary>
    public DataPos.NodeType nodeType;

    /// <summary>
    /// Hauptsächlicher Typ des Dataelementes; z.B. soll das Allgemeine Kalkulationsblatt
    /// die Hauptstruktur der übermiitelten Kalkulationsknoten nutzen können
    /// </summary>
    public DataPos.DataElementType dataElementType;
    /// <summary>
    /// fix is the enum's zero value, so an unset Kostentyp reads as fix. KostentypSpecified tells
    /// whether it was actually given.
    /// </summary>
    public DataPos.KostentypType Kostentyp;

    [System.Xml.Serialization.XmlIgnore]
    public bool KostentypSpecified;

    /// <summary>
    /// A 0 here is only meaningful when BudgetVergleichspreisSpecified is true.
    /// </summary>
    public decimal BudgetVergleichspreis;
    /// <summary>
    /// Indicator for optional element.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public bool BudgetVergleichspreisSpecified;

    public bool Bietertextergaenzung;
    public string Bieterkommentar;

    public int OwnID;
    public int PrevID;
    /// <summary>
    /// Null, not an empty list, until filled, so readers must null-check it.
    /// </summary>
    public List<BidderComplement> BieterTextergaenzungen;
    public bool Consumed;

    /// <summary>
    /// Every value starts as "absent": numbers are 0 with their Specified flag false, and strings
    /// and lists are null rather than empty. Check the flag before trusting a 0, and null-check the
    /// lists. GenerischePositionsNr is not assigned here and stays null by field default.
    /// </summary>
    public DataPos()
    {
      this.PositionsNr = null;
      this.Menge = 0;
      this.MengeSpecified = false;
      this.Price = 0;
      this.PriceSpecified = false;
      this.vatLevel = VatLevel.None;
      this.SplitPriceCount = 0;
      this.SplitPrice1 = 0;
      this.SplitPrice1Specified = false;
      this.SplitPrice2 = 0;
      this.SplitPrice2Specified = false;
      this.SplitPrice3 = 0;
      this.SplitPrice3Specified = false;
      this.SplitPrice4 = 0;
      this.SplitPrice4Specified = false;
      this.SplitPrice5 = 0;
      this.SplitPrice5Specified = false;
      this.SplitPrice6 = 0;
      this.SplitPrice6Specified = false;
      this.ME = null;
      this.ArtikelNr = null;
      this.InterneArtikelNr = null;
      this.Artikel = null;
      this.Artikelbeschreibung = null;
      this.ArtikelbeschreibungAlsHtml = null;
      this.Liefertermin = null;
      this.Preiseinheit = null;
      this.Mussposition = false;
      this.MusspositionSpecified = false;
      this.DateienHochladen = null;
      this.MarkupOZs = null;
      // The enum's zero value is EtwasAnderes, so without this line a new DataPos would default to
      // EtwasAnderes instead of StandardPosition.
      this.Positionstyp = PositionstypType.StandardPosition;
      this.PositionstypSpecified = false;
      this.PosFlags = POS_FLAG_TYPE.None;
      this.Kostentyp = KostentypType.fix;
      this.KostentypSpecified = false;
      this.BudgetVergleichspreis = 0;
      this.BudgetVergleichspreisSpecified = false;
      this.Bietertextergaenzung = false;
      this.OwnID = 0;
      this.PrevID = 0;
      this.BieterTextergaenzungen = null;
      this.Consumed = false;

      this.nodeType = NodeType.Default;
      this.dataElementType = DataElementType.None;
    }//DataPos()
  }//class DataPos
}//namespace
