/*
 * Produces the header text for a delimited Excel export. FirstHeaderLine builds one column-title
 * line from the ExportType flags. HeaderLines gathers key-data lines from the award and offer
 * detail objects. Callers fill NoUPComps and LblUPComps before calling FirstHeaderLine, because
 * that method reads both.
 */
using System.Collections.Generic;

namespace WinGAEB.ImExport {
    public class ExcelExportHeaderData {
        public int NoUPComps { get; set; }
        public List<string> LblUPComps { get; set; }

        public ExcelExportHeaderDataDetailsAward HeaderDataDetailsAward { get; set; }
        public ExcelExportHeaderDataDetailsOffer HeaderDataDetailsOffer { get; set; }

        /// <summary>
        /// Creates the label list and both detail objects up front, so FirstHeaderLine and
        /// HeaderLines can use them without null checks.
        /// </summary>
        public ExcelExportHeaderData() {
            this.LblUPComps = new List<string>();

            this.HeaderDataDetailsAward = new ExcelExportHeaderDataDetailsAward();
            this.HeaderDataDetailsOffer = new ExcelExportHeaderDataDetailsOffer();

        }

        /// <summary>
        /// Starts with the Hierarchie column and, in a fixed order, appends the separator and title
        /// for each selected flag; for example, Typ plus Kurztext with ';' gives
        /// "Hierarchie;Typ;Zuordnungszahl;Kurztext".
        /// </summary>
        public string FirstHeaderLine(ExportType toExport, char separator) {
            string headerLine = "Hierarchie";
            if ((toExport & ExportType.Typ) == ExportType.Typ) {
                headerLine += separator + "Typ" + separator + "Zuordnungszahl";
            }

            if ((toExport & ExportType.Zeitansatz) == ExportType.Zeitansatz) {
                headerLine += string.Format("{0}MLV-Nr", separator);
            }

            if ((toExport & ExportType.Kurztext) == ExportType.Kurztext) {
                headerLine += string.Format("{0}Kurztext", separator);
            }

            if ((toExport & ExportType.Menge) == ExportType.Menge) {
                headerLine += string.Format("{0}Menge", separator);
            }

            if ((toExport & ExportType.Abrechnungsmenge) == ExportType.Abrechnungsmenge) {
                headerLine += string.Format("{0}Abrechnungsmenge", separator);
            }

            if ((toExport & ExportType.Einheit) == ExportType.Einheit) {
                headerLine += string.Format("{0}Einheit", separator);
            }

            if ((toExport & ExportType.Einheitspreis) == ExportType.Einheitspreis) {
                headerLine += string.Format("{0}EP (EUR)", separator);
            }

            // Writes one column per entry in LblUPComps, numbered from 1. NoUPComps only switches
            // the block on and does not set the count; labels {"Lohn", ""} give ";EPANTEIL1:
            // Lohn;EPANTEIL2".
            if ((toExport & ExportType.EinheitspreisAnteil) == ExportType.EinheitspreisAnteil && NoUPComps > 0) {
                int i = 1;

                foreach (string sLabel in LblUPComps) {
                    string s;
                    // The counter advances in both branches, so an empty label still takes its
                    // number.
                    if (!string.IsNullOrEmpty(sLabel))
                        s = "EPANTEIL" + i++ + ": " + sLabel;
                    else
                        s = "EPANTEIL" + i++;

                    headerLine += string.Format("{0}{1}", separator, s);
                }
            }

            if ((toExport & ExportType.Gesamtpreis) == ExportType.Gesamtpreis) {
                headerLine += string.Format("{0}GP (EUR)", separator);
            }

            // This one flag adds three columns: percentage, amount and GB.
            if ((toExport & ExportType.Nachlass) == ExportType.Nachlass) {
                headerLine += string.Format("{0}Nachlass (%){0}Nachlass (EUR){0}GB (EUR)", separator);
            }

            return (headerLine);
        }

        public List<string> HeaderLines(ExportType toExport, char separator) {
            List<string> headerLine = new List<string>();

            // The test is != 0, so the lines are added when any bit of the flag is set; award
            // lines always come before offer lines.
            if ((toExport & ExportType.KopfdatenAusschreibung) != 0) {
                headerLine.AddRange(HeaderDataDetailsAward.HeaderLines(separator));
            }

            if ((toExport & ExportType.KopfdatenAngebot) != 0) {
                headerLine.AddRange(HeaderDataDetailsOffer.HeaderLines(separator));
            }

            return (headerLine);
        }
    }
}
