/*
 * Collects the fields of one item description and writes them as GAEB 90 records 21 to 30. The
 * setters turn flags, amounts and texts into fixed-width strings on line holders created in the
 * constructor, and the amount setters fill records 22 and 23 together with identical values. The
 * Add methods queue short-text, long-text, complement and comment lines in call order.
 * SaveToGAEB90File chooses which records to emit from exportHelper.DP and BidUpDown and numbers
 * each one as it is written. SaveToD84File writes only records 23, 26 and 30. Assign everything
 * before saving, because the save methods only read the holders.
 */
namespace WinGAEB
{
    using WinGAEB.LoadStatistics;
    using System;
    using System.Collections.Generic;
    using System.IO;


    /// <summary>
    /// The Ausschreibung nodes.
    /// </summary>
    public class GAEB90ExportNormalbeschreibungNode : GAEB90ExportNode
    {
        #region Private Members

        /// <summary>
        /// Width of a record 25 short-text line; AddShortTextLine pads or cuts every text to it.
        /// </summary>
        public const int maxShortTextLength = 70;
        /// <summary>
        /// Four characters, the same width QuantityUnit pads or cuts the unit to.
        /// </summary>
        public const int qtyUnitLength = 4;

        /// <summary>
        /// Raw item number; SaveToGAEB90File formats it through exportHelper.OzMask for records 21,
        /// 22 and 23.
        /// </summary>
        private string _gaebXmlOz = null;
        /// <summary>
        /// Number of a referenced item, set through WiederholungsbeschreibungZu and formatted the
        /// same way for record 28.
        /// </summary>
        private string _gaebXmlRefOz = null;
        /// <summary>
        /// Referenced description number, left-padded with zeros to four characters for record 28
        /// at save time.
        /// </summary>
        private string _gaebXmlRefDescrNo = null;

        /// <summary>The Line 21 of this node.</summary>
        private GAEB90ExportLine21 _line21;

        /// <summary>The Line 22 of this node.</summary>
        private GAEB90ExportLine22 _line22;

        /// <summary>The Line 23 of this node.</summary>
        private GAEB90ExportLine23 _line23;

        /// <summary>The Line 25 list of this node.</summary>
        private List<GAEB90ExportLine25> _lines25;

        /// <summary>The Line 26 list of this node.</summary>
        private List<GAEB90ExportLine26> _lines26;

        /// <summary>The Line 28 of this node.</summary>
        private GAEB90ExportLine28 _line28;

        /// <summary>The Line 30 of this node.</summary>
        private GAEB90ExportLine30 _line30;
        #endregion
        #region Public Properties

        /// <summary>
        /// Plain accessors; the values are only interpreted when SaveToGAEB90File runs.
        /// </summary>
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

        public string GaebXmlRefOz
        {
            get
            {
                return this._gaebXmlRefOz;
            }
            set
            {
                this._gaebXmlRefOz = value;
            }
        }

         public string GaebXmlRefDescrNo
        {
            get
            {
                return this._gaebXmlRefDescrNo;
            }
            set
            {
                this._gaebXmlRefDescrNo = value;
            }
        }

       /// <summary>
        /// Sets the OZ property.
        /// </summary>
        public string OZ
        {
            // Only record 23 is set here. SaveToGAEB90File overwrites it from GaebXmlOz, so this
            // value reaches the file only through SaveToD84File.
            set
            {
                this._line23.OZ = value;
            }
        }

        /// <summary>
        /// Sets the TA property.
        /// </summary>
        public bool TA
        {
            // "X" marks the flag and a blank clears it; TB, QuantityTBD and Epaufgl follow the
            // same convention.
            set
            {
                if (value == true)
                {
                    this._line21.TA = "X";
                }
                else
                {
                    this._line21.TA = " ";
                }
            }
        }

        /// <summary>
        /// Sets the TB property.
        /// </summary>
        public bool TB
        {
            set
            {
                if (value == true)
                {
                    this._line21.TB = "X";
                }
                else
                {
                    this._line21.TB = " ";
                }
            }
        }

        /// <summary>
        /// Sets the StLB property.
        /// </summary>
        public bool StLB
        {
            // StLB and STLK share the Textsyst field. The last true assignment wins ("1" or "2"),
            // and setting either one to false blanks the field even if the other had set it.
            set
            {
                if (value == true)
                {
                    this._line21.Textsyst = "1";
                }
                else
                {
                    this._line21.Textsyst = " ";
                }
            }
        }

