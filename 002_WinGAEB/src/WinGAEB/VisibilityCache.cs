/*
 * Keeps one preset of four element-type masks for each Cache value: data elements, markup,
 * editable markup and contained editable markup. Each SingleVisibilityCache subclass writes its
 * four protected initial masks in its constructor and then calls ApplyDefaults, which copies them
 * into the public current masks; callers may edit the current masks and later restore the preset
 * with ApplyDefaults. Filters have no state of their own: IsFilterActive maps a single Filter flag
 * to one ContainsEditableMarkupElementType value and compares it with the current contained-markup
 * mask. VisibilityCache builds all nine presets once in its constructor and serves them by key.
 */
using System.Collections.Generic;
using WinGAEB.LoadStatistics;

namespace WinGAEB
{
    /// <summary>
    /// Pre-filled with one preset per Cache value except Unknown, so indexing it with Cache.Unknown
    /// throws KeyNotFoundException; each preset's CacheType equals the key it is stored under.
    /// </summary>
    public class VisibilityCache : Dictionary<SingleVisibilityCache.Cache, SingleVisibilityCache>
    {
        #region Public member functions
        /// <summary>
        /// Nine Add calls cover the nine non-Unknown Cache values; Dictionary.Add throws on a
        /// duplicate key, so each key may appear only once here. Each preset has already run
        /// ApplyDefaults in its own constructor, so its current masks are filled as soon as it is
        /// stored.
        /// </summary>
        public VisibilityCache()
        {
            Add(SingleVisibilityCache.Cache.All, new AllVisibilityCache());
            Add(SingleVisibilityCache.Cache.AllElementsNoDetails, new AllElementsNoDetailsVisibilityCache());
            Add(SingleVisibilityCache.Cache.AllElementsNoDetailsPlus, new AllElementsNoDetailsPlusVisibilityCache());
            Add(SingleVisibilityCache.Cache.Grouping, new GroupingVisibilityCache());
            Add(SingleVisibilityCache.Cache.PositionList, new PositionListVisibilityCache());
            Add(SingleVisibilityCache.Cache.PositionListPlus, new PositionListPlusVisibilityCache());
            Add(SingleVisibilityCache.Cache.EndCompilation, new EndCompilationVisibilityCache());
            Add(SingleVisibilityCache.Cache.BidUpDown, new BidUpDownVisibilityCache());
            Add(SingleVisibilityCache.Cache.Temporary, new TemporaryVisibilityCache());
        }
        #endregion
    }

    /// <summary>
    /// The base for the presets: it stores the Cache kind, two sets of four masks (initial and
    /// current) and a per-instance table that maps each single Filter flag to the contained-markup
    /// value standing for it.
    /// </summary>
    public abstract class SingleVisibilityCache
    {
        #region Public properties
        /// <summary>
        /// Identifies a preset; Unknown is 0 and has no entry in VisibilityCache, and the other
        /// values follow as 1 to 9 in the order shown.
        /// </summary>
        public enum Cache
        {
            Unknown = 0,
            All,
            AllElementsNoDetails,
            AllElementsNoDetailsPlus,
            Grouping,
            PositionList,
            PositionListPlus,
            EndCompilation,
            BidUpDown,
            Temporary
        }

        /// <summary>
        /// Bit values so filters can be combined, but only the three single flags are keys in
        /// _filterTrigger, so only they can map to a specific state in IsFilterActive.
        /// </summary>
        [System.Flags]
        public enum Filter
        {
            None = 0x00,
            OpenEntries = 0x01,
            BidderDataIndex = 0x02,
            FilledEntries = 0x04
        }

        public SingleVisibilityCache.Cache CacheType { get { return _cacheType; } }
        /// <summary>
        /// An exact-equality test: a filter counts as active only when
        /// ContainsEditableMarkupElementType holds exactly the value mapped to it, so a state that
        /// ORs that value with other flags, such as the combined presets set below, does not count.
        /// </summary>
        public bool IsFilterActive(Filter filter)
        {
            var desiredState = ContainsEditableMarkupElementType.Unknown;
            // For None or a combination such as OpenEntries | FilledEntries there is no entry, and
            // TryGetValue then overwrites the Unknown start value with the enum's zero value, so
            // the result becomes whether the current mask equals that zero value.
            _filterTrigger.TryGetValue(filter, out desiredState);
            return ContainsEditableMarkupElementType == desiredState;
        }

