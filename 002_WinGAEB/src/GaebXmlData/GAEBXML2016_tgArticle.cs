using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;

namespace GaebXmlData
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgArticle : IXml2Markup
    {
        private string brandField;

        private string artNoField;

        private decimal qtyField;

        private bool qtyFieldSpecified;

        private string quField;

        private tgMLText artOutlineField;

        private tgAddText[] addTextField;

        /// <remarks/>
        public tgArticle()
        {
            this.brandField = null;
            this.artNoField = null;
            this.qtyField = 0m;
            this.qtyFieldSpecified = false;
            this.quField = null;
            this.artOutlineField = null;
            this.addTextField = null;
        }

        public tgArticle(tgArticle src)
          : this()
        {
            if (src.brandField != null)
            {
                this.brandField = src.brandField;
            }
            else
            {
                this.brandField = null;
            }
            if (src.artNoField != null)
            {
                this.artNoField = src.artNoField;
            }
            else
            {
                this.artNoField = null;
            }
            this.qtyField = src.qtyField;
            this.qtyFieldSpecified = src.qtyFieldSpecified;
            if (src.quField != null)
            {
                this.quField = src.quField;
            }
            else
            {
                this.quField = null;
            }
            if (src.artOutlineField != null)
            {
                this.artOutlineField = new tgMLText(src.artOutlineField);
            }
            else
            {
                this.artOutlineField = null;
            }
            if (src.addTextField != null)
            {
                this.addTextField = new tgAddText[src.addTextField.Length];
                int i = 0;
                foreach (tgAddText t in src.addTextField)
                {
                    this.addTextField[i++] = new tgAddText(t);
                }
            }
            else
            {
                this.addTextField = null;
            }
        }

        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> result = new List<MarkupElement>();

            MarkupElement row1 = TableElementBuilder.Row(
                TableElementBuilder.Cell("Artikelinformationen: " + this.brandField ?? ""),
                TableElementBuilder.Cell(!string.IsNullOrEmpty(this.artNoField) ? "Art. Nr.:" + this.artNoField : ""));
            result.Add(row1);

            if (this.artOutlineField != null)
            {
                result.AddRange(this.artOutlineField.MarkupElements(parentInfo));
            }

            if (this.AddText != null && this.AddText.Length > 0)
            {
                foreach (tgAddText tga in this.AddText)
                {
                    result.AddRange(tga.MarkupElements(parentInfo));
                }
            }

            return result;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string Brand
        {
            get
            {
                return this.brandField;
            }
            set
            {
                this.brandField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string ArtNo
        {
            get
            {
                return this.artNoField;
            }
            set
            {
                this.artNoField = value;
            }
        }

        /// <remarks/>
        public decimal Qty
        {
            get
            {
                return this.qtyField;
            }
            set
            {
                this.qtyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QtySpecified
        {
            get
            {
                return this.qtyFieldSpecified;
            }
            set
            {
                this.qtyFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string QU
        {
            get
            {
                return this.quField;
            }
            set
            {
                this.quField = value;
            }
        }

        /// <remarks/>
        public tgMLText ArtOutline
        {
            get
            {
                return this.artOutlineField;
            }
            set
            {
                this.artOutlineField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AddText")]
        public tgAddText[] AddText
        {
            get
            {
                return this.addTextField;
            }
            set
            {
                this.addTextField = value;
            }
        }
    }
}
