/*
 * Represents one list item of a formatted text, whose items are text, line breaks and spans. The
 * Items setter turns every non-empty text into a span, so the only strings left afterwards are
 * empty ones, and these stand for line breaks. MarkupElements and Strings rely on this when they
 * map each remaining string to a break.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using WinGAEB;

namespace GaebXmlData
{
    /// <summary>
    /// <para xml:lang="de">Listenpunkt einer Aufzählung (ol, ul)</para>
    /// <para xml:lang="en">list item</para>
    /// </summary>
    [XmlType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgli : IXml2Markup
    {
        private object[] itemsField;
        private string styleField;

        public tgli()
        {
            this.itemsField = null;
            this.styleField = null;
        }

        /// <summary>
        /// Copies spans deeply and keeps strings as they are. Items of any other type are not
        /// carried over.
        /// </summary>
        public tgli(tgli src)
            : this()
        {
            if (src.itemsField != null)
            {
                List<object> items = new List<object>();
                foreach (object o in src.itemsField)
                {
                    if (o is tgspan)
                        items.Add(new tgspan((tgspan)o));
                    else if (o is string)
                        items.Add((string)o);
                }
                this.itemsField = items.ToArray();
            }
            this.styleField = src.styleField;
        }

        /// <summary>
        /// Builds one li element whose children are the span markup and a br for each remaining
        /// string.
        /// </summary>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> retval = new List<MarkupElement>();
            MarkupElement li = new MarkupElement(ElementType.li);
            li.Content = null;
            li.Style = this.style ?? "";
            retval.Add(li);
            if (this.Items != null)
            {
                foreach (object o in this.Items)
                {
                    if (o is tgspan)
                        li.Children.AddRange(((tgspan)o).MarkupElements(parentInfo));
                    else if (o is string)
                        li.Children.Add(new MarkupElement(ElementType.br));
                }
            }
            return retval;
        }

        /// <summary>Text des Listenpunkts, abgeschlossen mit "&lt;br&gt;"</summary>
        public List<string> Strings()
        {
            List<string> retval = new List<string>();
            if (this.Items != null)
            {
                foreach (object o in this.Items)
                {
                    if (o is tgspan)
                    {
                        string s = ((tgspan)o).String();
                        if (s != null)
                            retval.Add(s);
                    }
                    else if (o is string)
                        retval.Add("<br>");
                }
            }
            // Ensures exactly one closing "<br>": ["a"] becomes ["a", "<br>"], ["a", "<br>"] stays
            // unchanged, and an empty item yields ["<br>"].
            if (retval.Count == 0 || retval[retval.Count - 1] != "<br>")
                retval.Add("<br>");
            return retval;
        }

        [XmlText(typeof(string), DataType = "normalizedString")]
        [XmlElement("br", typeof(string), DataType = "normalizedString")]
        [XmlElement("span", typeof(tgspan))]
        public object[] Items
        {
            get { return this.itemsField; }
            set
            {
                // gelesener Text wird zum Span, leere Texte bleiben Zeilenumbrüche
                this.itemsField = value;
                if (value != null)
                {
                    // Example: {"abc", "", span} is stored as {span("abc"), "", span}.
                    this.itemsField = new object[value.Length];
                    for (int i = 0; i < value.Length; i++)
                        this.itemsField[i] = (value[i] is string && !String.IsNullOrEmpty((string)value[i])) ? tgspan.NewSpan((string)value[i]) : value[i];
                }
            }
        }

        [XmlAttribute(DataType = "normalizedString")]
        public string style
        {
            get { return this.styleField; }
            set { this.styleField = value; }
        }
    }
}
