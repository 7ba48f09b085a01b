/*
 * Tracks one registered content block: its section, its node type flags, and the UI elements
 * registered under it, kept in tab-priority order. It also holds a pointer to the element the user
 * is currently on. NextElement and PreviousElement move that pointer through the elements. They
 * skip elements that are hidden, elements of a locked field type and, if asked, elements that are
 * not editable. When an end is reached they return null, and ContentBlockSelector then moves on to
 * a neighbouring block. Invalidate clears the pointer and recomputes the editable flag, so the
 * next forward step starts again at the first element.
 */
using System;
using System.Linq;
using WinGAEB;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WinGAEB.Controls;
using WinGAEB.Tools;

namespace WinGAEB.Tools
{
    public class ContentBlockInfo
    {
        #region Constructors
            /// <summary>
            /// The type flags are read once here and then kept, while NodeType and
            /// IsEditableButNotAPosition read DataParent.Type on every call. A null cb or
            /// DataParent throws NullReferenceException here.
            /// </summary>
            public ContentBlockInfo(ContentBlock cb, Section blockSection)
            {
                _cb = cb;
                _blockSection = blockSection;
                _isPosition = _cb.DataParent.Type == NodeType.Position;
                _isOtherEditable = _cb.DataParent.Type == NodeType.OtherEditable;
                _isPosOrEditable = _isPosition && _isOtherEditable;
            }
        #endregion // constructors

        #region Class Methods

            #region Properties
                public string ContentBlockName
                {
                    get { return _cb.ID; }
                }

                public ContentBlock ContentBlock
                {
                    get { return _cb; }
                }

                public Section ContentBlockSection
                {
                    get { return _blockSection; }
                }

                public bool IsPosition
                {
                    get { return _isPosition; }
                }

                public bool IsOtherEditable
                {
                    get { return _isOtherEditable; }
                }

                /// <summary>
                /// True for either the Position or the OtherEditable node type. The selector's
                /// FindEntry, FindOpenEntry and FindBiderAdress predicates use it to decide which
                /// blocks count as entries.
                /// </summary>
                public bool IsPositionOrOtherEditable
                {
                    get { return _isPosition || _isOtherEditable; }
                }

                public NodeType NodeType
                {
                    get { return _cb.DataParent.Type; }
                }

                public bool IsEditableButNotAPosition()
                {
                    return _cb.DataParent.Type == NodeType.OtherEditable;
                }

                public GaebInputTypePriorityList SubElements
                {
                    get { return _subElements; }
                }

                /// <summary>
                /// Linear scan that stops at the first element of the given type; an empty list
                /// gives false.
                /// </summary>
                public bool ContainsGaebInputFieldType(GaebInputFieldType fieldType)
                {
                    var ret = false;
                    foreach(var element in _subElements)
                        if (element.InputFieldType == fieldType)
                        {
                            ret = true;
                            break;
                        }

                    return ret;
                }

                /// <summary>
                /// Contains compares InternalObjectHelper instances by reference, because that
                /// class has no Equals override, so only the very same helper is rejected. The
                /// list's Add re-sorts by priority, so a new element can land anywhere in the tab
                /// order. Returns false only when the helper was rejected.
                /// </summary>
                public bool AddElement(InternalObjectHelper objectElement)
                {
                    var ret = false;
                    if (!_subElements.Contains(objectElement))
                    {
                        _subElements.Add(objectElement);
                        ret = true;
                    }
                    return ret;
                }

            /// <summary>
            /// Add sets this flag for any ExtendedTextBox, whether visible or not. After
            /// ReNewHasEditableElements it counts only visible ones, so the value can drop when
            /// Invalidate runs.
            /// </summary>
            public bool HasEditableElements
            { 
                get { return _subElements.HasEditableElements; } 
            }

            public void ReNewHasEditableElements()
            {
                _subElements.ReNewHasEditableElements();
            }

            /// <summary>
            /// The setter silently ignores any value that no registered sub element wraps, so it
            /// cannot clear the pointer; use Invalidate for that. For example, assigning a text box
            /// that never went through AddElement leaves the previous element current.
            /// </summary>
            public DependencyObject CurrentSubElement
                {
                    get { return _currentSubElement; }
                    set
                    {
                        if (_subElements.FindIndex(currentElement =>
                        {
                            if (currentElement.DependencyObject == value)
                            {
                                return true;
                            }
                            return false;
                        }
                        ) != -1)
                            _currentSubElement = value;
                    }
                }
            #endregion // Properties

            #region Navigation
                /// <summary>
                /// Call this before entering a block. Afterwards NextElement starts from index 0,
                /// and HasEditableElements reflects the current visibility.
                /// </summary>
                public void Invalidate()
                {
                    _currentSubElement = null;
                    this.ReNewHasEditableElements();
                }

                /// <summary>
                /// Returns the first navigable element without moving the pointer, or null if none
                /// passes the filters. The selector's finder predicates use it to test whether a
                /// block shows anything at all.
                /// </summary>
                public DependencyObject GetFirstElement()
                {
                    DependencyObject ret = null;
                    if (_subElements.Count > 0)
                        ret = NextVisibleElement(0, false);
                    return ret;
                }

