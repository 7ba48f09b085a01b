/*
 * Represents a paragraph of formatted text, with text, line breaks, spans and text complements as
 * items. Turning read text into spans is deferred until Items is first read, and the
 * _itemsAnalyzed flag records that this has happened. Empty strings then stand for line breaks in
 * markup, strings and copies alike. The bidder methods select the text complements whose WantMerge
 * is true and delegate to each of them, for checks, id lists, merging, separating and GAEB 90
 * import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.LoadStatistics;

namespace GaebXmlData
{
    /// <summary>
    /// <para xml:lang="de">Absatz eines formatierten Textes: Text, Zeilenumbrüche, Spans und Textergänzungen</para>
    /// <para xml:lang="en">paragraph</para>
    /// </summary>
    [XmlType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgp : IXml2Markup
    {
        /// <summary>
        /// False only for a paragraph built by the parameterless constructor, as XmlSerializer does
        /// when reading. Every other constructor and the conversion set it to true.
        /// </summary>
        private bool _itemsAnalyzed;
        private object[] itemsField;
        private string styleField;

        public tgp()
        {
            this._itemsAnalyzed = false;
            this.itemsField = null;
            this.styleField = null;
        }

        public tgp(tgp src)
            : this()
        {
            // The copy is always analyzed. If the source is not, its non-empty strings are
            // converted here from the raw field, so the source itself stays unconverted.
            _itemsAnalyzed = true;
            if (src.itemsField != null)
            {
                List<object> items = new List<object>();
                foreach (object o in src.itemsField)
                {
                    if (o is tgspan)
                        items.Add(new tgspan((tgspan)o));
                    else if (o is tgTextComplement)
                        items.Add(new tgTextComplement((tgTextComplement)o));
                    else if (o is string)
                    {
                        if (!src._itemsAnalyzed && !String.IsNullOrEmpty((string)o))
                            items.Add(tgspan.NewSpan((string)o));
                        else
                            items.Add((string)o);
                    }
                }
                this.itemsField = items.ToArray();
            }
            this.styleField = src.styleField;
        }

        /// <summary>
        /// Null content leaves Items null, which MarkupElements renders as a single line break.
        /// </summary>
        public tgp(string content, string style)
            : this()
        {
            if (content != null)
                this.itemsField = new object[1] { tgspan.NewSpan(content, style) };
            _itemsAnalyzed = true;
        }

        /// <summary>ein Span je Textteil, "&lt;br&gt;" wird zum Zeilenumbruch</summary>
        public tgp(List<string> content)
            : this()
        {
            // "<br>" becomes an empty string, the paragraph's line-break item. For example, ["a",
            // "<br>", "b"] becomes {span("a"), "", span("b")}.
            if (content != null && content.Count > 0)
            {
                List<object> items = new List<object>();
                foreach (string text in content)
                {
                    if (text == "<br>")
                        items.Add("");
                    else
                        items.Add(tgspan.NewSpan(text));
                }
                this.itemsField = items.ToArray();
            }
            _itemsAnalyzed = true;
        }

        /// <summary>gelesener Text wird zu Spans, leere Texte bleiben Zeilenumbrüche</summary>
        private void BuildSpansFromStrings()
        {
            // Turns non-empty strings into spans and keeps empty strings and other items in their
            // order.
            if (this.itemsField != null && this.itemsField.Length > 0)
            {
                List<object> newItems = new List<object>();
                foreach (object o in this.itemsField)
                {
                    if (o is string && !String.IsNullOrEmpty((string)o))
                        newItems.Add(tgspan.NewSpan((string)o));
                    else
                        newItems.Add(o);
                }
                this.itemsField = newItems.ToArray();
            }
            _itemsAnalyzed = true;
        }

        /// <summary>
        /// Reads through Items, so it triggers the deferred conversion. It returns a new list on
        /// each call, in item order.
        /// </summary>
        private List<tgTextComplement> BidderTextComplements()
        {
            List<tgTextComplement> complements = new List<tgTextComplement>();
            if (this.Items != null)
            {
                foreach (object o in this.Items)
                {
                    if (o is tgTextComplement && ((tgTextComplement)o).WantMerge())
                        complements.Add((tgTextComplement)o);
                }
            }
            return complements;
        }

        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> retval = new List<MarkupElement>();
            // A paragraph without items still yields a p with one br, so an empty paragraph keeps
            // its line.
            MarkupElement me = new MarkupElement(ElementType.p);
            me.Content = null;
            me.Style = this.style ?? "";
            retval.Add(me);
            if (this.Items != null)
            {
                foreach (object o in this.Items)
                {
                    if (o is tgspan)
                        me.Children.AddRange(((tgspan)o).MarkupElements(parentInfo));
                    else if (o is tgTextComplement)
                        me.Children.AddRange(((tgTextComplement)o).MarkupElements(parentInfo));
                    else if (o is string)
                        me.Children.Add(new MarkupElement(ElementType.br));
                }
            }
            else
            {
                me.Children.Add(new MarkupElement(ElementType.br));
            }
            return retval;
        }

        /// <summary>
        /// Flattens the paragraph into text parts. Text complements contribute their short version,
        /// and empty strings become "&lt;br&gt;".
        /// </summary>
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
                    else if (o is tgTextComplement)
                        retval.AddRange(((tgTextComplement)o).StringsShortVersion(null, null));
                    else if (o is string)
                        retval.Add(String.IsNullOrEmpty((string)o) ? "<br>" : (string)o);
                }
            }
            else
            {
                retval.Add("<br>");
            }
            return retval;
        }

        /// <summary>Absatz ohne Formatierung</summary>
        public tgp GetReducedXml()
        {
            // Spans are rebuilt as plain spans from their text, and complements are reduced. The
            // style is not copied, so the result carries no formatting.
            tgp reduced = new tgp();
            reduced._itemsAnalyzed = true;
            if (this.Items != null)
            {
                List<object> items = new List<object>();
                foreach (object o in this.Items)
                {
                    if (o is tgspan)
                        items.Add(tgspan.NewSpan(((tgspan)o).String()));
                    else if (o is tgTextComplement)
                        items.Add(((tgTextComplement)o).GetReducedXML(null, null));
                    else if (o is string)
                        items.Add((string)o);
                }
                reduced.itemsField = items.ToArray();
            }
            return reduced;
        }

        #region bidder complements
        public bool WantMerge()
        {
            // True when at least one text complement asks to be merged as a bidder complement.
            return BidderTextComplements().Count > 0;
        }

        public bool HasBidderComplement(string sID)
        {
            return BidderTextComplements().Exists(tc => tc.HasBidderComplement(sID));
        }

        public bool BidderComplementIsFilled()
        {
            return BidderTextComplements().Exists(tc => tc.BidderComplementIsFilled());
        }

        public List<TextComplementLine> BidderComplements(LoadStatistics loadStatistics, string oz)
        {
            List<TextComplementLine> lines = new List<TextComplementLine>();
            foreach (tgTextComplement tc in BidderTextComplements())
                lines.AddRange(tc.BidderComplements(loadStatistics, oz));
            return lines;
        }

        /// <summary>sind alle Bietertextergänzungen des Absatzes ausgefüllt?</summary>
        public bool HasValidContent()
        {
            // An empty list passes TrueForAll, so a paragraph without bidder complements counts as
            // valid.
            return BidderTextComplements().TrueForAll(tc => tc.ComplBody != null && tc.HasValidContent());
        }

        public int CountBidderTextComplements()
        {
            return BidderTextComplements().Count;
        }

        public string IdOfFirstBidderComplement()
        {
            List<tgTextComplement> complements = BidderTextComplements();
            // Returns null when the paragraph has no bidder complement.
            return complements.Count > 0 ? complements[0].MarkLbl : null;
        }

        public List<string> IdsOfBidderComplements()
        {
            return BidderTextComplements().ConvertAll(tc => tc.MarkLbl);
        }

        /// <summary>übernimmt die Textergänzung des Angebots in die passende (bzw. mit ignoreId in die erste) Bietertextergänzung</summary>
        public bool Merge(tgTextComplement x84TextComplement, bool ignoreId, LoadStatistics loadStatistics)
        {
            // Only the first complement that matches gets the merge, or with ignoreId simply the
            // first bidder complement. Without any match the result is false; otherwise it is the
            // result of that complement's Merge.
            bool merged = false;
            foreach (tgTextComplement tc in BidderTextComplements())
            {
                if (ignoreId || tc.HasBidderComplement(x84TextComplement.MarkLbl))
                {
                    merged = tc.Merge(x84TextComplement, loadStatistics);
                    break;
                }
            }
            return merged;
        }

        public List<tgTextComplement> Separate(bool reduced)
        {
            return BidderTextComplements().ConvertAll(tc => tc.Separate(reduced));
        }

        /// <summary>übernimmt eine Bietertextergänzung aus einer GAEB 90 Angebotszeile</summary>
        public bool ImportDA90Line(WinGAEB.Import.SingleBidderComplement importItem)
        {
            // Unlike Merge, every complement whose MarkLbl equals the import ID gets the line, and
            // the result is true if any of them took it.
            bool imported = false;
            foreach (tgTextComplement tc in BidderTextComplements())
            {
                if (tc.MarkLbl == importItem.ID)
                    imported |= tc.ImportDA90Line(importItem);
            }
            return imported;
        }
        #endregion

        [XmlText(typeof(string), DataType = "normalizedString")]
        [XmlElement("br", typeof(string), DataType = "normalizedString")]
        [XmlElement("span", typeof(tgspan))]
        [XmlElement("TextComplement", typeof(tgTextComplement))]
        public object[] Items
        {
            get
            {
                // The first read converts the text read from the XML into spans, including a read
                // by the serializer when writing.
                if (!this._itemsAnalyzed)
                    BuildSpansFromStrings();
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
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
