/*
 * Implements the string-based jobs of the console: each public method runs inside ConsoleJob,
 * reads its main content, checks the data exchange phase, merges an additional document's
 * statistics into _loadStatistics and returns the reduced XML. On a fatal load error the result is
 * null, and the caller reads the reasons through GetLoadStatistics,
 * LoadStatisticsFromGaebXmlToReducedXml or NewLoadStatisticsFromGaebXmlToReducedXml. Reductions
 * run through Reduce, so their messages land in the same _loadStatistics as the load messages.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using GaebXmlData;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace WinGAEB
{
    /// <summary>
    /// Die String-Funktionen der Konsole (wingaebConsole): Inhalt laden, dazuladen, reduzieren und die Statistiken ausgeben.
    /// </summary>
    public partial class GAEB_XML_Handler
    {
        /// <summary>
        /// Die Statistik des zuletzt geladenen Inhaltes (wird bei Bedarf angelegt).
        /// </summary>
        public LoadStatistics.LoadStatistics GetLoadStatistics()
        {
            // Created on first use, so the two statistics writers still return an empty protocol
            // when nothing has been loaded yet.
            if (_loadStatistics == null)
            {
                _loadStatistics = new LoadStatistics.LoadStatistics();
            }
            return _loadStatistics;
        }

        /// <summary>
        /// LV (DA81, 82, 83, 85 oder 86) als reduziertes GAEB XML.
        /// </summary>
        /// <returns>das reduzierte GAEB XML, null bei einem Fehler (siehe GetLoadStatistics())</returns>
        public string C_GaebXmlToReducedXml(string content, string extensionWithDot)
        {
            // ConsoleJob turns any exception of the job into a fatal E1223 message and a null
            // result.
            return ConsoleJob(nameof(C_GaebXmlToReducedXml), () =>
            {
                C_ReadGaebXmlString(content, extensionWithDot);
                // A failed read leaves the reason in _loadStatistics, so the job only returns null
                // here.
                if (!MainDocumentLoaded())
                {
                    return null;
                }
                // The second argument is false here and true in C_GaebXml86And86ToReducedX86, the
                // only difference between the two reductions.
                return Reduce(reduceStatistics => ReducedXml(reduceStatistics, false));
            });
        }

        /// <summary>
        /// Anfrage (DA83) und Angebot (DA84) zu einem reduzierten Angebot (X84).
        /// </summary>
        public string C_GaebXml83And84ToReducedX84(string lvContent, string offerContent)
        {
            return ConsoleJob(nameof(C_GaebXml83And84ToReducedX84), () =>
            {
                C_ReadGaebXmlString(lvContent, ".x83");
                if (!MainDocumentLoaded())
                {
                    return null;
                }
                // IsDA83() is compared with true, so both false and null count as "not DA 83" and
                // stop the job with E1220.
                if (_myGAEB.IsDA83() != true)
                {
                    AddFatalMessage(_loadStatistics, "E1220", nameof(C_GaebXml83And84ToReducedX84), "Ladefehler",
                        "Die Anfrage ist nicht als DA 83 gekennzeichnet.", false);
                    return null;
                }
                // The offer's own statistics are merged, so a fatal error while opening the offer
                // also ends the job.
                _loadStatistics.AddAllStats(OpenX84String(offerContent));
                if (_loadStatistics.HasFatalErrors())
                {
                    return null;
                }
                return Reduce(ReducedX84Xml);
            });
        }

        /// <summary>
        /// Auftrag (DA86) und Abrechnung (X31) zu einer reduzierten Abrechnung (X31).
        /// </summary>
        public string C_GaebXml86And31ToReducedX31(string orderContent, string x31Content)
        {
            return ConsoleJob(nameof(C_GaebXml86And31ToReducedX31), () =>
            {
                C_ReadGaebXmlString(orderContent, ".x86");
                if (!MainDocumentLoaded())
                {
                    return null;
                }
                if (_myGAEB.IsDA86() != true)
                {
                    AddFatalMessage(_loadStatistics, "E1221", nameof(C_GaebXml86And31ToReducedX31), "Ladefehler",
                        "Der Auftrag ist nicht als DA 86 gekennzeichnet.", false);
                    return null;
                }
                // Vor dem Laden einer Aufmaßdatei werden alle Mengen gelöscht
                _myGAEB.ZeroQty(_loadStatistics);
                // The quantities of the x31 content are loaded into the order whose quantities
                // were just zeroed.
                _loadStatistics.AddAllStats(OpenX31String(x31Content));
                if (_loadStatistics.HasFatalErrors())
                {
                    return null;
                }

                string warning = null;
                // GetX31 reports problems through the ref warning instead of failing, and the x31
                // is serialized either way.
                string x31 = _myGAEB.GetX31(true, ref warning).Serialize();
                if (!string.IsNullOrEmpty(warning))
                {
                    _loadStatistics.AddWarning(warning);
                    // The warning goes both into the plain warning list and, as message W2235,
                    // into the quote messages, so both output formats show it.
                    tMessage message = new tMessage("W2235", "GAEB_XML_Handler", "GAEB_XML_Handler", nameof(C_GaebXml86And31ToReducedX31) + "()",
                        "Warning", "Aufmaß", warning, null);
                    _loadStatistics.MessagesQuote.AddWarning(message);
                }
                return CheckedXml(x31, _loadStatistics);
            });
        }

        /// <summary>
        /// Originalauftrag und geänderter Auftrag (beide DA86) zu einem reduzierten Auftrag (X86), der die IDs des Originals behält.
        /// </summary>
        /// <param name="orderContent">der Originalauftrag</param>
        /// <param name="changedOrderContent">der geänderte Auftrag</param>
        public string C_GaebXml86And86ToReducedX86(string orderContent, string changedOrderContent)
        {
            return ConsoleJob(nameof(C_GaebXml86And86ToReducedX86), () =>
            {
                // The changed order is read first as the main document; the original order is then
                // opened against it.
                C_ReadGaebXmlString(changedOrderContent, ".x86");
                if (!MainDocumentLoaded())
                {
                    return null;
                }
                _loadStatistics.AddAllStats(OpenChangedX86String(orderContent));
                if (_loadStatistics.HasFatalErrors())
                {
                    return null;
                }
                return Reduce(reduceStatistics => ReducedXml(reduceStatistics, true));
            });
        }

        /// <summary>
        /// Das Validierungsprotokoll des zuletzt geladenen Inhaltes als XML.
        /// </summary>
        public string NewLoadStatisticsFromGaebXmlToReducedXml()
        {
            LoadStatistics.LoadStatistics loadStatistics = GetLoadStatistics();

            // Enriching must come before sorting and counting, so the counters include the
            // messages and data added here.
            loadStatistics.EnrichLoadStatisticsWithData(_myGAEB, this);
            loadStatistics.SortMessages();
            loadStatistics.FillStatisticCounters();

            // The DA84 data block is written only when the GAEB data carries a file name.
            loadStatistics.Write84Data = !string.IsNullOrEmpty(loadStatistics.GaebData.FileInformationQuote.FileName);
            loadStatistics.WritePlusStatistics = WinGAEBGlobals.CopyProtection.Plus;
            if (WinGAEBGlobals.CopyProtection.CurrentKey != null)
            {
                loadStatistics.GaebLoadStatisticsInfo.Licensee = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
            }
            return loadStatistics.Serialize();
        }

        /// <summary>
        /// Die Meldungen der LoadStatistics des zuletzt geladenen Inhaltes als XML.
        /// </summary>
        public string LoadStatisticsFromGaebXmlToReducedXml()
        {
            LoadStatistics.LoadStatistics loadStatistics = GetLoadStatistics();
            XDocument document = new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement("LoadStatistics",
                    new XElement("FatalErrors", loadStatistics.FatalErrors.Select(text => new XElement("FatalError", text))),
                    new XElement("Errors", loadStatistics.Errors.Select(text => new XElement("Error", text))),
                    new XElement("Warnings", loadStatistics.Warnings.Select(text => new XElement("Warning", text))),
                    new XElement("Info", loadStatistics.Info.Select(info => new XElement("Entry", new XAttribute("Key", info.Key), info.Value))),
                    new XElement("Positions_loaded", loadStatistics.Positions_loaded)));
            // XDocument.ToString() omits the XML declaration, so it is prepended by hand.
            return document.Declaration + Environment.NewLine + document.ToString();
        }

        private bool MainDocumentLoaded()
        {
            // A main document counts as loaded only if one exists and no fatal error was recorded.
            return _myGAEB != null && !_loadStatistics.HasFatalErrors();
        }

        /// <summary>
        /// reduziert mit einer leeren Statistik und übernimmt deren Meldungen
        /// </summary>
        private string Reduce(Func<LoadStatistics.LoadStatistics, string> reduce)
        {
            // The reduction writes into a fresh statistics object, whose messages are then
            // appended to those of the load.
            LoadStatistics.LoadStatistics reduceStatistics = new LoadStatistics.LoadStatistics();
            string result = reduce(reduceStatistics);
            _loadStatistics.AddAllStats(reduceStatistics);
            return result;
        }

        private string ConsoleJob(string function, Func<string> job)
        {
            // The static counter of tgGAEB is reset to 1 before each job, so every conversion
            // starts from the same value.
            tgGAEB._counter = 1;
            try
            {
                return job();
            }
            catch (Exception ex)
            {
                // The exception is logged and also recorded as a fatal message, so a console
                // caller sees it in the statistics even though the method returns null.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "GAEB_XML_Handler::" + function, ex);
                AddFatalMessage(GetLoadStatistics(), "E1223", function, "Konvertierung",
                    "Fehler bei der Konvertierung[nl]" + StringHelper.Message(ex, 3), false);
                return null;
            }
        }
    }
}
