using System;
using System.IO;
using System.Linq;
using WinGAEB.LoadStatistics;
using Xunit;

namespace WinGAEB.Tests
{
    /// <summary>
    /// What App's command-line modes rest on, through the handler and protocol members they call.
    /// </summary>
    public class AppModeTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "wingaeb_tests_" + Guid.NewGuid().ToString("N"));

        public AppModeTests() { Directory.CreateDirectory(_dir); }
        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void VerifyFileWritesTheHtmlProtocolBesideItsImages()
        {
            // App.VerifyFile "lv.x83 -a bad.x83 -v prot.xml -h": OpenFile(lv, additional, withUI: false, enrichStatistics: true)
            GAEB_XML_Handler handler = HandlerSaveTests.Open("lv.x83");
            LoadStatistics.LoadStatistics result = handler.GetLoadStatistics();
            result.ClearQuoteStats();
            result.AddAllStats(handler.LoadAdditionalOffer(HandlerSaveTests.Data("bad.x83"), true));
            result.EnrichLoadStatisticsWithData(handler.MyGAEB, handler);
            result.SortMessages();
            result.FillStatisticCounters();
            result.WritePlusStatistics = false;
            result.Write84Data = true;
            string protocol = Path.Combine(_dir, "prot.xml");

            Assert.True(result.SaveToFile(protocol, true, out Exception exception), exception?.ToString());

            tMessage error = result.MessagesQuote.Errors.Single();
            string html = File.ReadAllText(Path.Combine(_dir, "prot.html"));
            Assert.Contains("<td>" + error.ErrorNumber + "</td>", html);
            Assert.Contains("<td>lv.x83</td>", html);
            Assert.Contains("Meldungen zus&#228;tzliche Datei", html);
            Assert.Contains(error.ErrorNumber, File.ReadAllText(protocol));
            // the images App copies next to the protocol, which the html shows
            foreach (string image in new[] { "GaebLoadStatisticsLogo.png", "plus.png", "minus.png" })
            {
                Assert.Contains(image, html);
                Assert.True(File.Exists(Path.Combine(tGaebLoadStatistics.AssemblyPath, image)), image);
            }
        }

        [Fact]
        public void MergeOrdersRefusesWhatIsNoOrder()
        {
            string lv = File.ReadAllText(HandlerSaveTests.Data("lv.x83")), order = File.ReadAllText(HandlerSaveTests.Data("order.x86"));
            foreach (string[] files in new[] { new[] { lv, order }, new[] { order, lv } })
            {
                GAEB_XML_Handler handler = new GAEB_XML_Handler();

                Assert.Null(handler.C_GaebXml86And86ToReducedX86(files[0], files[1]));

                // App.MergeOrders writes no order then, and its protocol (-v prot.xml) names the reason
                LoadStatistics.LoadStatistics statistics = handler.GetLoadStatistics();
                Assert.True(statistics.HasFatalErrors());
                Assert.Contains(statistics.FatalErrors, text => text.Contains("Datenart 86"));
                string protocol = Path.Combine(_dir, "merge.xml");
                Assert.True(statistics.SaveToFile(protocol, false, out Exception exception), exception?.ToString());
                Assert.Contains("Datenart 86", File.ReadAllText(protocol));
            }
        }
    }
}
