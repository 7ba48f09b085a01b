using System;
using System.Collections.Generic;
using System.Linq;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace WinGAEB.Import
{
    /// <summary>
    /// This class represents a single line of a GAEB DA 90 file. It also provides static functions that handle the analysis of a line.
    /// 
    /// The (newly) emerged GAEB structure uses the naming conventions of this class (to make code uniform).
    /// </summary>
    public class DA90ImportLine
    {
        /// <summary>
        /// Prefixes of the substitute OZ values built by type 26B and type 41 lines; OzSubstituteID
        /// strips them off again.
        /// </summary>
        public const string BIDDER_COMPLEMENT_PREFIX = "ErsatzOZ:MarkLblNo";
        public const string PERFNO_PREFIX = "ErsatzOZ:PerfNo";

        /// <summary>
        /// Starts every field unset; each type parser fills only the fields its line type carries,
        /// so the fields it does not touch stay null.
        /// </summary>
        public DA90ImportLine()
        {
            LineNo = null;
            OZ = null;
            Ub = null;
            Ausnr = null;
            LeadingOz = null;
            LotNo = null;
            Quantity = null;
            PricePart1 = null;
            PricePart2 = null;
            PricePart3 = null;
            PricePart4 = null;
            Time = null;
            SumPrice = null;
            BidderComplement = null;
            BidderComment = null;
            IsAdded = false;
            DiscAbs = null;
            DiscRel = null;
            Addition = null;
            Vat = null;
        }
        /// <summary>
        /// Zero-based start offsets and widths of fixed columns in a line; the _Right_Digits
        /// members give the number of implied decimal places, e.g. QTY_Right_Digits is 3, matching
        /// the FixedPointMask(3) used for quantities.
        /// </summary>
        public enum ObjectIndices
        {
            Line_Type_First = 0,
            Line_Type_Length = 2,
            // OZ_Mask (header line)
            OZ_Mask_First = 62,
            OZ_Mask_Length = 9,
            // OZ
            OZ_First = 2,
            OZ_Length = 9,
            // Quantity
            QTY_First = 23,
            QTY_Length = 11,
            QTY_Right_Digits = 3,
            // QTYTBD
            QTYTBD_First = 37,
            QTYTBD_Length = 11,
            // Price
            EP_First = 12,
            EP_Length = 10,
            EP_Right_Digits = 2,
            EP_Additional_Digit_First = 22,
            EP_Additional_Digit_Length = 1,
            // Price Parts (2013)
            EP_Part_1_First = 12,
            EP_Part_Length = 10,
            EP_Part_Right_Digits = 2,
            EP_Part_2_First = 22,
            EP_Part_3_First = 32,
            EP_Part_4_First = 42,
            // VAT
            VAT_First = 21,
            VAT_Length = 4,
            VAT_Right_Digits = 2,
            // Text
            Text_First = 5,
            Text_Length = 55,
            // Bieterkomplement
            BidCommId_First = 2,
            BidCommId_Length = 2,
            BidCommMark_First = 4,
            BidCommMark_Length = 1,
        } // enum ObjectIndices

        /// <summary>
        /// FromString returns Defect for null input or lines under 8 characters, and Unknown for
        /// types 00 and 99 and any unlisted type; otherwise it passes on the ImportedOK or
        /// ImportedNG result of the type parser.
        /// </summary>
        public enum LineImportResult
        {
            Unknown,        // 0
            Defect,         // 1
            NotOfInterest,  // 2
            ImportedOK,     // 3
            ImportedNG,     // 4
            NotImported     // 5
        } // enum LineImportResult

        /// <summary>
        /// LineNo holds columns 74 to 79 and is set only from lines of exactly 80 characters; LotNo
        /// is copied from the OzMask by the parsers of types 10, 21, 23, 24, 32, 33 and 41.
        /// </summary>
        public string LineNo { get; set; }
        public string OZ { get; set; }
        public string LeadingOz { get; set; }
        public string Ub { get; set; }
        public string Ausnr { get; set; }
        public string LotNo { get; set; }
        /// <summary>
        /// OZ with blanks, outer periods and leading zeros removed.
        /// </summary>
        public string CleanedOZ
        {
            get
            {
                // Works on a copy of OZ, and null or empty input is returned unchanged. Example: "
                // 01.002.0 " loses its leading blank, then its leading zero to give "1.002.0 ",
                // then the trailing blank, and finally the zeros after the first period, ending as
                // "1.2.0".
                var ordPosNrX = OZ;

                if (ordPosNrX != null && ordPosNrX.Length > 0)
                {
                    ordPosNrX = ordPosNrX.TrimStart(new char[] { '.', ' ' });
                    if (ordPosNrX.StartsWith("0"))
                    {
                        ordPosNrX = ordPosNrX.TrimStart(new char[] { '0' });
                        // When only zeros were present, or a period follows them, one zero is put
                        // back, so "00" becomes "0" and "0.5" stays "0.5".
                        if (ordPosNrX.StartsWith(".") || string.IsNullOrEmpty(ordPosNrX))
                        {
                            ordPosNrX = "0" + ordPosNrX;
                        }
                    }
                    ordPosNrX = ordPosNrX.TrimEnd(new char[] { '.', ' ' });
                    // Get rid of residual blanks.
                    // Get rid of inner spaces, they are to be ignored.
                    var iSpace = ordPosNrX.IndexOf(' ');
                    while (iSpace > -1)
                    {
                        ordPosNrX = ordPosNrX.Remove(iSpace, 1);
                        iSpace = ordPosNrX.IndexOf(' ');
                    }
                    // Visits each period in turn and strips the zeros that directly follow it, one
                    // character at a time.
                    var iPeriod = ordPosNrX.IndexOf('.');
                    while (iPeriod > -1 && iPeriod < ordPosNrX.Length - 1)
                    {
                        // A zero is removed only while it sits right after the period and is not
                        // the last character. The break keeps a zero that a period follows, so
                        // "1.0.5" keeps its middle 0, while "1.002" becomes "1.2".
                        for (var iZero = ordPosNrX.IndexOf('0', iPeriod); iZero == iPeriod + 1 && iZero < ordPosNrX.Length - 1; ordPosNrX = ordPosNrX.Remove(iZero, 1), iZero = ordPosNrX.IndexOf('0', iPeriod))
                        {
                            // Does not remove remaining 0 at line end.
                            var dotFollows = ordPosNrX.IndexOf('.', iZero) == iZero + 1;
                            var endOfString = iZero == ordPosNrX.Length - 1;
                            if (dotFollows || endOfString)
                                break;
                        }
                        // Moves on to the next period, or ends the walk when the current period is
                        // the last character.
                        if (iPeriod < ordPosNrX.Length - 1)
                        {
                            iPeriod = ordPosNrX.IndexOf('.', iPeriod + 1);
                        }
                        else
                        {
                            iPeriod = -1;
                        }
                    }
                }
                return ordPosNrX;
            }
        }

        public string OzSubstituteID
        {
            // Returns the text after either substitute prefix, e.g. the PerfNo prefix followed by
            // 0012 gives "0012". Any other OZ, including a mask-formatted ordinal number, gives
            // null.
            get
            {
                string h = null;
                if (!string.IsNullOrEmpty(OZ))
                {
                    if (OZ.StartsWith(DA90ImportLine.BIDDER_COMPLEMENT_PREFIX))
                    {
                        h = OZ.Substring(BIDDER_COMPLEMENT_PREFIX.Length);
                    }
                    else if (OZ.StartsWith(DA90ImportLine.PERFNO_PREFIX))
                    {
                        h = OZ.Substring(PERFNO_PREFIX.Length);
                    }
                }
                return h;
            }
        }

        public string Quantity { get; set; } // Menge in der ganz gewöhnlichen GAEB90-Schreibweise
        public string UnitPrice {
            get;
            set;
        } // GAEB90 Typ 23

        /// <summary>
        /// Set by type 30 lines, each from its own ten-column field with two implied decimals and
        /// no sign.
        /// </summary>
        public string PricePart1 { get; set; }
        public string PricePart2 { get; set; }
        public string PricePart3 { get; set; }
        public string PricePart4 { get; set; }

        public string Time { get; set; }

        public string SumPrice { get; set; }

        public BidderComplement BidderComplement { get; set; } // Types 26B, string is Text / Note, linked to position of former or future type 11 line

        public List<string> BidderComment { get; set; } // Type 26M, strings are Note parts

        public bool IsAdded { get; set; }

        /// <summary>
        /// DiscAbs and DiscRel are set by type 32 and 33 lines as trimmed text, not as formatted
        /// numbers.
        /// </summary>
        public string DiscAbs { get; set; }

        public string DiscRel { get; set; }

        public string Addition { get; set; }

        public string Vat { get; set; }

        /// <summary>
        /// Set to true by the type 23 parser and by no other code in this class.
        /// </summary>
        public bool IsLineType23 { get; set; }
        
        public LineImportResult FromString(string lineToAnalyze, LoadStatistics.LoadStatistics statistics, OzMask ozMask)
        {
            var success = LineImportResult.Unknown;
            // This guard runs before any Substring call; each type parser then repeats its own
            // minimum-length check for the columns it reads.
            if (lineToAnalyze == null || lineToAnalyze.Length < 8)
            {
                success = LineImportResult.Defect;
            }
            else
            {
                var lineType = lineToAnalyze.Substring(0, 2);
                // Only a line of exactly 80 characters carries the line number in columns 74 to
                // 79; for any other length LineNo keeps its previous value.
                if (lineToAnalyze.Length == 80)
                {
                    LineNo = lineToAnalyze.Substring(74, 6);
                }

                switch (lineType)
                {
                    // For types 00 and 99 and for unlisted types the result stays Unknown.
                    case "00": // Header, wird bereits vorher verarbeitet
                        break;
                    case "10":
                        success = LineType10FromString(lineToAnalyze, ozMask);
                        break;
                    case "20":
                        success = LineType20FromString(lineToAnalyze, ozMask);
                        break;
                    case "21":
                        success = LineType21FromString(lineToAnalyze, ozMask);
                        break;
                    case "23":
                        success = LineType23FromString(lineToAnalyze, ozMask);
                        break;
                    case "24":
                        success = LineType24FromString(lineToAnalyze, ozMask);
                        break;
                    case "26":
                        success = LineType26FromString(lineToAnalyze, ozMask);
                        break;
                    case "30":
                        success = LineType30FromString(lineToAnalyze);
                        break;
                    case "32":
                        success = LineType32FromString(lineToAnalyze, ozMask);
                        break;
                    case "33":
                        success = LineType33FromString(lineToAnalyze, ozMask);
                        break;
                    case "41":
                        success = LineType41FromString(lineToAnalyze, ozMask);
                        break;
                    case "99":
                        break; // End of File, Footer
                    default:
                        break;
                }
            }
            return success;
        }
        /// <summary>
        /// These type tests compare only the first two characters; a null line throws, because
        /// StartsWith is called on it.
        /// </summary>
        public static bool LineIsType01(string line)
        {
            var lineIsType01 = false;
            if (line.StartsWith("01"))
                lineIsType01 = true;
            return lineIsType01;
        }
        public static bool LineIsType04(string line)
        {
            var lineIsType04 = false;
            if (line.StartsWith("04"))
                lineIsType04 = true;
            return lineIsType04;
        }
        public static bool LineIsType08(string line)
        {
            var lineIsType08 = false;
            if (line.StartsWith("08"))
                lineIsType08 = true;
            return lineIsType08;
        }
        /// <summary>
        /// Discriminates for all lines not already covered by header parsing. 01, 03, 04, 08 handled by header parsing.
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool LineIsOfInterest(string line)
        {
            var lineIsOfInterest = false;
            // A type 26 line counts only when the character at index 4 is B or M, the two cases
            // LineType26FromString handles; the length check keeps the index access from throwing
            // on short lines.
            var uB_AblageOderMsKz = line.Length>4 && ( line[4]=='B' || line[4] == 'M');
            if (line.StartsWith("10") ||
                line.StartsWith("20") ||
                line.StartsWith("21") ||
                line.StartsWith("23") ||
                line.StartsWith("24") ||
                 (line.StartsWith("26")&&uB_AblageOderMsKz) ||
                
                line.StartsWith("30") ||
                line.StartsWith("32") ||
                line.StartsWith("33") ||
                line.StartsWith("41") 
                )
                lineIsOfInterest = true;
            return lineIsOfInterest;
        }

        public static bool LineIsType23(string line)
        {
            var lineIsType23 = false;
            if (line.StartsWith("23"))
                lineIsType23 = true;
            return lineIsType23;
        }
        public static bool LineIsFooter(string line)
        {
            var lineIsFooter = false;
            if (line.StartsWith("99"))
                lineIsFooter = true;
            return lineIsFooter;
        }

        public static bool NeedsNewObject(string line)
        {
            // Types 20, 21, 23, 24, 32, 33 and 41 give true, while 10, 26 and 30 do not; the
            // parsers for 26 and 30 read or extend the OZ already held by the current instance.
            bool newObject = false;

            if (line.StartsWith("20") ||
                line.StartsWith("21") ||
                line.StartsWith("23") ||
                line.StartsWith("24") ||
                line.StartsWith("32") ||
                line.StartsWith("33") ||
                line.StartsWith("41")
                )
                newObject = true;

            return newObject;
        }

        /// <summary>
        /// Only a type 10 line gives true; that is the line type that writes a new lot number into
        /// the OzMask.
        /// </summary>
        public static bool BreaksOldObject(string line)
        {
            bool breaksOldObject = false;

            if (line.StartsWith("10"))
                breaksOldObject = true;

            return breaksOldObject;
        }
        /// <summary>
        /// Stores the lot characters at index 2 and 3, trimmed, in the shared OzMask, so that later
        /// lines copy the lot number from there.
        /// </summary>
        public LineImportResult LineType10FromString(string lineToParse, OzMask ozMask)
        {
            var success = LineImportResult.ImportedNG;
            if (lineToParse.StartsWith("10")
                &&lineToParse.Length >=4)
            {
                var lotNo = lineToParse.Substring(2, 2);
                ozMask.LotNo = lotNo.Trim(); // "03" -> "03"; " 2" -> "2"
                this.LotNo = ozMask.LotNo;
                success = LineImportResult.ImportedOK;
            }
            return success;
        } // bool LineType10FromString
        /// <summary>
        /// Checks only the type and a minimum length of 22; no fields are stored.
        /// </summary>
        public LineImportResult LineType20FromString(string lineToParse, OzMask ozMask)
        {
            var success = LineImportResult.ImportedNG;
            if (lineToParse.StartsWith("20") && lineToParse.Length >= 22)
            {
                success = LineImportResult.ImportedOK;
            }
            return success;
        } // bool LineType20FromString
        /// <summary>
        /// The minimum length of 34 covers the quantity field, which ends at index 33. OZ is the
        /// mask-formatted text of columns 2 to 10, and it is kept in LastPrettyPrinted for the type
        /// 24 and 26B lines that follow.
        /// </summary>
        public LineImportResult LineType21FromString(string lineToParse, OzMask ozMask)
        {
            var success = LineImportResult.ImportedNG;
            if (lineToParse.StartsWith("21") && lineToParse.Length >= 34)
            {
                var ordinalPositionNo = lineToParse.Substring((int)ObjectIndices.OZ_First, (int)ObjectIndices.OZ_Length);
                // New way to parse OZ from OZ Mask.
                OZ = ozMask.PrettyPrint(ordinalPositionNo, null);
                ozMask.LastPrettyPrinted = OZ;

                LotNo = ozMask.LotNo;

                // Quantity columns 23 to 33 are read with three implied decimals.
                FixedPointMask fpMask = new FixedPointMask(3);
                var quantity = lineToParse.Substring((int)ObjectIndices.QTY_First, (int)ObjectIndices.QTY_Length);
                Quantity = fpMask.PrettyPrint(quantity);

                success = LineImportResult.ImportedOK;
            }
            return success;
        } // bool LineType21FromString
        /// <summary>
        /// A type 24 line has no ordinal number of its own, so OZ is taken from the last type 21 or
        /// 23 line formatted through the same OzMask.
        /// </summary>
        public LineImportResult LineType24FromString(string lineToParse, OzMask ozMask)
        {
            var success = LineImportResult.ImportedNG;
            if (lineToParse.StartsWith("24") && lineToParse.Length >= 22)
            {
                Ub = lineToParse.Substring(2, 2);

                OZ = ozMask.LastPrettyPrinted;
                LotNo = ozMask.LotNo;

                // If formatting the quantity in columns 5 to 15 throws, the exception is logged
                // and the line still counts as ImportedOK, with Quantity left as it was.
                try
                {
                    var fpMask = new FixedPointMask(3);
                    var quantity = lineToParse.Substring(5, 11);
                    Quantity = fpMask.PrettyPrint(quantity);
                }
                catch (Exception e)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "DA90ImportLine::LineType24FromString()", e);
                }
                success = LineImportResult.ImportedOK;
            }
            return success;
        } // bool LineType24FromString
        public LineImportResult LineType23FromString(string lineToParse, OzMask ozMask)
        {
            var success = LineImportResult.ImportedNG;
            if (lineToParse.StartsWith("23") && lineToParse.Length >= 23)
            {
                // Padding to 36 characters lets the fields up to index 35 be read even though only
                // 23 characters are required; columns beyond the line's end read as blanks.
                lineToParse = lineToParse.PadRight(36);
                var ordinalPositionNo = lineToParse.Substring((int)ObjectIndices.OZ_First, (int)ObjectIndices.OZ_Length);
                // New way to parse OZ from OZ Mask.
                OZ = ozMask.PrettyPrint(ordinalPositionNo, null);
                ozMask.LastPrettyPrinted = OZ;

                LotNo = ozMask.LotNo;

                var fpMask = new FixedPointMask(2);
                // Unit price columns 12 to 21 carry two implied decimals. Column 22 adds one more
                // digit only when it is 1 to 9, so a 0 or a blank there adds nothing.
                var price = lineToParse.Substring(12, 10);
                UnitPrice = fpMask.PrettyPrint(price);
                var fifthDigit = lineToParse.Substring(22, 1);
                if (fifthDigit[0] > '0' && fifthDigit[0] <= '9')
                {
                    UnitPrice += fifthDigit;
                }

                // Negative EP
                var sign = lineToParse.Substring(11, 1);
                if (sign == "-")
                {
                    UnitPrice = sign + UnitPrice;
                }

                // Total price columns 24 to 35 use the same two-decimal mask, and the total's sign
                // sits in column 23.
                price = lineToParse.Substring(24, 12);
                SumPrice = fpMask.PrettyPrint(price);
                // Negative GP
                sign = lineToParse.Substring(23, 1);
                if (sign == "-")
                {
                    SumPrice = sign + SumPrice;
                }

                success = LineImportResult.ImportedOK;

                IsLineType23 = true;
                // These checks run on the padded string, so a line shorter than 36 characters
                // skips both optional blocks. The quantity in columns 37 to 47 is taken only when
                // it is not blank; otherwise any earlier Quantity stays.
                if (lineToParse.Length >= 48)
                {
                    // Stückelung Typ 1
                    var fpMaskQty = new FixedPointMask(3);
                    var quantity = lineToParse.Substring(37, 11);
                    if (quantity.Trim().Length != 0)
                    {
                        Quantity = fpMaskQty.PrettyPrint(quantity);
                    }
                }
                // The addition rate in columns 56 to 60 is read with two decimals and takes its
                // sign from column 55; it is set only when those columns are not blank.
                if (lineToParse.Length >= 61)
                {
                    // Zuschlagssatz Pos 57
                    var zuschlagSatz = lineToParse.Substring(56, 5);
                    if (zuschlagSatz.Trim().Length != 0)
                    {
                        Addition = fpMask.PrettyPrint(zuschlagSatz);
                        sign = lineToParse.Substring(55, 1);
                        if (sign == "-")
                        {
                            Addition = sign + Addition;
                        }
                    }
                }
            }
            return success;
        } // bool LineType23FromString
        public LineImportResult LineType26FromString(string lineToParse, OzMask ozMask)
        {
            var success = LineImportResult.ImportedNG;

            // The 60-character minimum covers the text field at index 5 to 59, which both branches
            // read; any other character at index 4 leaves the result ImportedNG.
            if (lineToParse.StartsWith("26") && lineToParse.Length >= 60)
            {
                // Bieterkomplement
                if (lineToParse[4] == 'B')
                {
                    // Columns 2 and 3 hold the marker that identifies one entry within the bidder
                    // complement list.
                    string bieterOzTextKomplementMarker = lineToParse.Substring(2, 2);

                    // When this object has no OZ yet, it gets a substitute OZ made of the prefix
                    // and the marker, and LeadingOz records the last formatted ordinal number it
                    // follows.
                    if (String.IsNullOrEmpty(OZ))
                    {
                        OZ = BIDDER_COMPLEMENT_PREFIX + bieterOzTextKomplementMarker;
                        LeadingOz = ozMask.LastPrettyPrinted;
                    }

                    if (OZ != null && OZ.Length > 0)
                    {
                        var bieterOzTextKomplement = lineToParse.Substring(5, 55);

                        // Bieterkomplement existiert bereits?
                        bool exists = false;
                        bool dummy = false;
                        bool newDummy = false;
                        SingleBidderComplement singleBidderComplement = null;
                        // FindById looks up an entry with this marker. exists and dummy then
                        // describe that entry; a dummy entry holds only a single blank as
                        // placeholder text.
                        if (BidderComplement != null)
                        {
                            singleBidderComplement = BidderComplement.FindById(bieterOzTextKomplementMarker);
                            if (singleBidderComplement != null)
                            {
                                exists = true;
                                dummy = singleBidderComplement.Dummy;
                            }
                        }

                        // split Bieterklartextangabe

                        string[] splits = bieterOzTextKomplement.Split(new char[] { '\'' });
                        // The 55-character text is split at apostrophes without trimming. With one
                        // part, an existing marker takes the whole text and a new marker gets a
                        // blank dummy. With two parts, an existing non-dummy entry takes the text
                        // before the apostrophe, otherwise the text after it. With three parts the
                        // middle part is used, e.g. Color: 'red' gives "red". Four or more parts
                        // leave the text empty, so nothing is stored and the result stays
                        // ImportedNG.
                        string newSingleBidderComplemen = "";
                        switch (splits.Length)
                        {
                            case 1:
                                if (exists)
                                {
                                    newSingleBidderComplemen = splits[0];
                                }
                                else
                                {
                                    newDummy = true;
                                    newSingleBidderComplemen = " ";
                                }
                                break;
                            case 2:
                                if (exists && !dummy)
                                {
                                    newSingleBidderComplemen = splits[0];
                                }
                                else
                                {
                                    newSingleBidderComplemen = splits[1];
                                }
                                break;
                            case 3:
                                newSingleBidderComplemen = splits[1];
                                break;
                            default:
                                break;
                        }
                        // The first entry creates the list, and an entry for a new marker is
                        // appended after the existing ones. For a repeated marker, the new text
                        // replaces a dummy placeholder, or else it is joined to the stored text
                        // with MultilineSeparator.
                        if (newSingleBidderComplemen.Length > 0)
                        {
                            // First is accepted as is.
                            if (BidderComplement == null)
                            {
                                BidderComplement = new BidderComplement();
                                var mkNo26B = new SingleBidderComplement();
                                mkNo26B.ID = bieterOzTextKomplementMarker;
                                mkNo26B.Text = newSingleBidderComplemen;
                                if (newDummy)
                                {
                                    mkNo26B.Dummy = true;
                                }
                                BidderComplement.Add(mkNo26B);
                            }
                            else if (!exists)
                            {
                                // A new one has to be added after the existing ones.
                                var mkNo26B = new SingleBidderComplement();
                                mkNo26B.ID = bieterOzTextKomplementMarker;
                                mkNo26B.Text = newSingleBidderComplemen;

                                if (newDummy)
                                {
                                    mkNo26B.Dummy = true;
                                }

                                BidderComplement.Add(mkNo26B);
                            }
                            else
                            {
                                // If not this, it is a repeated marker
                                if (!newDummy)
                                {
                                    if (dummy)
                                    {
                                        singleBidderComplement.Text = newSingleBidderComplemen;
                                        singleBidderComplement.Dummy = false;
                                    }
                                    else
                                    {
                                        singleBidderComplement.Text = singleBidderComplement.Text +
                                                                      SingleBidderComplement.MultilineSeparator +
                                                                      newSingleBidderComplemen;
                                    }
                                }
                            }
                            success = LineImportResult.ImportedOK;
                        } // if (newSingleBidderComplemen.Length > 0)
                    } // if (OZ != null && OZ.Length > 0)
                } // lineToParse[4] == 'B' Bieterkomplement
                else if (lineToParse[4] == 'M'
                         && OZ != null && OZ.Length > 0)
                {
                    // DP 90 Bieterkommentar
                    var bieterKommentar = lineToParse.Substring(5, 55);
                    // This branch runs only when the object already has an OZ, set either by an
                    // earlier parser or by a 26B line; without one the line stays ImportedNG.
                    if (!string.IsNullOrEmpty(bieterKommentar))
                    {
                        // TrimEnd with an empty array removes trailing white space, so a blank
                        // text field becomes empty and is not added to BidderComment.
                        bieterKommentar = bieterKommentar.TrimEnd(new char[] { });
                    }
                    if (!string.IsNullOrEmpty(bieterKommentar))
                    {
                        if (BidderComment == null)
                        {
                            BidderComment = new List<string>();
                        }
                        success = LineImportResult.ImportedOK;
                        BidderComment.Add(bieterKommentar);
                    }
                } // lineToParse[4] == 'M' Bieterkommentar
            }
            return success;
        } //bool LineType26FromString
        public LineImportResult LineType30FromString(string lineToParse)
        {
            var success = LineImportResult.ImportedNG;
            // Needs an OZ already set on this instance and at least 52 characters; the four
            // ten-column price parts start at index 12, 22, 32 and 42.
            if (lineToParse.StartsWith("30") && lineToParse.Length >= 52 && OZ != null && OZ.Length > 0)
            {
                var fpMask = new FixedPointMask(2);
                var price = lineToParse.Substring(12, 10);
                PricePart1 = fpMask.PrettyPrint(price);
                
                var part2 = lineToParse.Substring(22, 10);
                PricePart2 = fpMask.PrettyPrint(part2);

                var part3 = lineToParse.Substring(32, 10);
                PricePart3 = fpMask.PrettyPrint(part3);
                
                var part4 = lineToParse.Substring(42, 10);
                PricePart4 = fpMask.PrettyPrint(part4);
                success = LineImportResult.ImportedOK;
            }
            return success;
        } // bool LineType30FromString
        public LineImportResult LineType32FromString(string lineToParse, OzMask ozMask)
        {
            var success = LineImportResult.ImportedNG;
            // The length condition means at least 45 characters, enough for the absolute field,
            // which ends at index 43. OZ is formatted from columns 2 to 10 but, unlike in types 21
            // and 23, it is not stored in LastPrettyPrinted.
            if (lineToParse.Length > (2 + 42 + 2) - 2 && lineToParse.StartsWith("32"))
            {
                success = LineImportResult.ImportedOK;
                var ordinalPositionNo = lineToParse.Substring((int)ObjectIndices.OZ_First, (int)ObjectIndices.OZ_Length);
                // New way to parse OZ from OZ Mask.
                OZ = ozMask.PrettyPrint(ordinalPositionNo, null);

                LotNo = ozMask.LotNo;

                // The relative value in columns 24 to 30 is kept as trimmed raw text, with no
                // decimal formatting.
                var aufschlag = lineToParse.Substring(24, 7);
                var aufschlagStr = aufschlag.Trim();
                if (aufschlagStr != null && aufschlagStr.Length > 0)
                {
                    DiscRel = aufschlagStr;
                }
                var absolut = lineToParse.Substring(32, 12);
                var sign = lineToParse.Substring(31, 1);
                var absolutStr = absolut.Trim();
                var signStr = sign.Trim();
                // The stored absolute value gets the opposite sign of column 31. A minus there
                // gives the plain digits; a blank or any other character gives a leading minus,
                // e.g. a blank sign and 150000 give -150000.
                if (absolutStr != null && absolutStr.Length > 0)
                {
                    if (signStr != null && signStr == "-")
                    {
                        DiscAbs = absolutStr;
                    }
                    else
                    {
                        DiscAbs = ("-") + absolutStr;
                    }
                }
            }
            return success;
        } // bool LineType32FromString
        public LineImportResult LineType33FromString(string lineToParse, OzMask ozMask)
        {
            var success = LineImportResult.ImportedNG;
            // Needs at least 52 characters, enough for the absolute field ending at index 51. OZ
            // is cleared, so this instance carries no position number.
            if (lineToParse.Length > (2 + 49) && lineToParse.StartsWith("33"))
            {
                success = LineImportResult.ImportedOK;
                lineToParse.Substring(2, 2); // DP
                OZ = null;

                LotNo = ozMask.LotNo;

                // Same rules as type 32 at shifted columns: the relative value in 16 to 22, the
                // sign in 39 and the absolute value in 40 to 51, with the same sign reversal.
                var aufschlag = lineToParse.Substring(2 + 14, 7);
                var aufschlagStr = aufschlag.Trim();
                if (aufschlagStr != null && aufschlagStr.Length > 0)
                {
                    DiscRel = aufschlagStr;
                }
                var absolut = lineToParse.Substring(2 + 38, 12);
                var sign = lineToParse.Substring(2 + 37, 1);
                var absolutStr = absolut.Trim();
                var signStr = sign.Trim();
                if (absolutStr != null && absolutStr.Length > 0)
                {
                    if (signStr != null && signStr == "-")
                    {
                        DiscAbs = absolutStr;
                    }
                    else
                    {
                        DiscAbs = ("-") + absolutStr;
                    }
                }
            }
            return success;
        } // bool LineType33FromString
        public LineImportResult LineType41FromString(string lineToParse, OzMask ozMask)
        {
            var success = LineImportResult.ImportedNG;
            if (lineToParse.StartsWith("41") && lineToParse.Length >= 6)
            {
                // The four characters at index 2 to 5 are kept untrimmed and become the substitute
                // OZ, which OzSubstituteID returns again.
                Ausnr = lineToParse.Substring(2, 4);
                OZ = DA90ImportLine.PERFNO_PREFIX + Ausnr;
                LotNo = ozMask.LotNo;
                success = LineImportResult.ImportedOK;
            }
            return success;
        } // bool LineType41FromString
        /// <summary>
        /// Reads the nine-character OZ mask from columns 62 to 70; a header line shorter than 71
        /// characters makes Substring throw.
        /// </summary>
        public static OzMask AnalyzeHeaderLine(string headerLine)
        {
            var ozNoMask = headerLine.Substring(62, 9);
            var ozMask = new OzMask();
            ozMask.FromGaeb90RawString(ozNoMask);

            return ozMask;
        } // bool AnalyzeHeaderLine

        /// <summary>
        /// Bietername kommt in Line 04
        /// </summary>
        /// <param name="line04"></param>
        /// <param name="loadStatistics"></param>
        /// <returns></returns>
        public static string AnalyzeLine04(string line04, LoadStatistics.LoadStatistics loadStatistics)
        {
            // Columns 2 to 61 hold the bidder name; a line shorter than 62 characters throws here,
            // outside the try block.
            var h = line04.Substring(2, 60);
            if (!string.IsNullOrEmpty(h))
            {
                h = h.Trim();
            }
            // For a blank name, the warning is recorded as plain text on the statistics and as a
            // W2161 tMessage carrying the line number from columns 74 to 79. If that number cannot
            // be read, the exception is logged and the empty name is still returned.
            if (String.IsNullOrEmpty(h))
            {
                try
                {
                    loadStatistics.AddWarning("Bietername nicht angegeben");
                    var wMsg = string.Format("Bietername nicht angegeben.");
                    var lineNumber = line04.Substring(74, 6);
                    var msgSrc = new tMessageSource { LineNo = lineNumber };
                    var warning = 
                        new tMessage("W2161", 
                            "GAEB_DA_XML.Convert", 
                            "GaebXmlData.tgCTR", 
                            "Merge(tgCTR x84)", 
                            "Warning", 
                            "Bietername", wMsg, msgSrc
                        );
                    loadStatistics.AddWarning(wMsg);
                    loadStatistics.MessagesQuote.AddWarning(warning);
                }
                catch (Exception e)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "DA90ImportLine::AnalyzeLine04", e);
                }
            }
            return h;
        }
        /// <summary>
        /// Leistungsbeschreibungsdatum / DP kommt in Line 01
        /// </summary>
        /// <param name="line01"></param>
        /// <returns></returns>
        public static string AnalyzeLine01(string line01)
        {
            // Columns 42 to 49 are returned as trimmed text, not parsed as a date; the line needs
            // at least 50 characters.
            var h = line01.Substring(42, 8);
            if (h != null) {
                if(h.Length > 1) {
                    h = h.Trim();
                }
            }
            return h;
        }

        public static string AnalyzeLine08short(string line08)
        {
            // Returned trimmed; the line needs at least 8 characters.
            var h = line08.Substring(2, 6); // Spalte 3 bis 8
            if (h != null)
            {
                if (h.Length > 1)
                {
                    h = h.Trim();
                }
            }
            return h;
        }
        public static string AnalyzeLine08long(string line08)
        {
            // Needs at least 58 characters; the 50 columns are returned trimmed.
            var h = line08.Substring(8, 50); // Spalte 9ff
            if (h != null)
            {
                if (h.Length > 1)
                {
                    h = h.Trim();
                }
            }
            return h;
        }

        /// <summary>
        /// A line that is not type 99, or is shorter than 69 characters, gives a Footer with every
        /// field null. Otherwise VAT is always set, and each other field stays null when its
        /// columns are blank.
        /// </summary>
        public static Footer AnalyzeFooterLine(string footerLine)
        {
            Footer footer = new Footer();
            // Identischer Blockaufbau: 99
            if (footerLine.StartsWith("99") && footerLine.Length >= 69)
            {
                var fpMask = new FixedPointMask(2);
                var vat = footerLine.Substring(21, 4);
                footer._vat = fpMask.PrettyPrint(vat);

                // The cash discount percent in columns 63 to 66 is read with two decimals, while
                // the days in columns 67 and 68 are kept as raw text.
                var barSkonto = footerLine.Substring(63, 4);
                var barSkontoStr = barSkonto.Trim();
                if (barSkontoStr != null && barSkontoStr.Length > 0)
                {
                    footer._cashDiscPercent = fpMask.PrettyPrint(barSkonto);
                }
                var tageSkonto = footerLine.Substring(67, 2);
                var tageSkontoStr = tageSkonto.Trim();
                if (tageSkontoStr != null && tageSkontoStr.Length > 0)
                {
                    footer._cashDiscDays = tageSkontoStr;
                }
                // The relative discount in columns 14 to 20 is kept as raw trimmed text.
                var discRelStr = footerLine.Substring(14, 7);
                var discRelTrimmed = discRelStr.Trim();
                if (discRelTrimmed != null && discRelTrimmed.Length > 0)
                {
                    footer._discRel = discRelTrimmed;
                }
                // The absolute discount follows the same sign reversal as line types 32 and 33: a
                // minus in column 37 gives the plain digits, and anything else gives a leading
                // minus.
                var absoluteStr = footerLine.Substring(38, 12);
                var signStr = footerLine.Substring(37, 1);
                var absoluteStrTrimmed = absoluteStr.Trim();
                var signStrTrimmed = signStr.Trim();
                if (absoluteStrTrimmed != null && absoluteStrTrimmed.Length > 0)
                {
                    if (signStrTrimmed != null && signStrTrimmed == "-")
                    {
                        footer._discAbs = absoluteStrTrimmed;
                    }
                    else
                    {
                        footer._discAbs = "-" + absoluteStrTrimmed;
                    }
                }
                // The net total in columns 2 to 13 and the gross total in columns 25 to 36 are
                // kept as raw text, with no decimal formatting.
                var netStr = footerLine.Substring(2, 12);
                var netStrTrimmed = netStr.Trim();
                if (!string.IsNullOrEmpty(netStrTrimmed))
                {
                    footer._totalNet = netStrTrimmed;
                }
                var grossStr = footerLine.Substring(25, 12);
                var grossStrTrimmed = grossStr.Trim();
                if (!string.IsNullOrEmpty(grossStrTrimmed))
                {
                    footer._totalGross = grossStrTrimmed;
                }
            }
            return footer;
        }

        /// <summary>
        /// As a struct, Footer is returned to the caller as a copy; its fields hold text, not
        /// numbers.
        /// </summary>
        public struct Footer
        {
            public string _vat;
            public string _cashDiscDays;
            public string _cashDiscPercent;
            public string _discAbs;
            public string _discRel;
            public string _totalNet;
            public string _totalGross;
        }
    } // class DA90ImportLine
} // namespace