        /// <summary>
        /// Sets the STLK property.
        /// </summary>
        public bool STLK
        {
            set
            {
                if (value == true)
                {
                    this._line21.Textsyst = "2";
                }
                else
                {
                    this._line21.Textsyst = " ";
                }
            }
        }

        /// <summary>
        /// Sets the Stlnr property.
        /// </summary>
        public string Stlnr
        {
            set
            {
                // Null or empty keeps the previous number. Otherwise the value is padded with
                // blanks or cut to 17 characters, so "123" gets 14 trailing blanks.
                if (!string.IsNullOrEmpty(value))
                {
                    string lineWithBlanks = value + "                 ";
                    this._line21.Stlnr = lineWithBlanks.Substring(0, 17);
                }
            }
        }

        /// <summary>
        /// Sets the Zuschlagsposition property.
        /// </summary>
        public bool Zuschlagsposition
        {
            // Reports true only while Zuschlag is "Z", and setting it to false changes nothing.
            // Group nodes call MarkItemsAsMarkup, which sets ZuBezuschlagen on every child item
            // for which this returns false.
            get
            {
                if (this._line21.Zuschlag == "Z")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value == true)
                {
                    this._line21.Zuschlag = "Z";
                }
            }
        }

        /// <summary>
        /// Sets the ZuBezuschlagen property.
        /// </summary>
        public bool ZuBezuschlagen
        {
            // Writes "E" or a blank into the same Zuschlag field as Zuschlagsposition, so false
            // also removes an earlier "Z".
            set
            {
                if (value == true)
                {
                    this._line21.Zuschlag = "E";
                }
                else
                {
                    this._line21.Zuschlag = " ";
                }
            }
        }

        /// <summary>
        /// Sets the Leitbeschreibung property.
        /// </summary>
        public bool Leitbeschreibung
        {
            // Unlike most flags here, false writes "N" rather than a blank.
            set
            {
                if (value == true)
                {
                    this._line21.Postyp = "L";
                }
                else
                {
                    this._line21.Postyp = "N";
                }
            }
        }

        /// <summary>
        /// Sets the Bezugsbeschreibung property.
        /// </summary>
        public bool Bezugsbeschreibung
        {
            // Bezugsbeschreibung, Wiederholungsbeschreibung and BezugAufAusfuehrungsbeschreibung
            // all write Wievor ("B", "W", "A"). False leaves it alone, so the last true assignment
            // wins.
            set
            {
                if (value == true)
                {
                    this._line21.Wievor = "B";
                }
            }
        }

        /// <summary>
        /// Sets the Wiederholungsbeschreibung property.
        /// </summary>
        public bool Wiederholungsbeschreibung
        {
            set
            {
                if (value == true)
                {
                    this._line21.Wievor = "W";
                }
            }
        }

        /// <summary>
        /// Sets the BezugAufAusfuehrungsbeschreibung property.
        /// </summary>
        public bool BezugAufAusfuehrungsbeschreibung
        {
            set
            {
                if (value == true)
                {
                    this._line21.Wievor = "A";
                }
            }
        }

