/*
 * Models the description of an item, remark, sub-description or execution description: a standard
 * service number or STLB-Bau data, a WIC number and a complete text. The description is filled
 * either by XML deserialization or by the constructor that walks GAEB 90 line nodes and marks each
 * processed line as consumed. Reading methods flatten the long text into text parts separated by
 * "<br>", derive short-text lines from them and collect bidder text complements. Add and the
 * AddAsFirst methods extend the text, Merge and ImportDA90Line write bidder offers back into
 * matching complements, and the export methods produce GAEB 90 lines and Excel rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.Baum;
using WinGAEB.Import;
using WinGAEB.LoadStatistics;

namespace GaebXmlData
{
    /// <summary>
    /// <para xml:lang="de">Beschreibung einer Position, eines Hinweistextes, einer Unter- oder Ausführungsbeschreibung:
    /// Standardleistungsnummer, Musterleistungsverzeichnis-Nummer und vollständiger Text</para>
    /// <para xml:lang="en">description</para>
    /// </summary>
    [XmlType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgDescription
    {
        /// <summary>Länge einer Kurztextzeile in GAEB 90</summary>
        private const int SHORT_TEXT_LINE_LENGTH = 70;
        /// <summary>Länge einer Langtextzeile in GAEB 90</summary>
        private const int FULL_TEXT_LINE_LENGTH = 55;

        /// <summary>
        /// Holds a tgStLNo or tgSTLBBau; the XmlElement attributes on Item choose the element name
        /// by runtime type.
        /// </summary>
        private object itemField;
        private string wICNoField;
        /// <summary>
        /// Holds the tgCompleteText, or null when there is no text at all; read through
        /// CompleteText and created on demand through CompleteTextForChange.
        /// </summary>
        private object item1Field;

        public tgDescription()
        {
            this.itemField = null;
            this.wICNoField = null;
            this.item1Field = null;
        }

        public tgDescription(tgDescription src)
            : this()
        {
            this.itemField = CopyOfItem(src.itemField);
            this.wICNoField = src.wICNoField;
            // Only a tgCompleteText is copied deeply; any other value leaves the copy's item1Field
            // null.
            if (src.item1Field is tgCompleteText)
                this.item1Field = new tgCompleteText((tgCompleteText)src.item1Field);
        }

        /// <summary>Kopie der Standardleistungsnummer bzw. der STLB-Bau Angaben</summary>
        private static object CopyOfItem(object item)
        {
            // Any other type, including null, yields null, so an unknown item is not carried into
            // copies.
            if (item is tgStLNo)
                return new tgStLNo((tgStLNo)item);
            if (item is tgSTLBBau)
                return new tgSTLBBau((tgSTLBBau)item);
            return null;
        }

        /// <summary>
        /// Baut die Beschreibung aus den Zeilen eines GAEB 90 Knotens: Satzart 25 ergibt den Kurztext,
        /// Satzart 26 (bzw. T1) den Langtext; Bietertextergänzungen (Kennzeichen B) werden zu Textergänzungen.
        /// Bieterkommentarzeilen (Kennzeichen M) bleiben für den Aufrufer unverbraucht.
        /// </summary>
        public tgDescription(GAEB90Node node, LoadStatistics loadStatistics)
            : this()
        {
            // A null node or one without children leaves every field null.
            if (node == null || node.Children == null)
                return;

            List<string> shortLines = new List<string>();
            List<string> shortStyles = new List<string>();
            List<object> detailItems = new List<object>();
            List<object> paragraphs = new List<object>();
            List<ItemsChoiceType> paragraphChoices = new List<ItemsChoiceType>();
            // Every short-text line and paragraph taken from GAEB 90 gets this fixed-font style.
            string fixedFont = "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";";

            foreach (GAEB90Node child in node.Children)
            {
                // Lines already consumed, including lines that tgTextComplement.Create marked
                // during this loop, and children that are not lines are skipped.
                if (child.Consumed || child.Type != TNode.Zeile)
                    continue;

                string lineType = child.LineType;
                // Record types 20, 21, 24 and 42 carry the standard service number; all of them
                // are consumed, but only the first one with a non-empty number whose parsed Value
                // is non-null is kept.
                if (lineType == "20" || lineType == "21" || lineType == "24" || lineType == "42")
                {
                    string stlNo = child.STLNo();
                    if (this.itemField == null && !string.IsNullOrEmpty(stlNo))
                    {
                        // A number that parses to a null Value is dropped, and a later line of
                        // these types may still set the item.
                        tgStLNo no = new tgStLNo(child.TextSysNo(), stlNo);
                        if (no.Value != null)
                            this.itemField = no;
                    }
                    child.Consumed = true;
                }
                else if (lineType == "25")
                {
                    string text = child.Text();
                    // A line that is blank after trimming trailing spaces is consumed but adds no
                    // short-text line.
                    if (text != null && text.TrimEnd().Length > 0)
                    {
                        shortLines.Add(text.TrimEnd());
                        shortStyles.Add(fixedFont);
                    }
                    child.Consumed = true;
                }
                else if (lineType == "26" || lineType == "T1")
                {
                    // Record types 26 and T1 form the long text; the text-complement kind of the
                    // line decides how it is handled.
                    string kind = child.TextComplementKind();
                    // A bidder comment line (kind M) ends the walk without being consumed, so it
                    // and every line after it remain for the caller.
                    if (kind == "M")
                        break;
                    if (kind == "B")
                    {
                        // Paragraphs gathered so far are closed into one tgFText first, so the
                        // complement sits between text sections in the original order.
                        AddParagraphs(detailItems, paragraphs, paragraphChoices);
                        // Create receives the whole node, not just this line; if it consumed the
                        // current line, nothing more is done with that line.
                        tgTextComplement complement = tgTextComplement.Create(node, loadStatistics);
                        if (complement != null)
                            detailItems.Add(complement);
                        if (child.Consumed)
                            continue;
                    }
                    // Reached for ordinary long-text lines and for B lines that Create left
                    // unconsumed.
                    string text = child.Text();
                    if (text != null && text.TrimEnd().Length > 0)
                    {
                        paragraphs.Add(new tgp(text.TrimEnd(), fixedFont));
                        paragraphChoices.Add(ItemsChoiceType.p);
                    }
                    child.Consumed = true;
                }
                else
                {
                    // Any other record type is consumed and dropped.
                    child.Consumed = true;
                }
            }
            // Flushes paragraphs that follow the last complement; without this call the trailing
            // long text would be lost.
            AddParagraphs(detailItems, paragraphs, paragraphChoices);

            tgCompleteText completeText = new tgCompleteText();
            // Short text and long text are set independently, so a description may have either one
            // alone.
            if (shortLines.Count > 0)
                completeText.OutlineText = new tgOutlineText(shortLines, shortStyles);
            if (detailItems.Count > 0)
                completeText.DetailTxt = detailItems.ToArray();
            // item1Field stays null when neither short nor long text was found.
            if (completeText.OutlineText != null || completeText.DetailTxt != null)
                this.item1Field = completeText;
        }

        /// <summary>
        /// Wraps the pending paragraphs and their choice entries, which stay parallel one-to-one,
        /// into a single tgFText and clears both lists for the next run; does nothing when none are
        /// pending.
        /// </summary>
        private static void AddParagraphs(List<object> detailItems, List<object> paragraphs, List<ItemsChoiceType> paragraphChoices)
        {
            if (paragraphs.Count > 0)
            {
                tgFText text = new tgFText();
                text.Items = paragraphs.ToArray();
                text.ItemsElementName = paragraphChoices.ToArray();
                detailItems.Add(text);
                paragraphs.Clear();
                paragraphChoices.Clear();
            }
        }

        /// <summary>Standardleistungsnummer (StLNo) oder STLB-Bau Angaben</summary>
        [XmlElement("StLNo", typeof(tgStLNo))]
        [XmlElement("STLBBau", typeof(tgSTLBBau))]
        public object Item
        {
            get { return this.itemField; }
            set { this.itemField = value; }
        }

        /// <summary>Musterleistungsverzeichnis-Nummer</summary>
        [XmlElement(DataType = "normalizedString")]
        public string WICNo
        {
            get { return this.wICNoField; }
            set { this.wICNoField = value; }
        }

        /// <summary>vollständiger Text</summary>
        [XmlElement("CompleteText", typeof(tgCompleteText))]
        public object Item1
        {
            get { return this.item1Field; }
            set { this.item1Field = value; }
        }

        #region text helpers
        /// <summary>
        /// Read-only view: null when item1Field holds anything other than a tgCompleteText.
        /// </summary>
        private tgCompleteText CompleteText
        {
            get { return this.item1Field as tgCompleteText; }
        }

        /// <summary>
        /// Creates the complete text on demand, replacing any value of another type, so building
        /// methods always have a target to write to.
        /// </summary>
        private tgCompleteText CompleteTextForChange
        {
            get
            {
                if (!(this.item1Field is tgCompleteText))
                    this.item1Field = new tgCompleteText();
                return (tgCompleteText)this.item1Field;
            }
        }

        /// <summary>
        /// Never null: an empty array stands for missing text, so callers loop without null checks.
        /// </summary>
        private object[] DetailItems
        {
            get
            {
                tgCompleteText completeText = this.CompleteText;
                // The array returned is the stored one, so building methods assemble a new array
                // and assign it instead of editing this one.
                return (completeText != null && completeText.DetailTxt != null) ? completeText.DetailTxt : new object[0];
            }
        }

        /// <summary>Textergänzungen direkt im Langtext und im Kurztext</summary>
        private List<tgTextComplement> TextComplements()
        {
            // Standalone complements of the long text come first, then those stored directly in
            // the short text.
            List<tgTextComplement> complements = new List<tgTextComplement>();
            foreach (object obj in DetailItems)
            {
                if (obj is tgTextComplement)
                    complements.Add((tgTextComplement)obj);
            }
            tgCompleteText completeText = this.CompleteText;
            if (completeText != null && completeText.OutlineText != null && completeText.OutlineText.OutlTxt != null)
            {
                foreach (object obj in completeText.OutlineText.OutlTxt)
                {
                    if (obj is tgTextComplement)
                        complements.Add((tgTextComplement)obj);
                }
            }
            return complements;
        }

        /// <summary>Textabschnitte des Langtextes, die Inhalt haben</summary>
        private List<tgFText> Texts()
        {
            List<tgFText> texts = new List<tgFText>();
            foreach (object obj in DetailItems)
            {
                // Sections whose Items is null are skipped, so callers can ask each returned
                // section for its content.
                if (obj is tgFText && ((tgFText)obj).Items != null)
                    texts.Add((tgFText)obj);
            }
            return texts;
        }

        /// <summary>fasst Textteile zu Zeilen zusammen, "&lt;br&gt;" trennt die Zeilen; leere Zeilen entfallen</summary>
        private static List<string> Lines(List<string> strings)
        {
            return StringHelper.StringListConversion(strings, int.MaxValue, null);
        }

        /// <summary>Position, an der die erste Kurztextzeile geteilt wird; -1 wenn sie nicht geteilt wird</summary>
        private static int CutPosition(string line)
        {
            // Cuts at the last space at or before index 70; example: an 80-character line with
            // spaces at 65 and 75 gives 65. Without any space there, or with a space only at index
            // 0, the cut falls at 70; lines of at most 70 characters give -1.
            int cut = -1;
            if (line.Length > SHORT_TEXT_LINE_LENGTH)
            {
                cut = line.LastIndexOf(' ', SHORT_TEXT_LINE_LENGTH);
                if (cut <= 0)
                    cut = SHORT_TEXT_LINE_LENGTH;
            }
            return cut;
        }
        #endregion

        #region short and long text
        /// <summary>Kurztext als Textteile ("&lt;br&gt;" trennt Zeilen); ohne Kurztext der erste Langtextabsatz</summary>
        public List<string> ShortTextStrings(LoadStatistics loadStatistics, string oz)
        {
            List<string> strings = new List<string>();
            tgCompleteText completeText = this.CompleteText;
            if (completeText != null && completeText.OutlineText != null)
                strings = completeText.OutlineText.Strings(loadStatistics, oz);
            // Falls back only when the short text yields no non-empty line; the fallback keeps
            // just the first long-text line.
            if (Lines(strings).Count == 0)
            {
                List<string> longLines = Lines(LongTextStrings(loadStatistics, oz));
                strings = new List<string>();
                if (longLines.Count > 0)
                    strings.Add(longLines[0]);
            }
            return strings;
        }

        /// <summary>Langtext als Textteile ("&lt;br&gt;" trennt Zeilen)</summary>
        public List<string> LongTextStrings(LoadStatistics loadStatistics, string oz)
        {
            List<string> strings = new List<string>();
            foreach (object obj in DetailItems)
            {
                List<string> part = null;
                if (obj is tgFText)
                    part = ((tgFText)obj).Strings(loadStatistics, oz);
                else if (obj is tgTextComplement)
                    part = ((tgTextComplement)obj).StringsShortVersion(loadStatistics, oz);
                if (part != null && part.Count > 0)
                {
                    // A "<br>" goes before a text section's parts unless the output is empty or
                    // already ends with one, so each section starts a new line, while complement
                    // parts continue the current line.
                    if (strings.Count > 0 && strings[strings.Count - 1] != "<br>" && obj is tgFText)
                        strings.Add("<br>");
                    strings.AddRange(part);
                }
            }
            return strings;
        }

        /// <summary>
        /// erste Kurztextzeile; mit bCutFirstLine nur bis zur GAEB 90 Kurztextlänge, der Rest steht in ShortTextFirstLinePart2()
        /// </summary>
        public string ShortTextFirstLinePart1(LoadStatistics loadStatistics, string oz, bool bCutFirstLine)
        {
            List<string> lines = Lines(ShortTextStrings(loadStatistics, oz));
            string part1 = "";
            if (lines.Count > 0)
            {
                part1 = lines[0];
                // Without bCutFirstLine the whole first line is returned, only trimmed.
                int cut = bCutFirstLine ? CutPosition(part1) : -1;
                if (cut > 0)
                    part1 = part1.Substring(0, cut);
            }
            return part1.Trim();
        }

        /// <summary>Rest der ersten Kurztextzeile, der in ShortTextFirstLinePart1() abgeschnitten wurde</summary>
        public string ShortTextFirstLinePart2(LoadStatistics loadStatistics, string oz, bool bCutFirstLine)
        {
            List<string> lines = Lines(ShortTextStrings(loadStatistics, oz));
            string part2 = "";
            // Empty unless cutting is requested and the first line exceeds 70 characters; the same
            // CutPosition as in Part1 makes both halves join back to the first line, apart from
            // trimming. Example: with a cut at 65, Part2 starts with the space at index 65, which
            // Trim removes.
            if (lines.Count > 0 && bCutFirstLine)
            {
                int cut = CutPosition(lines[0]);
                if (cut > 0)
                    part2 = lines[0].Substring(cut);
            }
            return part2.Trim();
        }

        /// <summary>die weiteren Kurztextzeilen</summary>
        public List<string> ShortTextOtherLines(LoadStatistics loadStatistics, string oz, bool bCutFirstLine)
        {
            List<string> lines = Lines(ShortTextStrings(loadStatistics, oz));
            // Only the first line is removed; the other lines are returned as they are, without a
            // length cut.
            if (lines.Count > 0)
                lines.RemoveAt(0);
            return lines;
        }

        /// <summary>Standardleistungsnummer zur Anzeige</summary>
        public string STLNumber()
        {
            string number = null;
            // Null when there is no item or the item is of another type.
            if (this.itemField is tgStLNo)
                number = ((tgStLNo)this.itemField).STLNumber();
            else if (this.itemField is tgSTLBBau)
                number = ((tgSTLBBau)this.itemField).STLNumber();
            return number;
        }

        /// <summary>Langtext (bzw. Kurztext, wenn es keinen Langtext gibt) als Markup</summary>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> elements = new List<MarkupElement>();
            foreach (object obj in DetailItems)
            {
                if (obj is tgFText)
                    elements.AddRange(((tgFText)obj).MarkupElements(parentInfo));
                else if (obj is tgTextComplement)
                    elements.AddRange(((tgTextComplement)obj).MarkupElements(parentInfo));
            }
            foreach (MarkupElement element in elements)
            {
                // Elements without a type are tagged CompleteText; elements of complements keep a
                // type they already have.
                if (element.MarkupType == MarkupElementType.None)
                    element.MarkupType = MarkupElementType.CompleteText;
            }
            tgCompleteText completeText = this.CompleteText;
            // The short text is used only when the long text yields no element at all.
            if (elements.Count == 0 && completeText != null && completeText.OutlineText != null)
                elements.AddRange(completeText.OutlineText.MarkupElements(parentInfo));
            return elements;
        }
        #endregion

        #region building
        /// <summary>hängt Kurz- und Langtext einer weiteren Beschreibung an</summary>
        public void Add(tgDescription other)
        {
            // A description without complete text adds nothing, not even its standard number.
            if (other == null || other.CompleteText == null)
                return;
            tgCompleteText own = this.CompleteTextForChange;
            // The other text is copied first, so both descriptions share no objects after the
            // call.
            tgCompleteText copy = new tgCompleteText(other.CompleteText);
            if (copy.OutlineText != null)
            {
                if (own.OutlineText == null)
                    own.OutlineText = copy.OutlineText;
                else
                    own.OutlineText.Add(copy.OutlineText);
            }
            if (copy.DetailTxt != null)
            {
                // Own long-text entries come first and the copied entries are appended after them.
                List<object> items = new List<object>(DetailItems);
                items.AddRange(copy.DetailTxt);
                own.DetailTxt = items.ToArray();
            }
            // The other standard number is copied only when this description has none.
            if (this.itemField == null && other.itemField != null)
                this.itemField = CopyOfItem(other.itemField);
        }

        /// <summary>setzt eine Zeile an den Anfang des Kurztextes</summary>
        public void AddAsFirstShortTextLine(string text)
        {
            // Null or empty text is ignored.
            if (string.IsNullOrEmpty(text))
                return;
            tgCompleteText own = this.CompleteTextForChange;
            if (own.OutlineText == null)
                own.OutlineText = new tgOutlineText(text);
            else
                own.OutlineText.AddAsFirstTextLine(text);
        }

        /// <summary>setzt einen Absatz an den Anfang des Langtextes</summary>
        public void AddAsFirstLongTextLine(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            tgCompleteText own = this.CompleteTextForChange;
            List<object> items = new List<object>();
            // The new paragraph is placed ahead of all existing long-text entries.
            items.Add(tgFText.NewParagraph(text));
            items.AddRange(DetailItems);
            own.DetailTxt = items.ToArray();
        }
        #endregion

        #region reduced and separated copies
        /// <summary>reduzierte Beschreibung: Texte ohne Formatierung, Bilder und Tabellen</summary>
        public tgDescription GetReducedXML(LoadStatistics loadStatistics, string oz)
        {
            tgDescription reduced = new tgDescription();
            // Item and WIC number are copied unchanged; only the texts are reduced.
            reduced.itemField = CopyOfItem(this.itemField);
            reduced.wICNoField = this.wICNoField;

            tgCompleteText completeText = this.CompleteText;
            if (completeText != null)
            {
                tgCompleteText reducedText = new tgCompleteText();
                if (completeText.DetailTxt != null)
                {
                    List<object> items = new List<object>();
                    // Long-text entries of any other type are dropped from the reduced copy.
                    foreach (object obj in completeText.DetailTxt)
                    {
                        if (obj is tgFText)
                            items.Add(((tgFText)obj).GetReducedXML(loadStatistics, oz));
                        else if (obj is tgTextComplement)
                            items.Add(((tgTextComplement)obj).GetReducedXML(loadStatistics, oz));
                    }
                    reducedText.DetailTxt = items.ToArray();
                }
                if (completeText.OutlineText != null)
                    reducedText.OutlineText = completeText.OutlineText.GetReducedXML(loadStatistics, oz);
                // When the source has no complete text, the copy has none either.
                reduced.item1Field = reducedText;
            }
            return reduced;
        }

        /// <summary>
        /// Beschreibung mit den Bietertextergänzungen allein (für das Angebot X84); null, wenn es keine gibt
        /// </summary>
        public tgDescription Separate(bool reduced)
        {
            List<object> complements = new List<object>();
            foreach (object obj in DetailItems)
            {
                // Standalone complements that want merging are separated one by one; text sections
                // hand over the complements embedded in them, all in document order.
                if (obj is tgTextComplement && ((tgTextComplement)obj).WantMerge())
                    complements.Add(((tgTextComplement)obj).Separate(reduced));
                else if (obj is tgFText && ((tgFText)obj).Items != null)
                    complements.AddRange(((tgFText)obj).Separate(reduced));
            }
            tgDescription separated = null;
            if (complements.Count > 0)
            {
                separated = new tgDescription();
                // The new description holds only long text: no item, WIC number or short text.
                separated.item1Field = new tgCompleteText() { DetailTxt = complements.ToArray() };
            }
            return separated;
        }
        #endregion

        #region bidder complements
        /// <summary>enthält die Beschreibung vom Bieter auszufüllende Textergänzungen?</summary>
        public bool WantMerge(InfoClass parentInfo)
        {
            // Standalone complements in long and short text are checked first, then the
            // complements inside text sections; the first hit ends the search.
            bool want = false;
            foreach (tgTextComplement complement in TextComplements())
            {
                if (complement.WantMerge())
                {
                    want = true;
                    break;
                }
            }
            if (!want)
            {
                foreach (tgFText text in Texts())
                {
                    if (text.WantMerge())
                    {
                        want = true;
                        break;
                    }
                }
            }
            return want;
        }

        /// <summary>
        /// Returns the MarkLbl of the first bidder complement in the long text, or null.
        /// Complements stored in the short text are not scanned here; a text section without a
        /// bidder complement yields null, so the scan moves to the next entry.
        /// </summary>
        public string IdOfFirstBidderComplement()
        {
            string id = null;
            foreach (object obj in DetailItems)
            {
                if (obj is tgTextComplement && ((tgTextComplement)obj).WantMerge())
                    id = ((tgTextComplement)obj).MarkLbl;
                else if (obj is tgFText && ((tgFText)obj).Items != null)
                    id = ((tgFText)obj).IdOfFirstBidderComplement();
                if (id != null)
                    break;
            }
            return id;
        }

        /// <summary>
        /// Ids are listed in long-text order; duplicates are kept.
        /// </summary>
        public List<string> IdsOfBidderComplements()
        {
            List<string> ids = new List<string>();
            foreach (object obj in DetailItems)
            {
                if (obj is tgTextComplement && ((tgTextComplement)obj).WantMerge())
                    ids.Add(((tgTextComplement)obj).MarkLbl);
                else if (obj is tgFText && ((tgFText)obj).Items != null)
                    ids.AddRange(((tgFText)obj).IdsOfBidderComplements());
            }
            return ids;
        }

        /// <summary>
        /// True only when the long text holds a bidder complement with a non-null id.
        /// </summary>
        public bool HasBidderComplement()
        {
            return IdOfFirstBidderComplement() != null;
        }

        /// <summary>
        /// Standalone complements must want merging and match the id; text sections are asked
        /// directly.
        /// </summary>
        public bool HasBidderComplement(string sID)
        {
            bool found = false;
            foreach (tgTextComplement complement in TextComplements())
            {
                if (complement.WantMerge() && complement.HasBidderComplement(sID))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                foreach (tgFText text in Texts())
                {
                    if (text.HasBidderComplement(sID))
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>enthält die Beschreibung alle genannten Bietertextergänzungen?</summary>
        public bool HasBidderComplements(List<string> sIDs)
        {
            // A null or empty list gives true.
            bool all = true;
            if (sIDs != null)
            {
                foreach (string id in sIDs)
                {
                    if (!HasBidderComplement(id))
                    {
                        all = false;
                        break;
                    }
                }
            }
            return all;
        }

        /// <summary>Kennung und Inhalt der ausgefüllten Bietertextergänzungen</summary>
        public List<TextComplementLine> BidderComplements(LoadStatistics loadStatistics, string oz)
        {
            List<TextComplementLine> lines = new List<TextComplementLine>();
            foreach (object obj in DetailItems)
            {
                // Every standalone complement is asked, not only those wanting merging; each
                // decides itself which lines it returns.
                if (obj is tgTextComplement)
                    lines.AddRange(((tgTextComplement)obj).BidderComplements(loadStatistics, oz));
                else if (obj is tgFText && ((tgFText)obj).Items != null)
                    lines.AddRange(((tgFText)obj).BidderComplements(loadStatistics, oz));
            }
            return lines;
        }

        /// <summary>übernimmt die Bietertextergänzungen des Angebots (X84) in die Beschreibung</summary>
        public void Merge(tgDescription x84, LoadStatistics loadStatistics, string oz)
        {
            // A null offer changes nothing and reports nothing.
            if (x84 == null)
                return;
            List<tgTextComplement> offered = new List<tgTextComplement>();
            // The offered complements are the standalone ones of the X84 description that want
            // merging plus those split out of its text sections.
            foreach (object obj in x84.DetailItems)
            {
                if (obj is tgTextComplement && ((tgTextComplement)obj).WantMerge())
                    offered.Add((tgTextComplement)obj);
                else if (obj is tgFText && ((tgFText)obj).Items != null)
                    offered.AddRange(((tgFText)obj).Separate(false));
            }
            foreach (tgTextComplement x84Complement in offered)
            {
                bool done = false;
                foreach (object obj in DetailItems)
                {
                    // The match is by MarkLbl: the first own standalone complement that wants
                    // merging, or else the first text section containing that id, receives the
                    // offer, and later entries are not checked.
                    if (obj is tgTextComplement && ((tgTextComplement)obj).WantMerge() && ((tgTextComplement)obj).MarkLbl == x84Complement.MarkLbl)
                    {
                        ((tgTextComplement)obj).Merge(x84Complement, loadStatistics);
                        done = true;
                    }
                    else if (obj is tgFText && ((tgFText)obj).Items != null && ((tgFText)obj).HasBidderComplement(x84Complement.MarkLbl))
                    {
                        ((tgFText)obj).Merge(x84Complement, false, loadStatistics);
                        done = true;
                    }
                    if (done)
                        break;
                }
                // An offer without a matching entry leaves this description unchanged and is
                // reported as warning W2240, both in the general warnings and in the quote
                // messages.
                if (!done)
                {
                    string msg = string.Format("Die zu importierende Textergänzung {0} zu {1} konnte nicht zugeordnet werden.", x84Complement.MarkLbl, oz);
                    loadStatistics.AddWarning("Zuordnung Textergänzung");
                    loadStatistics.AddWarning(msg);
                    tMessageSource source = new tMessageSource(oz, null);
                    tMessage message = new tMessage("W2240", "GAEB_DA_XML.Convert", "GaebXmlData.tgDescription", "Merge(tgDescription x84)", "Warning", "Zuordnung Textergänzung", msg, source);
                    loadStatistics.MessagesQuote.AddWarning(message);
                }
            }
        }

        /// <summary>übernimmt die Bietertextergänzungen einer GAEB 90 Angebotszeile</summary>
        public bool ImportDA90Line(DA90ImportLine line, LoadStatistics loadStatistics)
        {
            bool imported = false;
            // Without bidder complements in the line, false is returned and nothing changes.
            if (line.BidderComplement == null)
                return imported;
            foreach (SingleBidderComplement complementLine in line.BidderComplement)
            {
                foreach (object obj in DetailItems)
                {
                    // A standalone complement matches by MarkLbl alone, without checking whether
                    // it wants merging; the first matching entry takes the line.
                    if (obj is tgTextComplement && ((tgTextComplement)obj).MarkLbl == complementLine.ID)
                    {
                        imported |= ((tgTextComplement)obj).ImportDA90Line(complementLine);
                        break;
                    }
                    if (obj is tgFText && ((tgFText)obj).Items != null && ((tgFText)obj).HasBidderComplement(complementLine.ID))
                    {
                        // Every tgp paragraph of the matching section is offered the line; the
                        // result is true if any target reports an import.
                        foreach (object paragraph in ((tgFText)obj).Items)
                        {
                            if (paragraph is tgp)
                                imported |= ((tgp)paragraph).ImportDA90Line(complementLine);
                        }
                        break;
                    }
                }
            }
            return imported;
        }
        #endregion

        #region export
        /// <summary>Kurz- und Langtextzeilen für den Excel-Export</summary>
        public List<ExcelExportLine> GetExcelExport(LoadStatistics loadStatistics, string oz)
        {
            List<ExcelExportLine> lines = new List<ExcelExportLine>();
            tgCompleteText completeText = this.CompleteText;
            // Short-text rows come first, produced by the outline text itself.
            if (completeText != null && completeText.OutlineText != null)
                lines.AddRange(completeText.OutlineText.GetExcelExport(loadStatistics, oz));
            bool first = true;
            // One row per long-text line; only the first row carries the complete-text description
            // label.
            foreach (string text in Lines(LongTextStrings(loadStatistics, oz)))
            {
                ExcelExportLine line = new ExcelExportLine();
                line.OZ = ExcelExportLine.sLT;
                if (first)
                    line.Descr = ExcelExportLine.sDescrComplete;
                line.Text = text;
                lines.Add(line);
                first = false;
            }
            return lines;
        }

        /// <summary>Bietertextergänzungen für den Excel-Export (Zeilen "BA": Kennung, Inhalt)</summary>
        public List<ExcelExportLine> GetExcelExportBidderComplement(LoadStatistics loadStatistics, string oz)
        {
            List<ExcelExportLine> lines = new List<ExcelExportLine>();
            foreach (TextComplementLine complement in BidderComplements(loadStatistics, oz))
            {
                ExcelExportLine line = new ExcelExportLine();
                line.OZ = ExcelExportLine.sBA;
                // The id goes to Descr, and the content fills both GroupNo and Text.
                line.Descr = complement._id;
                line.GroupNo = complement._content;
                line.Text = complement._content;
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// schreibt Langtext und Textergänzungen in den GAEB 90 Knoten (DA83);
        /// gibt die Art der Textergänzungen zurück (Bidder, wenn es eine Bietertextergänzung gibt), null ohne Textergänzung
        /// </summary>
        public tgTextComplementKind? GetD83Export(GAEB90ExportNode node, LoadStatistics loadStatistics, string oz)
        {
            tgTextComplementKind? kind = null;
            // An execution-description node collects all its lines in a separate part, attached at
            // the end; other node types receive lines directly through the helpers.
            AusfuehrungsbeschreibungsTeil part = (node is GAEB90ExportAusfuehrungsbeschreibungNode) ? new AusfuehrungsbeschreibungsTeil() : null;

            if (part != null)
            {
                // Only execution descriptions get their short text here, wrapped to 70 characters;
                // a missing short text falls back to the first long-text line.
                foreach (string line in StringHelper.StringListConversion(ShortTextStrings(loadStatistics, oz), SHORT_TEXT_LINE_LENGTH, loadStatistics))
                    part.AddShortTextLine(line);
            }
            else if (node is GAEB90ExportHinweistextNode && CompleteText != null && CompleteText.OutlineText != null)
            {
                // a remark has no short text in GAEB 90: only its own outline text goes before the long text
                foreach (string line in StringHelper.StringListConversion(CompleteText.OutlineText.Strings(loadStatistics, oz), FULL_TEXT_LINE_LENGTH, loadStatistics))
                    AddFullTextLine(node, part, line);
            }

            foreach (object obj in DetailItems)
            {
                if (obj is tgFText && ((tgFText)obj).Items != null)
                {
                    // Text sections are wrapped to the 55-character long-text line length.
                    foreach (string line in ((tgFText)obj).GetGAEB90ExportTextLines(FULL_TEXT_LINE_LENGTH, loadStatistics, oz))
                        AddFullTextLine(node, part, line);
                }
                else if (obj is tgTextComplement)
                {
                    tgTextComplement complement = (tgTextComplement)obj;
                    // Bidder complements are written with type B, all other kinds with type A; a
                    // null id is written as an empty string.
                    string type = complement.Kind == tgTextComplementKind.Bidder ? "B" : "A";
                    foreach (TextComplementLine line in complement.TextComplements(loadStatistics, oz, FULL_TEXT_LINE_LENGTH))
                        AddTextComplementLine(node, part, line._id ?? "", line._content, type);
                    // Once Bidder is recorded it stays; otherwise the kind of the last complement
                    // wins. Example: a bidder complement followed by another kind returns Bidder.
                    if (kind != tgTextComplementKind.Bidder)
                        kind = complement.Kind;
                }
            }

            // The part is attached even when no line was added to it.
            if (part != null)
                ((GAEB90ExportAusfuehrungsbeschreibungNode)node).AddAusfuehrungsbeschreibungsTeil(part);
            return kind;
        }

        /// <summary>schreibt die ausgefüllten Bietertextergänzungen in den GAEB 90 Knoten (DA84)</summary>
        public void GetD84Export(GAEB90ExportNode node, LoadStatistics loadStatistics, string oz)
        {
            AusfuehrungsbeschreibungsTeil part = (node is GAEB90ExportAusfuehrungsbeschreibungNode) ? new AusfuehrungsbeschreibungsTeil() : null;
            // Unlike the DA83 export, the part is attached only when at least one bidder
            // complement line exists.
            List<TextComplementLine> lines = BidderComplements(loadStatistics, oz);
            foreach (TextComplementLine line in lines)
                AddTextComplementLine(node, part, line._id ?? "", line._content, "B");
            if (part != null && lines.Count > 0)
                ((GAEB90ExportAusfuehrungsbeschreibungNode)node).AddAusfuehrungsbeschreibungsTeil(part);
        }

        /// <summary>
        /// Writes to the part when there is one, otherwise by node type; a node of any other type
        /// receives nothing.
        /// </summary>
        private static void AddFullTextLine(GAEB90ExportNode node, AusfuehrungsbeschreibungsTeil part, string line)
        {
            if (part != null)
                part.AddFullTextLine(line);
            else if (node is GAEB90ExportNormalbeschreibungNode)
                ((GAEB90ExportNormalbeschreibungNode)node).AddFullTextLine(line);
            else if (node is GAEB90ExportUnterbeschreibungNode)
                ((GAEB90ExportUnterbeschreibungNode)node).AddFullTextLine(line);
            else if (node is GAEB90ExportHinweistextNode)
                ((GAEB90ExportHinweistextNode)node).AddFullTextLine(line);
        }

        /// <summary>
        /// Same dispatch as AddFullTextLine: the part first, then by node type, and nothing for
        /// other node types.
        /// </summary>
        private static void AddTextComplementLine(GAEB90ExportNode node, AusfuehrungsbeschreibungsTeil part, string no, string text, string type)
        {
            if (part != null)
                part.AddTextComplementLine(no, text, type);
            else if (node is GAEB90ExportNormalbeschreibungNode)
                ((GAEB90ExportNormalbeschreibungNode)node).AddTextComplementLine(no, text, type);
            else if (node is GAEB90ExportUnterbeschreibungNode)
                ((GAEB90ExportUnterbeschreibungNode)node).AddTextComplementLine(no, text, type);
            else if (node is GAEB90ExportHinweistextNode)
                ((GAEB90ExportHinweistextNode)node).AddTextComplementLine(no, text, type);
        }
        #endregion
    }
}
