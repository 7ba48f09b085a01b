/*
 * Maps the root GAEB element of a DA31 quantity-determination file for XmlSerializer and reads and
 * writes it as text or as a file. Serialize and SaveToFile turn an instance into indented XML;
 * Deserialize and LoadFromFile build an instance from XML. Unknown nodes, attributes and elements
 * found while reading are reported to a LoadStatistics object. Because the event handlers are
 * static, that object is held in a static field, and only while Deserialize runs. Failures come
 * back as a false result plus the exception, except in Serialize, which logs the error and returns
 * an empty string. BuildOZ hands the building of position numbers to the quantity determination.
 */
using System.Xml.Serialization;
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using WinGAEB.DataObjects;
using WinGAEB;
using WinGAEB.Import;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace GaebXmlX31Data {
	[Serializable()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/DA31/3.2")]
	[System.Xml.Serialization.XmlRootAttribute("GAEB", Namespace="http://www.gaeb.de/GAEB_DA_XML/DA31/3.2", IsNullable=false)]
	public class tgGAEBQD {

		GaebXmlData.tgGAEBInfo gAEBInfoField;
		tgInvoiceHeader invoiceHeaderField;
		tgQtyDetermination qtyDetermField;
		GaebXmlData.tgAddText[] addTextField;

		/// <remarks/>
		public GaebXmlData.tgGAEBInfo GAEBInfo {
			get {
				return this.gAEBInfoField;
			}
			set {
				this.gAEBInfoField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.wingaeb.de/DA31/3.2")]
		public tgInvoiceHeader InvoiceHeader {
			get {
				return this.invoiceHeaderField;
			}
			set {
				this.invoiceHeaderField = value;
			}
		}

		/// <remarks/>
		public tgQtyDetermination QtyDeterm {
			get {
				return this.qtyDetermField;
			}
			set {
				this.qtyDetermField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("AddText")]
		public GaebXmlData.tgAddText[] AddText {
			get {
				return this.addTextField;
			}
			set {
				this.addTextField = value;
			}
		}

		/// <summary>
		/// Filled on the first Serialize call and reused afterwards, so the prefix mapping is added
		/// only once per instance.
		/// </summary>
		private System.Xml.Serialization.XmlSerializerNamespaces _ns = new System.Xml.Serialization.XmlSerializerNamespaces();


		public virtual String Serialize() {
			String retVal = "";
			try {
				XmlSerializer ser = new XmlSerializer(this.GetType());
				XmlWriterSettings st = new XmlWriterSettings();
				// Windows line breaks and tab indentation shape the text that SaveToFile writes.
				st.NewLineChars = "\r\n";
				st.Indent = true;
				st.IndentChars = "\t";

				MemoryStream ms = new MemoryStream();

				XmlWriter w = XmlWriter.Create(ms, st);
				// Declaring the wingaeb prefix makes elements in the invoice-header namespace use
				// that prefix in the output.
				if (_ns.Count == 0)
					_ns.Add("wingaeb", "http://www.wingaeb.de/DA31/3.2");
				ser.Serialize(w, this, _ns);

				// The stream is rewound so the reader starts at the beginning of the written XML.
				ms.Seek(0, SeekOrigin.Begin);

				StreamReader sr = new StreamReader(ms);

				retVal = sr.ReadToEnd();
			}
			catch (Exception x) {
				// The error is logged and the empty string is returned; SaveToFile turns that
				// empty result into an exception.
				WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgGAEBQD::Serialize()", x);
			}

			return retVal;
		}

		/// <summary>
		/// Used by the static unknown-node handlers. Deserialize sets it at its start and clears it
		/// at its end, including after failures, since the clearing follows the catch block.
		/// </summary>
		static WinGAEB.LoadStatistics.LoadStatistics _loadStatistics = null;

		public static bool Deserialize(String xml, out tgGAEBQD obj, out Exception exception, WinGAEB.LoadStatistics.LoadStatistics loadStatistics) {
			_loadStatistics = loadStatistics;
			exception = null;
			obj = null;
			bool success = false;
			try {
				// The overrides have to be passed to the XmlSerializer constructor, so a new
				// serializer is built on every call.
				XmlAttributeOverrides xao = new XmlAttributeOverrides();
				XmlAttributes attrs = new XmlAttributes();
				attrs.Xmlns = false;
				// Wird benötigt, da die Datei-Invoice-Verknüpfung in der ToBeReleasedInfo steckt, und die Infodaten haben namespace,
				// die Rechnungsdaten nicht, dass muss man aber so hard koden.
				// Dann kommen evil QD vor, die ganz andere Namespaces haben.
				xao.Add(typeof(tgBoQQD), "BoQBkdn", attrs);
				xao.Add(typeof(tgQtyDetermination), "BoQ", attrs);

				System.IO.StringReader sr = new System.IO.StringReader(xml);
				XmlTextReader r = new XmlTextReader(sr);
				// With no resolver, external entities and DTDs referenced by the input are not
				// fetched.
				r.XmlResolver = null;

				XmlSerializer ser1 = new XmlSerializer(typeof(tgGAEBQD), xao);
				// The handlers only record what they find; unknown content does not make the load
				// fail.
				ser1.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
				ser1.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
				ser1.UnknownElement += new XmlElementEventHandler(serializer_UnknownElement);
				obj = (tgGAEBQD)ser1.Deserialize(r);
				success = true;
			}
			catch (Exception x) {
				exception = x;
				success = false;
			}
			_loadStatistics = null;
			return success;
		}

		private static void serializer_UnknownNode(object sender, XmlNodeEventArgs e) {
			// Only names without a prefix are reported; a node such as a:x has a Name that differs
			// from its LocalName and is passed over.
			if (e.Name == e.LocalName)
				_loadStatistics.AddInfo("Unbekanntes Objekt", String.Format("In Zeile {0} ist das unbekannte Objekt: \"{1}\" mit Inhalt: \"{2}\"", e.LineNumber, e.Name, e.Text));
		}

		private static void serializer_UnknownAttribute(object sender, System.Xml.Serialization.XmlAttributeEventArgs e) {
			_loadStatistics.AddInfo("Unbekanntes Attribut", String.Format("In Zeile {0} ist das unbekannte Attribut: \"{1}\" mit Inhalt: \"{2}\"", e.LineNumber, e.Attr.Name, e.Attr.Value));
		}

		private static void serializer_UnknownElement(object sender, XmlElementEventArgs e) {
			_loadStatistics.AddInfo("Unbekanntes Element", String.Format("In Zeile {0} ist ein unbekanntes Element mit Inhalt: \"{1}\"", e.LineNumber, e.Element.InnerText));
		}

		public virtual bool SaveToFile(String fileName, out Exception exception) {
			exception = null;
			try {
				String XML = this.Serialize();
				// An empty string from Serialize means it failed there, so it is turned into an
				// exception that the caller receives through the out parameter.
				if (String.IsNullOrEmpty(XML))
					throw new InvalidOperationException("Serialisierung fehlgeschlagen, keine Daten zum Speichern.");

				System.IO.FileInfo file = new System.IO.FileInfo(fileName);
				System.IO.StreamWriter fw = file.CreateText();
				// WriteLine adds one line break after the XML.
				fw.WriteLine(XML);
				fw.Close();
				return true;
			}
			catch (Exception x) {
				exception = x;
				return false;
			}
		}

		public static bool LoadFromFile(String fileName, out tgGAEBQD obj, out Exception exception, WinGAEB.LoadStatistics.LoadStatistics loadStatistics) {
			exception = null;
			obj = null;
			try {
				// The whole file is read into a string first; file errors are returned the same
				// way as parse errors.
				System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				System.IO.StreamReader reader = new System.IO.StreamReader(file);
				String XML = reader.ReadToEnd();
				reader.Close();
				file.Close();
				return Deserialize(XML, out obj, out exception, loadStatistics);
			}
			catch (Exception x) {
				exception = x;
				return false;
			}
		}

		/// <summary>
		/// Returns null when no quantity determination is present; otherwise the result comes from
		/// it, starting from empty number parts.
		/// </summary>
		public DoubleInt BuildOZ() {
			DoubleInt doubleInt = null;
			String ordnungsnummer = "";
			String ordnungsnummerteil = "";
			if (this.QtyDeterm != null) {
				doubleInt = this.QtyDeterm.BuildOZ(ordnungsnummer, ordnungsnummerteil);
			}
			return doubleInt;
		}
	}
}
