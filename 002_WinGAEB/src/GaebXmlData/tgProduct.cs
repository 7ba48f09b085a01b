/*
 * Holds a product's supplementary data (a manufacturer address, additional texts and articles) for
 * XML serialization and turns it into table rows for display. MarkupElements emits a header row,
 * then an optional labelled address block, then the rows of every AddText and every Article in
 * array order, each child building its own rows from the same parentInfo. The copy constructor
 * duplicates the address and both arrays through the children's own copy constructors.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using WinGAEB;
using WinGAEB.DataObjects;

namespace GaebXmlData
{
    /// <summary>
    /// Supplementary information about a product
    /// </summary>

    [XmlType()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgProduct : IXml2Markup
    {
        /// <summary>
        /// Rows come out in a fixed order: header, address label plus address rows, add-text rows,
        /// then article rows.
        /// </summary>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> list = new List<MarkupElement>();
            MarkupElement tr;

            // Every row here has two cells, with an empty second cell, which keeps the label rows
            // aligned with the two-column layout.
            tr = TableElementBuilder.Row(
                TableElementBuilder.Cell("Produktinformationen:", null, "font-size:large;"),
                TableElementBuilder.Cell("")
                );

            list.Add(tr);

            // With no address, both the label row and the address rows are left out, so no empty
            // "Herstelleradresse:" heading appears.
            if (this.addressField != null)
            {
                tr = TableElementBuilder.Row(
                    TableElementBuilder.Cell("Herstelleradresse:"),
                    TableElementBuilder.Cell("")
                    );

                list.Add(tr);

                list.AddRange(this.addressField.MarkupElements(parentInfo));
            }

            // A null array and an empty array are handled the same way and add no rows.
            if (this.AddText != null && this.AddText.Length != 0)
            {
                foreach (tgAddText item in this.AddText)
                {
                    list.AddRange(item.MarkupElements(parentInfo));
                }
            }

            if (this.Article != null && this.Article.Length != 0)
            {
                foreach (tgArticle item in this.Article)
                {
                    list.AddRange(item.MarkupElements(parentInfo));
                }
            }
            return list;
        }

        #region public members

        /// <summary>
        /// With all three fields null, MarkupElements returns only the header row.
        /// </summary>
        public tgProduct()
        {
            this.addressField = null;
            this.addTextField = null;
            this.articleField = null;
        }

        /// <summary>
        /// src must not be null, because its fields are read directly.
        /// </summary>
        public tgProduct(tgProduct src)
        {
            if (src.addressField != null)
            {
                this.addressField = new tgAddress(src.addressField);
            }
            if (src.addTextField != null)
            {
                // The new array has the same length as the source, and pos fills it in the same
                // element order.
                this.addTextField=new tgAddText[src.addTextField.Length];
                int pos = 0;
                foreach (tgAddText at in src.addTextField)
                {
                    this.addTextField[pos++] = new tgAddText(at);
                }
            }
            if (src.articleField != null)
            {
                this.articleField=new tgArticle[src.articleField.Length];
                int pos = 0;
                foreach (tgArticle ar in src.articleField)
                {
                    this.articleField[pos++] = new tgArticle(ar);
                }
            }
        }

        #endregion


        #region properties

        public tgAddress Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }


        /// <summary>
        /// Each array item is written as a repeated AddText sibling element, with no wrapper
        /// element around them.
        /// </summary>
        [XmlElement("AddText")]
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

        [XmlElement("Article")]
        public tgArticle[] Article
        {
            get
            {
                return this.articleField;
            }
            set
            {
                this.articleField = value;
            }
        }

        #endregion

        #region private members

        private tgAddress addressField;

        private tgAddText[] addTextField;

        private tgArticle[] articleField;

        #endregion

    }
    
}
