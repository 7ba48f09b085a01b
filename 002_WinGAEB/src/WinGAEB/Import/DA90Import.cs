/*
 * Reads a GAEB90/D84 text file into a list of DA90ImportLine items, plus file-level values such as
 * totals, VAT, cash discount, bidder address, date and currency. ReadD84FromFile opens the file as
 * CP850, or as ASCII if that encoding is unavailable, and hands the reader to ReadD84FromStream.
 * That method skips leading lines starting with "T" and turns the header line into an OzMask. It
 * then sends each later line either to a DA90ImportLine parsed with that mask or to one of the
 * file-level properties. Errors, warnings and counts go into a LoadStatistics object rather than
 * being thrown. ReplaceVatLevels works on the lines afterwards, and CountLines is a standalone
 * static helper.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

using WinGAEB.LoadStatistics;
using WinGAEB.Tools;


namespace WinGAEB.Import
{
    // ------------------------------------------------------------------
    // data structure for import data

    public class DA90ImportData : List<DA90ImportLine>
    {
        /// <summary>
        /// File-level values are kept as the raw text taken from the file's special lines.
        /// ReadD84FromStream sets every one of them except LowVat, which ReplaceVatLevels needs
        /// from elsewhere.
        /// </summary>
        private string _vat, _lowVat, _cashDiscDays, _cashDiscPercent, _bidderAddress, _discAbs, _discRel, _totalNet, _totalGross, _lvDate, _waeku, _waebez;
        /// <summary>
        /// Built from the header line on each stream read and passed to every FromString call, so
        /// lines are parsed by the layout the header declares.
        /// </summary>
        private OzMask _ozMask;

		public string Vat{get{return _vat;}set{_vat=value;}}
		public string LowVat{get{return _lowVat;}set{_lowVat=value;}}
		public string CashDiscDays{get{return _cashDiscDays;}set{_cashDiscDays=value;}}
		public string CashDiscPercent{get{return _cashDiscPercent;}set{_cashDiscPercent=value;}}
        public string BidderAddress{get{return _bidderAddress;}set{_bidderAddress=value;}}
        public string DiscAbs{get{return _discAbs;}set{_discAbs=value;}}
        public string DiscRel{get{return _discRel;}set{_discRel=value;}}
        public string TotalNet{get{return _totalNet;}set{_totalNet=value;}}
        public string TotalGross{get{return _totalGross;}set{_totalGross=value;}}
        public string LvDate{get{return _lvDate;}set{_lvDate=value;}}
		public string Waeku{get{return _waeku;}set{_waeku=value;}}
		public string Waebez{get{return _waebez;}set{_waebez=value;}}
        public OzMask OzMask { get { return _ozMask; } set { _ozMask = value; } }

        public DA90ImportData()
            : base()
        {
            _vat = null;
            _lowVat = null;
            _cashDiscDays = null;
            _cashDiscPercent = null;
            _bidderAddress = null;
            _discAbs = null;
            _discRel = null;
            _lvDate = null;
            _waeku = null;
            _waebez = null;
            _ozMask = null;
        }

        // read DA90 data from file
        public bool ReadD84FromFile(string fileName, out LoadStatistics.LoadStatistics statistics)
        {
            bool success = false;

            statistics = new LoadStatistics.LoadStatistics();

            // Only the list of lines is emptied; file-level properties from an earlier read stay
            // until a matching line in the new file overwrites them.
            Clear();

            try
            {
                // A missing file is a fatal load error. For a relative path starting with "." the
                // current directory is also reported, since that is what the path was resolved
                // against.
                if (!File.Exists(fileName))
                {
                    statistics.AddFatalError("Ladefehler");
                    statistics.AddFatalError(String.Format("Konnte Datei {0} nicht finden", fileName));
                    if (fileName.StartsWith("."))
                    {
                        statistics.AddFatalError(String.Format("Aktuelles Verzeichnis ist: {0}",
                            Directory.GetCurrentDirectory()));
                    }
                    return false;
                }

                // create stream reader according to text encoding
                Encoding enc = Encoding.ASCII;
                // GetEncoding throws when code page 850 is not available on the runtime. The ASCII
                // fallback then turns every byte above 127 into '?'.
                try { enc = Encoding.GetEncoding("CP850"); }
                catch { enc = Encoding.ASCII; }

                // The using block disposes the reader even if parsing throws; such an exception is
                // caught below and reported as E1193.
                using (StreamReader sr = new StreamReader(fileName, enc))
                {
                    success = ReadD84FromStream(sr, statistics);
                }

                return (success);
            }

            // error handling
            catch (Exception e)
            {
                String s = String.Format("Import Fehler {0}", GaebXmlData.StringHelper.Message(e, 3));
                statistics.AddFatalError("Ladefehler");
                statistics.AddFatalError(s);
                tMessage msg = new tMessage("E1193", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromFile()", "Error", "Ladefehler", s, null);
                statistics.MessagesQuote.AddError(msg);

                return (false);
            }
        }

        // count lines of a D84/GAEB90 file
        public static int CountLines(string fileName, string lineType)
        {
            // Returns -1 for a missing file or any exception, otherwise the number of lines whose
            // start matches lineType; for example, "21" counts every line beginning with those two
            // characters.
            int lineCount = -1;

            try
            {
                if (!File.Exists(fileName))
                {
                    return (lineCount);
                }

                // create stream reader according to text encoding
                Encoding enc = Encoding.ASCII;
                try { enc = Encoding.GetEncoding("CP850"); }
                catch { enc = Encoding.ASCII; }

                using (StreamReader sr = new StreamReader(fileName, enc))
                {
                    String line = null;
                    lineCount = 0;

                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.StartsWith(lineType))
                        {
                            lineCount++;
                        }
                    }
                }

                return (lineCount);
            }

            // error handling
            catch (Exception)
            {
                return (-1);
            }
        }

        // read DA90 or D90 lines from the stream
        public bool ReadD84FromStream(TextReader sr, LoadStatistics.LoadStatistics statistics)
        {
            bool success = false;

            // A null reader gives a fatal error and false before anything is read.
            if (sr == null)
            {
                string s = String.Format("{0} stream reader is null", "ReadD84FromStream");
                statistics.AddFatalError("Ladefehler");
                statistics.AddFatalError(s);
                tMessage msg = new tMessage("E1194", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromStrream()", "Error", "Ladefehler", s, null);
                statistics.MessagesQuote.AddError(msg);
                return (false);
            }

            try
            {
                int lineNo = 1;
                int importedLines = 0;
                int importedPos = 0;
                int ungoodLines = 0;

                // skip lines with T in it
                String line = sr.ReadLine();
                // Leading "T" lines are skipped but still counted in lineNo, so later messages
                // give physical file line numbers. An empty stream makes ReadLine return null
                // here, and the resulting exception ends up as E1192.
                while (line.StartsWith("T"))
                {
                    line = sr.ReadLine();
                    lineNo++;
                }

                // first non-T line must be header line
                _ozMask = DA90ImportLine.AnalyzeHeaderLine(line);
                // With an invalid header no further line is read, and the method returns false
                // after recording E1195.
                if (!_ozMask.Valid)
                {
                    string s = String.Format("Parsen des Linientyps \"00\" fehlgeschlagen");
                    statistics.AddFatalError("Ladefehler");
                    statistics.AddFatalError(s);
                    tMessage msg = new tMessage("E1195", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromStrream()", "Error", "Ladefehler", s, null);
                    statistics.MessagesQuote.AddError(msg);
                    success = false;
                }
                else
                {
                    DA90ImportLine d90 = null;

                    while ((line = sr.ReadLine()) != null)
                    {
                        lineNo++;

                        // Lines of interest become item data. Other lines are checked in order as
                        // footer, type 04, type 01 and type 08, and any remaining line is ignored
                        // without a message.
                        if (DA90ImportLine.LineIsOfInterest(line))
                        {
                            // A fresh item is started when the line closes the previous one, when
                            // it needs its own item, or when none exists yet. Otherwise the line
                            // adds to the current item, so several lines can fill one item.
                            if (DA90ImportLine.BreaksOldObject(line))
                            {
                                d90 = new DA90ImportLine();
                            }

                            else if (DA90ImportLine.NeedsNewObject(line))
                            {
                                d90 = new DA90ImportLine();
                            }

                            else if (d90 == null)
                            {
                                d90 = new DA90ImportLine();
                            }

                            // import the DA90 or D90 line
                            DA90ImportLine.LineImportResult liResult = DA90ImportLine.LineImportResult.ImportedNG;

                            try
                            {
                                // An exception from a single line is recorded as a fatal error
                                // with its line number, but the loop goes on with the next line.
                                liResult = d90.FromString(line, statistics, _ozMask);
                            }
                            catch (System.Exception error)
                            {
                                if (!statistics.HasFatalErrors())
                                {
                                    statistics.AddFatalError("Ladefehler");
                                }

                                String s = String.Format("Import Fehler in Zeile {0} Details: {1}", lineNo, GaebXmlData.StringHelper.Message(error, 3));
                                statistics.AddFatalError(s);
                                tMessage msg = new tMessage("E1196", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromStrream()", "Error", "Ladefehler", s, null);
                                statistics.MessagesQuote.AddError(msg);
                                // Marking the line ImportedNG sends it through the warning branch
                                // below, so it also counts in ungoodLines.
                                liResult = DA90ImportLine.LineImportResult.ImportedNG;
                            }

                            // store if conversion was successful
                            if (liResult == DA90ImportLine.LineImportResult.ImportedOK)
                            {
                                // IsAdded keeps an item that is filled by several lines from being
                                // added more than once. An item joins the list only when one of
                                // its lines imports OK, so an item whose lines all fail never
                                // appears.
                                if (!(d90.IsAdded))
                                {
                                    Add(d90);
                                    d90.IsAdded = true;
                                }

                                // Once any line imports OK, success stays true; later failures do
                                // not reset it.
                                success = true;
                                importedLines++;

                                // Only type 23 lines are counted as positions, for the summary
                                // below.
                                if (DA90ImportLine.LineIsType23(line))
                                {
                                    importedPos++;
                                }
                            }

                            // issue warning if problem appeared while reading
                            else if (liResult != DA90ImportLine.LineImportResult.NotImported)
                            {
                                // NotImported lines are skipped silently. Any other non-OK result
                                // gets warning W2187, naming the line number and the two-character
                                // line type.
                                String lineType = line.Substring(0, 2);
                                String s = String.Format("Beim Einlesen wurde Zeile {0} (ZA{1}) nicht eingelesen", lineNo, lineType);
                                statistics.AddWarning(s);
                                tMessageSource ms = new tMessageSource();
                                ms.LineNo = lineNo.ToString();
                                tMessage msg = new tMessage("W2187", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromStrream()", "Warning", "Zeile nicht eingelesen", s, ms);
                                statistics.MessagesQuote.AddWarning(msg);

                                ungoodLines++;
                            }
                        }
                        else if (DA90ImportLine.LineIsFooter(line))
                        {
							// Footer values overwrite earlier ones, so if several footer lines
							// appear the last one wins. Footer lines are not counted in
							// importedLines.
							DA90ImportLine.Footer footer = DA90ImportLine.AnalyzeFooterLine(line);
							this.Vat = footer._vat;
							this.CashDiscDays = footer._cashDiscDays;
							this.CashDiscPercent = footer._cashDiscPercent;
                            this.DiscAbs = footer._discAbs;
                            this.DiscRel = footer._discRel;
                            this.TotalNet = footer._totalNet;
                            this.TotalGross = footer._totalGross;
                        }
                        else if (DA90ImportLine.LineIsType04(line))
                        {
                            this.BidderAddress = DA90ImportLine.AnalyzeLine04(line, statistics);
                        }
                        else if (DA90ImportLine.LineIsType01(line))
                        {
                            this.LvDate = DA90ImportLine.AnalyzeLine01(line);
                        }
                        else if (DA90ImportLine.LineIsType08(line))
                        {
							this.Waeku = DA90ImportLine.AnalyzeLine08short(line);
							this.Waebez = DA90ImportLine.AnalyzeLine08long(line);
                        }
                    }

                    // add message to statistics
                    if (lineNo == 1)
                    {
                        string s = "Es wurden nur die Kopfzeile eingelesen.";
                        statistics.AddWarning(s);
                        tMessage msg = new tMessage("W2188", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromStrream()", "Warning", "Nur eine Zeile gelesen", s, null);
                        statistics.MessagesQuote.AddWarning(msg);
                    }
                    else if (lineNo > 1)
                    {
                        string s = String.Format("Es wurden {0} Zeilen eingelesen.", lineNo);
                        statistics.AddInfo("Eingelesene Zeilen", s);
                        tMessage msg = new tMessage("I3020", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromStrream()", "Info", "Eingelesene Zeilen", s, null);
                        statistics.MessagesQuote.AddInfo(msg);
                    }

                    // add infos, warnings or errors if any lines were not imported
                    if (importedLines == 0)
                    {
                        // With no line imported OK, the result is the fatal error E1191 and
                        // success stays false, even if footer, address or date lines were read.
                        // The "Ladefehler" heading is added only if no fatal error exists yet.
                        if (!statistics.HasFatalErrors())
                        {
                            statistics.AddFatalError("Ladefehler");
                        }

                        String s = "Es wurden keine Zeilen mit Positionsdaten eingelesen.";
                        statistics.AddFatalError(s);
                        tMessage msg = new tMessage("E1191", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromStrream()", "Error", "Ladefehler", s, null);
                        statistics.MessagesQuote.AddError(msg);
                    }
                    else if (importedLines == 1)
                    {
                        String s = "Es wurden nur eine Zeile mit Positionsdaten eingelesen.";
                        statistics.AddWarning(s);
                        tMessage msg = new tMessage("W2189", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromStrream()", "Warning", "Nur eine Zeile eingelesen", s, null);
                        statistics.MessagesQuote.AddWarning(msg);
                    }
                    else if (importedLines > 1)
                    {
                        // Example: 40 lines imported OK, 12 of them type 23, gives the info "40
                        // ... zu 12 Leistungspositionen".
                        if (importedPos == 0)
                        {
                            statistics.AddInfo("Eingelesene Zeilen", String.Format("Davon enthielten {0} Daten (Allerdings keine Daten zu Leistungspositionen).", importedLines));
                        }
                        else if (importedPos == 1)
                        {
                            statistics.AddInfo("Eingelesene Zeilen", String.Format("Davon enthielten {0} Daten zu einer Leistungsposition.", importedLines));
                        }
                        else if (importedPos > 1)
                        {
                            statistics.AddInfo("Eingelesene Zeilen", String.Format("Davon enthielten {0} Daten zu {1} Leistungspositionen.", importedLines, importedPos));
                        }
                    }

                    // ungoodLines includes lines whose parsing threw as well as lines that
                    // returned a failure result.
                    if (ungoodLines == 1)
                    {
                        statistics.AddWarning("Beim Einlesen hatte eine Textzeile Probleme");
                    }
                    else if (ungoodLines > 1)
                    {
                        statistics.AddWarning(String.Format("Beim Einlesen hatten {0} Textzeilen Probleme", ungoodLines));
                    }
                }

				// True means at least one line imported OK. Fatal errors from other lines may
				// still be in statistics, so callers need to check it as well.
				return (success);
            }

            // error handling
            catch (Exception e)
            {
                // Reached, for example, when the stream is empty or a non-interest line is too
                // short for the type checks to handle.
                statistics.AddFatalError("Ladefehler");
                String s = String.Format("Import Fehler {0}", GaebXmlData.StringHelper.Message(e, 3));
                statistics.AddFatalError(s);
                tMessage msg = new tMessage("E1192", "Gaeb90Parser", "Gaeb90Parser", "ReadD84FromStrream()", "Error", "Exception", s, null);
                statistics.MessagesQuote.AddError(msg);

                return (false);
            }
        }

        /// <summary>
        /// Each line's Vat holds a VatLevel name, or a number, as Enum.Parse accepts both. This
        /// method replaces it with a rate: Zero gives "0", Low gives LowVat and Standard gives Vat.
        /// Nothing changes unless both Vat and LowVat are set, and lines with an empty Vat are left
        /// alone. The return value counts lines that received a rate. Because level codes are
        /// overwritten by rates, a second call would parse rates instead of level names.
        /// </summary>
        public int ReplaceVatLevels()
        {
            int lawVatCount = 0;
            if ((!String.IsNullOrEmpty(this.Vat)) && (!String.IsNullOrEmpty(this.LowVat)))
            {
                foreach (DA90ImportLine importLine in this)
                {
                    if (!String.IsNullOrEmpty(importLine.Vat))
                    {
                        DataPos.VatLevel vatLevel = DataPos.VatLevel.None;
                        // An unparseable value is logged and treated as None, so that line's Vat
                        // becomes null and is not counted.
                        try { vatLevel = (DataPos.VatLevel)Enum.Parse(typeof(DataPos.VatLevel), importLine.Vat); }
                        catch (Exception error)
                        {
                            vatLevel = DataPos.VatLevel.None;
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "DA90ImportData::ReplaceVatLevels()", error);
                        }

                        switch (vatLevel)
                        {
                            case DataPos.VatLevel.None:
                                importLine.Vat = null;
                                break;
                            case DataPos.VatLevel.Zero:
                                importLine.Vat = "0";
                                lawVatCount++;
                                break;
                            case DataPos.VatLevel.Low:
                                importLine.Vat = this.LowVat;
                                lawVatCount++;
                                break;
                            case DataPos.VatLevel.Standard:
                                importLine.Vat = this.Vat;
                                lawVatCount++;
                                break;
                            // A numeric string that is not a defined level parses without error
                            // but lands here, and the line's Vat is cleared.
                            default:
                                importLine.Vat = null;
                                break;
                        }
                    }
                }
            }
            
            return (lawVatCount);
        }
    }
 }
