/*
 * Keeps the registered content blocks in registration order, which is also the navigation order,
 * and tracks which block is current. It drives tabbing through elements across block boundaries
 * and jumps to the first, next or previous (open) entry or position. FocusCurrentElement then
 * scrolls and focuses in the hosting FlowDocumentScrollViewer and raises CurrentFocusedChanged.
 * Blocks must be registered with RegisterContentBlock before AddElementToPosition can attach
 * elements to them, and RootSection must be set before anything is focused. The HasNextOpenEntry
 * and HasPreviousOpenEntry flags are recomputed only when SetCurrentBlock actually changes the
 * current block.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using WinGAEB;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WinGAEB.Controls;
using WinGAEB.Tools;
namespace WinGAEB.Tools
{
    /// <summary>
    /// Payload of CurrentFocusedChanged; FocusCurrentElement fills ChangedTo with the element it
    /// focused (null if there was none) and CB with the current content block.
    /// </summary>
    public class CurrentFocusedElementChangeEventArgs : EventArgs
    {
        public DependencyObject ChangedFrom { get; set; }
        public DependencyObject ChangedTo { get; set; }

        public ContentBlock CB { get; set; }
    }

    /// <summary>
    /// Blocks are looked up by content block ID, and the first match always wins.
    /// </summary>
    public class ContentBlockSelector : List<ContentBlockInfo>
    {
        #region Events
        /// <summary>
        /// Raised by FocusCurrentElement after focus has moved and before the block is marked
        /// highlighted.
        /// </summary>
        public event CurrentFocusedChangedType CurrentFocusedChanged;
        #endregion // Events

        #region Class Methods

        #region list
            /// <summary>
            /// This hides List.Clear with new, so clearing through a List&lt;ContentBlockInfo&gt;
            /// reference leaves the current block and root section in place. The flags are reset to
            /// false here, whereas a fresh selector starts with both set to true.
            /// </summary>
            public new void Clear()
            {
                base.Clear();
                _currentContentBlockInfo = null;
                _rootSection = null;

                _hasNextOpenEntry = false;
                _hasPreviousOpenEntry = false;
            }

        #endregion // list

        #region Register-Section
            /// <summary>
            /// Appends without a duplicate check; a later block with an already used ID is never
            /// returned by the name lookups. blockSection may be null, in which case
            /// FocusCurrentElement finds the section through the block's data children.
            /// </summary>
            public ContentBlockInfo RegisterContentBlock(ContentBlock cb, Section blockSection)
            {
                if (cb == null)
                    throw new ArgumentNullException();

                var ret = new ContentBlockInfo(cb, blockSection);
                this.Add(ret);
                return ret;
            }
        #endregion // Section

        #region Register-Position
        /// <summary>
        /// The block must already be registered: it is looked up by cb.ID, and
        /// ArgumentNullException is thrown if it is missing. The type test compares exact runtime
        /// types, so subclasses of ExtendedTextBox or BindableRun are not added and false is
        /// returned. True is returned even when AddElement rejects the helper as a duplicate.
        /// </summary>
        public bool AddElementToPosition(ContentBlock cb, DependencyObject element, GaebInputFieldType inputFieldType)
        {
            if (cb == null)
                throw new ArgumentNullException();

            if (element == null)
                throw new ArgumentNullException();

            var ret = false;
            var blockInfo = GetBlockInfoByName(cb.ID);

            var elementType = element.GetType();
            if (blockInfo == null)
                throw new ArgumentNullException();

            if (elementType == typeof(ExtendedTextBox) || elementType == typeof(BindableRun))
            {
                blockInfo.AddElement(new InternalObjectHelper(element, inputFieldType));
                ret = true;
            }
        
            return ret;
        }

        #endregion // Register-Position

        #region Views
        /// <summary>
        /// The int value is copied onto PrintView of every registered ExtendedTextBox; other
        /// element kinds are left untouched.
        /// </summary>
        public void SetToPrintView(int bSetToPrintView)
        {
            foreach (var cb in this)
            {
                foreach (var el in cb.SubElements)
                {
                    if (el.DependencyObject is ExtendedTextBox)
                        ((ExtendedTextBox)(el.DependencyObject)).PrintView = bSetToPrintView;
                }
            }
        }
        #endregion // Views

        #region Current

        /// <summary>
        /// A registered subElement becomes current; otherwise the block's first navigable element
        /// does, which may be null. This happens before SetCurrentBlock, so the pointer is set even
        /// if the block is already current.
        /// </summary>
        public void SetCurrentBlock(string blockName, DependencyObject subElement)
        {
            var cbInfo = GetBlockInfoByName(blockName);
            if (cbInfo != null)
            {
                if ((subElement != null) && cbInfo.ElementExists(subElement))
                {
                    cbInfo.CurrentSubElement = subElement;
                }
                else
                {
                    cbInfo.CurrentSubElement = cbInfo.GetFirstElement();
                }

                this.SetCurrentBlock(cbInfo, false);
            }
        }

        /// <summary>
        /// Nothing happens when blockInfo is already the current reference, so bInvalidate only
        /// takes effect on a real change, which is why several callers invalidate again themselves.
        /// The block is resolved by name so that the stored instance is the list's own. Example:
        /// with 5 blocks and a new index of 4, HasNextOpenEntry becomes false, and
        /// HasPreviousOpenEntry is true if any of blocks 0 to 3 is an open entry. Passing null sets
        /// both flags to true.
        /// </summary>
        public void SetCurrentBlock(ContentBlockInfo blockInfo, bool bInvalidate)
        {
            if (_currentContentBlockInfo != blockInfo)
            {
                _currentContentBlockInfo = blockInfo != null ? GetBlockInfoByName(blockInfo.ContentBlockName) : null;


                if (_currentContentBlockInfo != null)
                {
                    if (bInvalidate)
                        _currentContentBlockInfo.Invalidate();

                    var index = GetBlockIndex(_currentContentBlockInfo);
                    if (index < (this.Count - 1))
                        _hasNextOpenEntry = (FindIndex(index + 1, FindOpenEntry) != -1);
                    else
                        _hasNextOpenEntry = false;

                    if (index != 0)
                    {
                        _hasPreviousOpenEntry = ((FindLastIndex(index - 1, FindOpenEntry)) != -1);
                    }
                    else
                    {
                        _hasPreviousOpenEntry = false;
                    }
                }
                else
                {
                    _hasNextOpenEntry = true;
                    _hasPreviousOpenEntry = true;
                }
            }
        }

        #endregion // Current

        #region Tab
            public ContentBlockInfo GetFirstBlock()
            {
                ContentBlockInfo ret = null;
                if (this.Count > 0)
                    ret = this[1]; //index 0 == Generaldata!!!
                return ret;
            }

            public ContentBlockInfo GetLastBlock()
            {
                ContentBlockInfo ret = null;
                if (this.Count > 0)
                    ret = this[this.Count - 1];
                return ret;
            }

		/// <summary>
		/// Walks back from the last block until one reports editable elements; each
		/// GetPreviousBlock call with true already skips non-editable blocks. Only the current
		/// block changes: if none is found the current block becomes null, which sets both
		/// open-entry flags to true. No element is chosen or focused.
		/// </summary>
		public void LastEditableElement()
		{
            var cbInfo = GetLastBlock();
			if (cbInfo != null)
			{
                var foundEditable = cbInfo.HasEditableElements;
                while (!foundEditable && cbInfo != null)
                {
                    cbInfo = GetPreviousBlock(cbInfo, true);
                    if(cbInfo != null)
                        foundEditable = cbInfo.HasEditableElements;
                }

                if (foundEditable && cbInfo != null)
                {
                    this.SetCurrentBlock(cbInfo, false);
                }
                else
                {
                    this.SetCurrentBlock(null, false);
                }
			}
			else
			{
				this.SetCurrentBlock(null, false);
			}
		}

		/// <summary>
		/// A null blockInfo starts at index 0, so unlike GetFirstBlock it includes the first block.
		/// In editable-only mode, recursion skips blocks without editable elements. Each candidate
		/// is invalidated so its flag is recomputed against current visibility before the loop
		/// checks it again. The result is null past the end or for an unregistered block.
		/// </summary>
		public ContentBlockInfo GetNextBlock(ContentBlockInfo blockInfo, bool bOnlyEditable)
        {
            ContentBlockInfo ret = null;
            if (blockInfo != null)
            {
                var index = GetBlockIndex(blockInfo);
                if ((index != -1) && (index != this.Count - 1))
                {
                    ret = this[index + 1];
                        if (bOnlyEditable)
                        {
                            while (ret != null && !ret.HasEditableElements)
                            {
                                ret = GetNextBlock(ret, bOnlyEditable);
                                if (ret != null)
                                    ret.Invalidate();

                            }
                        }
                }
            }
            else
            {
                if (this.Count > 0)
                {
                    ret = this[0];
                    if (bOnlyEditable && !ret.HasEditableElements)
                    {
                        ret = GetNextBlock(ret, true);
                    }
                        
                }
            }

            return ret;
        }

            /// <summary>
            /// With no current block, this starts in GetFirstBlock with invalidation, so the first
            /// step lands on that block's first element.
            /// </summary>
            public ContentBlockInfo TabToNextElement(bool bOnlyEditable)
            {
                if (_currentContentBlockInfo == null)
                {
                    SetCurrentBlock(GetFirstBlock(), true);
                }

                TabToNextElement(_currentContentBlockInfo.ContentBlockName, bOnlyEditable);

                return _currentContentBlockInfo;
            }

        /// <summary>
        /// When a block runs out of elements, the next block is taken and invalidated so its search
        /// starts at index 0, and then NextElement is tried again. Example: blocks A, B and C, with
        /// A's last element current and B having nothing navigable: B is tried and gives null, then
        /// C. If every later block is exhausted, the last block tried becomes current with no sub
        /// element.
        /// </summary>
        public ContentBlockInfo TabToNextElement(string blockName, bool bOnlyEditable)
        {
            ContentBlockInfo ret = null;
            var index = GetBlockIndexByName(blockName);
            if (index != -1)
            {
                ret = this[index];
                var tsrt = ret.NextElement(bOnlyEditable);
                while (tsrt == null && index < (this.Count -1))
                {
                    var nextBlock = GetNextBlock(ret, bOnlyEditable);
                    if (nextBlock == null)
                        break;
                    ret = nextBlock;
                    index = GetBlockIndex(ret);
                    ret.Invalidate();
                    tsrt = ret.NextElement(bOnlyEditable);
                }
            }

            // If ret is already current, SetCurrentBlock returns early and the open-entry flags
            // keep their earlier values.
            this.SetCurrentBlock(ret, false);

            if (this._currentContentBlockInfo.CurrentSubElement != null)
            {
                bool? visibleFlag = IsElementVisible(this._currentContentBlockInfo.CurrentSubElement);
                if (visibleFlag == false)
                {
                    TabToNextElement(this._currentContentBlockInfo.ContentBlockName, bOnlyEditable);
                }
            }

            return this._currentContentBlockInfo;
        }

            /// <summary>
            /// Three-valued: true or false from the data context, or null when the element is not a
            /// FrameworkElement or Inline (including null) or its context has neither type. Callers
            /// compare with == true, so null acts as hidden. For an Inline, a DataClass context is
            /// checked before a MarkupElement context.
            /// </summary>
            public static bool? IsElementVisible(DependencyObject element)
            {
                bool? result = null;
                if (element is FrameworkElement)
                {
                    FrameworkElement frameworkElement = (FrameworkElement)(element as FrameworkElement);

                    MarkupElement data = frameworkElement.DataContext as MarkupElement;
                    if (data != null)
                    {
                        result = data.VisibleEx;
                    }
                }
                else if (element is Inline)
                {
                    Inline inline = (Inline)(element as Inline);

                    DataClass data = inline.DataContext as DataClass;
                    MarkupElement parentData = inline.DataContext as MarkupElement;
                    if (data != null)
                    {
                        result = data.Visible;
                    }
                    else if (parentData != null)
                    {
                        result = parentData.VisibleEx;
                    }
                }
                return result;
            }

            /// <summary>
            /// A block is visible if any sub element reports true. Otherwise the section's
            /// VisibleEx decides, so a block whose elements are all hidden can still count as
            /// visible. With no section and no visible element the result is false.
            /// </summary>
            public static bool IsBlockVisible(ContentBlockInfo contentBlock)
            {
                bool isVisible = false;
                foreach (var el in contentBlock.SubElements)
                {
                    bool? visibleFlag = IsElementVisible(el.DependencyObject);

                    if (visibleFlag == true)
                    {
                        isVisible = true;
                        break;
                    }

                }

                if (!isVisible && contentBlock.ContentBlockSection != null)
                {
                    isVisible = ((MarkupElement)(contentBlock.ContentBlockSection.DataContext)).VisibleEx;
                }

                return isVisible;
            }

            /// <summary>
            /// Returns null for the first block and for an unregistered one, since index -1 also
            /// fails the &gt; 0 test. Editable-only mode mirrors GetNextBlock, scanning backward.
            /// </summary>
            public ContentBlockInfo GetPreviousBlock(ContentBlockInfo contentBlockInfo, bool bOnlyEditable)
            {
                ContentBlockInfo ret = null;
                var blockInfoIndex = GetBlockIndex(contentBlockInfo);
                if (blockInfoIndex > 0)
                {
                    ret = this[blockInfoIndex - 1];
                        if (bOnlyEditable)
                        {
                            while (ret != null && !ret.HasEditableElements)
                            {
                                ret = GetPreviousBlock(ret, bOnlyEditable);
                                if (ret != null)
                                    ret.Invalidate();
                            }
                        }
                }

                return ret;
            }

            /// <summary>
            /// With no current block, this starts in the last block, invalidated, so the first step
            /// lands on that block's last element.
            /// </summary>
            public ContentBlockInfo TabToPreviousElement(bool bOnlyEditable)
            {
                if (_currentContentBlockInfo == null)
                {
                    SetCurrentBlock(GetLastBlock(), true);
                }
                TabToPreviousElement(_currentContentBlockInfo.ContentBlockName, bOnlyEditable);
                return _currentContentBlockInfo;
            }

            /// <summary>
            /// Mirror of the forward version, but without its visibility re-check; it returns ret
            /// directly instead of re-reading the current block.
            /// </summary>
            public ContentBlockInfo TabToPreviousElement(string positionName, bool bOnlyEditable)
            {
                ContentBlockInfo ret = null;
                var index = GetBlockIndexByName(positionName);
                if (index != -1)
                {
                    ret = this[index];
                    var retDeb = ret.PreviousElement(bOnlyEditable);
                    while (retDeb == null && index != 0)
                    {
                        var previousBlock = GetPreviousBlock(ret, bOnlyEditable);
                        if (previousBlock == null)
                            break;
                        ret = previousBlock;
                        index = GetBlockIndex(ret);
                        ret.Invalidate();
                        retDeb = ret.PreviousElement(bOnlyEditable);
                    }
                }
                this.SetCurrentBlock(ret, false);

                return ret;
            }
        #endregion // Tab

        #region Helper

            /// <summary>
            /// Matches by ContentBlock.ID rather than by reference, so a different ContentBlockInfo
            /// wrapping the same ID gets the same index.
            /// </summary>
            public int GetBlockIndex(ContentBlockInfo contentBlockInfo)
            {
                return this.FindIndex((currentContentBlockInfo) =>
                {
                    if (currentContentBlockInfo.ContentBlock.ID == contentBlockInfo.ContentBlock.ID)
                    {
                        return true;
                    }
                    return false;
                });
            }

            public int GetBlockIndexByName(string blockName)
            {
                return this.FindIndex((contentBlockInfo) =>
                {
                    if (contentBlockInfo.ContentBlockName == blockName)
                    {
                        return true;
                    }
                    return false;
                });
            }

            /// <summary>
            /// Returns the first block whose ID equals blockName, or null.
            /// </summary>
            public ContentBlockInfo GetBlockInfoByName(string blockName)
            {
                var ret = this.Find((currentBlockInfo) =>
                {
                    if (currentBlockInfo.ContentBlockName == blockName)
                    {
                        return true;
                    }
                    return false;
                });

                return ret;
            }

            /// <summary>
            /// Runs in this order: focus the viewer, make sure an element is chosen, scroll the
            /// section and element into view, focus the element, raise the event, then highlight
            /// the block. Any exception is logged and swallowed, so a failure midway leaves the
            /// later steps undone.
            /// </summary>
            public void FocusCurrentElement()
            {
                try
                {
                    // This needs RootSection to be set and to sit in a FlowDocument hosted
                    // directly by a FlowDocumentScrollViewer. Otherwise the casts or the null
                    // access throw, and the catch below logs the error and nothing else happens.
                    FocusFlowDocumentScrollViewer();
                    if (CurrentContentBlock != null)
                    {                       
                        // TabToNextElement(true) can make a later block current if this block's
                        // editable elements are all hidden, so CurrentContentBlock is read again
                        // afterwards.
                        if (CurrentContentBlock.CurrentSubElement == null && CurrentContentBlock.HasEditableElements)
                        {
                            TabToNextElement(true);                            
                        }

                        var focusElement = CurrentContentBlock.CurrentSubElement;
                        if (focusElement != null)
                        {
                            Section blockSection = CurrentContentBlock.ContentBlockSection;
                            if (blockSection != null)
                            {
                                blockSection.BringIntoView();
                            }

                            // Only these two element kinds can be registered, so any other current
                            // element is scrolled into view only through its section.
                            if (focusElement as ExtendedTextBox != null)
                            {
                                ExtendedTextBox extendedTextBox	= focusElement as ExtendedTextBox;
                                extendedTextBox.BringIntoView();
                                extendedTextBox.DelayedFocus();
                            }
                            else if (focusElement as BindableRun != null)
                            {
                                BindableRun bindableRun = focusElement as BindableRun;
                                bindableRun.BringIntoView();
                                bindableRun.DelayedFocus();                               
                            }
                        }
                        else
                        {
                            // if a postion has no editable fields focus the position            
                            Section currentSection = CurrentContentBlock.ContentBlockSection;
                            if (currentSection == null)
                            {
                                // for default positions or other editable getting the section                                
                                foreach (DataClass child in CurrentContentBlock.ContentBlock.DataParent.Children)
                                {
                                    // The first child carrying Markup supplies the TopContentBlock
                                    // ID, which is looked up as a named Section under RootSection;
                                    // later children are ignored.
                                    if (child.Markup != null)
                                    {
                                        if (RootSection == null)
                                        {
                                            break;
                                        }
                                        currentSection = RootSection.FindName(child.TopContentBlock.ID) as Section;
                                        break;
                                    }
                                }                                
                            }
                            
                            if (currentSection != null)
                            {
                                currentSection.BringIntoView();
                            }
                        }

                        // In the branch without an element, ChangedTo is null.
                        if (CurrentFocusedChanged != null)
                        {

                            CurrentFocusedElementChangeEventArgs eventArgs = new CurrentFocusedElementChangeEventArgs();
                            eventArgs.ChangedTo = focusElement;
                            eventArgs.CB = CurrentContentBlock.ContentBlock;
                            CurrentFocusedChanged(this, eventArgs);
                        }

                        // Highlighted is set on every call and never cleared here.
                        CurrentContentBlock.ContentBlock.Highlighted = true;
                    }
                }
                catch (Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "ContentBlockSelector::FocusCurrentElement", ex);
                }
            }

        #endregion // Helper

        #region Navigation-Entries

        /// <summary>
        /// The explicit Invalidate is needed because SetCurrentBlock skips invalidation when the
        /// block is already current. TabToNextElement(false) then lands on the first visible
        /// element of any kind. Focusing runs even if no open entry was found, which refocuses the
        /// existing current block.
        /// </summary>
        public void GotoFirstOpenEntry()
            {
                var index = FindIndex(0, FindOpenEntry);
                if (index != -1)
                {
                    SetCurrentBlock(this[index], false);

                    if (CurrentContentBlock != null)
                    {
                        CurrentContentBlock.Invalidate();
                    }

                    TabToNextElement(false);
                }
                FocusCurrentElement();
            }

            /// <summary>
            /// Walks forward from index 0 with GetNextBlock until IsBlockVisible holds, then
            /// focuses that block and stops. If no block is visible, nothing changes.
            /// </summary>
            public void GotoFirstEntry()
            {
                ContentBlockInfo newCb = this[0];
                do
                {                    
                    if (IsBlockVisible(newCb) == true)
                    {                        
                        SetCurrentBlock(newCb, true);
                        if (CurrentContentBlock != null)
                        {
                            CurrentContentBlock.Invalidate();
                        }
                        FocusCurrentElement();                                
                        return;                                                                        
                    }
                    else
                    {
                        newCb = GetNextBlock(newCb, false);
                    }
                }while(newCb != null);
            }

            /// <summary>
            /// With no current block, GotoFirstPosition(false) picks one without focusing, and the
            /// method returns if there is none. At the last block it returns without focusing. In
            /// open mode, entries also need OpenFillableItems &gt; 0. When no later entry is found,
            /// the current block is only refocused.
            /// </summary>
            public void GotoNextEntry(bool bOpenEntry)
            {
                var cb = _currentContentBlockInfo;
                if (cb == null)
                {
                    GotoFirstPosition(false);
                    cb = _currentContentBlockInfo;
                    if (cb == null)
                        return;
                }
                var cbIndex = GetBlockIndex(cb);
                if (cbIndex == Count - 1)
                {
                    return;
                }

                if (bOpenEntry)
                    cbIndex = FindIndex(cbIndex + 1, FindOpenEntry);
                else
                    cbIndex = FindIndex(cbIndex + 1, FindEntry);

                if (cbIndex != -1)
                {
                    SetCurrentBlock(this[cbIndex], true);
                    TabToNextElement(false);
                }

                FocusCurrentElement();
            }

            /// <summary>
            /// Mirror of GotoNextEntry scanning backward, but TabToNextElement(false) lands on the
            /// first element of the previous entry, not its last.
            /// </summary>
            public void GotoPreviousEntry(bool bOpenEntry)
            {
                var cb = _currentContentBlockInfo;
                if (cb == null)
                {
                    GotoLastPosition(false);
                    cb = _currentContentBlockInfo;
                    if (cb == null)
                        return;
                }
                var cbIndex = GetBlockIndex(cb);
                if (cbIndex == 0)
                {
                    return;
                }

                if (bOpenEntry)
                    cbIndex = FindLastIndex(cbIndex - 1, FindOpenEntry);
                else
                    cbIndex = FindLastIndex(cbIndex - 1, FindEntry);


                if (cbIndex != -1)
                {
                    SetCurrentBlock(this[cbIndex], true);
                    TabToNextElement(false);
                }

                FocusCurrentElement();
            }

        #endregion //Navigation-Entries

        #region Navigation-Position
            /// <summary>
            /// Finds the first Position block whose first navigable element is visible. Without
            /// bFocus only the current block changes.
            /// </summary>
            public void GotoFirstPosition(bool bFocus)
            {
                var index = FindIndex(0, FindPosition);
                if (index != -1)
                {
                    SetCurrentBlock(this[index], true);
                    if (bFocus)
                    {
                        if (CurrentContentBlock != null)
                        {
                            CurrentContentBlock.Invalidate();
                        }

                        this.TabToNextElement(false);
                        FocusCurrentElement();
                    }
                }
            }

            /// <summary>
            /// Invalidates before SetCurrentBlock so the pointer is cleared even if the block is
            /// already current. With bFocus, TabToNextElement(true) picks the first editable
            /// element, possibly in a later block.
            /// </summary>
            public void GotoLastPosition(bool bFocus)
            {
                var index = FindLastIndex(this.Count - 1, FindPosition);
                if (index != -1)
                {
                    this[index].Invalidate();
                    this.SetCurrentBlock(this[index], true);

                    if (bFocus)
                    {
                        this.TabToNextElement(true);
                        FocusCurrentElement();
                    }
                }

            }
        #endregion // Navigation-Position

        #region Navigation-BiderAdress
            /// <summary>
            /// Returns the first visible entry that has an Address field, or null; the current
            /// block is not changed.
            /// </summary>
            public ContentBlockInfo GetBiderAdressBlock()
            {
                ContentBlockInfo ret = null;

                var index = FindIndex(0, FindBiderAdress);
                if (index != -1)
                {
                    ret = this[index];
                }
                return ret;
            }

        #endregion // Navigation-BiderAdress

        #region Finder

        /// <summary>
        /// Finder predicates for FindIndex and FindLastIndex. When GetFirstElement returns null,
        /// IsElementVisible gives null, so blocks with no navigable element never match.
        /// </summary>
        private bool FindPosition(ContentBlockInfo currentBlockInfo)
            {
                if (currentBlockInfo.IsPosition)
                {
                    bool? visibleFlag = IsElementVisible(currentBlockInfo.GetFirstElement());
                    return (visibleFlag == true);
                }
                return false;
            }

            private bool FindOpenPosition(ContentBlockInfo currentBlockInfo)
            {
                if (currentBlockInfo.IsPosition && 
					currentBlockInfo.ContentBlock.DataParent.OpenFillableItems > 0)
                {
                    bool? visibleFlag = IsElementVisible(currentBlockInfo.GetFirstElement());
                    return (visibleFlag == true);
                }
                return false;
            }
            /// <summary>
            /// An open entry is a Position or OtherEditable block with OpenFillableItems &gt; 0
            /// whose first navigable element is visible.
            /// </summary>
            private bool FindOpenEntry(ContentBlockInfo currentBlockInfo)
            {
                if (currentBlockInfo.IsPositionOrOtherEditable && 
					currentBlockInfo.ContentBlock.DataParent.OpenFillableItems > 0)
                {
                    bool? visibleFlag = IsElementVisible(currentBlockInfo.GetFirstElement());
                    return (visibleFlag == true);
                }
                return false;
            }

            private bool FindEntry(ContentBlockInfo currentBlockInfo)
            {
                if (currentBlockInfo.IsPositionOrOtherEditable)
                {
                    bool? visibleFlag = IsElementVisible(currentBlockInfo.GetFirstElement());
                    return (visibleFlag == true);
                }
                return false;
            }

            private bool FindBiderAdress(ContentBlockInfo currentBlockInfo)
            {
                if (currentBlockInfo.IsPositionOrOtherEditable && 
					currentBlockInfo.ContainsGaebInputFieldType(GaebInputFieldType.Address))
                {
                    bool? visibleFlag = IsElementVisible(currentBlockInfo.GetFirstElement());
                    return (visibleFlag == true);
                }
                return false;
            }

        #endregion // Finder

        /// <summary>
        /// Walks two Parent steps up from RootSection, through the FlowDocument, to the viewer.
        /// </summary>
        private void FocusFlowDocumentScrollViewer()
        {
            ((FlowDocumentScrollViewer)(((FlowDocument)RootSection.Parent).Parent)).Focus();
        }

        #endregion // Class Methods

        #region Class Properties

        /// <summary>
        /// Either null or an instance from this list, since SetCurrentBlock resolves the block by
        /// name.
        /// </summary>
        private ContentBlockInfo _currentContentBlockInfo;
        private Section _rootSection;

        /// <summary>
        /// Both start true and are updated only when SetCurrentBlock changes the block, so later
        /// changes to OpenFillableItems are not reflected until then.
        /// </summary>
        private bool _hasNextOpenEntry = true;
        private bool _hasPreviousOpenEntry = true;

        // making it public again - for jump from upping comp to header
        public ContentBlockInfo CurrentContentBlock { get { return _currentContentBlockInfo; } }
        public Section RootSection { get { return _rootSection; } set { _rootSection = value; } }

        public bool HasNextOpenEntry { get { return _hasNextOpenEntry; } }
        public bool HasPreviousOpenEntry    { get { return _hasPreviousOpenEntry; } }
        #endregion // Class Properties
    }
}
