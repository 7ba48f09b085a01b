using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WinGAEB.CopyProtection;
using WinGAEB.LoadStatistics;
using Xunit;
using Stats = WinGAEB.LoadStatistics.LoadStatistics;

namespace WinGAEB.Tests
{
    /// <summary>
    /// The load statistics every loader returns and the licence rules every job checks.
    /// </summary>
    public class FoundationTests
    {
        static tMessage Message(string number)
        {
            return new tMessage(number, "Tests", "Tests", "Test()", "Info", "Kurz " + number, "Text " + number);
        }

        [Fact]
        public void StatisticsOfASecondFileAreMergedIntoTheTarget()
        {
            Stats target = new Stats();
            target.GaebData.FileInformationAward.FileName = "lv.x83";
            target.MessagesAward.AddError(Message("E1"));

            Stats quote = new Stats();
            quote.AddFatalError("Ladefehler");
            quote.AddWarning("Positionszuordnung");
            quote.AddInfo("Zugeordnete Daten", "2 Positionen");
            quote.Positions_loaded = 2;
            quote.MessagesAward.AddWarning(Message("W1"));
            quote.MessagesQuote.AddError(Message("E2"));
            quote.MessagesQuote.AddInfo(Message("I2"));
            quote.Statistics.SetCounterQuote(CounterTypeEnum.PositionPricesNotNull, 2);
            quote.GaebData.FileInformationQuote.FileName = "offer.x84";
            quote.GaebData.FileInformationQuote.DataExchangePhase = "84";

            target.AddAllStats(quote);

            Assert.Equal(new[] { "Ladefehler" }, target.FatalErrors);
            Assert.Equal(new[] { "Positionszuordnung" }, target.Warnings);
            Assert.Equal("2 Positionen", target.Info.Single().Value);
            Assert.Equal(2, target.Positions_loaded);
            Assert.Equal(new[] { "E1" }, target.MessagesAward.Errors.Select(m => m.ErrorNumber));
            Assert.Equal(new[] { "W1" }, target.MessagesAward.Warnings.Select(m => m.ErrorNumber));
            Assert.Equal(new[] { "E2" }, target.MessagesQuote.Errors.Select(m => m.ErrorNumber));
            Assert.Equal(new[] { "I2" }, target.MessagesQuote.Information.Select(m => m.ErrorNumber));
            Assert.Equal(2, target.Statistics.CounterMapQuote[(int)CounterTypeEnum.PositionPricesNotNull].Count);
            Assert.Equal("offer.x84", target.GaebData.FileInformationQuote.FileName);
            Assert.Equal("84", target.GaebData.FileInformationQuote.DataExchangePhase);
            Assert.Equal("lv.x83", target.GaebData.FileInformationAward.FileName);
            Assert.Equal("offer.x84", target.Last_file_loaded);

            // statistics without data of a second file keep the target's quote file; clearing drops it with its messages
            target.AddAllStats(new Stats());
            Assert.Equal("offer.x84", target.GaebData.FileInformationQuote.FileName);
            target.ClearQuoteStats();
            Assert.Null(target.GaebData.FileInformationQuote.FileName);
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
            stats.FillStatisticCounters();

            string dir = Path.Combine(Path.GetTempPath(), "wingaeb_found_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string file = Path.Combine(dir, "prot.xml");
                Exception ex;
                Assert.True(stats.SaveToFile(file, false, out ex));
                Assert.Null(ex);
                Assert.False(File.Exists(Path.ChangeExtension(file, ".html")));

                XElement root = XDocument.Load(file).Root;
                Assert.Equal("GaebLoadStatistics", root.Name.LocalName);
                Assert.Equal(new[] { "GaebLoadStatisticsInfo", "GaebData", "Statistics", "Messages" }, root.Elements().Select(e => e.Name.LocalName));
                Assert.Equal("lv.x83", root.Element("GaebData").Element("FileInformationAward").Element("FileName").Value);
                foreach (string counter in new[] { "InfoMessages", "Warnings", "Errors" })
                    Assert.Equal("1", root.Element("Statistics").Element("CounterMapAward").Elements().Single(c => (string)c.Element("CounterType") == counter).Element("Count").Value);
                XElement award = root.Element("Messages").Element("MessagesAward");
                Assert.Equal("E1099", award.Element("Errors").Element("Message").Element("ErrorNumber").Value);
                XElement warning = award.Element("Warnings").Element("Message");
                Assert.Equal("Positionszuordnung", warning.Element("ShortDescription").Value);
                Assert.Equal("01.0030", warning.Element("MessageOrigin").Value);
                Assert.Equal("I3025", award.Element("Information").Element("Message").Element("ErrorNumber").Value);

                // info messages are written only with the Plus statistics
                stats.WritePlusStatistics = false;
                Assert.Empty(XDocument.Parse(stats.Serialize()).Descendants("Information"));

                // an unwritable target is reported, not thrown
                Assert.False(stats.SaveToFile(Path.Combine(dir, "missing", "prot.xml"), false, out ex));
                Assert.IsAssignableFrom<IOException>(ex);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void NoKeyStringIsALicenceAndTheBuiltInKeysCarryNoPaidFeature()
        {
            FeatureCode[] paid = { FeatureCode.TrialMode_Productive, FeatureCode.F_PLUS, FeatureCode.F_AG_FEST, FeatureCode.F_AN_FEST,
                                   FeatureCode.F_KONVERT, FeatureCode.F_D84, FeatureCode.F_EXCEL, FeatureCode.F_VENDORBLOCK };

            foreach (string text in new[] { "", "ABCD-EFGH-IJKL-MNOP", "TrialMode_Productive", new string('7', 200) })
            {
                LicenseKey key = new LicenseKey(text, null, true);
                Assert.False(key.ValidLicense);
                Assert.False(key.TimeLimitCheck() && key.VersionCheck());
                Assert.DoesNotContain(paid.Concat(new[] { FeatureCode.F_D83 }), f => key.IsFeatureLicensed(f));
            }

            LicenseKey viewer = LicenseKey.CreateViewerLicense();
            LicenseKey verifier = LicenseKey.CreateVerifiererLicense();
            Assert.True(viewer.IsFeatureLicensed(FeatureCode.F_D83));
            Assert.True(verifier.IsFeatureLicensed(FeatureCode.F_VALIDIERUNG));
            Assert.False(viewer.IsFeatureLicensed(FeatureCode.F_VALIDIERUNG));
            Assert.DoesNotContain(paid, f => viewer.IsFeatureLicensed(f) || verifier.IsFeatureLicensed(f));

            CopyProtectionCheck check = new CopyProtectionCheck();
            Assert.Null(check.CurrentKey);
            check.D84WriteAllowedExternal = true;
            Assert.False(check.D83OpenAllowed || check.D84WriteAllowed || check.Plus || check.FixedAG || check.FixedAN || check.Validate
                         || check.Convert || check.ExcelImportExport || check.Preisspiegel || check.VendorBlock || check.ThirdPartyDA84 || check.QtyCapture);
            check.CurrentKey = verifier;
            Assert.True(check.D83OpenAllowed && check.Validate);
            Assert.False(check.D84WriteAllowed || check.Plus || check.FixedAG || check.Convert);
        }
    }
}
