/*
 * Checks the handler's save and export calls on loaded sample files. Each test opens the files
 * through Shared.Open, so the LV and any offer, bill or order are merged into one handler. It then
 * saves into the output directory of WithOutputDir and reads the written XML, GAEB 90 or CSV back
 * to check phase, prices, totals and texts. Some tests also check the handler state a save leaves,
 * such as which file the next plain save goes to.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static WinGAEB.Tests.Shared;

namespace WinGAEB.Tests
{
    /// <summary>
    /// The save/convert jobs of the WPF program, through the handler members its commands call.
    /// </summary>
    public class HandlerSaveTests : WithOutputDir
    {
        /// <summary>
        /// Matches items by local name and ID, but only below an Award in the GAEB namespace, so a
        /// same-ID item outside that element doesn't make Single throw; a missing or doubled match
        /// still fails the test.
        /// </summary>
        static XElement Item(XDocument doc, string id) =>
            doc.Descendants().Single(e => e.Name.LocalName == "Item" && (string)e.Attribute("ID") == id && e.Ancestors(G + "Award").Any());

        [Fact]
        public void OfferIsSavedAsX84WithAndWithoutLV()
        {
            GAEB_XML_Handler handler = Open("lv.x83", "offer.x84");

            // The second argument chooses whether the LV goes into the file; the loop checks that
            // both variants carry phase 84 and the offer's prices.
            Assert.True(handler.SaveX84ToFile(Out("withLV.x84"), true, true));
            Assert.True(handler.SaveX84ToFile(Out("withoutLV.x84"), false, true));

            foreach (string file in new[] { Out("withLV.x84"), Out("withoutLV.x84") })
            {
                XDocument doc = XDocument.Load(file);
                Assert.Equal("84", (string)doc.Root.Element(G + "Award").Element(G + "DP"));
                Assert.Equal("12.50", (string)Item(doc, "I1").Element(G + "UP"));
                Assert.Equal("150.00", (string)Item(doc, "I2").Element(G + "IT"));
            }
            // only the compound file carries the LV (with its texts) in the backup block
            Assert.Contains("Boden der Klasse 3 ausheben", File.ReadAllText(Out("withLV.x84")));
            Assert.DoesNotContain("Boden der Klasse 3 ausheben", File.ReadAllText(Out("withoutLV.x84")));
            // "Speichern" writes to the file saved last, no "Speichern unter" needed
            Assert.Equal(Out("withoutLV.x84"), handler.CurrentAdditionalFile);
            Assert.False(handler.SaveAsNeeded);
            // so is a reduced offer (the file that "Angebot per Email versenden" sends)
            Assert.True(handler.SaveReducedX84ToFile(Out("reduced.x84"), null));
            Assert.Equal(Out("reduced.x84"), handler.CurrentAdditionalFile);
        }

        [Fact]
        public void SavedOfferCarriesTheGroupAndLVTotals()
        {
            // The d84's zero sums must not reach the saved files: the totals follow from the
            // positions, 100 × 12.50 + 50 × 3.00 = 1250 + 150 = 1400, for the LV and for group 01.
            GAEB_XML_Handler handler = Open("gaeb90.d83", "lv.d84"); // the d84 carries sums of 0

            Assert.True(handler.SaveX84ToFile(Out("offer.x84"), false, true));
            Assert.True(handler.SaveD84ToFile(Out("offer.d84")));

            XDocument x84 = XDocument.Load(Out("offer.x84"));
            Assert.Equal(new[] { "1400.00", "1400.00" }, x84.Descendants(G + "Total").Select(t => t.Value)); // LV and group 01
            string[] d84 = File.ReadAllLines(Out("offer.d84"));
            // In the GAEB 90 file the same 1400 total must start the one line beginning with 32
            // and the one beginning with 99.
            Assert.StartsWith("3201        000000140000", d84.Single(l => l.StartsWith("32")));
            Assert.StartsWith("99000000140000", d84.Single(l => l.StartsWith("99")));

            // an LV without prices carries no totals
            Assert.True(Open("lv.x83").SaveX83ToFile(Out("lv.x83"), true));
            // The x83 written from the LV alone must contain no Total element.
            Assert.Empty(XDocument.Load(Out("lv.x83")).Descendants(G + "Total"));
        }

        [Fact]
        public void BillIsSavedAsX31WithTheMergedQuantities()
        {
            GAEB_XML_Handler handler = Open("order.x86", "bill.x31");
            string message = null;

            // On failure the message set by the save becomes the assertion text.
            Assert.True(handler.SaveX31ToFile(Out("bill.x31"), ref message), message);

            XDocument doc = XDocument.Load(Out("bill.x31"));
            // The bill is written in the DA31 namespace, whose QtyDeterm root must carry phase 31.
            Assert.Equal("31", (string)doc.Root.Element(X31 + "QtyDeterm").Element(X31 + "DP"));
            XElement item = doc.Descendants(X31 + "Item").Single(e => (string)e.Attribute("ID") == "I1");
            Assert.Equal("80.000", (string)item.Element(X31 + "QtyDeterm").Element(X31 + "Qty")); // the bill's quantity, not the order's 100
        }

        [Fact]
        public void OrderIsSavedAsX86FromLVAndOffer()
        {
            GAEB_XML_Handler handler = Open("lv.x83", "offer.x84");
            LoadStatistics.LoadStatistics statistics = new LoadStatistics.LoadStatistics();

            // The save reports into the given statistics, which are checked for fatal errors right
            // after.
            Assert.True(handler.SaveX86ToFile(Out("order.x86"), statistics, true));

            Assert.False(statistics.HasFatalErrors());
            XDocument doc = XDocument.Load(Out("order.x86"));
            Assert.Equal("86", (string)doc.Root.Element(G + "Award").Element(G + "DP"));
            XElement item = Item(doc, "I1");
            // The order item carries the LV's quantity and text together with the offer's unit
            // price.
            Assert.Equal("100.000", (string)item.Element(G + "Qty"));
            Assert.Equal("12.50", (string)item.Element(G + "UP"));
            Assert.Contains("Boden der Klasse 3 ausheben", item.Value);

            // -o Auftrag.x86 -z (App.ConvertToOrder): the reduced form of that order; "Als reduzierte XML speichern" keeps the LV's phase
            Assert.True(handler.SaveReducedXMLToFile(Out("reduced.x86"), statistics, true));
            XDocument reduced = XDocument.Load(Out("reduced.x86"));
            Assert.Equal("86", (string)reduced.Root.Element(G + "Award").Element(G + "DP"));
            Assert.Equal("12.50", (string)Item(reduced, "I1").Element(G + "UP"));
            // The last argument decides the phase: true writes 86, false writes the LV's 83; the
            // same statistics object serves both calls.
            Assert.True(handler.SaveReducedXMLToFile(Out("reduced.x83"), statistics, false));
            Assert.Equal("83", (string)XDocument.Load(Out("reduced.x83")).Root.Element(G + "Award").Element(G + "DP"));
        }

        [Fact]
        public void CsvExportIsImportedBackWithThePrices()
        {
            GAEB_XML_Handler handler = Open("lv.x83", "offer.x84");
            // the columns of the default settings, plus the OZ the export window always adds
            ExportType columns = ExportType.OZ | ExportType.Typ | ExportType.Kurztext | ExportType.Menge
                | ExportType.Einheit | ExportType.Einheitspreis | ExportType.Gesamtpreis;

            Assert.True(handler.ExcelExport(Out("offer.csv"), columns, false, false, out LoadStatistics.LoadStatistics exportStatistics));

            // The CSV is tab separated, and a position's line starts with OZ, a blank and the OZ.
            string[] position = File.ReadAllLines(Out("offer.csv")).Single(l => l.StartsWith("OZ 01.0010")).Split('\t');
            Assert.Contains("Boden ausheben", position);
            Assert.Contains("12.50", position);
            // 1250.00 is the quantity 100 times the unit price 12.50.
            Assert.Contains("1250.00", position);

            // A fresh LV without prices takes the CSV as its offer, and its first position then
            // shows the exported 12.50.
            GAEB_XML_Handler lv = Open("lv.x83");
            Assert.False(lv.LoadAdditionalOffer(Out("offer.csv"), true).HasFatalErrors());
            Assert.Equal(12.50m, DataClassSearch.FindOz(lv.DataContext, "01.0010").MyItem.UP);
        }
    }
}
