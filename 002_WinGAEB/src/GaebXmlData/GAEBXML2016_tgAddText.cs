using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.LoadStatistics;
using WinGAEB.Baum;

namespace GaebXmlData
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class tgAddText : IXml2Tree, IXml2Markup
    {
        private bool _shortTextAnalyzed = false;

        private string _shortTextFirstLine;

        private List<string> _shortTextOtherLines;

        public static int _counter = 0;

        private tgMLText outlineAddTextField;

        private tgFText detailAddTextField;

        /// <remarks/>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            DataClass data = new DataClass(parentInfo.VatRateCenter);
            data.Type = NodeType.Text;
            string txt = ShortTextFirstLine(parentInfo.LoadStats);

            if (txt != null)
                txt = txt.Trim();

            data.Name = txt;
            data.ElementType = DataElementType.HeaderInfo; // if nothing higher is found, this is the default
            if (parentInfo.ElementType != DataElementType.Unknown)
            {
                data.ElementType = parentInfo.ElementType;
            }
            if (data.ElementType == DataElementType.HeaderInfo)
            {
                data.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
            }
            treeNode.AddChild(data);

            parentInfo.ID = string.Format("AddText{0}", ++_counter);
            data.GaebId = parentInfo.ID;

            MarkupElement rootElement = new MarkupElement(ElementType.Root);
            data.Markup = rootElement;

            List<MarkupElement> el = MarkupElements(parentInfo);
            rootElement.Children.AddRange(el);

            MarkupElement shortMarkupSpan = MarkupElement.Span(data.Name, "font-weight:bold;");
            MarkupElement td = new MarkupElement(ElementType.td);
            MarkupElement shortMarkupDiv = new MarkupElement(ElementType.div);
            td.Children.Add(shortMarkupDiv);
            shortMarkupDiv.Children.Add(shortMarkupSpan);
            data.ShortTextMarkup = shortMarkupDiv;

            if (DetailAddText != null)
            {
                data.ShortTextString = data.Name;
                data.LongTextString = StringHelper.StringListFusion(DetailAddText.Strings(LoadStatistics.GetDummy(), parentInfo.OZ));

                if (el != null && el.Count > 1)
                {
                    data.LongTextMarkup = new MarkupElement(ElementType.Root);
                    data.LongTextMarkup.Children.AddRange(el);
                }
            }
        }

        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> result = new List<MarkupElement>();

            MarkupElement el = TableElementBuilder.Table(TableElementBuilder.TableWidthRow(0, 10));
            MarkupElement td = new MarkupElement(ElementType.td);
            td.Style = "margin-top:2;";
            MarkupElement cell = TableElementBuilder.CellWithMargin("");

            if (DetailAddText != null)
            {
                List<MarkupElement> textList = DetailAddText.MarkupElements(parentInfo);
                int rows = 0;
                bool newPbrExpected = true;
                EditableMarkupElementType editableMarkupType = EditableMarkupElementType.NotEditable;
                MarkupElementType markupType = MarkupElementType.CompleteTextUnswitched;
                td.EditableMarkupType = editableMarkupType;
                td.MarkupType = markupType;

                foreach (MarkupElement me in textList)
                {
                    rows++;
                    bool addTrans = false;
                    bool pbrExpected = false;
                    bool crToAddExpected = false;
                    newPbrExpected = false;
                    var newEditableType = me.EditableMarkupTypeRaw;
                    MarkupElementType newMarkupType = (me.MarkupType == MarkupElementType.Unknown) ? MarkupElementType.CompleteTextUnswitched : me.MarkupType;
                    // if switch to another text type is detected -> finish "last" line
                    if (editableMarkupType != newEditableType ||
                        markupType != newMarkupType)
                    {
                        addTrans = true;
                        td.EditableMarkupType = editableMarkupType;
                        td.MarkupType = markupType;

                        editableMarkupType = newEditableType;
                        markupType = newMarkupType;
                    }

                    if (me.Type == ElementType.pbr)
                    {
                        addTrans = true;
                        crToAddExpected = true;
                        pbrExpected = true;
                        newPbrExpected = true;
                    }
                    else if (rows > 10)
                    {
                        if (me.Type == ElementType.p)
                        {
                            addTrans = true;
                        }
                        else if (me.Type == ElementType.br)
                        {
                            addTrans = true;
                            crToAddExpected = true;
                        }
                    }

                    if (addTrans)
                    {
                        MarkupElement rowEl = TableElementBuilder.Row(td, cell);
                        rowEl.EditableMarkupType = td.EditableMarkupTypeRaw;
                        rowEl.MarkupType = td.MarkupType;

                        el.Children.Add(rowEl);
                        result.Add(el);

                        td = new MarkupElement(ElementType.td);
                        td.EditableMarkupType = editableMarkupType;
                        td.MarkupType = markupType;
                        cell = TableElementBuilder.Cell("");

                        MarkupElement el1 = TableElementBuilder.Table(TableElementBuilder.TableWidthRow(0, 10));
                        el = el1;
                        rows = 0;
                    }

                    if (pbrExpected)
                    {
                        me.MarkupType = MarkupElementType.CompleteTextUnswitched;
                        result.Add(me);
                    }
                    else
                    {
                        if (crToAddExpected)
                        {
                        }
                        else
                        {
                            td.Children.Add(me);
                        }
                    }
                }

                // finish last row
                MarkupElement row2 = TableElementBuilder.Row(td, cell);
                row2.EditableMarkupType = td.EditableMarkupTypeRaw;
                row2.MarkupType = td.MarkupType;
                el.Children.Add(row2);
                result.Add(el);

                if (!newPbrExpected)
                {
                    // give an empty row at the end if no new pbr is expected
                    MarkupElement row2_1 = new MarkupElement(ElementType.pbr);
                    row2_1.MarkupType = MarkupElementType.CompleteTextUnswitched;
                    result.Add(row2_1);
                }
            }

            return result;
        }

        public string ShortTextFirstLine(LoadStatistics loadStatistics)
        {
            if (!_shortTextAnalyzed)
            {
                FillShortText(loadStatistics);
            }

            return _shortTextFirstLine;
        }

        public List<string> ShortTextOtherLines(LoadStatistics loadStatistics)
        {
            if (!_shortTextAnalyzed)
            {
                FillShortText(loadStatistics);
            }

            return _shortTextOtherLines;
        }

        public List<string> ShortTextLines(LoadStatistics loadStatistics)
        {
            if (!_shortTextAnalyzed)
            {
                FillShortText(loadStatistics);
            }

            List<string> result = new List<string>();
            if (_shortTextFirstLine != null)
            {
                result.Add(_shortTextFirstLine);
            }
            if (_shortTextOtherLines != null && _shortTextOtherLines.Count > 0)
            {
                result.AddRange(_shortTextOtherLines);
            }
            return result;
        }

        private void FillShortText(LoadStatistics loadStatistics)
        {
            this._shortTextAnalyzed = true;
            this._shortTextFirstLine = "Zusatztext";
            this._shortTextOtherLines = new List<string>();

            if (OutlineAddText != null)
            {
                List<string> lines = OutlineAddText.Strings();
                List<string> detailLines = new List<string>();

                bool firstSection = true;
                string actLine = "";
                string actSpace = "";
                foreach (string line in lines)
                {
                    if (firstSection)
                    {
                        if (line == "<br>")
                        {
                            firstSection = false;
                        }
                        else
                        {
                            actLine = actLine + actSpace + line;
                            actSpace = " ";
                        }
                    }
                    else
                    {
                        detailLines.Add(line);
                    }
                }
                if (actLine.Length > 0)
                    this._shortTextFirstLine = actLine;

                actLine = "";
                foreach (string line in detailLines)
                {
                    if (line == "<br>")
                    {
                        this._shortTextOtherLines.Add(actLine);
                        actLine = "";
                        actSpace = "";
                    }
                    else
                    {
                        actLine = actLine + actSpace + line;
                        actSpace = " ";
                    }
                }
                if (actLine.Length > 0)
                    this._shortTextOtherLines.Add(actLine);
            }
        }

        /// <remarks/>
        public void GetExcelExport(ExportOrder toExport, LoadStatistics loadStatistics, ExcelExportData export)
        {
            List<string> shortTextLines = ShortTextLines(loadStatistics);
            bool firstSection = true;
            ExcelExportLine line = null;
            foreach (string text in shortTextLines)
            {
                if (text != "<br>")
                {
                    if (line == null)
                    {
                        line = new ExcelExportLine();
                        line.Text = text;
                    }
                    else
                    {
                        line.Text = line.Text + " " + text;
                    }
                }
                else
                {
                    if (line != null)
                    {
                        if (firstSection)
                        {
                            firstSection = false;
                            line.Descr = "Zusatztextzeile";
                        }
                        line.OZ = "ZT";
                        export.Add(line);
                        line = null;
                    }
                }
            }
            if (line != null)
            {
                if (firstSection)
                {
                    firstSection = false;
                    line.Descr = "Zusatztextzeile";
                }
                line.OZ = "ZT";
                export.Add(line);
                line = null;
            }

            if (DetailAddText != null)
            {
                List<string> detailTextLines = DetailAddText.Strings(loadStatistics, "AddText");
                firstSection = true;
                foreach (string text in detailTextLines)
                {
                    if (text != "<br>")
                    {
                        if (line == null)
                        {
                            line = new ExcelExportLine();
                            line.Text = text;
                        }
                        else
                        {
                            line.Text = line.Text + " " + text;
                        }
                    }
                    else
                    {
                        if (line != null)
                        {
                            if (firstSection)
                            {
                                firstSection = false;
                                line.Descr = "Langtextzeile";
                            }
                            line.OZ = "LT";
                            export.Add(line);
                            line = null;
                        }
                    }
                }
                if (line != null)
                {
                    if (firstSection)
                    {
                        firstSection = false;
                        line.Descr = "Langtextzeile";
                    }
                    line.OZ = "LT";
                    export.Add(line);
                    line = null;
                }
            }
        }

        //================================================
        // GetReducedXML
        //================================================
        public tgAddText GetReducedXML(LoadStatistics loadStatistics)
        {
            tgAddText result = new tgAddText();
            if (this.outlineAddTextField != null)
            {
                result.outlineAddTextField = this.outlineAddTextField.GetReducedXML(loadStatistics, "AddText", false);
            }
            if (this.detailAddTextField != null)
            {
                result.detailAddTextField = this.detailAddTextField.GetReducedXML(loadStatistics, "AddText");
            }
            return result;
        }

        //================================================
        // GetGAEB90ExportTextLines
        //================================================
        public List<string> GetGAEB90ExportTextLines(int lineLength, LoadStatistics loadStatistics)
        {
            List<string> result = new List<string>();
            string outlineText = null;
            if (this.outlineAddTextField != null)
            {
                result.AddRange(this.outlineAddTextField.GetGAEB90ExportTextLines(lineLength, loadStatistics, "AddText"));
                if (result.Count() > 0)
                    outlineText = result.ElementAt(0);
            }
            if (this.detailAddTextField != null)
            {
                List<string> detailFtextLines = this.detailAddTextField.GetGAEB90ExportTextLines(lineLength, loadStatistics, "AddText");
                if (detailFtextLines.Count() > 0 && !string.IsNullOrEmpty(detailFtextLines.ElementAt(0)) && !string.IsNullOrEmpty(outlineText))
                {
                    // Wenn am Anfang vom F-Text eine Dopplung von der ersten Zeile des Kurztextes ist ('Zweizeilen-Textbausteine'), die Dublette entfernen
                    if (detailFtextLines.ElementAt(0).TrimEnd() == outlineText.TrimEnd())
                        detailFtextLines.RemoveAt(0);
                }
                result.AddRange(detailFtextLines);
            }
            return result;
        }

        //================================================
        // SetOutlineText
        //================================================
        public void SetOutlineText(string text)
        {
            OutlineAddText = new tgMLText(text);
        }

        //================================================
        // SetDetailText
        //================================================
        public void SetDetailText(string text)
        {
            DetailAddText = new tgFText(text);
        }

        /// <remarks/>
        public tgMLText OutlineAddText
        {
            get
            {
                return this.outlineAddTextField;
            }
            set
            {
                this.outlineAddTextField = value;
            }
        }

        /// <remarks/>
        public tgFText DetailAddText
        {
            get
            {
                return this.detailAddTextField;
            }
            set
            {
                this.detailAddTextField = value;
            }
        }

        //======================================================================
        // tgAddText
        //
        // Constructor
        //======================================================================
        public tgAddText()
        {
            this.outlineAddTextField = null;
            this.detailAddTextField = null;
        }

        //======================================================================
        // tgAddText
        //
        // Copy-Constructor
        //======================================================================
        public tgAddText(tgAddText src) : this()
        {
            if (src.outlineAddTextField != null)
                this.outlineAddTextField = new tgMLText(src.outlineAddTextField);
            if (src.detailAddTextField != null)
                this.detailAddTextField = new tgFText(src.detailAddTextField);
        }

        //======================================================================
        // tgAddText
        //
        // Constructor out of GAEB90 Pos
        //======================================================================
        public tgAddText(GAEB90Node src) : this()
        {
            src.Consumed = true;

            if (src.Children != null && src.Children.Count > 1)
            {
                GAEB90Node textNode = src.Children[1];
                string outlineTextArt = textNode.Text();
                if (outlineTextArt != null && outlineTextArt.Count() > 0)
                {
                    outlineTextArt = outlineTextArt.TrimEnd();
                    this.outlineAddTextField = new tgMLText(outlineTextArt, "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";");
                    textNode.Consumed = false;
                }
            }
            this.detailAddTextField = tgFText.BuildObject(src, false);
        }

        //======================================================================
        // tgAddText
        //
        // Constructor out of DataPos
        //======================================================================
        public tgAddText(DataPos src) : this()
        {
            src.Consumed = true;
            string posArtikel = src.Artikel;
            if (posArtikel != null && posArtikel.Length > 0)
                this.outlineAddTextField = new tgMLText(posArtikel, "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";");

            this.detailAddTextField = tgFText.BuildObject(src);
        }
    }
}
