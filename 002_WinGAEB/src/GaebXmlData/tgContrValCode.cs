/*
 * Holds a percentage and a number for XML serialization. UpdateTree has an empty body, so calling
 * it leaves the tree unchanged.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using WinGAEB;

namespace GaebXmlData
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public class tgContrValCode : IXml2Tree
    {
        private decimal percentField;

        /// <summary>
        /// Kept as a string. It is serialized with the XML type positiveInteger.
        /// </summary>
        private string numberField;

        public void UpdateTree (WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo)
        {
        }

        public decimal Percent
        {
            get
            {
                return this.percentField;
            }
            set
            {
                this.percentField = value;
            }
        }

        [XmlElementAttribute(DataType="positiveInteger")]
        public string Number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
            }
        }
    }
}
