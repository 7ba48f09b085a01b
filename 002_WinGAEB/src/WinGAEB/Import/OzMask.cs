/*
 * Holds the mask that describes how an ordinal number is split into levels, in three forms: a
 * compact string of level characters ('1' to '4' for outline levels, 'P' for item, 'I' for index),
 * the same string with dots between levels, and a nine-character GAEB 90 raw mask. A mask is built
 * either from a raw GAEB 90 mask string or from an array of GAEB XML breakdown entries, and
 * CheckGaebXMLBoQBkdn runs the XML build only to judge whether the result fits nine characters.
 * PrettyPrint walks the dotted mask to turn a fixed-width raw number into a dotted one, and
 * UglyPrint does the reverse by right-aligning each dotted part to its mask width. Both report
 * mismatches to a LoadStatistics object, and SameStructure compares two built masks part by part.
 */
using System;
using System.Linq;
using WinGAEB.Tools;
using WinGAEB.LoadStatistics;

namespace WinGAEB.Import
{
    using GaebXmlData;
    
    public class OzMask
    {
        /// <summary>
        /// Result of CheckGaebXMLBoQBkdn. TooLongIndexOnly is returned only when the built mask is
        /// exactly ten characters and ends with 'I'. TooLong covers any other length above nine.
        /// </summary>
        public enum CompatibilityError
        {
            None = 0,
            TooShort,
            TooLong,
            TooLongIndexOnly,
            NotReadable,
        };

        //--------------------------
        #region Variables

        private string _asGaeb90OzMask;
        /// <summary>
        /// Compact mask without dots, e.g. "1122PPPPI". Its length is the number of raw characters
        /// PrettyPrint accepts, and it is the source of the nine-character GAEB 90 mask in the XML
        /// build.
        /// </summary>
        private string _asString;
        /// <summary>
        /// Same characters as _asString with a dot before each new level, e.g. "11.22.PPPP.I".
        /// PrettyPrint, UglyPrint, PartLength and AsStringArray all work on this form.
        /// </summary>
        private string _asStringWithDots;
        /// <summary>
        /// Number of dots in _asStringWithDots. It is -1 for an empty mask, so Levels is 0 until a
        /// first level character is seen.
        /// </summary>
        private int _dotCount;
        /// <summary>
        /// Read only by PrettyPrint: when the raw number cannot be used, a "1" or "01" default is
        /// produced only while this is null or empty.
        /// </summary>
        private string _lastPrettyPrinted;
        private string _lotNo;
        /// <summary>
        /// When set, UglyPrint treats the first dotted part of an XML number as a lot number and
        /// drops it.
        /// </summary>
        private bool _haveLots;

        #endregion

        //--------------------------
        #region Properties

        public string AsStringWithDots
        {
            get { return _asStringWithDots; }
        }

        public string AsGaeb90OzMask
        {
            get { return _asGaeb90OzMask; }
        }

        /// <summary>
        /// Splits the dotted mask into its level parts, e.g. "11.22.PPPP.I" gives
        /// ["11","22","PPPP","I"]. It returns null rather than an empty array for an empty mask.
        /// </summary>
        public string[] AsStringArray()
        {
            string[] ret = null;
            if (!string.IsNullOrEmpty(_asStringWithDots))
            {
                ret = _asStringWithDots.Split('.');
            }
            return ret;
        }

        /// <summary>
        /// Count of dot-separated parts. An empty default mask gives -1 + 1 = 0, which
        /// SameStructure treats as unusable.
        /// </summary>
        public int Levels
        {
            get { return _dotCount + 1; }
        }

        /// <summary>
        /// True when the dotted mask ends with 'I', compared without case under the current
        /// culture.
        /// </summary>
        public bool HasIndex
        {
            get
            {
                bool ret = false;
                if (_asStringWithDots != null && _asStringWithDots.EndsWith("I", StringComparison.CurrentCultureIgnoreCase))
                {
                    ret = true;
                }
                return ret;
            }
        }

