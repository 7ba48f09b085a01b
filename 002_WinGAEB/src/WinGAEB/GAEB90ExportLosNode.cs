/*
 * Writes a Los node as a GAEB 90 block: an opening record 10, then every child except Zeile nodes,
 * then a closing record 33. The setters fit incoming strings to fixed widths on two line holders
 * created in the constructor. The save methods read those holders back and replace any null field
 * with blanks of that field's width. Each record takes its number from exportHelper just before it
 * is written, so numbering runs in file order across this node and its children. OZ, SumPrice,
 * DiscountPercent and DiscountAmount override the group versions so they fill records 10 and 33
 * instead of record 32.
 */
namespace WinGAEB
{
    using WinGAEB.LoadStatistics;
    using System;
    using System.IO;


    /// <summary>
    /// The export node for a Los.
    /// </summary>
    public class GAEB90ExportLosNode : GAEB90ExportLVGruppeNode
    {
        #region Private Fields

        /// <summary>The last 10er line.</summary>
        private GAEB90ExportLine10 _line10;

        /// <summary>The last 33er line.</summary>
        private GAEB90ExportLine33 _line33;
        #endregion
        #region Public Properties

        /// <summary>
        /// Sets the OZ property.
        /// </summary>
        public override string OZ
        {
            // Forces the code to exactly two characters in both records: "A" becomes " A", "123"
            // becomes "12", and null or empty becomes two blanks.
            set
            {
                if ((value != null) && (value.Length == 2))
                {
                    this._line10.OZ = value;
                    this._line33.OZ = value;
                }
                else if ((value != null) && (value.Length == 1))
                {
                    this._line10.OZ = " " + value;
                    this._line33.OZ = " " + value;
                }
                else if ((value != null) && (value.Length > 2))
                {
                    if (value.Length > 2)
                    {
                        this._line10.OZ = value.Substring(0, 2);
                        this._line33.OZ = value.Substring(0, 2);
                    }
                }
                else
                {
                    this._line10.OZ = "  ";
                    this._line33.OZ = "  ";
                }
            }
        }

