/*
 * Holds an outline text as an ordered array of mixed tgMLText and tgTextComplement items, plus a
 * yes/no flag whose companion "specified" flag controls whether XmlSerializer writes it.
 * MarkupElements and Strings walk the array in order and dispatch on the item type, and
 * GetExcelExport builds its rows from the Strings output. GetReducedXML,
 * GetDetailCompatibleObjectList and the copy constructor build new objects from the items. Add and
 * AddAsFirstTextLine replace the array with a longer one.
 */
namespace GaebXmlData
{
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    using WinGAEB;
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgOutlineText : IXml2Markup
    {
        
        /// <summary>
        /// Written to XML only while outlTSAFieldSpecified is true, following the XmlSerializer
        /// "Specified" pattern.
        /// </summary>
        private tgYesNo outlTSAField;

        private bool outlTSAFieldSpecified;

        /// <summary>
        /// The converting methods and the copy constructor handle only tgMLText and
        /// tgTextComplement items and silently skip any other type, while Add copies every item as
        /// it is.
        /// </summary>
        private object[] outlTxtField;
        
        /// <summary>
        /// Returns an empty list when OutlTxt is null; otherwise each item's elements are
        /// concatenated in array order.
        /// </summary>
        public System.Collections.Generic.List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            System.Collections.Generic.List<MarkupElement> markupElements = new System.Collections.Generic.List<MarkupElement>();

            if (OutlTxt != null)
                foreach (object obj in OutlTxt)
                {
                    if (obj is tgMLText)
                        markupElements.AddRange((obj as tgMLText).MarkupElements(parentInfo));
                    else if (obj is tgTextComplement)
                        markupElements.AddRange((obj as tgTextComplement).MarkupElements(parentInfo));
                }

            // Retags every element as OutlineText, overwriting whatever type the item's own
            // MarkupElements assigned.
            foreach (MarkupElement markupElement in markupElements)
                markupElement.MarkupType = MarkupElementType.OutlineText;

            return markupElements;
        }

        /// <summary>
        /// Only text complements receive the statistics and oz arguments; tgMLText.Strings takes
        /// none. Returns an empty list when OutlTxt is null.
        /// </summary>
        public System.Collections.Generic.List<string> Strings(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, string oz)
        {
            System.Collections.Generic.List<string> strings = new System.Collections.Generic.List<string>();

            if (OutlTxt != null)
                foreach (object obj in OutlTxt)
                {
                    if (obj is tgMLText)
                        strings.AddRange((obj as tgMLText).Strings());
                    else if (obj is tgTextComplement)
                        strings.AddRange((obj as tgTextComplement).Strings(loadStatistics, oz));
                }

            return strings;
        }

        /// <summary>
        /// Joins consecutive non-"&lt;br&gt;" strings with single spaces into one row, and each
        /// "&lt;br&gt;" closes the open row. For ["a","b","&lt;br&gt;","&lt;br&gt;","c"] this
        /// yields rows "a b" and "c"; the second "&lt;br&gt;" finds no open row and adds nothing.
        /// Every row gets OZ "LT", but only the first row gets Descr "Kurztextzeile".
        /// </summary>
        public System.Collections.Generic.List<ExcelExportLine> GetExcelExport(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, string oz)
        {
            System.Collections.Generic.List<ExcelExportLine> excelExports = new System.Collections.Generic.List<ExcelExportLine>();

            System.Collections.Generic.List<string> strings = Strings(loadStatistics, oz);

            bool first = true;
            ExcelExportLine excelExport = null;

            foreach (string s in strings)
            {
                if (s != "<br>")
                {
                    if (excelExport == null)
                    {
                        excelExport = new ExcelExportLine();
                        excelExport.Text = s;
                    }
                    else
                        excelExport.Text += " " + s;
                }
                else
                {
                    if (excelExport != null)
                    {
                        if (first)
                        {
                            first = false;
                            excelExport.Descr = "Kurztextzeile";
                        }
                        excelExport.OZ = "LT";
                        excelExports.Add(excelExport);
                        excelExport = null;
                    }
                }
            }

            // Text after the last "<br>" still becomes a row, and if no row was closed earlier it
            // is the first row and gets the Descr.
            if (excelExport != null)
            {
                if (first)
                {
                    first = false;
                    excelExport.Descr = "Kurztextzeile";
                }
                excelExport.OZ = "LT";
                excelExports.Add(excelExport);
                excelExport = null;
            }

            return excelExports;
        }

