using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GaebXmlData;
using WinGAEBConsole;
using Xunit;

// Loading touches statics (WinGAEBGlobals.CurrentState, which decides how a DA86 tree is built; tgGAEB's
// deserialisation statistics and ID counter): the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinGAEB.Tests
{
    /// <summary>
    /// What the tests share: the sample files, how the programs read them, the GAEB DA XML namespaces.
    /// </summary>
    static class Shared
    {
        /// <summary>
        /// Elements of the GAEB DA XML files are looked up in this namespace; the DA31 ones in X31.
        /// </summary>
        internal static readonly XNamespace G = "http://www.gaeb.de/GAEB_DA_XML/200407";
        internal static readonly XNamespace X31 = "http://www.gaeb.de/GAEB_DA_XML/DA31/3.2";

        /// <summary>
        /// Sample files are resolved against the test output directory, not the working directory,
        /// so they must be copied to a Data folder there.
        /// </summary>
        internal static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);

        /// <summary>the file content as the console's Program reads it</summary>
        internal static string Content(string path)
        {
            // A read failure comes back through ex rather than as an exception; asserting it null
            // makes a bad sample fail here instead of in later asserts.
            string content = new Program().GetStringFromXmlFile(path, out Exception ex);
            Assert.Null(ex);
            return content;
        }

        /// <summary>sample files loaded as WinGAEBMainWindow.OpenFile does: OpenDA83File, then LoadAdditionalOffer</summary>
        internal static GAEB_XML_Handler Open(string main, string additional = null)
        {
            GAEB_XML_Handler handler = new GAEB_XML_Handler();
            Assert.False(handler.OpenDA83File(Data(main)).HasFatalErrors());
            if (additional != null)
                Assert.False(handler.LoadAdditionalOffer(Data(additional), true).HasFatalErrors());
            return handler;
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
            // A missing body counts as empty.
            foreach (object o in body ?? new object[0])
            {
                // Depth first: a category's items come before those of the siblings after it; a
                // category without a body adds nothing, and OfType drops any non-item entries of
                // an item list.
                if (o is tgBoQCtgy && ((tgBoQCtgy)o).BoQBody != null)
                    CollectItems(((tgBoQCtgy)o).BoQBody.Items, items);
                else if (o is tgItemlist)
                    items.AddRange((((tgItemlist)o).Items ?? new object[0]).OfType<tgItem>());
            }
        }

        /// <summary>a counter of the LV in a protocol, null if it isn't written</summary>
        internal static XElement Counter(XElement protocol, string type)
        {
            // Throws if Statistics or CounterMapAward is missing, and SingleOrDefault throws if
            // the counter type occurs twice.
            return protocol.Element("Statistics").Element("CounterMapAward").Elements().SingleOrDefault(c => (string)c.Element("CounterType") == type);
        }
    }

    /// <summary>
    /// A test class whose tests write into a directory of their own.
    /// </summary>
    public abstract class WithOutputDir : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance; xUnit builds a new instance for every test, so no two tests
        /// share a directory.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "wingaeb_tests_" + Guid.NewGuid().ToString("N"));

        protected WithOutputDir() { Directory.CreateDirectory(_dir); }
        public void Dispose() { Directory.Delete(_dir, true); }

        protected string Out(string name) => Path.Combine(_dir, name);
    }
}
