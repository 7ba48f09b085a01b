namespace WinGAEB
{
    using WinGAEB.LoadStatistics;
    using System;
    using System.Collections.Generic;
    using System.IO;


    /// <summary>
    /// The LVGruppe (group) node.
    /// </summary>
    public class GAEB90ExportLVGruppeNode : GAEB90ExportNode
    {
        #region Private Fields

        /// <summary>Indicating, whether the trailing line 31/32 should be written or not.</summary>
        private bool _dontWriteTrailingLine = false;

        protected string _gaebXmlOz = null;

        /// <summary>The 11 line of this node.</summary>
        private GAEB90ExportLine11 _line11;

        /// <summary>The 12 lines of this node.</summary>
        private List<GAEB90ExportLine12> _lines12;

        /// <summary>The 31 line of this node.</summary>
        private GAEB90ExportLine31 _line31;

        /// <summary>The 32 line of this node.</summary>
        private GAEB90ExportLine32 _line32;

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the flag, indicating, whether the trailing line 31/32 should be written or not.
        /// </summary>
        public bool DontWriteTrailingLine
        {
            get
            {
                return this._dontWriteTrailingLine;
            }
            set
            {
                this._dontWriteTrailingLine = value;
            }
        }

        public string GaebXmlOz
        {
            get
            {
                return this._gaebXmlOz;
            }
            set
            {
                this._gaebXmlOz = value;
            }
        }

        /// <summary>
        /// Sets the OZ field.
        /// </summary>
        public virtual string OZ
        {
            set
            {
                this._line32.OZ = value;
            }
        }

        /// <summary>
        /// Sets the SumPrice field.
        /// </summary>
        public virtual string SumPrice
        {
            set
            {
                // Accepts 12 characters as an unsigned amount, or 13 characters where the first is
                // the sign. The first character is dropped and the sign always becomes "-",
                // whatever it was. E.g. "-000000012345" gives Summe "000000012345" and Summin "-".
                // Null or any other length clears both fields.
                if ((value != null) && ((value.Length == 12) || (value.Length == 13)))
                {
                    if (value.Length == 12)
                    {
                        this._line32.Summe = value;
                        this._line32.Summin = " ";
                    }
                    else
                    {
                        this._line32.Summe = value.Substring(1);
                        this._line32.Summin = "-";
                    }
                }
                else
                {
                    this._line32.Summe = null;
                    this._line32.Summin = null;
                }
            }
        }

        /// <summary>
        /// Sets the DiscountPercent field.
        /// </summary>
        public virtual string DiscountPercent
        {
            set
            {
                if ((value != null) && (value.Length == 7))
                {
                    this._line32.Aufabfak = value;
                }
                else
                {
                    this._line32.Aufabfak = "       ";
                }
            }
        }

        /// <summary>
        /// Sets the DiscountAmount field.
        /// </summary>
        public virtual string DiscountAmount
        {
            set
            {
                // Sign handling is the reverse of SumPrice. A 12-character value gets "-", but
                // only if it is not all blanks; an all-blank value leaves the sign field as it
                // was. A 13-character value loses its first character and gets " ".
                if ((value != null) && ((value.Length == 12) || (value.Length == 13)))
                {
                    if (value.Length == 12)
                    {
                        this._line32.Aufabdm = value;
                        if (value.Trim().Length > 0)
                        {
                            this._line32.Aufabdmm = "-";
                        }
                    }
                    else
                    {
                        this._line32.Aufabdm = value.Substring(1);
                        this._line32.Aufabdmm = " ";
                    }
                }
                else
                {
                    // Any other length throws instead of clearing the fields. The message says
                    // "groß" above 13 characters and "klein" otherwise.
                    string exceptionText = string.Format(
                        "Der Rabatt von {0} ist zu {1}.", value, (value.Length > 13) ? "groß" : "klein");
                    throw new System.ArgumentOutOfRangeException("Aufabdm", exceptionText);
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds an 12 line to this node.
        /// </summary>
        /// <param name="text">the text belonging to the short text line to add</param>
        public void AddShortTextLine(string text)
        {
            GAEB90ExportLine12 line = new GAEB90ExportLine12();
            // Null or empty text adds no line. Otherwise the text is cut or right-padded with
            // blanks to exactly 40 characters; e.g. an 11-character text gets 29 blanks appended.
            if ((line != null) && (text != null) && (text.Length > 0))
            {
                if (text.Length == 40)
                {
                    line.Text = text;
                }
                else if (text.Length > 40)
                {
                    line.Text = text.Substring(0, 40);
                }
                else
                {
                    // The literal holds 40 blanks, and taking 40 - text.Length of them makes the
                    // result exactly 40 characters long.
                    line.Text = text + "                                        ".Substring(0, 40 - text.Length);
                }
                this._lines12.Add(line);
            }
        }
        #endregion

        /// <summary>
        /// Both constructors create every line object up front, so the setters and save methods
        /// write into them without null checks.
        /// </summary>
        public GAEB90ExportLVGruppeNode()
            : base(Baum.TNode.LVGruppe)
        {
            _dontWriteTrailingLine = false;
            _gaebXmlOz = null;

            this._line11 = new GAEB90ExportLine11();
            this._lines12 = new List<GAEB90ExportLine12>();
            this._line31 = new GAEB90ExportLine31();
            this._line32 = new GAEB90ExportLine32();
        }

        #region Protected Constructor

        /// <summary>
        /// Initializes a new instance of the GAEB90ExportLVGruppeNode class.
        /// </summary>
        /// <param name="myType">The type of this node.</param>
        protected GAEB90ExportLVGruppeNode(Baum.TNode myType)
            : base(myType)
        {
            _dontWriteTrailingLine = false;
            _gaebXmlOz = null;

            this._line11 = new GAEB90ExportLine11();
            this._lines12 = new List<GAEB90ExportLine12>();
            this._line31 = new GAEB90ExportLine31();
            this._line32 = new GAEB90ExportLine32();
        }
        #endregion

        #region Public Methods (GAEB90ExportNode overrides)

        /// <summary>
        /// Add the specified child node to the local child list.
        /// </summary>
        /// <param name="child">The child to add.</param>
        public override void AddChild(GAEB90ExportNode child)
        {
            base.AddChild(child);
        }

        /// <summary>
        /// Writes this node to the specified GAEB file and all its children.
        /// </summary>
        /// <param name="streamWriter">The file to save al LVGruppeNode to</param>
        /// <param name="exportHelper">Global exporthelper object for file line number and type</param>
        /// <param name="loadStatistics"></param>
        /// <returns>true in case of success.</returns>
        public override bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
        {
            // The result is always true, and the return values of child saves are ignored.
            bool result = true;

            if (!DontWriteTrailingLine)
            {
                string lineNumber = exportHelper.GetAndIncreaseLineNumber();

                this._line11.OZ = exportHelper.OzMask.UglyPrint(_gaebXmlOz, loadStatistics);
                string gaebLine = this._line11.ToString(lineNumber);
                streamWriter.WriteLine(gaebLine);
                

                foreach (GAEB90ExportLine12 line in this._lines12)
                {
                    lineNumber = exportHelper.GetAndIncreaseLineNumber();
                    gaebLine = line.ToString(lineNumber);
                    streamWriter.WriteLine(gaebLine);
                }
            }

            if (this._children != null)
            {
                foreach (GAEB90ExportNode child in this._children)
                {
                    // Children of type Zeile are never written by a group.
                    if (child.Type != Baum.TNode.Zeile)
                    {
                        child.SaveToGAEB90File(streamWriter, exportHelper, loadStatistics);
                    }
                }
            }

            if (!DontWriteTrailingLine)
            {
                this._line31.OZ = exportHelper.OzMask.UglyPrint(_gaebXmlOz, loadStatistics);

                string lineNumber = exportHelper.GetAndIncreaseLineNumber();
                string gaebLine = this._line31.ToString(lineNumber);
                streamWriter.WriteLine(gaebLine);

                if ((((exportHelper.DP == "83") && exportHelper.BidUpDown) ||
                    exportHelper.DP == "85") ||
                    exportHelper.DP == "86")
                {
                    this._line32.OZ = exportHelper.OzMask.UglyPrint(_gaebXmlOz, loadStatistics);

                    lineNumber = exportHelper.GetAndIncreaseLineNumber();
                    gaebLine = this._line32.ToString(lineNumber);
                    streamWriter.WriteLine(gaebLine);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes this node to the specified GAEB file and all its children.
        /// </summary>
        /// <param name="streamWriter">The file to save al LVGruppeNode to</param>
        /// <param name="exportHelper">Global exporthelper object for file line number and type</param>
        /// <returns>true in case of success.</returns>
        public override bool SaveToD84File(StreamWriter streamWriter, ExportHelper exportHelper)
        {
            bool result = true;
            if (this._children != null)
            {
                foreach (GAEB90ExportNode child in this._children)
                {
                    if (child.Type != Baum.TNode.Zeile)
                    {
                        child.SaveToD84File(streamWriter, exportHelper);
                    }
                }

                
                if (!DontWriteTrailingLine)
                {
                    string lineNumber = exportHelper.GetAndIncreaseLineNumber();
                    string gaebLine = this._line32.ToString(lineNumber);
                    streamWriter.WriteLine(gaebLine);
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Marks only direct children of type GAEB90ExportNormalbeschreibungNode that are not
        /// themselves Zuschlagsposition, and returns how many were marked. Deeper descendants are
        /// not visited, and a repeated call counts the same items again.
        /// </summary>
        public int MarkItemsAsMarkup()
        {
            int cnt = 0;
            foreach (var child in this.Children)
            {
                GAEB90ExportNormalbeschreibungNode n = child as GAEB90ExportNormalbeschreibungNode;
                if (n != null && n.Zuschlagsposition == false)
                {
                    n.ZuBezuschlagen = true;
                    cnt++;
                }
            }

            return cnt;
        }
    }
}