        /// <summary>
        /// Copies the flag and its specified state, then reduces each item; a null array stays null
        /// in the result.
        /// </summary>
        public tgOutlineText GetReducedXML(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, string oz)
        {
            tgOutlineText reducedGOT = new tgOutlineText();

            reducedGOT.outlTSAField = this.outlTSAField;
            reducedGOT.outlTSAFieldSpecified = this.outlTSAFieldSpecified;

            if (this.outlTxtField != null)
            {
                System.Collections.Generic.List<object> texts = new System.Collections.Generic.List<object>();

                foreach (object obj in this.OutlTxt)
                {
                    if (obj is tgMLText)
                        texts.Add((obj as tgMLText).GetReducedXML(loadStatistics, oz, false));
                    else if (obj is tgTextComplement)
                    {
                        // Bidder complements keep their reduced complement form; every other kind
                        // is flattened to fixed text.
                        if ((obj as tgTextComplement).Kind == tgTextComplementKind.Bidder)
                            texts.Add((obj as tgTextComplement).GetReducedXML(loadStatistics, oz));
                        else
                        {
                            // The complement's resolved strings become a plain tgMLText, so the
                            // result no longer carries that complement.
                            tgMLText mlt = new tgMLText(((obj as tgTextComplement).Strings(loadStatistics, oz)));
                            texts.Add(mlt);
                        }
                    }
                }

                reducedGOT.outlTxtField = texts.ToArray();
            }
            return reducedGOT;
        }

        /// <summary>
        /// Returns null, not an empty list, when there is no array; otherwise the order is kept,
        /// texts become tgFText and complements are copied with their copy constructor.
        /// </summary>
        public System.Collections.Generic.List<object> GetDetailCompatibleObjectList()
        {
            System.Collections.Generic.List<object> objectList = null;

            if (this.outlTxtField != null)
            {
                objectList = new System.Collections.Generic.List<object>();

                foreach (object obj in this.OutlTxt)
                {
                    if (obj is tgMLText)
                    {
                        tgFText ft = (obj as tgMLText).GetAsFText();
                        objectList.Add(ft);
                    }
                    else if (obj is tgTextComplement)
                    {
                        tgTextComplement tgc = new tgTextComplement((obj as tgTextComplement));
                        objectList.Add(tgc);
                    }
                }
            }

            return objectList;
        }

        /// <summary>
        /// Appends op's items after this object's items; the items are added by reference, not
        /// copied. A null op leaves everything unchanged.
        /// </summary>
        public void Add(tgOutlineText op)
        {
            if (op == null)
                return;

            // If only one side has the flag specified, that side's value wins. If both do, the
            // result is Yes when either is Yes; otherwise this object's value stays. For example,
            // this No and op Yes, both specified, gives Yes.
            if (this.outlTSAFieldSpecified || op.outlTSAFieldSpecified)
            {
                // Only this side is specified, so its value is kept as it is.
                if (this.outlTSAFieldSpecified && !op.outlTSAFieldSpecified)
                {
                }
                else if (!this.outlTSAFieldSpecified && op.outlTSAFieldSpecified)
                {
                    this.outlTSAField = op.outlTSAField;
                    this.outlTSAFieldSpecified = true;
                }
                else if (this.outlTSAField == tgYesNo.Yes || op.outlTSAField == tgYesNo.Yes)
                    this.outlTSAField = tgYesNo.Yes;
            }

            System.Collections.Generic.List<object> tgMLTextList = new System.Collections.Generic.List<object>();

            if (this.outlTxtField != null)
            {
                foreach (object tgmlt in this.outlTxtField)
                    tgMLTextList.Add(tgmlt);
            }

            if (op.outlTxtField != null)
            {
                foreach (object tgmlt in op.outlTxtField)
                    tgMLTextList.Add(tgmlt);
            }

            // Always assigns an array, which is empty when both sides had none, so OutlTxt is
            // non-null after any Add with a non-null op.
            this.outlTxtField = tgMLTextList.ToArray();
        }