        /// <summary>
        /// Also set to true by the LotNo setter and by FromGaebXMLBoQBkdn when a Lot entry is seen.
        /// </summary>
        public bool HaveLots
        {
            get { return _haveLots; }
            set { _haveLots = value; }
        }

        #endregion

        //--------------------------
        #region Construction/Initialization

        public OzMask()
        {
            // Starting values that FromGaeb90RawString relies on: an empty dotted string and a dot
            // count of -1 that the first level character raises to 0.
            _asString = "";
            _asStringWithDots = "";
            _dotCount = -1;
            _lastPrettyPrinted = null;
            _lotNo = null;
            _haveLots = false;
        }

        /// <summary>
        /// Copies every field. The fields are strings, bools and an int, so later changes to either
        /// instance do not alter the other.
        /// </summary>
        public OzMask(OzMask src)
        {
            _asGaeb90OzMask = src._asGaeb90OzMask;
            _asString = src._asString;
            _asStringWithDots = src._asStringWithDots;
            _dotCount = src._dotCount;
            _lastPrettyPrinted = src._lastPrettyPrinted;
            _lotNo = src._lotNo;
            _haveLots = src._haveLots;
        }

        #endregion

        //--------------------------
        #region Loading

        public void FromGaeb90RawString(string src)
        {
            // Only _asString is cleared here. _asStringWithDots and _dotCount keep their current
            // values, so this expects an instance fresh from the default constructor.
            _asGaeb90OzMask = src;
            _asString = "";

            // Trace for "1122PPPPI": "1" then "11", the first '2' follows a '1' so a dot is added
            // ("11.2"), then "11.22", the first 'P' follows a '2' ("11.22.P"), then "11.22.PPPP",
            // and 'I' follows 'P' ("11.22.PPPP.I"). The dot count ends at 3, so Levels is 4.
            foreach (char c in src)
            {
                // count levels
                if (_dotCount == -1 && (c == '1' || c == '2' || c == '3' || c == '4' || c == 'P' || c == 'I'))
                {
                    // The first significant character of any kind starts the first level, so the
                    // count goes from -1 to 0 without a dot.
                    _dotCount++;
                }

                // build normalized OZ Mask string
                switch (c)
                {
                // Blanks and '0' mark unused positions in the raw mask and add nothing. Any other
                // character not listed below is dropped the same way.
                case ' ':
                case '0':
                    break;
                case '1':
                    _asString += c;
                    _asStringWithDots += c;
                    break;
                case '2':
                    // A dot is added only when the new character follows a higher level. Repeated
                    // characters of one kind extend the same level part.
                    if (_asStringWithDots.EndsWith("1"))
                    {
                        _asStringWithDots += '.';
                        _dotCount++;
                    }
                    _asString += c;
                    _asStringWithDots += c;
                    break;
                case '3':
                    if (_asStringWithDots.EndsWith("2") || _asStringWithDots.EndsWith("1"))
                    {
                        _asStringWithDots += '.';
                        _dotCount++;
                    }
                    _asString += c;
                    _asStringWithDots += c;
                    break;
                case '4':
                    if (_asStringWithDots.EndsWith("3") || _asStringWithDots.EndsWith("2") || _asStringWithDots.EndsWith("1"))
                    {
                        _asStringWithDots += '.';
                        _dotCount++;
                    }
                    _asString += c;
                    _asStringWithDots += c;
                    break;
                case 'P':
                    if (_asStringWithDots.EndsWith("4") || _asStringWithDots.EndsWith("3") || _asStringWithDots.EndsWith("2") || _asStringWithDots.EndsWith("1"))
                    {
                        _asStringWithDots += '.';
                        _dotCount++;
                    }
                    _asString += c;
                    _asStringWithDots += c;
                    break;
                case 'I':
                    // This test uses the compact string, so an 'I' after a 'P' opens a new level.
                    // Further 'I's extend that index part.
                    if (_asString.EndsWith("P"))
                    {
                        _asStringWithDots += '.';
                        _dotCount++;
                    }
                    _asString += c;
                    _asStringWithDots += c;
                    break;
                default:
                    break;
                }
            }
        }

