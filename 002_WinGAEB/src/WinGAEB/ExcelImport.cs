/*
 * Reads a delimited text export line by line into three lists: position rows starting with "OZ",
 * header-data rows starting with "KD" and bidder rows starting with "BA". ReadFromFile first
 * passes the first line to AnalyzeHeaderLine, which checks that it begins with "Hierarchie", takes
 * the character after that word as the separator and builds a flag set of the columns present.
 * Every later row is split with that separator, and FromString fills one property per flag in a
 * fixed order. Each BA row is tagged with the cleaned number of the last successfully parsed OZ
 * row. Problems are collected in a LoadStatistics object instead of being thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GaebXmlData;
using System.IO;
using WinGAEB.LoadStatistics;


namespace WinGAEB
{
    /// <summary>
    /// One position row of the import; every value stays the raw text of its column, and FromString
    /// fills only the columns whose flags are set.
    /// </summary>
    public class ExcelImportLine
    {
        /// <summary>
        /// Raw first column of an OZ row, so it normally still starts with the "OZ" marker;
        /// CleanedOZ throws if this is still null, that is, before FromString has set it.
        /// </summary>
        public string OZ { get; set; }
        /// <summary>
        /// Normalised position number: drops an "OZ " prefix, trims dots and spaces at both ends,
        /// deletes all inner spaces and strips the leading zeros of each dot-separated segment. For
        /// example "OZ 01.002.0030 " gives "1.2.30", while a segment made only of zeros keeps its
        /// last zero, so "1.00" gives "1.0".
        /// </summary>
        public string CleanedOZ
        {
            get
            {
                String output = OZ;
                // Only the exact prefix "OZ " with a space is stripped; "OZ1" goes through the
                // later steps unchanged by this one.
                if (OZ.StartsWith("OZ "))
                    output = OZ.Substring(3);

                // An empty result, for example when OZ was just "OZ ", is returned as it is.
                if (null != output && output.Length > 0)
                {
                    // remove leading/trailing dots/whitespaces
                    output = output.TrimStart(new char[] { '.', ' ' });
                    output = output.TrimEnd(new char[] { '.', ' ' });

                    // remove spaces
                    int pos = output.IndexOf(' ');
                    // Removes one space per pass until none is left, so "1. 2" becomes "1.2".
                    while (pos > -1)
                    {
                        output = output.Remove(pos, 1);
                        pos = output.IndexOf(' ');
                    }

                    // remove leading zeros
                    int dotPos = 0;
                    // dotPos starts at index 0 and then jumps from dot to dot; for each segment
                    // the inner loop deletes the zeros at its start.
                    while (dotPos > -1 && dotPos < output.Length)
                    {
                        // A zero is removed only while it sits directly after the current dot (or
                        // at index 0 while dotPos is 0) and the next character exists and is not a
                        // dot, so a zero that ends the string or stands alone before the next dot
                        // is kept. Traced on "1.02.0030": at the dot at 1 the zero at 2 goes,
                        // giving "1.2.0030"; at the dot at 3 the zero at 4 is removed twice,
                        // giving "1.2.30".
                        for (int nullPos = output.IndexOf('0', dotPos); ((dotPos > 0 && nullPos == dotPos + 1) || ((nullPos == 0) && (dotPos == 0))) && (nullPos < output.Length - 1 && output[nullPos + 1] != '.'); nullPos = output.IndexOf('0', dotPos))
                            output = output.Remove(nullPos, 1);

                        // search for next dot
                        if (dotPos < output.Length - 1)
                            dotPos = output.IndexOf('.', dotPos + 1);
                        else
                            dotPos = -1;
                    }
                }
                return output;
            }
        }
        /// <summary>
        /// Not assigned by FromString; the Typ column is stored in Descr.
        /// </summary>
        public string Type { get; set; }
        public string GroupNo { get; set; }
        public string Descr { get; set; }
        /// <summary>
        /// Not assigned by FromString; the Kurztext column is stored in Text.
        /// </summary>
        public string Kurztext { get; set; }
        public string Text { get; set; }
        public string Quantity { get; set; }
        public string BillQty { get; set; }
        public string Unit { get; set; }
        public string UnitPrice { get; set; }
        public string PricePart1 { get; set; }
        public string PricePart2 { get; set; }
        public string PricePart3 { get; set; }
        public string PricePart4 { get; set; }
        public string PricePart5 { get; set; }
        public string PricePart6 { get; set; }
        public string Time { get; set; }
        public string SumPrice { get; set; }
        public string MlvNo { get; set; }
        public string DiscountPercent { get; set; }
        public string DiscountAbsolute { get; set; }

		/// <summary>
		/// Assigns columns strictly left to right in the fixed order OZ, Typ, Zuordnungszahl,
		/// MLV-Nr, Kurztext, Menge, Abrechnungsmenge, Einheit, EP, EP parts 1 to 6, GP, Nachlass,
		/// taking one column for each flag set in toImport; the column order of the header does not
		/// change this sequence. Columns beyond the flagged ones are ignored.
		/// </summary>
		public bool FromString(ImportType toImport, char separator, string lineToAnalyze, LoadStatistics.LoadStatistics statistics)
        {
			bool analysisResult = true;
            string[] parts = lineToAnalyze.Split(separator);
            int num = parts.Length;
            int pos = 0;
            // A row without any separator yields a single part and is rejected; otherwise the OZ
            // column is read whether or not the OZ flag is set.
            if (num < 2)
            {
                statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                analysisResult = false;
            }
            else
            {
                OZ = parts[pos++];
            }
			// Each block below follows the same pattern: it is skipped once an earlier column
			// failed, otherwise it consumes parts[pos] if it exists, or adds a warning and sets
			// analysisResult to false so all later blocks are skipped and their properties stay
			// null.
			if (analysisResult && ((toImport & ImportType.Typ) == ImportType.Typ))
			{
				if (pos < num) {
					Descr = parts[pos++];
				}
				else {
					statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
					analysisResult = false;
				}
			}
			if (analysisResult && ((toImport & ImportType.Zuordnungszahl) == ImportType.Zuordnungszahl))
			{
				if (pos < num) {
					GroupNo = parts[pos++];
				}
				else {
					statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
					analysisResult = false;
				}
			}
			if (analysisResult && ((toImport & ImportType.MlvNr) == ImportType.MlvNr))
			{
				if (pos < num) {
					MlvNo = parts[pos++];
				}
				else {
					statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
					analysisResult = false;
				}
			}
            if (analysisResult && ((toImport & ImportType.Kurztext) == ImportType.Kurztext))
            {
                if (pos < num)
                {
                    Text = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
            }
            if (analysisResult && ((toImport & ImportType.Menge) == ImportType.Menge))
            {
                if (pos < num)
                {
					Quantity = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
            }
			if (analysisResult && ((toImport & ImportType.Abrechnungsmenge) == ImportType.Abrechnungsmenge))
            {
                if (pos < num)
                {
					BillQty = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
            }
            if (analysisResult && ((toImport & ImportType.Einheit) == ImportType.Einheit))
            {
                if (pos < num)
                {
                    Unit = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
            }
            if (analysisResult && ((toImport & ImportType.Einheitspreis) == ImportType.Einheitspreis))
            {
                if (pos < num)
                {
                    UnitPrice = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
			}
			if (analysisResult && ((toImport & ImportType.EinheitspreisAnteil1) == ImportType.EinheitspreisAnteil1))
			{
				if (pos < num){
					PricePart1 = parts[pos++];
				}
				else {
					statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
					analysisResult = false;
				}
			}
			if (analysisResult && ((toImport & ImportType.EinheitspreisAnteil2) == ImportType.EinheitspreisAnteil2))
			{
				if (pos < num) {
					PricePart2 = parts[pos++];
				}
				else {
					statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
					analysisResult = false;
				}
			}
			if (analysisResult && ((toImport & ImportType.EinheitspreisAnteil3) == ImportType.EinheitspreisAnteil3))
			{
				if (pos < num) {
					PricePart3 = parts[pos++];
				}
				else {
					statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
					analysisResult = false;
				}
			}
			if (analysisResult && ((toImport & ImportType.EinheitspreisAnteil4) == ImportType.EinheitspreisAnteil4))
			{
				if (pos < num) {
					PricePart4 = parts[pos++];
				}
				else {
					statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
					analysisResult = false;
				}
			}
			if (analysisResult && ((toImport & ImportType.EinheitspreisAnteil5) == ImportType.EinheitspreisAnteil5))
			{
				if (pos < num) {
					PricePart5 = parts[pos++];
				}
				else {
					statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
					analysisResult = false;
				}
			}
			if (analysisResult && ((toImport & ImportType.EinheitspreisAnteil6) == ImportType.EinheitspreisAnteil6))
			{
				if (pos < num) {
					PricePart6 = parts[pos++];
				}
				else {
					statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
					analysisResult = false;
				}
			}
            if (analysisResult && ((toImport & ImportType.Gesamtpreis) == ImportType.Gesamtpreis))
            {if (pos < num)
                {
                    SumPrice = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
				}
			}
			if (analysisResult && ((toImport & ImportType.Nachlass) == ImportType.Nachlass))
			{
				// Nachlass takes two columns, percent then absolute; if fewer than two remain,
				// both stay unset without a warning and the row still counts as valid.
				if ((pos + 1) < num) // since Nachlass consists of two values, including a check if both are available
				{
					DiscountPercent = parts[pos++];
					DiscountAbsolute = parts[pos++];
                    pos++;
				}
			}
            // True only if every flagged column except Nachlass was present.
            return analysisResult;
        }

        /// <summary>
        /// Returns null when the header line is accepted, otherwise a German error text. The out
        /// separator is first set to ';' and fields to None, so both have values even when an error
        /// is returned. The flags are combined with OR, so they only record which columns exist,
        /// not where they stand.
        /// </summary>
        public static string AnalyzeHeaderLine(string headerLine, out char separator, out ImportType fields)
        {
            string validationErrorInfo = null;
            fields = ImportType.None;
            separator = ';';

            string categoriesPartOne = "Hierarchie";

            // description has to start with a specific name ("Hierarchie")
            if (!headerLine.StartsWith(categoriesPartOne))
            {
                validationErrorInfo = "Die Datei enthält keine \"Hierarchie\" und kann daher nicht importiert werden.";
            }
            else
            {
                // isolate character which separates categories and check if it is valid
                string checkSep = headerLine.Substring(categoriesPartOne.Length, 1);
                // The character directly after "Hierarchie" becomes the separator, so
                // "Hierarchie;Typ;Menge" uses ';'. A header that is exactly "Hierarchie" makes the
                // Substring call throw, which ReadFromFile reports as a fatal error.
                separator = checkSep[0];
                switch (separator)
                {
                    // valid separators
                    case '\t':
                    case ':':
                    case ';':
                        validationErrorInfo = null;
                        break;
                    // otherwise return error information
                    default:
                        validationErrorInfo = string.Format("Die Datei enthält ein ungültiges Trennzeichen: \"{0}\" und kann daher nicht importiert werden.", separator);
                        break;
                }
                if (null == validationErrorInfo)
                {
                    // The header is split with the same separator as the data rows; a trailing
                    // separator produces an empty entry, which the empty case skips.
                    String[] entries = headerLine.Split(separator);
                    int num = entries.Length;

                    // information to identify and differentiate entries in header line
                    int ep_anteil_number = 1;

                    // evaluate every category
                    for (int i = 0; i < num; i++)
                    {
                        String entry = entries[i];
                        // only consider first word of entry (words separated by whitespaces). The sample header line / every actual header line can contain additional annotations which can be ignored for import.
                        String entryFirstWord = entry.Split(' ').First();
                        // Matching uses only the text before the first space, so "Menge (m3)"
                        // counts as "Menge"; spelling and case must match exactly.
                        switch (entryFirstWord)
                        {
                            case ""://only a check because Split() return an empty (not null) string
                                break;
                            case "Hierarchie":
                                fields |= ImportType.OZ;
                                break;
                            case "Typ":
                            case "Beschreibung":  // "Typ" header can also be named "Beschreibung"
                                fields |= ImportType.Typ;
                                break;
                            case "Zuordnungszahl":
                                fields |= ImportType.Zuordnungszahl;
                                break;
                            case "MLV-Nr":
                                fields |= ImportType.MlvNr;
                                break;
                            case "Kurztext":
                            case "Text":
                                fields |= ImportType.Kurztext;
                                break;
                            case "Menge":
                                fields |= ImportType.Menge;
                                break;
                            case "Abrechnungsmenge":
                                fields |= ImportType.Abrechnungsmenge;
                                break;
                            case "Einheit":
                                fields |= ImportType.Einheit;
                                break;
                            case "EP":
                                fields |= ImportType.Einheitspreis;
                                break;
                            // Numbered price parts are accepted as "EPANTEL" plus digit and as
                            // "EPANTEIL" plus digit with a trailing colon; the colon is part of
                            // the matched word.
                            case "EPANTEL1":
                            case "EPANTEIL1:":
                                fields |= ImportType.EinheitspreisAnteil1;
                                break;
                            case "EPANTEL2":
                            case "EPANTEIL2:":
                                fields |= ImportType.EinheitspreisAnteil2;
                                break;
                            case "EPANTEL3":
                            case "EPANTEIL3:":
                                fields |= ImportType.EinheitspreisAnteil3;
                                break;
                            case "EPANTEL4":
                            case "EPANTEIL4:":
                                fields |= ImportType.EinheitspreisAnteil4;
                                break;
                            case "EPANTEL5":
                            case "EPANTEIL5:":
                                fields |= ImportType.EinheitspreisAnteil5;
                                break;
                            case "EPANTEL6":
                            case "EPANTEIL6:":
                                fields |= ImportType.EinheitspreisAnteil6;
                                break;
                            // EPANTEIL category without order annotation is also valid and will be handled like one of the prior defined EPANTEL categories
                            case "EPANTEIL:":
                                // An unnumbered "EPANTEIL:" takes the next part in header order:
                                // the first maps to part 1, the second to part 2, and from the
                                // seventh on nothing is set. The counter ignores numbered headers,
                                // so "EPANTEIL2:" followed by "EPANTEIL:" sets parts 2 and 1.
                                switch (ep_anteil_number++)
                                {
                                    case 1: fields |= ImportType.EinheitspreisAnteil1; break;
                                    case 2: fields |= ImportType.EinheitspreisAnteil2; break;
                                    case 3: fields |= ImportType.EinheitspreisAnteil3; break;
                                    case 4: fields |= ImportType.EinheitspreisAnteil4; break;
                                    case 5: fields |= ImportType.EinheitspreisAnteil5; break;
                                    case 6: fields |= ImportType.EinheitspreisAnteil6; break;
                                }
                                break;
                            case "GP":
                                fields |= ImportType.Gesamtpreis;
                                break;
                            case "Nachlass":
                            case "Nachlass(EUR)":
                            case "GB":
                                fields |= ImportType.Nachlass;
                                break;
                            // otherwise return error information
                            default:
                                // An unknown word does not stop the loop: later columns are still
                                // added to fields, and a later unknown word replaces this message,
                                // so the last one is reported.
                                validationErrorInfo = string.Format("Der Dateiheader enthält ein ungültiges Wort: \"{0}\" und kann daher nicht importiert werden.", entry);
                                break;
                        }
                    }//for
                }//if
            }//if
            return validationErrorInfo;
        }
    }

    /// <summary>
    /// Header-data row marked "KD"; after the marker column it reads Path, Detail and Content.
    /// </summary>
    public class Kopfdaten
    {
        public string Path { get; set; }
        public string Detail { get; set; }
        public string Content { get; set; }

        /// <summary>
        /// Uses the same step-by-step pattern as ExcelImportLine.FromString: the first column is
        /// skipped, and a row with fewer than four columns returns false with a warning. With
        /// exactly two columns, Path is set before the failure is reported.
        /// </summary>
        public bool FromString(char separator, string lineToAnalyze, LoadStatistics.LoadStatistics statistics)
        {
            bool analysisResult = true;
            string[] parts = lineToAnalyze.Split(separator);
            int num = parts.Length;
            int pos = 0;
            if (num < 2)
            {
                statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                analysisResult = false;
            }
            else
            {
                // skip line marker
                pos++;
            }
            if (analysisResult)
            {
                if (pos < num)
                {
                    Path = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
            }
            if (analysisResult)
            {
                if (pos < num)
                {
                    Detail = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
            }
            if (analysisResult)
            {
                if (pos < num)
                {
                    Content = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
            }
            return analysisResult;
        }
    }

    /// <summary>
    /// Bidder-information row marked "BA"; OZ is not read from the row but assigned by
    /// ReadFromFile.
    /// </summary>
    public class Bieterangaben
    {
        public string Identifier { get; set; }
        public string Content { get; set; }
        public string OZ { get; set; }

        /// <summary>
        /// Skips the marker column and reads Identifier and Content, so at least three columns are
        /// needed; any further columns are ignored.
        /// </summary>
        public bool FromString(char separator, string lineToAnalyze, LoadStatistics.LoadStatistics statistics)
        {
            bool analysisResult = true;
            string[] parts = lineToAnalyze.Split(separator);
            int num = parts.Length;
            int pos = 0;
            if (num < 2)
            {
                statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                analysisResult = false;
            }
            else
            {
                // skip line marker
                pos++;
            }
            if (analysisResult)
            {
                if (pos < num)
                {
                    Identifier = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
            }
            if (analysisResult)
            {
                if (pos < num)
                {
                    Content = parts[pos++];
                }
                else
                {
                    statistics.AddWarning("ExcelImportLine.ExcelImportLine() Zeile enthält zu wenig Daten");
                    analysisResult = false;
                }
            }
            return analysisResult;
        }
    }

    /// <summary>
    /// Holds the parsed rows of one file, split by row kind; the constructor creates all three
    /// lists empty.
    /// </summary>
    public class ExcelImportData
    {
        /// <summary>
        /// One entry per OZ row that parsed, in file order.
        /// </summary>
        public List<ExcelImportLine> ImportLines { get; set; }
        public List<Kopfdaten> HeaderLines { get; set; }
        /// <summary>
        /// BA rows, each tagged with the number of the position row before it.
        /// </summary>
        public List<Bieterangaben> ComplementLines { get; set; }

        public ExcelImportData()
        {
            ImportLines = new List<ExcelImportLine>();
            HeaderLines = new List<Kopfdaten>();
            ComplementLines = new List<Bieterangaben>();
        }

        /// <summary>
        /// Reads the file in one pass and returns true only if at least one OZ row parsed, so a
        /// file with a valid header but only KD or BA rows returns false. A missing file, a
        /// rejected header or any exception become fatal errors in the new statistics object, and a
        /// bad row becomes a warning. Only ImportLines is cleared at the start; HeaderLines and
        /// ComplementLines keep entries added by earlier calls on the same instance.
        /// </summary>
        public bool ReadFromFile(string fileName, out LoadStatistics.LoadStatistics statistics)
        {
            bool result = false;
            statistics = new LoadStatistics.LoadStatistics();
            ImportType fields = ImportType.None;
            // This initial value is never used to split rows, because AnalyzeHeaderLine assigns
            // separator before anything in it can fail.
            char separator = 'p';
            // Cleaned number of the most recent successfully parsed OZ row; BA rows that come
            // before any OZ row get null.
            string lastOZ = null;
            ImportLines.Clear();
            try
            {
                if (!File.Exists(fileName))
                {
                    // The generic "Ladefehler" entry is added only once, ahead of the specific
                    // message; header errors and exceptions use the same pattern.
                    if (!statistics.HasFatalErrors())
                        statistics.AddFatalError("Ladefehler");
                    statistics.AddFatalError(string.Format("Konnte Datei {0} nicht finden", fileName));
                    return false;
                }
                using (StreamReader reader = File.OpenText(fileName))
                {
                    // Starts at 1 for the header line, so after the loop it counts every line of
                    // the file, including the header.
                    int lineCount = 1;
                    int otherLines = 0;
                    int failedLines = 0;
                    string line = reader.ReadLine();
                    // An empty file gives a null first line, which makes AnalyzeHeaderLine throw;
                    // the catch below reports this as a fatal error.
                    string headerError = ExcelImportLine.AnalyzeHeaderLine(line, out separator, out fields);
                    if (null != headerError)
                    {
                        if (!statistics.HasFatalErrors())
                            statistics.AddFatalError("Ladefehler");
                        statistics.AddFatalError(headerError);
                        result = false;
                    }
                    else
                    {
                        while ((line = reader.ReadLine()) != null)
                        {
                            lineCount++;
                            // Rows are dispatched by prefix; a row matching none of "OZ", "KD" or
                            // "BA", including an empty line, counts as other and is skipped.
                            if (line.StartsWith("OZ"))
                            {
                                ExcelImportLine importLine = new ExcelImportLine();
                                if (importLine.FromString(fields, separator, line, statistics))
                                {
                                    ImportLines.Add(importLine);
                                    // Kept so that following BA rows can be attached to this
                                    // position.
                                    lastOZ = importLine.CleanedOZ;
                                    result = true;
                                }
                                else
                                {
                                    failedLines++;
                                }
                            }
                            else if (line.StartsWith("KD"))
                            {
                                Kopfdaten headerLine = new Kopfdaten();
                                if (headerLine.FromString(separator, line, statistics))
                                    HeaderLines.Add(headerLine);
                                else
                                    failedLines++;
                            }
                            else if (line.StartsWith("BA"))
                            {
                                Bieterangaben complementLine = new Bieterangaben();
                                if (complementLine.FromString(separator, line, statistics))
                                {
                                    complementLine.OZ = lastOZ;
                                    ComplementLines.Add(complementLine);
                                }
                                else
                                {
                                    failedLines++;
                                }
                            }
                            else
                            {
                                otherLines++;
                            }
                        }

                        // Example: a header, five OZ rows of which one fails, one KD row and two
                        // empty lines give lineCount 9, failedLines 1 and otherLines 2, so 8 lines
                        // are read and 9 - 1 - 2 - 1 = 5 positions. Because only header, other and
                        // failed lines are subtracted, successful KD and BA rows are included in
                        // the position count.
                        if (failedLines > 0)
                        {
                            statistics.AddInfo("Eingelesene Zeilen", string.Format("Es wurden {0} Zeilen eingelesen.", lineCount - failedLines));
                            statistics.AddInfo("Eingelesene Zeilen", string.Format("Davon enthielten {0} Leistungspositionen.", lineCount - failedLines - otherLines - 1));
                            statistics.AddWarning(string.Format("Beim Einlesen hatten {0} Textzeilen Probleme", failedLines));
                        }
                        else
                        {
                            statistics.AddInfo("Eingelesene Zeilen", string.Format("Es wurden {0} Zeilen eingelesen.", lineCount));
                            statistics.AddInfo("Eingelesene Zeilen", string.Format("Davon enthielten {0} Leistungspositionen.", lineCount - otherLines - 1));
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // Rows parsed before the exception stay in the lists even though false is
                // returned.
                if (!statistics.HasFatalErrors())
                    statistics.AddFatalError("Ladefehler");
                statistics.AddFatalError(string.Format("Import Fehler {0}", StringHelper.Message(ex, 3)));
                return false;
            }
        }
    }
}
