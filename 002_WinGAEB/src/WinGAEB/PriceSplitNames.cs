/*
 * Holds up to six split price names. The count constructor clamps partCount into the range 0 to 6
 * and allocates that many null names, so 9 becomes 6. PriceIsSplit requires at least two names, so
 * a single name counts as unsplit.
 */
namespace WinGAEB {
	public class PriceSplitNames {
		public const int MIN_COUNT = 0;
		public const int MAX_COUNT = 6;
		private string[] _names;
		public string[] Names {
			get { return _names; }
			set { _names = value; }
		}
		[System.Xml.Serialization.XmlIgnore]
		public bool PriceIsSplit {
			get { return _names != null && _names.Length > 1; }
		}
		[System.Xml.Serialization.XmlIgnore]
		public int PricePartCount {
			get { return (_names == null) ? 0 : _names.Length; }
		}

		public PriceSplitNames() {
			_names = null;
		}

		public PriceSplitNames(int partCount) {
			if (partCount < MIN_COUNT) partCount = MIN_COUNT;
			if (partCount > MAX_COUNT) partCount = MAX_COUNT;
			this._names = new string[partCount];
		}
	} // end of PriceSplitNames
} // namespace WinGAEB
