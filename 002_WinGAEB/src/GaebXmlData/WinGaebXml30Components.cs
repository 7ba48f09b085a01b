/*
 * Holds a structured reference made of one catalog record and a list of identifier records, in
 * classes that XmlSerializer reads and writes. Each class has a default constructor that resets
 * every field and a copy constructor, so an object graph can be cloned member by member. STLNumber
 * on the outer class builds a display string by asking the catalog for its own STLNumber and then
 * appending the STLNumber of each identifier record.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GaebXmlData
{
    /// <summary>
    /// Pairs an optional catalog record with an optional array of identifier records; either may be
    /// null after deserialization or construction.
    /// </summary>
    [System.SerializableAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgSTLBBau
    {
        #region fields
        /// <summary>
        /// Null until set or deserialized; STLNumber then keeps its fixed prefix instead of the
        /// catalog text.
        /// </summary>
        private tgSTLBBauCtlg sTLBBauCtlgField;
        /// <summary>
        /// Null when no identifier elements exist; the copy constructor also leaves it null for an
        /// empty source array.
        /// </summary>
        private tgSTLBBauID[] sTLBBauIDField;
        #endregion

        /// <summary>
        /// Returns the catalog text when a catalog is set, else the fixed prefix, then appends each
        /// identifier's text until the result is longer than 40 characters.
        /// </summary>
        public string STLNumber()
        {
			string strRet = "STLB-Bau ";
            // This replaces the prefix entirely; if every catalog field is null or empty, the
            // catalog returns an empty string and the result starts empty.
            if(STLBBauCtlg != null)
                strRet = STLBBauCtlg.STLNumber();
            if(sTLBBauIDField != null)
            {
                foreach(tgSTLBBauID el in sTLBBauIDField)
                {
                    // A null piece adds nothing, since string concatenation treats null as empty.
                    strRet	+= el.STLNumber();
					// The length is tested after appending, so the returned string can exceed 40
					// characters by the length of the last piece.
					if(strRet.Length > 40)
						break;
                }
            }
            return(strRet);

        }

        public tgSTLBBauCtlg STLBBauCtlg
        {
            get
            {
                return this.sTLBBauCtlgField;
            }
            set
            {
                this.sTLBBauCtlgField = value;
            }
        }

        /// <summary>
        /// Without a wrapper element, each array entry is written as its own repeated STLBBauID
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("STLBBauID")]
        public tgSTLBBauID[] STLBBauID
        {
            get
            {
                return this.sTLBBauIDField;
            }
            set
            {
                this.sTLBBauIDField = value;
            }
        }
        #region ctor
        //----------------------------------------------------------
		// standard ctor
        //----------------------------------------------------------
        public tgSTLBBau()
        {
            sTLBBauCtlgField    = null;
            sTLBBauIDField      = null;
        }

        //----------------------------------------------------------
		// copy ctor
        //----------------------------------------------------------
        public tgSTLBBau(tgSTLBBau src)
            : this()
        {
            // A null source leaves the object as the default constructor built it.
            if(src != null)
            {
                if(src.sTLBBauCtlgField != null)
                    this.sTLBBauCtlgField   = new tgSTLBBauCtlg(src.sTLBBauCtlgField);
                if(src.sTLBBauIDField != null)
                {
                    // An empty source array is not copied, so the clone holds null rather than a
                    // zero-length array.
                    if(src.sTLBBauIDField.Length > 0)
                    {
                        this.sTLBBauIDField = new tgSTLBBauID[src.sTLBBauIDField.Length];
                        int i = 0;
                        // Each element is cloned through its copy constructor; a null source
                        // element becomes a default-constructed element, not null.
                        for (i = 0; i < src.sTLBBauIDField.Length; i++)
                            this.sTLBBauIDField[i] = new tgSTLBBauID(src.sTLBBauIDField[i]);
                    }
                }
            }
        }
        #endregion ctor
    }
    /// <summary>
    /// Catalog record of five string fields, all kept as strings even where the XML type is a date
    /// or integer.
    /// </summary>
    [System.SerializableAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgSTLBBauCtlg
    {

        #region fields
        private string ctlgNameField;
        private string versDateField;
        private string wCtgField;
        private string groupField;
        private string costGrpField;
        #endregion


        /// <summary>
        /// Joins name, version and the WCtg value with single spaces, rewriting the version from
        /// year-month form to month/year.
        /// </summary>
        public string STLNumber()
        {
			// Concatenating nulls gives an empty string, never null, so this only tests whether
			// any of the three fields has text.
			string retStr = ctlgNameField + VersDate + WCtg;

			// With all three fields null or empty the empty string is returned unchanged.
			if(retStr != null  &&  retStr.Length > 0)
			{
				// yyyy-MM -> MM/yyyy
				string versDateEi	= null;
				if(VersDate != null  &&  VersDate.Length > 0)
                {
				    // DateTime.Parse uses the current culture and throws FormatException if the
				    // stored value cannot be parsed.
				    DateTime  versDateDT = DateTime.Parse(VersDate);
                    versDateEi = versDateDT.ToString("MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                }
				// A missing version leaves two spaces; for example name "A", no version and WCtg
				// "B" give "A  B".
				retStr = ctlgNameField + " " + versDateEi + " " + WCtg;
            }

			return(retStr);
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string CtlgName
        {
            get
            {
                return this.ctlgNameField;
            }
            set
            {
                this.ctlgNameField = value;
            }
        }

        /// <summary>
        /// gYearMonth maps the XML year-month type onto a plain string, so no date check happens
        /// when it is set in code.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYearMonth")]
        public string VersDate
        {
            get
            {
                return this.versDateField;
            }
            set
            {
                this.versDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string WCtg
        {
            get
            {
                return this.wCtgField;
            }
            set
            {
                this.wCtgField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Group
        {
            get
            {
                return this.groupField;
            }
            set
            {
                this.groupField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string CostGrp
        {
            get
            {
                return this.costGrpField;
            }
            set
            {
                this.costGrpField = value;
            }
        }
        #region ctor
        //----------------------------------------------------------
		// standard ctor
        //----------------------------------------------------------
        public tgSTLBBauCtlg()
        {
            ctlgNameField   = null;
            versDateField   = null;
            wCtgField       = null;
            groupField      = null;
            costGrpField    = null;
        }
        //----------------------------------------------------------
		// main  ctor
        //----------------------------------------------------------
        public tgSTLBBauCtlg(string ctlgName,
                             string versDate,
                             string wCtg,
                             string group,
                             string costGrp)
            : this()
        {
            ctlgNameField   = ctlgName;
            versDateField   = versDate;
            wCtgField       = wCtg;
            groupField      = group;
            costGrpField    = costGrp;
        }

        //----------------------------------------------------------
		// copy ctor
        //----------------------------------------------------------
        public tgSTLBBauCtlg(tgSTLBBauCtlg src)
            : this()
        {
            // Strings are immutable, so copying the references yields an independent clone.
            if(src != null)
            {
                this.ctlgNameField  = src.ctlgNameField;
                this.versDateField  = src.versDateField;
                this.wCtgField      = src.wCtgField;
                this.groupField     = src.groupField;
                this.costGrpField   = src.costGrpField;
            }
        }
        #endregion ctor
    }
    /// <summary>
    /// Identifier record of three integer-typed string fields and an optional flag.
    /// </summary>
    [System.SerializableAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgSTLBBauID
    {
        #region fields
        private string artChrIdentField;
        private string artChIdxField;
        private string chVIdentField;
        private tgYes outlTextPartField;

        /// <summary>
        /// Mirrors the XmlSerializer "Specified" pattern: OutlTextPart is written only while this
        /// is true.
        /// </summary>
        private bool outlTextPartFieldSpecified;
        #endregion


        /// <summary>
        /// Contributes the identifier's piece of the outer STLNumber; the shown body always returns
        /// null.
        /// </summary>
        public string STLNumber()
        {
			string strRet = null;
			
			return(strRet);
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ArtChrIdent
        {
            get
            {
                return this.artChrIdentField;
            }
            set
            {
                this.artChrIdentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ArtChIdx
        {
            get
            {
                return this.artChIdxField;
            }
            set
            {
                this.artChIdxField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ChVIdent
        {
            get
            {
                return this.chVIdentField;
            }
            set
            {
                this.chVIdentField = value;
            }
        }

        public tgYes OutlTextPart
        {
            get
            {
                return this.outlTextPartField;
            }
            set
            {
                this.outlTextPartField = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML while the serializer still consults it
        /// for OutlTextPart.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OutlTextPartSpecified
        {
            get
            {
                return this.outlTextPartFieldSpecified;
            }
            set
            {
                this.outlTextPartFieldSpecified = value;
            }
        }

        #region ctor
        //----------------------------------------------------------
		// standard ctor
        //----------------------------------------------------------
        public tgSTLBBauID()
        {
            artChrIdentField    = null;
            artChIdxField       = null;
            chVIdentField       = null;
            // The default value Yes is not emitted because Specified starts false; set
            // OutlTextPartSpecified to true to write it.
            outlTextPartField   = tgYes.Yes;
            outlTextPartFieldSpecified = false;
        }
        //----------------------------------------------------------
		// copy ctor
        //----------------------------------------------------------
        public tgSTLBBauID(tgSTLBBauID src)
            : this()
        {
            if(src != null)
            {
                this.artChrIdentField           = src.artChrIdentField;
                this.artChIdxField              = src.artChIdxField;
                this.chVIdentField              = src.chVIdentField;
                this.outlTextPartField          = src.outlTextPartField;
                // Copying the flag together with the value keeps the clone's serialized output the
                // same as the source's.
                this.outlTextPartFieldSpecified = src.outlTextPartFieldSpecified;
            }
        }
        #endregion ctor
    }
}
