/*
 * Maps table markup (table, tr, th, td) onto XmlSerializer classes and turns it either into a tree
 * of WinGAEB.MarkupElement objects or into flat lists of text pieces. tgtable.MarkupElements walks
 * its rows. Each tgtr builds one tr element from its th cells and then its td cells, and every
 * cell recurses into its nested div, p, span and table items. A td writes its colspan into its
 * style string, and the table reads it back to count columns and to prepend a width row taken from
 * its widest row. Strings() follows the same nesting to produce plain text. The only context
 * passed down is parentInfo, unchanged, plus the table's oneRowOnly flag for td cells.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;

#endregion

namespace GaebXmlData
{
    /// <summary>
    /// Serializable table element whose rows live in tr. Its attributes are kept as strings or
    /// enums, and only style and the rows are read when building markup or text.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public class tgtable : IXml2Markup
    {
        /// <summary>
        /// Rows in document order. Null when the table has no tr elements; MarkupElements and
        /// Strings then return empty lists.
        /// </summary>
        private tgtr[] trField;
        private tgAttAlignTable alignField;
        /// <summary>
        /// XmlSerializer pattern: the value-typed align attribute is written only when this flag is
        /// true, and the flag is set when the attribute is read. The frame and org flags work the
        /// same way.
        /// </summary>
        private bool alignFieldSpecified;
        private string borderField;
        private string cellpaddingField;
        private tgAttFrame frameField;
        private bool frameFieldSpecified;
        private string heightField;
        private string styleField;
        private string widthField;
        private tgAttOrg orgField;
        private bool orgFieldSpecified;

        [XmlElementAttribute("tr")]
        public tgtr[] tr
        {
            get
            {
                return this.trField;
            }
            set
            {
                this.trField = value;
            }
        }

        [XmlAttributeAttribute()]
        public tgAttAlignTable align
        {
            get
            {
                return this.alignField;
            }
            set
            {
                this.alignField = value;
            }
        }

        [XmlIgnoreAttribute]
        public bool alignSpecified
        {
            get
            {
                return this.alignFieldSpecified;
            }
            set
            {
                this.alignFieldSpecified = value;
            }
        }

        /// <summary>
        /// Declared with the XML integer type but held as a string, so no numeric conversion
        /// happens when it is read.
        /// </summary>
        [XmlAttributeAttribute(DataType = "integer")]
        public string border
        {
            get
            {
                return this.borderField;
            }
            set
            {
                this.borderField = value;
            }
        }

        [XmlAttributeAttribute(DataType = "normalizedString")]
        public string cellpadding
        {
            get
            {
                return this.cellpaddingField;
            }
            set
            {
                this.cellpaddingField = value;
            }
        }

        [XmlAttributeAttribute()]
        public tgAttFrame frame
        {
            get
            {
                return this.frameField;
            }
            set
            {
                this.frameField = value;
            }
        }

        [XmlIgnoreAttribute]
        public bool frameSpecified
        {
            get
            {
                return this.frameFieldSpecified;
            }
            set
            {
                this.frameFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute(DataType = "normalizedString")]
        public string height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }

        [XmlAttributeAttribute(DataType = "normalizedString")]
        public string style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }

        [XmlAttributeAttribute(DataType = "normalizedString")]
        public string width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }

        [XmlAttributeAttribute()]
        public tgAttOrg org
        {
            get
            {
                return this.orgField;
            }
            set
            {
                this.orgField = value;
            }
        }

        [XmlIgnoreAttribute]
        public bool orgSpecified
        {
            get
            {
                return this.orgFieldSpecified;
            }
            set
            {
                this.orgFieldSpecified = value;
            }
        }

        /// <summary>
        /// Starts with all reference fields null and all Specified flags false. The enum defaults
        /// (left, box, TAB) are therefore not serialized unless a caller also sets the matching
        /// flag.
        /// </summary>
        public tgtable()
        {
            this.trField = null;
            this.alignField = tgAttAlignTable.left;
            this.alignFieldSpecified = false;
            this.borderField = null;
            this.cellpaddingField = null;
            this.frameField = tgAttFrame.box;
            this.frameFieldSpecified = false;
            this.heightField = null;
            this.styleField = null;
            this.widthField = null;
            this.orgField = tgAttOrg.TAB;
            this.orgFieldSpecified = false;
        }

        /// <summary>
        /// Copies a table. The row array is new, but it holds the same tgtr instances as src, so
        /// changing a row through either table affects both. The null checks only keep the nulls
        /// that this() already set.
        /// </summary>
        public tgtable(tgtable src) : this()
        {
            if (src.trField != null)
            {
                this.trField = new tgtr[src.trField.Length];
                if (src.trField.Length > 0)
                {
                    int i = 0;
                    foreach (GaebXmlData.tgtr d in src.trField)
                    {
                        this.trField[i++] = d;
                    }
                }
            }
            this.alignField = src.alignField;
            this.alignFieldSpecified = src.alignFieldSpecified;
            if (src.borderField != null)
            {
                this.borderField = src.borderField;
            }
            if (src.cellpaddingField != null)
            {
                this.cellpaddingField = src.cellpaddingField;
            }
            this.frameField = src.frameField;
            this.frameFieldSpecified = src.frameFieldSpecified;
            if (src.heightField != null)
            {
                this.heightField = src.heightField;
            }
            if (src.styleField != null)
            {
                this.styleField = src.styleField;
            }
            if (src.widthField != null)
            {
                this.widthField = src.widthField;
            }
            this.orgField = src.orgField;
            this.orgFieldSpecified = src.orgFieldSpecified;
        }

        #region Xml2Markup
        /// <summary>
        /// Returns a list with at most one table element. Rows become its children, and when any
        /// row counts as a column source a width row is inserted first. Column count and widths
        /// come only from the row with the most columns once colspans are counted; the first such
        /// row wins a tie.
        /// </summary>
        public List<WinGAEB.MarkupElement> MarkupElements(WinGAEB.InfoClass parentInfo)
        {
            List<WinGAEB.MarkupElement> lstRet = new List<WinGAEB.MarkupElement>();

            if (tr != null)
            {
                // Stays 0 when no row produced a tr element with children, and in that case no
                // width row is added.
                int numberOfColumns = 0;
                string[] tableWidths = null;
                WinGAEB.MarkupElement table = new WinGAEB.MarkupElement(WinGAEB.ElementType.table);
                table.Content = null;
                // A null style becomes "", so later Contains calls on element styles never meet
                // null from this table.
                table.Style = (style == null ? "" : style);
                // Added before the rows are filled. Later additions reach the caller through the
                // same reference.
                lstRet.Add(table);

                // Passed down to every td. A td that carries a width in a single-row table does
                // not get a colspan entry in its style.
                bool oneRowOnly = (tr.Length == 1);

                foreach (tgtr r in tr)
                {
                    // tgtr returns either nothing (no th and no td) or exactly one tr element, so
                    // the check below selects rows that actually produced cells.
                    List<WinGAEB.MarkupElement> trChildren = r.MarkupElements(parentInfo, oneRowOnly);
                    if ((trChildren.Count == 1) && (trChildren[0].Children != null))
                    {
                        // Counts columns as the physical cells plus colspan - 1 for each spanning
                        // cell. Example: three cells, one of them "colspan:3;", give 3 + 2 = 5
                        // columns.
                        int actualChildCount = trChildren[0].Children.Count;
                        try
                        {
                            foreach (WinGAEB.MarkupElement td in trChildren[0].Children)
                            {
                                if ((td != null) && (td.Style != null) && (td.Style != "") && td.Style.Contains("colspan"))
                                {
                                    KeyValuePair<string, string> keyValue = new KeyValuePair<string, string>("", "");
                                    if (WinGAEB.WinGAEBStyle.GetKeyValuePairFromStyleString(td.Style, "colspan", ref keyValue))
                                    {
                                        // The colspan value is the one tgtd appended, already
                                        // capped at 30.
                                        int actColspan = int.Parse(keyValue.Value);
                                        if (actColspan > 1)
                                        {
                                            actualChildCount += (actColspan - 1);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // If a colspan cannot be read, the error is logged and
                            // actualChildCount keeps the spans added so far, so the row may count
                            // fewer columns than it spans.
                            WinGAEB.WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error,"tgTable::MarkupElements", ex);
                        }

                        // Strictly greater: a later row with the same column count does not
                        // replace the widths already taken from an earlier row.
                        if (actualChildCount > numberOfColumns)
                        {
                            numberOfColumns = actualChildCount;
                            // A new array for each wider row, so widths from narrower rows are
                            // dropped. There is one slot per spanned column, and every slot gets a
                            // string below.
                            tableWidths = new string[numberOfColumns];
                            int index = 0;
                            // index walks column slots, not cells. A spanning cell fills several
                            // slots and moves index past them.
                            foreach (WinGAEB.MarkupElement td in trChildren[0].Children)
                            {
                                if ((td.Style != null) && td.Style.Contains("width"))
                                {
                                    if (td.Style.Contains("colspan"))
                                    {
                                        KeyValuePair<string, string> keyValue = new KeyValuePair<string, string>("", "");
                                        if (WinGAEB.WinGAEBStyle.GetKeyValuePairFromStyleString(td.Style, "colspan", ref keyValue))
                                        {
                                            int actColspan = int.Parse(keyValue.Value);
                                            if (actColspan > 1)
                                            {
                                                KeyValuePair<string, string> keyValueWidth = new KeyValuePair<string, string>("", "");
                                                int valueWidth;
                                                if (WinGAEB.WinGAEBStyle.GetKeyValuePairFromStyleString(td.Style, "width", ref keyValueWidth) && int.TryParse(keyValueWidth.Value, out valueWidth))
                                                {
                                                    // Splits the width evenly with integer division.
                                                    // Example: "width:300;colspan:3;" gives 100 per
                                                    // column, and 100 over 3 columns gives 33 each, so
                                                    // the parts can sum to less than the original.
                                                    int singleColWidth = valueWidth / actColspan;
                                                    string newTdWidth = String.Format("width:{0};", singleColWidth);
                                                    // Only a width written as digits followed by ";" is
                                                    // rewritten. Other forms stay as they are in the
                                                    // copied style.
                                                    string newTdStyle = System.Text.RegularExpressions.Regex.Replace(td.Style, "width:\\d+;", newTdWidth);
                                                    // Removes the colspan entry so each stored slot
                                                    // style describes a single column.
                                                    newTdStyle = System.Text.RegularExpressions.Regex.Replace(newTdStyle, "colspan:\\d+;",  "");
                                                    for (int ind = 0; ind < actColspan; ind++)
                                                    {
                                                        tableWidths[index + ind] = newTdStyle;
                                                    }
                                                    // Moves to the last slot this cell filled. The
                                                    // index++ at the end of the loop then steps to the
                                                    // next free slot.
                                                    index = index + actColspan - 1;
                                                }
                                                else
                                                    {
                                                    // The width was missing or not a plain integer, for
                                                    // example one with a unit, so int.TryParse fails.
                                                    // Every spanned slot is left empty.
                                                    for (int ind = 0; ind < actColspan; ind++)
                                                    {
                                                        tableWidths[index + ind] = "";
                                                    }
                                                    index = index + actColspan - 1;
                                                }
                                            }
                                            else
                                            {
                                                // With no real span, the whole cell style, including
                                                // entries other than width, is stored for the
                                                // column.
                                                tableWidths[index] = td.Style;
                                            }
                                        }
                                        else
                                        {
                                            tableWidths[index] = td.Style;
                                        }
                                    }
                                    else
                                    {
                                        tableWidths[index] = td.Style;
                                    }
                                }
                                else if (td.Style.Contains("colspan"))
                                {
                                    // A spanning cell without a width still fills one empty slot
                                    // per spanned column so later cells keep their column
                                    // positions.
                                    KeyValuePair<string, string> keyValue = new KeyValuePair<string, string>("", "");
                                    if (WinGAEB.WinGAEBStyle.GetKeyValuePairFromStyleString(td.Style, "colspan", ref keyValue))
                                    {
                                        int actColspan = int.Parse(keyValue.Value);
                                        if (actColspan > 1)
                                        {
                                            for (int ind = 0; ind < actColspan; ind++)
                                            {
                                                tableWidths[index + ind] = "";
                                            }
                                            index = index + actColspan - 1;
                                        }
                                        else
                                        {
                                            tableWidths[index] = "";
                                        }
                                    }
                                    else
                                    {
                                        tableWidths[index] = "";
                                    }
                                }
                                else
                                {
                                    // A cell without width or colspan gives an empty width for its
                                    // column.
                                    tableWidths[index] = "";
                                }
                                // Steps past the last slot used by this cell: one slot for a plain
                                // cell, actColspan slots for a spanning one.
                                index++;
                            }
                        }
                    }
                    // A row with no cells adds nothing here and does not affect the column count.
                    table.Children.AddRange(trChildren);
                }

                // Runs before the width row is inserted, because both helpers require the table to
                // have exactly one child row. The width row was computed before the removal, so it
                // keeps the original column count.
                if (this.HasOneLineWithEmptyCell(table))
                {
                    RemoveEmptyCellFromTable(table);
                }
                if (numberOfColumns > 0)
                {
                    // Width row goes first so it comes before every data row.
                    table.Children.Insert(0, WinGAEB.DataObjects.TableElementBuilder.TableWidthRow(tableWidths));
                }
            }

            return lstRet;
        }

        /// <summary>
        /// True only when the table has exactly one row, that row has more than one cell, and at
        /// least one cell has no children.
        /// </summary>
        private bool HasOneLineWithEmptyCell(WinGAEB.MarkupElement table)
        {
            bool oneLineWithNullElements = false;
            if ((table.Children != null) &&
                (table.Children.Count == 1) &&
                (table.Children[0] != null) &&
                (table.Children[0].Children != null) &&
                (table.Children[0].Children.Count > 1))
            {
                foreach (WinGAEB.MarkupElement childItem in table.Children[0].Children)
                {
                    if ((childItem.Children == null) || (childItem.Children.Count == 0))
                    {
                        oneLineWithNullElements = true;
                        break;
                    }
                }
            }
            return oneLineWithNullElements;
        }

        /// <summary>
        /// Flattens the rows into text pieces and adds a "&lt;br&gt;" marker after each row that
        /// produced any text. Rows with no text add neither text nor a marker.
        /// </summary>
        public List<string> Strings()
        {
            List<string> lstRet = new List<string>();

            if (tr != null)
            {
                foreach (tgtr t in tr)
                {
                    List<string> lstTemp = t.Strings();
                    if ((lstTemp != null) && (lstTemp.Count > 0))
                    {
                        lstRet.AddRange(lstTemp);
                        lstRet.Add("<br>");
                    }
                }
            }

            return lstRet;
        }

        // Test the first line of a table for any empty cell (<td>), which is caused by multiple colspans in following cells.
        // If we find one there we delete it. If not the first line of the table will get a height of 1em and will mess up the table.
        private void RemoveEmptyCellFromTable(WinGAEB.MarkupElement table)
        {
            // Same guard as HasOneLineWithEmptyCell. Only the first childless cell is removed.
            if ((table.Children != null) &&
                (table.Children.Count == 1) &&
                (table.Children[0] != null) &&
                (table.Children[0].Children != null) &&
                (table.Children[0].Children.Count > 1))
            {
                foreach (WinGAEB.MarkupElement e in table.Children[0].Children)
                {
                    if ((e.Children == null) || (e.Children.Count == 0))
                    {
                        table.Children[0].Children.Remove(e);
                        // Stopping right after Remove is required: continuing a foreach over the
                        // list it just changed would throw.
                        break;
                    }
                }
            }
        }
        #endregion Xml2Markup
    }

    /// <summary>
    /// Serializable table row holding separate th and td arrays. Its MarkupElements takes an extra
    /// oneRowOnly flag, which it passes on to td cells only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public class tgtr
    {
        private tgth[] thField;
        private tgtd[] tdField;
        private tgAttAlign alignField;
        private bool alignFieldSpecified;
        private string styleField;
        private tgAttValign valignField;
        private bool valignFieldSpecified;

        [XmlElementAttribute("th")]
        public tgth[] th
        {
            get
            {
                return this.thField;
            }
            set
            {
                this.thField = value;
            }
        }

        [XmlElementAttribute("td")]
        public tgtd[] td
        {
            get
            {
                return this.tdField;
            }
            set
            {
                this.tdField = value;
            }
        }

        [XmlAttributeAttribute()]
        public tgAttAlign align
        {
            get
            {
                return this.alignField;
            }
            set
            {
                this.alignField = value;
            }
        }

        [XmlIgnoreAttribute]
        public bool alignSpecified
        {
            get
            {
                return this.alignFieldSpecified;
            }
            set
            {
                this.alignFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute(DataType = "normalizedString")]
        public string style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }

        [XmlAttributeAttribute()]
        public tgAttValign valign
        {
            get
            {
                return this.valignField;
            }
            set
            {
                this.valignField = value;
            }
        }

        [XmlIgnoreAttribute]
        public bool valignSpecified
        {
            get
            {
                return this.valignFieldSpecified;
            }
            set
            {
                this.valignFieldSpecified = value;
            }
        }

        #region Xml2Markup
        /// <summary>
        /// Returns an empty list or one tr element. Its children are all th cells followed by all
        /// td cells, so the relative order of mixed th and td elements in the source is not kept.
        /// </summary>
        public List<WinGAEB.MarkupElement> MarkupElements(WinGAEB.InfoClass parentInfo, bool oneRowOnly)
        {
            List<WinGAEB.MarkupElement> lstRet = new List<WinGAEB.MarkupElement>();

            // A row with neither th nor td produces no element, and tgtable then skips it when
            // counting columns.
            if (th != null || td != null)
            {
                WinGAEB.MarkupElement tr = new WinGAEB.MarkupElement(WinGAEB.ElementType.tr);
                tr.Content = null;
                // A null style becomes "". The align and valign attributes are not carried into
                // the markup.
                tr.Style = (style == null ? "" : style);
                lstRet.Add(tr);

                if (th != null)
                {
                    foreach (tgth t in th)
                    {
                        tr.Children.AddRange(t.MarkupElements(parentInfo));
                    }
                }
                // Each cell adds nothing if it has no items, so a row can have fewer cell elements
                // than td elements in the XML.
                if (td != null)
                {
                    foreach (tgtd t in td)
                    {
                        tr.Children.AddRange(t.MarkupElements(parentInfo, oneRowOnly));
                    }
                }
            }

            return lstRet;
        }

        /// <summary>
        /// Collects th text first and td text second, with nested tables flattened by their own
        /// Strings.
        /// </summary>
        public List<string> Strings()
        {
            List<string> lstRet = new List<string>();

            if (th != null)
            {
                foreach (tgth t in th)
                {
                    lstRet.AddRange(t.Strings());
                }
            }
            if (td != null)
            {
                foreach (tgtd t in td)
                {
                    lstRet.AddRange(t.Strings());
                }
            }

            // The row's pieces are returned through the AddBlanks extension.
            return lstRet.AddBlanks();
        }
        #endregion Xml2Markup
    }

    /// <summary>
    /// Serializable header cell whose content is a mixed list of div, br, span, p and nested table
    /// items.
    /// </summary>
    [XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgth : IXml2Markup
    {
        /// <summary>
        /// The element name picks the runtime type: br arrives as a string and the others as their
        /// tg* classes.
        /// </summary>
        private object[] itemsField;
        private tgAttAlign alignField;
        private bool alignFieldSpecified;
        private string styleField;
        private tgAttValign valignField;
        private bool valignFieldSpecified;

        [XmlElementAttribute("div", typeof(tgdiv))]
        [XmlElementAttribute("br", typeof(string), DataType = "normalizedString")]
        [XmlElementAttribute("span", typeof(tgspan))]
        [XmlElementAttribute("p", typeof(tgp))]
        [XmlElementAttribute("table", typeof(tgtable))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        [XmlAttributeAttribute()]
        public tgAttAlign align
        {
            get
            {
                return this.alignField;
            }
            set
            {
                this.alignField = value;
            }
        }

        [XmlIgnoreAttribute]
        public bool alignSpecified
        {
            get
            {
                return this.alignFieldSpecified;
            }
            set
            {
                this.alignFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute(DataType = "normalizedString")]
        public string style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }

        [XmlAttributeAttribute()]
        public tgAttValign valign
        {
            get
            {
                return this.valignField;
            }
            set
            {
                this.valignField = value;
            }
        }

        [XmlIgnoreAttribute]
        public bool valignSpecified
        {
            get
            {
                return this.valignFieldSpecified;
            }
            set
            {
                this.valignFieldSpecified = value;
            }
        }

        #region Xml2Markup
        /// <summary>
        /// Returns an empty list when there are no items, otherwise one th element whose style is
        /// copied as is. Unlike tgtd, no colspan or text-align rewriting happens here.
        /// </summary>
        public List<WinGAEB.MarkupElement> MarkupElements(WinGAEB.InfoClass parentInfo)
        {
            List<WinGAEB.MarkupElement> lstRet = new List<WinGAEB.MarkupElement>();

            // A header cell with no items produces no element, so it does not count as a column in
            // tgtable.
            if (Items != null)
            {
                WinGAEB.MarkupElement th = new WinGAEB.MarkupElement(WinGAEB.ElementType.th);
                th.Content = null;
                th.Style = (style == null ? "" : style);
                lstRet.Add(th);

                foreach (object o in Items)
                {
                    if (o is tgdiv)
                    {
                        th.Children.AddRange((o as tgdiv).MarkupElements(parentInfo));
                    }
                    else if (o is tgp)
                    {
                        th.Children.AddRange((o as tgp).MarkupElements(parentInfo));
                    }
                    else if (o is tgspan)
                    {
                        th.Children.AddRange((o as tgspan).MarkupElements(parentInfo));
                    }
                    else if (o is tgtable)
                    {
                        // Nested tables recurse into tgtable.MarkupElements and get their own
                        // width row.
                        th.Children.AddRange((o as tgtable).MarkupElements(parentInfo));
                    }
                    else if (o is string)
                    {
                        // The br text itself is ignored; only a line break element is added.
                        WinGAEB.MarkupElement br = new WinGAEB.MarkupElement(WinGAEB.ElementType.br);
                        th.Children.Add(br);
                    }
                }
            }

            return lstRet;
        }

        /// <summary>
        /// Text for the cell in item order. Spans add one string each, and div, p and table add
        /// lists.
        /// </summary>
        public List<string> Strings()
        {
            List<string> lstRet = new List<string>();

            if (Items != null)
            {
                foreach (object o in Items)
                {
                    if (o is tgdiv)
                    {
                        lstRet.AddRange((o as tgdiv).Strings());
                    }
                    else if (o is tgp)
                    {
                        lstRet.AddRange((o as tgp).Strings());
                    }
                    else if (o is tgspan)
                    {
                        lstRet.Add((o as tgspan).String());
                    }
                    else if (o is tgtable)
                    {
                        lstRet.AddRange((o as tgtable).Strings());
                    }
                    else if (o is string)
                    {
                        // A line break becomes a single space in plain text.
                        lstRet.Add(" ");
                    }
                    else
                    {
                        // Unknown item types are reported through StringHelper.ShowError and
                        // otherwise skipped. MarkupElements skips them without any report.
                        string msg = "Strings(): unbekanntes objekt in \"tgth.Items\"";
                        StringHelper.ShowError(msg, ErrorLevel.Error, ErrorAudience.Internal);
                    }
                }
            }

            return lstRet;
        }
        #endregion Xml2Markup
    }

    /// <summary>
    /// Serializable data cell. Besides its content, it turns its colspan attribute into a
    /// "colspan:N;" style entry that tgtable parses.
    /// </summary>
    [XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgtd
    {
        /// <summary>
        /// Upper bound on the span written into the style. Example: colspan "45" is written as
        /// "colspan:30;".
        /// </summary>
        private const int MAX_COLSPAN = 30;

        private object[] itemsField;
        private tgAttAlign alignField;
        private bool alignFieldSpecified;
        /// <summary>
        /// Kept as a string and parsed only when markup is built. rowspan is never read in this
        /// code.
        /// </summary>
        private string colspanField;
        private string rowspanField;
        private string styleField;
        private tgAttValign valignField;
        private bool valignFieldSpecified;

        [XmlElementAttribute("span", typeof(tgspan))]
        [XmlElementAttribute("table", typeof(tgtable))]
        [XmlElementAttribute("br", typeof(string), DataType = "normalizedString")]
        [XmlElementAttribute("div", typeof(tgdiv))]
        [XmlElementAttribute("p", typeof(tgp))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        [XmlAttributeAttribute()]
        public tgAttAlign align
        {
            get
            {
                return this.alignField;
            }
            set
            {
                this.alignField = value;
            }
        }

        [XmlIgnoreAttribute]
        public bool alignSpecified
        {
            get
            {
                return this.alignFieldSpecified;
            }
            set
            {
                this.alignFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute(DataType = "integer")]
        public string colspan
        {
            get
            {
                return this.colspanField;
            }
            set
            {
                this.colspanField = value;
            }
        }

        [XmlAttributeAttribute(DataType = "integer")]
        public string rowspan
        {
            get
            {
                return this.rowspanField;
            }
            set
            {
                this.rowspanField = value;
            }
        }

        [XmlAttributeAttribute(DataType = "normalizedString")]
        public string style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }

        [XmlAttributeAttribute()]
        public tgAttValign valign
        {
            get
            {
                return this.valignField;
            }
            set
            {
                this.valignField = value;
            }
        }

        [XmlIgnoreAttribute]
        public bool valignSpecified
        {
            get
            {
                return this.valignFieldSpecified;
            }
            set
            {
                this.valignFieldSpecified = value;
            }
        }

        #region Xml2Markup
        /// <summary>
        /// Returns an empty list when there are no items, otherwise one td element. Its style may
        /// gain a renamed alignment key and a colspan entry, and its children come from the items
        /// in order.
        /// </summary>
        public List<WinGAEB.MarkupElement> MarkupElements(WinGAEB.InfoClass parentInfo, bool oneRowOnly)
        {
            List<WinGAEB.MarkupElement> lstRet = new List<WinGAEB.MarkupElement>();

            if (Items != null)
            {
                WinGAEB.MarkupElement td = new WinGAEB.MarkupElement(WinGAEB.ElementType.td);
                td.Content = null;
                string tmpStyle = (style == null ? "" : style);
                // Every "text-align" in the style becomes "align". Example: "text-align:center;"
                // becomes "align:center;".
                if (tmpStyle.Contains("text-align"))
                {
                    td.Style = tmpStyle.Replace("text-align", "align");
                }
                else
                {
                    td.Style = tmpStyle;
                }
                // An empty colspan attribute is treated as absent.
                if ((colspan != null) && (colspan != ""))
                {
                    // Skips the colspan entry only for a cell that has a width in a single-row
                    // table. tgtable then counts that cell as one column and stores its full style
                    // as that column's width.
                    if (!td.Style.Contains("width") || !oneRowOnly)
                    {
                        // The span is appended right after the existing style text, as
                        // "colspan:N;", which is the form the tgtable regex removes.
                        int iColspan = Math.Min(int.Parse(colspan), MAX_COLSPAN);
                        td.Style += "colspan:" + iColspan + ";";
                    }
                }

                // Added before its children. Items fill the same element through its reference.
                lstRet.Add(td);

                foreach (object o in Items)
                {
                    if (o is tgdiv)
                    {
                        List<WinGAEB.MarkupElement> lstTemp = (o as tgdiv).MarkupElements(parentInfo);
                        td.Children.AddRange(lstTemp);
                    }
                    else if (o is tgp)
                    {
                        List<WinGAEB.MarkupElement> lstTemp = (o as tgp).MarkupElements(parentInfo);
                        td.Children.AddRange(lstTemp);
                    }
                    else if (o is tgspan)
                    {
                        td.Children.AddRange((o as tgspan).MarkupElements(parentInfo));
                    }
                    else if (o is tgtable)
                    {
                        td.Children.AddRange((o as tgtable).MarkupElements(parentInfo));
                    }
                    else if (o is string)
                    {
                        // As in tgth, br becomes a line break element, and unknown item types are
                        // ignored here.
                        WinGAEB.MarkupElement br = new WinGAEB.MarkupElement(WinGAEB.ElementType.br);
                        td.Children.Add(br);
                    }
                }
            }

            return lstRet;
        }

        /// <summary>
        /// Same text rules as tgth.Strings: a space for br, nested content flattened, and unknown
        /// items reported.
        /// </summary>
        public List<string> Strings()
        {
            List<string> lstRet = new List<string>();

            if (Items != null)
            {
                foreach (object o in Items)
                {
                    if (o is tgdiv)
                    {
                        lstRet.AddRange((o as tgdiv).Strings());
                    }
                    else if (o is tgp)
                    {
                        lstRet.AddRange((o as tgp).Strings());
                    }
                    else if (o is tgspan)
                    {
                        lstRet.Add((o as tgspan).String());
                    }
                    else if (o is tgtable)
                    {
                        lstRet.AddRange((o as tgtable).Strings());
                    }
                    else if (o is string)
                    {
                        lstRet.Add(" ");
                    }
                    else
                    {
                        // Reported with the internal audience level. The unknown item contributes
                        // no text.
                        string msg = "Strings(): unbekanntes objekt in \"tgtd.Items\"";
                        StringHelper.ShowError(msg, ErrorLevel.Error, ErrorAudience.Internal);
                    }
                }
            }

            return lstRet;
        }
        #endregion Xml2Markup
    }
}
