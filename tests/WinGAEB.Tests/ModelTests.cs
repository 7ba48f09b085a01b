/*
 * Checks the GAEB DA XML model classes directly, with no handler and no output files. Read
 * deserialises a sample into a caller's statistics, fails the test on an exception, then builds
 * the OZ that GetOz and the merge rely on. One test reduces an LV through an InfoClass whose
 * ConserveIDs flag decides whether item IDs are kept or rebuilt from the OZ. The other merges an
 * offer's prices into the LV and checks what is reported for an offer item the LV lacks.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GaebXmlData;
using Xunit;
using static WinGAEB.Tests.Shared;
using Stats = WinGAEB.LoadStatistics.LoadStatistics;

namespace WinGAEB.Tests
{
    /// <summary>
    /// The GAEB DA XML model: reading, OZ, reduction and the merge of an offer (model.x83: two categories, three items, a remark).
    /// </summary>
    public class ModelTests
    {
        static tgGAEB Read(string name, Stats stats)
        {
            Assert.True(tgGAEB.Deserialize(File.ReadAllText(Data(name)), out tgGAEB gaeb, out Exception ex, stats), ex?.ToString());
            // The OZ asserted in both tests are read through GetOz after this step.
            gaeb.BuildOZ(stats);
            return gaeb;
        }

        [Fact]
        public void LvIsReadWithItsOzAndReducedToTheReducedXml()
        {
            Stats stats = new Stats();
            tgGAEB lv = Read("model.x83", stats);
            // model.x83 must load without any warning, error or fatal error, so any later message
            // comes from the reduction.
            Assert.False(stats.HasWarnings() || stats.HasErrors() || stats.HasFatalErrors());
            Assert.Equal(new[] { "01.0010", "01.0020", "02.0010" }, Items(lv).Select(i => i.GetOz()));

            InfoClass info = new InfoClass(stats, new VatRateCenter(), InfoClass.FileLoadedType.x83, InfoClass.FileLoadedType.none, InfoClass.GAEBType.GAEBXML);
            // The same statistics object also collects the reduction's messages.
            XDocument reduced = XDocument.Parse(lv.GetReducedXML(stats, info).Serialize(G.NamespaceName));
            Assert.False(stats.HasFatalErrors());

            // kept: phase, items with quantities, units and texts, category labels, the remark
            Assert.Equal("83", reduced.Descendants(G + "DP").Single().Value);
            XElement[] items = reduced.Descendants(G + "Item").ToArray();
            Assert.Equal(new[] { "100.000", "50.000", "20.000" }, items.Select(i => i.Element(G + "Qty").Value));
            Assert.Equal("m2", items[2].Element(G + "QU").Value);
            Assert.Equal("Mauerwerk", items[2].Descendants(G + "TextOutlTxt").Single().Value.Trim());
            Assert.Equal("Mauerwerk aus Kalksandstein 24 cm.", items[2].Descendants(G + "DetailTxt").Single().Value.Trim());
            Assert.Equal(new[] { "Erdarbeiten", "Mauerarbeiten" }, reduced.Descendants(G + "LblTx").Select(l => l.Value.Trim()));
            Assert.Contains("Aushub wird abgefahren", reduced.Descendants(G + "Remark").Single().Value);

            // renumbered IDs built from the OZ (ConserveIDs is off), PrjInfo only with NamePrj, OWN address without contact data
            Assert.EndsWith("_02_0010", (string)items[2].Attribute("ID"));
            Assert.NotEqual("R1", (string)reduced.Descendants(G + "Remark").Single().Attribute("ID"));
            Assert.Equal(new[] { "NamePrj" }, reduced.Root.Element(G + "PrjInfo").Elements().Select(e => e.Name.LocalName));
            XElement own = reduced.Descendants(G + "OWN").Single();
            Assert.Equal("Bauherr GmbH", own.Descendants(G + "Name1").Single().Value);
            Assert.Empty(own.Descendants(G + "Phone"));
            Assert.EndsWith(" reduced", reduced.Descendants(G + "ProgSystem").Single().Value);

            // with ConserveIDs the IDs of the LV stay
            info.ConserveIDs = true;
            // The same LV is reduced a second time; only the flag differs from the first call.
            XDocument conserved = XDocument.Parse(lv.GetReducedXML(stats, info).Serialize(G.NamespaceName));
            Assert.Equal(new[] { "I1", "I2", "I3" }, conserved.Descendants(G + "Item").Select(i => (string)i.Attribute("ID")));
        }

        [Fact]
        public void OfferPricesAreMergedOntoTheirItemsAndAnUnknownItemIsReported()
        {
            tgGAEB lv = Read("model.x83", new Stats());
            tgGAEB offer = Read("model.x84", new Stats());

            Stats stats = new Stats();
            // The merge info carries a null VAT rate centre and no GAEB type; its messages go into
            // the fresh statistics.
            lv.Merge(offer, new InfoClass(stats, null, InfoClass.FileLoadedType.x83, InfoClass.FileLoadedType.x84, InfoClass.GAEBType.none));

            Assert.Equal(new[] { 12.50m, 3.00m, 45.00m }, Items(lv).Select(i => i.UP));
            Assert.False(stats.HasFatalErrors());
            // The offer's item 02.0020 matches none of the LV's three items; it is reported as a
            // quote warning naming that OZ in its text and origin, without a fatal error.
            Assert.Contains(stats.MessagesQuote.Warnings, m => m.LongDescription.Contains("02.0020") && m.MessageOrigin.OZ == "02.0020");
        }
    }
}
