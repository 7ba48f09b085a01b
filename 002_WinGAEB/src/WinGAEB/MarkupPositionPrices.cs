/*
 * Derives a markup price from a set of base PositionPrices and a percentage. The constructor
 * copies the bases and subscribes BasePriceChanged to each one's total-change delegate, so any
 * base change reruns CalculateSumPrice; it then computes once. CalculateSumPrice first sums the
 * bases into BasePrice and then applies the percentage to set SumPrice. Both setters report new
 * values through the FunctionToCall delegates, as a number and as formatted text. When an
 * alternative format string is given, the result is kept in AltSumPrice and formatted with that
 * string instead.
 */
using System.Collections.Generic;
using WinGAEB.DataObjects;
using System.Xml.Serialization;

namespace WinGAEB
{
    public class MarkupPositionPrices
    {
        #region Private Type Definitions
        private DoubleDecimal _sumPrice = null;
        private bool _noSumPrice = false;
        private DoubleDecimal _altSumPrice = null;
        private string _altSumPriceFormatString = null;
        private List<PositionPrices> _basePrices = null;// references to the PositionPrices if GroupAnd has been used -> else the BasePrice takes to wind
        private List<string> _baseOZs = null; // references to BaseOZ for FillableItems
        private DoubleDecimal _basePrice = null;
        #endregion

        #region Public Type Definitions
        public delegate void FunctionToCallOnChangeType(DoubleDecimal newVal);
        /// <summary>
        /// The delegates start as empty anonymous methods, so the setters can invoke them without a
        /// null check. XmlIgnore keeps them out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public FunctionToCallOnChangeType FunctionToCallOnChangeTotal = delegate(DoubleDecimal newVal)  { };
        public delegate void FunctionToCallOnChangeStringType(string newVal);
        [XmlIgnore]
        public FunctionToCallOnChangeStringType FunctionToCallOnChangeTotalString = delegate(string newVal) { };
        [XmlIgnore]
        public FunctionToCallOnChangeStringType FunctionToCallOnChangeBaseString = delegate(string newVal) { };
        #endregion

        #region Public Properties
        public List<string> BaseOZs { get { return _baseOZs; } set { _baseOZs = value; } }
        #endregion

        #region Constructor
        public MarkupPositionPrices() :
            this(null, null, null, null)
        {
        }

        /// <summary>
        /// Thousands separators and two decimals; for example, 1234.5 becomes "1,234.50" under an
        /// English culture.
        /// </summary>
        private string _sumPriceFormatString = "{0:#,##0.00}";
        private decimal? _markupPercent = null;

        /// <summary>
        /// A non-null altSumPriceFormatString switches the object into NoSumPrice mode. The base
        /// list and OZ list are always created here, even when empty.
        /// </summary>
        public MarkupPositionPrices(List<PositionPrices> basePrices, List<string> baseOZs, decimal? percent, string altSumPriceFormatString)
        {
            // get the alt-Price stuff
            if (altSumPriceFormatString != null) // prio 1
            {
                _noSumPrice = true;
                _altSumPriceFormatString = altSumPriceFormatString;
            }
            else
            {
                _noSumPrice = false;
                _altSumPriceFormatString = null;
            }
            // get the base prices
            _basePrices = new List<PositionPrices>();
            if (basePrices != null && basePrices.Count != 0) // prio 3
            {
                foreach (PositionPrices item in basePrices)
                {
                    _basePrices.Add(item);
                    item.FunctionToCallOnChangeTotal += new PositionPrices.FunctionToCallOnChangeType(BasePriceChanged);
                }
            }

            // get the baseOZs
            _baseOZs = new List<string>();
            if (baseOZs != null && baseOZs.Count != 0)
            {
                foreach (string item in baseOZs)
                {
                    _baseOZs.Add(item);
                }
            }

            // manage the percentage !
            _markupPercent = percent;
            CalculateSumPrice();
        }
        #endregion
        #region Public Properties
        public DoubleDecimal SumPrice
        {
            get 
            {
                // The getter never returns null: a missing value reads as a zero DoubleDecimal. In
                // NoSumPrice mode _sumPrice stays null, so this always reads zero there.
                return _sumPrice == null ? new DoubleDecimal() : _sumPrice;
            }
            set
            {
                // The comparison uses the field of the active mode, and the notifications are
                // skipped when the value has not changed.
                if ((_noSumPrice == true ? _altSumPrice : _sumPrice) != value)
                {
                    if (_noSumPrice == true)
                    {
                        _sumPrice = null;
                        _altSumPrice = value;
                    }
                    else
                    {
                        _sumPrice = value;
                        _altSumPrice = null;
                    }
                    FunctionToCallOnChangeTotal(_sumPrice == null ? new DoubleDecimal() : _sumPrice);
                    FunctionToCallOnChangeTotalString(this.SumPriceAsDecimalString);
                }
            }
        }
        
