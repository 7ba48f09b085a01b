/*
 * Turns the markup tree of one entry into WPF flow-document content. AddBlocks walks an element's
 * children, and AddElement sorts each one: inline elements go into a shared paragraph through
 * AddInline and CreateInline, while any other element becomes a block from CreateBlock (table,
 * list, paragraph or section), which calls back into AddBlocks for nested content. Every built
 * element gets its markup element as DataContext and is passed to Register, and edit boxes and
 * displayed values go to AddJumpableItem. The methods share the builder's state: _pageBreak is set
 * by page-break elements, and _skipPrices, _availableSize, _viewer and Resources are read while
 * building.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WinGAEB.Controls;
using WinGAEB.Tools;

namespace WinGAEB.LVView
{
    /// <summary>
    /// Die Elemente des FlowDocument: table/tr/td/th (Tabelle, twr gibt die Spaltenbreiten), ul/ol/li (Liste),
    /// p (Absatz), div und Root (Abschnitt), span (Text), br (Zeilenumbruch), pbr (Seitenumbruch beim Drucken),
    /// Image (Bild), btn (Schaltfläche), lnk (Verweis), cbb (Auswahlliste), Eingabefelder (ExtendedTextBox) und
    /// angezeigte Werte (BindableRun).
    /// </summary>
    public partial class LVItemBuilder
    {
        /// <summary>
        /// When _skipPrices is set, elements of these input types are shown as plain values even if
        /// editable, and they are not offered as jump targets.
        /// </summary>
        private static readonly GaebInputFieldType[] PriceFields =
        {
            GaebInputFieldType.UnitPrice, GaebInputFieldType.Pricesplit, GaebInputFieldType.SumPrice,
            GaebInputFieldType.SumPriceAfterDisc, GaebInputFieldType.SumPriceGross, GaebInputFieldType.DiscountPercent,
            GaebInputFieldType.DiscountAmount, GaebInputFieldType.CashDiscount, GaebInputFieldType.Vat
        };

        #region blocks
        /// <summary>
        /// Baut die Kinder von <paramref name="parent"/> in den Abschnitt; aufeinanderfolgende Inline-Elemente
        /// kommen in einen gemeinsamen Absatz.
        /// </summary>
        private void AddBlocks(MarkupElement parent, Section section)
        {
            // The paragraph is shared across the siblings: AddElement creates it at the first
            // inline and clears it at a block, so span, br, span land in one paragraph, and a span
            // after a table starts a new one.
            Paragraph paragraph = null;
            foreach (MarkupElement child in parent.Children)
            {
                AddElement(child, section, ref paragraph);
            }
            // A leaf that has only text gets its own margin-free paragraph; an element with
            // children, even if all are invisible, adds no text here.
            if (parent.Children.Count == 0 && !string.IsNullOrEmpty(parent.Content))
            {
                Paragraph text = new Paragraph(new Run(parent.Content));
                text.DataContext = parent;
                text.Margin = new Thickness(0);
                section.Blocks.Add(text);
            }
        }

        private void AddElement(MarkupElement element, Section section, ref Paragraph paragraph)
        {
            // An invisible element returns without clearing the paragraph, so inlines on both
            // sides of a hidden block still share one paragraph.
            if (!element.VisibleEx)
            {
                return;
            }
            // Checked before IsInline, which also lists pbr, so a page break never creates an
            // empty paragraph and does not end the current one.
            if (element.Type == ElementType.pbr)
            {
                _pageBreak = true; // breaks the page of the printout only
                return;
            }
            if (IsInline(element))
            {
                if (paragraph == null)
                {
                    // The paragraph is added to the section as soon as it is created; later
                    // inlines are appended to this same object, which keeps document order.
                    paragraph = new Paragraph();
                    paragraph.DataContext = element;
                    paragraph.Margin = new Thickness(0);
                    section.Blocks.Add(paragraph);
                }
                AddInline(element, paragraph.Inlines);
            }
            else
            {
                // Clearing the reference makes the next inline open a new paragraph after this
                // block instead of joining one placed above it.
                paragraph = null;
                Block block = CreateBlock(element);
                // CreateBlock returns null for width rows (twr, twd), which are then dropped
                // without being registered.
                if (block != null)
                {
                    section.Blocks.Add(block);
                    Register(element, block);
                }
            }
        }

        private Block CreateBlock(MarkupElement element)
        {
            Block block;
            switch (element.Type)
            {
                // Width rows only carry column widths, which CreateTable reads; returning here
                // skips the style code below, which would fail on a null block.
                case ElementType.twr:
                case ElementType.twd:
                    return null;
                case ElementType.table:
                    block = CreateTable(element);
                    break;
                case ElementType.ul:
                case ElementType.ol:
                    block = CreateList(element);
                    break;
                case ElementType.p:
                    // A WPF Paragraph can hold only inlines, so a p with a block child, such as a
                    // table, becomes a Section. A p with no children passes All and becomes a
                    // Paragraph holding its Content.
                    if (element.Children.All(IsInline))
                    {
                        Paragraph paragraph = new Paragraph();
                        AddInlines(element, paragraph.Inlines);
                        block = paragraph;
                    }
                    else
                    {
                        block = CreateSection(element);
                    }
                    break;
                default:
                    block = CreateSection(element);
                    break;
            }
            block.DataContext = element;
            ApplyStyle(element.Style, block, null);
            // The margin is set as a local value after the style, so it takes precedence over any
            // margin setter in that style.
            block.Margin = WinGAEBStyle.MarginThickness(element.Style);
            return block;
        }

        private Section CreateSection(MarkupElement element)
        {
            Section section = new Section();
            section.DataContext = element;
            AddBlocks(element, section);
            return section;
        }

        private Table CreateTable(MarkupElement element)
        {
            Table table = new Table();
            table.CellSpacing = 0;
            TableRowGroup rowGroup = new TableRowGroup();
            table.RowGroups.Add(rowGroup);
            foreach (MarkupElement row in element.Children)
            {
                // Width rows are read even when invisible, and each of their children adds one
                // column; a table without a twr row gets no columns from here.
                if (row.Type == ElementType.twr)
                {
                    foreach (MarkupElement widthCell in row.Children)
                    {
                        table.Columns.Add(new TableColumn { Width = ColumnWidth(widthCell.Style) });
                    }
                }
                else if (row.VisibleEx)
                {
                    TableRow tableRow = new TableRow();
                    tableRow.DataContext = row;
                    ApplyStyle(row.Style, tableRow, null);
                    // content put directly into the table fills a row of its own
                    IEnumerable<MarkupElement> cells = row.Type == ElementType.tr ? row.Children : new List<MarkupElement> { row };
                    foreach (MarkupElement cell in cells)
                    {
                        tableRow.Cells.Add(CreateCell(cell));
                    }
                    rowGroup.Rows.Add(tableRow);
                }
            }
            return table;
        }

        /// <summary>
        /// Eine Zelle; eine unsichtbare bleibt leer, damit die folgenden Zellen in ihrer Spalte bleiben.
        /// </summary>
        private TableCell CreateCell(MarkupElement cell)
        {
            TableCell tableCell = new TableCell();
            tableCell.DataContext = cell;
            // An invisible cell still gets its column span below, so the later cells keep their
            // columns.
            if (cell.VisibleEx)
            {
                Section content = new Section();
                content.DataContext = cell;
                tableCell.Blocks.Add(content);
                // The children of td and th are laid out as blocks; any other element placed
                // directly in a row becomes the cell's only content.
                if (cell.Type == ElementType.td || cell.Type == ElementType.th)
                {
                    AddBlocks(cell, content);
                }
                else
                {
                    Paragraph paragraph = null;
                    AddElement(cell, content, ref paragraph);
                }
                ApplyStyle(cell.Style, tableCell, null);
                // The margin given in the cell's style becomes inner padding, since the cell
                // itself has no margin.
                tableCell.Padding = WinGAEBStyle.MarginThickness(cell.Style);
                if (cell.Type == ElementType.th)
                {
                    tableCell.FontWeight = FontWeights.Bold;
                }
            }
            KeyValuePair<string, string> colspan = new KeyValuePair<string, string>("", "");
            int span;
            // For example, "colspan:3" gives a span of 3, while "colspan:1", "colspan:x" or no
            // colspan leaves the default of one column.
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(cell.Style, "colspan", ref colspan) && int.TryParse(colspan.Value, out span) && span > 1)
            {
                tableCell.ColumnSpan = span;
            }
            return tableCell;
        }

        /// <summary>
        /// Spaltenbreite aus "width:N" (Pixel) oder "width:N*" (Anteil); ohne Angabe teilt sich die Spalte den Rest.
        /// </summary>
        private static GridLength ColumnWidth(string style)
        {
            KeyValuePair<string, string> width = new KeyValuePair<string, string>("", "");
            double value;
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(style, "width", ref width))
            {
                // For example, "width:120px" gives 120 pixels, "width:2*" gives a star share of 2,
                // and "width:0" or "width:abc" falls through to 1*. Parsing uses the invariant
                // culture, so the decimal separator is a dot.
                bool star = width.Value.EndsWith("*");
                string number = width.Value.TrimEnd('*').Replace("pt", "").Replace("px", "").Trim();
                if (double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value > 0)
                {
                    return new GridLength(value, star ? GridUnitType.Star : GridUnitType.Pixel);
                }
            }
            return new GridLength(1, GridUnitType.Star);
        }

        private List CreateList(MarkupElement element)
        {
            List list = new List();
            // ol gives numbered markers; ul gives bullets.
            list.MarkerStyle = element.Type == ElementType.ol ? TextMarkerStyle.Decimal : TextMarkerStyle.Disc;
            foreach (MarkupElement child in element.Children)
            {
                if (!child.VisibleEx)
                {
                    continue;
                }
                Section content = new Section();
                content.DataContext = child;
                ListItem item = new ListItem();
                item.Blocks.Add(content);
                item.DataContext = child;
                // An li lays out its children as blocks and passes its style to the list item; any
                // other child becomes the only content of its item, and the item gets no style of
                // its own.
                if (child.Type == ElementType.li)
                {
                    AddBlocks(child, content);
                    ApplyStyle(child.Style, item, null);
                }
                else
                {
                    Paragraph paragraph = null;
                    AddElement(child, content, ref paragraph);
                }
                list.ListItems.Add(item);
            }
            return list;
        }
        #endregion

        #region inlines
        private static bool IsInline(MarkupElement element)
        {
            switch (element.Type)
            {
                case ElementType.span:
                case ElementType.br:
                case ElementType.pbr:
                case ElementType.btn:
                case ElementType.lnk:
                case ElementType.cbb:
                case ElementType.Image:
                    return true;
                default:
                    // Every bidirectional element counts as inline, whatever its type, so input
                    // fields and shown values always sit inside a paragraph.
                    return element is BidirectionalMarkupElement;
            }
        }

        private void AddInlines(MarkupElement parent, InlineCollection inlines)
        {
            foreach (MarkupElement child in parent.Children)
            {
                // AddInline does not check visibility itself, so invisible children are skipped
                // here.
                if (child.VisibleEx)
                {
                    AddInline(child, inlines);
                }
            }
            if (parent.Children.Count == 0 && !string.IsNullOrEmpty(parent.Content))
            {
                Run text = new Run(parent.Content);
                text.DataContext = parent;
                inlines.Add(text);
            }
        }

        private void AddInline(MarkupElement element, InlineCollection inlines)
        {
            // CreateInline returns null for a page break or an image that fails to load; then
            // nothing is added or registered.
            Inline inline = CreateInline(element);
            if (inline != null)
            {
                inline.DataContext = element;
                inlines.Add(inline);
                Register(element, inline);
            }
        }

        private Inline CreateInline(MarkupElement element)
        {
            BidirectionalMarkupElement bidirectional = element as BidirectionalMarkupElement;
            if (bidirectional != null)
            {
                bool price = PriceFields.Contains(bidirectional.InputFieldType);
                // Editable elements become edit boxes, except price fields while prices are
                // skipped. With SkipPrices on, an editable UnitPrice falls through to a shown
                // value that cannot be reached by jumping.
                if (element is EditableMarkupElement && !(_skipPrices && price))
                {
                    // No style is passed, because CreateEditBox has already applied the element's
                    // style on top of the resource style.
                    return UIContainer(CreateEditBox(bidirectional), null);
                }
                // The run shows the element's Content property and follows changes to it.
                BindableRun value = new BindableRun(element, "Content");
                ApplyStyle(element.Style, value, null);
                if (!(_skipPrices && price))
                {
                    AddJumpableItem(value, bidirectional.InputFieldType);
                }
                return value;
            }

            switch (element.Type)
            {
                case ElementType.br:
                    return new LineBreak();
                case ElementType.pbr:
                    // Reached only through AddInlines, for example a pbr inside a span, since
                    // AddElement handles a top-level pbr before this point. It sets the flag and
                    // adds no content.
                    _pageBreak = true;
                    return null;
                case ElementType.btn:
                    return UIContainer(CreateButton(element), element.Style);
                case ElementType.cbb:
                    return UIContainer(CreateComboBox(element), element.Style);
                case ElementType.Image:
                    return UIContainer(CreateImage(element), element.Style);
                case ElementType.lnk:
                    Hyperlink link = new Hyperlink(new Run(element.Content ?? ""));
                    NavigationMarkupElement navigation = element as NavigationMarkupElement;
                    if (navigation != null)
                    {
                        // The click goes to the element's own handler, and its Path is shown as
                        // the tooltip.
                        link.Click += navigation.LinkEventHandler;
                        link.ToolTip = navigation.Path;
                    }
                    ApplyStyle(element.Style, link, null);
                    return link;
                default:
                    Inline inline;
                    // An element with children becomes a Span built from its children,
                    // recursively; otherwise a Run of its Content, which is empty if the content
                    // is null.
                    if (element.Children.Count > 0)
                    {
                        Span span = new Span();
                        AddInlines(element, span.Inlines);
                        inline = span;
                    }
                    else
                    {
                        inline = new Run(element.Content ?? "");
                    }
                    ApplyStyle(element.Style, inline, null);
                    return inline;
            }
        }

        private static InlineUIContainer UIContainer(FrameworkElement child, string style)
        {
            // A null child, such as an image that failed to load, gives null, so the caller adds
            // nothing.
            if (child == null)
            {
                return null;
            }
            if (style != null)
            {
                ApplyStyle(style, child, null);
            }
            InlineUIContainer container = new InlineUIContainer(child);
            // Centres the control on the line of text it sits in.
            container.BaselineAlignment = BaselineAlignment.Center;
            return container;
        }
        #endregion

        #region controls
        /// <summary>
        /// Eingabefeld, gebunden an den Inhalt des Elementes (schreibgeschützt, solange MarkupIsReadOnly gilt).
        /// Der Style kommt aus den Ressourcen (nach der Art der Eingabe), ergänzt um den Style des Elementes;
        /// dessen TextBox-Eigenschaften (MaxLines:1;MaxLength:40;...) werden direkt gesetzt.
        /// </summary>
        private ExtendedTextBox CreateEditBox(BidirectionalMarkupElement element)
        {
            ExtendedTextBox box = new ExtendedTextBox();
            box.DataContext = element;
            // The base style comes from Resources, chosen by EditBoxStyleKey. If the key is
            // missing, or there is no window and Resources is an empty dictionary, the base is
            // null and only the element's own style applies.
            ApplyStyle(element.Style, box, Resources[EditBoxStyleKey(element.EditType)] as Style);
            // With LostFocus, the markup content is written back only when the box loses focus,
            // not on every keystroke.
            box.SetBinding(TextBox.TextProperty, new Binding("Content") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus });
            box.SetBinding(TextBoxBase.IsReadOnlyProperty, new Binding("MarkupIsReadOnly") { Mode = BindingMode.OneWay });
            box.SetBinding(FrameworkElement.ToolTipProperty, new Binding("ToolTipText") { Mode = BindingMode.OneWay });
            if (!string.IsNullOrEmpty(element.Style))
            {
                // Only pairs named after a writable ExtendedTextBox dependency property are set.
                // "MaxLength:40" sets 40 through the property's converter, while
                // "font-weight:bold" finds no property and is left to ApplyStyle. A value that
                // contains ':' splits into more than two parts and is skipped.
                foreach (string pair in element.Style.Split(';'))
                {
                    string[] keyValue = pair.Split(':');
                    DependencyPropertyDescriptor property = keyValue.Length == 2
                        ? DependencyPropertyDescriptor.FromName(keyValue[0].Trim(), typeof(ExtendedTextBox), typeof(ExtendedTextBox))
                        : null;
                    if (property != null && !property.IsReadOnly)
                    {
                        try
                        {
                            box.SetValue(property.DependencyProperty, property.Converter.ConvertFromInvariantString(keyValue[1].Trim()));
                        }
                        catch (Exception ex)
                        {
                            // A value that cannot be converted is logged as a warning, and the
                            // remaining pairs are still applied.
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "LVItemBuilder::CreateEditBox", ex);
                        }
                    }
                }
            }

            // In a print builder the box switches to its print view; a builder with a viewer hooks
            // focus tracking and offers the box as a jump target; with neither, the box is
            // returned unchanged.
            if (IsPrintBuilder)
            {
                box.PrintView = 1;
            }
            else if (_viewer != null)
            {
                box.GotFocus += _viewer.TextBoxFocus;
                AddJumpableItem(box, element.InputFieldType);
            }

            return box;
        }

        private static string EditBoxStyleKey(EditableElementType editType)
        {
            switch (editType)
            {
                case EditableElementType.eNumber:
                    return "NumberEditBox";
                case EditableElementType.eMultiline:
                    return "MultiLineTextEditBox";
                case EditableElementType.eFormula:
                    return "FormulaTextEditBox";
                case EditableElementType.eFormulaComment:
                    return "FormulaCommentTextEditBox";
                // Any other edit type uses the plain text style.
                default:
                    return "TextEditBox";
            }
        }

        private static Button CreateButton(MarkupElement element)
        {
            Button button = new Button();
            button.Content = element.Content;
            button.DataContext = element;
            ButtonMarkupElement buttonMarkup = element as ButtonMarkupElement;
            if (buttonMarkup != null)
            {
                button.Click += buttonMarkup.ButtonEventHandler;
            }
            return button;
        }

        private static ComboBox CreateComboBox(MarkupElement element)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.DataContext = element;
            foreach (MarkupElement choice in element.Children)
            {
                ComboBoxItem item = new ComboBoxItem { Content = choice.Content };
                comboBox.Items.Add(item);
                // The item whose text equals the element's Content is selected; if several match,
                // the last one wins.
                if (choice.Content == element.Content)
                {
                    comboBox.SelectedItem = item;
                }
            }
            ComboBoxMarkupElement comboBoxMarkup = element as ComboBoxMarkupElement;
            if (comboBoxMarkup != null)
            {
                // The handler is attached after the initial selection, so filling the box does not
                // fire ComboBoxChanged.
                comboBox.SelectionChanged += comboBoxMarkup.ComboBoxChanged;
            }
            return comboBox;
        }

        /// <summary>
        /// Bild aus den Base64-Daten des Elementes, höchstens so breit wie der Eintrag.
        /// </summary>
        private Image CreateImage(MarkupElement element)
        {
            try
            {
                BitmapImage bitmap = new BitmapImage();
                // Content is read as Base64. OnLoad makes the bitmap copy all data during EndInit,
                // so the stream can be disposed when the using block ends.
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(element.Content)))
                {
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = stream;
                    bitmap.EndInit();
                }
                Image image = new Image();
                image.Source = bitmap;
                image.Stretch = Stretch.Uniform;
                // DownOnly with MaxWidth set to the available width shrinks a wide image to fit
                // but never enlarges a small one.
                image.StretchDirection = StretchDirection.DownOnly;
                image.MaxWidth = _availableSize.Width;
                image.DataContext = element;
                return image;
            }
            catch (Exception ex)
            {
                // Invalid Base64 or image data is logged, and the null result makes UIContainer
                // add nothing.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "LVItemBuilder::CreateImage", ex);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Wendet den Style-Text eines Markup-Elementes (z.B. "font-weight:bold;align:right;") über WinGAEBStyle
        /// auf ein Element an; ein Rahmen ist schwarz, wenn der Text keine Farbe nennt.
        /// </summary>
        private static void ApplyStyle(string styleString, DependencyObject element, Style basedOn)
        {
            Style style = basedOn;
            if (!string.IsNullOrEmpty(styleString))
            {
                // A new style derived from basedOn keeps the resource setters and adds those from
                // the style text. With an empty style text, basedOn is used as is, and with no
                // base either there is nothing to apply.
                style = basedOn != null ? new Style(basedOn.TargetType, basedOn) : new Style();
                if (element is Block || element is TableCell)
                {
                    // This setter comes first, so a border named in the style text without a
                    // colour is drawn in black.
                    style.Setters.Add(new Setter(Block.BorderBrushProperty, Brushes.Black));
                }
                WinGAEBStyle.Instance.ApplyWinGAEBStyle(styleString, ref style, element);
            }
            if (style == null)
            {
                return;
            }
            try
            {
                FrameworkElement frameworkElement = element as FrameworkElement;
                if (frameworkElement != null)
                {
                    // Controls are FrameworkElements; blocks, inlines, table rows and cells are
                    // FrameworkContentElements, the only other kind passed in here.
                    frameworkElement.Style = style;
                }
                else
                {
                    ((FrameworkContentElement)element).Style = style;
                }
            }
            catch (Exception ex)
            {
                // An exception from the assignment is logged as a warning, and the element keeps
                // the style it had before.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "LVItemBuilder::ApplyStyle", ex);
            }
        }
    }
}
