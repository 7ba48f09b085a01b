/*
 * Holds maintenance data for XML serialization: MaintType, ProcessType, ContrTransDate,
 * ContrTransTime, ContrLaw and Deadline. The last four each have a bool XxxSpecified companion
 * that XmlSerializer checks before writing the element and sets after reading it. MaintType and
 * ProcessType have no such flag. The default constructor fills every field and clears all four
 * flags. The copy constructor duplicates another instance field by field, flags included.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using WinGAEB;

namespace GaebXmlData
{
    [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgMaintInfo : IXml2Tree
    {

        private tgMaintInfoMaintType maintTypeField;

        private tgMaintInfoProcessType processTypeField;

        private System.DateTime contrTransDateField;

        private bool contrTransDateFieldSpecified;

        private System.DateTime contrTransTimeField;

        private bool contrTransTimeFieldSpecified;

        private tgMaintInfoContrLaw contrLawField;

        private bool contrLawFieldSpecified;

        private tgMaintInfoDeadline deadlineField;

        private bool deadlineFieldSpecified;



        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
        }

        public tgMaintInfoMaintType MaintType
        {
            get
            {
                return this.maintTypeField;
            }
            set
            {
                this.maintTypeField = value;
            }
        }

        public tgMaintInfoProcessType ProcessType
        {
            get
            {
                return this.processTypeField;
            }
            set
            {
                this.processTypeField = value;
            }
        }

        /// <summary>
        /// Because of the date DataType, only the day reaches the XML. ContrTransTime holds a time
        /// of day under its own time DataType.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime ContrTransDate
        {
            get
            {
                return this.contrTransDateField;
            }
            set
            {
                this.contrTransDateField = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML, but the serializer still finds it by
        /// name and uses it to decide whether ContrTransDate is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContrTransDateSpecified
        {
            get
            {
                return this.contrTransDateFieldSpecified;
            }
            set
            {
                this.contrTransDateFieldSpecified = value;
            }
        }

        /// <summary>
        /// The time DataType writes only the time-of-day portion, so the date part of this DateTime
        /// is not written out.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "time")]
        public System.DateTime ContrTransTime
        {
            get
            {
                return this.contrTransTimeField;
            }
            set
            {
                this.contrTransTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContrTransTimeSpecified
        {
            get
            {
                return this.contrTransTimeFieldSpecified;
            }
            set
            {
                this.contrTransTimeFieldSpecified = value;
            }
        }

        public tgMaintInfoContrLaw ContrLaw
        {
            get
            {
                return this.contrLawField;
            }
            set
            {
                this.contrLawField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContrLawSpecified
        {
            get
            {
                return this.contrLawFieldSpecified;
            }
            set
            {
                this.contrLawFieldSpecified = value;
            }
        }

        public tgMaintInfoDeadline Deadline
        {
            get
            {
                return this.deadlineField;
            }
            set
            {
                this.deadlineField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeadlineSpecified
        {
            get
            {
                return this.deadlineFieldSpecified;
            }
            set
            {
                this.deadlineFieldSpecified = value;
            }
        }

        // Default constructor
        public tgMaintInfo()
        {
            // A fresh instance serializes these two defaults, because MaintType and ProcessType
            // have no Specified flag to suppress them.
            this.maintTypeField = tgMaintInfoMaintType.Maint;
            this.processTypeField = tgMaintInfoProcessType.StandCon;
            // MinValue is a placeholder. With the flag false the serializer leaves the element
            // out, so this value never appears in the output.
            this.contrTransDateField = DateTime.MinValue;
            this.contrTransDateFieldSpecified = false;
            this.contrTransTimeField = DateTime.MinValue;
            this.contrTransTimeFieldSpecified = false;
            // The default ContrLaw value only reaches the XML after ContrLawSpecified is turned
            // on, which is why value and flag are set side by side.
            this.contrLawField = tgMaintInfoContrLaw.OwnForOwn;
            this.contrLawFieldSpecified = false;
            this.deadlineField = tgMaintInfoDeadline.Imm;
            this.deadlineFieldSpecified = false;
        }



        // Copy constructor !
        public tgMaintInfo(tgMaintInfo src)
        {
            // A null src throws NullReferenceException at this first access. The Specified flags
            // are copied along with their values, so the copy leaves out and writes exactly the
            // same optional elements as the source.
            this.maintTypeField = src.maintTypeField;
            this.processTypeField = src.processTypeField;
            this.contrTransDateField = src.contrTransDateField;
            this.contrTransDateFieldSpecified = src.contrTransDateFieldSpecified;
            this.contrTransTimeField = src.contrTransTimeField;
            this.contrTransTimeFieldSpecified = src.contrTransTimeFieldSpecified;
            this.contrLawField = src.contrLawField;
            this.contrLawFieldSpecified = src.contrLawFieldSpecified;
            this.deadlineField = src.deadlineField;
            this.deadlineFieldSpecified = src.deadlineFieldSpecified;
        }


    }
}
