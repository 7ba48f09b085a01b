/*
 * Carries the loading context handed from element to element while a bill of quantities is read.
 * It holds identifying strings, shared ID maps, load statistics, the VAT rate center, the request
 * and offer kinds that were loaded, and several collections of position prices and OZs. The first
 * constructor creates fresh, empty collections and default flags. The copy constructor makes a
 * child context that shares the ID maps, the per-position dictionaries and, unless told otherwise,
 * the OZ list with its source by reference. It starts its own empty clipboard and marked-position
 * lists and resets ElementType. Entries added through a copy's shared collections are therefore
 * visible to the source and to other copies made from it.
 */
using System.Collections.Generic;
using WinGAEB.Import;
using GaebXmlData;
using WinGAEB.LoadStatistics;

namespace WinGAEB {
	public class InfoClass {
		/// <summary>
		/// GAEB90 has no explicit number, so it takes 2, following GAEBXML = 1.
		/// </summary>
		public enum GAEBType {
			none = 0, GAEBXML = 1, GAEB90
		}

		/// <summary>
		/// Every member has an explicit value, from none = 0 to other = 16. The x81–x86 and d81–d86
		/// groups run in parallel, at 3–8 and 9–14. RequestLoaded and OfferLoaded both use this
		/// enum.
		/// </summary>
		public enum FileLoadedType {
			none = 0, x31 = 1, xam = 2, x81 = 3, x82 = 4, x83 = 5, x84 = 6, x85 = 7, x86 = 8,
			d81 = 9, d82 = 10, d83 = 11, d84 = 12, d85 = 13, d86 = 14,
			csv = 15,
			other = 16
		}			
		// Wert für hierarchische LV-Struktur für X84 Ausgabe
		public string OzPart {
			get { return _ozPart; }
			set { _ozPart = value; }
		}
		// failsafe OzPart - direct compare for Leistungsverzeichnis numbers that have leading zero
		[System.Xml.Serialization.XmlIgnore]
		public string NormalizedOzPart {
			get { return _normalizedOzPart; }
			set { _normalizedOzPart = value; }
		}
		public string OZ {
			get { return _oz; }
			set { _oz = value; }
		}
		public OzMask OzMask { get; set; }
		public string ID {
			get { return _id; }
			set { _id = value; }
		}
		public string File {
			get { return _file; }
			set { _file = value; }
		}
		/// <summary>
		/// This is a public field rather than a property. The copy constructor hands the same list
		/// instance on unless breakAllOz is true.
		/// </summary>
		public List<string> _allOzs;
		/// <summary>
		/// RefIDs can be replaced through its setter, but InverseRefIDs has no setter. Replacing
		/// one map therefore does not replace the other, and nothing here keeps the two in step.
		/// </summary>
		private Dictionary<string, string> _refIDs;			// UpDownBoQCtgy roundtrip ID to originalID map
		private Dictionary<string, string> _inverseRefIDs;	// UpDownBoQCtgy originalID to roundtrip ID map
		private LoadStatistics.LoadStatistics _loadStats;
		private DataElementType _elementType;
		private VatRateCenter _vatRateCenter;
		public Dictionary<string, string> RefIDs {
			get { return this._refIDs; }
			set { this._refIDs = value; }
		}
		public Dictionary<string, string> InverseRefIDs {
			get { return this._inverseRefIDs; }
		}
		public LoadStatistics.LoadStatistics LoadStats {
			get { return _loadStats; }
			set { _loadStats = value; }
		}
		public DataElementType ElementType {
			get { return _elementType; }
			set { _elementType = value; }
		}
		/// <summary>
		/// Read-only; only the constructors assign it, and a copy keeps the source's instance.
		/// </summary>
		public VatRateCenter VatRateCenter { get { return _vatRateCenter; } }

		public FileLoadedType RequestLoaded { get; set; }
		public FileLoadedType OfferLoaded { get; set; }
		/// <summary>
		/// Tri-state; the first constructor leaves it null and the copy constructor takes the
		/// source's value.
		/// </summary>
		public bool? OfferLoadedIsOwn { get; set; }

		private GAEBType _gaebTypeOfRequest;
		public GAEBType GaebTypeOfRequest {
			get { return _gaebTypeOfRequest; }
			set { _gaebTypeOfRequest = value; }
		}

		/// <summary>
		/// The first constructor starts this at tgAwardDP.Item31, and copies inherit the source's
		/// value.
		/// </summary>
		private tgAwardDP _dp;
		public tgAwardDP Dp {
			get { return _dp; }
			set { _dp = value; }
		}