        /// <summary>
        /// Null or empty text is ignored; otherwise a new paragraph is placed before all existing
        /// items.
        /// </summary>
        public void AddAsFirstTextLine(string op)
        {
            if (op == null || op.Length == 0)
                return;

            System.Collections.Generic.List<object> tgMLTextList = new System.Collections.Generic.List<object>();

            tgMLTextList.Add(tgMLText.NewParagraph(op));

            if (this.outlTxtField != null)
            {
                foreach (object tgmlt in this.outlTxtField)
                    tgMLTextList.Add(tgmlt);
            }

            this.outlTxtField = tgMLTextList.ToArray();
        }

        public tgYesNo OutlTSA
        {
            get
            {
                return this.outlTSAField;
            }
            set
            {
                this.outlTSAField = value;
            }
        }

        /// <summary>
        /// XmlSerializer reads this to decide whether to emit OutlTSA, and the property itself is
        /// never written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OutlTSASpecified
        {
            get
            {
                return this.outlTSAFieldSpecified;
            }
            set
            {
                this.outlTSAFieldSpecified = value;
            }
        }

        /// <summary>
        /// The element name picks the item type on deserialization, and the item's runtime type
        /// picks the element name on serialization.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("TextOutlTxt", typeof(tgMLText), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("TextComplement", typeof(tgTextComplement), IsNullable=false)]
        public object [] OutlTxt
        {
            get
            {
                return this.outlTxtField;
            }
            set
            {
                this.outlTxtField = value;
            }
        }

        /// <summary>
        /// The default flag value is Yes, but it stays unspecified, so it is not serialized until
        /// OutlTSASpecified is set.
        /// </summary>
        public tgOutlineText()
        {
            this.outlTSAField = tgYesNo.Yes;
            this.outlTSAFieldSpecified = false;
            this.outlTxtField = null;
        }

        /// <summary>
        /// Makes a deep copy: each item is rebuilt with its own copy constructor. A null src gives
        /// a default instance, and items of other types are dropped.
        /// </summary>
        public tgOutlineText(tgOutlineText src)
            : this()
        {
            if (src != null)
            {
                this.outlTSAField = src.outlTSAField;
                this.outlTSAFieldSpecified = src.outlTSAFieldSpecified;

                if (src.outlTxtField != null)
                {
                    System.Collections.Generic.List<object> objectList = new System.Collections.Generic.List<object>();

                    foreach (object obj in src.outlTxtField)
                    {
                        if (obj is tgMLText)
                        {
                            tgMLText n = new tgMLText(obj as tgMLText);
                            objectList.Add(n);
                        }
                        else if (obj is tgTextComplement)
                        {
                            tgTextComplement n = new tgTextComplement(obj as tgTextComplement);
                            objectList.Add(n);
                        }
                    }
                    this.outlTxtField = objectList.ToArray();
                }
            }
        }

        /// <summary>
        /// Wraps the text and style in a single tgMLText item.
        /// </summary>
        public tgOutlineText(string text, string style)
            : this()
        {
            this.outlTxtField = new object[] { new tgMLText(text, style) };
        }

        /// <summary>
        /// Wraps the text in a single tgMLText item, with the flag left at its defaults.
        /// </summary>
        public tgOutlineText(string text)
            : this()
        {
            this.outlTxtField = new object[] { new tgMLText(text) };
        }

        /// <summary>
        /// Both lists go into one tgMLText item, so the array holds exactly one entry.
        /// </summary>
        public tgOutlineText(System.Collections.Generic.List<string> texts, System.Collections.Generic.List<string> styles)
            : this()
        {
            this.outlTxtField = new object[] { new tgMLText(texts, styles) };
        }
    }
}
