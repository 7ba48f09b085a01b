/*
 * A mutable holder of header values: text fields, address groups, two enum categories, currency
 * data, two rates, several dates and a few flags. It does no checking or logic of its own, so
 * every setter accepts any value, including null strings and null or empty arrays. The constructor
 * puts every field into a known start state. Each optional enum or date value is paired with a
 * bool flag that tells whether the value counts. The one nullable bool marks "unset" with null
 * instead of a flag.
 */
namespace WinGAEB {
    public class HeaderData
    {
        private string _dp;
        private string _nameLv;
        private string _lblPrj;
        private string[] _descrip;
        private Address _ownAddress;
        private Address[] _requesterAddresses;
        private Address _cTRAddress;
        private Address[] _cnstSiteAddresses;
        private Address[] _notifSiteAddresses;
        private VergabeartTyp _cat;
        /// <summary>
        /// Each *Specified flag belongs to the field above it. While the flag is false, the paired
        /// value is only a default, so code that reads Cat, SpecialCat or a date should check the
        /// flag first.
        /// </summary>
        private bool _catSpecified;
        private BesondereVergabeartTyp _specialCat;
        private bool _specialCatSpecified;
        private string _currency;
        private string _currencyLong;
        private double _lowVatRate;
        private double _highVatRate;
        private System.DateTime _bidDate;
        private bool _bidDateSpecified;
        private System.DateTime _openDate;
        private bool _openDateSpecified;
        private System.DateTime _openTime;
        private bool _openTimeSpecified;
        private System.DateTime _evalEnd;
        private bool _evalEndSpecified;
        private string _submLoc;
        private System.DateTime _cnstStart;
        private bool _cnstStartSpecified;
        private System.DateTime _cnstEnd;
        private bool _cnstEndSpecified;
        /// <summary>
        /// Unlike the enum and date fields, this one has no companion flag. Null means "not given",
        /// and true and false are both real answers.
        /// </summary>
        private bool? _bidCommPerm;
	    private bool _topLevelAreLots;
        private PriceSplitNames _priceSplitInfo;

