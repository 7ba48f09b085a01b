/*
 * Numeric tokens for GAEB 90 record types, a struct holding a record type as text, and tree node
 * kinds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WinGAEB.Tools;
using System.Xml.Serialization;

namespace WinGAEB.Import
{
public enum Gaeb90Token
{
    /// <summary>
    /// Numbering starts at 1, so a default-initialised token, zero, matches no member.
    /// </summary>
    error = 1,
    EOF = 2,


    ZAT0 = 3,
    ZAT1 = 4,
    ZAT9 = 5,
    ZA00 = 6,
    ZA01 = 7,
    ZA02 = 8,
    ZA03 = 9,
    ZA04 = 10,
    ZA05 = 11,
    ZA06 = 12,
    ZA07 = 13,
    ZA08 = 14,
    ZA10 = 15,
    ZA11 = 16,
    ZA12 = 17,
    ZA20 = 18,
    ZA21 = 19,
    ZA22 = 20,
    ZA23 = 21,
    ZA24 = 22,
    ZA25 = 23,
    ZA26 = 24,
    ZA27 = 25,
    ZA28 = 26,
    ZA30 = 27,
    ZA31 = 28,
    ZA32 = 29,
    ZA33 = 30,
    ZA34 = 31,
    ZA35 = 32,
    ZA41 = 33,
    ZA42 = 34,
    ZA45 = 35,
    ZA46 = 36,
    ZA47 = 37,
    ZA99 = 38,
    /// <summary>
    /// ZA77 and ZA79 come after ZA99, so token numbers do not follow record-number order.
    /// </summary>
    ZA77 = 39,
    ZA79 = 40,
}


/// <summary>
/// Inside WinGAEB.Import the name ValueType resolves to this struct, not System.ValueType.
/// </summary>
public struct ValueType
{
    public string ZA;  // record name or ZA-Type as string
}
}

namespace WinGAEB.Baum
{
public enum TNode
{
    /// <summary>
    /// Zero makes unbekannt the default of an unset TNode.
    /// </summary>
    unbekannt = 0,
    Ausfuehrungsbeschreibung,
    BeginnLV,
    EndeLV,
    Hinweistext,
    LeitUndUnterbeschreibung,
    LeitUndUnterbeschreibungAusfuehr,
    LeitUndUnterbeschreibungWiederh,
    Lohnaenderung,
    Los,
    Losgruppe,
    LVGruppe,
    Normalbeschreibung,
    NormalbeschreibungWiederh,
    Root,
    STLBBauSchluessel,
    TeilmengeAusZA27,
    Unterknoten,
    VertraglRegel,
    VertraglRegelPage,
    VertraglRegelNachspann,
    VertraglRegelNachspannPage,
    Zeile,
}
}
