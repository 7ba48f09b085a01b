/*
 * Holds a validation protocol that can be serialized to XML under the root GaebLoadStatistics,
 * made of four sections: info, GAEB data, statistics and messages. Serialize returns it as
 * tab-indented text with CRLF line breaks. tStatisticCounter is one counter entry of the
 * statistics; its name and description are looked up from its counter type. AssemblyPath locates
 * the images that the HTML protocol copies.
 */
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace WinGAEB.LoadStatistics
{
    /// <summary>
    /// Validierungsprotokoll (Ladestatistik) einer GAEB-Datei mit ihrer zusätzlich geladenen Datei.
    /// </summary>
    [XmlRoot("GaebLoadStatistics")]
    public partial class tGaebLoadStatistics
    {
        public tGaebLoadStatisticsInfo GaebLoadStatisticsInfo { get; set; }
        public tGaebData GaebData { get; set; }
        public tGaebStatistics Statistics { get; set; }
        public tMessages Messages { get; set; }

        /// <summary>
        /// Verzeichnis der laufenden Programmdatei; dort liegen die Bilder der HTML-Aufbereitung
        /// (GaebLoadStatisticsLogo.png, plus.png, minus.png).
        /// </summary>
        public static string AssemblyPath
        {
            // CodeBase, as WinGAEBGlobals.ASSEMBLY_PATH: Location is the shadow copy when the assembly is shadow-copied
            get { return Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath); }
        }

        /// <summary>
        /// All four sections are created up front, so callers and the serializer find no null
        /// section on a new object.
        /// </summary>
        public tGaebLoadStatistics()
        {
            this.GaebLoadStatisticsInfo = new tGaebLoadStatisticsInfo();
            this.GaebData = new tGaebData();
            this.Statistics = new tGaebStatistics();
            this.Messages = new tMessages();
        }

        /// <summary>
        /// Uses the runtime type, so a derived class is serialized with its own members as well.
        /// The stream is rewound to the start before it is read back as a string.
        /// </summary>
        public virtual string Serialize()
        {
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.NewLineChars = "\r\n";
            settings.Indent = true;
            settings.IndentChars = "\t";
            MemoryStream stream = new MemoryStream();
            XmlWriter writer = XmlWriter.Create(stream, settings);
            serializer.Serialize(writer, this);
            stream.Seek(0L, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
    }

    /// <summary>
    /// The XML element type is named StatisticCounter, without the "t" prefix of the class name.
    /// </summary>
    [XmlType("StatisticCounter")]
    public class tStatisticCounter
    {
        public CounterTypeEnum CounterType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Count { get; set; }

        /// <summary>
        /// The parameterless constructor is needed by XmlSerializer and gives an empty counter of
        /// type Undefined.
        /// </summary>
        public tStatisticCounter()
        {
            this.CounterType = CounterTypeEnum.Undefined;
            this.Name = null;
            this.Description = null;
            this.Count = 0;
        }

        /// <summary>
        /// Name and Description are derived from the counter type through tGaebStatistics, so the
        /// two always match the type given here.
        /// </summary>
        public tStatisticCounter(CounterTypeEnum counterType, int count)
        {
            this.CounterType = counterType;
            this.Name = tGaebStatistics.GetCounterName(counterType);
            this.Description = tGaebStatistics.GetCounterDescription(counterType);
            this.Count = count;
        }

        /// <summary>
        /// Copy constructor: a null source leaves the defaults set by this().
        /// </summary>
        public tStatisticCounter(tStatisticCounter src)
            : this()
        {
            if (src != null)
            {
                this.CounterType = src.CounterType;
                this.Name = src.Name;
                this.Description = src.Description;
                this.Count = src.Count;
            }
        }
    }
}