        public string DP { get { return _dp; } set { _dp = value; } }
        public string NameLv { get { return _nameLv; } set { _nameLv = value; } }
        public string LblPrj { get { return _lblPrj; } set { _lblPrj = value; } }
        public string[] Descrip { get { return _descrip; } set { _descrip = value; } }
        public Address OwnAddress { get { return _ownAddress; } set { _ownAddress = value; } }
        public Address[] RequesterAddresses { get { return _requesterAddresses; } set { _requesterAddresses = value; } }
        public Address CTRAddress { get { return _cTRAddress; } set { _cTRAddress = value; } }
        public Address[] CnstSiteAddresses { get { return _cnstSiteAddresses; } set { _cnstSiteAddresses = value; } }
        public Address[] NotifSiteAddresses { get { return _notifSiteAddresses; } set { _notifSiteAddresses = value; } }
        public VergabeartTyp Cat { get { return _cat; } set { _cat = value; } }
        /// <summary>
        /// XmlIgnore keeps the flag from being written as an element of its own. Under
        /// XmlSerializer's Specified naming rule, the flag instead decides whether Cat itself is
        /// written or read. Setting Cat without setting CatSpecified to true leaves Cat out of the
        /// output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool CatSpecified { get { return _catSpecified; } set { _catSpecified = value; } }
        public BesondereVergabeartTyp SpecialCat { get { return _specialCat; } set { _specialCat = value; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool SpecialCatSpecified { get { return _specialCatSpecified; } set { _specialCatSpecified = value; } }
        public string Currency { get { return _currency; } set { _currency = value; } }
        public string CurrencyLong { get { return _currencyLong; } set { _currencyLong = value; } }
        public double LowVatRate { get { return _lowVatRate; } set { _lowVatRate = value; } }
        public double HighVatRate { get { return _highVatRate; } set { _highVatRate = value; } }
        public System.DateTime BidDate { get { return _bidDate; } set { _bidDate = value; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool BidDateSpecified { get { return _bidDateSpecified; } set { _bidDateSpecified = value; } }
        public System.DateTime OpenDate { get { return _openDate; } set { _openDate = value; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool OpenDateSpecified { get { return _openDateSpecified; } set { _openDateSpecified = value; } }
        public System.DateTime OpenTime { get { return _openTime; } set { _openTime = value; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool OpenTimeSpecified { get { return _openTimeSpecified; } set { _openTimeSpecified = value; } }
        public System.DateTime EvalEnd { get { return _evalEnd; } set { _evalEnd = value; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool EvalEndSpecified { get { return _evalEndSpecified; } set { _evalEndSpecified = value; } }
        public string SubmLoc { get { return _submLoc; } set { _submLoc = value; } }
        public System.DateTime CnstStart { get { return _cnstStart; } set { _cnstStart = value; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool CnstStartSpecified { get { return _cnstStartSpecified; } set { _cnstStartSpecified = value; } }
        public System.DateTime CnstEnd { get { return _cnstEnd; } set { _cnstEnd = value; } }
        /// <summary>
        /// This flag also carries EditorBrowsable Never, which hides it from editor member lists.
        /// It stays public and works the same way as the other *Specified flags, so callers must
        /// still set it to true for CnstEnd to count.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool CnstEndSpecified { get { return _cnstEndSpecified; } set { _cnstEndSpecified = value; } }
        public bool? BidCommPerm { get { return _bidCommPerm; } set { _bidCommPerm = value; } }
		public bool TopLevelAreLots { get { return _topLevelAreLots; } set { _topLevelAreLots = value; } }
        public PriceSplitNames PriceSplitInfo { get { return _priceSplitInfo; } set { _priceSplitInfo = value; } }

        /// <summary>
        /// The constructor sets every field explicitly, even where the value equals the C# default.
        /// This makes the start state visible in one place: references are null, the optional
        /// values hold placeholders with their flags false, and the two rates have real numbers.
        /// </summary>
        public @HeaderData() {
            this._dp = null;
            this._nameLv = null;
            this._lblPrj = null;
            this._descrip = null;
            this._ownAddress = null;
            this._requesterAddresses = null;
            this._cTRAddress = null;
            this._cnstSiteAddresses = null;
            this._notifSiteAddresses = null;
            // OpenCall and Maint are only placeholders here, because both Specified flags start
            // out false. A freshly built object therefore reports no category until a caller sets
            // a value and its flag.
            this._cat = VergabeartTyp.OpenCall;
            this._catSpecified = false;
            this._specialCat = BesondereVergabeartTyp.Maint;
            this._specialCatSpecified = false;
            this._currency = null;
            this._currencyLong = null;
            // These are the only non-null starting values that take effect without a flag. A new
            // object reports LowVatRate 7 and HighVatRate 19 until a caller overwrites them.
            this._lowVatRate = (double)7D;
            this._highVatRate = (double)19D;
            // DateTime.MinValue works as a "no date" filler alongside a false flag. A caller that
            // reads BidDate without checking BidDateSpecified gets MinValue, not an error.
            this._bidDate = System.DateTime.MinValue;
            this._bidDateSpecified = false;
            this._openDate = System.DateTime.MinValue;
            this._openDateSpecified = false;
            this._openTime = System.DateTime.MinValue;
            this._openTimeSpecified = false;
            this._evalEnd = System.DateTime.MinValue;
            this._evalEndSpecified = false;
            this._submLoc = null;
            this._cnstStart = System.DateTime.MinValue;
            this._cnstStartSpecified = false;
            this._cnstEnd = System.DateTime.MinValue;;
            this._cnstEndSpecified = false;
            // Null keeps BidCommPerm "not given" until a caller sets it. TopLevelAreLots and
            // PriceSplitInfo then start as false and null.
            this._bidCommPerm = null;
		    this._topLevelAreLots = false;
            this._priceSplitInfo = null;
	    }
    }
}