        /// <summary>
        /// Sets the WiederholungsbeschreibungZu property.
        /// </summary>
        public string WiederholungsbeschreibungZu
        {
            // Stores the reference raw; the OZ mask is applied only when SaveToGAEB90File fills
            // record 28. Null or empty keeps an earlier reference.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.GaebXmlRefOz = value;
                }
            }
        }

        /// <summary>
        /// Sets the BezugAufAusfuehrungsbeschreibungNr property.
        /// </summary>
        public string BezugAufAusfuehrungsbeschreibungNr
        {
            // Stored raw and zero-padded at save time, so "7" becomes "0007".
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.GaebXmlRefDescrNo = value;
                }
            }
        }

        /// <summary>
        /// Sets the WiederholungsbeschreibungText property.
        /// </summary>
        public string WiederholungsbeschreibungText
        {
            // Padded or cut to the 55-character text field of record 28; null or empty keeps the
            // earlier text.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    string lineWithBlanks = value + "                                                       ";
                    this._line28.Text = lineWithBlanks.Substring(0, 55);
                }
            }
        }

        /// <summary>
        /// Sets the Grundposition property.
        /// </summary>
        public bool Grundposition
        {
            // Grundposition and Alternativposition share Posart1, and the two Bedarfsposition
            // setters share Posart2. False leaves the field unchanged, so the last true assignment
            // wins.
            set
            {
                if (value == true)
                {
                    this._line21.Posart1 = "G";
                }
            }
        }

        /// <summary>
        /// Sets the Alternativposition property.
        /// </summary>
        public bool Alternativposition
        {
            set
            {
                if (value == true)
                {
                    this._line21.Posart1 = "A";
                }
            }
        }

        /// <summary>
        /// Sets the BedarfspositionOhneGB property.
        /// </summary>
        public bool BedarfspositionOhneGB
        {
            set
            {
                if (value == true)
                {
                    this._line21.Posart2 = "E";
                }
            }
        }

        /// <summary>
        /// Sets the BedarfspositionMitGB property.
        /// </summary>
        public bool BedarfspositionMitGB
        {
            set
            {
                if (value == true)
                {
                    this._line21.Posart2 = "M";
                }
            }
        }

        /// <summary>
        /// Sets the PositionEntfaellt property.
        /// </summary>
        public bool PositionEntfaellt
        {
            // "R" marks the item as dropped; false writes a blank.
            set
            {
                if (value == true)
                {
                    this._line21.Posstat = "R";
                }
                else
                {
                    this._line21.Posstat = " ";
                }
            }
        }

        /// <summary>
        /// Sets the ZZ property.
        /// </summary>
        public string ZZ
        {
            // Only a value of exactly four characters is taken; anything else keeps the previous
            // ZZ.
            set
            {
                if ((value != null) && (value.Length == 4))
                {
                    this._line21.ZZ = value;
                }
            }
        }

        /// <summary>
        ///Sets the Quantity property. 
        ///Situation bei Property-Setter Einsatz von Decimalen-Werten 
        ///bei denen bereits Ga_dp = "81" erst beim Export die GA-Texte angehängt werden.
        ///Sonst sind die Long-Setter durch Double-Setter zu ersetzen !!!
        public decimal Quantity
        {
            // -11111111 blanks the 11-character field instead of formatting a number.
            set
            {
                // Nonesense value
                if (value == -11111111)
                {
                    this._line21.Menge = "           ";
                }
                else
                {
                    if (value < 0)
                    {
                        // The sign moves to the separate Mengemin flag and only the magnitude is
                        // formatted.
                        value = value * -1;
                        this._line21.Mengemin = "-";
                    }
                    // Keeps three decimals by scaling and truncating toward zero: 12.5 gives
                    // 12500, written as "00000012500", and 1.2345 gives 1234. D11 only pads, so a
                    // magnitude of 100000000 or more produces more than 11 digits.
                    long tmp = ((long) (value*1000));
                    this._line21.Menge = string.Format("{0:D11}", tmp);
                }
            }
        }

        public bool QuantityTBD {
            set
            {
                this._line21.Kzfreiemeng = (value == true) ? "X" : " ";
            }
        }

        /// <summary>
        /// Sets the QuantityUnit property.
        /// </summary>
        public string QuantityUnit
        {
            set
            {
                // A null unit concatenates as an empty string and becomes four blanks. "m2"
                // becomes "m2" plus two blanks, and longer units are cut to four characters.
                this._line21.Einheit = (value + "    ").Substring(0, 4);
            }
        }

        /// <summary>
        ///Sets the DefinedQuantity property. 
        ///Situation bei Property-Setter Einsatz von Decimalen-Werten 
        ///bei denen bereits Ga_dp = "81" erst beim Export die GA-Texte angehängt werden.
        ///Sonst sind die Long-Setter durch Double-Setter zu ersetzen !!!
        ///</summary>
        public decimal DefinedQuantity
        {
            // Same -11111111 case, sign handling and three-decimal scaling as Quantity, but the
            // result goes into both record 23 and record 22 so the two stay identical.
            set
            {
                // Nonesense value
                if (value == -11111111)
                {
                    this._line23.Freiemen = "           ";
                    this._line22.Vfreieme = "           ";
                }
                else
                {
                    if (value < 0)
                    {
                        value = value * -1;
                        this._line23.Frememin = "-";
                        this._line22.Vfrememi = "-";
                    }
                    long tmp = ((long) (value*1000));
                    string formattedValue = string.Format("{0:D11}", tmp);
                    this._line23.Freiemen = formattedValue;
                    this._line22.Vfreieme = formattedValue;
                }
            }
        }

        /// <summary>
        ///Sets the UnitPrice property. 
        ///Situation bei Property-Setter Einsatz von Decimalen-Werten 
        ///bei denen bereits Ga_dp = "81" erst beim Export die GA-Texte angehängt werden.
        ///Sonst sind die Long-Setter durch Double-Setter zu ersetzen !!!
        public decimal UnitPrice
        {
            set
            {
                // Nonesense value
                if (value == -11111111)
                {
                    // This case blanks both 10-character price fields but leaves the third-digit
                    // fields as they were.
                    this._line23.EP = "          ";
                    this._line22.VEP = "          ";
                }
                else
                {
                    if (value < 0)
                    {
                        value = value * -1;
                        this._line23.EPMIN = "-";
                        this._line22.VEPMIN = "-";
                    }

                    // formatting for line 23
                    long tmp = ((long) (value*100)); // we need two decimal digits less only
                    // The price is truncated to two decimals for the 10-digit field: 12.345 gives
                    // 1234 and "0000001234". The third decimal is carried separately below.
                    string formattedValue = string.Format("{0:D10}", tmp);
                    this._line23.EP = formattedValue;
                    this._line22.VEP = formattedValue;

                    // determine 3th decimal digit
                    tmp = ((long) (value*1000));
                    // Scaling by 1000 isolates the third decimal. 12.345 gives 12345 and the digit
                    // "5", while 12.30 gives 12300, remainder 0, and a blank.
                    string thirdDigit = " ";
                    if ((tmp % 10L) != 0L)
                    {
                        thirdDigit = string.Format("{0:D1}", (tmp % 10L));
                    }
                    this.UnitPrice3rdRightDigit = thirdDigit;
                }
            }
        }

        /// <summary>
        /// Sets the UnitPrice3rdRightDigit property.
        /// </summary>
        private string UnitPrice3rdRightDigit
        {
            // Anything other than a single character is written as a blank in both records.
            set
            {
                if ((value != null) && (value.Length == 1))
                {
                    this._line23.EPZPF = value;
                    this._line22.VEPZPF = value;
                }
                else
                {
                    this._line23.EPZPF = " ";
                    this._line22.VEPZPF = " ";
                }
            }
        }

        /// <summary>
        /// Sets the PricePart1 property.
        /// </summary>
        public string PricePart1
        {
            // A 10-character part is stored, an 11-character part loses its first character, and
            // any other length clears the part. Record 30 concatenates all four parts with
            // string.Format, which writes a null part as an empty string.
            set
            {
                if ((value != null) && ((value.Length == 10) || (value.Length == 11)))
                {
                    if (value.Length == 10)
                    {
                        this._line30.PricePart1 = value;
                    }
                    else
                    {
                        this._line30.PricePart1 = value.Substring(1);
                    }
                }
                else
                {
                    this._line30.PricePart1 = null;
                }
            }
        }

        /// <summary>
        /// Sets the PricePart2 property.
        /// </summary>
        public string PricePart2
        {
            // Same rules as PricePart1, for the second part.
            set
            {
                if ((value != null) && ((value.Length == 10) || (value.Length == 11)))
                {
                    if (value.Length == 10)
                    {
                        this._line30.PricePart2 = value;
                    }
                    else
                    {
                        this._line30.PricePart2 = value.Substring(1);
                    }
                }
                else
                {
                    this._line30.PricePart2 = null;
                }
            }
        }

        /// <summary>
        /// Sets the PricePart3 property.
        /// </summary>
        public string PricePart3
        {
            // Same rules as PricePart1, for the third part.
            set
            {
                if ((value != null) && ((value.Length == 10) || (value.Length == 11)))
                {
                    if (value.Length == 10)
                    {
                        this._line30.PricePart3 = value;
                    }
                    else
                    {
                        this._line30.PricePart3 = value.Substring(1);
                    }
                }
                else
                {
                    this._line30.PricePart3 = null;
                }
            }
        }

        /// <summary>
        /// Sets the PricePart4 property.
        /// </summary>
        public string PricePart4
        {
            // Same rules as PricePart1, for the fourth part.
            set
            {
                if ((value != null) && ((value.Length == 10) || (value.Length == 11)))
                {
                    if (value.Length == 10)
                    {
                        this._line30.PricePart4 = value;
                    }
                    else
                    {
                        this._line30.PricePart4 = value.Substring(1);
                    }
                }
                else
                {
                    this._line30.PricePart4 = null;
                }
            }
        }
        /// <summary>
        /// Sets the SumPrice property.
        /// </summary>
        public string SumPrice
        {
            // Twelve characters are stored with a blank sign. Thirteen lose the first character
            // and set the sign to "-". Any other length writes 12 blanks and a blank sign. Records
            // 22 and 23 always receive the same values.
            set
            {
                if ((value != null) && ((value.Length == 12) || (value.Length == 13)))
                {
                    if (value.Length == 12)
                    {
                        this._line23.GB = value;
                        this._line23.GBMIN = " ";
                        this._line22.VGB = value;
                        this._line22.VGBMIN = " ";
                    }
                    else
                    {
                        this._line23.GB = value.Substring(1);
                        this._line23.GBMIN = "-";
                        this._line22.VGB = value.Substring(1);
                        this._line22.VGBMIN = "-";
                    }
                }
                else
                {
                    this._line23.GB = "            ";
                    this._line23.GBMIN = " ";
                    this._line22.VGB = "            ";
                    this._line22.VGBMIN = " ";
                }
            }
        }

        /// <summary>
        /// Sets the Addition property.
        /// </summary>
        public string Addition
        {
            // Same scheme at 5 or 6 characters: a 6-character value keeps its last 5 and gets "-",
            // and other lengths give 5 blanks.
            set
            {
                if ((value != null) && ((value.Length == 5) || (value.Length == 6)))
                {
                    if (value.Length == 5)
                    {
                        this._line23.Zuschpr = value;
                        this._line23.Zuschprm = " ";
                        this._line22.Vzuschp = value;
                        this._line22.Vzuschpm = " ";
                    }
                    else
                    {
                        this._line23.Zuschpr = value.Substring(1);
                        this._line23.Zuschprm = "-";
                        this._line22.Vzuschp = value.Substring(1);
                        this._line22.Vzuschpm = "-";
                    }
                }
                else
                {
                    this._line23.Zuschpr = "     ";
                    this._line23.Zuschprm = " ";
                    this._line22.Vzuschp = "     ";
                    this._line22.Vzuschpm = " ";
                }
            }
        }

        /// <summary>
        /// Sets the AdditionBase property.
        /// </summary>
        public string AdditionBase
        {
            // Same scheme as SumPrice at 12 or 13 characters, for the markup base in records 22
            // and 23.
            set
            {
                if ((value != null) && ((value.Length == 12) || (value.Length == 13)))
                {
                    if (value.Length == 12)
                    {
                        this._line23.Zuschsu = value;
                        this._line23.Zuschsum = " ";
                        this._line22.Vzuschsu = value;
                        this._line22.Vzuschsm = " ";
                    }
                    else
                    {
                        this._line23.Zuschsu = value.Substring(1);
                        this._line23.Zuschsum = "-";
                        this._line22.Vzuschsu = value.Substring(1);
                        this._line22.Vzuschsm = "-";
                    }
                }
                else
                {
                    this._line23.Zuschsu = "            ";
                    this._line23.Zuschsum = " ";
                    this._line22.Vzuschsu = "            ";
                    this._line22.Vzuschsm = " ";
                }
            }
        }

        /// <summary>
        /// Sets the Epaufgl property.
        /// </summary>
        public bool Epaufgl
        {
            set
            {
                this._line21.Epaufgl = value ? "X" : " ";
            }
        }
        #endregion
        #region Contructors

        /// <summary>
        /// Initializes a new instance of the GAEB90ExportNormalbeschreibungNode class.
        /// </summary>
        public GAEB90ExportNormalbeschreibungNode()
            : base(Baum.TNode.Normalbeschreibung)
        {
            // The reference values stay null until set; SaveToGAEB90File leaves the record 28
            // fields untouched for null or empty ones.
            _gaebXmlOz = null;
            _gaebXmlRefOz = null;
            _gaebXmlRefDescrNo = null;

            // Every setter writes into these holders, so they must exist before any property is
            // assigned.
            this._line21 = new GAEB90ExportLine21();
            this._line22 = new GAEB90ExportLine22();
            this._line23 = new GAEB90ExportLine23();
            this._lines25 = new List<GAEB90ExportLine25>();
            this._lines26 = new List<GAEB90ExportLine26>();
            this._line28 = new GAEB90ExportLine28();
            this._line30 = new GAEB90ExportLine30();
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Adds an Kurztext line to this node.
        /// </summary>
        /// <param name="text">the text belonging to the short text line to add</param>
        public void AddShortTextLine(string text)
        {
            // Null or empty text adds nothing. Otherwise the text is fitted to 70 characters (10
            // characters get 60 blanks), and each call appends one record 25 in order.
            GAEB90ExportLine25 line = new GAEB90ExportLine25();
            if ((line != null) && (text != null) && (text.Length > 0))
            {
                if (text.Length == maxShortTextLength)
                {
                    line.Text = text;
                }
                else if (text.Length > maxShortTextLength)
                {
                    line.Text = text.Substring(0, maxShortTextLength);
                }
                else
                {
                    line.Text = text + "                                                                      ".Substring(0, maxShortTextLength - text.Length);
                }
                this._lines25.Add(line);
            }
        }

        /// <summary>
        /// Adds an Langtext line to this node.
        /// </summary>
        /// <param name="text">the text belonging to the long text line to add</param>
        public void AddFullTextLine(string text)
        {
            // Long text is cut or padded to 55 characters; null or empty adds no line.
            GAEB90ExportLine26 line = new GAEB90ExportLine26();
            if ((line != null) && (text != null) && (text.Length > 0))
            {
                string lineWithBlanks = text + "                                                       ";
                line.Text = lineWithBlanks.Substring(0, 55);
                this._lines26.Add(line);
            }
        }

        public void AddBidderComplementLine(string no, string text)
        {
            // A bidder complement is a complement line of type "B".
            AddTextComplementLine(no, text, "B");
        }

        public void AddTextComplementLine(string no, string text, string type)
        {
            GAEB90ExportLine26 line = new GAEB90ExportLine26();
            if (line != null)
            {
                // A number that is not two characters long is replaced by "61"; likewise a type
                // that is not one character long becomes "B".
                if (no.Length == 2)
                {
                    line.KNR = no;
                }
                else
                {
                    line.KNR = "61";
                }
                if (type.Length == 1)
                {
                    line.TEKZ = type;
                }
                else
                {
                    line.TEKZ = "B";
                }
                // Text of two characters or fewer discards the line entirely. Accepted lines join
                // the same list as long-text lines, so their place in the output follows call
                // order.
                if ((text != null) && (text.Length > 2))
                {
                    string lineWithBlanks = text + "                                                       ";
                    line.Text = lineWithBlanks.Substring(0, 55);
                    this._lines26.Add(line);
                }
            }
        }

        public void AddBidderCommentLine(string text)
        {
            GAEB90ExportLine26 line = new GAEB90ExportLine26();
            if (line != null)
            {
                // Comment lines carry type "M". Like long text, they are padded or cut to 55
                // characters and appended to the shared record 26 list.
                line.TEKZ = "M";
                if (!string.IsNullOrEmpty(text))
                {
                    string lineWithBlanks = text + "                                                       ";
                    line.Text = lineWithBlanks.Substring(0, 55);
                    this._lines26.Add(line);
                }
            }
        }

        #endregion
        #region Public Methods (GAEB90ExportNode overrides)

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

            // Records whether record 23 was written, which decides whether record 30 follows it
            // directly or comes after the texts.
            bool gb32Written = false;
            // Counted once per item, however many records it produces.
            exportHelper.IncreaseItemCount();

            // The raw OZ is formatted once and shared by records 21, 22 and 23, overwriting any OZ
            // set earlier.
            string oz = exportHelper.OzMask.UglyPrint(_gaebXmlOz, loadStatistics);
            this._line21.OZ = oz;
            this._line22.OZ = oz;
            this._line23.OZ = oz;

            // Record 28 gets a formatted OZ only when a reference exists.
            if (!string.IsNullOrEmpty(GaebXmlRefOz))
            {
                oz = exportHelper.OzMask.UglyPrint(GaebXmlRefOz, loadStatistics);
                this._line28.OZ = oz;
            }

            if (!string.IsNullOrEmpty(GaebXmlRefDescrNo))
            {
                var ausnr = GaebXmlRefDescrNo;
                // Left-pads with zeros to four characters, so "12" becomes "0012"; longer values
                // stay unchanged.
                while (ausnr.Length < 4) {
                    ausnr = "0" + ausnr;
                }
                this._line28.AUSNR = ausnr;
            }

            // Record 21 is always written first. Each later record asks for its number just before
            // writing, so the numbers follow file order.
            string lineNumber = exportHelper.GetAndIncreaseLineNumber();
            string gaebLine = this._line21.ToString(lineNumber);
            streamWriter.WriteLine(gaebLine);

            // Record 22 is written only for DP "82".
            if (exportHelper.DP == "82")
            {
                lineNumber = exportHelper.GetAndIncreaseLineNumber();
                gaebLine = this._line22.ToString(lineNumber);
                streamWriter.WriteLine(gaebLine);
            }

            // Record 23 is written for DP "85" or "86", or for "83" when BidUpDown is set.
            if ((exportHelper.DP == "85") ||
                (exportHelper.DP == "86") ||
                (((exportHelper.DP == "83") && exportHelper.BidUpDown)))
            {
                lineNumber = exportHelper.GetAndIncreaseLineNumber();
                gaebLine = this._line23.ToString(lineNumber);
                streamWriter.WriteLine(gaebLine);

                gb32Written = true;
            }

            // Record 30 follows record 23 directly when record 23 was written. DP "85" therefore
            // gives 21, 23, 30, then any 28, 25 and 26 lines.
            if (gb32Written && this._line30.Filled)
            {
                lineNumber = exportHelper.GetAndIncreaseLineNumber();
                // Layout: "30", 10 blanks, the four price parts, 22 blanks, line number.
                gaebLine = string.Format("30          {0}{1}{2}{3}                      {4}", this._line30.PricePart1, this._line30.PricePart2, this._line30.PricePart3, this._line30.PricePart4, lineNumber);
                streamWriter.WriteLine(gaebLine);
            }

            // Record 28 is written only when its holder reports itself filled.
            if (this._line28.Filled)
            {
                lineNumber = exportHelper.GetAndIncreaseLineNumber();
                gaebLine = this._line28.ToString(lineNumber);
                streamWriter.WriteLine(gaebLine);
            }

            if (this._lines25 != null && this._lines25.Count > 0)
            {
                foreach (GAEB90ExportLine25 line25 in this._lines25)
                {
                    lineNumber = exportHelper.GetAndIncreaseLineNumber();
                    gaebLine = line25.ToString(lineNumber);
                    streamWriter.WriteLine(gaebLine);
                }
            }
            if (this._lines26 != null && this._lines26.Count > 0)
            {
                foreach (GAEB90ExportLine26 line26 in this._lines26)
                {
                    lineNumber = exportHelper.GetAndIncreaseLineNumber();
                    gaebLine = line26.ToString(lineNumber);
                    streamWriter.WriteLine(gaebLine);
                }
            }

            // Without record 23, record 30 comes last. DP "81" therefore gives 21, then any 28, 25
            // and 26 lines, then 30.
            if (!gb32Written && this._line30.Filled)
            {
                lineNumber = exportHelper.GetAndIncreaseLineNumber();
                gaebLine = string.Format("30          {0}{1}{2}{3}                      {4}", _line30.PricePart1, _line30.PricePart2, _line30.PricePart3, _line30.PricePart4, lineNumber);
                streamWriter.WriteLine(gaebLine);
            }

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

            // Counted the same way as in SaveToGAEB90File.
            exportHelper.IncreaseItemCount();

            string lineNumber = exportHelper.GetAndIncreaseLineNumber();
            // D84 writes record 23 without re-deriving OZ, so it carries the value set through OZ.
            // Records 21, 22, 25 and 28 are not written in this form.
            string gaebLine = this._line23.ToString(lineNumber);
            streamWriter.WriteLine(gaebLine);

            if (this._lines26 != null && this._lines26.Count > 0)
            {
                foreach (GAEB90ExportLine26 line26 in this._lines26)
                {
                    lineNumber = exportHelper.GetAndIncreaseLineNumber();
                    gaebLine = line26.ToString(lineNumber);
                    streamWriter.WriteLine(gaebLine);
                }
            }

            // Record 30 comes last, whenever its holder reports itself filled.
            if (this._line30.Filled)
            {
                lineNumber = exportHelper.GetAndIncreaseLineNumber();
                gaebLine = string.Format("30          {0}{1}{2}{3}                      {4}", _line30.PricePart1, _line30.PricePart2, _line30.PricePart3, _line30.PricePart4, lineNumber);
                streamWriter.WriteLine(gaebLine);
            }

            return result;
        }
        #endregion
    }
}
