/*
 * Static helpers that turn exceptions, lists of lines, parts of an ordinal-number mask, counters,
 * currency codes and enum values into display or log text. Message flattens an exception chain and
 * feeds the ShowError overload that takes an exception; ShowError maps the error level to a log
 * level and writes to the global file log. StringListFusion joins lines into one string, while
 * StringListConversion goes the other way: it splits at "<br>" parts and wraps the text to a fixed
 * width. AsLongString builds its code suffix through GetXMLString. The class keeps no state, so
 * its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.Tools;

namespace GaebXmlData
{
    /// <summary>
    /// Hilfsfunktionen für Texte, Ordnungszahlen und Meldungen.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Meldungstext einer Ausnahme mit ihren inneren Ausnahmen (höchstens depth Ebenen, je eine Zeile).
        /// </summary>
        public static string Message(Exception exception, int depth = 3)
        {
            // A separator is added only before the second and later messages. Example with depth 3
            // and a chain "A" → "B" → "C" → "D": the result is "A", CR LF, "B", CR LF, "C", and
            // "D" is left out. A null exception or a depth of 0 or less gives an empty string.
            StringBuilder result = new StringBuilder();
            for (Exception e = exception; e != null && depth > 0; e = e.InnerException, depth--)
            {
                if (result.Length > 0)
                {
                    result.Append("\r\n");
                }
                result.Append(e.Message);
            }
            return result.ToString();
        }

        /// <summary>
        /// Protokolliert einen internen Programmfehler in der Logdatei.
        /// </summary>
        public static void ShowError(string message, ErrorLevel level, ErrorAudience audience)
        {
            // Info is the fallback for every ErrorLevel that has no case in the switch below.
            LogLevel logLevel = LogLevel.Info;
            switch (level)
            {
                case ErrorLevel.Warning:
                    logLevel = LogLevel.Warning;
                    break;
                case ErrorLevel.Error:
                    logLevel = LogLevel.Error;
                    break;
                case ErrorLevel.FatalError:
                    logLevel = LogLevel.Critical;
                    break;
            }
            // The audience only becomes part of the source text of the log entry. It changes
            // neither the level nor anything else here.
            WinGAEBGlobals.FileLog.Log(logLevel, "StringHelper::ShowError(" + audience + ")", message);
        }

        public static void ShowError(Exception exception, ErrorLevel level, ErrorAudience audience)
        {
            // The text passed on holds up to three messages of the chain, one per line, because
            // Message uses its default depth.
            ShowError(Message(exception), level, audience);
        }

        /// <summary>
        /// Fügt Textzeilen zu einem Text zusammen: zeilenweise (CR LF) oder, mit oneLine, durch Leerzeichen getrennt;
        /// mit trimLines werden die Zeilen vorher beschnitten und leere Zeilen ausgelassen.
        /// </summary>
        public static string StringListFusion(IEnumerable<string> lines, bool oneLine = false, bool trimLines = false)
        {
            // A null sequence gives an empty string. Null entries are treated like empty lines.
            StringBuilder result = new StringBuilder();
            if (lines != null)
            {
                foreach (string rawLine in lines)
                {
                    string line = rawLine ?? "";
                    if (trimLines)
                    {
                        line = line.Trim();
                        if (line.Length == 0)
                        {
                            continue;
                        }
                    }
                    // The separator depends on what has already been written, so empty entries at
                    // the start leave no trace. Example: ["", "a"] gives "a", while ["a", "", "b"]
                    // without trimLines gives "a", CR LF, CR LF, "b".
                    if (result.Length > 0)
                    {
                        result.Append(oneLine ? " " : "\r\n");
                    }
                    result.Append(line);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Trennt die Einträge einer Liste (z.B. die Zellen einer Tabellenzeile) durch ein Leerzeichen.
        /// </summary>
        public static List<string> AddBlanks(this List<string> lines)
        {
            // Returns a new list and leaves the input unchanged. Example: ["a", "b", "c"] becomes
            // ["a", " ", "b", " ", "c"].
            List<string> result = new List<string>();
            foreach (string line in lines)
            {
                if (result.Count > 0)
                {
                    result.Add(" ");
                }
                result.Add(line);
            }
            return result;
        }

        /// <summary>
        /// Bricht Textzeilen auf höchstens lineLength Zeichen um (an Leerzeichen, sonst hart).
        /// Die Textteile bis zum nächsten "&lt;br&gt;" bilden eine Zeile.
        /// </summary>
        public static List<string> StringListConversion(List<string> lines, int lineLength, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            List<string> result = new List<string>();
            if (lines == null)
            {
                return result;
            }
            // The parts are joined with no separator, so consecutive entries merge into one line
            // until a "<br>" entry appears. Newline characters inside a part also split the text.
            // Lines made only of whitespace are dropped.
            foreach (string rawLine in string.Concat(lines.Select(part => part == "<br>" ? "\n" : part)).Split('\n').Where(line => line.Trim().Length > 0))
            {
                string line = (rawLine ?? "").TrimEnd();
                // Example with lineLength 10 and "abcde fghijklmno" (16 characters): the last
                // space at or before index 10 is at 5. "abcde" is added, the rest "fghijklmno" is
                // exactly 10 characters long, so the loop ends and that rest is added as the final
                // line.
                while (line.Length > lineLength)
                {
                    // The search starts at index lineLength itself, so a space just past the limit
                    // still gives a piece of full length. A result of 0 or -1 means there is no
                    // usable space, and the line is cut hard.
                    int cut = line.LastIndexOf(' ', lineLength);
                    if (cut <= 0)
                    {
                        cut = lineLength;
                        if (loadStatistics != null)
                        {
                            // The warning is recorded only when load statistics were passed in.
                            // The wrapping itself happens either way.
                            loadStatistics.AddWarningOnce(string.Format(
                                "Ein Wort ist länger als {0} Zeichen und wurde beim Umbrechen getrennt.", lineLength));
                        }
                    }
                    result.Add(line.Substring(0, cut).TrimEnd());
                    // The space at the cut is trimmed off here, so the next line never starts with
                    // it.
                    line = line.Substring(cut).TrimStart();
                }
                result.Add(line);
            }
            return result;
        }

        /// <summary>
        /// Entfernt führende Nullen, lässt aber mindestens ein Zeichen stehen ("007" wird "7", "000" wird "0").
        /// </summary>
        public static string TrimStartZerosExceptTheLastOne(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            string trimmed = value.TrimStart('0');
            // Keeps one zero when the value consists only of zeros, so "000" still yields a number
            // and not an empty string.
            return trimmed.Length > 0 ? trimmed : "0";
        }

        public static int CountOccurencesOfChar(string value, char c)
        {
            int count = 0;
            // A null value counts as having no occurrences and returns 0.
            if (value != null)
            {
                foreach (char x in value)
                {
                    if (x == c)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// true, wenn der Text aus Ziffern besteht.
        /// </summary>
        public static bool IsNumeric(string value)
        {
            // Surrounding whitespace is ignored, so " 42 " is true, while "-1" and "1.5" are
            // false. char.IsDigit also accepts Unicode decimal digits outside 0-9.
            if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
            {
                return false;
            }
            foreach (char c in value.Trim())
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Vergleicht zwei Teile einer OZ-Maske (Stufe "11", Position "PPPP", Index "I") nach ihrer Art.
        /// null, wenn ein Teil fehlt.
        /// </summary>
        public static bool? SameType(string lhs, string rhs)
        {
            if (string.IsNullOrEmpty(lhs) || string.IsNullOrEmpty(rhs))
            {
                return null;
            }
            // Only the first character of each part decides. "11" and "22" match, "PPPP" and "p"
            // match because of the upper-casing, and "11" and "I" do not.
            return OzMaskPartType(lhs[0]) == OzMaskPartType(rhs[0]);
        }

        private static char OzMaskPartType(char c)
        {
            // Every digit maps to the same key '1', so mask parts for levels compare equal
            // whatever digits they hold.
            return char.IsDigit(c) ? '1' : char.ToUpperInvariant(c);
        }

        /// <summary>
        /// Erhöht die letzte Zahl im Text um eins ("ID0099" wird "ID0100"); ohne Zahl wird "1" angehängt.
        /// </summary>
        public static string Increase(string value)
        {
            if (value == null)
            {
                return null;
            }
            int end = value.Length;
            // Skips trailing non-digits. For "A9B", end stops at 2, so the number is found before
            // the suffix "B".
            while (end > 0 && !char.IsDigit(value[end - 1]))
            {
                end--;
            }
            if (end == 0)
            {
                // A value with no digit at all gets "1" appended, for example "abc" becomes
                // "abc1".
                return value + "1";
            }
            int start = end;
            while (start > 0 && char.IsDigit(value[start - 1]))
            {
                start--;
            }
            string digits = value.Substring(start, end - start);
            // Worked example for "ID0099": digits are "0099", 99 + 1 = 100, padded to four places
            // gives "0100". PadLeft never shortens, so "A99" becomes "A100".
            string increased = (decimal.Parse(digits) + 1).ToString().PadLeft(digits.Length, '0');
            return value.Substring(0, start) + increased + value.Substring(end);
        }

        /// <summary>
        /// Währungszeichen zum ISO-Kürzel; unbekannte Kürzel bleiben stehen.
        /// </summary>
        public static string CurrencySign(string currencyShort)
        {
            // A null code falls through to the default case and returns null.
            switch (currencyShort)
            {
                case "EUR":
                    return "€";
                case "USD":
                    return "$";
                case "GBP":
                    return "£";
                default:
                    return currencyShort;
            }
        }

        /// <summary>
        /// Der XML-Name (XmlEnum) eines Enum-Werts, sonst sein Name.
        /// </summary>
        public static string GetXMLString(MemberInfo[] memberInfo)
        {
            if (memberInfo == null || memberInfo.Length == 0)
            {
                return "";
            }
            // Only the first MemberInfo is looked at. An XmlEnum attribute without a Name falls
            // back to the member name.
            object[] attributes = memberInfo[0].GetCustomAttributes(typeof(XmlEnumAttribute), false);
            if (attributes.Length > 0 && ((XmlEnumAttribute)attributes[0]).Name != null)
            {
                return ((XmlEnumAttribute)attributes[0]).Name;
            }
            return memberInfo[0].Name;
        }

        /// <summary>
        /// Ausgeschriebene Datenaustauschphase, z. B. "Angebotsaufforderung (DA 83)".
        /// </summary>
        public static string AsLongString(tgAwardDP dp)
        {
            string name;
            switch (dp)
            {
                case tgAwardDP.Item31:
                    name = "Mengenermittlung";
                    break;
                case tgAwardDP.Item81:
                    name = "Leistungsbeschreibung";
                    break;
                case tgAwardDP.Item82:
                    name = "Kostenansatz";
                    break;
                case tgAwardDP.Item83:
                case tgAwardDP.Item83Z:
                    name = "Angebotsaufforderung";
                    break;
                case tgAwardDP.Item84:
                case tgAwardDP.Item84Z:
                    name = "Angebot";
                    break;
                case tgAwardDP.Item85:
                    name = "Nebenangebot";
                    break;
                case tgAwardDP.Item86:
                case tgAwardDP.Item86ZE:
                case tgAwardDP.Item86ZR:
                    name = "Auftragserteilung";
                    break;
                default:
                    name = "Datenaustausch";
                    break;
            }
            // The Z variants share the text of their base phase but keep their own code in the
            // parentheses, because the suffix comes from the XmlEnum name of the exact value.
            return name + " (DA " + GetXMLString(typeof(tgAwardDP).GetMember(dp.ToString())) + ")";
        }
    }
}
