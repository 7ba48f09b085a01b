/// <summary>
/// Holds each field's start offset and width as _First/_Length pairs; the fields are contiguous,
/// e.g. DP_First 10 plus DP_Length 2 gives KURZLANG_First 12, continuing up to LOSKZ, which ends at
/// 74.
/// </summary>
public enum DetailLocations00
{
    DP_First = 10,
    DP_Length = 2,
    KURZLANG_First = 12,
    KURZLANG_Length = 1,
    VERGAG_First = 13,
    VERGAG_Length = 15,
    DVNRAG_First = 28,
    DVNRAG_Length = 8,
    BIETERAG_First = 36,
    BIETERAG_Length = 3,
    VERGAN_First = 39,
    VERGAN_Length = 15,
    DVNRAN_First = 54,
    DVNRAN_Length = 8,
    OZMASKE_First = 62,
    OZMASKE_Length = 9,
    VERSDTA_First = 71,
    VERSDTA_Length = 2,
    LOSKZ_First = 73,
    LOSKZ_Length = 1,
}

/// <summary>
/// Uses the same pairing, running from offset 2 to 73; several members share values (KZPREIS_Length
/// and KZLOHN_Length are both 1), so turning a value back into a name is ambiguous.
/// </summary>
public enum DetailLocations01
{
    LVBEZ_First = 2,
    LVBEZ_Length = 40,
    LVDATUM_First = 42,
    LVDATUM_Length = 8,
    DATANG_First = 50,
    DATANG_Length = 8,
    DATUHR_First = 58,
    DATUHR_Length = 5,
    DATZUS_First = 63,
    DATZUS_Length = 8,
    KZPREIS_First = 71,
    KZPREIS_Length = 1,
    KZLOHN_First = 72,
    KZLOHN_Length = 1,
}

/// <summary>
/// This enum and the next two each describe a single 60-wide field starting at offset 2.
/// </summary>
public enum DetailLocations02
{
    PROBEZ_First = 2,
    PROBEZ_Length = 60,
}

public enum DetailLocations03
{
    AGBEZ_First = 2,
    AGBEZ_Length = 60,
}

public enum DetailLocations04
{
    ANBEZ_First = 2,
    ANBEZ_Length = 60,
}