        /// <summary>
        /// Read-only presets fixed by each subclass constructor; they stay unchanged while the
        /// current masks below are edited.
        /// </summary>
        public DataElementType InitialDataElementType { get { return _initialDataElementType; } }
        public MarkupElementType InitialMarkupElementType { get { return _initialMarkupElementType; } }
        public EditableMarkupElementType InitialEditableMarkupElementType { get { return _initialEditableMarkupElementType; } }
        public ContainsEditableMarkupElementType InitialContainsEditableMarkupElementType { get { return _initialContainsEditableMarkupElementType; } }

        /// <summary>
        /// The current masks, settable by callers; ApplyDefaults sets them back to the Initial
        /// values.
        /// </summary>
        public DataElementType DataElementType { get { return _dataElementType; } set { _dataElementType = value; } }
        public MarkupElementType MarkupElementType { get { return _markupElementType; } set { _markupElementType = value; } }
        public EditableMarkupElementType EditableMarkupElementType { get { return _editableMarkupElementType; } set { _editableMarkupElementType = value; } }
        public ContainsEditableMarkupElementType ContainsEditableMarkupElementType { get { return _containsEditableMarkupElementType; } set { _containsEditableMarkupElementType = value; } }
        #endregion

        #region Public member functions
        /// <summary>
        /// Runs before the subclass constructor body, so the filter table exists but every mask
        /// still holds its enum's zero value until the subclass sets its initial masks and calls
        /// ApplyDefaults.
        /// </summary>
        public SingleVisibilityCache(Cache cacheType)
        {
            _cacheType = cacheType;

            // IsFilterActive reports a filter as on only after ContainsEditableMarkupElementType
            // has been set to the matching value here, which replaces the preset's combined value
            // until ApplyDefaults restores it.
            _filterTrigger.Add(Filter.OpenEntries, ContainsEditableMarkupElementType.OpenEntries);
            _filterTrigger.Add(Filter.BidderDataIndex, ContainsEditableMarkupElementType.BidderDataIndex);
            _filterTrigger.Add(Filter.FilledEntries, ContainsEditableMarkupElementType.FilledEntries);
        }

        /// <summary>
        /// Copies all four initial masks into the current ones, undoing any caller change and any
        /// filter value held in ContainsEditableMarkupElementType. Subclasses must assign their
        /// initial masks before calling it, or the current masks receive the zero values.
        /// </summary>
        public void ApplyDefaults()
        {
            DataElementType = _initialDataElementType;
            MarkupElementType = _initialMarkupElementType;
            EditableMarkupElementType = _initialEditableMarkupElementType;
            ContainsEditableMarkupElementType = _initialContainsEditableMarkupElementType;
        }
        #endregion

        #region Class members
        /// <summary>
        /// Set once in the constructor and never changed afterwards.
        /// </summary>
        private SingleVisibilityCache.Cache _cacheType;

        /// <summary>
        /// Protected so subclass constructors can assign them directly; outside code can only read
        /// the initial masks through the getters above.
        /// </summary>
        protected DataElementType _initialDataElementType;
        protected MarkupElementType _initialMarkupElementType;
        protected EditableMarkupElementType _initialEditableMarkupElementType;
        protected ContainsEditableMarkupElementType _initialContainsEditableMarkupElementType;
        protected bool _initialOpenItemsFilter;
        protected bool _initialBidderTextsFilter;
        protected DataElementType _dataElementType;
        protected MarkupElementType _markupElementType;
        protected EditableMarkupElementType _editableMarkupElementType;
        protected ContainsEditableMarkupElementType _containsEditableMarkupElementType;

        /// <summary>
        /// Gets exactly three entries in the base constructor; Filter.None and combined flags have
        /// none.
        /// </summary>
        private Dictionary<Filter, ContainsEditableMarkupElementType> _filterTrigger =
            new Dictionary<Filter, ContainsEditableMarkupElementType>();
        #endregion
    }

