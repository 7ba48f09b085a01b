/*
 * Builds the HTML page of the validation protocol as a single string, in this order: protocol
 * data, file information, totals, lots, counters and messages. ToHtml writes each part between
 * StartSection and EndSection, which wrap it in a heading that can be collapsed and a div with a
 * numbered id. The ShouldSerialize methods decide whether the additional-file column and the
 * totals, lots and message parts appear. Every text passes through Encode, and amounts use German
 * number format.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

namespace WinGAEB.LoadStatistics
{
    /// <summary>
    /// HTML-Aufbereitung des Validierungsprotokolls. Die Bilder GaebLoadStatisticsLogo.png, plus.png und minus.png
    /// werden im Verzeichnis der HTML-Datei erwartet (App.VerifyFile kopiert sie dorthin).
    /// </summary>
    public partial class tGaebLoadStatistics
    {
        /// <summary>
        /// Section number shared by ToHtml and StartSection. It gives each section div its own id,
        /// s1, s2 and so on, and the heading image uses that id to toggle the div.
        /// </summary>
        private int _sectionCount;

        public string ToHtml()
        {
            StringBuilder html = new StringBuilder();
            // Resetting on each call makes repeated calls produce the same ids.
            _sectionCount = 0;

            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html><head><meta charset=\"utf-8\"><title>Validierungsprotokoll</title>");
            html.AppendLine("<style>body{font-family:Arial,sans-serif;font-size:10pt} table{border-collapse:collapse} "
                + "th,td{border:1px solid #c0c0c0;padding:2px 6px;text-align:left;vertical-align:top} h2 img{cursor:pointer}</style>");
            // toggle hides the div when it is visible and shows it otherwise, and swaps the image
            // to match. Sections start visible with the minus image, since no div gets a display
            // style.
            html.AppendLine("<script>function toggle(id,img){var e=document.getElementById(id);var hide=e.style.display!='none';"
                + "e.style.display=hide?'none':'';img.src=hide?'plus.png':'minus.png';}</script>");
            html.AppendLine("</head><body>");
            html.AppendLine("<img src=\"GaebLoadStatisticsLogo.png\" alt=\"\">");
            html.AppendLine("<h1>Validierungsprotokoll</h1>");

            StartSection(html, "Protokoll");
            html.AppendLine("<table>");
            Row(html, "Version", GaebLoadStatisticsInfo.Version);
            Row(html, "Datum", GaebLoadStatisticsInfo.DateString);
            Row(html, "Uhrzeit", GaebLoadStatisticsInfo.TimeString);
            Row(html, "Programm", GaebLoadStatisticsInfo.ProgName);
            Row(html, "Lizenznehmer", GaebLoadStatisticsInfo.Licensee);
            Row(html, "Protokollvariante", GaebLoadStatisticsInfo.ProtocolVariant);
            html.AppendLine("</table>");
            EndSection(html);

            // The header and every row below use this same flag, so each row has as many cells as
            // the header has columns.
            bool withQuote = GaebData.ShouldSerializeFileInformationQuote();
            tGaebFileInformation award = GaebData.FileInformationAward;
            tGaebFileInformation quote = GaebData.FileInformationQuote;
            StartSection(html, "Dateiinformationen");
            html.AppendLine("<table>");
            HeaderRow(html, withQuote ? new[] { "", "LV", "Zusätzliche Datei" } : new[] { "", "LV" });
            Row(html, withQuote, "Datei", award.FileName, quote.FileName);
            Row(html, withQuote, "GAEB-Version", award.GaebVersion, quote.GaebVersion);
            Row(html, withQuote, "Programm", award.Program, quote.Program);
            Row(html, withQuote, "Programmversion", award.ProgramVersion, quote.ProgramVersion);
            Row(html, withQuote, "OZ-Maske", award.OzMask, quote.OzMask);
            Row(html, withQuote, "Datenaustauschphase", award.DataExchangePhase, quote.DataExchangePhase);
            Row(html, withQuote, "Ersteller", award.OriginatorName, quote.OriginatorName);
            Row(html, withQuote, "Projekt", award.ProjectName, quote.ProjectName);
            Row(html, withQuote, "Leistungsverzeichnis", award.BoQName, quote.BoQName);
            Row(html, withQuote, "Währung", award.Currency, quote.Currency);
            // When HasLotsSpecified is false, YesNo returns null and the cell stays empty.
            Row(html, withQuote, "Lose", YesNo(award.HasLotsSpecified, award.HasLots), YesNo(quote.HasLotsSpecified, quote.HasLots));
            Row(html, withQuote, "Bieterangaben", award.BidUpDownReq, quote.BidUpDownReq);
            html.AppendLine("</table>");
            EndSection(html);

            // The totals part appears only when the read totals would be serialized. Both columns
            // are always written, so for a total with only a read value the second cell is empty.
            if (GaebData.ShouldSerializeTotalsRead())
            {
                tGaebTotals read = GaebData.TotalsRead;
                tGaebTotals calculated = GaebData.TotalsCalculated;
                StartSection(html, "Summen");
                html.AppendLine("<table>");
                HeaderRow(html, new[] { "", "gelesen", "berechnet" });
                // For example, a read total of 1234.5 marked as specified shows as "1.234,50".
                Row(html, true, "Gesamtbetrag netto", Amount(read.TotalSpecified, read.Total), Amount(calculated.TotalSpecified, calculated.Total));
                Row(html, true, "Nachlass %", Amount(read.DiscountPcntSpecified, read.DiscountPcnt), Amount(calculated.DiscountPcntSpecified, calculated.DiscountPcnt));
                Row(html, true, "Nachlass", Amount(read.DiscountAmtSpecified, read.DiscountAmt), Amount(calculated.DiscountAmtSpecified, calculated.DiscountAmt));
                Row(html, true, "Betrag nach Nachlass", Amount(read.TotAfterDiscSpecified, read.TotAfterDisc), Amount(calculated.TotAfterDiscSpecified, calculated.TotAfterDisc));
                Row(html, true, "Mehrwertsteuer %", Amount(read.VATSpecified, read.VAT), Amount(calculated.VATSpecified, calculated.VAT));
                Row(html, true, "Mehrwertsteuer", Amount(read.VATAmountSpecified, read.VATAmount), Amount(calculated.VATAmountSpecified, calculated.VATAmount));
                Row(html, true, "Gesamtbetrag brutto", Amount(read.TotalGrossSpecified, read.TotalGross), Amount(calculated.TotalGrossSpecified, calculated.TotalGross));
                html.AppendLine("</table>");
                EndSection(html);
            }

            if (GaebData.Lots != null && GaebData.ShouldSerializeLots())
            {
                StartSection(html, "Lose");
                html.AppendLine("<table>");
                HeaderRow(html, new[] { "OZ", "Bezeichnung", "Summe gelesen", "Summe berechnet" });
                foreach (tGaebLot lot in GaebData.Lots)
                {
                    // If a lot has no read or no calculated totals, that cell is written empty.
                    html.AppendLine("<tr>" + Cell(lot.OZ) + Cell(lot.Name)
                        + Cell(lot.TotalsRead != null ? Amount(lot.TotalsRead.TotalSpecified, lot.TotalsRead.Total) : null)
                        + Cell(lot.TotalsCalculated != null ? Amount(lot.TotalsCalculated.TotalSpecified, lot.TotalsCalculated.Total) : null) + "</tr>");
                }
                html.AppendLine("</table>");
                EndSection(html);
            }

            bool withQuoteCounters = Statistics.ShouldSerializeCounterMapQuote();
            StartSection(html, "Statistik");
            html.AppendLine("<table>");
            HeaderRow(html, withQuoteCounters ? new[] { "Zähler", "Beschreibung", "LV", "Zusätzliche Datei" } : new[] { "Zähler", "Beschreibung", "LV" });
            // The index i also serves as the CounterTypeEnum value, so a counter's array position
            // must equal its enum value. ClearQuoteStats creates the quote array with
            // CounterTypeEnumMemberCount entries.
            for (int i = 0; i < Statistics.CounterMapAward.Length; i++)
            {
                tStatisticCounter awardCounter = Statistics.CounterMapAward[i];
                tStatisticCounter quoteCounter = Statistics.CounterMapQuote[i];
                // A counter row appears only if the LV counter exists, or if the quote counter
                // exists and the quote column is shown. A missing counter in a shown row gives an
                // empty cell.
                if (awardCounter != null || (withQuoteCounters && quoteCounter != null))
                {
                    CounterTypeEnum type = (CounterTypeEnum)i;
                    string row = "<tr>" + Cell(tGaebStatistics.GetCounterName(type)) + Cell(tGaebStatistics.GetCounterDescription(type))
                        + Cell(awardCounter != null ? awardCounter.Count.ToString() : null);
                    if (withQuoteCounters)
                    {
                        row += Cell(quoteCounter != null ? quoteCounter.Count.ToString() : null);
                    }
                    html.AppendLine(row + "</tr>");
                }
            }
            html.AppendLine("</table>");
            EndSection(html);

            // The LV messages are always written; the additional file's messages appear only when
            // they would be serialized.
            MessageSection(html, "Meldungen LV", Messages.MessagesAward);
            if (Messages.ShouldSerializeMessagesQuote())
            {
                MessageSection(html, "Meldungen zusätzliche Datei", Messages.MessagesQuote);
            }

            html.AppendLine("</body></html>");
            return html.ToString();
        }

        private void MessageSection(StringBuilder html, string title, tGaebMessages messages)
        {
            StartSection(html, title);
            // The error and warning tables are always headed, even when empty. Information appears
            // only when ShouldSerializeInformation allows it.
            MessageTable(html, "Fehler", messages.Errors);
            MessageTable(html, "Warnungen", messages.Warnings);
            if (messages.ShouldSerializeInformation())
            {
                MessageTable(html, "Informationen", messages.Information);
            }
            EndSection(html);
        }

        private static void MessageTable(StringBuilder html, string title, List<tMessage> messages)
        {
            // The heading carries the count, for example "Warnungen (3)". With no messages only
            // the heading is written, without a table.
            html.AppendLine("<h3>" + Encode(title) + " (" + messages.Count + ")</h3>");
            if (messages.Count > 0)
            {
                html.AppendLine("<table>");
                HeaderRow(html, new[] { "Nummer", "Meldung", "Beschreibung", "Quelle" });
                foreach (tMessage message in messages)
                {
                    // the OZ is a link (the main window selects the position clicked) where the XML protocol writes the full OZ
                    tMessageSource source = message.MessageOrigin;
                    // The source becomes a link only when the OZ is not empty and
                    // ShouldSerializeOZ2 is true. Its href "#" does not navigate; the main window
                    // catches the click through the onclick handler hooked in
                    // WebBrowser_Navigated. Otherwise the cell shows the encoded ToString of the
                    // source, or stays empty when there is no source.
                    string sourceCell = source != null && !string.IsNullOrEmpty(source.OZ) && source.ShouldSerializeOZ2()
                        ? "<td><a href=\"#\">" + Encode(source.OZ) + "</a></td>" : Cell(source != null ? source.ToString() : null);
                    html.AppendLine("<tr>" + Cell(message.ErrorNumber) + Cell(message.ShortDescription) + Cell(message.LongDescription)
                        + sourceCell + "</tr>");
                }
                html.AppendLine("</table>");
            }
        }

        private void StartSection(StringBuilder html, string title)
        {
            // The counter is incremented before use, so the first section of a page is s1.
            _sectionCount++;
            // Argument {0} is used twice so the onclick call and the div id name the same section.
            // The div opened here stays open until the matching EndSection.
            html.AppendLine(string.Format("<h2><img src=\"minus.png\" alt=\"\" onclick=\"toggle('s{0}',this)\"> {1}</h2><div id=\"s{0}\">",
                _sectionCount, Encode(title)));
        }

        private static void EndSection(StringBuilder html)
        {
            // Closes the div of the most recent StartSection; every section must call both, or the
            // toggling divs nest wrongly.
            html.AppendLine("</div>");
        }

        private static void HeaderRow(StringBuilder html, string[] titles)
        {
            StringBuilder row = new StringBuilder("<tr>");
            foreach (string title in titles)
            {
                // An empty title gives an empty header cell, as used for the first column of the
                // file and totals tables.
                row.Append("<th>" + Encode(title) + "</th>");
            }
            html.AppendLine(row.Append("</tr>").ToString());
        }

        private static void Row(StringBuilder html, string title, string value)
        {
            html.AppendLine("<tr><th>" + Encode(title) + "</th>" + Cell(value) + "</tr>");
        }

        private static void Row(StringBuilder html, bool withSecond, string title, string first, string second)
        {
            // When withSecond is false, the second value is dropped entirely and the row has two
            // cells.
            html.AppendLine("<tr><th>" + Encode(title) + "</th>" + Cell(first) + (withSecond ? Cell(second) : "") + "</tr>");
        }

        private static string Cell(string value)
        {
            return "<td>" + Encode(value) + "</td>";
        }

        private static string Encode(string value)
        {
            // Null and empty both yield "", so null values never reach HtmlEncode and show as
            // empty cells.
            return string.IsNullOrEmpty(value) ? "" : WebUtility.HtmlEncode(value);
        }

        private static string YesNo(bool specified, bool value)
        {
            // Returns null, not "nein", when the value was never set, so "no" and "unknown" stay
            // distinct.
            return specified ? (value ? "ja" : "nein") : null;
        }

        private static string Amount(bool specified, decimal value)
        {
            // The format "#,##0.00" in de-DE culture uses "." for grouping and "," as the decimal
            // sign and rounds to two places, so 19 shows as "19,00". An unspecified value returns
            // null and gives an empty cell.
            return specified ? value.ToString("#,##0.00", CultureInfo.GetCultureInfo("de-DE")) : null;
        }
    }
}
