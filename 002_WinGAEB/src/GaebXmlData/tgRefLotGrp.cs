/*
 * Holds an XML IDREF attribute that refers to a lot group and renders it as markup, with
 * MarkupElements wrapping the reference in one span. The copy constructor lets tgWgChange
 * deep-copy its reference list.
 */
namespace GaebXmlData
{
    using System.Xml.Serialization;
    using System.ComponentModel;
    using WinGAEB;
    
    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgRefLotGrp : IXml2Markup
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

        public tgRefLotGrp()
        {
            iDRefField = null;
        }

        public tgRefLotGrp(tgRefLotGrp src)
        {
            if (src.iDRefField != null)
            {
                this.iDRefField = src.iDRefField;
            }
        }
        /// <summary>
        /// Yields a one-span list from the reference. Unlike tgRefBoQ, a failure is both shown
        /// through StringHelper.ShowError at error level for an internal audience and written to
        /// the file log, and the list then comes back empty.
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
                GaebXmlData.StringHelper.ShowError(err, ErrorLevel.Error, ErrorAudience.Internal);
                WinGAEB.WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgRefLotGrp::MarkupElements()", err); 
            }

            return res;
        }

    }
}