    /// <summary>
    /// An empty preset: no data elements, no markup, NotEditable and contained markup Unknown
    /// instead of the flag combinations the other presets use.
    /// </summary>
    public class TemporaryVisibilityCache : SingleVisibilityCache
    {
        #region Public member functions
        public TemporaryVisibilityCache()
            : base(Cache.Temporary)
        {
            _initialDataElementType = DataElementType.None;
            _initialMarkupElementType = MarkupElementType.None;
            _initialEditableMarkupElementType = EditableMarkupElementType.NotEditable;
            _initialContainsEditableMarkupElementType = ContainsEditableMarkupElementType.Unknown;

            // Called last, as in every preset, so the current masks start as these empty values.
            ApplyDefaults();
        }
        #endregion
    }

    public class AllVisibilityCache : SingleVisibilityCache
    {
        #region Public member functions
        public AllVisibilityCache()
            : base(Cache.All)
        {
             // The only preset that includes Preface; Trailer appears in just one other preset,
             // EndCompilation.
             _initialDataElementType = DataElementType.Position
                                        | DataElementType.Structure
                                        | DataElementType.TopStructure
                                        | DataElementType.HeaderInfo
                                        | DataElementType.Preface
                                        | DataElementType.Trailer
                                        | DataElementType.StructureRemark
                                        | DataElementType.LotGrp;

            // The detailed markup set, identical to BidUpDown's; the NoDetails, Grouping and
            // PositionList presets use only OutlineText and TotalsSum.
            _initialMarkupElementType = MarkupElementType.CompleteText
                                        | MarkupElementType.UPCompX
                                        | MarkupElementType.ItemType
                                        | MarkupElementType.QtySplit
                                        | MarkupElementType.CtlgNo
                                        | MarkupElementType.OutlineTextMulti
                                        | MarkupElementType.TotalsSum
                                        | MarkupElementType.CompleteTextUnswitched;

            // Leaves out EmptyBidderComment and EmptyDiscount; the same six flags recur in
            // AllElementsNoDetails, Grouping and BidUpDown.
            _initialEditableMarkupElementType = EditableMarkupElementType.FilledBidderComment 
                                        | EditableMarkupElementType.FilledDiscount
                                        | EditableMarkupElementType.EmptyPrice 
                                        | EditableMarkupElementType.FilledPrice
                                        | EditableMarkupElementType.EmptyBidderComplement
                                        | EditableMarkupElementType.FilledBidderComplement;

            // All eight contained-markup flags; every preset except BidUpDown and Temporary uses
            // this same full set.
            _initialContainsEditableMarkupElementType = ContainsEditableMarkupElementType.ContainsEmptyBidderComment
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComment
                                        | ContainsEditableMarkupElementType.ContainsEmptyPrice
                                        | ContainsEditableMarkupElementType.ContainsFilledPrice
                                        | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkup
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;

            // Must follow the four assignments so the current masks receive these values.
            ApplyDefaults();
        }
        #endregion
    }

    public class AllElementsNoDetailsVisibilityCache : SingleVisibilityCache
    {
        #region Public member functions
        public AllElementsNoDetailsVisibilityCache()
            : base(Cache.AllElementsNoDetails)
        {
            // The same data set as All without HeaderInfo, Preface and Trailer.
            _initialDataElementType = DataElementType.Position
                                        | DataElementType.Structure
                                        | DataElementType.TopStructure
                                        | DataElementType.StructureRemark
                                        | DataElementType.LotGrp;

            // Only outline text and totals, in place of All's complete text and detail markup.
            _initialMarkupElementType = MarkupElementType.OutlineText
                                        | MarkupElementType.TotalsSum;

            _initialEditableMarkupElementType = EditableMarkupElementType.FilledBidderComment 
                                        | EditableMarkupElementType.FilledDiscount
                                        | EditableMarkupElementType.EmptyPrice 
                                        | EditableMarkupElementType.FilledPrice
                                        | EditableMarkupElementType.EmptyBidderComplement
                                        | EditableMarkupElementType.FilledBidderComplement;

            _initialContainsEditableMarkupElementType = ContainsEditableMarkupElementType.ContainsEmptyBidderComment
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComment
                                        | ContainsEditableMarkupElementType.ContainsEmptyPrice
                                        | ContainsEditableMarkupElementType.ContainsFilledPrice
                                        | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkup
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;

            ApplyDefaults();
        }
        #endregion
    }

