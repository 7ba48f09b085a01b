using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GaebXmlData;
using WinGAEBConsole;
using Xunit;
using Stats = WinGAEB.LoadStatistics.LoadStatistics;

namespace WinGAEB.Tests
{
    /// <summary>
    /// GAEB 90: reading a d83 as the console does, a malformed line, a d84 offer beside it, and the GAEB 90 export read back.
    /// </summary>
    public class Gaeb90Tests
    {
        static readonly XNamespace G = ModelTests.G;

        /// <summary>the LV of a handler as (OZ, quantity, unit, short text, long text lines), read from its GAEB XML</summary>
        static object[][] Positions(GAEB_XML_Handler handler)
        {
            XDocument xml = XDocument.Parse(handler.MyGAEB.Serialize(G.NamespaceName));
            string[] ozs = ModelTests.Items(handler.MyGAEB).Select(i => i.GetOz()).ToArray();
            return xml.Descendants(G + "Item").Select((item, n) => new object[]
            {
                ozs[n],
                item.Element(G + "Qty").Value,
                item.Element(G + "QU").Value,
                item.Descendants(G + "TextOutlTxt").Single().Value.Trim(),
                string.Join("|", item.Descendants(G + "DetailTxt").Single().Descendants(G + "p").Select(p => p.Value.Trim()).Where(t => t.Length > 0))
            }).ToArray();
        }

        static GAEB_XML_Handler Read(string content, string extension)
        {
            GAEB_XML_Handler handler = new GAEB_XML_Handler();
            handler.C_ReadGaebXmlString(content, extension);
            Assert.False(handler.GetLoadStatistics().HasFatalErrors(), string.Join(" ", handler.GetLoadStatistics().FatalErrors));
            return handler;
        }

        [Fact]
        public void D83IsReadAsTheConsoleReadsItWithItsProtocol()
        {
            GAEB_XML_Handler handler = Read(ConsoleTests.Content("gaeb90.d83"), ".d83");

            Assert.Equal(InfoClass.GAEBType.GAEB90, handler.MyGAEB.GaebFormatType);
            Assert.Equal(new[]
            {
                new object[] { "01.0010", "100.000", "m3", "Boden ausheben", "Boden der Klasse 3 ausheben und seitlich lagern.|Oberboden getrennt lagern." },
                new object[] { "01.0020", "50.000", "m2", "Planum", "Planum herstellen." },
            }, Positions(handler));

            XElement protocol = XDocument.Parse(handler.NewLoadStatisticsFromGaebXmlToReducedXml()).Root;
            XElement award = protocol.Element("GaebData").Element("FileInformationAward");
            Assert.Equal("GAEB 90", award.Element("GaebVersion").Value);
            Assert.Equal("83", award.Element("DataExchangePhase").Value);
            Assert.Equal("11.PPPP", award.Element("OzMask").Value);
            Assert.Equal("2", ConsoleTests.Counter(protocol, "PositionsTotal").Element("Count").Value);
            Assert.Empty(protocol.Element("Messages").Descendants("Message").Where(m => m.Parent.Name != "Information"));
        }

        [Fact]
        public void MalformedLineIsReportedInTheProtocol()
        {
            string[] lines = ConsoleTests.Content("gaeb90.d83").Split(new[] { "\r\n" }, StringSplitOptions.None);
            string unknownRecord = string.Join("\r\n", lines.Select((l, i) => i == 13 ? "55" + l.Substring(2) : l));
            string truncatedLine = string.Join("\r\n", lines.Select((l, i) => i == 13 ? l.Substring(0, 30) : l));

            foreach (string content in new[] { unknownRecord, truncatedLine })
            {
                GAEB_XML_Handler handler = Read(content, ".d83");
                Stats stats = handler.GetLoadStatistics();
                Assert.Contains(stats.MessagesAward.Warnings.Concat(stats.MessagesAward.Errors),
                    m => m.ShortDescription == "Parserfehler" && m.LongDescription.Contains("Zeile 14"));
                Assert.Contains("Parserfehler", XDocument.Parse(handler.NewLoadStatisticsFromGaebXmlToReducedXml()).Root.Element("Messages").Value);
            }
        }

        [Fact]
        public void D84OfferLoadedBesideSetsTheUnitPrices()
        {
            GAEB_XML_Handler handler = Read(ConsoleTests.Content("gaeb90.d83"), ".d83");

            Stats offer = handler.C_LoadAdditionalOffer(ConsoleTests.Content("lv.d84"));

            Assert.False(offer.HasFatalErrors(), string.Join(" ", offer.FatalErrors));
            Assert.Equal(new[] { 12.50m, 3.00m }, ModelTests.Items(handler.MyGAEB).Select(i => i.UP));
            Assert.Equal(new[] { 1250m, 150m }, ModelTests.Items(handler.MyGAEB).Select(i => i.IT));
            Assert.Equal("string", handler.CurrentAdditionalFile);
        }

        [Fact]
        public void Gaeb90ExportOfAnX83ReadsBackToTheSamePositionsAndTexts()
        {
            GAEB_XML_Handler x83 = Read(ConsoleTests.Content("model.x83"), ".x83");
            string file = Path.Combine(Path.GetTempPath(), "wingaeb_export_" + Guid.NewGuid().ToString("N") + ".d83");
            try
            {
                // as the handler's SaveToGAEB90File builds it
                Stats stats;
                GAEB90ExportRootNode export = x83.MyGAEB.GetGAEB90Export(new VatRateCenter(), false, out stats);
                Exception ex;
                Assert.True(export.SaveToGAEB90File(file, out ex, stats), ex?.ToString());
                Assert.False(stats.HasFatalErrors() || stats.HasErrors());

                Exception readException;
                GAEB_XML_Handler d83 = Read(new Program().GetStringFromXmlFile(file, out readException), ".d83");

                Assert.Equal(InfoClass.GAEBType.GAEB90, d83.MyGAEB.GaebFormatType);
                Assert.Equal(Positions(x83), Positions(d83));
                XDocument back = XDocument.Parse(d83.MyGAEB.Serialize(G.NamespaceName));
                Assert.Equal(new[] { "Erdarbeiten", "Mauerarbeiten" }, back.Descendants(G + "LblTx").Select(l => l.Value.Trim()));
                Assert.Equal("Hinweis: Aushub wird abgefahren.", back.Descendants(G + "Remark").Single().Value.Trim());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
