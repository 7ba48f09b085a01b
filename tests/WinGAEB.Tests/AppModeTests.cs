using System;
using System.IO;
using System.Linq;
using WinGAEB.LoadStatistics;
using Xunit;
using static WinGAEB.Tests.Shared;

namespace WinGAEB.Tests
{
    /// <summary>
    /// What App's command-line modes rest on, through the handler and protocol members they call (the merged order of
    /// MergeOrders is the console's C_GaebXml86And86ToReducedX86: ConsoleTests).
    /// </summary>
    public class AppModeTests : WithOutputDir
    {
        [Fact]
        public void VerifyFileWritesTheHtmlProtocolBesideItsImages()
        {
            // App.VerifyFile "lv.x83 -a bad.x83 -v prot.xml -h": OpenFile(lv, additional, withUI: false, enrichStatistics: true)
            GAEB_XML_Handler handler = Open("lv.x83");
            // This is the handler's own statistics object, so the additional file's statistics are
            // merged into it before it is enriched and saved.
            LoadStatistics.LoadStatistics result = handler.GetLoadStatistics();
            result.AddAllStats(handler.LoadAdditionalOffer(Data("bad.x83"), true));
            result.EnrichLoadStatisticsWithData(handler.MyGAEB, handler);
            result.Write84Data = true;

            // Passing true also writes prot.html beside prot.xml, and the next lines read it.
            Assert.True(result.SaveToFile(Out("prot.xml"), true, out Exception exception), exception?.ToString());

            string html = File.ReadAllText(Out("prot.html"));
            Assert.Contains("<td>" + result.MessagesQuote.Errors.Single().ErrorNumber + "</td>", html);
            Assert.Contains("<td>lv.x83</td>", html);
            Assert.Contains("Meldungen zus&#228;tzliche Datei", html);
            // the images App copies next to the protocol, which the html shows
            foreach (string image in new[] { "GaebLoadStatisticsLogo.png", "plus.png", "minus.png" })
            {
                Assert.Contains(image, html);
                // The html names the images, so they must exist beside the assembly for the
                // protocol to show them.
                Assert.True(File.Exists(Path.Combine(tGaebLoadStatistics.AssemblyPath, image)), image);
            }
        }
    }
}
