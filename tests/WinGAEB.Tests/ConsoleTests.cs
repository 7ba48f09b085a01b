/*
 * Runs the console program's private static Main through reflection and checks its exit codes,
 * printed text and written protocol files. The reduction methods of GAEB_XML_Handler are tested
 * directly on the data files. Main's output is captured by swapping Console.Out. The exit codes
 * checked are 0 for success, 2 and 3 for a missing first or second input file, 5 for a reduction
 * without licence and 6 for a wrong call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using WinGAEBConsole;
using Xunit;
using static WinGAEB.Tests.Shared;

namespace WinGAEB.Tests
{
    public class ConsoleTests : WithOutputDir
    {
        /// <summary>
        /// Set by every RunMain call, so each assertion reads the output of the run just before it.
        /// </summary>
        string _printed;

        /// <summary>
        /// The LV argument relative to the current directory, as a user types it: the console takes a first argument
        /// starting with "/" for a switch (Windows style), so an absolute Linux path can't name the LV.
        /// </summary>
        static string Relative(string path)
        {
            // The trailing slash makes the URI treat the current directory as a directory. From
            // "/home/u/run/", the path "/home/u/data/lv.x83" becomes "../data/lv.x83"; without the
            // slash it would resolve from "/home/u/" and give "data/lv.x83".
            Uri current = new Uri(Directory.GetCurrentDirectory().TrimEnd('/') + "/");
            // Uri escapes characters such as spaces as %20, so the relative path is unescaped back
            // into a usable file path.
            return Uri.UnescapeDataString(current.MakeRelativeUri(new Uri(path)).ToString());
        }

        /// <summary>runs the console's (private) Main; what it prints is kept in _printed</summary>
        int RunMain(params string[] args)
        {
            StringWriter output = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(output);
            // An exception from Main arrives wrapped in TargetInvocationException. The finally
            // block restores Console.Out and keeps the printed text even then.
            try { return (int)typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args }); }
            finally { Console.SetOut(old); _printed = output.ToString(); }
        }

        /// <summary>the reduced document; its absence is reported with the fatal errors of the handler</summary>
        static XDocument Reduced(GAEB_XML_Handler handler, string result)
        {
            // On failure, the assertion message lists the handler's fatal errors separated by " |
            // ".
            Assert.True(result != null, string.Join(" | ", handler.GetLoadStatistics().FatalErrors));
            return XDocument.Parse(result);
        }

        [Fact]
        public void UsageIsPrintedForQuestionMarkAndWithoutArguments_ACallWithoutLvIsAWrongCall()
        {
            Assert.Equal(0, RunMain("-?"));
            Assert.Contains("--reduce8384", _printed);
            Assert.Equal(0, RunMain());
            Assert.Contains("--reduce8384", _printed);
            // "-v" without an LV is a wrong call: exit 6, the usage line for code 6 is printed,
            // and no protocol is written.
            Assert.Equal(6, RunMain("-v", Out("prot.xml")));
            Assert.Contains("6 = Falscher Aufruf", _printed);
            Assert.False(File.Exists(Out("prot.xml")));
        }

        [Fact]
        public void VerifyWritesTheProtocolOfTheLv()
        {
            // The LV is passed relative because a first argument starting with "/" would be read
            // as a switch.
            Assert.Equal(0, RunMain(Relative(Data("lv.x83")), "-v", Out("prot.xml")));

            XElement protocol = XDocument.Load(Out("prot.xml")).Root;
            XElement award = protocol.Element("GaebData").Element("FileInformationAward");
            Assert.Equal("lv.x83", Path.GetFileName(award.Element("FileName").Value));
            Assert.Equal("83", award.Element("DataExchangePhase").Value);
            Assert.Equal("Neubau Halle", award.Element("ProjectName").Value);
            Assert.Equal("2", Counter(protocol, "PositionsTotal").Element("Count").Value);
            Assert.Null(protocol.Element("GaebData").Element("FileInformationQuote"));
        }

        [Fact]
        public void VerifyOfABrokenFileCarriesTheLoadError()
        {
            RunMain(Relative(Data("bad.x83")), "-v", Out("prot.xml"));

            XElement protocol = XDocument.Load(Out("prot.xml")).Root;
            XElement error = protocol.Element("Messages").Element("MessagesAward").Element("Errors").Elements("Message").Single();
            Assert.Equal("Ladefehler", error.Element("ShortDescription").Value);
            Assert.Contains("Fehler beim Lesen des Inhaltes", error.Element("LongDescription").Value);
            Assert.Equal("1", Counter(protocol, "Errors").Element("Count").Value);
            // A file that fails to load produces no PositionsTotal counter.
            Assert.Null(Counter(protocol, "PositionsTotal"));
        }

        [Fact]
        public void SecondFileIsLoadedBesideTheLvIntoProtocolAndLoadStatistics()
        {
            // "-a" names the second file and "-l" the load-statistics file; both end up in the
            // protocol with no messages.
            Assert.Equal(0, RunMain(Relative(Data("lv.x83")), "-a", Data("offer.x84"), "-v", Out("prot.xml"), "-l", Out("stats.xml")));

            XElement protocol = XDocument.Load(Out("prot.xml")).Root;
            XElement quote = protocol.Element("GaebData").Element("FileInformationQuote");
            Assert.Equal("offer.x84", Path.GetFileName(quote.Element("FileName").Value));
            Assert.Equal("84", quote.Element("DataExchangePhase").Value);
            Assert.NotNull(protocol.Element("Messages").Element("MessagesQuote"));
            Assert.Empty(protocol.Element("Messages").Descendants("Message"));

            Assert.Equal("2", XDocument.Load(Out("stats.xml")).Root.Element("Positions_loaded").Value);
        }

        [Fact]
        public void ReduceLvKeepsTheItemsAndRefusesWhatCantBeRead()
        {
            GAEB_XML_Handler handler = new GAEB_XML_Handler();
            XDocument reduced = Reduced(handler, handler.C_GaebXmlToReducedXml(Content(Data("lv.x83")), ".x83"));

            Assert.False(handler.GetLoadStatistics().HasFatalErrors());
            Assert.Equal(new[] { "100.000", "50.000" }, reduced.Descendants(G + "Item").Select(i => i.Element(G + "Qty").Value));

            // Reusing the handler shows that the statistics then reflect the failed second call.
            Assert.Null(handler.C_GaebXmlToReducedXml(Content(Data("bad.x83")), ".x83"));
            Assert.True(handler.GetLoadStatistics().HasFatalErrors());
        }

        [Fact]
        public void Reduce83And84GivesAnOfferWithThePrices()
        {
            GAEB_XML_Handler handler = new GAEB_XML_Handler();
            XDocument x84 = Reduced(handler, handler.C_GaebXml83And84ToReducedX84(Content(Data("lv.x83")), Content(Data("offer.x84"))));

            Assert.Equal("84", x84.Descendants(G + "DP").Single().Value);
            XElement[] items = x84.Descendants(G + "Item").ToArray();
            Assert.Equal(new[] { "0010", "0020" }, items.Select(i => (string)i.Attribute("RNoPart")));
            Assert.Equal(new[] { "12.50", "3.00" }, items.Select(i => i.Element(G + "UP").Value));
            // 100 × 12.50 + 50 × 3.00 = 1250 + 150 = 1400.00, repeated for the LV and its single
            // group.
            Assert.Equal(new[] { "1400.00", "1400.00" }, x84.Descendants(G + "Total").Select(t => t.Value)); // LV and group
            Assert.Empty(x84.Descendants(G + "Description"));
            Assert.Equal(2, handler.GetLoadStatistics().Positions_loaded);

            // the request must be a DA 83
            Assert.Null(handler.C_GaebXml83And84ToReducedX84(Content(Data("order.x86")), Content(Data("offer.x84"))));
            // Passing an order (DA 86) where the request belongs yields E1220 in the award
            // messages and no result.
            Assert.Contains(handler.GetLoadStatistics().MessagesAward.Errors, m => m.ErrorNumber == "E1220");
        }

        [Fact]
        public void Reduce86And31GivesTheBillQuantities()
        {
            GAEB_XML_Handler handler = new GAEB_XML_Handler();
            XDocument x31 = Reduced(handler, handler.C_GaebXml86And31ToReducedX31(Content(Data("order.x86")), Content(Data("bill.x31"))));

            Assert.Equal("31", x31.Descendants(X31 + "DP").Single().Value);
            XElement[] items = x31.Descendants(X31 + "Item").ToArray();
            Assert.Equal(new[] { "0010", "0020" }, items.Select(i => (string)i.Attribute("RNoPart")));
            Assert.Equal(new[] { "80.000", "50.000" }, items.Select(i => i.Element(X31 + "QtyDeterm").Element(X31 + "Qty").Value));
        }

        [Fact]
        public void Reduce86And86KeepsTheOriginalIdsAndTakesTheChangedQuantity()
        {
            GAEB_XML_Handler handler = new GAEB_XML_Handler();
            string order = Content(Data("order.x86")), lv = Content(Data("lv.x83"));
            // The original order gives the IDs; the changed order gives the quantity, 50 becoming
            // 60 for the second item.
            XDocument x86 = Reduced(handler, handler.C_GaebXml86And86ToReducedX86(order, Content(Data("order2.x86"))));

            Assert.Equal("86", x86.Descendants(G + "DP").Single().Value);
            XElement[] items = x86.Descendants(G + "Item").ToArray();
            Assert.Equal(new[] { "I1", "I2" }, items.Select(i => (string)i.Attribute("ID")));
            Assert.Equal(new[] { "100.000", "60.000" }, items.Select(i => i.Element(G + "Qty").Value));

            // an original or a changed order that is no DA 86 is refused (App.MergeOrders then writes no order)
            foreach (string[] files in new[] { new[] { lv, order }, new[] { order, lv } })
            {
                // A fresh handler per pair, so the fatal errors checked belong to this call alone.
                handler = new GAEB_XML_Handler();
                Assert.Null(handler.C_GaebXml86And86ToReducedX86(files[0], files[1]));
                Assert.Contains(handler.GetLoadStatistics().FatalErrors, text => text.Contains("Datenart 86"));
            }
        }

        // each reduction has its own branch in Main and its own licence check in Program
        [Theory]
        [InlineData("lv.x83", "-x", null)]
        [InlineData("lv.x83", "-4", "offer.x84")]
        [InlineData("order.x86", "-1", "bill.x31")]
        [InlineData("order.x86", "-6", "order2.x86")]
        public void ReductionWithoutLicenceExits5AndWritesNothing(string lv, string reduction, string second)
        {
            // The single-file case passes a "-k" key that Main does not accept as a licence; the
            // two-file cases pass no key at all. Both must fail with code 5.
            string[] args = second == null
                ? new[] { Relative(Data(lv)), reduction, Out("reduced.xml"), "-k", "ABCD-EFGH-IJKL-MNOP" }
                : new[] { Relative(Data(lv)), "-a", Data(second), reduction, Out("reduced.xml") };
            Assert.Equal(5, RunMain(args));
            Assert.False(File.Exists(Out("reduced.xml")));
        }

        [Fact]
        public void MissingInputFilesExit2And3()
        {
            Assert.Equal(2, RunMain(Relative(Out("missing.x83")), "-v", Out("prot.xml")));
            // A missing "-a" file gives 3, while a missing LV gives 2 even when a reduction is
            // requested, and nothing is written.
            Assert.Equal(3, RunMain(Relative(Data("lv.x83")), "-a", Out("missing.x84")));
            Assert.Equal(2, RunMain(Relative(Out("missing.x83")), "-x", Out("reduced.xml")));
            Assert.False(File.Exists(Out("reduced.xml")));
        }
    }
}
