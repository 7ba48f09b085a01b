/// <summary>
/// Offsets are zero-based columns of one fixed-width record. A field covers First through First +
/// Length - 1, and fields are packed end to end: ANZEP starts at 2 with length 1, so BEZEITAN
/// starts at 3. Changing a Length means moving every later First in the same enum.
/// </summary>
public enum DetailLocations06
{
    ANZEP_First = 2,
    ANZEP_Length = 1,
    BEZEITAN_First = 3,
    /// <summary>
    /// Several members share the value 14. Enum.ToString or GetName on a shared value may return
    /// any of those names, so use these members only as numbers.
    /// </summary>
    BEZEITAN_Length = 14,
    /// <summary>
    /// The five 14-column text fields start at 3, 17, 31, 45 and 59, and BEZEPAN4 ends at column
    /// 72.
    /// </summary>
    BEZEPANl_First = 17,
    BEZEPANl_Length = 14,
    BEZEPAN2_First = 31,
    BEZEPAN2_Length = 14,
    BEZEPAN3_First = 45,
    BEZEPAN3_Length = 14,
    BEZEPAN4_First = 59,
    BEZEPAN4_Length = 14,
}
public enum DetailLocations07
{
    KOSTENNR_First = 2,
    KOSTENNR_Length = 9,
    LOKALIT_First = 11,        // Ort, Bezeichnung bzw. Art der Baumaßnahme, der
    LOKALIT_Length = 20,        // örtlichen Ausführung, des Einbuapunktes u. a.
    /// <summary>
    /// These are the same fields as DetailLocations27 without MENGEMIN and TEILMENG. LOKALNR
    /// therefore starts at 31 here but at 43 there, and offsets cannot be copied between the two.
    /// </summary>
    LOKALNR_First = 31,
    LOKALNR_Length = 12,
    DATUM_First = 43,
    DATUM_Length = 8,
    /// <summary>
    /// LBKE ends at column 53, and nothing is mapped from 54 up to SATZNR at 74.
    /// </summary>
    LBKE_First = 51,
    LBKE_Length = 3,
}
public enum DetailLocations08
{
    WAEKU_First = 2,
    WAEKU_Length = 6,
    /// <summary>
    /// WAEBEZ covers columns 8 to 57 (8 + 50 = 58).
    /// </summary>
    WAEBEZ_First = 8,
    WAEBEZ_Length = 50,
}
public enum DetailLocations10
{
    LOSNR_First = 2,
    LOSNR_Length = 2,
    LOSBEZ_First = 4,        // Kurzbezeichnung des Loses im Original, z.B. Bauleistungen am
    LOSBEZ_Length = 40,        // Bauwerk
}
public enum DetailLocations11
{
    OZ_First = 2,              // Ordnungszahl des LV-Teils bzw. der Stelle ausgefüllt oder ohne Eintrag
    OZ_Length = 9,
    LVGRART_First = 11,        // Art der LV-Gruppe ausgefüllt oder ohne Eintrag (näher DIN 276, 277,
    LVGRART_Length = 1,        // 1035)
    ZZV_First = 12,        // zentraler Zeichnungsverweis (entfällt im Handel)
    ZZV_Length = 4,
    KENNWORT_First = 16,        // Kennwort im Original, z.B. Überschrift der LV-Gruppe (falls vorhanden
    KENNWORT_Length = 14,        // und nicht 0)
}
public enum DetailLocations12
{
    LVGRBEZ_First = 2,
    LVGRBEZ_Length = 40,        // Bezeichnung der LV-Gruppe im Original
}
public enum DetailLocations20
{
    /// <summary>
    /// DetailLocations42 has the same TA, TB, TEXTSYST and STLNR run, but it starts at 41 in
    /// DetailLocations21 and at 20 in DetailLocations24. Each record type needs its own offsets.
    /// </summary>
    TA_First = 2,              // DIN-Code 1035-2 Abs. 5.3.8.1, ANMERKUNG 2
    TA_Length = 1,        // Standardtrenner oder Dezimaltrenner (0, 1)
    TB_First = 3,
    TB_Length = 1,
    TEXTSYST_First = 4,        // Kennzeichnung der Zuordnung der Steuerzeichen f. Textzeilenumbruch (0,1)
    TEXTSYST_Length = 1,
    STLNR_First = 5,        // [0] StandardLeistungsVerzeichnis
    STLNR_Length = 17,         // [1] Telekom - Sonderleistung des NRW-Ausschusses zur Standardisierung
}
public enum DetailLocations21
{
    OZ_First = 2,              // zugehörige Ordnungszahl der verlesenen Position ausgefüllt oder
    OZ_Length = 9,         // ohne Eintrag
    POSART1_First = 11,        // Art der Position, insbesondere im Handel hier zu verwenden: Position
    POSART1_Length = 1,        // Art der Numerierung: blank Über-, Zwischen- oder Unterpositionen
    POSART2_First = 12,
    POSART2_Length = 1,
    POSTYP_First = 13,
    POSTYP_Length = 1,
    ZZ_First = 14,              // Zusätzliche Zuordnung (z.B. zu Bietergemeinschaften)
    ZZ_Length = 4,
    EPAUFGL_First = 18,        // Berechnung mit Einheitspreisen aus der Auftragsbestätigung
    EPAUFGL_Length = 1,
    ZUSCHLAG_First = 19,        // Position ist mit einem Zuschlag zu versehen
    ZUSCHLAG_Length = 1,
    WIEVOR_First = 20,        // verlesene Position steht vor dieser (außergewöhnlich; im Angebotsfall sinnlos)
    WIEVOR_Length = 1,
    KZFRMENG_First = 21,        // verlesene Mengenangabe ist zwingend
    KZFRMENG_Length = 1,
    MENGEMIN_First = 22,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor (0, 1)
    MENGEMIN_Length = 1,
    MENGE_First = 23,        // abgerechnete Positionsmenge X(0)
    MENGE_Length = 11,        // (entsprechend der verlesenen Positionsnummer)
    EINHEIT_First = 34,              // verlesene Einheit (ausgefüllt oder ohne Eintrag)
    EINHEIT_Length = 4,
    NACHTRKZ_First = 38,        // Nachträge möglich (X, J, N)
    NACHTRKZ_Length = 3,
    /// <summary>
    /// TA starts directly after NACHTRKZ (38 + 3 = 41).
    /// </summary>
    TA_First = 41,        // Standardumwandlung oder dezimaltrennerbezogen
    TA_Length = 1,        // (0) oder (1)
    TB_First = 42,
    TB_Length = 1,
    TEXTSYST_First = 43,        // Kennzeichnung der Zuordnung der Steuerzeichen f. Textzeilenumbruch (0,1)
    TEXTSYST_Length = 1,
    STLNR_First = 44,        // [0] StandardLeistungsVerzeichnis 1025
    STLNR_Length = 17,        // [1] Telekom - Sonderleistung des NRW - Ausschusses für Standardisierung
    POSSTAT_First = 61,        // Position einer bestimmten Kategorie mit der Kennung (lt. Datenlisten)
    POSSTAT_Length = 1,
    KZBELO_First = 62,        // kein Spezialleerposten für einen bestimmten Beleg (X, J, N)
    KZBELO_Length = 1,
}
public enum DetailLocations22
{
    OZ_First = 2,              // zugehörige Ordnungszahl der verlesenen Position ausgefüllt
    OZ_Length = 9,
    VEPMIN_First = 11,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor (Vergabe)
    VEPMIN_Length = 1,
    VEP_First = 12,        // verlesener Vergabeeinheitspreis ohne MWSt X(12)
    VEP_Length = 10,
    VEPZPF_First = 22,        // Vergabeeinheitspreis im Zusammenhang mit anderer Position
    VEPZPF_Length = 1,        // Zuschlag, Zulage, Preisausschluß von Pos.... (0)
    VGBMIN_First = 23,        // Mindest- bzw. Schnittmenge liegt vor (vergebener Positionswert)
    VGBMIN_Length = 1,
    VGB_First = 24,        // verlesener vergebener Positionswert ohne MWSt
    VGB_Length = 12,
    VFREMEMI_First = 36,        // Mindest- bzw. Schnittmenge liegt vor (vergebener Freibetrag)
    VFREMEMI_Length = 1,
    VFREIEME_First = 37,        // verlesener vergebener Freibetrag ohne MWSt
    VFREIEME_Length = 11,
}
public enum DetailLocations23
{
    /// <summary>
    /// Columns 2 to 47 match DetailLocations22 field for field. This type then adds AUFABFAK
    /// through ZUSCHSU, which ends at 62 + 12 = 74.
    /// </summary>
    OZ_First = 2,              // zugehörige Ordnungszahl der verlesenen Position ausgefüllt
    OZ_Length = 9,
    EPMIN_First = 11,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor (Auftrag)
    EPMIN_Length = 1,
    EP_First = 12,        // verlesener Einheitspreis ohne MWSt X(12)
    EP_Length = 10,
    EPZPF_First = 22,        // Einheitspreis im Zusammenhang mit anderer Position
    EPZPF_Length = 1,        // Zuschlag, Zulage, Preisausschluß von Pos.... (0)
    GBMIN_First = 23,        // Mindest- bzw. Schnittmenge liegt vor (Auftragspositionswert)
    GBMIN_Length = 1,
    GB_First = 24,        // verlesener Auftragspositionswert ohne MWSt
    GB_Length = 12,
    FREMEMIN_First = 36,        // Mindest- bzw. Schnittmenge liegt vor (Freibetrag)
    FREMEMIN_Length = 1,
    FREIMEN_First = 37,        // verlesener Freibetrag ohne MWSt
    FREIMEN_Length = 11,
    AUFABFAK_First = 48,        // Auf- bzw. Abschlagsfaktor in % (bezogen auf Freibetrag)
    AUFABFAK_Length = 7,
    ZUSCHPRM_First = 55,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor
    ZUSCHPRM_Length = 1,        // (Zuschlagsprozentsatz)
    ZUSCHPR_First = 56,        // Zuschlagsprozentsatz vom AU (bei Pos.Art 1) lt.
    ZUSCHPR_Length = 5,        // TabB 802 oder (grundsätzlich) von WE (Warenwert)
    ZUSCHSUM_First = 61,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor (Zuschlag)
    ZUSCHSUM_Length = 1,
    ZUSCHSU_First = 62,        // verlesener Zuschlag ohne MWSt X(12)
    ZUSCHSU_Length = 12,
}
public enum DetailLocations24
{
    UB_First = 2,              // zugehörige Unterpositionsbuchstaben
    UB_Length = 2,
    /// <summary>
    /// UB is 2 wide, so MENGEMIN starts at 4 and UBMENGE at 5.
    /// </summary>
    MENGEMIN_First = 4,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor (Website-Formel)
    MENGEMIN_Length = 1,
    UBMENGE_First = 5,        // Unterpositionsmenge X(0)
    UBMENGE_Length = 11,        // entsprechend der Website-Formel
    EINHEIT_First = 16,              // verlesene Einheit; ausgefüllt oder ohne Eintrag (aus Website-
    EINHEIT_Length = 4,        // Formel)
    TA_First = 20,        // Standardumwandlung oder dezimaltrennerbezogen
    TA_Length = 1,        // (0) oder (1)
    TB_First = 21,
    TB_Length = 1,
    TEXTSYST_First = 22,        // Kennzeichnung der Zuordnung der Steuerzeichen f. Textzeilenumbruch (0,1)
    TEXTSYST_Length = 1,
    STLNR_First = 23,        // [0] StandardLeistungsVerzeichnis 1025
    STLNR_Length = 17,        // [1] Telekom - Sonderleistung des NRW - Ausschusses für Standardisierung
    KZFRMENG_First = 40,        // Unterpositionsmenge ist zwingend (Kennzeichen aus ZB1)
    KZFRMENG_Length = 1,
}
public enum DetailLocations25
{
    KURZTEXT_First = 2,              // Kurztext im Original
    KURZTEXT_Length = 70,
    /// <summary>
    /// KURZTEXT fills columns 2 to 71, which leaves KNR the last two columns before SATZNR at 74.
    /// </summary>
    KNR_First = 72,        // fortlaufende Nummerierung im Original oder
    KNR_Length = 2,        // hilfsweise fortlaufende Nummerierung des Teilnehmers
}
public enum DetailLocations26
{
    /// <summary>
    /// Here KNR comes before the text, unlike DetailLocations25 where it follows it.
    /// </summary>
    KNR_First = 2,              // fortlaufende Nummerierung im Original oder
    KNR_Length = 2,        // hilfsweise fortlaufende Nummerierung des Teilnehmers
    TEKZ_First = 4,
    TEKZ_Length = 1,
    LANGTEXT_First = 5,        // Langtext im Original
    LANGTEXT_Length = 55,
}
public enum DetailLocations27
{
    KOSTENNR_First = 2,
    KOSTENNR_Length = 9,
    LOKALIT_First = 11,        // Ort, Bezeichnung bzw. Art der Baumaßnahme, der örtlichen
    LOKALIT_Length = 20,        // Ausführung, des Einbaupunktes u. a.
    MENGEMIN_First = 31,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor
    MENGEMIN_Length = 1,
    TEILMENG_First = 32,        // Teilmenge X(0)
    TEILMENG_Length = 11,
    LOKALNR_First = 43,
    LOKALNR_Length = 12,
    DATUM_First = 55,        // Datum: TTMMJJJJ o.ä.
    DATUM_Length = 8,
    LBKE_First = 63,        // Leistungsbeschreibungskennzeichen der Teilmenge
    LBKE_Length = 3,        // näher DIN 276, 277, 1035
}
public enum DetailLocations28
{
    KURZAN_First = 2,              // Kurztext zur Ausführung
    KURZAN_Length = 55,
    OZ_First = 57,        // zugehörige Ordnungszahl im Original
    OZ_Length = 9,
    AUSNR_First = 66,
    AUSNR_Length = 4,
}
public enum DetailLocations30
{
    /// <summary>
    /// Five 10-column fields start at 2, 12, 22, 32 and 42, and EPANTEL4 ends at column 51.
    /// </summary>
    ZEITANS_First = 2,              // Zeitansätze (Stunden)
    ZEITANS_Length = 10,
    EPANTEL1_First = 12,        // EP-Anteil kalk. Lohn 1
    EPANTEL1_Length = 10,
    EPANTEL2_First = 22,        // EP-Anteil kalk. Lohn 2
    EPANTEL2_Length = 10,
    EPANTEL3_First = 32,        // EP-Anteil kalk. Lohn 3
    EPANTEL3_Length = 10,
    EPANTEL4_First = 42,        // EP-Anteil kalk. Lohn 4
    EPANTEL4_Length = 10,
}
public enum DetailLocations32
{
    OZ_First = 2,              // zugehörige Ordnungszahl der verlesenen Position; ausgefüllt oder
    OZ_Length = 9,         // ohne Eintrag
    SUMMIN_First = 11,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor
    SUMMIN_Length = 1,
    SUMME_First = 12,        // verlesener Positionswert ohne MWSt X(12)
    SUMME_Length = 12,
    AUFABFAK_First = 24,        // Auf- bzw. Abschlagsfaktor in % (bezogen auf Positionswert)
    AUFABFAK_Length = 7,
    AUFABDMM_First = 31,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor
    AUFABDMM_Length = 1,
    AUFABDM_First = 32,        // verlesener Auf-/Abschlagsbetrag ohne MWSt
    AUFABDM_Length = 12,
}
public enum DetailLocations33
{
    LOSNR_First = 2,              // zugehörige Losnummer der verlesenen Position
    LOSNR_Length = 2,
    LOSUMME_First = 4,        // verlesener Positionswert ohne MWSt X(12)
    LOSUMME_Length = 12,
    AUFABFAK_First = 16,        // Auf- bzw. Abschlagsfaktor in% (bezogen auf Positionswert)
    AUFABFAK_Length = 7,
    UST_First = 23,        // Umsatzsteuersatz in Prozent (Position-/Pos.gruppenbezogen)
    UST_Length = 4,
    ANGLOS_First = 27,        // verlesener angebotener Positionswert ohne MWSt
    ANGLOS_Length = 12,
    AUFABDMM_First = 39,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor
    AUFABDMM_Length = 1,
    AUFABDM_First = 40,        // verlesener Auf-/Abschlagsbetrag ohne MWSt
    AUFABDM_Length = 12,
}
public enum DetailLocations41
{
    AUSNR_First = 2,              // fortlaufende Nummerierung im Original oder hilfsweise
    AUSNR_Length = 4,        // fortlaufende Nummerierung des Teilnehmers
    AUSBEZ_First = 6,        // Bezeichnung der Ausführung im Original
    AUSBEZ_Length = 55,
}
public enum DetailLocations42
{
    TA_First = 2,              // DIN-Code 1035-2 Abs. 5.3.8.1, ANMERKUNG 2: Standardtrenner oder
    TA_Length = 1,        // Dezimaltrenner (0, 1)
    TB_First = 3,
    TB_Length = 1,
    TEXTSYST_First = 4,        // Kennzeichnung der Zuordnung der Steuerzeichen f. Textzeilenumbruch (0,1)
    TEXTSYST_Length = 1,
    STLNR_First = 5,        // [0] StandardLeistungsVerzeichnis 1025
    STLNR_Length = 17,        // [1] Telekom - Sonderleistung des NRW - Ausschusses für
                                 // Standardisierung
}
public enum DetailLocations79
{
    /// <summary>
    /// STLWERT runs to 12 + 62 = 74, the start of SATZNR.
    /// </summary>
    STLPAR_First = 2,
    STLPAR_Length = 10,
    STLWERT_First = 12,
    STLWERT_Length = 62,
}
public enum DetailLocations99
{
    /// <summary>
    /// The fields run contiguously from 2 to ZAFRIST, which ends at 67 + 2 = 69, so columns 69 to
    /// 73 stay unmapped.
    /// </summary>
    LVSUMME_First = 2,              // verlesener Positionswert ohne MWSt X(12)
    LVSUMME_Length = 12,
    AUFABFAK_First = 14,        // Auf- bzw. Abschlagsfaktor in % (bezogen auf LV-Summe)
    AUFABFAK_Length = 7,
    UST_First = 21,        // Umsatzsteuersatz in Prozent (positionsübergreifend)
    UST_Length = 4,
    ANGEBOTS_First = 25,        // verlesener Angebotssummenwert ohne MWSt
    ANGEBOTS_Length = 12,
    AUFABDMM_First = 37,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor
    AUFABDMM_Length = 1,
    AUFABDM_First = 38,        // verlesener Auf-/Abschlagsbetrag ohne MWSt
    AUFABDM_Length = 12,
    PAUSCHMI_First = 50,        // nachgewiesene Mindest- bzw. Schnittmenge liegt vor
    PAUSCHMI_Length = 1,
    PAUSCH_First = 51,        // verlesener Pauschal- bzw. Abbruchbetrag ohne MWSt
    PAUSCH_Length = 12,
    SKONTO_First = 63,        // Skontoprozent (in Zehntel)
    SKONTO_Length = 4,
    ZAFRIST_First = 67,        // Zahlungsfrist in Kalendertagen
    ZAFRIST_Length = 2,
}
public enum DetailLocationsAll
{
    /// <summary>
    /// These columns are shared by every record type. ZA takes columns 0 and 1, which is why each
    /// per-type layout starts at 2.
    /// </summary>
    ZA_First = 0,
    ZA_Length = 2,
    /// <summary>
    /// SATZNR spans columns 74 to 79 (74 + 6 = 80).
    /// </summary>
    SATZNR_First = 74,        // lfd. Satznummer (bezogen auf übertragene Datei)
    SATZNR_Length = 6,
}
public enum DetailLocationsDA11
{
    OZ_First = 2,              // Ordnungszahl
    OZ_Length = 9,
    V_First = 11,        // Vorschalter
    V_Length = 1,
    KZ_First = 12,        // Kennzeichen
    KZ_Length = 1,
    ERL_First = 13,        // Formelerläuterung im Original
    ERL_Length = 9,
    /// <summary>
    /// ERL and Text both start at 13. Text covers 13 to 67, spanning ERL, VZ, ANZ, FN and most
    /// formula columns, so it is an alternative reading of those columns and not a separate field.
    /// </summary>
    Text_First = 13,        // Freitext im Original
    Text_Length = 55,
    VZ_First = 22,        // Vorzeichen
    VZ_Length = 1,
    ANZ_First = 23,        // Anzahl ohne bzw. mit Vorzeichen (immer links 0 auffüllen!)
    ANZ_Length = 6,
    FN_First = 29,        // Formelnummer (immer links 0 auffüllen!)
    FN_Length = 2,
    FORMEL_First = 31,        // Formel im Original
    FORMEL_Length = 38,
    /// <summary>
    /// FORMEL (31 to 68) and the Rechenansatz fields are two readings of the same columns. A 9-wide
    /// first value is followed by alternating 1-wide operators and 6-wide values, with Operator5 at
    /// 68 just before ADRESSE.
    /// </summary>
    RechenansatzWert1_First = 31,        // Wert 1 im Original
    RechenansatzWert1_Length = 9,
    RechenansatzOperator1_First = 40,        // Operator (zwischen Wert 1 und Wert 2)
    RechenansatzOperator1_Length = 1,
    RechenansatzWert2_First = 41,        // Wert 2 im Original
    RechenansatzWert2_Length = 6,
    RechenansatzOperator2_First = 47,        // Operator (zwischen Wert 2 und Wert 3)
    RechenansatzOperator2_Length = 1,
    RechenansatzWert3_First = 48,        // Wert 3 im Original
    RechenansatzWert3_Length = 6,
    RechenansatzOperator3_First = 54,        // Operator (zwischen Wert 3 und Wert 4)
    RechenansatzOperator3_Length = 1,
    RechenansatzWert4_First = 55,        // Wert 4 im Original
    RechenansatzWert4_Length = 6,
    RechenansatzOperator4_First = 61,        // Operator (zwischen Wert 4 und Wert 5)
    RechenansatzOperator4_Length = 1,
    RechenansatzWert5_First = 62,        // Wert 5 im Original
    RechenansatzWert5_Length = 6,
    RechenansatzOperator5_First = 68,        // Operator (zwischen Wert 5 und Adresse)
    RechenansatzOperator5_Length = 1,
    ADRESSE_First = 69,        // Adresse im Original
    ADRESSE_Length = 6,
    ZBV_First = 75,        // Zeichnungsbezeichnung
    ZBV_Length = 5,
}
public enum DetailLocationsT1
{
    /// <summary>
    /// TEXT spans 2 + 72 = 74, all the columns between ZA and SATZNR.
    /// </summary>
    TEXT_First = 2,              // Text im Original
    TEXT_Length = 72,
}