        /// <summary>
        /// A null percent gives a null SumPrice, which is shown as "n.a.", and a zero percent gives
        /// a zero DoubleDecimal. Any other percent applies RelativeDiscount to the base price.
        /// Every outcome goes through the SumPrice setter, so subscribers are notified.
        /// </summary>
        public void CalculateSumPrice()
        {
            CalculateBasePrice();

            if (_markupPercent != null)
            {
                if (_markupPercent != 0)
                {
                    if (_basePrice != null)
                    {
                        SumPrice = _basePrice.RelativeDiscount(_markupPercent.Value);
                    }
                    else
                    {
                        SumPrice = null;
                    }
                }
                else
                {
                    SumPrice = new DoubleDecimal(); // = zero
                }
            }
            else
            {
                SumPrice = null;
            }
        }
        /// <summary>
        /// Each base's SumPrice and VAT are added into a new DoubleDecimal. With no bases the
        /// result is zero, not null. Assigning BasePrice fires the base-string notification when
        /// the value changed.
        /// </summary>
        internal void CalculateBasePrice()
        {
            DoubleDecimal baseRet = null;
            if (_basePrices != null)
            {
                baseRet = new DoubleDecimal();
                foreach (PositionPrices item in _basePrices)
                {
                    baseRet += new DoubleDecimal(item.SumPrice, item.VAT); // implicit converter of DoubleDecimal -> Range Error
                }
            }
            BasePrice = baseRet;
        }
        [XmlIgnore]
        public string SumPriceAsDecimalString
        {
            get
            {
                string asDecimalString = "";
                if (_noSumPrice == true)
                {
                    // A null value shows "n.a." in either mode.
                    asDecimalString = _altSumPrice != null ? string.Format(_altSumPriceFormatString, _altSumPrice.NetSum) : "n.a.";
                }
                else
                {
                    asDecimalString = _sumPrice != null ? string.Format(_sumPriceFormatString, _sumPrice.NetSum) : "n.a.";
                }
                return asDecimalString;
            }
        }
        /// <summary>
        /// The sum is recalculated only when the percent actually changes.
        /// </summary>
        public decimal? MarkupPercent { get { return _markupPercent; } set { if (_markupPercent != value) { _markupPercent = value; CalculateSumPrice(); } } }
        /// <summary>
        /// Neither of these setters recalculates or notifies.
        /// </summary>
        public bool NoSumPrice { get { return _noSumPrice; } set { _noSumPrice = value; } }
        public DoubleDecimal AltSumPrice { get { return _altSumPrice; } set { _altSumPrice = value; } }
        public DoubleDecimal BasePrice
        {
            get
            {
                return _basePrice;
            }
            set
            {
                if (_basePrice != value)
                {
                    _basePrice = value;
                    string basePriceValue = _basePrice != null ? string.Format(_sumPriceFormatString, _basePrice.NetSum) : "n.a.";
                    FunctionToCallOnChangeBaseString(basePriceValue);
                }
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Trim removes spaces and percent signs from both ends, and the number is parsed with the
        /// current culture. For example, "10 %" gives 10, while "abc" gives null, which turns
        /// SumPrice into "n.a.".
        /// </summary>
        public void SetMarkupPercent(string price)
        {
            decimal pointMaybe;

            // remove trailing whitespaces and percent sign
            string trimmedPrice = price.Trim(new char[] { ' ', '%' });

            if (decimal.TryParse(trimmedPrice, out pointMaybe))
            {
                MarkupPercent = pointMaybe;
            }
            else
            {
                MarkupPercent = null;
            }
        }
        #endregion
        // Event handler
        public void BasePriceChanged(DoubleDecimal newPrice)
        {
            CalculateSumPrice();
        }
    }
}
