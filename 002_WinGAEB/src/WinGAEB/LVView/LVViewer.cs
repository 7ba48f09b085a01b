/*
 * A ListBox that shows MarkupElement rows, each built as an LVItemPanel, and moves keyboard focus
 * between the input fields registered for each data parent. Fields are registered and removed
 * through AddJumpableItem and DeleteJumpableItem into two dictionaries keyed by ValidDataParentID:
 * one holds Tab/Enter stops, the other holds fields that are editable but skipped when stepping.
 * Key handlers, mouse handling and the block jumps set LastTabDirection and clear the pending
 * focus state before they change the selection. OnSelectionChanged then highlights the row, raises
 * SelectedItemChanged and, deferred to idle time, focuses a field chosen by that direction.
 * Printing switches the global item builder to "PrintItemBuilder" and back to "UIItemBuilder"
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GaebXmlData;
using WinGAEB.Controls;
using WinGAEB.Print;
using WinGAEB.Tools;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;

namespace WinGAEB.LVView
{
    public class LVViewer : ListBox
    {
        InternalObjectHelper _currentFocused = null; // last focused actual DependencyObject wich can be used to initially focus ehnenter element in ITEMBLOCK
        DependencyObject _lastRequested = null; // saves the requested dependencyobject for future actions

        /// <summary>
        /// In this class the master list never stores fields; it only holds LastTabDirection and
        /// decides through AddableType and IsEditableButNotJumpable which dictionary a new field
        /// goes into.
        /// </summary>
        GaebInputTypePriorityList _masterPriorityList = new GaebInputTypePriorityList();
        /// <summary>
        /// Keyed by ValidDataParentID; the entries of each list are the stops that Tab, Enter,
        /// FocusFirstElement and FocusLastElement step through by index.
        /// </summary>
        Dictionary<string, GaebInputTypePriorityList> _currentJumpableElements = new Dictionary<string, GaebInputTypePriorityList>();
        /// <summary>
        /// These entries are never stepped through by index. Their key still counts as a known
        /// group in the ContainsKey checks, and GetHelperByDependencyObject searches them.
        /// </summary>
        Dictionary<string, GaebInputTypePriorityList> _currentNotJumpableElements = new Dictionary<string, GaebInputTypePriorityList>();

        ScrollViewer _scrollViewer = null; // saves the internal scrollviewer of the ListBox

        /// <summary>
        /// Divides the available width in MaxContentWidth. Setting Zoom only stores the value and
        /// does not trigger a new layout here.
        /// </summary>
        double _zoom = 1.2d;
        
        // raised when the selected item changes
        public OnSelectedItemChanged SelectedItemChanged;

        // automatic focus on selection change
        bool _autoFocus = true;

        public LVViewer() : base()
        {
            // The handler is registered on this ListBox, so the panel inside every container that
            // virtualization recycles is told through OnUnloaded.
            CleanUpVirtualizedItemEventHandler myHandler = CleanupVirtualizedItem;
            VirtualizingStackPanel.AddCleanUpVirtualizedItemHandler(this, myHandler);
            // every entry is built by the current LVItemBuilder into an LVItemPanel
            ItemTemplate = new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(LVItemPanel)) };
        }
        // every cleanup must be recognized
        private void CleanupVirtualizedItem(object sender, CleanUpVirtualizedItemEventArgs e)
        {
            // Walks down three first-child levels, from the recycled container to its first child
            // and then to that child's first child, and expects the LVItemPanel there. Any other
            // visual structure yields null, and nothing is called.
            DependencyObject subItem = VisualTreeHelper.GetChild(e.UIElement, 0);
            DependencyObject subItemLevel = VisualTreeHelper.GetChild(subItem, 0);
            LVItemPanel lvrt = VisualTreeHelper.GetChild(subItemLevel, 0) as LVItemPanel;

            if (lvrt != null)
            {
                lvrt.OnUnloaded(e.UIElement, e);    
            }
        }
        /// <summary>
        /// Example: ActualWidth 630 and Zoom 1.2 give (630 - 30) / 1.2 = 500.
        /// </summary>
        public double MaxContentWidth { get { return (ActualWidth -30d)/Zoom; } }

        public double Zoom
        {
            get { return _zoom; }
            set { _zoom = value; }
        }

        // current focused element (DependencyObject) which is wraped into InternalObjectHelper
        public InternalObjectHelper CurrentFocused
        {
            get
            {
                return _currentFocused;
            }
        }
        // simple wrapper
        public GaebInputTypePriorityList.TabDirection LastTabDirection
        {
            get
            {
                return _masterPriorityList.LastTabDirection;
            }
            set
            {
                _masterPriorityList.LastTabDirection = value;
            }
        }

        // get saved ScollViewer or fetch the new one
        private ScrollViewer ScrollViewer
        {
            get
            {
                // The template's ScrollViewer is looked up only once and then cached. It stays
                // null until the template has been applied, so callers check it for null.
                if (_scrollViewer == null)
                {
                    _scrollViewer = WinGAEBGlobals.FindVisualChild<ScrollViewer>(this);
                }

                return _scrollViewer;
            }
        }
        // auto focus on selectionchanged on/off
        public bool AutoFocus
        {
            get
            {
                return _autoFocus ;
            }
            set
            {
                _autoFocus = value;
            }
        }
        // overrides the selectionchanged event and takes the ownership
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            
            // When ItemsSource is cleared, or the selection becomes empty, only the base handling
            // runs.
            if (this.ItemsSource != null && this.SelectedItem != null) // only proceed if selected item has changed
            {
                MarkupElement mkelem = (MarkupElement)this.SelectedItem;

                // Marks the row's content block as highlighted. IsElementInHighlightedBlock reads
                // this flag later to choose which fields may take focus.
                mkelem.MyContentBlock.Highlighted = true;

                if (SelectedItemChanged != null)
                {
                    // Subscribers receive the row's ValidDataParent, not the MarkupElement row
                    // itself.
                    SelectedItemChanged.Invoke(this, mkelem.ValidDataParent);
                }
                ScrollIntoView(mkelem);

                // deferred with dispatcher priority SystemIdle
                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, (Action)(() =>
                {
                    // This body runs at SystemIdle priority, so it starts only after the
                    // dispatcher has finished higher-priority work such as layout and rendering.
                    // Any exception is only written to debug output.
                    try
                    {
                        if (!AutoFocus)
                        {
                            FocusSelectedItem();
                        }

                        // A text box passed to SelectItem takes precedence. It is mapped to its
                        // registered helper, and that helper is null if the box was never added
                        // through AddJumpableItem.
                        if (_lastRequested != null)
                        {
                            _currentFocused = GetHelperByDependencyObject(_lastRequested);
                        }

                        if (_currentFocused == null)
                        {
                            if (SelectedItem == null)
                            {
                                return;
                            }

                            // If neither dictionary holds a group for the row's parent, there is
                            // no field to choose, so only the list item container receives focus.
                            if (!_currentJumpableElements.ContainsKey(((MarkupElement)SelectedItem).ValidDataParentID) && 
                                !_currentNotJumpableElements.ContainsKey(((MarkupElement)SelectedItem).ValidDataParentID))
                            {
                                FocusSelectedItem(); 
                                return;
                            }
                            
                            // The direction was set by whoever changed the selection. Down, None
                            // and the block jumps focus the first stop, Up focuses the last stop,
                            // and Other (a click) leaves focus where the mouse put it. The two
                            // FirstEditable variants prefer a text box, with or without preferring
                            // an empty one.
                            switch (_masterPriorityList.LastTabDirection)
                            {
                                case GaebInputTypePriorityList.TabDirection.None:
                                case GaebInputTypePriorityList.TabDirection.Down:
                                    FocusFirstElement(false, true);
                                    break;
                                case GaebInputTypePriorityList.TabDirection.Up:
                                    FocusLastElement();
                                    break;
                                case GaebInputTypePriorityList.TabDirection.Other:
                                    break;
                                case GaebInputTypePriorityList.TabDirection.FirstEditable:
                                    FocusFirstElement(true, true);
                                    break;
                                case GaebInputTypePriorityList.TabDirection.FirstEditableNotOpen:
                                    FocusFirstElement(true, false);
                                    break;
                                default:
                                    break;
                            }

                        }
                        // Clears the request so that a later selection change does not reuse the
                        // same text box.
                        _lastRequested = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.ToString());
                    }
                }));
            }
        }
        // set the selected item and focus
        public void SelectItem(MarkupElement element, DependencyObject currentFocused)
        {
            if (element != null)
            {
                // Only an ExtendedTextBox is remembered. Any other object, or null, clears the
                // request.
                _lastRequested = currentFocused as ExtendedTextBox;
                // Selecting a different row raises OnSelectionChanged, which resolves the request
                // later. Reselecting the same row raises no event, so the request is resolved
                // right away in the else branch.
                if (SelectedItem != element)
                {
                    _currentFocused = null;
                    SelectedItem = element;
                }
                else
                {
                    _currentFocused = GetHelperByDependencyObject(_lastRequested);
                }
            }
        }

        public void InvalidateCache()
        {
            // Registrations are dropped and ItemsSource is reset to the same source, which forces
            // new item containers. The dictionaries stay empty until AddJumpableItem is called
            // again. Restoring SelectedItem afterwards raises OnSelectionChanged.
            _currentJumpableElements.Clear();
            _currentNotJumpableElements.Clear();
            var xx = ItemsSource;
            var zz = SelectedItem;
            ItemsSource = null;
            this.ItemsSource = xx;
            this.SelectedItem = zz;
        }
        // return  InternalObjectHelper by DependencyObject
        private InternalObjectHelper GetHelperByDependencyObject(DependencyObject dp)
        {
            // The jumpable groups are searched first and the not-jumpable groups second, and the
            // first match wins. The result is null if neither holds the object.
            InternalObjectHelper help = null;

            // search in actual group
            foreach (var gr in _currentJumpableElements)
            {
                help = gr.Value.GetHelperByDependencyObject(dp);
                if (help != null)
                {
                    break;
                }
            }
            if (help == null)
            {
                // if not found search in not jumpable but editabel elements
                foreach (var gr in _currentNotJumpableElements)
                {
                    help = gr.Value.GetHelperByDependencyObject(dp);
                    if (help != null)
                    {
                        break;
                    }
                }
            }
            return help;
        }

        // checks wether the given ExtendedTextBox ExtendedTextBox is a multi line box
        public static bool IsElementMultiLineBox(ExtendedTextBox etb)
        {
            bool isMultiLine = false;
            if (etb != null )
            {
                // Both conditions are needed. For example, a box with MaxLines 1 that catches
                // Enter is not treated as multi-line, so Enter and the arrow keys still navigate
                // away from it.
                if (etb.MaxLines > 1 && etb.CatchesEnter)
                {
                    isMultiLine = true;
                }
            }

            return isMultiLine;
        }

        // select first block (content)
        public void HighlightFirstBlock()
        {
            MarkupElementSerializer ItemsList = (MarkupElementSerializer)ItemsSource;
            // Picks the first row whose first child is VisibleEx. With no request passed, focus
            // first goes to the container, and the deferred step in OnSelectionChanged then moves
            // it to the first stop.
            foreach (MarkupElement element in ItemsList)
            {
                if (element.Children[0].VisibleEx)
                {
                    SelectItem(element, null);
                    FocusElement();
                    break;
                }
            }
            
        }

        // select last block (footer)
        public void HighlightLastBlock()
        {
            // This direction stays in effect only if no visible row exists; otherwise the loop
            // replaces it with Up before changing SelectedIndex.
            LastTabDirection = GaebInputTypePriorityList.TabDirection.FirstEditableNotOpen;
            MarkupElementSerializer ItemsList = (MarkupElementSerializer)ItemsSource;
            for (int i = ItemsList.Count - 1; i >= 0; i--)
            {
                MarkupElement element = ItemsList[i];
                if (element.Children[0].VisibleEx)
                {
                    // Up makes the deferred step in OnSelectionChanged focus the last stop of the
                    // selected group.
                    _masterPriorityList.LastTabDirection = GaebInputTypePriorityList.TabDirection.Up;
                    _lastRequested = null;
                    _currentFocused = null;
                    SelectedIndex = i;
                    break;
                }
            }
            // Runs whether or not a row was found. If _currentFocused is null, the list item
            // container is focused.
            FocusElement();
        }

        // focus current focused ExtendedTextBox
        public void FocusElement()
        {
            // A null helper means no field has been chosen yet, so the container of the selected
            // row takes focus instead.
            if (_currentFocused != null)
            {
                ExtendedTextBox etb = _currentFocused.DependencyObject as ExtendedTextBox;
                if (etb != null)
                {
                    etb.DelayedFocus();
                }
                // A helper can wrap either a text box or an inline element. For an inline, any
                // exception thrown by Focus is swallowed.
                Inline run = _currentFocused.DependencyObject as Inline;
                if( run != null)
                {
                    try
                    {
                        run.Focus();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                FocusSelectedItem();
            }
        }

        // sets focus on the container element
        public void FocusSelectedItem()
        {
            if (SelectedItem != null)
            {
                // ContainerFromItem returns null for an item whose container has not been
                // generated, for example one that virtualization has not realized, and then
                // nothing is focused.
                var cont = ItemContainerGenerator.ContainerFromItem(SelectedItem) as ListBoxItem;
                if (cont != null)
                {
                    try
                    {
                        cont.Focus();
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.ToString());
                    }

                }
            }
        }
        
        //focus the first ExtendedTextBox within the actual block group
        private void FocusFirstElement(bool editableElement, bool openElement)
        {
            // Does nothing unless some group exists and the selected row's parent has a jumpable
            // group; in that case the earlier focus is left unchanged.
            if (_currentJumpableElements.Count > 0 && SelectedItem != null)
            {
                string key = ((MarkupElement)SelectedItem).ValidDataParentID;
                if (!_currentJumpableElements.ContainsKey(key))
                {
                    return;
                }

                // Without the editable flag, the first stop is used only if its block is
                // highlighted. Otherwise _currentFocused stays null, and FocusElement falls back
                // to the container.
                if (!editableElement)
                {
                    _currentFocused = null;
                    InternalObjectHelper element = _currentJumpableElements[key][0];
                    if (IsElementInHighlightedBlock(element.DependencyObject))
                    {
                        _currentFocused = element;
                    }
                }
                else
                {
                    _currentFocused = null;
                    foreach (InternalObjectHelper element in _currentJumpableElements[key])
                    {
                        // The exact-type check skips stops of classes derived from
                        // ExtendedTextBox, as well as inline elements.
                        if (element.DependencyObject.GetType() == typeof(ExtendedTextBox) && IsElementInHighlightedBlock(element.DependencyObject))
                        {
                            // With openElement set, the first text box whose MarkupElement has
                            // ContentIsFilled false wins, and filled boxes are passed over.
                            // Without it, the first highlighted text box wins.
                            if (openElement)
                            {
                                // focus empty element
                                if (((MarkupElement)((ExtendedTextBox)element.DependencyObject).DataContext).ContentIsFilled == false)
                                {
                                    _currentFocused = element;
                                    break;
                                }
                            }
                            else
                            {
                                // focus first element anyway
                                _currentFocused = element;
                                break;
                            }
                        }
                    }

                    // If no text box qualifies, the group's first stop is used even when its block
                    // is not highlighted.
                    if (_currentFocused == null)
                    {
                        _currentFocused = _currentJumpableElements[key][0];
                    }
                }
                FocusElement();
            }

        }

        // jump to first position element
        private void FocusFirstPosition()
        {
            // GetFirstPosition decides the target row. If it returns null, SelectItem does nothing
            // and the first visible row is selected instead.
            MarkupElementSerializer ItemsList = ItemsSource as MarkupElementSerializer;
            MarkupElement element = ItemsList.GetFirstPosition(false, true);
            SelectItem(element, null);
            if (element == null)
            {
                if (ItemsList.Count > 0)
                {
                    foreach (MarkupElement elem in ItemsList)
                    {
                        if (elem.Children[0].VisibleEx)
                        {
                            SelectItem(elem, null);
                            break;
                        }
                    }
                }
            }
            FocusElement();
        }

        // focus last ExtendedTextBox in block group
        private void FocusLastElement()
        {
            if (_currentJumpableElements.Count > 0 && SelectedItem != null)
            {
                string key = ((MarkupElement)SelectedItem).ValidDataParentID;
                if (!_currentJumpableElements.ContainsKey(key))
                {
                    return;
                }
                // Takes the last stop by index; for a group with 3 stops this is index 2.
                _currentFocused = _currentJumpableElements[key][_currentJumpableElements[key].Count - 1];
                FocusElement();
            }
        }

        // focus next element in block group
        // or jump to next content block
        private void FocusNextElement()
        {
            if (SelectedItem != null)
            {
                string key = ((MarkupElement)SelectedItem).ValidDataParentID;
                // If no group matches, the ID produced by StringHelper.Increase is tried. If that
                // also has no entry, the key press does nothing.
                if (!_currentJumpableElements.ContainsKey(key) && !_currentNotJumpableElements.ContainsKey(key))
                {
                    key = StringHelper.Increase(key); // implizit jump to end o block -> RGitem
                    if (!_currentJumpableElements.ContainsKey(key) && !_currentNotJumpableElements.ContainsKey(key))
                    {
                        return;
                    }
                }
                // The key may exist only among the not-jumpable groups, in which case the indexer
                // throws and the catch sets pos to -1. An unregistered _currentFocused also gives
                // -1, and both cases jump to the next block.
                int pos = -1;
                try
                {
                    pos = _currentJumpableElements[key].IndexOf(_currentFocused);
                }
                catch
                {
                    pos = -1;
                }
                if (pos != -1)
                {
                    // For example, with 4 stops, positions 0 to 2 move to the next stop, while
                    // position 3, the last stop, jumps to the next selectable block.
                    if (pos + 1 <= _currentJumpableElements[key].Count - 1)
                    {
                        _currentFocused = _currentJumpableElements[key][pos + 1];
                        FocusElement();
                    }
                    else
                    {
                        GotoNextSelectableBlock(false);
                    }
                }
                else
                {
                    GotoNextSelectableBlock(false);
                }
            }
        }

        // focus previous ExtendedTextBox in block group
        // or jump to prior content block
        private void FocusPreviousElement()
        {
            if (SelectedItem != null)
            {
                string key = ((MarkupElement)SelectedItem).ValidDataParentID;
                // Unlike FocusNextElement, no substitute key is tried here.
                if (!_currentJumpableElements.ContainsKey(key) && !_currentNotJumpableElements.ContainsKey(key))
                {
                    return;
                }

                int pos = -1;
                try
                {
                    // Same fallback as in FocusNextElement: a key known only as a not-jumpable
                    // group, or an unregistered focus, gives -1 and moves to the previous block.
                    pos = _currentJumpableElements[key].IndexOf(_currentFocused);
                }
                catch
                {
                    pos = -1;
                }
                if (pos != -1)
                {
                    // From the first stop, at position 0, this moves to the previous selectable
                    // block, where the Up direction then focuses that block's last stop.
                    if (pos - 1 >= 0)
                    {
                        _currentFocused = _currentJumpableElements[key][pos - 1];
                        FocusElement();
                    }
                    else
                    {
                        GotoPreviousSelectableBlock(false);
                    }
                }
                else
                {
                    GotoPreviousSelectableBlock(false);
                }
            }
        }

        // checks weather the given DependencyObject is within a highlighted block
        private bool IsElementInHighlightedBlock(DependencyObject dp)
        {
            // The object must be an ExtendedTextBox or a BindableRun whose DataContext is a
            // MarkupElement. The answer comes from the highlight flag of that element's root
            // markup.
            ExtendedTextBox etext = dp as ExtendedTextBox;
            BindableRun brun = dp as BindableRun;

            MarkupElement element = null;

            if (etext != null)
            {
                element = etext.DataContext as MarkupElement;
            }
            else if (brun != null)
            {
                element = brun.DataContext as MarkupElement;
            }

            return element.RootMarkup.MyContentBlock.Highlighted;
        }

        // on Alt+Down jump to next block group
        public void GotoNextSelectableBlock(bool onlyPositions)
        {
            MarkupElementSerializer ItemsList = (MarkupElementSerializer)ItemsSource;
            string currkey = ((MarkupElement)this.SelectedItem).ValidDataParentID;
            
            // Expects a selection, because the current ID is read from SelectedItem without a null
            // check. Rows that belong to the current parent are skipped, so the jump always leaves
            // the current group.
            for (int i = this.SelectedIndex + 1; i < ItemsList.Count; i++)
            {
                MarkupElement markelem = ItemsList[i];

                if (currkey != markelem.ValidDataParentID)
                {
                    // only set on editable elements
                    // first try only to set on position items
                    if (onlyPositions)
                    {
                        // With onlyPositions, a row qualifies only if its parent has
                        // OwnFillableItems greater than 0. Otherwise the row itself must be
                        // EditableAndVisible.
                        if (markelem.ValidDataParent.OwnFillableItems > 0)
                        {
                            _masterPriorityList.LastTabDirection = GaebInputTypePriorityList.TabDirection.Down;
                            _lastRequested = null;
                            _currentFocused = null;
                            // Direction and focus state are reset before SelectedIndex changes,
                            // because the resulting OnSelectionChanged reads them. If no row
                            // qualifies, nothing changes.
                            SelectedIndex = i;
                            break;
                        }
                    }
                    else if (markelem.EditableAndVisible)
                    {
                        _masterPriorityList.LastTabDirection = GaebInputTypePriorityList.TabDirection.Down;
                        _lastRequested = null;
                        _currentFocused = null;
                        SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        
        // on Alt+Up jump to prior block group
        public void GotoPreviousSelectableBlock(bool onlyPositions)
        {
            MarkupElementSerializer ItemsList = (MarkupElementSerializer)ItemsSource;
            string currkey = ((MarkupElement)this.SelectedItem).ValidDataParentID;
            
            // Scans upward from the row above the selection, so the match is the nearest
            // qualifying row above, usually the last row of the previous group.
            for (int i = this.SelectedIndex - 1; i >= 0; i--)
            {
                MarkupElement markelem = ItemsList[i];

                if (currkey != markelem.ValidDataParentID)
                {
                    // only set on editable elements
                    // first try only to set on position items
                    if (onlyPositions)
                    {
                        if (markelem.ValidDataParent.OwnFillableItems > 0)
                        {
                            _masterPriorityList.LastTabDirection = GaebInputTypePriorityList.TabDirection.Up;
                            _lastRequested = null;
                            _currentFocused = null;
                            SelectedIndex = i;
                            break;
                        }
                    }
                    else if (markelem.EditableAndVisible)
                    {
                        _masterPriorityList.LastTabDirection = GaebInputTypePriorityList.TabDirection.Up;
                        _lastRequested = null;
                        _currentFocused = null;
                        // Direction Up makes OnSelectionChanged focus the last stop of the group
                        // reached.
                        SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        //Add an jumpable (or not) editable element to _currentJumpable(not)Elements collection 
        public void AddJumpableItem(string parentDataClassID, DependencyObject dp, GaebInputFieldType inputFieldType)
        {
            // The object's DataContext must be a MarkupElement, because its ValidDataParent name
            // is read for the log entry.
            if (dp == null)
            {
                throw new ArgumentNullException("dp");
            }
            if (parentDataClassID== null)
            {
                throw new ArgumentNullException("parentMarkupID");
            }
            
            MarkupElement datactx = GetMarkupFromDataContext(dp);
            WinGAEBGlobals.FileLog.LogInfo("AddJumpableItem", String.Format("Try to add '{0}' ({1})", parentDataClassID, datactx.ValidDataParent.Name));
            
            // Each field type goes into at most one dictionary. A type that is neither addable nor
            // editable-but-not-jumpable is not stored, although the second log entry is still
            // written.
            if(_masterPriorityList.AddableType(inputFieldType))
            {
                // A group list is created the first time its parent ID is seen. Adding the same
                // object twice is left to GaebInputTypePriorityList.Add.
                if (!_currentJumpableElements.ContainsKey(parentDataClassID))
                {
                    _currentJumpableElements.Add(parentDataClassID, new GaebInputTypePriorityList());
                }
                _currentJumpableElements[parentDataClassID].Add(inputFieldType, dp);
            }
            else if (_masterPriorityList.IsEditableButNotJumpable(inputFieldType))
            {
                if (!_currentNotJumpableElements.ContainsKey(parentDataClassID))
                {
                    _currentNotJumpableElements.Add(parentDataClassID, new GaebInputTypePriorityList());
                }
                _currentNotJumpableElements[parentDataClassID].Add(inputFieldType, dp);
            }
            WinGAEBGlobals.FileLog.LogInfo("AddJumpableItem", String.Format("Adding '{0}' ({1}) => {2}", parentDataClassID, datactx.ValidDataParent.Name, inputFieldType.ToString()));
        }

        // removes a registered DependencyObject from the _currentJumpable(not)Elements collection
        public void DeleteJumpableItem(string parentDataClassID, MarkupElement dataContext)
        {
            // Only one dictionary is cleaned: if the ID has a jumpable group, the not-jumpable
            // dictionary is not checked for it.
            if (_currentJumpableElements.ContainsKey(parentDataClassID))
            {
                // Matching entries are collected first and removed afterwards, so the list is not
                // changed while it is being enumerated. An entry matches when the UIID of its root
                // markup equals the UIID of the given element.
                List<InternalObjectHelper> indActElem = new List<InternalObjectHelper>();
                foreach (InternalObjectHelper asElem in _currentJumpableElements[parentDataClassID])
                {
                    MarkupElement elem = GetMarkupFromDataContext(asElem.DependencyObject);
                    if (elem.RootMarkup.UIID == dataContext.UIID)
                    {
                        indActElem.Add(asElem);
                    }
                }

                foreach (var item in indActElem)
                {
                    _currentJumpableElements[parentDataClassID].Remove(item);
                }
                // Empty groups are removed so that the ContainsKey checks elsewhere treat this
                // parent as having no fields.
                if (_currentJumpableElements[parentDataClassID].Count == 0)
                {
                    WinGAEBGlobals.FileLog.LogInfo("RemovingJumpableItem", parentDataClassID);
                    _currentJumpableElements.Remove(parentDataClassID);
                }
            }
            else if (_currentNotJumpableElements.ContainsKey(parentDataClassID))
            {
                List<InternalObjectHelper> indActElem = new List<InternalObjectHelper>();
                foreach (InternalObjectHelper asElem in _currentNotJumpableElements[parentDataClassID])
                {
                    MarkupElement elem = GetMarkupFromDataContext(asElem.DependencyObject);
                    if (elem.RootMarkup.UIID == dataContext.UIID)
                    {
                        indActElem.Add(asElem);
                    }
                }

                foreach (var item in indActElem)
                {
                    _currentNotJumpableElements[parentDataClassID].Remove(item);
                }
                if (_currentNotJumpableElements[parentDataClassID].Count == 0)
                {
                    WinGAEBGlobals.FileLog.LogInfo("RemovingNotJumpableItem", parentDataClassID);
                    _currentNotJumpableElements.Remove(parentDataClassID);
                }
            }
        }

        /// <summary>
        /// Just for fallback purpose not encapsulated within Extend ExtendedTextBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TextBoxFocus(object sender, RoutedEventArgs e)
        {
            // The sender must be an ExtendedTextBox whose DataContext is a MarkupElement. The root
            // markup row is selected, and this box is requested as the field to focus.
            ExtendedTextBox etb = sender as ExtendedTextBox;
            SelectItem(((MarkupElement)etb.DataContext).RootMarkup, etb);
        }

        /// <summary>
        /// returns the MarkupElement object behind the two possible DependencyObject DataContext
        /// </summary>
        /// <param name="dp"></param>
        /// <returns></returns>
        public static MarkupElement GetMarkupFromDataContext(DependencyObject dp)
        {
            MarkupElement elem = null;
            // Controls such as text boxes derive from FrameworkElement, and inline elements such
            // as Run derive from FrameworkContentElement; both expose DataContext.
            if (dp is FrameworkElement)
            {
                FrameworkElement fwElement = dp as FrameworkElement;
                elem = fwElement.DataContext as MarkupElement;
            }
            else
            {
                // Any other object ends up as null here, so dp must be one of the two kinds.
                FrameworkContentElement fwcElement = dp as FrameworkContentElement;
                elem = fwcElement.DataContext as MarkupElement;
            }
            return elem;
        }

        /// <summary>
        /// our custom fallback on mouse request outside the possible execution area of an ExtendendTextBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnSubItemMouseDown(object sender, MouseEventArgs e)
        {
            // Clicks only matter when they land on a panel whose row is not yet selected.
            LVItemPanel itempanel = sender as LVItemPanel;

            ExtendedTextBox etb = ExtendedTextBox.GetBoxFromTextBoxView(e.OriginalSource as DependencyObject);
            Button but = e.Source as Button;
            Run run = e.Source as Run;
            if (itempanel != null)
            {
                if (SelectedItem != itempanel.DataContext)
                {
                    // stopEvent is false only for a click that hits no text box that catches
                    // Enter, no button, and no Run bound to a NavigationMarkupElement. In that
                    // case the event is marked handled, and the first editable field is focused.
                    // Every other click passes through, and the Other direction leaves focus with
                    // the control under the mouse.
                    bool stopEvent = true;
                    // stop the event only when not on multiline textbox or button 
                    if (etb == null || !IsElementMultiLineBox(etb))
                    {
                        if(etb == null || !etb.CatchesEnter)
                        {
                            if (but == null)
                            {
                                // For example, a click on plain row background gives a null run,
                                // so stopEvent becomes false.
                                stopEvent = (run == null || run.DataContext as NavigationMarkupElement == null ? false : true);
                            }
                            else
                            {
                                stopEvent = true;
                            }
                        }
                    }
                    else
                    {
                        stopEvent = true;
                    }
                    if (stopEvent)
                    {
                        _masterPriorityList.LastTabDirection = GaebInputTypePriorityList.TabDirection.Other;
                    }
                    else
                    {
                        _masterPriorityList.LastTabDirection = GaebInputTypePriorityList.TabDirection.FirstEditable;
                    }
                    _lastRequested = null;
                    _currentFocused = null;
                    SelectedItem = itempanel.DataContext;
                    // The event is handled only in the plain-area case, so buttons, links and text
                    // boxes still receive their own click.
                    if (!stopEvent)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// our custom fallback on preview key up (can go away theoretically)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnSubItemPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Key releases from sub items go through the same key handling as key presses.
            OnPreviewKeyDown(e);
        }

        /// <summary>
        /// our OnPreviewKeyDown Altertation
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            try
            {
                ExtendedTextBox etb = e.OriginalSource as ExtendedTextBox;
                // This local shadows the field, but it is filled through the lazy ScrollViewer
                // property.
                ScrollViewer _scrollViewer = ScrollViewer;
                switch (e.Key)
                {
                    case Key.Enter:
                        // A multi-line box keeps Enter for new lines. The event is left unhandled,
                        // and no navigation happens.
                        if (IsElementMultiLineBox(etb))
                        {
                            return;
                        }
                        else
                        {
                            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                            {
                                FocusPreviousElement();
                            }
                            else
                            {
                                FocusNextElement();
                            }
                        }

                        e.Handled = true;
                        break;
                    case Key.Tab:
                        if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                        {
                            FocusPreviousElement();
                        }
                        else
                        {
                            FocusNextElement();
                        }
                        e.Handled = true;
                        break;
                    case Key.Down:
                        // Inside a multi-line box the arrow keys stay with the box. In every other
                        // case the event is always marked handled.
                        if (etb == null || !IsElementMultiLineBox(etb))
                        {
                            // inkrement by one and proof whether its visible or not
                            string actKey = ((MarkupElement)this.SelectedItem).ValidDataParentID;
                            MarkupElementSerializer ItemsList = (MarkupElementSerializer)ItemsSource;

                            // Finds the next visible row. If it belongs to the same parent, the
                            // view scrolls one line; if it belongs to a new parent, the first stop
                            // is prepared through Down. In both cases the selection moves to that
                            // row.
                            int i = this.SelectedIndex + 1;
                            for (; i < ItemsList.Count; i++)
                            {
                                MarkupElement markelem = ItemsList[i];

                                if (markelem.Children[0].VisibleEx)
                                {
                                    if (actKey == markelem.ValidDataParentID)
                                    {
                                        if (_scrollViewer != null)
                                        {
                                            _scrollViewer.LineDown();
                                            e.Handled = true;
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        _masterPriorityList.LastTabDirection = GaebInputTypePriorityList.TabDirection.Down;
                                        _currentFocused = null;
                                        _lastRequested = null;
                                        break;
                                    }
                                }
                            }
                            // If no visible row follows, the loop ends at ItemsList.Count and the
                            // selection stays where it is.
                            if (i < ItemsList.Count)
                            {
                                this.SelectedIndex = i;
                            }

                            e.Handled = true;
                        }

                        break;
                    case Key.Up:
                        if (etb == null || !IsElementMultiLineBox(etb))
                        {
                            string actKey = ((MarkupElement)this.SelectedItem).ValidDataParentID;
                            MarkupElementSerializer ItemsList = (MarkupElementSerializer)ItemsSource;
                            
                            // The scan starts at the current row itself, but rows with the current
                            // parent ID are skipped. It therefore lands on the nearest visible row
                            // of another parent above, which OnSelectionChanged then enters at its
                            // last stop.
                            for (int i = this.SelectedIndex; i >= 0; i--)
                            {
                                MarkupElement markelem = ItemsList[i];

                                if (actKey != markelem.ValidDataParentID)
                                {
                                    if (markelem.Children[0].VisibleEx)
                                    {
                                        _masterPriorityList.LastTabDirection = GaebInputTypePriorityList.TabDirection.Up;
                                        _currentFocused = null;
                                        _lastRequested = null;
                                        this.SelectedIndex = i;
                                        break;
                                    }
                                }

                            }

                            e.Handled = true;
                        }
                        break;
                    case Key.Next:
                        // Page Down and Page Up scroll by a page without changing the selection.
                        if (_scrollViewer != null)
                        {
                            ScrollViewer.PageDown();
                            e.Handled = true;
                        }
                        break;
                    case Key.Prior:
                        if (_scrollViewer != null)
                        {
                            ScrollViewer.PageUp();
                            e.Handled = true;
                        }
                        break;
                    case Key.Home:
                        // Shift+Home selects the first visible row whose parent has an Oz value.
                        // Plain Home keeps the default ListBox behavior.
                        if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                        {
                            // Only if there is any element
                            if (((MarkupElementSerializer)ItemsSource).Count > 0)
                            {
                                foreach (MarkupElement elem in (MarkupElementSerializer)ItemsSource)
                                {
                                    // just if visible and not a top level element
                                    if (elem.Children[0].VisibleEx  && elem.ValidDataParent.Oz!=null)
                                    {
                                        SelectItem(elem, null);
                                        break;
                                    }
                                }
                            }
                            e.Handled = true;
                        }
                        else
                        {
                            base.OnPreviewKeyDown(e);
                        }
                        break;
                    default:
                        base.OnPreviewKeyDown(e);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from navigation are logged rather than rethrown, so a failed key
                // press does not end the application.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "OnPreviewKeyDown", ex);
            }

        }

        public void print(object parameter)
        {
            PageRange pr = new PageRange(-1, -1);//print all pages
            LVPrinter theLVP = new LVPrinter();

            // The item builder is switched globally, so rows built while the print job runs use
            // the print layout.
            LVItemBuilderManager.SetCurrentItemBuilder("PrintItemBuilder");
            LVItemBuilder theIB = LVItemBuilderManager.GetItemBuilder("PrintItemBuilder");

            // The page width must be measured first, because the builder's maximum width is taken
            // from it.
            theLVP.MeasurePageWidthWithPadding();

            // Each printed row is sized between 400 and the page width inside the padding.
            theIB.MinWidth = 400;
            theIB.MaxWidth = theLVP.PageSizeWithPadding.Width;
            
            Window window = null;
            // If several WinGAEBMainWindow instances are open, the last one in the collection
            // supplies the resources.
            foreach ( Window _win in System.Windows.Application.Current.Windows)
            {
                if( _win is WinGAEBMainWindow)
                {
                    window = _win;
                }
            }
            // The print builder receives copies of the four edit box resources from the main
            // window, so printed fields can use the same resources.
            ResourceDictionary rd = new ResourceDictionary();
            rd.Add("NumberEditBox", window.Resources["NumberEditBox"]);
            rd.Add("TextEditBox", window.Resources["TextEditBox"]);
            rd.Add("MultiLineTextEditBox", window.Resources["MultiLineTextEditBox"]);
            rd.Add("FormulaTextEditBox", window.Resources["FormulaTextEditBox"]);
            theIB.Resources = rd;            
            theLVP.HeaderTemplate = window.Resources["PrintPageHeader"] as DataTemplate;
            theLVP.FooterTemplate = window.Resources["PrintPageFooter"] as DataTemplate;


            // The whole ItemsSource is laid out as a print document. SaveLVDocument and Close then
            // finish the job.
            theLVP.CreateLVDocument((MarkupElementSerializer)(this.ItemsSource), pr);
            theLVP.SaveLVDocument("");
            theLVP.Close();

            // Restores the on-screen builder for rows built after printing.
            LVItemBuilderManager.SetCurrentItemBuilder("UIItemBuilder");
        }        

    }
}
