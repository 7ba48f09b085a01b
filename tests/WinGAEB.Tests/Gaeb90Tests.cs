/*
 * Checks reading GAEB 90 files through the same string entry the console uses, and writing GAEB 90
 * from a GAEB XML LV. Read loads content and fails the test on any fatal load error. Positions
 * turns a loaded LV into rows of OZ, quantity, unit and texts by serialising the model to GAEB
 * XML, so an LV read from GAEB 90 and one read from XML compare row by row. The offer test loads a
 * d84 onto an already read d83, and the export test writes into a per-test directory and reads its
 * own output back.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using GaebXmlData;
using Xunit;
using static WinGAEB.Tests.Shared;
using Stats = WinGAEB.LoadStatistics.LoadStatistics;

namespace WinGAEB.Tests
{
    /// <summary>
    /// GAEB 90: reading a d83 as the console does, a malformed line, a d84 offer beside it, and the GAEB 90 export read back.
    /// </summary>
    public class Gaeb90Tests : WithOutputDir
    {
        /// <summary>the LV of a handler as (OZ, quantity, unit, short text, long text lines), read from its GAEB XML</summary>
        static object[][] Positions(GAEB_XML_Handler handler)
        {
            // The texts come from the serialised XML and the OZ from the model; the two are paired
            // by index, which holds only while both list the items in the same depth-first order.
            XDocument xml = XDocument.Parse(handler.MyGAEB.Serialize(G.NamespaceName));
            string[] ozs = Items(handler.MyGAEB).Select(i => i.GetOz()).ToArray();
            // Long text paragraphs are trimmed, empty ones dropped and the rest joined with |, so
            // the two paragraphs of 01.0010 become one string.
            return xml.Descendants(G + "Item").Select((item, n) => new object[]
            {
                ozs[n],
                item.Element(G + "Qty").Value,
                item.Element(G + "QU").Value,
                item.Descendants(G + "TextOutlTxt").Single().Value.Trim(),
                string.Join("|", item.Descendants(G + "DetailTxt").Single().Descendants(G + "p").Select(p => p.Value.Trim()).Where(t => t.Length > 0))
            }).ToArray();
        }

        /// <summary>the content read as the console reads its LV (C_ReadGaebXmlString)</summary>
        static GAEB_XML_Handler Read(string content, string extension)
        {
            GAEB_XML_Handler handler = new GAEB_XML_Handler();
            handler.C_ReadGaebXmlString(content, extension);
            // The failure message lists the fatal errors, so a failed read shows why.
            Assert.False(handler.GetLoadStatistics().HasFatalErrors(), string.Join(" ", handler.GetLoadStatistics().FatalErrors));
            return handler;
        }

        [Fact]
        public void D83IsReadAsTheConsoleReadsItWithItsProtocol()
        {
            GAEB_XML_Handler handler = Read(Content(Data("gaeb90.d83")), ".d83");

            Assert.Equal(InfoClass.GAEBType.GAEB90, handler.MyGAEB.GaebFormatType);
            Assert.Equal(new[]
            {
                new object[] { "01.0010", "100.000", "m3", "Boden ausheben", "Boden der Klasse 3 ausheben und seitlich lagern.|Oberboden getrennt lagern." },
                new object[] { "01.0020", "50.000", "m2", "Planum", "Planum herstellen." },
            }, Positions(handler));

            // The reduced protocol must name the file as GAEB 90, phase 83, with its OZ mask and
            // two positions, and carry no message outside the Information block.
            XElement protocol = XDocument.Parse(handler.NewLoadStatisticsFromGaebXmlToReducedXml()).Root;
            XElement award = protocol.Element("GaebData").Element("FileInformationAward");
            Assert.Equal("GAEB 90", award.Element("GaebVersion").Value);
            Assert.Equal("83", award.Element("DataExchangePhase").Value);
            Assert.Equal("11.PPPP", award.Element("OzMask").Value);
            Assert.Equal("2", Counter(protocol, "PositionsTotal").Element("Count").Value);
            Assert.DoesNotContain(protocol.Element("Messages").Descendants("Message"), m => m.Parent.Name != "Information");

            // a quantity padded with blanks instead of zeros
            handler = Read(Content(Data("gaeb90.d83")).Replace("00000050000m2", "      50000m2"), ".d83");
            Assert.Equal(50m, Items(handler.MyGAEB)[1].Qty);
        }

        [Fact]
        public void MalformedLineIsReportedInTheProtocol()
        {
            string[] lines = Content(Data("gaeb90.d83")).Split(new[] { "\r\n" }, StringSplitOptions.None);
            // Index 13 is the fourteenth line; cutting it to 30 characters makes it malformed, and
            // the protocol reports it as Zeile 14, counting from one.
            string truncatedLine = string.Join("\r\n", lines.Select((l, i) => i == 13 ? l.Substring(0, 30) : l));

            GAEB_XML_Handler handler = Read(truncatedLine, ".d83");

            // A malformed line is a warning, not a fatal error: Read has already checked that the
            // load went through.
            Assert.Contains(handler.GetLoadStatistics().MessagesAward.Warnings, m => m.ShortDescription == "Parserfehler" && m.LongDescription.Contains("Zeile 14"));
            Assert.Contains("Parserfehler", XDocument.Parse(handler.NewLoadStatisticsFromGaebXmlToReducedXml()).Root.Element("Messages").Value);
        }

        [Fact]
        public void D84OfferLoadedBesideSetsTheUnitPrices()
        {
            GAEB_XML_Handler handler = Read(Content(Data("gaeb90.d83")), ".d83");

            // The offer is loaded into the handler that already holds the d83, and the returned
            // statistics belong to that offer load.
            Stats offer = handler.C_LoadAdditionalOffer(Content(Data("lv.d84")));

            Assert.False(offer.HasFatalErrors(), string.Join(" ", offer.FatalErrors));
            // The prices land on the d83's items, with totals of quantity times unit price: 100 ×
            // 12.50 = 1250 and 50 × 3.00 = 150.
            Assert.Equal(new[] { 12.50m, 3.00m }, Items(handler.MyGAEB).Select(i => i.UP));
            Assert.Equal(new[] { 1250m, 150m }, Items(handler.MyGAEB).Select(i => i.IT));

            // a price line that ends after its unit price
            handler = Read(Content(Data("gaeb90.d83")), ".d83");
            // A fresh handler keeps the first offer's prices from carrying over; the position's
            // price line is cut right after its unit price, and 12.50 must still be read.
            offer = handler.C_LoadAdditionalOffer(Regex.Replace(Content(Data("lv.d84")), "^23010010[^\r\n]*", "23010010    00000012500", RegexOptions.Multiline));
            Assert.False(offer.HasFatalErrors(), string.Join(" ", offer.FatalErrors));
            Assert.Equal(12.50m, Items(handler.MyGAEB)[0].UP);
        }

        [Fact]
        public void Gaeb90ExportOfAnX83ReadsBackToTheSamePositionsAndTexts()
        {
            GAEB_XML_Handler x83 = Read(Content(Data("model.x83")), ".x83");

            // as the handler's SaveToGAEB90File builds it
            GAEB90ExportRootNode export = x83.MyGAEB.GetGAEB90Export(new VatRateCenter(), false, out Stats stats);
            Assert.True(export.SaveToGAEB90File(Out("export.d83"), out Exception ex, stats), ex?.ToString());
            // The export must report no error at all, not just no fatal error.
            Assert.False(stats.HasFatalErrors() || stats.HasErrors());

            GAEB_XML_Handler d83 = Read(Content(Out("export.d83")), ".d83");

            Assert.Equal(InfoClass.GAEBType.GAEB90, d83.MyGAEB.GaebFormatType);
            // The read-back d83 must give the same rows as the source x83, and the category labels
            // and remark must survive the round trip.
            Assert.Equal(Positions(x83), Positions(d83));
            XDocument back = XDocument.Parse(d83.MyGAEB.Serialize(G.NamespaceName));
            Assert.Equal(new[] { "Erdarbeiten", "Mauerarbeiten" }, back.Descendants(G + "LblTx").Select(l => l.Value.Trim()));
            Assert.Equal("Hinweis: Aushub wird abgefahren.", back.Descendants(G + "Remark").Single().Value.Trim());
        }
    }
}
