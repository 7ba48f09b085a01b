/*
 * Keeps the full and discounted price totals for one node of a GAEB price tree, along with its VAT
 * rates and discount, and pushes changes out through delegate callbacks. Setting OwnPrice or
 * calling ApplyChildPriceChange alters TreePriceFull, which recalculates TreePriceDiscounted from
 * the active discount. That setter then fires the result callback, refreshes all VAT figures and
 * reports the discount amount. The discount setters and the string parsers for VAT rates and
 * discounts feed the same recalculation, so callers only set inputs and read derived values such
 * as VatAmount and TotalGros. Callbacks and derived values are marked XmlIgnore and stay out of
 * XML serialization.
 */
using System;
using System.Xml.Serialization;
using WinGAEB.Tools;

namespace WinGAEB
{
    //
    // This class aggregates the given ("erteilte") unit prices.
    //
    public class AccumulatedPrices
    {
        /// <summary>
        /// Starts with empty DoubleDecimal totals, the default rates from VatRateCenter and no
        /// discount; fields are assigned directly, so no callbacks fire during construction.
        /// </summary>
        public AccumulatedPrices()
        {
            _ownPrice = new DoubleDecimal();
            _treePriceFull = new DoubleDecimal();
            _treePriceDiscounted = new DoubleDecimal();
            _lowVatRate = VatRateCenter.LowDefaultVatRate;
            _highVatRate = VatRateCenter.HighDefaultVatRate;
            _discountAbsolute = 0;
            _discountRelative = 0d;
        }

        /// <summary>
        /// Chains to the default constructor first so the defaults exist before subscribing. With a
        /// rate center, its later low and high rate changes are routed into SetLowVATRate and
        /// SetHighVATRate; a null rate center leaves the default rates in place.
        /// </summary>
        public AccumulatedPrices(VatRateCenter vatRateCenter)
            : this()
        {
            if (vatRateCenter != null)
            {
                vatRateCenter.CallOnChangeLowVatRate += SetLowVATRate;
                vatRateCenter.CallOnChangeHighVatRate += SetHighVATRate;
            }
        }

        public delegate void OnChangeTypeOldValNewVal(DoubleDecimal oldValue, DoubleDecimal newValue);
        public delegate void OnChangeTypeNewValDoubleDecimal(DoubleDecimal newValue);
        public delegate void OnChangeTypeNewValDecimal(decimal newValue);
        public delegate void OnChangeTypeNewValNullableDecimal(decimal? newValue);
        public delegate void FunctionToCallOnChangeStringType(string newVal);
        public delegate void OnChangeVatRateType(decimal? newVal);

        /// <summary>
        /// Most change callbacks start as empty lambdas so the setters can invoke them without null
        /// checks; subscribers replace or extend them.
        /// </summary>
        [XmlIgnore]
        public OnChangeTypeOldValNewVal CallOnChangeResult = (dummyOld, dummyNew) => { };
        [XmlIgnore]
        public OnChangeTypeNewValDoubleDecimal CallOnChangeFull = dummyNew => { };
        [XmlIgnore]
        public OnChangeTypeOldValNewVal CallOnChangeDiscount = (dummyOld, dummyNew) => { };
        [XmlIgnore]
        public OnChangeTypeNewValNullableDecimal CallOnChangeDiscount2;
        [XmlIgnore]
        public OnChangeTypeNewValDecimal CallOnChangeLowVatNet = dummyNew => { };
        [XmlIgnore]
        public OnChangeTypeNewValDecimal CallOnChangeHighVatNet = dummyNew => { };
        [XmlIgnore]
        public OnChangeTypeNewValDecimal CallOnChangeLowVatAmount = dummyNew => { };
        [XmlIgnore]
        public OnChangeTypeNewValDecimal CallOnChangeHighVatAmount = dummyNew => { };
        [XmlIgnore]
        public OnChangeTypeNewValDecimal CallOnChangeVatAmount = dummyNew => { };
        [XmlIgnore]
        public OnChangeTypeNewValDecimal CallOnChangeTotalGros = dummyNew => { };
        [XmlIgnore]
        public OnChangeVatRateType CallOnChangeHighVatRate = newVal => { };
        [XmlIgnore]
        public OnChangeVatRateType CallOnChangeLowVatRate = newVal => { };
        [XmlIgnore]
        public FunctionToCallOnChangeStringType CallOnChangeRelativeDiscountFromAbsolute;
        [XmlIgnore]
        public FunctionToCallOnChangeStringType CallOnChangeRelativeDiscountString;

