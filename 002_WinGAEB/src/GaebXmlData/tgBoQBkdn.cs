/*
 * Holds one level of a bill-of-quantities breakdown that the XmlSerializer reads from or writes to
 * GAEB XML: its type, label, digit count, numbering flag and optional alignment. Callers can clone
 * single entries or arrays and render header and value rows for a markup table. They can also
 * build a compact pattern string for a level and compare two levels by type and length. In those
 * comparisons a Lot and a BoQLevel count as a partial match rather than a mismatch. Length is kept
 * as the serialized digit string, so comparisons strip leading zeros before deciding.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using WinGAEB.DataObjects;
using WinGAEB.LoadStatistics;

namespace GaebXmlData{
    /// <summary>
    /// Bereich: Zusätzliche Angaben - Struktur Leistungsverzeichnis
    /// </summary>
    [XmlType]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgBoQBkdn
    {
        private tgBoQBkdnType typeField;

        private string lblBoQBkdnField;

        /// <summary>
        /// Digit count kept as the XML text; it may carry leading zeros such as "02", which
        /// ToShortString and SameTypeAndLength remove before using it.
        /// </summary>
        private string lengthField;

        private tgYesNo numField;

        private tgLeftRight alignmentField;

        /// <summary>
        /// Backs AlignmentSpecified; while it is false the serializer leaves Alignment out, so the
        /// default left is not written.
        /// </summary>
        private bool alignmentFieldSpecified;

		/// <summary>
		/// Defaults are a numbered Lot level with no label or length, and alignment left but marked
		/// as unspecified.
		/// </summary>
		public tgBoQBkdn ()
		{
			this.typeField = tgBoQBkdnType.Lot;
			this.lblBoQBkdnField = null;
			this.lengthField = null;
			this.numField = tgYesNo.Yes;
            this.alignmentField = tgLeftRight.left;
            this.alignmentFieldSpecified = false;
		}
		
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="src">source object, which should copied</param>
		public tgBoQBkdn (tgBoQBkdn src) : this()
		{
			// copy value types -----------------------------

			// copy from enum type
			this.typeField = src.typeField;

			// direct copy
			// copy reference types -------------
			if (src.lblBoQBkdnField != null)
				this.lblBoQBkdnField = src.lblBoQBkdnField;
				
			// direct copy
			// copy reference types -------------
			if (src.lengthField != null)
				this.lengthField = src.lengthField;
				
			// copy from enum type
			this.numField = src.numField;

			// copy from enum type
            this.alignmentField = src.alignmentField;
            // The Specified flag is copied along with the value so a clone writes Alignment
            // exactly when the source does.
            this.alignmentFieldSpecified = src.alignmentFieldSpecified;
		}
		
		/// <summary>
		/// Copies an array of tgBoQBkdn
		/// </summary>
		/// <param name="srcArray"></param>
		/// <param name="cutFirst">if the first element of the array should be omitted</param>
		/// <param name="cutLast">if the last element of the array should be omitted</param>
		/// <returns></returns>
		public static tgBoQBkdn[] CopyArray(tgBoQBkdn[] srcArray, bool cutFirst, bool cutLast)
		{
			// Stays null when srcArray is null or when nothing would remain after cutting; an
			// empty array is never returned.
			tgBoQBkdn[] rv = null;
			// check for valid parameters
			if (srcArray != null)
			{
				int arrayPos = 0;
				int arraySize = 0;
				int maxLength = srcArray.Length;
				
				// Example: four elements with both cuts give maxLength 2 and start at index 1, so
				// src[1] and src[2] are copied; two elements with both cuts give 0 and the result
				// is null.
				if (cutFirst)
				{
					maxLength--;
					arrayPos++;
				}
				
				if (cutLast)
				{
					maxLength--;
				}
				
				// only copy anything, if the length of the array should be greater then zero
				if (maxLength > 0)
				{
					// create destination array
					rv = new tgBoQBkdn[maxLength];
					
					while (arraySize < maxLength)
					{
						// The result shares the element references with the source array; the copy
						// constructor is not used here.
						rv[arraySize] = srcArray[arrayPos];
						arraySize++;
						arrayPos++;
					}
				}
			}
			return rv;
		}

        /// <summary>
        /// Header row whose four columns line up with the instance overload: an empty lead cell,
        /// then the level, type and length labels.
        /// </summary>
        public static List<WinGAEB.MarkupElement> MarkupElements() {
            List<WinGAEB.MarkupElement> resuList = new List<WinGAEB.MarkupElement>();
            WinGAEB.MarkupElement tableRow;
            tableRow = TableElementBuilder.Row(
                TableElementBuilder.CellWithMargin(""),
                TableElementBuilder.CellWithMargin("Ebene:"),
                TableElementBuilder.CellWithMargin("Typ:"),
                TableElementBuilder.CellWithMargin("Länge:"));
            resuList.Add(tableRow);
            return resuList;
        }

        /// <summary>
        /// The caller supplies the level cell; a null length prints as empty text because
        /// string.Format turns a null argument into an empty string.
        /// </summary>
        public List<WinGAEB.MarkupElement> MarkupElements(WinGAEB.MarkupElement secondCell) {
            List<WinGAEB.MarkupElement> resuList = new List<WinGAEB.MarkupElement>();
            WinGAEB.MarkupElement tableRow;
            tableRow = TableElementBuilder.Row(
                TableElementBuilder.CellWithMargin(""),
                secondCell,
                TableElementBuilder.CellWithMargin(string.Format("{0}", TypeToString(this.typeField))),
                TableElementBuilder.CellWithMargin(string.Format("{0}", this.lengthField)));
            resuList.Add(tableRow);
            return resuList;
        }

        /// <summary>
        /// Maps a type to its German display name; any enum value not listed in the switch yields
        /// an empty string.
        /// </summary>
        public static string TypeToString(tgBoQBkdnType type) {
            string resuInfo = "";
            switch (type) {
                case tgBoQBkdnType.BoQLevel:
                    resuInfo = "Gliederungsebene";
                    break;
                case tgBoQBkdnType.Index:
                    resuInfo = "Index";
                    break;
                case tgBoQBkdnType.Item:
                    resuInfo = "Position";
                    break;
                case tgBoQBkdnType.Lot:
                    resuInfo = "Los";
                    break;
            }
            return resuInfo;
        }

        /// <summary>
        /// Create string, which is unique for the given type.
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public string ToShortString(int level) {
            // Repeats one marker per unit of Length: the level number for BoQLevel, and I, P or L
            // for the other types. Example: Length "03" on an Item gives "PPP", and Length "2" on
            // a BoQLevel with level 4 gives "44". Length "0" trims to an empty string, fails to
            // parse and yields an empty result.
            string resuInfo = "";
            int length = 0;
            bool IsDefined = int.TryParse(this.Length.TrimStart(new char[] { '0' }), out length);
            if (IsDefined) {
                switch (this.Type) {
                    case tgBoQBkdnType.BoQLevel:
                        for (int count = 0; count < length; count++) {
                            // A multi-digit level repeats in full, so level 12 with length 2 gives
                            // "1212".
                            resuInfo += level.ToString();
                        }
                        break;
                    case tgBoQBkdnType.Index:
                        for (int count = 0; count < length; count++) {
                            resuInfo += "I";
                        }
                        break;
                    case tgBoQBkdnType.Item:
                        for (int count = 0; count < length; count++) {
                            resuInfo += "P";
                        }
                        break;
                    case tgBoQBkdnType.Lot:
                        for (int count = 0; count < length; count++) {
                            resuInfo += "L";
                        }
                        break;
                    default:
                        break;
                }
            }
            return resuInfo;
        }

        /// <summary>
        /// Returns true for equal type and length, null for a Lot/BoQLevel pair with equal trimmed
        /// lengths, and false otherwise, including when cmp is null.
        /// </summary>
        public bool? SameTypeAndLength(tgBoQBkdn cmp) {
            bool? resu = false;

            if (this == null) {
                if (cmp == null) {
                    resu = true;
                } else {
                    resu = false;
                }
            } else if (cmp == null) {
                resu = false;
            } else if (this.Type == cmp.Type && this.Length == cmp.Length) {
                resu = true;
            } else if (this.Type == cmp.Type && this.Length.TrimStart(new char[] { '0' }) == cmp.Length.TrimStart(new char[] { '0' })) {
                resu = true;
            } else if (this.Type == tgBoQBkdnType.Lot && cmp.Type == tgBoQBkdnType.BoQLevel && this.Length.TrimStart(new char[] { '0' }) == cmp.Length.TrimStart(new char[] { '0' })) {
                resu = null;
            } else if (cmp.Type == tgBoQBkdnType.Lot && this.Type == tgBoQBkdnType.BoQLevel && this.Length.TrimStart(new char[] { '0' }) == cmp.Length.TrimStart(new char[] { '0' })) {
                resu = null;
            } else {
                resu = false;
            }
            return resu;
        }
        /// <summary>
        /// Compares types only and ignores length. Lot against BoQLevel in either order gives
        /// sameExeptLot. Index against BoQLevel gives sameExeptIndexRhs when this side is the
        /// Index, and sameExeptIndexLhs when cmp is. Every other pair of different types is
        /// reported as different.
        /// </summary>
        public tgGAEB.SameStructureReturn SameType(tgBoQBkdn cmp) {
            tgGAEB.SameStructureReturn resu = tgGAEB.SameStructureReturn.unknown;
            if (this == null) {
                if (cmp == null) {
                    resu = tgGAEB.SameStructureReturn.unknown;
                } else {
                    resu = tgGAEB.SameStructureReturn.different;
                }
            } else if (cmp == null) {
                resu = tgGAEB.SameStructureReturn.different;
            } else if (this.Type == cmp.Type) {
                resu = tgGAEB.SameStructureReturn.same;
            } else if (this.Type == tgBoQBkdnType.Lot && cmp.Type == tgBoQBkdnType.BoQLevel) {
                resu = tgGAEB.SameStructureReturn.sameExeptLot;
            } else if (this.Type == tgBoQBkdnType.BoQLevel && cmp.Type == tgBoQBkdnType.Lot) {
                resu = tgGAEB.SameStructureReturn.sameExeptLot;
            } else if (this.Type == tgBoQBkdnType.Index && cmp.Type == tgBoQBkdnType.BoQLevel) {
                resu = tgGAEB.SameStructureReturn.sameExeptIndexRhs;
            } else if (this.Type == tgBoQBkdnType.BoQLevel && cmp.Type == tgBoQBkdnType.Index) {
                resu = tgGAEB.SameStructureReturn.sameExeptIndexLhs;
            } else {
                resu = tgGAEB.SameStructureReturn.different;
            }


            return resu;
        }

        /// <summary>
        /// Builds a copy without the label. Alignment and its Specified flag are not copied, so the
        /// result keeps left and false from the constructor and writes no alignment.
        /// </summary>
        public tgBoQBkdn GetReducedXML(LoadStatistics loadStatistics) {
            tgBoQBkdn resu = new tgBoQBkdn();
            resu.typeField = this.typeField;
            resu.lblBoQBkdnField = null;
            resu.lengthField = this.lengthField;
            resu.numField = this.numField;
            return resu;
        }

        public tgBoQBkdnType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string LblBoQBkdn {
            get {
                return this.lblBoQBkdnField;
            }
            set {
                this.lblBoQBkdnField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        /// <remarks/>
        public tgYesNo Num {
            get {
                return this.numField;
            }
            set {
                this.numField = value;
            }
        }

        /// <remarks/>
        public tgLeftRight Alignment {
            get {
                return this.alignmentField;
            }
            set {
                this.alignmentField = value;
            }
        }
		
		/// <summary>
		/// Follows the XmlSerializer Specified pattern: Alignment is written only while this is
		/// true, and XmlIgnore keeps the flag itself out of the XML.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public bool AlignmentSpecified {
			get {
				return this.alignmentFieldSpecified;
			}
			set {
				this.alignmentFieldSpecified = value;
			}
		}
    }
}
