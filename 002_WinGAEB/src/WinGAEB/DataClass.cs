/*
 * Nodes of the display tree that keep running totals for everything below them. Each node owns an
 * AccumulatedPrices object that is subscribed to its children's ones, so a price change climbs up
 * the parent chain. Position counts and open-input counts are recomputed on every read, and
 * changes to them are announced on the node and all its ancestors. Document-wide state (Edited,
 * CurrentlyHighlighted) lives on the root and is reached through Root from any node. Children must
 * be attached through AddChild or AddChildBeforeLast, because only that path sets the parent link
 * and the price subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;

namespace WinGAEB
{
    /// <summary>
    /// Ein Knoten des Anzeigebaumes (Kopfdaten, LV-Gruppe, Position, Text ...). Die GAEB-Klassen bauen den Baum
    /// (IXml2Tree.UpdateTree); der Wurzelknoten ist der DataContext des Datenhandlers.
    /// </summary>
    public class DataClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Die Werte von DataPos.POS_FLAG_TYPE; die GAEB-Klassen setzen sie über DataClass.POS_FLAG_TYPE.
        /// </summary>
        [Flags]
        public enum POS_FLAG_TYPE
        {
            /// <summary>
            /// Each value is a single bit, so one position can carry several at once, e.g.
            /// MarkupPosition | OptionalwPrice = 0x3.
            /// </summary>
            None = 0x0,
            MarkupPosition = 0x1,
            OptionalwPrice = 0x2,
            OptionalwoPrice = 0x4,
            SumDescription = 0x8,
            SubDescription = 0x10,
            BTE = 0x20,
            QTD = 0x40,
            QSP = 0x80,
            PSP = 0x100,
            BasePosition = 0x200,
            AlternPosition = 0x400
        }

        /// <summary>
        /// typeSplit: Tabellen mit Zeilen verschiedenen Typs teilen; sizeSplit: Tabellen unabhängig vom Typ der Zeilen teilen.
        /// </summary>
        [Flags]
        public enum SplitParam
        {
            /// <summary>
            /// Both bits may be combined (0x3); none disables splitting.
            /// </summary>
            none = 0x0,
            typeSplit = 0x1,
            sizeSplit = 0x2
        }

        /// <summary>
        /// Shared by all nodes and advanced with Interlocked.Increment, so every node of the
        /// process gets its own number; the first node created is "DC1".
        /// </summary>
        private static int _idCounter = 0;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Consulted by ContainedEditType; a non-empty result of this delegate is merged into the
        /// node's own flags.
        /// </summary>
        public ContainsEditableMarkupElementGroup.GetterType GetGroupType = null;

        private readonly string _id;
        private readonly VatRateCenter _vatRateCenter;
        private readonly AccumulatedPrices _sumPrice;
        /// <summary>
        /// Adding directly through Children skips the parent link and the price subscription that
        /// InsertChild sets up.
        /// </summary>
        private readonly ObservableCollection<DataClass> _children = new ObservableCollection<DataClass>();
        private DataClass _parent;
        private string _name;
        private MarkupElement _markup;
        private MarkupElement _footerMarkup;
        private PositionPrices _ownPrices;
        private ContainsEditableMarkupElementType _containedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkup;
        /// <summary>
        /// Counts for this node alone; OpenFillableItems and Positions add the children's values on
        /// top.
        /// </summary>
        private int _ownOpenFillableItems;
        private int _ownPositions;
        private bool _visible = true;
        /// <summary>
        /// Only the root's values are used; Edited and CurrentlyHighlighted always read and write
        /// them through Root.
        /// </summary>
        private bool _isExpanded;
        private bool _edited;
        private ContentBlock _currentlyHighlighted;

        public DataClass(VatRateCenter vatRateCenter)
        {
            _id = "DC" + Interlocked.Increment(ref _idCounter);
            _vatRateCenter = vatRateCenter;
            _sumPrice = new AccumulatedPrices(vatRateCenter);
            // The node's displayed tree sum and running total are refreshed whenever its
            // accumulated result changes.
            _sumPrice.CallOnChangeResult += delegate(DoubleDecimal oldValue, DoubleDecimal newValue)
            {
                NotifyPropertyChanged("SumPriceTreePriceNetAsString");
                NotifyPropertyChanged("UpToHereString");
            };
        }

        #region identification and texts
        public string ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public string Oz { get; set; }
        public string GaebId { get; set; }
        public string WicNo { get; set; }
        public string StlNumber { get; set; }
        public GenericOz GenericOz { get; set; }
        public NodeType Type { get; set; }
        public DataElementType ElementType { get; set; }
        public POS_FLAG_TYPE PosFlags { get; set; }
        public string ShortTextString { get; set; }
        public string LongTextString { get; set; }
        public MarkupElement ShortTextMarkup { get; set; }
        public MarkupElement LongTextMarkup { get; set; }
        public GaebXmlData.tgItem MyItem { get; set; }
        public GaebXmlData.tgRemark MyRemark { get; set; }
        public GaebXmlData.tgPerfDescr MyPerfDescr { get; set; }

        /// <summary>
        /// Der Knoten zählt nicht als Behälter, obwohl er Kinder hat (Position mit Unterbeschreibungen).
        /// </summary>
        public bool SuppressContainerProperty { get; set; }

        public bool IsPosition
        {
            get { return Type == NodeType.Position; }
        }

        public bool IsPositionOrOtherEditable
        {
            get { return Type == NodeType.Position || Type == NodeType.OtherEditable; }
        }
        #endregion

        #region markup
        public MarkupElement Markup
        {
            get { return _markup; }
            set { _markup = AttachMarkup(value); }
        }

        public MarkupElement FooterMarkup
        {
            get { return _footerMarkup; }
            set { _footerMarkup = AttachMarkup(value); }
        }

        public ContentBlock TopContentBlock
        {
            get
            {
                // The header markup wins; the footer markup is used only when the node has no
                // header markup.
                MarkupElement top = _markup ?? _footerMarkup;
                return top != null ? top.MyContentBlock : null;
            }
        }

        /// <summary>
        /// Sets the back-link to this node and creates a content block only if the markup has none
        /// yet, so an existing block is kept; null passes through unchanged.
        /// </summary>
        private MarkupElement AttachMarkup(MarkupElement markup)
        {
            if (markup != null)
            {
                markup.DataParent = this;
                if (markup.MyContentBlock == null) markup.MyContentBlock = new ContentBlock(this);
            }
            return markup;
        }
        #endregion

        #region tree
        public ObservableCollection<DataClass> Children
        {
            get { return _children; }
        }

        public DataClass Root
        {
            get
            {
                // Walks the parent links, so the cost grows with the node's depth.
                DataClass root = this;
                while (root._parent != null) root = root._parent;
                return root;
            }
        }

        /// <summary>
        /// Tiefe im Baum: die Wurzel hat 0, ihre Kinder 1 ...
        /// </summary>
        public int Level
        {
            // Computed recursively on each read, e.g. a grandchild of the root: root 0, child 1,
            // grandchild 2.
            get { return _parent == null ? 0 : _parent.Level + 1; }
        }

        public void AddChild(DataClass child)
        {
            InsertChild(_children.Count, child);
        }

        public void AddChildBeforeLast(DataClass child)
        {
            // Keeps the current last child last: with three children the new one goes to index 2;
            // with none, Math.Max turns -1 into 0.
            InsertChild(Math.Max(_children.Count - 1, 0), child);
        }

        public DataClass GetLastChild()
        {
            return _children.Count > 0 ? _children[_children.Count - 1] : null;
        }

        private void InsertChild(int index, DataClass child)
        {
            // The parent link is set first so that NotifyUpwards below reaches this node's
            // ancestors.
            child._parent = this;
            _children.Insert(index, child);
            // The child's existing discounted total is booked as a change from zero, because the
            // subscription on the next line only sees later changes.
            _sumPrice.ApplyChildPriceChange(new DoubleDecimal(), child._sumPrice.TreePriceDiscounted);
            child._sumPrice.CallOnChangeResult += _sumPrice.ApplyChildPriceChange;
            // Raised on this node and every ancestor, since their recursive counts now include the
            // new child.
            NotifyUpwards("Positions");
            NotifyUpwards("OpenFillableItems");
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    NotifyPropertyChanged("IsExpanded");
                }
            }
        }

        public void ExpandAll()
        {
            IsExpanded = true;
            // Expands this node before its children, down the whole subtree.
            foreach (DataClass child in _children) child.ExpandAll();
        }

        /// <summary>
        /// Knoten zuklappen, unter denen nur noch Blätter (Positionen, Texte) hängen.
        /// </summary>
        public void CollapseLeafs()
        {
            // Non-leaf children are collapsed recursively first; this node itself is collapsed
            // only when all its children are leaves, which includes having none.
            bool onlyLeafs = true;
            foreach (DataClass child in _children)
            {
                if (!child.IsLeaf)
                {
                    onlyLeafs = false;
                    child.CollapseLeafs();
                }
            }
            // The root has no parent and is never collapsed here.
            if (_parent != null && onlyLeafs) IsExpanded = false;
        }

        private bool IsLeaf
        {
            // A position whose sub-descriptions hang below it counts as a leaf when
            // SuppressContainerProperty is set.
            get { return _children.Count == 0 || SuppressContainerProperty; }
        }
        #endregion

        #region prices
        public VatRateCenter VatRateCenter
        {
            get { return _vatRateCenter; }
        }

        public BidirectionalMarkupElement VatRateDisplay { get; set; }

        public PositionPrices OwnPrices
        {
            get { return _ownPrices; }
            set
            {
                // The old price object is unsubscribed first so that it no longer writes into this
                // node's sum.
                if (_ownPrices != null) _ownPrices.FunctionToCallOnChangeTotal -= _sumPrice.SetOwnPrice;
                _ownPrices = value;
                if (_ownPrices != null)
                {
                    _ownPrices.FunctionToCallOnChangeTotal += _sumPrice.SetOwnPrice;
                    // The current price is pushed at once; the subscription alone would only
                    // report later changes.
                    _sumPrice.SetOwnPrice(new DoubleDecimal(_ownPrices.SumPrice, _ownPrices.VAT));
                }
            }
        }

        /// <summary>
        /// Die Preise des Knotens mit allem darunter (Summe, Nachlass, MwSt.).
        /// </summary>
        public AccumulatedPrices SumPrice
        {
            get { return _sumPrice; }
        }

        public string SumPriceTreePriceNetAsString
        {
            // Uses the discounted tree price, i.e. this node together with everything below it.
            get { return string.Format(MarkupElement.DEFAULT_NUMBER_FORMAT_STRING, _sumPrice.TreePriceDiscounted.NetSum); }
        }

        /// <summary>
        /// Summe aller Preise vom Anfang des Dokumentes bis einschließlich dieses Knotens.
        /// </summary>
        public string UpToHereString
        {
            get
            {
                decimal sum = 0;
                // Searches the whole tree from the root on every read, so the cost grows with the
                // size of the document.
                Root.SumUpTo(this, ref sum);
                return string.Format(MarkupElement.DEFAULT_NUMBER_FORMAT_STRING, sum);
            }
        }

        /// <summary>
        /// Pre-order walk that adds only each node's own price, so no subtree is counted twice; it
        /// returns true once last has been summed, which stops the walk. A node's children are
        /// summed before it compares itself with last, so a group includes its contents. Example:
        /// root 0 with child A 10 (which has child A1 5) and child B 7: up to A gives 15, up to B
        /// gives 22. If last is not in the tree, everything is summed.
        /// </summary>
        private bool SumUpTo(DataClass last, ref decimal sum)
        {
            sum += _sumPrice.OwnPrice.NetSum;
            foreach (DataClass child in _children)
            {
                if (child.SumUpTo(last, ref sum)) return true;
            }
            return this == last;
        }

        /// <summary>
        /// Mehrwertsteuer der Position zwischen vollem und ermäßigtem Satz umschalten.
        /// </summary>
        public void VatButtonPressed()
        {
            // Nodes without own prices ignore the button.
            if (_ownPrices == null) return;
            // Low becomes Standard; any other level becomes Low.
            _ownPrices.VAT = _ownPrices.VAT == VatLevel.Low ? VatLevel.Standard : VatLevel.Low;
            if (VatRateDisplay != null && _vatRateCenter != null)
            {
                // The display shows the rate that matches the new level and is skipped when there
                // is no display or no rate center.
                double? rate = _ownPrices.VAT == VatLevel.Low ? _vatRateCenter.LowVatRate : _vatRateCenter.HighVatRate;
                VatRateDisplay.SetContent((decimal?)rate);
            }
            // The document is marked as changed even when no display was updated.
            Edited = true;
        }
        #endregion

        #region fillable items
        public int OwnFillableItems { get; set; }

        public int OwnOpenFillableItems
        {
            get { return _ownOpenFillableItems; }
            // Nothing is raised when the value is unchanged; otherwise the change is announced on
            // all ancestors, whose totals include this value.
            set
            {
                if (_ownOpenFillableItems != value)
                {
                    _ownOpenFillableItems = value;
                    NotifyUpwards("OpenFillableItems");
                }
            }
        }

        public int OwnPositions
        {
            get { return _ownPositions; }
            set
            {
                if (_ownPositions != value)
                {
                    _ownPositions = value;
                    NotifyUpwards("Positions");
                }
            }
        }

        public int OpenFillableItems
        {
            get
            {
                // Recomputed recursively on every read; no total is cached.
                int result = _ownOpenFillableItems;
                foreach (DataClass child in _children) result += child.OpenFillableItems;
                return result;
            }
        }

        public int Positions
        {
            get
            {
                int result = _ownPositions;
                foreach (DataClass child in _children) result += child.Positions;
                return result;
            }
        }
        #endregion

        #region editable content
        public ContainsEditableMarkupElementType ContainedEditTypeRaw
        {
            get { return _containedEditType; }
            set { _containedEditType = value; }
        }

        /// <summary>
        /// Welche Eingaben der Knoten enthält, mit ihrem aktuellen Stand (leer/gefüllt) und dem seiner Gruppe.
        /// </summary>
        public ContainsEditableMarkupElementType ContainedEditType
        {
            get
            {
                // Starts from the stored flags and replaces each "empty" flag with the current
                // state of the inputs.
                ContainsEditableMarkupElementType result = _containedEditType;
                EditableMarkupElementType markupTypes = ContainedEditableMarkupTypes();
                // A price counts as filled when the node has fillable items and none of them is
                // open, e.g. OwnFillableItems 1 and open 0 turns ContainsEmptyPrice into
                // ContainsFilledPrice.
                if ((result & ContainsEditableMarkupElementType.ContainsEmptyPrice) != 0
                    && OwnFillableItems > 0 && _ownOpenFillableItems == 0)
                {
                    result = (result & ~ContainsEditableMarkupElementType.ContainsEmptyPrice) | ContainsEditableMarkupElementType.ContainsFilledPrice;
                }
                if ((result & ContainsEditableMarkupElementType.ContainsEmptyBidderComment) != 0
                    && IsFilled(markupTypes, EditableMarkupElementType.EmptyBidderComment, EditableMarkupElementType.FilledBidderComment))
                {
                    result = (result & ~ContainsEditableMarkupElementType.ContainsEmptyBidderComment) | ContainsEditableMarkupElementType.ContainsFilledBidderComment;
                }
                if ((result & ContainsEditableMarkupElementType.ContainsEmptyBidderComplement) != 0)
                {
                    // The stored empty flag is removed and replaced by the filled, empty or
                    // no-input result of the helper.
                    result = (result & ~ContainsEditableMarkupElementType.ContainsEmptyBidderComplement) | GetContainedEditTypeBidderComplement();
                }
                // The group's state is added on top, so a node can also be shown under the filter
                // that matches its group.
                if (GetGroupType != null)
                {
                    ContainsEditableMarkupElementType groupType = GetGroupType();
                    if (groupType != ContainsEditableMarkupElementType.ContainsNoEditableMarkup)
                    {
                        result = (result & ~ContainsEditableMarkupElementType.ContainsNoEditableMarkup) | groupType;
                    }
                }
                return result;
            }
            // Writes the stored flags, the same field as ContainedEditTypeRaw.
            set { _containedEditType = value; }
        }

        /// <summary>
        /// Stand der Bieterergänzungen dieses Knotens (leer oder gefüllt); ohne Bieterergänzung: keine Eingabe.
        /// </summary>
        public ContainsEditableMarkupElementType GetContainedEditTypeBidderComplement()
        {
            // Uses the stored flags, so it answers ContainsNoEditableMarkup for nodes that never
            // had a bidder complement.
            if ((_containedEditType & ContainsEditableMarkupElementType.ContainsEmptyBidderComplement) == 0)
                return ContainsEditableMarkupElementType.ContainsNoEditableMarkup;
            if (IsFilled(ContainedEditableMarkupTypes(), EditableMarkupElementType.EmptyBidderComplement, EditableMarkupElementType.FilledBidderComplement))
                return ContainsEditableMarkupElementType.ContainsFilledBidderComplement;
            return ContainsEditableMarkupElementType.ContainsEmptyBidderComplement;
        }

        private static bool IsFilled(EditableMarkupElementType markupTypes, EditableMarkupElementType empty, EditableMarkupElementType filled)
        {
            // Filled only when at least one filled element exists and no empty one is left; one
            // filled and one empty comment count as not filled.
            return (markupTypes & filled) != 0 && (markupTypes & empty) == 0;
        }

        private EditableMarkupElementType ContainedEditableMarkupTypes()
        {
            EditableMarkupElementType result = EditableMarkupElementType.NotEditable;
            // Combines the header and footer markup; with neither, the result is NotEditable.
            if (_markup != null) result |= _markup.ContainedEditableMarkupTypes();
            if (_footerMarkup != null) result |= _footerMarkup.ContainedEditableMarkupTypes();
            return result;
        }

        /// <summary>
        /// Geändert seit dem Laden oder Speichern (gilt für das ganze Dokument und wird an der Wurzel geführt).
        /// </summary>
        public bool Edited
        {
            // Every node reads and writes the root's flag, so one edit anywhere marks the whole
            // document.
            get { return Root._edited; }
            set
            {
                DataClass root = Root;
                if (root._edited != value)
                {
                    root._edited = value;
                    // The notification is raised on the root only; bindings need to observe the
                    // root.
                    root.NotifyPropertyChanged("Edited");
                }
            }
        }

        /// <summary>
        /// Eine Eingabe im Markup dieses Knotens wurde geändert.
        /// </summary>
        internal void MarkupEdited()
        {
            // Header markup first, footer as fallback, matching TopContentBlock.
            MarkupElement markup = _markup ?? _footerMarkup;
            if (OwnFillableItems > 0 && markup != null)
            {
                // Only nodes with fillable items are counted, and at most one open item per node:
                // 1 while the content is invalid, 0 once it is valid.
                OwnOpenFillableItems = markup.ContentIsValid ? 0 : 1;
            }
            Edited = true;
        }
        #endregion

        #region view
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    NotifyPropertyChanged("Visible");
                }
            }
        }

        /// <summary>
        /// Sichtbarkeit des Baumes nach den Filtern der Ansicht setzen: Knotentyp und enthaltene Eingaben für
        /// die Knoten, Markup- und Eingabetyp für ihre Elemente.
        /// </summary>
        public void SetVisibility(DataElementType dataElementType, MarkupElementType markupElementType,
            EditableMarkupElementType editableMarkupElementType, ContainsEditableMarkupElementType containsEditableMarkupElementType)
        {
            // Nodes with ElementType None pass the type filter whatever it contains.
            bool elementTypeVisible = ElementType == DataElementType.None || (ElementType & dataElementType) != 0;
            // A node must also share at least one flag with the input filter, based on the derived
            // ContainedEditType.
            Visible = elementTypeVisible && (ContainedEditType & containsEditableMarkupElementType) != 0;
            if (_markup != null) _markup.SetVisibility(markupElementType, editableMarkupElementType);
            if (_footerMarkup != null) _footerMarkup.SetVisibility(markupElementType, editableMarkupElementType);
            // Children are filtered even when this node is hidden, so each node keeps its own
            // result.
            foreach (DataClass child in _children)
            {
                child.SetVisibility(dataElementType, markupElementType, editableMarkupElementType, containsEditableMarkupElementType);
            }
        }

        /// <summary>
        /// Der hervorgehobene Block der Dokumentansicht (an der Wurzel geführt).
        /// </summary>
        public ContentBlock CurrentlyHighlighted
        {
            get { return Root._currentlyHighlighted; }
            set
            {
                DataClass root = Root;
                if (root._currentlyHighlighted != value)
                {
                    // Only the previous block is un-highlighted here; setting Highlighted on the
                    // new block is left to the caller.
                    ContentBlock previous = root._currentlyHighlighted;
                    root._currentlyHighlighted = value;
                    if (previous != null) previous.Highlighted = false;
                    root.NotifyPropertyChanged("CurrentlyHighlighted");
                }
            }
        }
        #endregion

        private void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that the null check and the call use the same
            // delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private void NotifyUpwards(string propertyName)
        {
            // Starts at this node and ends at the root.
            for (DataClass node = this; node != null; node = node._parent)
            {
                node.NotifyPropertyChanged(propertyName);
            }
        }
    }
}