        /// <summary>
        /// Sets the Text field.
        /// </summary>
        public string Text
        {
            // Fits the text to the 40-character field of record 10. A 5-character text gets 35
            // trailing blanks and a 50-character text loses its last 10. Null or empty keeps the
            // previous text, and the save methods write 40 blanks if none was ever set.
            set
            {
                if ((value != null) && (value.Length > 0))
                {
                    if (value.Length == 40)
                    {
                        this._line10.Text = value;
                    }
                    else if (value.Length > 40)
                    {
                        this._line10.Text = value.Substring(0, 40);
                    }
                    else
                    {
                        this._line10.Text = value + "                                        ".Substring(0, 40 - value.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the SumPrice field.
        /// </summary>
        public override string SumPrice
        {
            // A 12-character amount is stored as is with a blank sign flag. A 13-character amount
            // loses its first character and the flag becomes "-". Any other length clears both,
            // and the save methods then write 12 blanks for the amount.
            set
            {
                if ((value != null) && ((value.Length == 12) || (value.Length == 13)))
                {
                    if (value.Length == 12)
                    {
                        this._line33.Summe = value;
                        this._line33.Summin = " ";
                    }
                    else
                    {
                        this._line33.Summe = value.Substring(1);
                        this._line33.Summin = "-";
                    }
                }
                else
                {
                    this._line33.Summe = null;
                    this._line33.Summin = null;
                }
            }
        }

        /// <summary>
        /// Sets the SumPriceGross field.
        /// </summary>
        public string SumPriceGross
        {
            // Only exactly 12 characters are kept; anything else is cleared and later written as
            // 12 blanks.
            set
            {
                if ((value != null) && ((value.Length == 12)))
                {
                    this._line33.SumPriceGross = value;
                }
                else
                {
                    this._line33.SumPriceGross = null;
                }
            }
        }

        /// <summary>
        /// Sets the DiscountPercent field.
        /// </summary>
        public override string DiscountPercent
        {
            // Any value that is not exactly 7 characters becomes 7 blanks, the width the save
            // methods also use for a null factor.
            set
            {
                if ((value != null) && (value.Length == 7))
                {
                    this._line33.Aufabfak = value;
                }
                else
                {
                    this._line33.Aufabfak = "       ";
                }
            }
        }

        /// <summary>
        /// Sets the DiscountAmount field.
        /// </summary>
        public override string DiscountAmount
        {
            // A 12-character value is stored and gets the flag "-" only when it is not all blanks,
            // so a blank amount keeps whatever flag was there before. A 13-character value drops
            // its first character and sets the flag to a blank.
            set
            {
                if ((value != null) && ((value.Length == 12) || (value.Length == 13)))
                {
                    if (value.Length == 12)
                    {
                        this._line33.Aufabdm = value;
                        if (value.Trim().Length > 0)
                        {
                            this._line33.Aufabdmm = "-";
                        }
                    }
                    else
                    {
                        this._line33.Aufabdm = value.Substring(1);
                        this._line33.Aufabdmm = " ";
                    }
                }
                else
                {
                    // Any length other than 12 or 13 throws ArgumentOutOfRangeException. The
                    // message says "groß" for more than 13 characters and "klein" otherwise, for
                    // example for 11 characters.
                    string exceptionText = string.Format(
                        "Der Rabatt von {0} ist zu {1}.", value, (value.Length > 13) ? "groß" : "klein");
                    throw new System.ArgumentOutOfRangeException("Aufabdm", exceptionText);
                }
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the GAEB90ExportLosNode class.
        /// </summary>
        public GAEB90ExportLosNode() : base(Baum.TNode.Los)
        {
            // Every setter writes into these holders, so they must exist before any property is
            // assigned.
            this._line10 = new GAEB90ExportLine10();
            this._line33 = new GAEB90ExportLine33();
        }

        #region Public Methods (GAEB90ExportLVGruppe overrides)

        /// <summary>
        /// Add the specified child node to the local child list.
        /// </summary>
        /// <param name="child">The child to add.</param>
        public override void AddChild(GAEB90ExportNode child)
        {
            // Adds nothing to the base behaviour; the save methods write the children between
            // records 10 and 33.
            base.AddChild(child);
        }

        /// <summary>
        /// Writes this node to the specified GAEB file and all its children.
        /// </summary>
        /// <param name="streamWriter">The file to save al ExportLosNodes to</param>
        /// <param name="exportHelper">Global exporthelper object for file line number and type</param>
        /// <param name="loadStatistics"></param>
        /// <returns>true in case of success.</returns>
        public override bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
        {
            bool result = true;

            // Re-derives OZ from the raw group OZ through the OZ setter, so records 10 and 33
            // carry its first two characters whatever OZ was assigned earlier.
            this.OZ = this._gaebXmlOz;

            string oz = this._line10.OZ;
            string text = this._line10.Text;
            if (text == null)
            {
                text = "                                        ";
            }
            // The number is taken before any child is written, so record 10 precedes every child
            // record in the numbering.
            string lineNumber = exportHelper.GetAndIncreaseLineNumber();
            // Record 10 layout: "10", two OZ characters, 40 text characters, 30 blanks, then the
            // line number.
            string gaebLine = string.Format("10{0}{1}                              {2}", oz, text, lineNumber);
            streamWriter.WriteLine(gaebLine);

            // Zeile children are skipped; every other child writes its own records recursively
            // with the same helper and continues the numbering.
            foreach (GAEB90ExportNode child in this._children)
            {
                if (child.Type != Baum.TNode.Zeile)
                {
                    child.SaveToGAEB90File(streamWriter, exportHelper, loadStatistics);
                }
            }

            string outZwsText = this._line33.OZ;
            string outSumPrice = this._line33.Summe;
            if (outSumPrice == null)
            {
                outSumPrice = "            ";
            }
            string outSummin = this._line33.Summin;
            // No setter in this class assigns Vat, CashDiscountPercent or CashDiscountDays; when
            // they are null they come out as 4, 4 and 2 blanks.
            string outVat = this._line33.Vat;
            if (outVat == null)
            {
                outVat = "    ";
            }
            string outSumPriceGross = this._line33.SumPriceGross;
            if (outSumPriceGross == null)
            {
                outSumPriceGross = "            ";
            }
            // Taken only after all children are written, so record 33 gets the number after the
            // last child record.
            lineNumber = exportHelper.GetAndIncreaseLineNumber();
            string outAufabfak = this._line33.Aufabfak;
            if (outAufabfak == null)
            {
                outAufabfak = "       ";
            }
            string outDiscount = this._line33.Aufabdm;
            if (outDiscount == null)
            {
                outDiscount = "            ";
            }
            string outAufabdmm = this._line33.Aufabdmm;
            if (outAufabdmm == null)
            {
                outAufabdmm = " ";
            }
            string outCdp = this._line33.CashDiscountPercent;
            if (outCdp == null)
            {
                outCdp = "    ";
            }
            string outCdd = this._line33.CashDiscountDays;
            if (outCdd == null)
            {
                outCdd = "  ";
            }
            // The field order differs from the reading order above: OZ, sum, discount factor, VAT,
            // gross sum, discount sign, discount amount, 13 blanks, cash-discount percent and
            // days, 3 blanks, line number.
            gaebLine = string.Format(
                "33{0}{1}{2}{3}{4}{5}{6}             {7}{8}   {9}",
                outZwsText,
                outSumPrice,
                outAufabfak,
                outVat,
                outSumPriceGross,
                outAufabdmm,
                outDiscount,
                outCdp,
                outCdd,
                lineNumber);
            streamWriter.WriteLine(gaebLine);

            return result;
        }

        /// <summary>
        /// Writes this node to the specified GAEB file and all its children.
        /// </summary>
        /// <param name="streamWriter">The file to save al ExportLosNodes to</param>
        /// <param name="exportHelper">Global exporthelper object for file line number and type</param>
        /// <returns>true in case of success.</returns>
        public override bool SaveToD84File(StreamWriter streamWriter, ExportHelper exportHelper)
        {
            bool result = true;

            // Unlike SaveToGAEB90File, this method does not re-derive OZ from the raw OZ. Record
            // 10 uses whatever OZ was last assigned through the setter.
            string oz = this._line10.OZ;
            string text = this._line10.Text;
            if (text == null)
            {
                text = "                                        ";
            }
            string lineNumber = exportHelper.GetAndIncreaseLineNumber();
            string gaebLine = string.Format("10{0}{1}                              {2}", oz, text, lineNumber);
            streamWriter.WriteLine(gaebLine);

            // Children are written in their D84 form, so nested nodes follow the same format
            // choice.
            foreach (GAEB90ExportNode child in this._children)
            {
                if (child.Type != Baum.TNode.Zeile)
                {
                    child.SaveToD84File(streamWriter, exportHelper);
                }
            }

            string outZwsText = this._line33.OZ;
            string outSumPrice = this._line33.Summe;
            if (outSumPrice == null)
            {
                outSumPrice = "            ";
            }
            string outSummin = this._line33.Summin;
            string outVat = this._line33.Vat;
            if (outVat == null)
            {
                outVat = "    ";
            }
            string outSumPriceGross = this._line33.SumPriceGross;
            if (outSumPriceGross == null)
            {
                outSumPriceGross = "            ";
            }
            lineNumber = exportHelper.GetAndIncreaseLineNumber();
            string outAufabfak = this._line33.Aufabfak;
            if (outAufabfak == null)
            {
                outAufabfak = "       ";
            }
            string outDiscount = this._line33.Aufabdm;
            if (outDiscount == null)
            {
                outDiscount = "            ";
            }
            string outAufabdmm = this._line33.Aufabdmm;
            if (outAufabdmm == null)
            {
                outAufabdmm = " ";
            }
            string outCdp = this._line33.CashDiscountPercent;
            if (outCdp == null)
            {
                outCdp = "    ";
            }
            string outCdd = this._line33.CashDiscountDays;
            if (outCdd == null)
            {
                outCdd = "  ";
            }
            // Same record 33 layout as in SaveToGAEB90File.
            gaebLine = string.Format(
                "33{0}{1}{2}{3}{4}{5}{6}             {7}{8}   {9}",
                outZwsText,
                outSumPrice,
                outAufabfak,
                outVat,
                outSumPriceGross,
                outAufabdmm,
                outDiscount,
                outCdp,
                outCdd,
                lineNumber);
            streamWriter.WriteLine(gaebLine);

            return result;
        }
        #endregion
    }
}
