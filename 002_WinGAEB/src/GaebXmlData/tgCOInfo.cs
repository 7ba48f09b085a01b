/*
 * Holds one change-order record for XML serialization. Each optional element has a bool
 * XxxSpecified companion that XmlSerializer checks before writing the element and sets after
 * reading one. COStatus goes to XML as a string, while the value is kept as a tgCOStatus and can
 * be reached directly through COStatusEnum. GetReducedXML builds a new instance that carries only
 * the number, the status and the date.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using WinGAEB;
using WinGAEB.LoadStatistics;


namespace GaebXmlData
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgCOInfo : IXml2Tree
    {

        private string cONoField;

        private tgCOPhase cOPhaseField;

        private bool cOPhaseFieldSpecified;

        private tgCOStatus cOStatusField;

        private bool cOStatusFieldSpecified;

        private tgCOInfoCOInit cOInitField;

        private bool cOInitFieldSpecified;

        private tgFText cOReasField;

        private string refBoQCOInfoField;

        private System.DateTime cODateField;

        private bool cODateFieldSpecified;



        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
        }

        // reduce for stats saver
        public tgCOInfo GetReducedXML(LoadStatistics loadStatistics)
        {
            // The copy starts blank, so COPhase, COInit, COReas and RefBoQCOInfo stay at their
            // defaults. Every Specified flag stays false unless it is set below.
            tgCOInfo retChangeOrder = new tgCOInfo();

            // CONo has no Specified flag, so it is copied as it is, including null.
            retChangeOrder.CONo = CONo; // required

            if (COStatusSpecified)
            {
                // The flag is set before the value, and the COStatus setter works it out again. If
                // the string from the getter does not parse back through Enum.TryParse, the copy
                // ends with COStatusSpecified false and no status.
                retChangeOrder.COStatusSpecified = true;
                retChangeOrder.COStatus = COStatus;
            }

            if (CODateSpecified)
            {
                // Copying only behind the flag check keeps an absent date absent, instead of
                // writing DateTime's default value into the reduced copy.
                retChangeOrder.CODateSpecified = true;
                retChangeOrder.CODate = CODate;
            }

            return retChangeOrder;
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string CONo
        {
            get
            {
                return this.cONoField;
            }
            set
            {
                this.cONoField = value;
            }
        }

        public tgCOPhase COPhase
        {
            get
            {
                return this.cOPhaseField;
            }
            set
            {
                this.cOPhaseField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool COPhaseSpecified
        {
            get
            {
                return this.cOPhaseFieldSpecified;
            }
            set
            {
                this.cOPhaseFieldSpecified = value;
            }
        }

        public string COStatus
        {
            get
            {
                // EnumConverter turns the stored enum into its XML text, and that text is what
                // XmlSerializer writes for this element.
                return WinGAEB.EnumConverter.AsXmlString(this.cOStatusField);
            }
            set
            {
                // Values that do not parse leave the status unspecified
                tgCOStatus _result = tgCOStatus.Recog;
                // Enum.TryParse here is case-sensitive, returns false for null and also accepts
                // numeric strings. When it fails, cOStatusField keeps its previous value and only
                // the flag changes.
                if (Enum.TryParse(value, out _result) == true)
                {
                    cOStatusField = _result;
                    this.COStatusSpecified = true;
                }
                else
                {
                    this.COStatusSpecified = false;
                }
            }
        }

        [XmlIgnore]
        public tgCOStatus COStatusEnum
        {
            get
            {
                return this.cOStatusField;
            }
            set
            {
                this.cOStatusField = value;
            }
        }


        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool COStatusSpecified
        {
            get
            {
                return this.cOStatusFieldSpecified;
            }
            set
            {
                this.cOStatusFieldSpecified = value;
            }
        }

        public tgCOInfoCOInit COInit
        {
            get
            {
                return this.cOInitField;
            }
            set
            {
                this.cOInitField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool COInitSpecified
        {
            get
            {
                return this.cOInitFieldSpecified;
            }
            set
            {
                this.cOInitFieldSpecified = value;
            }
        }

        public tgFText COReas
        {
            get
            {
                return this.cOReasField;
            }
            set
            {
                this.cOReasField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string RefBoQCOInfo
        {
            get
            {
                return this.refBoQCOInfoField;
            }
            set
            {
                this.refBoQCOInfoField = value;
            }
        }

        /// <summary>
        /// The date DataType makes the serializer write only the calendar day and drop any time of
        /// day.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime CODate
        {
            get
            {
                return this.cODateField;
            }
            set
            {
                this.cODateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CODateSpecified
        {
            get
            {
                return this.cODateFieldSpecified;
            }
            set
            {
                this.cODateFieldSpecified = value;
            }
        }
    }
}