		/// <summary>
		/// The first constructor sets this to false when WinGAEBGlobals.LoadingEditableDA86 is
		/// true, and to null otherwise.
		/// </summary>
		private bool? _dp86Bill;
		public bool? Dp86Bill {
			get { return _dp86Bill; }
			set { _dp86Bill = value; }
		}

		// information containting prices has line normalized position OZ as key
		private Dictionary<string,PositionPrices> _refIDPositionPrices;
		private Dictionary<string, string> _refIDPositionOZs;
		// short text
		private Dictionary<string, string> _refIDPositionShortTexts;
		// clipboard copy
		private List<PositionPrices> _allBoQCtgyPositionPrices;
		private List<string> _allBoQCtgyPositionOZs;
		/// <summary>
		/// Both intercept flags start false in each constructor, including copies, whatever the
		/// source held.
		/// </summary>
		private bool _allPositionPricesIntercepted;
		// only marked positions are of interest for price updates
		private List<PositionPrices> _markedPositionPrices;
		private List<string> _markedPositionOZs;
		private bool _markedPositionPricesIntercepted;

		public Dictionary<string, PositionPrices> RefIDPositionPrices {
			get { return _refIDPositionPrices; }
			set { _refIDPositionPrices = value; }
		}
		public Dictionary<string, string> RefIDPositionOZs {
			get { return _refIDPositionOZs; }
			set { _refIDPositionOZs = value; }
		}
		public Dictionary<string, string> RefIDPositionShortTexts {
			get { return _refIDPositionShortTexts; }
			set { _refIDPositionShortTexts = value; }
		}
		public List<PositionPrices> AllBoQCtgyPositionPrices {
			get { return _allBoQCtgyPositionPrices; }
			set { _allBoQCtgyPositionPrices = value; }
		}
		public List<string> AllBoQCtgyPositionOZs {
			get { return _allBoQCtgyPositionOZs; }
			set { _allBoQCtgyPositionOZs = value; }
		}
		public bool AllPositionPricesIntercepted {
			get { return _allPositionPricesIntercepted; }
			set { _allPositionPricesIntercepted = value; }
		}
		public List<PositionPrices> MarkedPositionPrices {
			get { return _markedPositionPrices; }
			set { _markedPositionPrices = value; }
		}
		public List<string> MarkedPositionOZs {
			get { return _markedPositionOZs; }
			set { _markedPositionOZs = value; }
		}
		public bool MarkedPositionPricesIntercepted {
			get { return _markedPositionPricesIntercepted; }
			set { _markedPositionPricesIntercepted = value; }
		}

		/// <summary>
		/// The copy constructor does not copy this field, so every copy starts with the initializer
		/// value false.
		/// </summary>
		private bool _conserveIDs = false;
		public bool ConserveIDs {
			get { return _conserveIDs; }
			set { _conserveIDs = value; }
		}

		private bool? _bidCommPermitted = null;
		public bool? BidCommPermitted {
			get { return _bidCommPermitted; }
			set { _bidCommPermitted = value; }
		}

		#region guaranteeSplitPricesNotPossible
		private PriceSplitNames _priceSplitInfo = null;
		public PriceSplitNames PriceSplitInfo {
			get { return this._priceSplitInfo; }
			set { this._priceSplitInfo = value; }
		}
		#endregion guaranteeSplitPricesNotPossible

		#region TopLevelHandling
		/// <summary>
		/// The flag is stored as a boxed object. A copy receives the same box, but each set stores
		/// a new box, so a change on one object is not seen by the other. The getter unboxes with a
		/// cast.
		/// </summary>
		private object _firstTopLevelItemFlag = (object)true;
		public bool FirstTopLevelItemFlag {
			get { return (bool)_firstTopLevelItemFlag; }
			set { _firstTopLevelItemFlag = value; }
		}

		private object _topLevelAreLots = (object)false;
		public bool TopLevelAreLots {
			get { return (bool)_topLevelAreLots; }
			set { _topLevelAreLots = value; }
		}
		#endregion TopLevelHandling

		/// <summary>
		/// Tri-state and null at construction; only a copy carries over an earlier value.
		/// </summary>
		private bool? _twoDigitsEnforced = null;
		public bool? TwoDigitsEnforced {
			get { return _twoDigitsEnforced; }
			set { _twoDigitsEnforced = value; }
		}

		public bool PartOfAlternativeBoqCtgy { get; set; }
		public bool PartOfUpDownBoqCtgy { get; set; }

