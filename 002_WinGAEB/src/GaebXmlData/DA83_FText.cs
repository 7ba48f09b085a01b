/*
 * Holds a block of formatted text as two parallel arrays: content objects in Items and, at the
 * same index, the element tag that tells XmlSerializer which element name each object maps to.
 * Constructors and BuildObject create a single span or paragraph from plain strings, from GAEB90
 * nodes or from a DataPos article description. For output, MarkupElements turns the items into
 * markup for browser or print, and Strings flattens them into strings with "<br>" markers. The
 * GAEB90 export and first-line helpers then pass that flattened list to
 * StringHelper.StringListConversion. The bidder-complement methods delegate to the paragraph
 * items, mostly only to those whose WantMerge is true.
 */
using WinGAEB;
using WinGAEB.LoadStatistics;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using WinGAEB.Tools;
using WinGAEB.Baum;

namespace GaebXmlData {
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgFText : IXml2Markup {

        /// <summary>
        /// Content objects. Index i here always belongs with index i of itemsElementNameField, so
        /// both arrays must be built and changed together.
        /// </summary>
        private object[] itemsField;
        /// <summary>
        /// Choice tags for itemsField. They are needed because "br" and "page" are both stored as
        /// plain strings, and only the tag tells them apart.
        /// </summary>
        private ItemsChoiceType[] itemsElementNameField;
        /// <summary>
        /// Value of the textWidth XML attribute. No method in this class reads it.
        /// </summary>
        private string textWidthField;

        /// <summary>
        /// Leaves all fields null. XmlSerializer needs a parameterless constructor, and
        /// BuildObject, NewParagraph and GetReducedXML start from this empty state before filling
        /// the arrays.
        /// </summary>
        public tgFText() {
            this.itemsField = null;
            this.itemsElementNameField = null;
            this.textWidthField = null;
        }

        /// <summary>
        /// Wraps the text in a single span tagged span, with no paragraph around it.
        /// </summary>
        public tgFText(string text) {
            itemsField = new object[1];
            itemsElementNameField = new ItemsChoiceType[1];

            tgspan span = new tgspan();
            span.Value = text;
            itemsField[0] = span;
            itemsElementNameField[0] = ItemsChoiceType.span;

            textWidthField = null;
        }

        /// <summary>
        /// Erzeugt ein tgFText mit einem Paragraphen aus dem übergebenen Text
        /// </summary>
        /// <param name="text">der Text</param>
        /// <returns>das Objekt der tgFText Klasse</returns>
        public static tgFText NewParagraph(string text) {
            tgFText ret = new tgFText();

            ret.itemsField = new object[1];
            ret.itemsElementNameField = new ItemsChoiceType[1];

            // Passes null as the second argument, whereas BuildObject passes a fixed-length
            // font-family style string there.
            tgp para = new tgp(text, null);

            ret.itemsField[0] = para;
            ret.itemsElementNameField[0] = ItemsChoiceType.p;

            ret.textWidthField = null;

            return ret;
        }

        /// <summary>
        /// A null or empty array leaves all fields null through this(). Otherwise all texts go into
        /// one tgp, giving a single paragraph rather than one paragraph per string.
        /// </summary>
        public tgFText(string[] texts)
            : this() {
            if (texts != null && texts.Length > 0) {
                List<object> objects = new List<object>();
                List<ItemsChoiceType> itemChoices = new List<ItemsChoiceType>();
                tgp para = new tgp(texts.ToList());
                objects.Add(para);
                itemChoices.Add(ItemsChoiceType.p);
                if (objects.Count > 0) {
                    itemsField = objects.ToArray();
                    itemsElementNameField = itemChoices.ToArray();
                }
            }
        }

        /// <summary>
        /// Deep copy. src must not be null, because its fields are read without a check.
        /// </summary>
        public tgFText(tgFText src) {
            if (src.itemsField != null) {
                itemsField = new object[src.itemsField.Length];

                if (src.itemsField.Length > 0) {
                    // j advances once per source item, so the copy keeps the source's indices.
                    // That keeps it aligned with the copied choice tags.
                    int j = 0;
                    foreach (object obj in src.itemsField) {
                        if (obj is tgImage) {
                            itemsField[j++] = new tgImage((tgImage) obj);
                        } else if (obj is string) {
                            // Strings stand for br or page items. They are immutable, so the same
                            // instance is reused.
                            itemsField[j++] = ((string) obj);
                        } else if (obj is tgdiv) {
                            itemsField[j++] = new tgdiv((tgdiv) obj);
                        } else if (obj is tgol) {
                            itemsField[j++] = new tgol((tgol) obj);
                        } else if (obj is tgp) {
                            itemsField[j++] = new tgp((tgp) obj);
                        } else if (obj is tgspan) {
                            itemsField[j++] = new tgspan((tgspan) obj);
                        } else if (obj is tgtable) {
                            itemsField[j++] = new tgtable((tgtable) obj);
                        } else if (obj is tgul) {
                            itemsField[j++] = new tgul((tgul) obj);
                        } else {
                            // An object of any other type leaves its slot null but still advances
                            // j, so later items stay at the same index as their tag.
                            j++;
                        }
                    }
                }
            } else {
                itemsField = null;
            }
            if (src.itemsElementNameField != null) {
                // The tags are copied into a new array, so changing the copy's tags does not
                // change the source.
                itemsElementNameField = new ItemsChoiceType[src.itemsElementNameField.Length];

                if (src.itemsElementNameField.Length > 0) {
                    int j = 0;
                    foreach (ItemsChoiceType obj in src.itemsElementNameField) {
                        itemsElementNameField[j++] = obj;
                    }
                }
            } else {
                itemsElementNameField = null;
            }
            if (src.textWidthField != null) {
                textWidthField = src.textWidthField;
            } else {
                textWidthField = null;
            }

        }

        [System.Xml.Serialization.XmlElementAttribute("Image", typeof(tgImage))]
        [System.Xml.Serialization.XmlElementAttribute("br", typeof(string), DataType = "normalizedString")]
        [System.Xml.Serialization.XmlElementAttribute("div", typeof(tgdiv))]
        [System.Xml.Serialization.XmlElementAttribute("ol", typeof(tgol))]
        [System.Xml.Serialization.XmlElementAttribute("p", typeof(tgp))]
        [System.Xml.Serialization.XmlElementAttribute("page", typeof(string), DataType = "normalizedString")]
        [System.Xml.Serialization.XmlElementAttribute("span", typeof(tgspan))]
        [System.Xml.Serialization.XmlElementAttribute("table", typeof(tgtable))]
        [System.Xml.Serialization.XmlElementAttribute("ul", typeof(tgul))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "normalizedString")]
        public string textWidth {
            get {
                return this.textWidthField;
            }
            set {
                this.textWidthField = value;
            }
        }

