/*
 * Wraps an XML IDREF attribute that points at a bill of quantities, so it can be serialized and
 * also displayed. MarkupElements turns the stored reference into a single span, and the copy
 * constructor duplicates the reference so tgWgChange can clone its reference list.
 */
namespace GaebXmlData
{
    using System.Xml.Serialization;
    using System.ComponentModel;
    using WinGAEB;

    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgRefBoQ : IXml2Markup
    {

        [XmlAttribute(DataType = "IDREF")]
        public string IDRef
        {
            get
            {
                return this.iDRefField;
            }
            set
            {
                this.iDRefField = value;
            }
        }

        private string iDRefField;

        public tgRefBoQ()
        {
            iDRefField = null;
        }

        public tgRefBoQ(tgRefBoQ src)
        {
            if (src.iDRefField != null)
            {
                this.iDRefField = src.iDRefField;
            }
        }

        /// <summary>
        /// Returns a list holding one span built from the raw reference string. If building it
        /// throws, the exception is written to the file log and the list comes back empty.
        /// </summary>
        public System.Collections.Generic.List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            System.Collections.Generic.List<MarkupElement> res = new System.Collections.Generic.List<MarkupElement>();
            try
            {
                MarkupElement span;

                span = MarkupElement.Span(iDRefField);
                res.Add(span);
            }
            catch (System.Exception err)
            {
                WinGAEB.WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgRefBoQ::MarkupElements()", err);
            }

            return res;
        }


    }
}
