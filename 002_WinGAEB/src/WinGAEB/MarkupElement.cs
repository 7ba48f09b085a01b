/*
 * Models one node of a tree of view elements, each with a type, content, style, a generated ID and
 * a child list that writes the parent back-reference when elements are added. Validity,
 * filledness, image presence and editable visibility are computed recursively over the children.
 * Full visibility combines the element's own flag, an optional group callback, the parent chain
 * and, at the top element, the owning data node. Upward walks such as RootMarkup and
 * WalkToValidDataParent rely on those parent links. Edits reach the owning data node only once the
 * static MainWindowNeedsNotify is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using WinGAEB.DataObjects;

namespace WinGAEB
{
    /// <summary>
    /// Ein Element der Dokumentansicht (Tabelle, Zeile, Zelle, Absatz, Text ...). Die GAEB-Klassen liefern
    /// Bäume dieser Elemente (IXml2Markup); die Knoten des Baumes (DataClass) halten ihre Wurzeln.
    /// </summary>
    [XmlType(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public class MarkupElement : INotifyPropertyChanged
    {
        public const string DEFAULT_NUMBER_NA_STRING = "n.a.";
        public const string DEFAULT_NUMBER_VEMPTY_STRING = "---";
        /// <summary>
        /// Composite format with thousands grouping and two decimals, so 1234.5 becomes "1,234.50"
        /// under the invariant culture; the separators follow the culture in use.
        /// </summary>
        public const string DEFAULT_NUMBER_FORMAT_STRING = "{0:#,##0.00}";
        public const string FIXED_LENGTH_FONT = "Courier New";

        /// <summary>
        /// The four "empty" input flags. The EditableMarkupType getter turns each one that is set
        /// into its filled counterpart by shifting it left 8 bits, so every filled flag must sit
        /// exactly 8 bits above its empty flag.
        /// </summary>
        private const EditableMarkupElementType EMPTY_TYPES = EditableMarkupElementType.EmptyBidderComment
            | EditableMarkupElementType.EmptyDiscount | EditableMarkupElementType.EmptyPrice
            | EditableMarkupElementType.EmptyBidderComplement;

        /// <summary>
        /// Shared by all instances; Interlocked.Increment keeps IDs unique when elements are built
        /// on several threads, and the first one is "ME1".
        /// </summary>
        private static int _idCounter = 0;

        /// <summary>
        /// Erst wenn das Hauptfenster aufgebaut ist, melden Eingaben Änderungen an den Baum (Edited, offene Einträge).
        /// </summary>
        public static bool MainWindowNeedsNotify = false;

        public delegate void FunctionToCallOnEditType(string newContent);

        /// <summary>
        /// Starts as an empty delegate, so it can be invoked without a null check.
        /// </summary>
        [XmlIgnore]
        public FunctionToCallOnEditType FunctionToCallOnEdit = delegate(string dummy) { };

        /// <summary>
        /// Null means the element belongs to no visibility group; VisibleEx calls it before looking
        /// at the parents.
        /// </summary>
        [XmlIgnore]
        public VisibilityGroup.GetVisibleType GetGroupVisibility = null;

        public event PropertyChangedEventHandler PropertyChanged;

        protected string _content;
        protected bool _ownContentIsValid;
        public int _columnCount;

        private EditableMarkupElementType _editableMarkupType;
        private bool _visible;
        private MarkupElement _parent;
        /// <summary>
        /// Created once in the constructor with this element as owner, so the list can set each
        /// added child's parent.
        /// </summary>
        private readonly MarkupElementList _children;

        #region constructors
        public MarkupElement()
            : this(ElementType.Root)
        {
        }

        public MarkupElement(ElementType type)
            : this(type, null)
        {
        }

        /// <summary>
        /// Style starts as "" rather than null and content may stay null. XmlSerializer uses the
        /// parameterless chain and then sets the ID attribute, replacing the generated ID while the
        /// counter still advances.
        /// </summary>
        public MarkupElement(ElementType type, string content)
        {
            Type = type;
            _content = content;
            Style = "";
            ID = "ME" + Interlocked.Increment(ref _idCounter);
            _ownContentIsValid = true;
            _visible = true;
            _children = new MarkupElementList(this);
        }

        public static MarkupElement Span(string content)
        {
            return Span(content, null);
        }

        /// <summary>
        /// A null or empty style leaves Style at the constructor's "".
        /// </summary>
        public static MarkupElement Span(string content, string style)
        {
            MarkupElement span = new MarkupElement(ElementType.span, content);
            if (!string.IsNullOrEmpty(style)) span.Style = style;
            return span;
        }
        #endregion

        #region flags
        /// <summary>
        /// Works through Int64 so one method serves any flags enum; for example, flags 1 with flag
        /// 4 gives 5.
        /// </summary>
        public static void AddFlag<T>(T flag, ref T flags) where T : struct, Enum
        {
            flags = (T)Enum.ToObject(typeof(T), Convert.ToInt64(flags) | Convert.ToInt64(flag));
        }

        /// <summary>
        /// ANDs with the complement, so removing a flag that is not set leaves the flags unchanged.
        /// </summary>
        public static void RemoveFlag<T>(T flag, ref T flags) where T : struct, Enum
        {
            flags = (T)Enum.ToObject(typeof(T), Convert.ToInt64(flags) & ~Convert.ToInt64(flag));
        }
        #endregion

        #region properties
        public ElementType Type { get; set; }

        public virtual string Content
        {
            get { return _content; }
            // Raises PropertyChanged only on a real change, so assigning the same text sends no
            // notification.
            set
            {
                if (_content != value)
                {
                    _content = value;
                    NotifyPropertyChanged("Content");
                }
            }
        }

        public string Style { get; set; }

        [XmlAttribute]
        public string ID { get; set; }

        [XmlIgnore]
        public string UIID { get; set; }

        public MarkupElementList Children
        {
            get { return _children; }
        }

        public MarkupElementType MarkupType { get; set; }

        /// <summary>
        /// Der Eingabetyp, wie er gesetzt wurde (leer/gefüllt so, wie beim Aufbau angegeben).
        /// </summary>
        [XmlIgnore]
        public EditableMarkupElementType EditableMarkupTypeRaw
        {
            get { return _editableMarkupType; }
        }

        /// <summary>
        /// Der aktuelle Eingabetyp: ein "leerer" Typ wird zum "gefüllten", sobald der Inhalt gefüllt ist.
        /// </summary>
        public EditableMarkupElementType EditableMarkupType
        {
            // Computes the effective type without changing the stored one. If the stored empty
            // bits were 0x2 and the content is filled, the result drops 0x2 and gets 0x200
            // instead. Unfilled content, or no empty bit set, returns the raw value.
            get
            {
                EditableMarkupElementType result = _editableMarkupType;
                EditableMarkupElementType empty = result & EMPTY_TYPES;
                if (empty != EditableMarkupElementType.NotEditable && ContentIsFilled)
                {
                    result = (result & ~empty) | (EditableMarkupElementType)((int)empty << 8);
                }
                return result;
            }
            set { _editableMarkupType = value; }
        }

        [XmlIgnore]
        public virtual bool OwnContentIsValid
        {
            get { return _ownContentIsValid; }
            set
            {
                if (_ownContentIsValid != value)
                {
                    _ownContentIsValid = value;
                    NotifyPropertyChanged("OwnContentIsValid");
                }
            }
        }

        [XmlIgnore]
        public virtual bool OwnContentIsValidEx
        {
            // Returns OwnContentIsValid here; derived element types can override it, and
            // ContentIsValid uses this instead of the plain property.
            get { return OwnContentIsValid; }
        }

        [XmlIgnore]
        public virtual bool OwnContentIsFilledEx
        {
            // Here filled means valid; ContentIsFilled uses this overridable property for its own
            // part.
            get { return OwnContentIsValid; }
        }

        [XmlIgnore]
        public bool ContentIsValid
        {
            // All() is true for no children, so a leaf depends on its own content alone, while any
            // invalid descendant makes every ancestor invalid.
            get { return OwnContentIsValidEx && _children.All(child => child.ContentIsValid); }
        }

        [XmlIgnore]
        public bool ContentIsFilled
        {
            get { return OwnContentIsFilledEx && _children.All(child => child.ContentIsFilled); }
        }

        [XmlIgnore]
        public bool ContainsImage
        {
            // Looks only at descendants; an ImageMarkupElement does not count itself.
            get { return _children.Any(child => child is ImageMarkupElement || child.ContainsImage); }
        }

        [XmlIgnore]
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
        /// Sichtbar mit allem, wovon es abhängt: eigene Sichtbarkeit, Gruppe, übergeordnete Elemente und Baumknoten.
        /// </summary>
        [XmlIgnore]
        public bool VisibleEx
        {
            get
            {
                // Its own flag and its group are checked first. After that, an element with a
                // parent defers entirely to it, so only the top element of a markup tree consults
                // its DataParent node.
                if (!_visible || (GetGroupVisibility != null && !GetGroupVisibility()))
                    return false;
                if (_parent != null)
                    return _parent.VisibleEx;
                return DataParent == null || DataParent.Visible;
            }
        }

        /// <summary>
        /// Enthält ein sichtbares Eingabeelement.
        /// </summary>
        [XmlIgnore]
        public bool EditableAndVisible
        {
            // True when this element is a visible BidirectionalMarkupElement or when any
            // descendant is one.
            get { return (this is BidirectionalMarkupElement && VisibleEx) || _children.Any(child => child.EditableAndVisible); }
        }

        [XmlIgnore]
        public int FlowDocId { get; set; }

        [XmlIgnore]
        public DataClass DataParent { get; set; }

        [XmlIgnore]
        public ContentBlock MyContentBlock { get; set; }

        /// <summary>
        /// Das oberste Element, in dem dieses Element steht.
        /// </summary>
        [XmlIgnore]
        public MarkupElement RootMarkup
        {
            get
            {
                // Follows the parent links that the children list sets; an element with no parent
                // is its own root.
                MarkupElement root = this;
                while (root._parent != null) root = root._parent;
                return root;
            }
        }

        [XmlIgnore]
        public DataClass ValidDataParent
        {
            get { return WalkToValidDataParent(); }
        }

        [XmlIgnore]
        public string ValidDataParentID
        {
            get
            {
                DataClass dataParent = WalkToValidDataParent();
                return dataParent != null ? dataParent.ID : null;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Geht die Elemente nach oben bis zu dem, das einem Baumknoten gehört, und liefert diesen Knoten.
        /// </summary>
        public DataClass WalkToValidDataParent()
        {
            // Returns the node of the nearest element, starting with this one, that has a
            // DataParent. It returns null when no element up to the root has one.
            MarkupElement element = this;
            while (element != null && element.DataParent == null) element = element._parent;
            return element != null ? element.DataParent : null;
        }

        /// <summary>
        /// Sichtbarkeit nach den Filtern der Ansicht setzen (für dieses Element und alle darunter).
        /// </summary>
        public void SetVisibility(MarkupElementType markupElementType, EditableMarkupElementType editableMarkupElementType)
        {
            // MarkupType None is always shown; otherwise it needs at least one bit shared with the
            // filter. For example, a type with bits A|B passes a filter of B.
            bool markupTypeVisible = MarkupType == MarkupElementType.None || (MarkupType & markupElementType) != 0;
            // Uses the effective type, so a filled input is matched against the filled flags
            // rather than its empty one.
            EditableMarkupElementType editType = EditableMarkupType;
            bool editTypeVisible = editType == EditableMarkupElementType.NotEditable || (editType & editableMarkupElementType) != 0;
            // Goes through the property, so only elements whose visibility really changes raise
            // PropertyChanged. Each child is set by its own types alone; VisibleEx later combines
            // this with the parents.
            Visible = markupTypeVisible && editTypeVisible;
            foreach (MarkupElement child in _children)
            {
                child.SetVisibility(markupElementType, editableMarkupElementType);
            }
        }

        /// <summary>
        /// Alle Eingabetypen dieses Elementes und der Elemente darunter.
        /// </summary>
        internal EditableMarkupElementType ContainedEditableMarkupTypes()
        {
            // ORs the effective types of the whole subtree, so filled inputs report their filled
            // flags.
            EditableMarkupElementType result = EditableMarkupType;
            foreach (MarkupElement child in _children)
            {
                result |= child.ContainedEditableMarkupTypes();
            }
            return result;
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            // Copies the handler first, so an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Eine Eingabe hat den Inhalt geändert: den Baumknoten benachrichtigen.
        /// </summary>
        protected void OnEdited(string propertyName)
        {
            // Ignores propertyName. Until the main window sets the flag, edits do nothing;
            // afterwards, the nearest data node up the parent chain is told through MarkupEdited.
            if (MainWindowNeedsNotify)
            {
                DataClass dataParent = WalkToValidDataParent();
                if (dataParent != null) dataParent.MarkupEdited();
            }
        }
        #endregion

        /// <summary>
        /// Die Kindelemente; hinzugefügte Elemente kennen danach ihr übergeordnetes Element.
        /// </summary>
        public class MarkupElementList : List<MarkupElement>
        {
            private readonly MarkupElement _owner;

            internal MarkupElementList(MarkupElement owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// These methods hide rather than override List members. Elements added through a
            /// List&lt;MarkupElement&gt; or IList reference therefore get no parent, and
            /// RootMarkup, VisibleEx and WalkToValidDataParent then stop at them.
            /// </summary>
            public new void Add(MarkupElement item)
            {
                SetParent(item);
                base.Add(item);
            }

            public new void AddRange(IEnumerable<MarkupElement> items)
            {
                // Materialises the sequence once, so a lazy source is enumerated a single time and
                // every parent is set before the items are added.
                List<MarkupElement> list = items.ToList();
                list.ForEach(SetParent);
                base.AddRange(list);
            }

            public new void Insert(int index, MarkupElement item)
            {
                SetParent(item);
                base.Insert(index, item);
            }

            private void SetParent(MarkupElement item)
            {
                // A null item is still added to the list, just without a parent.
                if (item != null && _owner != null) item._parent = _owner;
            }
        }
    }
}