            /// <summary>
            /// Builds a mask from XML breakdown entries in their given order. BoQLevel entries use
            /// the digits 1, 2, 3 and so on in order of appearance. Example: BoQLevel length 2,
            /// BoQLevel length 2, Item length 4, Index length 1 gives "11.22.PPPP.I" with a dot
            /// count of 3.
            /// </summary>
            public static OzMask FromGaebXMLBoQBkdn(tgBoQBkdn[] src)
        {
            OzMask ret = new OzMask();

            // Starts at 0 rather than -1 because every level here adds its dot itself, as a
            // trailing dot after a BoQLevel or a leading dot before an Index.
            ret._dotCount = 0;
            int lotDepth = 1;
            foreach (tgBoQBkdn k in src)
            {
                int cnt = 1;
                try
                {
                    // An unreadable Length is logged and the entry counts as one character wide.
                    cnt = Int32.Parse(k.Length);
                }
                catch (Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "OzMask::FromGaebXMLBoQBkdn()", ex);
                }

                switch (k.Type)
                {
                case tgBoQBkdnType.Lot:
                    // Lot entries add no characters and no level to the mask. They only switch on
                    // lot handling for UglyPrint.
                    ret._haveLots = true;
                    break;
                case tgBoQBkdnType.BoQLevel:
                    for (int i = 0; i < cnt; ++i)
                    {
                        // Appends the level counter as text, so the second BoQLevel entry with
                        // length 2 adds "22".
                        ret._asString += lotDepth;
                        ret._asStringWithDots += lotDepth;
                    }
                    ret._asStringWithDots += '.';
                    ret._dotCount++;
                    lotDepth++;
                    break;
                // Item characters follow the trailing dot of the last BoQLevel, so no dot is added
                // here.
                case tgBoQBkdnType.Item:
                    for (int i = 0; i < cnt; ++i)
                    {
                        ret._asString += 'P';
                        ret._asStringWithDots += 'P';
                    }
                    break;
                case tgBoQBkdnType.Index:
                    ret._asStringWithDots += '.';
                    ret._dotCount++;
                    for (int i = 0; i < cnt; ++i)
                    {
                        ret._asString += 'I';
                        ret._asStringWithDots += 'I';
                    }
                    break;
                }
            }

            // The GAEB 90 form is always nine characters: shorter masks are padded with '0', e.g.
            // "12PPPP" becomes "12PPPP000", and longer ones are cut after nine.
            if (ret._asString.Length < 9)
            {
                ret._asGaeb90OzMask = ret._asString + "000000000";
                ret._asGaeb90OzMask = ret._asGaeb90OzMask.Substring(0, 9);
            }
            else
            {
                ret._asGaeb90OzMask = ret._asString.Substring(0, 9);
            }
            return ret;
        }

        /// <summary>
        /// Repeats the build of FromGaebXMLBoQBkdn on a scratch instance and only measures the
        /// compact length. Nothing is stored on an existing mask.
        /// </summary>
        public static CompatibilityError CheckGaebXMLBoQBkdn(tgBoQBkdn[] src)
        {
            CompatibilityError ret = CompatibilityError.None;
            OzMask val = new OzMask();

            val._dotCount = 0;
            int lotDepth = 1;
            foreach (tgBoQBkdn k in src)
            {
                int cnt = 1;
                try
                {
                    cnt = Int32.Parse(k.Length);
                }
                catch (Exception ex)
                {
                    // invalid values in Length attribute
                    ret = CompatibilityError.NotReadable;
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "OzMask::CheckGaebXMLBoQBkdn()", ex);
                }

                switch (k.Type)
                {
                case tgBoQBkdnType.Lot:
                    break;
                case tgBoQBkdnType.BoQLevel:
                    for (int i = 0; i < cnt; ++i)
                    {
                        val._asString += lotDepth;
                        val._asStringWithDots += lotDepth;
                    }
                    val._asStringWithDots += '.';
                    val._dotCount++;
                    lotDepth++;
                    break;
                case tgBoQBkdnType.Item:
                    for (int i = 0; i < cnt; ++i)
                    {
                        val._asString += 'P';
                        val._asStringWithDots += 'P';
                    }
                    break;
                case tgBoQBkdnType.Index:
                    val._asStringWithDots += '.';
                    val._dotCount++;
                    for (int i = 0; i < cnt; ++i)
                    {
                        val._asString += 'I';
                        val._asStringWithDots += 'I';
                    }
                    break;
                }
            }