        //
        // the price as given in the element "EP" of a GAEB-file
        //
        private DoubleDecimal _ownPrice;
        /// <summary>
        /// Setting the own price replaces the node's full tree price with it, which cascades
        /// through TreePriceFull into the discounted price and all VAT callbacks; an equal value
        /// stops the chain at the first check.
        /// </summary>
        public DoubleDecimal OwnPrice
        {
            get
            {
                return _ownPrice;
            }
            set
            {
                if (_ownPrice != value)
                {
                    _ownPrice = value;
                    TreePriceFull = value;
                }
            }
        }

        public void SetOwnPrice(DoubleDecimal value)
        {
            OwnPrice = value;
        }

        //
        // the full unit price for the current example node.
        // For document root element, article, group elements
        // this is the sum of all unit prices of the tree
        // beneath the current example node.
        // For single price (item) unit this matches the unit price.
        //
        private DoubleDecimal _treePriceFull;
        /// <summary>
        /// A change notifies CallOnChangeFull first and only then recalculates the discounted
        /// price, so full-price listeners see the new value before any discounted or VAT callback
        /// runs.
        /// </summary>
        public DoubleDecimal TreePriceFull
        {
            get
            {
                return _treePriceFull;
            }
            set
            {
                if (_treePriceFull != value)
                {
                    _treePriceFull = value;
                    CallOnChangeFull(_treePriceFull);
                    CalculateTreePriceDiscounted();
                }
            }
        }

        [XmlIgnore]
        public decimal TreePriceFullAsDecimal
        {
            get { return _treePriceFull.NetSum; }
        }

        private DoubleDecimal _treePriceDiscounted;
        //
        // the unit price - including any discounts - for the current example node.
        // For document root element, article, group elements
        // this is the sum of all unit prices of the tree
        // beneath the current example node.
        // For single price (item) unit this matches the unit price.
        //
        public DoubleDecimal TreePriceDiscounted
        {
            get
            {
                return _treePriceDiscounted;
            }
            // Keeps the previous value so CallOnChangeResult can report old and new, then
            // refreshes the VAT values that all read _treePriceDiscounted, and finally reports the
            // discount amount through CallQuietSetter.
            set
            {
                if (_treePriceDiscounted != value)
                {
                    DoubleDecimal oldValue = _treePriceDiscounted;
                    _treePriceDiscounted = value;
                    CallOnChangeResult(oldValue, _treePriceDiscounted);
                    CallVatChangeFunctions();
                    CallQuietSetter(Discount);
                }
            }
        }

        /// <summary>
        /// Passes the current Discount amount to CallOnChangeDiscount2 only while a relative
        /// discount is set, null otherwise, and does nothing when no callback is attached.
        /// </summary>
        public void CallQuietSetter(decimal newAbsoluteDiscount)
        {
            if (CallOnChangeDiscount2 != null)
            {
                if (DiscountRelative != 0)
                {
                    CallOnChangeDiscount2(Discount);
                }
                else
                {
                    CallOnChangeDiscount2(null);
                }
            }
        }

        private double? _lowVatRate;
        //
        // the low vat rate for the current example node.
        //
        public double? LowVatRate
        {
            get
            {
                return _lowVatRate;
            }
            // A rate change alters the VAT amounts and the gross total, so those callbacks run
            // before the rate itself is reported as a decimal; null is passed on as null.
            set
            {
                if (_lowVatRate != value)
                {
                    _lowVatRate = value;
                    CallVatChangeFunctions();
                    CallOnChangeLowVatRate((decimal?)value);
                }
            }
        }

        private double? _highVatRate;
        //
        // the high vat rate for the current example node.
        //
        public double? HighVatRate
        {
            get
            {
                return _highVatRate;
            }
            // Same order as the low rate: VAT figures first, then the new rate.
            set
            {
                if (_highVatRate != value)
                {
                    _highVatRate = value;
                    CallVatChangeFunctions();
                    CallOnChangeHighVatRate((decimal?)value);
                }
            }
        }

        //
        // set low vat rate
        //
        public void SetLowVATRate(string value)
        {
            // Input such as "7 %" becomes "7" after trimming percent signs and spaces from both
            // ends, and parses to 7 with the current culture's number format. Empty, single-space
            // and "n.a." inputs, and text that does not parse, leave the current rate unchanged; a
            // null string fails at Trim and the exception is logged.
            try
            {
                // check for empty
                if (! (value == "" || value == " " || value == "n.a."))
                {
                    // remove % and white spaces
                    string searchString = value.Trim(new[] { '%', ' ' });

                    double dTemp = 0;
                    if (double.TryParse(searchString, out dTemp))
                    {
                        LowVatRate = dTemp;
                    }
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "AccumulatedPrices::SetLowVATRate()", ex);
            }
        }

