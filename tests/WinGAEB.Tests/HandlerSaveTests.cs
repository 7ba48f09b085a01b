using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace WinGAEB.Tests
{
    /// <summary>
    /// The save/convert jobs of the WPF program, through the handler members its commands call
    /// (files loaded as WinGAEBMainWindow.OpenFile does: OpenDA83File, then LoadAdditionalOffer).
    /// </summary>
    public class HandlerSaveTests : IDisposable
    {
        static readonly XNamespace Gaeb = "http://www.gaeb.de/GAEB_DA_XML/200407";
        readonly string _dir = Path.Combine(Path.GetTempPath(), "wingaeb_tests_" + Guid.NewGuid().ToString("N"));

        public HandlerSaveTests() { Directory.CreateDirectory(_dir); }
        public void Dispose() { Directory.Delete(_dir, true); }

        internal static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);

        internal static GAEB_XML_Handler Open(string main, string additional = null)
        {
            GAEB_XML_Handler handler = new GAEB_XML_Handler();
            Assert.False(handler.OpenDA83File(Data(main)).HasFatalErrors());
            if (additional != null)
                Assert.False(handler.LoadAdditionalOffer(Data(additional), true).HasFatalErrors());
            return handler;
        }

        static XElement Item(XDocument doc, string id) =>
            doc.Descendants().Single(e => e.Name.LocalName == "Item" && (string)e.Attribute("ID") == id && e.Ancestors(Gaeb + "Award").Any());

        [Fact]
        public void OfferIsSavedAsX84WithAndWithoutLV()
        {
            GAEB_XML_Handler handler = Open("lv.x83", "offer.x84");
            string withLV = Path.Combine(_dir, "withLV.x84"), withoutLV = Path.Combine(_dir, "withoutLV.x84");

            Assert.True(handler.SaveX84ToFile(withLV, true, true));
            Assert.True(handler.SaveX84ToFile(withoutLV, false, true));

            foreach (string file in new[] { withLV, withoutLV })
            {
                XDocument doc = XDocument.Load(file);
                Assert.Equal("84", (string)doc.Root.Element(Gaeb + "Award").Element(Gaeb + "DP"));
                Assert.Equal("12.50", (string)Item(doc, "I1").Element(Gaeb + "UP"));
                Assert.Equal("150.00", (string)Item(doc, "I2").Element(Gaeb + "IT"));
            }
            // only the compound file carries the LV (with its texts) in the backup block
            Assert.Contains("Boden der Klasse 3 ausheben", File.ReadAllText(withLV));
            Assert.DoesNotContain("Boden der Klasse 3 ausheben", File.ReadAllText(withoutLV));
            // "Speichern" writes to the file saved last, no "Speichern unter" needed
            Assert.Equal(withoutLV, handler.CurrentAdditionalFile);
            Assert.False(handler.SaveAsNeeded);
        }

        [Fact]
        public void BillIsSavedAsX31WithTheMergedQuantities()
        {
            GAEB_XML_Handler handler = Open("order.x86", "bill.x31");
            string file = Path.Combine(_dir, "bill.x31");
            string message = null;

            Assert.True(handler.SaveX31ToFile(file, ref message), message);

            XNamespace x31 = "http://www.gaeb.de/GAEB_DA_XML/DA31/3.2";
            XDocument doc = XDocument.Load(file);
            Assert.Equal("31", (string)doc.Root.Element(x31 + "QtyDeterm").Element(x31 + "DP"));
            string Qty(string id) => (string)doc.Descendants(x31 + "Item").Single(e => (string)e.Attribute("ID") == id)
                .Element(x31 + "QtyDeterm").Element(x31 + "Qty");
            Assert.Equal("80.000", Qty("I1")); // the bill's quantity, not the order's 100
            Assert.Equal("50.000", Qty("I2"));
        }

        [Fact]
        public void OrderIsSavedAsX86FromLVAndOffer()
        {
            GAEB_XML_Handler handler = Open("lv.x83", "offer.x84");
            string file = Path.Combine(_dir, "order.x86");
            LoadStatistics.LoadStatistics statistics = new LoadStatistics.LoadStatistics();

            Assert.True(handler.SaveX86ToFile(file, statistics, true));

            Assert.False(statistics.HasFatalErrors());
            XDocument doc = XDocument.Load(file);
            Assert.Equal("86", (string)doc.Root.Element(Gaeb + "Award").Element(Gaeb + "DP"));
            XElement item = Item(doc, "I1");
            Assert.Equal("100.000", (string)item.Element(Gaeb + "Qty"));
            Assert.Equal("12.50", (string)item.Element(Gaeb + "UP"));
            Assert.Contains("Boden der Klasse 3 ausheben", item.Value);
        }

        [Fact]
        public void CsvExportIsImportedBackWithThePrices()
        {
            GAEB_XML_Handler handler = Open("lv.x83", "offer.x84");
            string csv = Path.Combine(_dir, "offer.csv");
            // the columns of the default settings, plus the OZ the export window always adds
            ExportType columns = ExportType.OZ | ExportType.Typ | ExportType.Kurztext | ExportType.Menge
                | ExportType.Einheit | ExportType.Einheitspreis | ExportType.Gesamtpreis;

            Assert.True(handler.ExcelExport(csv, columns, false, false, out LoadStatistics.LoadStatistics exportStatistics));

            string[] lines = File.ReadAllLines(csv);
            string[] position = lines.Single(l => l.StartsWith("OZ 01.0010")).Split('\t');
            Assert.Contains("Boden ausheben", position);
            Assert.Contains("12.50", position);
            Assert.Contains("1250.00", position);

            GAEB_XML_Handler lv = Open("lv.x83");
            LoadStatistics.LoadStatistics import = lv.LoadAdditionalOffer(csv, true);

            Assert.False(import.HasFatalErrors());
            Assert.Equal(12.50m, DataClassSearch.FindOz(lv.DataContext, "01.0010").MyItem.UP);
            Assert.Equal(3.00m, DataClassSearch.FindOz(lv.DataContext, "01.0020").MyItem.UP);
            Assert.Equal(csv, lv.CurrentAdditionalFile);
        }
    }
}
