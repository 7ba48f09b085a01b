/*
 * Holds the complete text of a description for XML serialization: the long text as an ordered mix
 * of text sections and text complements, plus the short text. The copy constructor builds a deep
 * copy by handing each long-text entry and the short text to that type's own copy constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GaebXmlData
{
    /// <summary>
    /// <para xml:lang="de">vollständiger Text: Langtext (DetailTxt) und Kurztext (OutlineText)</para>
    /// <para xml:lang="en">complete text</para>
    /// </summary>
    [XmlType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgCompleteText
    {
        /// <summary>
        /// Long-text entries in document order; the serializer picks the element name Text or
        /// TextComplement from each entry's runtime type.
        /// </summary>
        private object[] detailTxtField;
        private tgOutlineText outlineTextField;

        public tgCompleteText()
        {
            this.detailTxtField = null;
            this.outlineTextField = null;
        }

        /// <summary>
        /// Expects a non-null src; null members of src stay null in the copy.
        /// </summary>
        public tgCompleteText(tgCompleteText src)
            : this()
        {
            if (src.detailTxtField != null)
            {
                List<object> items = new List<object>();
                foreach (object obj in src.detailTxtField)
                {
                    // Entries of any other type are skipped, so the copied array can be shorter
                    // than the source array.
                    if (obj is tgFText)
                        items.Add(new tgFText((tgFText)obj));
                    else if (obj is tgTextComplement)
                        items.Add(new tgTextComplement((tgTextComplement)obj));
                }
                // A non-null but empty source array yields an empty array, not null.
                this.detailTxtField = items.ToArray();
            }
            if (src.outlineTextField != null)
                this.outlineTextField = new tgOutlineText(src.outlineTextField);
        }

        /// <summary>Langtext: Textabschnitte und Textergänzungen in ihrer Reihenfolge</summary>
        [XmlArrayItem("Text", typeof(tgFText), IsNullable = false)]
        [XmlArrayItem("TextComplement", typeof(tgTextComplement), IsNullable = false)]
        public object[] DetailTxt
        {
            get { return this.detailTxtField; }
            set { this.detailTxtField = value; }
        }

        /// <summary>Kurztext</summary>
        public tgOutlineText OutlineText
        {
            get { return this.outlineTextField; }
            set { this.outlineTextField = value; }
        }
    }
}