            // Lengths 1 to 9 leave ret unchanged. Example: ten characters ending in 'I', such as
            // "11122PPPPI", gives TooLongIndexOnly, and eleven characters always gives TooLong.
            int length = val._asString.Length;
            if (length < 1)
            {
                ret = CompatibilityError.TooShort;
            }
            else if (length > 9)
            {
                if (length == 10)
                {
                    if (val._asString.EndsWith("I"))
                    {
                        ret = CompatibilityError.TooLongIndexOnly;
                    }
                    else
                    {
                        ret = CompatibilityError.TooLong;
                    }
                }
                else
                {
                    ret = CompatibilityError.TooLong;
                }
            }

            return ret;
        }

        #endregion

        //--------------------------
        #region PrettyPrint

        /// <summary>
        /// build pretty print string from raw with minimum number of chars. Pretty print is used
        /// e.g. to get predecessing oz -> one oz lower. <br/>
        /// Pro: short more readable oz. 
        /// Cons: oz might look strange
        /// returns oz "01.01" when given its normalized mask ("01.01.0100"),
        /// oz "01.01" when given its raw V3 Form as string ("010101    ")
        /// </summary>
        public string PrettyPrint(string gaeb90RawOz, WinGAEB.LoadStatistics.LoadStatistics loadStatistics = null)
        {
            string ret = "";

            // Trailing blanks are removed, so the raw number may be shorter than the mask. It is
            // used only if it is non-empty and no longer than the compact mask. Example with mask
            // "11.22.PPPP.I": raw "01020012" gives "01.02.0012".
            string s = gaeb90RawOz.TrimEnd();
            bool hasMissingLevels = false;
            char missingLevelCode = '\0';
            if (s.Length > 0 && s.Length <= _asString.Length)
            {
                // transform raw oz (given by caller) into pretty printed string
                int i = 0;
                char currChar = '\0';
                foreach (char c in s)
                {
                    // The index i runs over the dotted mask while c runs over the raw characters.
                    // A dot in the mask takes no raw character, so the dot case reads the next
                    // mask character itself and advances i an extra step.
                    char m = _asStringWithDots[i++];
                    switch (m)
                    {
                    case ' ':
                        break;  // unused char
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case 'I':
                    case 'P':
                        // A blank or '_' in the raw number is left out of the result. The mask
                        // character at that spot is kept so a skipped level can be named in the
                        // warning.
                        if (c == ' ' || c == '_')
                        {
                            currChar = m;
                        }
                        else
                        {
                            ret += c;
                            currChar = '\0';
                        }
                        break;
                    case '.':
                        // A dot already at the end means the whole previous level was blank. The
                        // level is flagged as missing and no second dot is written.
                        if (ret.EndsWith("."))
                        {
                            hasMissingLevels = true;
                            missingLevelCode = currChar;
                        }
                        else
                        {
                            ret += '.';
                        }
                        if (c == ' ' || c == '_')
                        {
                            // The current raw character belongs to the mask position after the
                            // dot, so that character is recorded if the raw character is blank.
                            currChar = _asStringWithDots[i];
                        }
                        else
                        {
                            ret += c;
                        }
                        ++i;
                        break;
                    default:
                        break;
                    }
                }
            }
            else if (string.IsNullOrEmpty(_lastPrettyPrinted))
            {
                // The fallback is used when the raw number is empty or longer than the mask.
                // Unless a value was printed before, it gives "1" or "01" to match the width of
                // the first mask part. For any other width, or when LastPrettyPrinted is set, the
                // result is empty.
                switch (PartLength(0))
                {
                case 1:
                    ret = "1";
                    break;
                case 2:
                    ret = "01";
                    break;
                default:
                    break;
                }
            }

            // A missing level produces warning W2216, and only when a statistics object was
            // passed. The returned string is the same either way.
            if (hasMissingLevels && loadStatistics != null)
            {
                string msg = string.Format("Die Ordnungszahl passt nicht zur OZ Maske: {0}. Die Ebene {1} der OZ Maske {2} wurde ausgelassen.", ret, missingLevelCode, _asString);
                tMessageSource source = new tMessageSource(ret);
                tMessage ms = new tMessage("W2216", "WinGAEB.Import", "WinGAEB.Import.OzMask", "PrettyPrint", "Warnung", "OZ Masken Problem", msg, source);
                loadStatistics.MessagesAward.AddWarning(ms);
            }

            return ret;
        }

        /// <summary>
        /// returns oz "01.01    " when given oz "01.01.0100"
        /// </summary>
        public string UglyPrint(string gaebXmlOz, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            string ret = "";

            // Example with mask "11.22.PPPP.I" and no lots: "1.2.12" becomes " 1" + " 2" + "  12",
            // then it is padded to nine characters as " 1 2  12 ". Empty parts from repeated dots
            // are dropped on both sides before the counts are compared.
            if (!string.IsNullOrEmpty(gaebXmlOz) && !string.IsNullOrEmpty(_asStringWithDots))
            {
                string[] m = _asStringWithDots.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                string[] p = gaebXmlOz.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                // The number may have fewer parts than the mask, and one more when lots are active
                // because its first part is then the lot number.
                if (p.Length > 0 && p.Length <= (m.Length + (_haveLots ? 1 : 0)))
                {
                    int i = 0;
                    bool isFirstPart = true;
                    bool first = _haveLots;
                    foreach (string o in p)
                    {
                        if (isFirstPart)
                        {
                            isFirstPart = false;
                            if (first)
                            {
                                continue;
                            }
                        }

                        // Parts are right-aligned with leading blanks to their mask width. A part
                        // wider than its mask part is kept whole and logged as warning W2218, so
                        // later parts shift right.
                        int paddingWidth = m[i].Length - o.Length;
                        if (paddingWidth > 0)
                        {
                            for (int j = 0; j < paddingWidth; j++)
                            {
                                ret += " ";
                            }
                        }
                        else if (paddingWidth < 0)
                        {
                            loadStatistics.AddWarning("OZ Masken Problem");

                            string msg = string.Format("Problem beim Umwandeln der OZ {0}. Sie passt nicht zur OZ Maske {1}.", gaebXmlOz, _asStringWithDots);
                            loadStatistics.AddWarning(msg);
                            tMessageSource source = new tMessageSource(gaebXmlOz);
                            tMessage ms = new tMessage("W2218", "WinGAEB.Import", "WinGAEB.Import.OzMask", "UglyPrint", "Warning", "OZ Masken Problem", msg, source);
                            loadStatistics.MessagesAward.AddWarning(ms);
                        }
                        ret += o;
                        // Letters are tolerated only in parts whose mask part starts with 'I'. For
                        // any other part a single one-time warning is recorded, and the part is
                        // still copied unchanged.
                        if (!StringHelper.IsNumeric(o) && m[i][0] != 'I')
                        {
                            loadStatistics.AddWarningOnce("Die Ordnungszahl der GAEB XML Datei enthält Buchstaben. Dies ist in GAEB 90 nicht erlaubt.\r\tEine Konvertierung kann dazu führen, dass die Datei mit anderer\r\tGAEB-fähiger Software nicht verarbeitet werden kann");
                        }
                        ++i;
                    }
                }
                else
                {
                    // Used when the number has no parts or more parts than the mask allows. It
                    // produces the same "1" or "01" default as PrettyPrint, without checking
                    // LastPrettyPrinted.
                    switch (PartLength(0))
                    {
                    case 1:
                        ret = "1";
                        break;
                    case 2:
                        ret = "01";
                        break;
                    default:
                        break;
                    }
                }
            }
            // The result is always nine characters. An empty number or empty mask gives nine
            // blanks, and longer results are cut after nine.
            ret += "         ";
            ret = ret.Substring(0, 9);
            return ret;
        }

        public string LastPrettyPrinted
        {
            get { return _lastPrettyPrinted; }
            set { _lastPrettyPrinted = value; }
        }

        /// <summary>
        /// Setting a lot number also turns on lot handling, so UglyPrint then drops the first part
        /// of each number.
        /// </summary>
        public string LotNo
        {
            get { return _lotNo; }
            set
            {
                _lotNo = value;
                _haveLots = true;
            }
        }

        /// <summary>
        /// True only for a mask with an index when the dotted number has as many dots as the mask.
        /// With mask "11.22.PPPP.I" (three dots), "01.02.0012.1" returns true and "01.02.0012"
        /// returns false.
        /// </summary>
        public bool PrettyOzHasIndex(string prettyOz)
        {
            bool ret = false;

            if (HasIndex && prettyOz.Length > 0 && prettyOz.Length <= _asStringWithDots.Length)
            {
                int otherDotCount = StringHelper.CountOccurencesOfChar(prettyOz, '.');
                if (_dotCount == otherDotCount)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// A mask counts as usable once it has at least one item character 'P'. Masks made only of
        /// levels or index characters do not qualify.
        /// </summary>
        public bool Valid
        {
            get { return _asString.Contains('P'); }
        }
        #endregion

        //--------------------------
        #region Helpers

        public static string LastPart(string prettyOz)
        {
            string ret = null;
            if (prettyOz != null && prettyOz.Length > 0)
            {
                string[] val = prettyOz.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                ret = val[val.Length - 1];
            }
            return ret;
        }

        /// <summary>
        /// Needs at least three characters and two parts, e.g. "01.02.0012" gives "02" and "01"
        /// gives null.
        /// </summary>
        public static string PenultimatePart(string prettyOz)
        {
            string ret = null;
            if (prettyOz != null && prettyOz.Length > 2)
            {
                string[] val = prettyOz.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (val.Length > 1)
                {
                    ret = val[val.Length - 2];
                }
            }
            return ret;
        }

        /// <summary>
        /// Width of a zero-based mask part, e.g. part 2 of "11.22.PPPP.I" is 4. A part number past
        /// the end, or an empty mask, gives 0.
        /// </summary>
        public int PartLength(int partNoStartingwith0)
        {
            int ret = 0;
            if (_asStringWithDots != null)
            {
                string[] src = _asStringWithDots.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (src.Length > partNoStartingwith0)
                {
                    ret = src[partNoStartingwith0].Length;
                }
                else
                {
                    ret = 0;
                }
            }
            return ret;
        }

        /// <summary>
        /// compares the structure of two oz masks level by level.
        /// Masks with the same number of levels are compared part by part. If one mask has one
        /// additional index level, the result tells which side has the extra index.
        /// </summary>
        public static GaebXmlData.tgGAEB.SameStructureReturn SameStructure(OzMask lhs, OzMask rhs)
        {
            GaebXmlData.tgGAEB.SameStructureReturn ret = GaebXmlData.tgGAEB.SameStructureReturn.unknown;
            // It is subtracted on both sides of each level comparison, so the three branches test
            // equal levels, rhs one level deeper, and lhs one level deeper.
            const int noOutlineLevelInFront = 1;

            // A default mask has 0 levels, so comparing with one gives unknown.
            if (lhs != null && rhs != null && lhs.Levels > 0 && rhs.Levels > 0)
            {
                if (lhs.Levels - noOutlineLevelInFront == rhs.Levels - noOutlineLevelInFront)
                {
                    int j = 0;
                    string[] rhsSplit = rhs.AsStringArray();
                    foreach (string n in lhs.AsStringArray())
                    {
                        // The result only moves forward: the first matching part sets same, a null
                        // from SameType turns unknown or same into sameExeptLot, and a later match
                        // does not undo that. Any false ends the loop with different.
                        bool? areSameType = StringHelper.SameType(n, rhsSplit[j++]);
                        if (areSameType == true)
                        {
                            if (ret == GaebXmlData.tgGAEB.SameStructureReturn.unknown)
                            {
                                ret = GaebXmlData.tgGAEB.SameStructureReturn.same;
                            }
                        }
                        else if (areSameType == null)
                        {
                            if (ret == GaebXmlData.tgGAEB.SameStructureReturn.unknown || ret == GaebXmlData.tgGAEB.SameStructureReturn.same)
                            {
                                ret = GaebXmlData.tgGAEB.SameStructureReturn.sameExeptLot;
                            }
                        }
                        else
                        {
                            ret = GaebXmlData.tgGAEB.SameStructureReturn.different;
                            break;
                        }
                    }
                }
                else if (lhs.Levels - noOutlineLevelInFront + 1 == rhs.Levels - noOutlineLevelInFront)
                {
                    // on lower level than rhs. might have index
                    int j = 0;
                    string[] lhsSplit = lhs.AsStringArray();
                    string[] rhsSplit = rhs.AsStringArray();
                    for (; j < lhsSplit.Length; ++j)
                    {
                        string n = lhsSplit[j];
                        bool? areSameType = StringHelper.SameType(n, rhsSplit[j]);
                        if (areSameType == true)
                        {
                            if (ret == GaebXmlData.tgGAEB.SameStructureReturn.unknown)
                            {
                                ret = GaebXmlData.tgGAEB.SameStructureReturn.same;
                            }
                        }
                        else if (areSameType == null)
                        {
                            if (ret == GaebXmlData.tgGAEB.SameStructureReturn.unknown || ret == GaebXmlData.tgGAEB.SameStructureReturn.same)
                            {
                                ret = GaebXmlData.tgGAEB.SameStructureReturn.sameExeptLot;
                            }
                        }
                        else
                        {
                            ret = GaebXmlData.tgGAEB.SameStructureReturn.different;
                            break;
                        }
                    }
                    // The extra part of rhs starting with 'I' turns a non-different result into
                    // sameExeptIndexLhs. Any other extra part keeps the result from the loop.
                    if (ret != GaebXmlData.tgGAEB.SameStructureReturn.different && rhsSplit[j].StartsWith("I"))
                    {
                        ret = GaebXmlData.tgGAEB.SameStructureReturn.sameExeptIndexLhs;
                    }
                }
                else if (lhs.Levels - noOutlineLevelInFront == rhs.Levels - noOutlineLevelInFront + 1)
                {
                    // on lower level than lhs. might have index
                    int j = 0;
                    string[] lhsSplit = lhs.AsStringArray();
                    string[] rhsSplit = rhs.AsStringArray();
                    for (; j < rhsSplit.Length; ++j)
                    {
                        string n = lhsSplit[j];
                        bool? areSameType = StringHelper.SameType(n, rhsSplit[j]);
                        if (areSameType == true)
                        {
                            if (ret == GaebXmlData.tgGAEB.SameStructureReturn.unknown)
                            {
                                ret = GaebXmlData.tgGAEB.SameStructureReturn.same;
                            }
                        }
                        else if (areSameType == null)
                        {
                            if (ret == GaebXmlData.tgGAEB.SameStructureReturn.unknown || ret == GaebXmlData.tgGAEB.SameStructureReturn.same)
                            {
                                ret = GaebXmlData.tgGAEB.SameStructureReturn.sameExeptLot;
                            }
                        }
                        else
                        {
                            ret = GaebXmlData.tgGAEB.SameStructureReturn.different;
                            break;
                        }
                    }
                    if (ret != GaebXmlData.tgGAEB.SameStructureReturn.different && lhsSplit[j].StartsWith("I"))
                    {
                        ret = GaebXmlData.tgGAEB.SameStructureReturn.sameExeptIndexRhs;
                    }
                }
                else
                {
                    // A level difference of two or more is always reported as different, without
                    // comparing any parts.
                    ret = GaebXmlData.tgGAEB.SameStructureReturn.different;
                }
            }
            return ret;
        }

        #endregion
    }
}