    public class AllElementsNoDetailsPlusVisibilityCache : SingleVisibilityCache
    {
        #region Public member functions
        public AllElementsNoDetailsPlusVisibilityCache()
            : base(Cache.AllElementsNoDetailsPlus)
        {
            // Adds HeaderInfo to the AllElementsNoDetails data set, which makes it equal to
            // BidUpDown's data set.
            _initialDataElementType = DataElementType.Position
                                        | DataElementType.Structure
                                        | DataElementType.TopStructure
                                        | DataElementType.HeaderInfo
                                        | DataElementType.StructureRemark
                                        | DataElementType.LotGrp;

            _initialMarkupElementType = MarkupElementType.OutlineText
                                        | MarkupElementType.TotalsSum;

            // Differs from AllElementsNoDetails by adding EmptyBidderComment and dropping both
            // bidder complement flags.
            _initialEditableMarkupElementType = EditableMarkupElementType.EmptyBidderComment 
                                        | EditableMarkupElementType.FilledBidderComment 
                                        | EditableMarkupElementType.FilledDiscount
                                        | EditableMarkupElementType.EmptyPrice 
                                        | EditableMarkupElementType.FilledPrice;

            _initialContainsEditableMarkupElementType = ContainsEditableMarkupElementType.ContainsEmptyBidderComment
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComment
                                        | ContainsEditableMarkupElementType.ContainsEmptyPrice
                                        | ContainsEditableMarkupElementType.ContainsFilledPrice
                                        | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkup
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
            ApplyDefaults();
        }
        #endregion
    }


    public class GroupingVisibilityCache : SingleVisibilityCache
    {
        #region Public member functions
        public GroupingVisibilityCache()
            : base(Cache.Grouping)
        {
            // Structure levels only; apart from Temporary, Grouping and EndCompilation are the
            // presets without Position.
            _initialDataElementType = DataElementType.Structure
                                        | DataElementType.TopStructure;

            _initialMarkupElementType = MarkupElementType.OutlineText
                                        | MarkupElementType.TotalsSum;

            _initialEditableMarkupElementType = EditableMarkupElementType.FilledBidderComment 
                                        | EditableMarkupElementType.FilledDiscount
                                        | EditableMarkupElementType.EmptyPrice 
                                        | EditableMarkupElementType.FilledPrice
                                        | EditableMarkupElementType.EmptyBidderComplement
                                        | EditableMarkupElementType.FilledBidderComplement;

            _initialContainsEditableMarkupElementType = ContainsEditableMarkupElementType.ContainsEmptyBidderComment
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComment
                                        | ContainsEditableMarkupElementType.ContainsEmptyPrice
                                        | ContainsEditableMarkupElementType.ContainsFilledPrice
                                        | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkup
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
            ApplyDefaults();
        }
        #endregion
    }

    public class PositionListVisibilityCache : SingleVisibilityCache
    {
        #region Public member functions
        public PositionListVisibilityCache()
            : base(Cache.PositionList)
        {
            // Positions only, the reverse of Grouping's data set.
            _initialDataElementType = DataElementType.Position;

            _initialMarkupElementType = MarkupElementType.OutlineText
                                        | MarkupElementType.TotalsSum;

            // Only the two price flags are editable in this preset.
            _initialEditableMarkupElementType = EditableMarkupElementType.EmptyPrice 
                                        | EditableMarkupElementType.FilledPrice;

            _initialContainsEditableMarkupElementType = ContainsEditableMarkupElementType.ContainsEmptyBidderComment
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComment
                                        | ContainsEditableMarkupElementType.ContainsEmptyPrice
                                        | ContainsEditableMarkupElementType.ContainsFilledPrice
                                        | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkup
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
            ApplyDefaults();
        }
        #endregion
    }