                /// <summary>
                /// With no current element, GetElementIndex returns -1, so the search starts at
                /// index 0. Example: with the current element at index 2 of 5, indexes 3 and 4 are
                /// tried. If neither qualifies, null is stored, so the next call restarts at 0.
                /// </summary>
                public DependencyObject NextElement(bool bOnlyEditable)
                {
                    DependencyObject ret = null;
                    var index = GetElementIndex(this._currentSubElement);
                    ret = NextVisibleElement(index + 1, bOnlyEditable);

                    _currentSubElement = ret;
                    return ret;
                }

                /// <summary>
                /// An element qualifies only if IsElementVisible reports true (null counts as
                /// hidden) and its field type is not locked. In editable-only mode it must also be
                /// an ExtendedTextBox, so BindableRun entries are passed over.
                /// </summary>
                private DependencyObject NextVisibleElement(int startIndex, bool bOnlyEditable)
                {
                    DependencyObject ret = null;
                    DependencyObject help = null;

                    for (var i = startIndex; i < _subElements.Count; i++)
                    {
                        help = _subElements[i].DependencyObject;

                        bool? visibleFlag = ContentBlockSelector.IsElementVisible(help);
                        if (visibleFlag == true && !IsLockedInputFieldType(SubElements[i].InputFieldType))
                        {
                            if (bOnlyEditable)
                            {
                                if (IsEditableElement(help))
                                {
                                    ret = help;
                                    break;
                                }
                                else
                                    continue;
                            }

                            ret = help;
                            break;
                        }
                    }
                    return ret;
                }

                /// <summary>
                /// If there is no current element, or it is not found, the search starts from the
                /// last index. If the current element is at index 0, the result is null and the
                /// search does not wrap around. The result is stored even when it is null.
                /// </summary>
                public DependencyObject PreviousElement(bool bOnlyEditable)
                {
                    DependencyObject ret = null;

                    if (_currentSubElement == null && _subElements.Count > 0)
                    {
                        ret = PreviousVisibleElement(_subElements.Count - 1, bOnlyEditable);
                    }
                    else
                    {
                        var index = GetElementIndex(_currentSubElement);
                        if (index != -1)
                        {
                            if (index != 0)
                                ret = PreviousVisibleElement(index - 1, bOnlyEditable);
                        }
                        else
                        {
                            if (_subElements.Count > 0)
                            {
                                ret = PreviousVisibleElement(_subElements.Count - 1, bOnlyEditable);
                            }
                        }
                    }

                    _currentSubElement = ret;
                    return ret;
                }

                /// <summary>
                /// Mirror of NextVisibleElement that scans downward from startIndex to 0 with the
                /// same filters.
                /// </summary>
                private DependencyObject PreviousVisibleElement(int startIndex, bool bOnlyEditable)
                {
                    DependencyObject ret = null;
                    DependencyObject help = null;


                    for (var i = startIndex; i >= 0; i--)
                    {
                        help = _subElements[i].DependencyObject;

                        bool? visibleFlag = ContentBlockSelector.IsElementVisible(help);
                        if (visibleFlag == true && !IsLockedInputFieldType(SubElements[i].InputFieldType))
                        {
                            if (bOnlyEditable)
                            {
                                if (IsEditableElement(help))
                                {
                                    ret = help;
                                    break;
                                }
                                else
                                    continue;
                            }

                            ret = help;
                            break;
                        }
                    }
                    return ret;
                }
                #endregion // Navigation

            #region Helper

                /// <summary>
                /// Matches the wrapped DependencyObject by reference and returns the first match,
                /// or -1.
                /// </summary>
                public int GetElementIndex(DependencyObject element)
                {
                    return _subElements.FindIndex(currentElement =>
                    {
                        if (currentElement.DependencyObject == element)
                        {
                            return true;
                        }
                        return false;
                    });
                }

                public bool ElementExists(DependencyObject element)
                {
                    return (GetElementIndex(element) > -1);
                }

                /// <summary>
                /// None and BidderComment elements are never tab targets, even when visible,
                /// although BidderComment sorts first in the priority order.
                /// </summary>
                public bool IsLockedInputFieldType(GaebInputFieldType fieldType)
                {
                    bool ret = false;
                    switch (fieldType)
                    {
                        case GaebInputFieldType.None:
                        case GaebInputFieldType.BidderComment:
                            ret = true;
                            break;
                    }
                    return ret;
                }

                /// <summary>
                /// The as-cast also accepts subclasses of ExtendedTextBox, unlike the exact type
                /// test in AddElementToPosition. GaebInputTypePriorityList uses this test too.
                /// </summary>
                public static bool IsEditableElement(DependencyObject element)
                {
                    return (element as ExtendedTextBox != null);
                }
            #endregion // Helper

        #endregion // Class Methods

        #region Class Properties
            /// <summary>
            /// Null means no element is chosen yet; forward navigation then starts at the first
            /// element and backward navigation at the last.
            /// </summary>
            private DependencyObject _currentSubElement = null;
            private Section _blockSection = null;
            private ContentBlock _cb = null;

            /// <summary>
            /// The sub elements are kept sorted by input field type priority, and that order is the
            /// tab order.
            /// </summary>
            private GaebInputTypePriorityList _subElements = new GaebInputTypePriorityList();

            private bool _isPosition = false;
            private bool _isOtherEditable = false;
            private bool _isPosOrEditable = false;
        #endregion // Class Properties
    }
}
