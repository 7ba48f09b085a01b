/*
 * Checks the load statistics that carry a loader's messages, counters and file information, and
 * the licence checks on the built-in keys. Each statistics test builds messages through the
 * Message helper and fills a statistics object. It then merges that object into another, or writes
 * it as the XML protocol into the per-test directory of WithOutputDir and reads it back. The
 * licence test reads features through the key objects and through a CopyProtectionCheck whose
 * CurrentKey is swapped between checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WinGAEB.CopyProtection;
using WinGAEB.LoadStatistics;
using Xunit;
using static WinGAEB.Tests.Shared;
using Stats = WinGAEB.LoadStatistics.LoadStatistics;

namespace WinGAEB.Tests
{
    /// <summary>
    /// The load statistics every loader returns and the licence rules the program's functions check.
    /// </summary>
    public class FoundationTests : WithOutputDir
    {
        /// <summary>
        /// Builds a message whose error number is the given number and whose short and long texts
        /// are built from it, so an assertion can pick a message out by that number alone.
        /// </summary>
        static tMessage Message(string number)
        {
            return new tMessage(number, "Tests", "Tests", "Test()", "Info", "Kurz " + number, "Text " + number);
        }

        [Fact]
        public void StatisticsOfASecondFileAreMergedIntoTheTarget()
        {
            // The target stands for the loaded LV: an award file name and one award error, which
            // the merge must keep beside the quote's messages.
            Stats target = new Stats();
            target.GaebData.FileInformationAward.FileName = "lv.x83";
            target.MessagesAward.AddError(Message("E1"));

            // The second statistics carry one entry of every kind, so each assertion below checks
            // that one kind reached the target.
            Stats quote = new Stats();
            quote.AddFatalError("Ladefehler");
            quote.AddWarning("Positionszuordnung");
            quote.AddInfo("Zugeordnete Daten", "2 Positionen");
            quote.Positions_loaded = 2;
            quote.MessagesAward.AddWarning(Message("W1"));
            quote.MessagesQuote.AddError(Message("E2"));
            quote.Statistics.SetCounterQuote(CounterTypeEnum.PositionPricesNotNull, 2);
            quote.GaebData.FileInformationQuote.FileName = "offer.x84";

            // After the merge the target holds the quote's fatal error, warning, info, position
            // count, messages on both sides and price counter, and its last loaded file becomes
            // the quote file offer.x84.
            target.AddAllStats(quote);

            Assert.Equal(new[] { "Ladefehler" }, target.FatalErrors);
            Assert.Equal(new[] { "Positionszuordnung" }, target.Warnings);
            Assert.Equal("2 Positionen", target.Info.Single().Value);
            Assert.Equal(2, target.Positions_loaded);
            Assert.Equal(new[] { "E1" }, target.MessagesAward.Errors.Select(m => m.ErrorNumber));
            Assert.Equal(new[] { "W1" }, target.MessagesAward.Warnings.Select(m => m.ErrorNumber));
            Assert.Equal(new[] { "E2" }, target.MessagesQuote.Errors.Select(m => m.ErrorNumber));
            Assert.Equal(2, target.Statistics.CounterMapQuote[(int)CounterTypeEnum.PositionPricesNotNull].Count);
            Assert.Equal("offer.x84", target.Last_file_loaded);

            // statistics without data of a second file keep the target's quote file; clearing drops it with its messages
            target.AddAllStats(new Stats());
            Assert.Equal("offer.x84", target.Last_file_loaded);
            // Clearing the quote side removes its messages and leaves the counter slot null, so
            // the last loaded file falls back from offer.x84 to the award's lv.x83.
            target.ClearQuoteStats();
            Assert.Empty(target.MessagesQuote.Errors);
            Assert.Null(target.Statistics.CounterMapQuote[(int)CounterTypeEnum.PositionPricesNotNull]);
            Assert.Equal("lv.x83", target.Last_file_loaded);
        }

        [Fact]
        public void ProtocolIsSavedWithItsErrorWarningAndInfo()
        {
            Stats stats = new Stats();
            stats.GaebData.FileInformationAward.FileName = "lv.x83";
            stats.MessagesAward.AddWarning(new tMessage("W2039", "GAEB", "tgItemlist", "Merge()", "Warning", "Positionszuordnung", "Position 01.0030 nicht zugeordnet", new tMessageSource("01.0030")));
            stats.MessagesAward.AddInfo(Message("I3025"));
            stats.MessagesAward.AddError(Message("E1099"));
            // The counters are filled from the messages before saving; the InfoMessages, Warnings
            // and Errors counters each read 1, for the one message of each kind added above.
            stats.FillStatisticCounters();

            // The second argument is false and, as the next assertion shows, no HTML file is
            // written beside the XML.
            Assert.True(stats.SaveToFile(Out("prot.xml"), false, out Exception ex), ex?.ToString());
            Assert.False(File.Exists(Out("prot.html")));

            XElement root = XDocument.Load(Out("prot.xml")).Root;
            Assert.Equal("GaebLoadStatistics", root.Name.LocalName);
            // The protocol's top-level elements must appear in exactly this order.
            Assert.Equal(new[] { "GaebLoadStatisticsInfo", "GaebData", "Statistics", "Messages" }, root.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("lv.x83", root.Element("GaebData").Element("FileInformationAward").Element("FileName").Value);
            foreach (string counter in new[] { "InfoMessages", "Warnings", "Errors" })
                Assert.Equal("1", Counter(root, counter).Element("Count").Value);
            XElement award = root.Element("Messages").Element("MessagesAward");
            Assert.Equal("E1099", award.Element("Errors").Element("Message").Element("ErrorNumber").Value);
            XElement warning = award.Element("Warnings").Element("Message");
            Assert.Equal("Positionszuordnung", warning.Element("ShortDescription").Value);
            // The source object given to the warning is written as its MessageOrigin, here the OZ
            // 01.0030.
            Assert.Equal("01.0030", warning.Element("MessageOrigin").Value);
            Assert.Equal("I3025", award.Element("Information").Element("Message").Element("ErrorNumber").Value);

            // info messages are written only with the Plus statistics
            stats.WritePlusStatistics = false;
            Assert.Empty(XDocument.Parse(stats.Serialize()).Descendants("Information"));

            // an unwritable target is reported, not thrown
            Assert.False(stats.SaveToFile(Out(Path.Combine("missing", "prot.xml")), false, out ex));
            // The failure comes back through the out parameter as an IOException or a type derived
            // from it.
            Assert.IsAssignableFrom<IOException>(ex);
        }

        [Fact]
        public void TheBuiltInKeysCarryNoPaidFeatureAndTheChecksReadTheCurrentKey()
        {
            // (that no key string is a licence is guarded through the console: ReductionWithoutLicenceExits5AndWritesNothing)
            FeatureCode[] paid = { FeatureCode.TrialMode_Productive, FeatureCode.F_PLUS, FeatureCode.F_AG_FEST, FeatureCode.F_AN_FEST,
                                   FeatureCode.F_KONVERT, FeatureCode.F_D84, FeatureCode.F_EXCEL, FeatureCode.F_VENDORBLOCK };
            // Neither built-in key may unlock any feature of the paid list; one licensed feature
            // in either key fails the assertion.
            LicenseKey viewer = LicenseKey.CreateViewerLicense(), verifier = LicenseKey.CreateVerifiererLicense();
            Assert.DoesNotContain(paid, f => viewer.IsFeatureLicensed(f) || verifier.IsFeatureLicensed(f));

            // D84WriteAllowedExternal is true so the first check shows that, with no CurrentKey,
            // the file's permission alone unlocks nothing.
            CopyProtectionCheck check = new CopyProtectionCheck { D84WriteAllowedExternal = true };
            Assert.False(check.D83OpenAllowed || check.D84WriteAllowed); // without a key nothing, whatever the file allows
            check.CurrentKey = viewer;
            Assert.True(check.D83OpenAllowed);
            // The viewer key opens d83 files but doesn't grant validation; the verifier key grants
            // both.
            Assert.False(check.Validate);
            check.CurrentKey = verifier;
            Assert.True(check.D83OpenAllowed && check.Validate);
        }
    }
}
