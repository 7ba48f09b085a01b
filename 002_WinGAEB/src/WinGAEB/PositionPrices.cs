/*
 * Holds the prices of one position and pushes price changes out through three callbacks. A change
 * to SinglePrice or Quantity recomputes SumPrice as their product rounded to two places. A change
 * to SumPrice reports the total together with its VAT level, and also as a formatted string. Up to
 * six optional split prices report their combined sum whenever one of them changes. When the
 * position has no sum price, the computed amount is stored in AltSumPrice and SumPrice stays 0.
 * The string setters parse their input and fall back to 0 when parsing fails.
 */
using System;

namespace WinGAEB {
	public class PositionPrices {
		/// <summary>
		/// Each callback starts as an empty anonymous delegate, so the setters invoke them without
		/// a null check. Because they are XmlIgnore'd, a deserialized instance starts with these
		/// empty delegates again.
		/// </summary>
		public delegate void FunctionToCallOnChangeType(DoubleDecimal newVal);
		public delegate void FunctionToCallOnChangeStringType(string newVal);
		public delegate void FunctionToCallOnChangeSplitType(decimal newVal);
		[System.Xml.Serialization.XmlIgnore]
		public FunctionToCallOnChangeType FunctionToCallOnChangeTotal = delegate(DoubleDecimal newVal) { };
		[System.Xml.Serialization.XmlIgnore]
		public FunctionToCallOnChangeStringType FunctionToCallOnChangeTotalString = delegate(string newVal) { };
		[System.Xml.Serialization.XmlIgnore]
		public FunctionToCallOnChangeSplitType FunctionToCallOnChangeSplit = delegate(decimal newSinglePrice) { };
		private decimal _singlePrice;
		private decimal _quantity;
		private decimal _sumPrice;
		private bool _noSumPrice;
		private decimal _altSumPrice;
		private string _quantityUnit = "";
		/// <summary>
		/// string.Format uses the current culture. Under en-US, for example, 1234.5 is shown as
		/// "1,234.50".
		/// </summary>
		private string _sumPriceFormatString = "{0:#,##0.00}";
		private string _altSumPriceFormatString;
		private VatLevel _VAT = VatLevel.Standard;
		private int _splitPriceCount;
		private decimal? _splitPrice1 = null;
		private decimal? _splitPrice2 = null;
		private decimal? _splitPrice3 = null;
		private decimal? _splitPrice4 = null;
		private decimal? _splitPrice5 = null;
		private decimal? _splitPrice6 = null;
		public PositionPrices() : this(0, null) {
		}

		/// <summary>
		/// A non-null alternative format string switches the position into no-sum-price mode. Split
		/// fields up to splitCount become 0 and the rest stay null. With splitCount 3, for example,
		/// splits 1–3 are 0 and 4–6 are null. The count is stored even above 6.
		/// </summary>
		public PositionPrices(int splitCount, string altSumPriceFormatString) {
			// Visible or not, yea that's the question, and nonsense, because average prices don't have no quotation
			// That's the reason to know, if this is an average price
			if (altSumPriceFormatString != null) {
				this._noSumPrice = true;
				this._altSumPriceFormatString = altSumPriceFormatString;
			}
			else {
				this._noSumPrice = false;
				this._altSumPriceFormatString = null;
			}
			this._splitPriceCount = splitCount;
			if (splitCount >= 1) {
				this._splitPrice1 = 0;
				if (splitCount >= 2) {
					this._splitPrice2 = 0;
					if (splitCount >= 3) {
						this._splitPrice3 = 0;
						if (splitCount >= 4) {
							this._splitPrice4 = 0;
							if (splitCount >= 5) {
								this._splitPrice5 = 0;
								if (splitCount >= 6) {
									this._splitPrice6 = 0;
								}
							}
						}
					}
				}
			}
			this.UPFromFile = null;
		}

		/// <summary>
		/// Singleprice has unit Quantityunit
		/// </summary>
		public decimal SinglePrice {
			get { return this._singlePrice; }
			set {
				if (value != _singlePrice) {
					this._singlePrice = value;
					// Rounding is away from zero. For example, SinglePrice 1.005 with Quantity 3
					// gives 3.015, which becomes 3.02. Until Quantity is set, the product and
					// therefore SumPrice stay 0.
					this.SumPrice = Math.Round(this._singlePrice * this._quantity, 2, MidpointRounding.AwayFromZero);
				}
			}
		}

		/// <summary>
		/// optional, since some gaeb10 files have UP fields
		/// </summary>
		public decimal? UPFromFile { get; set; }

		/// <summary>
		/// Amount in Quantityunit
		/// </summary>
		public decimal Quantity {
			get { return this._quantity; }
			set {
				if (value != _quantity) {
					this._quantity = value;
					this.SumPrice = Math.Round(this._singlePrice * this._quantity, 2, MidpointRounding.AwayFromZero);
				}
			}
		}
		public string QuantityUnit {
			get { return this._quantityUnit; }
			set {
				if (value != _quantityUnit) {
					this._quantityUnit = value;
				}
			}
		}
		/// <summary>
		/// Sumprice in Euros
		/// </summary>
		public decimal SumPrice {
			get { return this._sumPrice; }
			set {
				// In no-sum mode the change test compares against AltSumPrice. The stored SumPrice
				// is then forced to 0, the numeric callback receives 0, and the string callback
				// shows the alternative value in the alternative format, or the default format if
				// there is none.
				if (_noSumPrice ? _altSumPrice != value : _sumPrice != value) {
					string s = null;
					if (this._noSumPrice) {
						this._sumPrice = 0;
						this._altSumPrice = value;
						s = string.Format(this._altSumPriceFormatString ?? this._sumPriceFormatString, value);
					}
					else {
						this._sumPrice = value;
						s = string.Format(this._sumPriceFormatString, value);
					}
					// The numeric total callback runs before the string callback on every change.
					this.FunctionToCallOnChangeTotal(new DoubleDecimal(this._sumPrice, this._VAT));
					this.FunctionToCallOnChangeTotalString(s);
				}
			}
		}
		public VatLevel VAT {
			get { return this._VAT; }
			set {
				if (this._VAT != value) {
					this._VAT = value;
					// A VAT change re-reports only the numeric total. The string callback is not
					// called, because the formatted amount does not change.
					this.FunctionToCallOnChangeTotal(new DoubleDecimal(this._sumPrice, this._VAT));
				}
			}
		}

