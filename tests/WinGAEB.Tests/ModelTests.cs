using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GaebXmlData;
using Xunit;
using Stats = WinGAEB.LoadStatistics.LoadStatistics;

// Loading touches statics (WinGAEBGlobals.CurrentState, which decides how a DA86 tree is built; tgGAEB's
// deserialisation statistics and ID counter): the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinGAEB.Tests
{
    /// <summary>
    /// The GAEB DA XML model: reading, OZ, reduction and the merge of an offer (model.x83: two categories, three items, a remark).
    /// </summary>
    public class ModelTests
    {
        internal static readonly XNamespace G = "http://www.gaeb.de/GAEB_DA_XML/200407";

        internal static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        /// <summary>the items of a BoQ body, depth first</summary>
        internal static List<tgItem> Items(tgGAEB gaeb)
        {
            List<tgItem> items = new List<tgItem>();
            CollectItems(gaeb.Award.BoQ.BoQBody.Items, items);
            return items;
        }

        static void CollectItems(object[] body, List<tgItem> items)
        {
            foreach (object o in body ?? new object[0])
            {
                if (o is tgBoQCtgy && ((tgBoQCtgy)o).BoQBody != null)
                    CollectItems(((tgBoQCtgy)o).BoQBody.Items, items);
                else if (o is tgItemlist)
                    items.AddRange((((tgItemlist)o).Items ?? new object[0]).OfType<tgItem>());
            }
        }

        static tgGAEB Read(string name, Stats stats)
        {
            tgGAEB gaeb;
            Exception ex;
            Assert.True(tgGAEB.Deserialize(File.ReadAllText(DataFile(name)), out gaeb, out ex, stats), ex?.ToString());
            gaeb.BuildOZ(stats);
            return gaeb;
        }

        [Fact]
        public void LvIsReadWithItsOzAndReducedToTheReducedXml()
        {
            Stats stats = new Stats();
            tgGAEB lv = Read("model.x83", stats);
            Assert.False(stats.HasWarnings() || stats.HasErrors() || stats.HasFatalErrors());
            Assert.Equal(new[] { "01.0010", "01.0020", "02.0010" }, Items(lv).Select(i => i.GetOz()));
            Assert.Equal(new[] { 100m, 50m, 20m }, Items(lv).Select(i => i.Qty));

            InfoClass info = new InfoClass(stats, new VatRateCenter(), InfoClass.FileLoadedType.x83, InfoClass.FileLoadedType.none, InfoClass.GAEBType.GAEBXML);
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
            Assert.DoesNotContain(items, i => new[] { "I1", "I2", "I3" }.Contains((string)i.Attribute("ID")));
            Assert.EndsWith("_02_0010", (string)items[2].Attribute("ID"));
            Assert.NotEqual("R1", (string)reduced.Descendants(G + "Remark").Single().Attribute("ID"));
            Assert.Equal(new[] { "NamePrj" }, reduced.Root.Element(G + "PrjInfo").Elements().Select(e => e.Name.LocalName));
            Assert.Equal("Modellprojekt", reduced.Root.Element(G + "PrjInfo").Value);
            XElement own = reduced.Descendants(G + "OWN").Single();
            Assert.Equal("Bauherr GmbH", own.Descendants(G + "Name1").Single().Value);
            Assert.Empty(own.Descendants(G + "Phone"));
            Assert.Empty(own.Descendants(G + "Email"));
            Assert.EndsWith(" reduced", reduced.Descendants(G + "ProgSystem").Single().Value);

            // with ConserveIDs the IDs of the LV stay
            info.ConserveIDs = true;
            XDocument conserved = XDocument.Parse(lv.GetReducedXML(stats, info).Serialize(G.NamespaceName));
            Assert.Equal(new[] { "I1", "I2", "I3" }, conserved.Descendants(G + "Item").Select(i => (string)i.Attribute("ID")));
        }

        [Fact]
        public void OfferPricesAreMergedOntoTheirItemsAndAnUnknownItemIsReported()
        {
            tgGAEB lv = Read("model.x83", new Stats());
            Stats offerStats = new Stats();
            tgGAEB offer = Read("model.x84", offerStats);

            Stats stats = new Stats();
            lv.Merge(offer, new InfoClass(stats, null, InfoClass.FileLoadedType.x83, InfoClass.FileLoadedType.x84, InfoClass.GAEBType.none));

            Assert.Equal(new[] { 12.50m, 3.00m, 45.00m }, Items(lv).Select(i => i.UP));
            Assert.Equal(3, Items(lv).Count);
            Assert.False(stats.HasFatalErrors());
            Assert.Contains(stats.MessagesQuote.Warnings, m => m.LongDescription.Contains("02.0020") && m.MessageOrigin.OZ == "02.0020");
            Assert.Contains(stats.Warnings, w => w.Contains("02.0020"));
        }
    }
}
