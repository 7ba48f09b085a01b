/*
 * Holds one catalogue number as XML text content with an optional Type attribute, in the shape
 * XmlSerializer reads and writes. The default constructor picks STLBBauZ as the type but leaves
 * TypeSpecified false, so the serializer writes no Type attribute until a caller, or the string
 * constructor, marks it specified. STLNumber turns the stored text into a display label.
 */
namespace GaebXmlData
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgStLNo
    {
        #region private fields
                
        private tgStLNoType typeField;

        /// <summary>
        /// XmlSerializer writes the Type attribute only while this is true.
        /// </summary>
        private bool typeFieldSpecified;

        private string valueField;
        #endregion

        #region helper methods

        public string STLNumber()
        {
            string sLNummer = null;
            // Null and empty values both return null instead of a label, so callers must handle
            // null. Example: Value "123" gives "StL-Nr 123".
            if (Value != null && Value.Length > 0)
            {
                sLNummer = "StL-Nr " + Value;
            }

            return sLNummer;
        }
        
        #endregion


        #region public properties Serialized to XML only

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public tgStLNoType Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified
        {
            get
            {
                return this.typeFieldSpecified;
            }
            set
            {
                this.typeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute(DataType = "normalizedString")]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
        #endregion

        public tgStLNo()
        {
            typeField = tgStLNoType.STLBBauZ;
            typeFieldSpecified = false;
            valueField = null;
        }

        /// <summary>
        /// Copies each field one by one; src must not be null.
        /// </summary>
        public tgStLNo(tgStLNo src)
        {
            typeField = src.typeField;
            typeFieldSpecified = src.typeFieldSpecified;
            valueField = src.valueField;
        }

        /// <summary>
        /// Only the codes "1" (StLB) and "2" (StLK) are taken. Any other code, null included, keeps
        /// the defaults and drops value, so Value stays null.
        /// </summary>
        public tgStLNo(string type, string value) : this()
        {
            switch (type)
            {
                case "1":
                case "2":
                    switch (type)
                    {
                        case "1":
                            typeField = tgStLNoType.StLB;
                            break;
                        case "2":
                            typeField = tgStLNoType.StLK;
                            break;
                        default:
                            typeField = tgStLNoType.STLBBauZ;
                            break;
                    }
                    // Setting this ensures the chosen type is written as an attribute when
                    // serialized.
                    typeFieldSpecified = true;
                    valueField = value;
                    break;
                default:
                    break;
            }
        }
    }
}