        /// <summary>
        /// Walks src.Children in order and skips children already marked Consumed. It returns null
        /// when there are no children or no child yields text.
        /// </summary>
        public static tgFText BuildObject(GAEB90Node src, bool breakOnTextComplement) {
            tgFText ret = null;
            if (src.Children != null) {
                if (src.Children.Count > 0) {
                    List<object> objects = new List<object>();
                    List<ItemsChoiceType> itemsChoices = new List<ItemsChoiceType>();
                    foreach (GAEB90Node gaeb in src.Children) {
                        if (!gaeb.Consumed) {
                            // The child with text complement kind "B" stops the walk before it is
                            // marked consumed, so a later call can still pick it up.
                            if (breakOnTextComplement &&
                                gaeb.TextComplementKind() == "B")
                                break;
                            string text = gaeb.Text();
                            // The length check runs before TrimEnd, so a text of only blanks still
                            // produces a paragraph, trimmed to an empty string.
                            if (text != null && text.Length > 0) {
                                text = text.TrimEnd();
                                // Each non-empty node text becomes its own paragraph in the
                                // fixed-length font. For example, children "A  ", "" and "B" give
                                // the paragraphs "A" and "B" in that order.
                                tgp para = new tgp(text, "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";");
                                objects.Add(para);
                                itemsChoices.Add(ItemsChoiceType.p);
                            }
                            // A child is marked consumed even when its text was empty, so later
                            // passes over the same node skip it.
                            gaeb.Consumed = true;
                        } //if (!gaeb.Consumed)
                    }
                    if (objects.Count > 0) {

                        ret = new tgFText();
                        ret.itemsField = objects.ToArray();
                        ret.itemsElementNameField = itemsChoices.ToArray();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns null for a null src or an empty Artikelbeschreibung. Otherwise the whole
        /// description becomes one fixed-font paragraph, without trimming.
        /// </summary>
        public static tgFText BuildObject(DataPos src) {
            tgFText ret = null;
            if (src != null) {
                List<object> objects = new List<object>();
                List<ItemsChoiceType> itemsChoices = new List<ItemsChoiceType>();

                string text = src.Artikelbeschreibung;
                if (text != null && text.Length > 0) {
                    tgp para = new tgp(text, "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";");
                    objects.Add(para);
                    itemsChoices.Add(ItemsChoiceType.p);
                }

                if (objects.Count > 0) {
                    ret = new tgFText();
                    ret.itemsField = objects.ToArray();
                    ret.itemsElementNameField = itemsChoices.ToArray();
                }
            }
            return ret;
        }
        /// <summary>
        /// Erzeugt aus der aktuellen Instanz eine Liste von MarkupElements,
        /// mit deren Hilfe der Teil des Leistungsverzeichnisses im Browser oder im Druck ausgegeben wird.
        /// </summary>
        /// <param name="parentInfo">zum eventuellen Eintrag einer Warning</param>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> retList = new List<MarkupElement>();
            // i counts every item, including unrecognised ones, so it stays equal to the item's
            // index in ItemsElementName.
            int i = 0;
            if(this.Items != null)
                foreach (object obj in this.Items)
                {
                    if (obj is tgImage)
                        retList.AddRange(((tgImage)obj).MarkupElements(parentInfo));
                    else if (obj is tgdiv)
                        retList.AddRange(((tgdiv)obj).MarkupElements(parentInfo));
                    else if (obj is tgol)
                        retList.AddRange(((tgol)obj).MarkupElements(parentInfo));
                    else if (obj is tgp)
                        retList.AddRange(((tgp)obj).MarkupElements(parentInfo));
                    else if (obj is tgspan)
                        retList.AddRange(((tgspan)obj).MarkupElements(parentInfo));
                    else if (obj is tgtable)
                        retList.AddRange(((tgtable)obj).MarkupElements(parentInfo));
                    else if (obj is tgul)
                        retList.AddRange(((tgul)obj).MarkupElements(parentInfo));
                    else if (obj is string)
                    {
                        // A string item becomes a page break (pbr) only when its tag at the same
                        // index is page. A missing or too short tag array gives a normal line
                        // break.
                        MarkupElement me = new MarkupElement(ElementType.br);
                        if (this.ItemsElementName != null && this.ItemsElementName.Length > i && this.ItemsElementName[i] == ItemsChoiceType.page)
                            me = new MarkupElement(ElementType.pbr);
                        retList.Add(me);
                    }
                    else
                    {
                        // An unknown item type produces no markup. It is reported both to the
                        // position's load statistics and to the file log.
                        string s = string.Format("Position \"{0}\" enthält ein nicht zulässiges Objekt im Text: \"{1}\"", parentInfo.OZ, obj.GetType().FullName);
                        parentInfo.LoadStats.AddWarning(s);
                        WinGAEBGlobals.FileLog.Log(LogLevel.Warning, "tgFText::MarkupElements()", s);
                    }
                    i++;
                }
            return retList;
        }

        /// <summary>
        /// Flattens the items into display strings. Images become the "&lt;Grafik fehlt&gt;"
        /// placeholder, and every string item, whether br or page, becomes "&lt;br&gt;".
        /// loadStatistics and oz are passed in but not read.
        /// </summary>
        public List<string> Strings(LoadStatistics loadStatistics, string oz)
        {
            List<string> retList = new List<string>();

            if (this.Items != null)
                foreach (object obj in this.Items)
                {
                    if (obj is tgImage)
                        retList.Add("<Grafik fehlt>");
                    else if (obj is tgdiv)
                        retList.AddRange(((tgdiv)obj).Strings());
                    else if (obj is tgol)
                        retList.AddRange(((tgol)obj).Strings());
                    else if (obj is tgp)
                    {
                        // Paragraphs are fenced by "<br>" markers, but no marker is put at the
                        // very start and none is doubled. For example, span "a", paragraph "b" and
                        // span "c" give "a", "<br>", "b", "<br>", "c".
                        if (retList.Count > 0 && retList.Last() != "<br>")
                            retList.Add("<br>");
                        retList.AddRange(((tgp)obj).Strings());
                        if (retList.Count > 0 && retList.Last() != "<br>")
                            retList.Add("<br>");
                    }
                    else if (obj is tgspan)
                    {
                        // A span whose String() is null adds nothing.
                        string s = ((tgspan)obj).String();
                        if (s != null)
                            retList.Add(s);
                    }
                    else if (obj is tgtable)
                        retList.AddRange(((tgtable)obj).Strings());
                    else if (obj is tgul)
                        retList.AddRange(((tgul)obj).Strings());
                    else if (obj is string)
                        retList.Add("<br>");
                }
            return retList;
        }

        /// <summary>
        /// erzeugt eine «reduzierte» Version der tgFText-Instanz.
        /// </summary>
        /// <remarks>
        /// Da nur strings zurückgegeben werden ist der Inhalt keinesfalls geeignet für die Ausgabe von HTML-Elementen.<br/>
        /// </remarks>
        /// <param name="loadStatistics">für Warnungen</param>
        /// <param name="oz">für Warnungen</param>
        /// <returns>eine tgFText-Instanz</returns>
        public tgFText GetReducedXML(LoadStatistics loadStatistics, string oz)
        {
            // With Items null, the result is an empty instance whose arrays stay null.
            tgFText ret = new tgFText();
            if (this.Items != null)
            {
                List<object> objects = new List<object>();
                List<ItemsChoiceType> itemsChoices = new List<ItemsChoiceType>();

                // Each branch adds exactly one object and one tag, or a matching series of pairs,
                // so the two lists stay parallel. Objects of types not listed are dropped.
                foreach (object obj in this.Items)
                {
                    if (obj is tgImage)
                    {
                        objects.Add(tgspan.NewSpan("<Grafik fehlt>"));
                        itemsChoices.Add(ItemsChoiceType.span);
                    }
                    else if (obj is tgdiv)
                    {
                        // A div is not kept as a div. Its br strings, images and spans are lifted
                        // into this level, and the div's style is lost.
                        tgdiv div = obj as tgdiv;
                        if (div != null && div.Items != null)
                        {
                            foreach (object obj1 in div.Items)
                            {
                                if (obj1 is string)
                                {
                                    objects.Add(obj1 as string);
                                    itemsChoices.Add(ItemsChoiceType.br);
                                }
                                else if (obj1 is tgImage)
                                {
                                    objects.Add(tgspan.NewSpan("<Grafik fehlt>"));
                                    itemsChoices.Add(ItemsChoiceType.span);
                                }
                                else if (obj1 is tgspan)
                                {
                                    objects.Add(new tgspan((tgspan)obj1));
                                    itemsChoices.Add(ItemsChoiceType.span);
                                }
                            }
                        }
                    }
                    else if (obj is tgol)
                    {
                        // Lists and tables lose their structure and become one paragraph built
                        // from their flattened strings.
                        objects.Add(new tgp(((tgol)obj).Strings()));
                        itemsChoices.Add(ItemsChoiceType.p);
                    }
                    else if (obj is tgp)
                    {
                        objects.Add(((tgp)obj).GetReducedXml());
                        itemsChoices.Add(ItemsChoiceType.p);
                    }
                    else if (obj is tgspan)
                    {
                        // The span is rebuilt from its plain string, so its other span data is not
                        // carried over.
                        objects.Add(tgspan.NewSpan(((tgspan)obj).String()));
                        itemsChoices.Add(ItemsChoiceType.span);
                    }
                    else if (obj is tgtable)
                    {
                        objects.Add(new tgp(((tgtable)obj).Strings()));
                        itemsChoices.Add(ItemsChoiceType.p);
                    }
                    else if (obj is tgul)
                    {
                        objects.Add(new tgp(((tgul)obj).Strings()));
                        itemsChoices.Add(ItemsChoiceType.p);
                    }
                    else if (obj is string)
                    {
                        // Page items are re-tagged as br, so page breaks turn into line breaks in
                        // the reduced copy.
                        objects.Add(obj as string);
                        itemsChoices.Add(ItemsChoiceType.br);
                    }
                }
                ret.itemsField = objects.ToArray();
                ret.itemsElementNameField = itemsChoices.ToArray();
                ret.textWidthField = null;
            } //if (this.Items != null)

            return ret;
        }

        public List<string> GetGAEB90ExportTextLines(int lineLength, LoadStatistics loadStatistics, string oz)
        {
            // Both parameters only pass through to Strings. lineLength is applied by
            // StringHelper.StringListConversion to the flattened list, including its "<br>"
            // markers.
            List<string> retList = this.Strings(loadStatistics, oz);
            List<string> ret = StringHelper.StringListConversion(retList, lineLength, loadStatistics);
            return ret;
        }

        public string GetFirstLine(int lineLength, LoadStatistics loadStatistics, string oz)
        {
            List<string> retList = this.Strings(loadStatistics, oz);
            List<string> ret = StringHelper.StringListConversion(retList, lineLength, loadStatistics);
            // Enumerable.First throws InvalidOperationException when the converted list is empty.
            return ret.First();
        }

        #region IXML2Markup3
        /// <summary>
        /// True as soon as one paragraph item wants a merge. It is false when Items is null or
        /// holds no such paragraph.
        /// </summary>
        public bool WantMerge()
        {
            bool found = false;
            if (this.Items != null)
                foreach (object obj in this.Items)
                {
                    if (obj is tgp && ((tgp)obj).WantMerge())
                    {
                        found = true;
                        break;
                    }
                }
            return found;
        }

        /// <summary>
        /// Unlike the methods after it, this asks every paragraph, whether or not it wants a merge.
        /// </summary>
        public bool HasBidderComplement(string sID)
        {
            bool ret = false;
            if (this.Items != null)
                foreach (object obj in this.Items)
                {
                    if (obj is tgp && ((tgp)obj).HasBidderComplement(sID))
                    {
                        ret = true;
                        break;
                    }
                }

            return ret;
        }

        public bool BidderComplementIsFilled()
        {
            bool ret = false;
            if (this.Items != null)
                foreach (object obj in this.Items)
                {
                    // Only a paragraph that both wants a merge and has its complement filled
                    // counts.
                    if (obj is tgp && ((tgp)obj).WantMerge() && ((tgp)obj).BidderComplementIsFilled())
                    {
                        ret = true;
                        break;
                    }
                }
            return ret;
        }

        public List<TextComplementLine> BidderComplements(LoadStatistics loadStatistics, string oz)
        {
            List<TextComplementLine> retList = new List<TextComplementLine>();

            if (this.Items != null)
                foreach (object obj in this.Items)
                {
                    // Collects from every qualifying paragraph, in item order.
                    if (obj is tgp && ((tgp)obj).WantMerge() && ((tgp)obj).BidderComplementIsFilled())
                    {
                        retList.AddRange(((tgp)obj).BidderComplements(loadStatistics, oz));
                    }
                }

            return retList;
        }

        /// <summary>
        /// Items must not be null here. The result is false when no paragraph wants a merge.
        /// Otherwise it is the result of the last paragraph checked: the walk stops at the first
        /// invalid one, so valid, invalid, valid gives false at the second paragraph.
        /// </summary>
        public bool HasValidContent()
        {
            bool ret = false;

            foreach (object obj in this.Items)
            {
                if (obj is tgp && ((tgp)obj).WantMerge())
                {
                    ret = ((tgp)obj).HasValidContent();
                    if (!ret)
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Sums over all paragraphs, including those that do not want a merge. Items must not be
        /// null.
        /// </summary>
        public int CountBidderTextComplements()
        {
            int iRet = 0;
            foreach (object obj in this.Items)
            {
                if (obj is tgp)
                    iRet += ((tgp)obj).CountBidderTextComplements();
            }
            return iRet;
        }

        /// <summary>
        /// Only the first paragraph that wants a merge is asked. The result is null when there is
        /// none.
        /// </summary>
        public string IdOfFirstBidderComplement()
        {
            string ret = null;
            foreach (object obj in this.Items)
            {
                if (obj is tgp && ((tgp)obj).WantMerge())
                {
                    ret = ((tgp)obj).IdOfFirstBidderComplement();
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// The break means only the first merging paragraph's ids are returned, even if later
        /// paragraphs also want a merge.
        /// </summary>
        public List<string> IdsOfBidderComplements()
        {
            List<string> ret = new List<string>();
            foreach (object obj in this.Items)
            {
                if (obj is tgp && ((tgp)obj).WantMerge())
                {
                    ret.AddRange(((tgp)obj).IdsOfBidderComplements());
                    break;
                }
            }
            return ret;
        }


        /// <summary>
        /// The complement goes to the first merging paragraph whose complement id equals MarkLbl,
        /// or to the first merging paragraph at all when ignoreId is set. The result is that
        /// paragraph's Merge result, or false if no paragraph matched.
        /// </summary>
        public bool Merge(tgTextComplement x84TextComplement, bool ignoreId, LoadStatistics loadStatistics)
        {
            bool ret = false;
            foreach (object obj in this.Items)
            {
                if (obj is tgp && ((tgp)obj).WantMerge())
                {
                    if (ignoreId || ((tgp)obj).HasBidderComplement(x84TextComplement.MarkLbl))
                    {
                        ret = ((tgp)obj).Merge(x84TextComplement, ignoreId, loadStatistics);
                        break;
                    }
                }
            }
            return ret;
        } //public bool Merge(tgTextComplement x84TextComplement, bool ignoreId, LoadStatistics loadStatistics)

        /// <summary>
        /// entfernt Werte.
        /// </summary>
        public List<tgTextComplement> Separate(bool reduced)
        {
            // Collects the separated complements of every merging paragraph, in item order.
            List<tgTextComplement> retList = new List<tgTextComplement>();
            foreach (object obj in this.Items)
            {
                if (obj is tgp && ((tgp)obj).WantMerge())
                {
                    List<tgTextComplement> tempList = ((tgp)obj).Separate(reduced); 
                    if (tempList.Count > 0)
                        retList.AddRange(tempList);
                }
            }
            return retList;
        }


        #endregion IXML2Markup3
    }
}
