using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.LoadStatistics;
using WinGAEB.DataObjects;
using static WinGAEB.DataObjects.TableElementBuilder;

namespace GaebXmlData
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgLotGrp : IXml2Tree
    {
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            DataClass nowNode = new DataClass(parentInfo.VatRateCenter);

            // Info
            nowNode.Name = "Losgruppe " + LotGrNo;
            nowNode.ElementType = DataElementType.LotGrp;

            // info Text als Markup
            MarkupElement htmlRootNode = new MarkupElement(ElementType.Root);
            nowNode.Markup = htmlRootNode;

            MarkupElement htmlTableNode = Table(TableWidthRow(120, 0, 100));
            htmlRootNode.Children.Add(htmlTableNode);

            MarkupElement htmlRowNode = Row(Cell(nowNode.Name, cellStyle: "font-weight:bold;"), Cell(""), Cell(""));
            htmlTableNode.Children.Add(htmlRowNode);

            if (RefLotNo != null)
            {
                foreach (tgRefBoQCtgy refBoQCtgy in RefLotNo)
                {
                    MarkupElement htmlNode = new MarkupElement(ElementType.td);
                    htmlNode.Children.AddRange(refBoQCtgy.MarkupElements(parentInfo));
                    htmlRowNode = Row(Cell(""), htmlNode, Cell(""));
                    htmlTableNode.Children.Add(htmlRowNode);
                }
            }

            treeNode.AddChild(nowNode);
        }

        public void Merge(tgLotGrp x84, LoadStatistics loadStatistics)
        {
            if (LotGrNo != x84.LotGrNo)
            {
                string sError = "Interner Fehler: Die Losgruppen Zuordnung funktioniert nicht!";
                loadStatistics.AddWarning(sError);
            }
            else
            {
                if (x84.Totals != null)
                {
                    this.Totals = new tgTotals(x84.Totals);
                }
            }
        }

        public tgLotGrp Separate()
        {
            tgLotGrp result = new tgLotGrp();

            if (this.lotGrNoField != null)
            {
                result.lotGrNoField = this.lotGrNoField;
            }
            if (this.refLotNoField != null)
            {
                result.refLotNoField = new tgRefBoQCtgy[this.refLotNoField.Length];
                int i = 0;
                foreach (tgRefBoQCtgy iRefBoQCtgy in this.refLotNoField)
                {
                    result.refLotNoField[i] = new tgRefBoQCtgy(iRefBoQCtgy);
                    i++;
                }
            }
            if (this.totalsField != null)
            {
                result.totalsField = new tgTotals(this.totalsField);
            }
            if (this.idField != null)
            {
                result.idField = this.idField;
            }

            return result;
        }

        public void SaveTotals()
        {
            if (this.Totals != null)
            {
                this.totalsBackup = this.Totals;
                this.Totals = null;
            }
        }

        public void ReSaveTotals()
        {
            if (this.totalsBackup != null)
            {
                this.Totals = this.totalsBackup;
                this.totalsBackup = null;
            }
        }

        private string lotGrNoField;

        private tgRefBoQCtgy[] refLotNoField;

        private tgTotals totalsField;

        private tgTotals totalsBackup;

        private string idField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LotGrNo
        {
            get
            {
                return this.lotGrNoField;
            }
            set
            {
                this.lotGrNoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RefLotNo")]
        public tgRefBoQCtgy[] RefLotNo
        {
            get
            {
                return this.refLotNoField;
            }
            set
            {
                this.refLotNoField = value;
            }
        }

        /// <remarks/>
        public tgTotals Totals
        {
            get
            {
                return this.totalsField;
            }
            set
            {
                this.totalsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }
}
