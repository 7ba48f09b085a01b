/*
 * Represents a GAEB 90 file as a tree of nodes. Each node has a TNode kind, a parent link and an
 * ordered child list, and line nodes also hold one raw fixed-width GAEB line. Setting Data takes
 * the first two characters of the line as its line type. The accessors below first check that line
 * type and then cut a fixed-position field out of the line with Substring, returning null, a blank
 * or an empty string when the type does not match. AddChild keeps the parent link in step,
 * TraversedData and BegruendetEineItemListe walk the children, and the nested STLWERT classes hold
 * what AnalyzeCatalogKey pulls out of a type 79 catalog key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace WinGAEB.Baum
{
    /// <summary>
    /// Node of a GAEB 90 structure
    /// GAEB structures are trees of GAEB90Node objects
    /// </summary>
    public class GAEB90Node
    {
        #region Classes for line type "TL" (technical documentation)

        /// <summary>
        /// Leading part of a decoded catalog key. AnalyzeCatalogKey fills its four values in order,
        /// and each value stays null when its marker is not found at the expected token position.
        /// </summary>
        public class STLWERTPre
        {
            //markers for finding things in the line
            public const string vjahrMarker = "VJ";
            /// <summary>
            /// A marker must appear as a whole space-separated token directly before its value,
            /// because AnalyzeCatalogKey compares whole tokens with string equality, not prefixes.
            /// </summary>
            public const string vmonMarker = "VM";
            public const string LBKueMarker = "LB";
            public const string tlgIdMarker = "TLG";

            /// <summary>
            /// Each value holds the token that follows its marker exactly as it appears in the key,
            /// with no parsing or trimming.
            /// </summary>
            public string vjahr;
            public string vmon;
            public string LBKue;
            public string tlgId;

            public STLWERTPre()
            {
                vjahr = null;
                vmon = null;
                LBKue = null;
                tlgId = null;
            }
        }

        /// <summary>
        /// Second part of a catalog key. AnalyzeCatalogKey leaves _main null, so results from that
        /// method contain no instances of this class.
        /// </summary>
        public class STLWERTMain
        {
            //markers for finding things in the line
            public const string smeIdMarker = "BM";
            public const string smtSmiMarker = "BMI";
            public const string aprIdMarker = "AP";

            public string smeId;
            public string smtSmi;
            public string aprId;

            public STLWERTMain()
            {
                smeId = null;
                smtSmi = null;
                aprId = null;
            }
        }

        /// <summary>
        /// Pairs the leading part with an array of main parts. Both are null after construction,
        /// and AnalyzeCatalogKey sets only _pre.
        /// </summary>
        public class STLWERTComplete
        {
            public STLWERTPre _pre;
            public STLWERTMain[] _main;

            public STLWERTComplete()
            {
                _pre = null;
                _main = null;
            }
        }

        #endregion 

        /// <summary>
        /// Returns a string representing this object
        /// In addition to the object type, if it is a GAEB line (i.e. TNode.Zeile), the string representationa also incldes the type of the GAEB line. 
        /// </summary>
        /// <returns>a string containng the object type</returns>
        public override string ToString()
        {
            // For example, a TNode.Zeile node whose line starts with "21" gives "Zeile: 21", while
            // any other node kind gives only the enum name.
            string subtype = _type.ToString();
            if (_type == TNode.Zeile)
            {
                subtype += ": " + _lineType;
            }
            return subtype;
        }

        protected TNode _type;                // Object type (i.e. literal or line type) 
        protected bool _visible;              // used for visualization purposes
        protected GAEB90Node _parent;         // Parent in GAEB structure tree
        private List<GAEB90Node> _children; // Children in GAEB structure tree
        protected string _data;               // The GAEB line

        #region Code to support the automatic match of clauses and GAEB structures

        /// <summary>
        /// Two-character type code taken from the start of _data by the Data setter. It stays null
        /// until a non-null line is assigned or LineType is set directly, and every field accessor
        /// compares against it before reading _data.
        /// </summary>
        protected string _lineType;
        private bool _consumed;

        #endregion

        #region Specials

        /// <summary>
        /// When true, TextComplementKind returns a blank instead of reading the kind character from
        /// a type 26 line.
        /// </summary>
        private bool _ignoreBidderTextComplementKind;

        #endregion

        // PUBLIC PROPERTIES

        public GAEB90Node(TNode type)
        {
            // _lineType is not set here and stays null until Data receives a non-null line or
            // LineType is assigned.
            _type = type;
            _visible = false;
            _parent = null;
            // The child list is created once here and is never reassigned, so Children, Last and
            // BegruendetEineItemListe can rely on it being non-null.
            _children = new List<GAEB90Node>();
            _data = null;
            _consumed = false;
            _ignoreBidderTextComplementKind = false;
        }

        public TNode Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// XmlIgnore keeps this visualization flag out of XML serialization.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// Parent is kept out of XML serialization because XmlSerializer walks Children downward
        /// and cannot handle the cycle that a child-to-parent reference would form.
        /// </summary>
        [XmlIgnoreAttribute()]
        public GAEB90Node Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Get/Set GAEB line data of a tree node
        /// When set, the line type is automatically derived from the line
        /// </summary>
        public string Data
        {
            get { return _data; }
            set
            {
                // Only a changed value updates _lineType. Assigning the same string again does
                // nothing.
                if (_data != value)
                {
                    _data = value;
                    if (_data != null)
                    {
                        // A non-null line must have at least two characters, otherwise Substring
                        // throws ArgumentOutOfRangeException. Example: "21 ..." gives line type
                        // "21".
                        _lineType = _data.Substring(0, 2); // isolate GAEB line type (is only sensible for TNode.Zeile nodes !)
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text of the GAEB line of a node
        /// In nodes which just reference a GAEB line, the method can search to the next TNode.Zeile entry in the node's children (recursively, depth first)
        /// </summary>
        /// <returns>the GAEB line text</returns>
        public string TraversedData()
        {
            // The node's own line wins. Children are only searched when it is null or empty.
            string d = _data;
            if (string.IsNullOrEmpty(d))
            {
                if (_children != null)
                {
                    // Children are tried in list order, and each child first uses its own line and
                    // then its descendants. The result is therefore the first non-empty line in a
                    // depth-first pre-order walk. If none is found, the result is null or empty.
                    foreach (GAEB90Node child in _children)
                    {
                        if (child != null) // unpossible, but well, it pays to be cautious
                        {
                            d = child.TraversedData();
                        }
                        if (!string.IsNullOrEmpty(d))
                        {
                            break;
                        }
                    }
                }
            }
            return d;
        }

        /// <summary>
        /// Setting LineType directly changes which accessors respond without touching _data, so the
        /// type need not match the first two characters of the stored line.
        /// </summary>
        public string LineType 
        { 
            get { return _lineType;  } 
            set { _lineType = value;  } }
 
        /// <summary>
        /// Flag used for checking if the node has been consumed
        /// </summary>
        public bool Consumed
        {
            get { return _consumed; }
            set { _consumed = value; }
        }

        /// <summary>
        /// Ignore a bidder's text complement kind
        /// </summary>
        public bool IgnoreBidderTextComplementKind
        {
            get { return _ignoreBidderTextComplementKind; }
            set { _ignoreBidderTextComplementKind = value; }
        }

        // METHODS

        public void AddChild(GAEB90Node newChild)
        {
            // AddChild is the path that keeps Parent in step with the child list. Children
            // appended directly through the Children list keep whatever Parent they had. Appending
            // preserves insertion order, which TraversedData and Last depend on.
            newChild._parent = this;
            _children.Add(newChild);
        }

        public bool RemoveChild(GAEB90Node child)
        {
            // List.Remove removes the first matching entry and returns false when the node is not
            // in this node's own child list. Matching is by reference, since this class does not
            // override Equals.
            return _children.Remove(child);
        }

        /// <summary>
        /// Returns the child nodes of this node
        /// </summary>
            public List<GAEB90Node> Children { get { return _children; } }
            
        /// <summary>
        /// Returns the last item of the node's child node list. Throws if there are no children
        /// </summary>
        public GAEB90Node Last { get { return _children[_children.Count - 1]; } }

        // GAEB 90 line type specific methods

        /// <summary>
        /// Get Long tender name from line type 01
        /// </summary>
        /// <returns>Name string from GAEB</returns>
        public string LVName()
        {
            // Type 01 lines are read as consecutive fields: this name at indices 2 to 41, LVDate
            // at 42 to 49, OpenDate at 50 to 57, OpenTime at 58 to 62 and EvalEnd at 63 to 70.
            string LVname = null;
            if (_lineType == "01" && _data != null)
            {
                // Substring throws when the line ends before the field does, so a 01 line must
                // have at least 42 characters here. The same rule holds for every accessor that
                // does not check Length first.
                LVname = _data.Substring(2, 40);
            }
            return LVname;
        }

        /// <summary>
        /// Get Date of tender name from line type 01
        /// </summary>
        /// <returns>Name string from GAEB</returns>
        public string LVDate()
        {
            string LVDate = null;
            if (_lineType == "01" && _data != null)
            {
                LVDate = _data.Substring(42, 8);
            }
            return LVDate;
        }

        /// <summary>
        /// Retrieves OZMask from a 00 line type
        /// </summary>
        /// <returns>string containing OZMask or null</returns>
        public string OZMask()
        {
            string OZMask = null;
            if (_lineType == "00" && _data != null)
            {
                // Nine characters at indices 62 to 70, so the 00 line must be at least 71
                // characters long.
                OZMask = _data.Substring(62, 9);
            }
            return OZMask;
        }

        /// <summary>
        /// Retrieves discount percent from a 00 line type
        /// </summary>
        /// <returns>string containing DP or null</returns>
        public string DP()
        {
            string DP = null;
            if (_lineType == "00" && _data != null)
            {
                // Two characters at indices 10 and 11, returned as text without any parsing.
                DP = _data.Substring(10, 2);
            }
            return DP;
        }

        /// <summary>
        /// Returns wether lot are used or not
        /// </summary>
        /// <returns>true if lot are used</returns>
        public bool Lots()
        {
            bool _lots = false;
            if (_lineType == "00" && _data != null)
            {
                // Index 73 must exist, so the 00 line needs at least 74 characters. An "x" or "X"
                // counts as true, and any other character counts as false.
                _lots = _data.Substring(73, 1).ToUpper() == "X";
            }
            return _lots;
        }
            
        public string ProjName()
        {
            string projName = null;
            if (_lineType == "02" && _data != null)
            {
                // Lines of types 02, 03 and 04 each carry one 60-character text at indices 2 to
                // 61. ProjName, OwnAddress and CtrAddress differ only in the line type they
                // accept.
                projName = _data.Substring(2, 60);
            }
            return projName;
        }

        public string OwnAddress()
        {
            string address = null;
            if (_lineType == "03" && _data != null)
            {
                address = _data.Substring(2, 60);
            }
            return address;
        }

        public string CtrAddress()
        {
            string address = null;
            if (_lineType == "04" && _data != null)
            {
                address = _data.Substring(2, 60);
            }
            return address;
        }

        public string Currency()
        {
            string curr = null;
            if (_lineType == "08" && _data != null)
            {
                // A type 08 line holds a 6-character value at indices 2 to 7, followed by the
                // 50-character text at 8 to 57 that CurrencyLong reads.
                curr = _data.Substring(2, 6);
            }
            return curr;
        }

        public string CurrencyLong()
        {
            string curr = null;
            if (_lineType == "08" && _data != null)
            {
                curr = _data.Substring(8, 50);
            }
            return curr;
        }

        public string OpenDate()
        {
            string opDate = null;
            if (_lineType == "01" && _data != null)
            {
                opDate = _data.Substring(50, 8);
            }
            return opDate;
        }

        public string OpenTime()
        {
            string opTime = null;
            if (_lineType == "01" && _data != null)
            {
                opTime = _data.Substring(58, 5);
            }
            return opTime;
        }

        public string EvalEnd()
        {
            string evalEnd = null;
            if (_lineType == "01" && _data != null)
            {
                evalEnd = _data.Substring(63, 8);
            }
            return evalEnd;
        }

        /// <summary>
        /// Returns the count of bidder's columns in a line of type 06
        /// </summary>
        /// <returns>count of bidder's columns</returns>
        public int PriceSplitCount()
        {
            int count = 0;
            if (_lineType == "06" && _data != null) // bidder's columns
            {
                // The count is one character at index 2, so the result lies between 0 and 9. A
                // blank or non-digit character fails TryParse and yields 0.
                string cc = _data.Substring(2, 1);
                if (!int.TryParse(cc, out count))
                {
                    count = 0;
                }
            }
            return count;
        }

        /// <summary>
        /// Retrieves the price split flag from a line of type 21
        /// </summary>
        /// <returns>flag, indicating if the item is a price split variant</returns>
        public bool PriceSplit()
        {
            bool ret = false;
            if (_lineType == "21" && _data != null)
            {
                // The flag is at index 18 of a type 21 line. "X" or "x" means true, and a blank or
                // any other character means false.
                string c = _data.Substring(18, 1);
                ret = (c == null ? false : c.ToUpper() == "X");
            }
            return ret;
        }

        public string PriceSplitName1()
        {
            string bidderName = null;
            if (_lineType == "06" && _data != null) // bidder's columns
            {
                // The four bidder column names sit in consecutive 14-character slots starting at
                // 17, 31, 45 and 59. The last slot ends at index 72, so PriceSplitName4 needs a
                // line of at least 73 characters.
                bidderName = _data.Substring(17, 14);
            }
            return bidderName;
        }

        public string PriceSplitName2()
        {
            string bidderName = null;
            if (_lineType == "06" && _data != null) // bidder's columns
            {
                bidderName = _data.Substring(31, 14);
            }
            return bidderName;
        }

        public string PriceSplitName3()
        {
            string bidderName = null;
            if (_lineType == "06" && _data != null) // bidder's columns
            {
                bidderName = _data.Substring(45, 14);
            }
            return bidderName;
        }

        public string PriceSplitName4()
        {
            string bidderName = null; 
            if (_lineType == "06" && _data != null) // bidder's columns
            {
                bidderName = _data.Substring(59, 14);
            }
            return bidderName;
        }

        public string Text()
        {
            string text = null;
            if (_data != null)
            {
                // Each type has its own window. T1 reads 72 characters from index 2, and 25 reads
                // 70 characters from index 2. Type 26 reads 55 characters from index 5, after the
                // number at 2 to 3 and the kind at 4. Any other type gives null. The text is not
                // trimmed.
                switch (_lineType)
                {
                    case "T1":
                        text = _data.Substring(2, 72);
                        break;

                    case "25":
                        text = _data.Substring(2, 70);
                        break;

                    case "26": // bidder's text complement
                        text = _data.Substring(5, 55);
                        break;
                }
            }
            return text;
        }

        public string Name()
        {
            string name = null;
            if (_data != null)
            {
                switch (_lineType)
                {
                    case "10":
                        // For type 10, the name starts at index 4, right after the two-character
                        // value at 2 to 3 that OZ returns for the same line.
                        name = _data.Substring(4, 40);
                        break;

                    case "12":
                        name = _data.Substring(2, 40);
                        break;

                    case "41": // bidder's text complement head
                        // For type 41, the name begins at index 6, directly after the four
                        // characters at 2 to 5 that PerfDescrNo reads.
                        name = _data.Substring(6, 55);
                        break;
                }
            }
            return name;
        }

        public string OZ()
        {
            string oz = null;
            if (_data != null)
            {
                // The slice depends on the line type. Types 11 and 21 use nine characters from
                // index 2, type 28 uses nine from index 57, and types 10 and 33 use two from index
                // 2. Other types give null, and values are returned untrimmed.
                switch (_lineType)
                {
                    case "10":
                        oz = _data.Substring(2, 2);
                        break;

                    case "11":
                        oz = _data.Substring(2, 9);
                        break;

                    case "21":
                        oz = _data.Substring(2, 9);
                        break;

                    case "28":
                        oz = _data.Substring(57, 9);
                        break;

                    case "33": // bidder's text complement
                        oz = _data.Substring(2, 2);
                        break;
                }
            }
            return oz;
        }

        public string Quantity()
        {
            string quantity = null;
            if (_data != null)
            {
                // The quantity always follows its one-character sign, which QuantitySign reads.
                // Type 21 has the sign at 22 and the value at 23 to 33, types 22 and 23 have 36
                // and 37 to 47, and type 24 has 4 and 5 to 15. Unlike the price accessors, this
                // one does not merge the sign into the value.
                switch (_lineType)
                {
                    case "21":
                        quantity = _data.Substring(23, 11);
                        break;
                    case "22":
                        quantity = _data.Substring(37, 11);
                        break;
                    case "23":
                        quantity = _data.Substring(37, 11);
                        break;
                    case "24": // address definition for use in a bidder's text complement
                        quantity = _data.Substring(5, 11);
                        break;
                }
            }
            return quantity;
        }

        public string QuantitySign()
        {
            string quantitySign = null;
            if (_data != null)
            {
                switch (_lineType)
                {
                    case "21":
                        quantitySign = _data.Substring(22, 1);
                        break;
                    case "22":
                        quantitySign = _data.Substring(36, 1);
                        break;
                    case "23":
                        quantitySign = _data.Substring(36, 1);
                        break;
                    case "24": // address definition for use in a bidder's text complement
                        quantitySign = _data.Substring(4, 1);
                        break;
                }
            }
            return quantitySign;
        }

        public string QuantityUnit()
        {
            string quantityUnit = null;
            if (_data != null)
            {
                // The unit directly follows the quantity: indices 34 to 37 for type 21 and 16 to
                // 19 for type 24. Types 22 and 23 give null here.
                switch (_lineType)
                {
                    case "21":
                        quantityUnit = _data.Substring(34, 4);
                        break;
                    case "24": // address definition for use in a bidder's text complement
                        quantityUnit = _data.Substring(16, 4);
                        break;
                }
            }
            return quantityUnit;
        }

        public string UnitPrice()
        {
            string unitPrice = null;
            if (_data != null)
            {
                // Types 22 and 23 share one layout: price sign at 11, unit price at 12 to 21,
                // per-mill flag at 22, sum sign at 23, sum price at 24 to 35, quantity sign at 36
                // and quantity at 37 to 47.
                switch (_lineType)
                {
                    case "22":
                        unitPrice = _data.Substring(12, 10);
                        // The sign is attached only when the field has content, and only a "-" is
                        // attached. A blank field comes back as its blank characters, not null.
                        // Example: sign "-" and field "   1234500" give "-   1234500", keeping the
                        // inner spaces.
                        if (unitPrice.Trim().Length > 0)
                        {
                            string s = _data.Substring(11, 1);
                            if (s == "-")
                            {
                                unitPrice = s + unitPrice;
                            }
                        }
                        break;

                    case "23":
                        unitPrice = _data.Substring(12, 10);
                        if (unitPrice.Trim().Length > 0)
                        {
                            string s = _data.Substring(11, 1);
                            if (s == "-")
                            {
                                unitPrice = s + unitPrice;
                            }
                        }
                        break;
                }
            }
            return unitPrice;
        }

        public string UnitPricePerMill()
        {
            string upm = null;
            if (_data != null)
            {
                switch (_lineType)
                {
                    case "22":
                        upm = _data.Substring(22, 1);
                        // A blank and a "0" at index 22 both yield null. Any other single
                        // character is returned unchanged.
                        if (upm.Trim().Length <= 0 || upm == "0")
                        {
                            upm = null;
                        }
                        break;

                    case "23":
                        upm = _data.Substring(22, 1);
                        if (upm.Trim().Length <= 0 || upm == "0")
                        {
                            upm = null;
                        }
                        break;
                }
            }
            return upm;
        }

        public string SumPrice()
        {
            string sumPrice = null;
            if (_data != null)
            {
                switch (_lineType)
                {
                    case "22":
                        // This follows the same rule as UnitPrice: a "-" from index 23 is prefixed
                        // only when the 12-character field at 24 to 35 is not blank, and a blank
                        // field is returned as spaces.
                        sumPrice = _data.Substring(24, 12);
                        if (sumPrice.Trim().Length > 0)
                        {
                            string s = _data.Substring(23, 1);
                            if (s == "-")
                            {
                                sumPrice = s + sumPrice;
                            }
                        }
                        break;

                    case "23":
                        sumPrice = _data.Substring(24, 12);            
                        if (sumPrice.Trim().Length > 0)
                        {
                            string s = _data.Substring(23, 1);
                            if (s == "-")
                            {
                                sumPrice = s + sumPrice;
                            }
                        }
                        break;
                }
            }
            return sumPrice;
        }

        public string DiscAbs()
        {
            string discAbs = null;
            if (_data != null)
            {
                // The sign rule is inverted compared with the other amounts. The value gets a
                // leading "-" unless its sign character already is "-", in which case it is
                // returned unsigned. Example: "      150000" with a blank sign gives "-
                // 150000", and with sign "-" gives "      150000". Blank fields come back as
                // spaces, not null.
                switch (_lineType)
                {
                    // In type 32 lines, the sum sign is at 11, Sum at 12 to 23, DiscRel at 24 to
                    // 30, this sign at 31 and this value at 32 to 43.
                    case "32":
                        discAbs = _data.Substring(32, 12);
                        if (discAbs.Trim().Length > 0) 
                        {
                            string s = _data.Substring(31, 1);
                            if (s != "-")
                            {
                                discAbs = "-" + discAbs;
                            }
                        }
                        break;

                    // In type 33 lines, the fields run: number at 2 to 3, Sum at 4 to 15, DiscRel
                    // at 16 to 22, Ust at 23 to 26, GrosSum at 27 to 38, sign at 39 and this value
                    // at 40 to 51.
                    case "33":
                        discAbs = _data.Substring(40, 12);
                        if (discAbs.Trim().Length > 0)
                        {
                            string s = _data.Substring(39, 1);
                            if (s != "-")
                            {
                                discAbs = "-" + discAbs;
                            }
                        }
                        break;
                        
                    // In type 99 lines, the fields run: Sum at 2 to 13, DiscRel at 14 to 20, Ust
                    // at 21 to 24, GrosSum at 25 to 36, sign at 37 and this value at 38 to 49.
                    case "99":
                        discAbs = _data.Substring(38, 12);
                        if (discAbs.Trim().Length > 0) 
                        {
                            string s = _data.Substring(37, 1);
                            if (s != "-")
                            {
                                discAbs = "-" + discAbs;
                            }
                        }
                        break;
                }
            }
            return discAbs;
        }

        public string DiscRel()
        {
            string discRel = null;
            if (_data != null)
            {
                switch (_lineType)
                {
                    case "32":
                        discRel = _data.Substring(24, 7);
                        // Unlike DiscAbs, a blank 7-character field becomes null here. A non-blank
                        // field is returned untrimmed.
                        if (discRel.Trim().Length <= 0)
                        {
                            discRel = null;
                        }
                        break;

                    case "33":
                        discRel = _data.Substring(16, 7);
                        if (discRel.Trim().Length <= 0)
                        {
                            discRel = null;
                        }
                        break;
                        
                    case "99":
                        discRel = _data.Substring(14, 7);
                        if (discRel.Trim().Length <= 0)
                        {
                            discRel = null;
                        }
                        break;
                }
            }
            return discRel;
        }

        public string Sum()
        {
            string sum = null;
            if (_data != null)
            {
                // Only type 32 merges a "-" sign from index 11 into the sum. Types 33 and 99
                // return the 12 raw characters. A blank field gives null for all three types.
                switch (_lineType)
                {
                    case "32":
                        sum = _data.Substring(12, 12);
                        if (sum.Trim().Length > 0)
                        {
                            string s = _data.Substring(11, 1);
                            if (s == "-")
                            {
                                sum = s + sum;
                            }
                        }
                        else
                        {
                            sum = null;
                        }
                        break;

                    case "33":
                        sum = _data.Substring(4, 12);
                        if (sum.Trim().Length <= 0)
                        {
                            sum = null;
                        }
                        break;
                        
                    case "99":
                        sum = _data.Substring(2, 12);
                        if (sum.Trim().Length <= 0)
                        {
                            sum = null;
                        }
                        break;
                }
            }
            return sum;
        }

        public string GrosSum()
        {
            string GrosSum = null;
            if (_data != null)
            {
                switch (_lineType)
                {
                    case "32":
                        // Type 32 returns null without reading the line. Types 33 and 99 read 12
                        // characters from 27 and 25 respectively, and blank gives null.
                        GrosSum = null;
                        break;

                    case "33":
                        GrosSum = _data.Substring(27, 12);
                        if (GrosSum.Trim().Length <= 0)
                        {
                            GrosSum = null;
                        }
                        break;
                        
                    case "99":
                        GrosSum = _data.Substring(25, 12);
                        if (GrosSum.Trim().Length <= 0)
                        {
                            GrosSum = null;
                        }
                        break;
                }
            }
            return GrosSum;
        }

        public string Ust()
        {
            string ust = null;
            if (_data != null)
            {
                switch (_lineType)
                {
                    case "32":
                        // Type 32 again returns null without reading. Types 33 and 99 read four
                        // characters from 23 and 21, and blank gives null.
                        ust = null;
                        break;

                    case "33":
                        ust = _data.Substring(23, 4);
                        if (ust.Trim().Length <= 0)
                        {
                            ust = null;
                        }
                        break;
                        
                    case "99":
                        ust = _data.Substring(21, 4);
                        if (ust.Trim().Length <= 0)
                        {
                            ust = null;
                        }
                        break;
                }
            }
            return ust;
        }


        public string MarkupMark()
        {
            // The default is one blank when this is not a type 21 line, as in ReferenceMark and
            // Freiemenge. ItemKind1, ItemKind2, ItemType, ZZ and ItemState default to an empty
            // string instead, so callers comparing against a blank must allow for both.
            string mm = " ";
            if (_lineType == "21" && _data != null)
            {
                mm = _data.Substring(19, 1);
            }
            return mm;
        }

        public string ReferenceMark()
        {
            string rm = " ";
            if (_lineType == "21" && _data != null)
            {
                rm = _data.Substring(20, 1);
            }
            return rm;
        }

        public string ItemKind1()
        {
            string rm = "";
            if (_lineType == "21" && _data != null)
            {
                // In the type 21 item line, the value at 2 to 10 is followed by single flags at
                // 11, 12 and 13, the four characters of ZZ at 14 to 17, and the flags at 18, 19,
                // 20 and 21.
                rm = _data.Substring(11, 1);
            }
            return rm;
        }

        public string ItemKind2()
        {
            string rm = "";
            if (_lineType == "21" && _data != null)
            {
                rm = _data.Substring(12, 1);
            }
            return rm;
        }

        public string ItemType()
        {
            string it = "";
            if (_lineType == "21" && _data != null)
            {
                it = _data.Substring(13, 1);
            }
            return it;
        }

        public string ZZ()
        {
            string zz = "";
            if (_lineType == "21" && _data != null)
            {
                zz = _data.Substring(14, 4);
            }
            return zz;
        }

        public string Freiemenge()
        {
            string fm = " ";
            if (_lineType == "21" && _data != null)
            {
                fm = _data.Substring(21, 1);
            }
            return fm;
        }

        public string ItemState()
        {
            string r = "";
            if (_lineType == "21" && _data != null)
            {
                // ItemState reads index 61, right after the 17 characters at 44 to 60 that STLNo
                // reads, so the type 21 line needs at least 62 characters.
                r = _data.Substring(61, 1);
            }
            return r;
        }

        public string PerfDescrNo()
        {
            string pdn = "";
            // For type 28, this reads four characters from index 66, just after the nine
            // characters at 57 to 65 that OZ reads. For type 41, it reads from index 2.
            if (_lineType == "28" && _data != null)
            {
                pdn = _data.Substring(66, 4);
            }
            else if (_lineType == "41" && _data != null)
            {
                pdn = _data.Substring(2, 4);
            }
            // Trimming removes padding, so "  12" becomes "12". For other line types, "" is
            // returned as is.
            if (pdn != null && pdn.Length > 0)
            {
                pdn = pdn.Trim();
            }
            return pdn;
        }

        public string SubDescrNo()
        {
            string sdn = "";
            if (_lineType == "24" && _data != null)
            {
                // For type 24, this reads two characters at indices 2 and 3. Any other type gives
                // an empty string.
                sdn = _data.Substring(2, 2);
            }
            return sdn;
        }

        public string TextComplementKind()
        {
            string tck = " ";
            // The ignore flag affects only this accessor. TextComplementNo and Text still read a
            // type 26 line normally when it is set.
            if (_lineType == "26" && _data != null && !_ignoreBidderTextComplementKind)
            {
                tck = _data.Substring(4, 1);
            }
            return tck;
        }

        public string TextComplementNo()
        {
            string tck = " ";
            if (_lineType == "26" && _data != null)
            {
                tck = _data.Substring(2, 2);
            }
            return tck;
        }

        public string TextComplementBidder()
        {
            string tcb = " ";
            // The bidder flag sits at index 3 for types 20 and 42, at 42 for type 21 and at 21 for
            // type 24. In each case TextSysNo reads the next character and STLNo the 17 after
            // that. These reads have no length check.
            if (_lineType == "20" && _data != null)
            {
                tcb = _data.Substring(3, 1);
            }
            else if (_lineType == "21" && _data != null)
            {
                tcb = _data.Substring(42, 1);
            }
            else if (_lineType == "24" && _data != null)
            {
                tcb = _data.Substring(21, 1);
            }
            else if (_lineType == "42" && _data != null)
            {
                tcb = _data.Substring(3, 1);
            }
            return tcb;
        }

        public string TextSysNo()
        {
            string tck = null;
            // Each branch checks the length first, so a short line gives null instead of an
            // exception. The line must be longer than 5, 44, 23 or 5 characters for types 20, 21,
            // 24 and 42.
            if (_lineType == "20" && _data != null && _data.Length > 5)
            {
                tck = _data.Substring(4, 1);
            }
            else if (_lineType == "21" && _data != null && _data.Length > 44)
            {
                tck = _data.Substring(43, 1);
            }
            else if (_lineType == "24" && _data != null && _data.Length > 23)
            {
                tck = _data.Substring(22, 1);
            }
            else if (_lineType == "42" && _data != null && _data.Length > 5)
            {
                tck = _data.Substring(4, 1);
            }
            return tck;
        }

        public string STLNo()
        {
            string stlNo = null;
            // The same guard pattern applies to the 17-character field. For example, type 21 reads
            // indices 44 to 60 only when the line is longer than 61 characters.
            if (_lineType == "20" && _data != null && _data.Length > 22)
            {
                stlNo = _data.Substring(5, 17);
            }
            else if (_lineType == "21" && _data != null && _data.Length > 61)
            {
                stlNo = _data.Substring(44, 17);
            }
            else if (_lineType == "24" && _data != null && _data.Length > 40)
            {
                stlNo = _data.Substring(23, 17);
            }
            else if (_lineType == "42" && _data != null && _data.Length > 22)
            {
                stlNo = _data.Substring(5, 17);
            }
            // Only a non-empty result is trimmed. A missing field stays null, while a field of
            // blanks trims to "", so callers can tell the two apart.
            if (!string.IsNullOrEmpty(stlNo))
            {
                stlNo = stlNo.Trim();
            }
            return stlNo;
        }

        /// <summary>
        /// Returns the catalog name
        /// </summary>
        /// <returns>name of the catalog (or null)</returns>
        public string CatalogName()
        {
            string name = null;
            // There is no null check on _data here, so a node with line type 79 must hold a line.
            // The name is at indices 2 to 11 and the key at 12 to 73, which needs a line of at
            // least 74 characters.
            if (_lineType == "79")
            {
                name = _data.Substring(2, 10);
            }
            return name;
        }

        /// <summary>
        /// Returns the catalog key
        /// </summary>
        /// <returns>the key string (or null)</returns>
        public string CatalogKey()
        {
            string key = null;
            if (_lineType == "79")
            {
                key = _data.Substring(12, 62);
            }
            return key;
        }

        /// <summary>
        /// Tries to decode the catalog key into its components
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static STLWERTComplete AnalyzeCatalogKey(string key)
        {
            STLWERTComplete res = null;
            // Keys of 12 characters or fewer give null, and so do keys with fewer than eight
            // space-separated tokens.
            if (key != null && key.Length > 12)
            {
                // RemoveEmptyEntries collapses runs of spaces, so padding between or after tokens
                // does not shift token positions.
                string[] elt = key.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries); // split key into elements by spaces
                if (elt.Length >= 8)
                {
                    res = new STLWERTComplete();
                    res._pre = new STLWERTPre();
                    // Tokens are read as marker/value pairs at positions 0/1, 2/3, 4/5 and 6/7.
                    // The first marker that does not match stops the chain, leaving that value and
                    // all later ones null, but the object is still returned. Example: "VJ a VM b
                    // XX c TLG d" sets only vjahr "a" and vmon "b". Tokens after the eighth are
                    // ignored.
                    if (elt[0] == STLWERTPre.vjahrMarker)
                    {
                        res._pre.vjahr = elt[1];

                        if (elt[2] == STLWERTPre.vmonMarker)
                        {
                            res._pre.vmon = elt[3];

                            if (elt[4] == STLWERTPre.LBKueMarker)
                            {
                                res._pre.LBKue = elt[5];

                                if (elt[6] == STLWERTPre.tlgIdMarker)
                                {
                                    res._pre.tlgId = elt[7];
                                }
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Asks the node if there is an item list underneath
        /// </summary>
        /// <returns>true if an item list exist</returns>
        public bool BegruendetEineItemListe()
        {
            bool ret = false;
            // Only direct children are checked, not deeper descendants. The first child of one of
            // the five listed kinds ends the loop with true, and a node without children gives
            // false.
            foreach (GAEB90Node gn in _children)
            {
                if (gn._type == TNode.Normalbeschreibung ||
                    gn._type == TNode.LeitUndUnterbeschreibung ||
                    gn._type == TNode.LeitUndUnterbeschreibungAusfuehr ||
                    gn._type == TNode.LeitUndUnterbeschreibungWiederh ||
                    gn._type == TNode.NormalbeschreibungWiederh)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
    }
}