		/// <summary>
		/// The OZ, ID and file strings keep their empty-string initializers here. Only the
		/// collections, flags and passed-in values are set explicitly.
		/// </summary>
		public InfoClass(LoadStatistics.LoadStatistics loadStatistics, VatRateCenter vatRatecenter, FileLoadedType requestLoaded, FileLoadedType offerLoaded, GAEBType requestGaebType) {
			this._loadStats = loadStatistics;

			this._allOzs = new List<string>();
			this._refIDs = new Dictionary<string, string>();
			this._inverseRefIDs = new Dictionary<string, string>();
			this._refIDPositionOZs = new Dictionary<string, string>();
			this._refIDPositionShortTexts = new Dictionary<string, string>();
			this._refIDPositionPrices = new Dictionary<string, PositionPrices>();
			this._allBoQCtgyPositionPrices = new List<PositionPrices>();
			this._allBoQCtgyPositionOZs = new List<string>();
			this._allPositionPricesIntercepted = false;
			this._markedPositionPrices = new List<PositionPrices>();
			this._markedPositionOZs = new List<string>();
			this._markedPositionPricesIntercepted = false;

			this._vatRateCenter = vatRatecenter;
			this.RequestLoaded = requestLoaded;
			this.OfferLoaded = offerLoaded;
			this.OfferLoadedIsOwn = null;
			this._gaebTypeOfRequest = requestGaebType;
			this._dp = tgAwardDP.Item31;
			this._dp86Bill = WinGAEBGlobals.LoadingEditableDA86 ? (bool?)false : null;
			this._conserveIDs = false;
			this._bidCommPermitted = null;
			#region guaranteeSplitPricesNotPossible
			this._priceSplitInfo = null;
			#endregion guaranteeSplitPricesNotPossible
			#region TopLevelHandling
			this._firstTopLevelItemFlag = (object)true;
			_topLevelAreLots = (object)false;
			#endregion TopLevelHandling
			this._twoDigitsEnforced = null;
			this.PartOfAlternativeBoqCtgy = false;
			this.PartOfUpDownBoqCtgy = false;
		}
		/// <summary>
		/// Dictionaries and the OZ list are shared, not cloned. For example, new InfoClass(parent,
		/// true) gets an empty OZ list of its own but still adds to the parent's RefIDs and price
		/// dictionaries. ID and ConserveIDs are not copied and fall back to "" and false.
		/// </summary>
		public InfoClass(InfoClass src, bool breakAllOz = false) {
			this._ozPart = src._ozPart;
			this._normalizedOzPart = src._normalizedOzPart;
			this._oz = src._oz;
			this.OzMask = src.OzMask;
			if (breakAllOz) {
				this._allOzs = new List<string>();
			}
			else {
				this._allOzs = src._allOzs;
			}
			this._file = src._file;
			// ElementType is reset rather than copied, so each child sets its own element type.
			this._elementType = DataElementType.None;
			this._refIDs = src._refIDs;
			this._inverseRefIDs = src._inverseRefIDs;
			this._loadStats = src._loadStats;
			this._refIDPositionPrices = src._refIDPositionPrices;
			this._refIDPositionOZs = src._refIDPositionOZs;
			this._refIDPositionShortTexts = src._refIDPositionShortTexts;
			// New lists mean each copy collects its own clipboard and marked-position data,
			// separate from its source.
			this._allBoQCtgyPositionPrices = new List<PositionPrices>();
			this._allBoQCtgyPositionOZs = new List<string>();
			this._allPositionPricesIntercepted = false;
			this._markedPositionPrices = new List<PositionPrices>();
			this._markedPositionOZs = new List<string>();
			this._markedPositionPricesIntercepted = false;
			this._vatRateCenter = src._vatRateCenter;
			this.RequestLoaded = src.RequestLoaded;
			this.OfferLoaded = src.OfferLoaded;
			this.OfferLoadedIsOwn = src.OfferLoadedIsOwn;
			this._gaebTypeOfRequest = src._gaebTypeOfRequest;
			this._dp = src._dp;
			this._dp86Bill = src._dp86Bill;
			this._bidCommPermitted = src._bidCommPermitted;
			#region guaranteeSplitPricesNotPossible
			this._priceSplitInfo = src._priceSplitInfo;
			#endregion guaranteeSplitPricesNotPossible
			#region TopLevelHandling
			this._firstTopLevelItemFlag = src._firstTopLevelItemFlag;
			_topLevelAreLots = src._topLevelAreLots;
			#endregion TopLevelHandling
			this._twoDigitsEnforced = src._twoDigitsEnforced;
			this.PartOfAlternativeBoqCtgy = src.PartOfAlternativeBoqCtgy;
			this.PartOfUpDownBoqCtgy = src.PartOfUpDownBoqCtgy;
			return;
		}
		private string _ozPart = "";
		private string _normalizedOzPart = "";
		private string _oz = "";
		private string _id = "";
		private string _file = "";
	} // end of class InfoClass
} // end of namespace WinGAEB