    public class PositionListPlusVisibilityCache : SingleVisibilityCache
    {
        #region Public member functions
        public PositionListPlusVisibilityCache()
            : base(Cache.PositionListPlus)
        {
            // The same data and markup masks as PositionList.
            _initialDataElementType = DataElementType.Position;

            _initialMarkupElementType = MarkupElementType.OutlineText
                                        | MarkupElementType.TotalsSum;

            // Adds empty and filled bidder comments to PositionList's two price flags.
            _initialEditableMarkupElementType = EditableMarkupElementType.EmptyBidderComment 
                                        | EditableMarkupElementType.FilledBidderComment 
                                        | EditableMarkupElementType.EmptyPrice 
                                        | EditableMarkupElementType.FilledPrice;

            _initialContainsEditableMarkupElementType = ContainsEditableMarkupElementType.ContainsEmptyBidderComment
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComment
                                        | ContainsEditableMarkupElementType.ContainsEmptyPrice
                                        | ContainsEditableMarkupElementType.ContainsFilledPrice
                                        | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkup
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
            ApplyDefaults();
        }
        #endregion
    }

    public class EndCompilationVisibilityCache : SingleVisibilityCache
    {
        #region Public member functions
        public EndCompilationVisibilityCache()
            : base(Cache.EndCompilation)
        {
            // Structure, TopStructure and Trailer, with no positions.
            _initialDataElementType = DataElementType.Structure
                                        | DataElementType.TopStructure
                                        | DataElementType.Trailer;

            // The only preset that pairs CompleteText with OutlineText.
            _initialMarkupElementType = MarkupElementType.CompleteText
                                        | MarkupElementType.OutlineText
                                        | MarkupElementType.TotalsSum
                                        | MarkupElementType.CompleteTextUnswitched;

            // The only preset that includes EmptyDiscount; otherwise it holds the same six flags
            // as All.
            _initialEditableMarkupElementType = EditableMarkupElementType.FilledBidderComment 
                                        | EditableMarkupElementType.EmptyDiscount
                                        | EditableMarkupElementType.FilledDiscount
                                        | EditableMarkupElementType.EmptyPrice 
                                        | EditableMarkupElementType.FilledPrice
                                        | EditableMarkupElementType.EmptyBidderComplement
                                        | EditableMarkupElementType.FilledBidderComplement;

            _initialContainsEditableMarkupElementType = ContainsEditableMarkupElementType.ContainsEmptyBidderComment
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComment
                                        | ContainsEditableMarkupElementType.ContainsEmptyPrice
                                        | ContainsEditableMarkupElementType.ContainsFilledPrice
                                        | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkup
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
            ApplyDefaults();
        }
        #endregion
    }

    public class BidUpDownVisibilityCache : SingleVisibilityCache
    {
        #region Public member functions
        public BidUpDownVisibilityCache()
            : base(Cache.BidUpDown)
        {
            // The same data set as AllElementsNoDetailsPlus; compared with All it drops Preface
            // and Trailer.
            _initialDataElementType = DataElementType.Position
                                        | DataElementType.Structure
                                        | DataElementType.TopStructure
                                        | DataElementType.HeaderInfo
                                        | DataElementType.StructureRemark
                                        | DataElementType.LotGrp;

            // The same markup mask as All.
            _initialMarkupElementType = MarkupElementType.CompleteText
                                        | MarkupElementType.UPCompX
                                        | MarkupElementType.ItemType
                                        | MarkupElementType.QtySplit
                                        | MarkupElementType.CtlgNo
                                        | MarkupElementType.OutlineTextMulti
                                        | MarkupElementType.TotalsSum
                                        | MarkupElementType.CompleteTextUnswitched;

            _initialEditableMarkupElementType = EditableMarkupElementType.FilledBidderComment 
                                        | EditableMarkupElementType.FilledDiscount
                                        | EditableMarkupElementType.EmptyPrice 
                                        | EditableMarkupElementType.FilledPrice
                                        | EditableMarkupElementType.EmptyBidderComplement
                                        | EditableMarkupElementType.FilledBidderComplement;

            // A reduced contained-markup set: both bidder comment flags and
            // ContainsNoEditableMarkup are left out, keeping five of the eight flags the other
            // presets use.
            _initialContainsEditableMarkupElementType = ContainsEditableMarkupElementType.ContainsEmptyPrice
                                        | ContainsEditableMarkupElementType.ContainsFilledPrice
                                        | ContainsEditableMarkupElementType.ContainsEmptyBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsFilledBidderComplement
                                        | ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;

            ApplyDefaults();
        }
        #endregion
    }
}
