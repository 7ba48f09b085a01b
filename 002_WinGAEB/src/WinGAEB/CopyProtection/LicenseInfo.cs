/*
 * Declares the license-related enums: a 32-bit feature bit mask, the possible results of the
 * license selector window, and the license type codes.
 */
using System;

namespace WinGAEB.CopyProtection
{
    /// <summary>
    /// Each feature owns one bit, so a license's features are combined with | and tested with
    /// &amp;. The uint base type is needed because F_DEMO uses bit 31 (0x80000000), which does not
    /// fit in a positive int.
    /// </summary>
    [Flags]
    public enum FeatureCode : uint
    {
        F_D11 = 0x00000001,
        F_X31 = 0x00000002,
        F_D81 = 0x00000004,
        F_D82 = 0x00000008,
        F_D83 = 0x00000010,
        F_D84 = 0x00000020,
        F_D85 = 0x00000040,
        F_D86 = 0x00000080,
        F_SAP_ANFRAGE = 0x00000100,
        F_SAP_ANGEBOT = 0x00000200,
        F_SAP_BESTELLUNG = 0x00000400,
        F_SAP_KONTRAKT = 0x00000800,
        F_SAP_LEB = 0x00001000,
        F_PLUS = 0x00002000,
        F_EXCEL = 0x00004000,
        F_GAEB_XML = 0x00008000,
        F_KONVERT = 0x00010000,
        F_AG_FEST = 0x00020000,
        F_AN_FEST = 0x00040000,
        F_MENGENERFASSUNG = 0x00080000,
        F_AUFMASS = 0x00100000,
        F_FREMD_DA84 = 0x00200000,
        F_VENDORBLOCK = 0x00400000,
        F_VALIDIERUNG = 0x00800000,
        F_RELEASE_1 = 0x01000000,
        F_RELEASE_2 = 0x02000000,
        F_RELEASE_3 = 0x04000000,
        /// <summary>
        /// TrialMode_Productive sits among the F_ bits as bit 27 (0x08000000). It combines with the
        /// others in the same way.
        /// </summary>
        TrialMode_Productive = 0x08000000,
        F_SAP = 0x10000000,
        F_EXCEL_PS = 0x20000000,
        F_ZEITBEGRENZT = 0x40000000,
        F_DEMO = 0x80000000
    };

    /// <summary>
    /// NoResult is 0, so it is the default value, for example for an unset field. Viewer is 1 and
    /// EnterLicense is 2.
    /// </summary>
    public enum LicenseSelctorWindowResults
    {
        NoResult = 0,
        Viewer,
        EnterLicense
    };

    /// <summary>
    /// The values are powers of two (1, 2, 4, 8), but the enum has no [Flags] attribute. Combined
    /// values would therefore print as plain numbers.
    /// </summary>
    public enum LicenseType
    {

        /* GAEB-license */
        TYPE_LIZENZ = 0x0001,
        /* SAP-license */
        TYPE_SAP = 0x0002,
        /* GAEB-certification */
        TYPE_GAEB = 0x0004,
        /* userinfo */
        TYPE_INFO = 0x0008

    };

}