		/// <summary>
		/// During Bidder client side calculation, X83 files with split prices may occur, that have the name for each
		/// split price element. This count tells us how many of the six possible names are in our X83.
		/// </summary>
		public int SplitPriceCount {
			get { return _splitPriceCount; }
			set { _splitPriceCount = value; }
		}
		public decimal SplitPrice1 {
			get { return _splitPrice1 ?? 0; }
			set {
				// A split still held as null is assigned even when the new value is 0. It becomes
				// set, and the sum callback fires. SplitPriceCount is not updated by this.
				if (_splitPrice1 != value || _splitPrice1 == null) {
					_splitPrice1 = value;
					// The callback receives the sum of all six splits, not just this one. For
					// example, splits of 10 and 2.5 with the rest null report 12.5.
					this.FunctionToCallOnChangeSplit(this.SplitPriceSum);
				}
			}
		}
		public decimal SplitPrice2 {
			get { return _splitPrice2 ?? 0; }
			set {
				if (_splitPrice2 != value || _splitPrice2 == null) {
					_splitPrice2 = value;
					this.FunctionToCallOnChangeSplit(this.SplitPriceSum);
				}
			}
		}
		public decimal SplitPrice3 {
			get { return _splitPrice3 ?? 0; }
			set {
				if (_splitPrice3 != value || _splitPrice3 == null) {
					_splitPrice3 = value;
					this.FunctionToCallOnChangeSplit(this.SplitPriceSum);
				}
			}
		}
		public decimal SplitPrice4 {
			get { return _splitPrice4 ?? 0; }
			set {
				if (_splitPrice4 != value || _splitPrice4 == null) {
					_splitPrice4 = value;
					this.FunctionToCallOnChangeSplit(this.SplitPriceSum);
				}
			}
		}
		public decimal SplitPrice5 {
			get { return _splitPrice5 ?? 0; }
			set {
				if (_splitPrice5 != value || _splitPrice5 == null) {
					_splitPrice5 = value;
					this.FunctionToCallOnChangeSplit(this.SplitPriceSum);
				}
			}
		}
		public decimal SplitPrice6 {
			get { return _splitPrice6 ?? 0; }
			set {
				if (_splitPrice6 != value || _splitPrice6 == null) {
					_splitPrice6 = value;
					this.FunctionToCallOnChangeSplit(this.SplitPriceSum);
				}
			}
		}
		[System.Xml.Serialization.XmlIgnore]
		public decimal SplitPriceSum { 
			// Null splits count as 0 through their getters.
			get { return this.SplitPrice1 + this.SplitPrice2 + this.SplitPrice3 + this.SplitPrice4 + this.SplitPrice5 + this.SplitPrice6; }
		}
		/// <summary>
		/// Switching the mode here does not move amounts between SumPrice and AltSumPrice.
		/// </summary>
		public bool NoSumPrice {
			get { return this._noSumPrice; }
			set { this._noSumPrice = value; }
		}
		public decimal AltSumPrice {
			get { return this._altSumPrice; }
			set { this._altSumPrice = value; }
		}

		/// <summary>
		/// Parsing uses the current culture. Null, empty or unparsable text sets the quantity to 0,
		/// which recomputes SumPrice only if the quantity actually changes.
		/// </summary>
		public void SetQuantity(string qty) {
			decimal newQty;
			if (decimal.TryParse(qty, out newQty))
				this.Quantity = newQty;
			else
				this.Quantity = 0m;
		}

		public void SetSinglePrice(string price) {
			decimal newPrice;
			if (decimal.TryParse(price, out newPrice))
				this.SinglePrice = newPrice;
			else
				this.SinglePrice = 0m;
		}

		public void SetSplitPrice1(string price) {
			decimal newPrice;
			if (decimal.TryParse(price, out newPrice))
				this.SplitPrice1 = newPrice;
			else
				this.SplitPrice1 = 0m;
		}

		public void SetSplitPrice2(string price) {
			decimal newPrice;
			if (decimal.TryParse(price, out newPrice))
				this.SplitPrice2 = newPrice;
			else
				this.SplitPrice2 = 0m;
		}

		public void SetSplitPrice3(string price) {
			decimal newPrice;
			if (decimal.TryParse(price, out newPrice))
				this.SplitPrice3 = newPrice;
			else
				this.SplitPrice3 = 0m;
		}

		public void SetSplitPrice4(string price) {
			decimal newPrice;
			if (decimal.TryParse(price, out newPrice))
				this.SplitPrice4 = newPrice;
			else
				this.SplitPrice4 = 0m;
		}

		public void SetSplitPrice5(string price) {
			decimal newPrice;
			if (decimal.TryParse(price, out newPrice))
				this.SplitPrice5 = newPrice;
			else
				this.SplitPrice5 = 0m;
		}

		public void SetSplitPrice6(string price) {
			decimal newPrice;
			if (decimal.TryParse(price, out newPrice))
				this.SplitPrice6 = newPrice;
			else
				this.SplitPrice6 = 0m;
		}

	} // end of class PositionPrices
} // end of namespace WinGAEB