        //
        // set high vat rate
        //
        public void SetHighVATRate(string value)
        {
            // Same parsing rules as the low-rate version, applied to the high rate.
            try
            {
                // check for empty
                if (!(value == "" || value == " " || value == "n.a."))
                {
                    // remove % and white spaces
                    string searchString = value.Trim(new[] { '%', ' ' });

                    double dTemp = 0;
                    if (double.TryParse(searchString, out dTemp))
                    {
                        HighVatRate = dTemp;
                    }
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "AccumulatedPrices::SetHighVATRate()", ex);
            }
        }

        //
        // set low vat rate
        //
        public void SetLowVATRate(double? value)
        {
            // Passing null clears the rate, after which LowVatAmount yields 0.
            LowVatRate = value;
        }

        //
        // set high vat rate
        //
        public void SetHighVATRate(double? value)
        {
            // A null rate makes HighVatAmount yield 0.
            HighVatRate = value;
        }

        //
        // all low vat net positions
        //
        [XmlIgnore]
        public decimal LowVatNet
        {
            get
            {
                return _treePriceDiscounted.LowVatNet;
            }
        }

        //
        // do we have any low vat net positions
        //
        public bool HasLowVatNet()
        {
            // Checks the discounted totals, not the full ones.
            return _treePriceDiscounted.LowVatNet != 0;
        }

        //
        // all high vat net positions
        //
        [XmlIgnore]
        public decimal HighVatNet
        {
            get
            {
                return _treePriceDiscounted.HighVatNet;
            }
        }

        //
        // the low vat amount
        //
        [XmlIgnore]
        public decimal LowVatAmount
        {
            get
            {
                if (LowVatRate != null)
                {
                    // Example: a low-rate net of 200 at a rate of 7 gives 200 * 7 / 100 = 14. The
                    // double rate is converted to decimal first, so the product stays in decimal
                    // arithmetic.
                    return _treePriceDiscounted.LowVatNet * (decimal)LowVatRate.Value / 100.0m;
                }
                return 0;
            }
        }

        //
        // the high vat amount
        //
        [XmlIgnore]
        public decimal HighVatAmount
        {
            get
            {
                if (HighVatRate != null)
                {
                    // Same formula for the high rate; a net of 100 at 19 gives 19.
                    return _treePriceDiscounted.HighVatNet * (decimal)HighVatRate.Value / 100.0m;
                }
                return 0;
            }
        }

        //
        // the vat amount
        //
        [XmlIgnore]
        public decimal VatAmount
        {
            get
            {
                return this.HighVatAmount + this.LowVatAmount;
            }
        }

        //
        // the total gros position
        //
        [XmlIgnore]
        public decimal TotalGros
        {
            get 
            {
                // Nets plus VAT for both rates; with the examples above, 200 + 14 + 100 + 19 =
                // 333.
                return LowVatNet + LowVatAmount + HighVatNet + HighVatAmount;
            }
        }

        //
        // Often we need to call all vat change functions
        // in order to update UI values together
        //
        private void CallVatChangeFunctions()
        {
            // Every value passed here is derived on demand, so this has to run after
            // _treePriceDiscounted or a rate has been stored, as both callers do.
            CallOnChangeLowVatNet(LowVatNet);
            CallOnChangeHighVatNet(HighVatNet);
            CallOnChangeLowVatAmount(LowVatAmount);
            CallOnChangeHighVatAmount(HighVatAmount);
            CallOnChangeVatAmount(HighVatAmount + LowVatAmount);
            CallOnChangeTotalGros(TotalGros);
        }

        //
        // Absolute discount value
        //
        private decimal _discountAbsolute;
        public decimal DiscountAbsolute
        {
            get
            {
                return _discountAbsolute;
            }
            set
            {
                if (_discountAbsolute != value)
                {
                    // Captures the discounted total before recalculation so CallOnChangeDiscount
                    // gets both values. CalculateTreePriceDiscounted already fires the result, VAT
                    // and CallQuietSetter callbacks when the total changes, so
                    // CallOnChangeDiscount2 can be invoked twice for one edit.
                    DoubleDecimal oldValue = _treePriceDiscounted;
                    _discountAbsolute = value;
                    CalculateTreePriceDiscounted();
                    CallOnChangeDiscount(oldValue, _treePriceDiscounted);
                    CallQuietSetter(Discount);
                }
            }
        }

