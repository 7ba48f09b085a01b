/*
 * Models an XML image element: layout attributes such as alignment, border, spacing and width,
 * plus the image data carried as element text in the declared encoding. The copy constructor
 * duplicates all of these settings. MarkupElements turns the image into one image markup element
 * for display, using only the type, data and width.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using WinGAEB;
using System.Xml.Schema;

namespace GaebXmlData {
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgImage : IXml2Markup {
        private tgAttAlign alignField;
        private bool alignFieldSpecified;
        private string borderField;
        private string hspaceField;
        private string vspaceField;
        private string widthField;
        private tgImageType typeField;
        private string nameField;
        private tgImageEncoding encodingField;
        private string valueField;

        /// <summary>
        /// Alignment defaults to center but is marked not specified, so XmlSerializer leaves the
        /// align attribute out. Encoding defaults to base64, the same value as its DefaultValue, so
        /// that attribute is also omitted when unchanged.
        /// </summary>
        public tgImage() {
            this.alignField = tgAttAlign.center;
            this.alignFieldSpecified = false;
            this.borderField = null;
            this.hspaceField = null;
            this.vspaceField = null;
            this.widthField = null;
            this.typeField = tgImageType.imagejpeg;
            this.nameField = null;
            this.encodingField = tgImageEncoding.base64;
            this.valueField = null;
        }

        /// <summary>
        /// src must not be null. All fields are strings or enums, so copying them gives a copy that
        /// changes independently. Skipped null fields simply stay null.
        /// </summary>
        public tgImage(tgImage src) {
            this.alignField = src.alignField;
            this.alignFieldSpecified = src.alignFieldSpecified;
            if (src.borderField != null) {
                this.borderField = src.borderField;
            }
            if (src.hspaceField != null) {
                this.hspaceField = src.hspaceField;
            }
            if (src.vspaceField != null) {
                this.vspaceField = src.vspaceField;
            }
            if (src.widthField != null) {
                this.widthField = src.widthField;
            }
            this.typeField = src.typeField;
            if (src.nameField != null) {
                this.nameField = src.nameField;
            }
            this.encodingField = src.encodingField;
            if (src.valueField != null) {
                this.valueField = src.valueField;
            }
        }

        /// <summary>
        /// erzeugt aus der aktuellen Instanz eine Liste aus ein oder mehr MarkupElementen
        /// </summary>
        /// <returns>die Liste der MarkupElements</returns>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo) {
            List<MarkupElement> res = new List<MarkupElement>();
            // The markup element is created with the file extension derived from the image type,
            // and carries the image data unchanged as its content.
            MarkupElement me = new ImageMarkupElement(WinGAEB.EnumConverter.Extension(this.typeField));
            me.Content = this.Value;
            string iWidth = this.width;
            // Only a set width becomes inline style, for example width "5cm" gives "width:5cm;".
            // Alignment, border and spacing are not rendered.
            if(width != null)
                me.Style = "width:" + iWidth + ";";
            res.Add(me);
            return res;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public tgAttAlign align {
            get {
                return this.alignField;
            }
            set {
                this.alignField = value;
            }
        }

        /// <summary>
        /// Not serialized itself. XmlSerializer writes align only while this is true and sets it to
        /// true when it reads an align attribute.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool alignSpecified {
            get {
                return this.alignFieldSpecified;
            }
            set {
                this.alignFieldSpecified = value;
            }
        }

        /// <summary>
        /// Declared as an XML integer but kept as a string, so no number conversion happens here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
        public string border {
            get {
                return this.borderField;
            }
            set {
                this.borderField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "normalizedString")]
        public string hspace {
            get {
                return this.hspaceField;
            }
            set {
                this.hspaceField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "normalizedString")]
        public string vspace {
            get {
                return this.vspaceField;
            }
            set {
                this.vspaceField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "normalizedString")]
        public string width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public tgImageType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "normalizedString")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DefaultValue(tgImageEncoding.base64)]
        public tgImageEncoding Encoding {
            get {
                return this.encodingField;
            }
            set {
                this.encodingField = value;
            }
        }

        /// <summary>
        /// The image data is the element's text content, in the form stated by Encoding.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
