/*
 * Maps the header fields of a GAEB 90 import root into a new HeaderData: project names, own and
 * contractor address, currency, and the bid, opening and evaluation-end dates. Blank strings
 * become null through Trimmed, dates are parsed with German rules, and each Specified flag is set
 * only after a successful parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WinGAEB.Baum;

namespace WinGAEB
{
    /// <summary>
    /// Überträgt die Kopfdaten einer GAEB 90 Datei (Satzarten 00 bis 08) in die Kopfdaten des Imports
    /// </summary>
    public static class ClassConverter
    {
        /// <summary>
        /// Day-first parsing: "05.03.24" means 5 March.
        /// </summary>
        private static readonly CultureInfo German = CultureInfo.CreateSpecificCulture("de-DE");

        /// <summary>liest ein GAEB 90 Datum (TT.MM.JJ oder TT.MM.JJJJ); false, wenn das Feld leer oder ungültig ist</summary>
        private static bool TryParseDate(string text, out DateTime date)
        {
            // The out value is set before the checks, so empty text still returns a defined date.
            date = DateTime.MinValue;
            return !string.IsNullOrEmpty(text) && text.Trim().Length > 0
                && DateTime.TryParse(text.Trim(), German, DateTimeStyles.None, out date);
        }

        private static string Trimmed(string text)
        {
            // Whitespace-only text gives null and "  EUR " gives "EUR".
            return (text == null || text.Trim().Length == 0) ? null : text.Trim();
        }

        public static HeaderData ToHeaderData(GAEB90RootNode importData)
        {
            HeaderData data = new HeaderData();
            List<string> projNames = importData.ProjNames();
            if (projNames != null)
            {
                // Trims the names and drops blank ones, e.g. {" ", "Bau A ", "Los 2"} gives LblPrj
                // "Bau A" and Descrip {"Bau A", "Los 2"}.
                List<string> lines = projNames.ConvertAll(name => name.Trim()).FindAll(name => name.Length > 0);
                if (lines.Count > 0)
                {
                    data.LblPrj = lines[0];
                    data.Descrip = lines.ToArray();
                }
            }

            string ownAddress = Trimmed(importData.OwnAddress());
            // The whole address text goes into Name1.
            if (ownAddress != null)
                data.OwnAddress = new Address() { Name1 = ownAddress };
            string ctrAddress = Trimmed(importData.CtrAddress());
            if (ctrAddress != null)
                data.CTRAddress = new Address() { Name1 = ctrAddress };

            data.Currency = Trimmed(importData.Currency());
            data.CurrencyLong = Trimmed(importData.CurrencyLong());

            DateTime date;
            if (TryParseDate(importData.LVDate(), out date))
            {
                data.BidDate = date;
                data.BidDateSpecified = true;
            }
            if (TryParseDate(importData.OpenDate(), out date))
            {
                data.OpenDate = date;
                data.OpenDateSpecified = true;
                // The time is read only after a valid opening date; dots become colons, so "14.30"
                // with 05.03.2024 parses "05.03.2024 14:30". If the time fails, OpenDate stays set
                // and OpenTime stays unspecified.
                string time = Trimmed(importData.OpenTime());
                if (time != null && DateTime.TryParse(date.ToString("dd.MM.yyyy", German) + " " + time.Replace('.', ':'), German, DateTimeStyles.None, out date))
                {
                    data.OpenTime = date;
                    data.OpenTimeSpecified = true;
                }
            }
            if (TryParseDate(importData.EvalEnd(), out date))
            {
                data.EvalEnd = date;
                data.EvalEndSpecified = true;
            }
            return data;
        }
    }
}