        //
        // Relative discount value
        //
        private double _discountRelative;
        public double DiscountRelative
        {
            get
            {
                return _discountRelative;
            }
            set
            {
                if (_discountRelative != value)
                {
                    // Same sequence as DiscountAbsolute; the relative value only takes effect
                    // while DiscountAbsolute is zero.
                    DoubleDecimal oldValue = _treePriceDiscounted;
                    _discountRelative = value;
                    CalculateTreePriceDiscounted();
                    CallOnChangeDiscount(oldValue, _treePriceDiscounted);
                    CallQuietSetter(Discount);
                }
            }
        }

        /// <summary>
        /// Parses percent text and stores it with the sign flipped, so "5 %" becomes
        /// DiscountRelative = -5. The absolute discount is cleared first because
        /// CalculateTreePriceDiscounted prefers it over the relative one. Text that does not parse
        /// resets only the relative discount to 0.
        /// </summary>
        public void SetDiscountRelativeInv(string value)
        {
            try
            {
                // remove % and white spaces
                string searchString = value.Trim(new[] { ' ', '%' });

                double dTemp = 0;
                if (double.TryParse(searchString, out dTemp))
                {
                    DiscountAbsolute = 0;
                    if (DiscountRelative != dTemp * -1)
                    {
                        DiscountRelative = dTemp * -1;
                        if (CallOnChangeRelativeDiscountString != null)
                        {
                            // The entered text, not the parsed number, is passed on, and only when
                            // the relative value actually changed.
                            CallOnChangeRelativeDiscountString(value);
                        }
                    }
                }
                else
                {
                    DiscountRelative = 0;
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "AccumulatedPrices::SetDiscountRelative", ex);
            }
        }

        /// <summary>
        /// Parses an amount, flips its sign and stores it as the absolute discount after clearing
        /// the relative one, so "10" gives DiscountAbsolute = -10. The relative-discount callback
        /// then gets "---" because no percentage applies; unparseable text resets only the absolute
        /// discount.
        /// </summary>
        public void SetDiscountAbsoluteInv(string value)
        {
            try
            {
                // remove % and white spaces
                string searchString = value.Trim(new[] { ' ', '%' });

                decimal dTemp = 0;
                if (decimal.TryParse(searchString, out dTemp))
                {
                    DiscountRelative = 0;
                    DiscountAbsolute = dTemp * -1;
                    if (CallOnChangeRelativeDiscountFromAbsolute != null)
                    {
                        CallOnChangeRelativeDiscountFromAbsolute("---");
                    }
                }
                else
                {
                    DiscountAbsolute = 0;
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "AccumulatedPrices::SetDiscountRelative", ex);
            }
        }

        //
        // Update the ACTUAL discounted treeAccumilatedPrice, when some transaction occurs
        //
        internal void CalculateTreePriceDiscounted()
        {
            // An absolute discount takes precedence, a relative one applies only when no absolute
            // one is set, and with neither the discounted total equals the full total. Assigning
            // through the property fires the change callbacks only if the result differs.
            if (DiscountAbsolute != 0)
            {
                TreePriceDiscounted = TreePriceFull.SubstractAbsoluteDiscount(DiscountAbsolute);
            }
            else if (DiscountRelative != 0)
            {
                TreePriceDiscounted = TreePriceFull.SubstractRelativeDiscount(DiscountRelative);
            }
            else
            {
                TreePriceDiscounted = TreePriceFull;
            }
        }

        /// <summary>
        /// Swaps a child's old contribution for its new one without summing the subtree again: full
        /// 100, old child 30, new child 50 gives 120. The old value must be the one last added
        /// here, or the total drifts.
        /// </summary>
        public void ApplyChildPriceChange(DoubleDecimal oldPrice, DoubleDecimal newPrice)
        {
            TreePriceFull = TreePriceFull - oldPrice + newPrice;
        }

        //
        // the discount amount
        //
        [XmlIgnore]
        public decimal Discount
        {
            get
            {
                // Full minus discounted, read through NetSum; this is the amount CallQuietSetter
                // reports.
                DoubleDecimal d = _treePriceFull - _treePriceDiscounted;
                return d.NetSum;
            }
        }
    }
}
