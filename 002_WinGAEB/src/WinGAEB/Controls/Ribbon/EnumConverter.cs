
/*
 * Static extension methods translate GAEB XML enum values to file extensions, German labels or XML
 * tokens, and convert award-type values in both directions between the XML enums or strings and
 * the program's own VergabeartTyp and BesondereVergabeartTyp enums. Each method is one switch over
 * a fixed set of cases, with a preset fallback for any value not listed. Nothing is shared between
 * calls, so they can be used in any order.
 */
namespace WinGAEB
{
    public static class EnumConverter
    {
        /// <summary>
        /// Maps an image type to a file extension without the dot. JPEG gives "jpg", not "jpeg".
        /// Any value other than the three listed returns null, so callers that build a file name
        /// from the result must handle null.
        /// </summary>
        public static string Extension(this GaebXmlData.tgImageType input)
        {
            string result = null;

            switch (input)
            {
                case GaebXmlData.tgImageType.imagegif:
                    result = "gif";
                    break;
                case GaebXmlData.tgImageType.imagejpeg:
                    result = "jpg";
                    break;
                case GaebXmlData.tgImageType.imagepng:
                    result = "png";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the German label for a change-order status. Any status not listed, including
        /// values cast from other integers, returns "unbekannt".
        /// </summary>
        public static string GermanTranslation(this GaebXmlData.tgCOStatus input)
        {
            string result = null;

            switch (input)
            {
                case GaebXmlData.tgCOStatus.Recog:
                    result = "erkannt";
                    break;
                case GaebXmlData.tgCOStatus.Filed:
                    result = "angemeldet";
                    break;
                case GaebXmlData.tgCOStatus.Offered:
                    result = "angeboten";
                    break;
                case GaebXmlData.tgCOStatus.Withdrawn:
                    result = "zurückgezogen";
                    break;
                case GaebXmlData.tgCOStatus.Rejected:
                    result = "abgelehnt";
                    break;
                case GaebXmlData.tgCOStatus.ObjToRecj:
                    result = "Widerspruch zur Ablehnung";
                    break;
                case GaebXmlData.tgCOStatus.FormAckn:
                    result = "sachlich anerkannt";
                    break;
                case GaebXmlData.tgCOStatus.Approved:
                    result = "genehmigt";
                    break;
                default:
                    result = "unbekannt";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the status spelled as its enum member name. Unlisted values fall back to the
        /// German "unbekannt", the same fallback as GermanTranslation, rather than to a member
        /// name.
        /// </summary>
        public static string AsXmlString(this GaebXmlData.tgCOStatus input)
        {
            string result = null;

            switch (input)
            {
                case GaebXmlData.tgCOStatus.Recog:
                    result = "Recog";
                    break;
                case GaebXmlData.tgCOStatus.Filed:
                    result = "Filed";
                    break;
                case GaebXmlData.tgCOStatus.Offered:
                    result = "Offered";
                    break;
                case GaebXmlData.tgCOStatus.Withdrawn:
                    result = "Withdrawn";
                    break;
                case GaebXmlData.tgCOStatus.Rejected:
                    result = "Rejected";
                    break;
                case GaebXmlData.tgCOStatus.ObjToRecj:
                    result = "ObjToRecj";
                    break;
                case GaebXmlData.tgCOStatus.FormAckn:
                    result = "FormAckn";
                    break;
                case GaebXmlData.tgCOStatus.Approved:
                    result = "Approved";
                    break;
                default:
                    result = "unbekannt";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Parses an award-category string by exact, case-sensitive match. Anything unmatched,
        /// including null, a different casing or an empty string, keeps the ClosedProc default. For
        /// example, "OpenProc" gives OpenProc, while "openproc" gives ClosedProc. This method is
        /// not an extension method, unlike the others in this class.
        /// </summary>
        public static VergabeartTyp ConvertFromAwardInfoCat(string input)
        {
            VergabeartTyp vergabe = VergabeartTyp.ClosedProc;

            switch (input)
            {
                case "OpenProc":
                    vergabe = VergabeartTyp.OpenProc;
                    break;
                case "ClosedProc":
                    vergabe = VergabeartTyp.ClosedProc;
                    break;
                case "NegProc":
                    vergabe = VergabeartTyp.NegProc;
                    break;
                case "OpenCall":
                    vergabe = VergabeartTyp.OpenCall;
                    break;
                case "SelectCall":
                    vergabe = VergabeartTyp.SelectCall;
                    break;
                case "NegCont":
                    vergabe = VergabeartTyp.NegCont;
                    break;
                case "IntNATO":
                    vergabe = VergabeartTyp.IntNATO;
                    break;
                default:
                    break;
            }

            return vergabe;
        }

        /// <summary>
        /// Inverse of ConvertFromAwardInfoCat. For each of the seven listed values, passing the
        /// result back through ConvertFromAwardInfoCat returns the same value. Any other value
        /// gives "ClosedProc", matching the parser's default.
        /// </summary>
        public static string ConvertToAwardInfoCat(this VergabeartTyp input)
        {
            string vergabeString = "ClosedProc";

            switch (input)
            {
                case VergabeartTyp.OpenProc:
                    vergabeString = "OpenProc";
                    break;
                case VergabeartTyp.ClosedProc:
                    vergabeString = "ClosedProc";
                    break;
                case VergabeartTyp.NegProc:
                    vergabeString = "NegProc";
                    break;
                case VergabeartTyp.OpenCall:
                    vergabeString = "OpenCall";
                    break;
                case VergabeartTyp.SelectCall:
                    vergabeString = "SelectCall";
                    break;
                case VergabeartTyp.NegCont:
                    vergabeString = "NegCont";
                    break;
                case VergabeartTyp.IntNATO:
                    vergabeString = "IntNATO";
                    break;
            }            

            return vergabeString;
        }

        /// <summary>
        /// Maps the XML special award type onto the program's enum case by case, so the two enums
        /// need not share numeric values. Unlisted values give Maint.
        /// </summary>
        public static BesondereVergabeartTyp Convert(this GaebXmlData.tgAwardInfoSpecialType input)
        {
            BesondereVergabeartTyp result = BesondereVergabeartTyp.Maint;

            switch (input)
            {
                case GaebXmlData.tgAwardInfoSpecialType.Maint:
                    result = BesondereVergabeartTyp.Maint;
                    break;
                case GaebXmlData.tgAwardInfoSpecialType.MastAgree:
                    result = BesondereVergabeartTyp.MastAgree;
                    break;
                case GaebXmlData.tgAwardInfoSpecialType.MastMaintAgree:
                    result = BesondereVergabeartTyp.MastMaintAgree;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reverse of the overload above, chosen by the type of the extended value. It also falls
        /// back to Maint.
        /// </summary>
        public static GaebXmlData.tgAwardInfoSpecialType Convert(this BesondereVergabeartTyp input)
        {
            GaebXmlData.tgAwardInfoSpecialType result = GaebXmlData.tgAwardInfoSpecialType.Maint;

            switch (input)
            {
                case BesondereVergabeartTyp.Maint:
                    result = GaebXmlData.tgAwardInfoSpecialType.Maint;
                    break;
                case BesondereVergabeartTyp.MastAgree:
                    result = GaebXmlData.tgAwardInfoSpecialType.MastAgree;
                    break;
                case BesondereVergabeartTyp.MastMaintAgree:
                    result = GaebXmlData.tgAwardInfoSpecialType.MastMaintAgree;
                    break;
            }

            return result;
        }
    }
}
