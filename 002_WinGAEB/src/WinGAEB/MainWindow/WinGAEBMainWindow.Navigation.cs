/*
 * Provides navigation inside the shown document. Ribbon commands and public calls from search or
 * the checking protocol select a block in LVView. Blocks are found either through
 * _markupSerializer's position lookups, where "open" selects positions still to be filled, or by
 * scanning it for the first visible block whose data node matches. Every CanExecute handler
 * requires DocumentIsShown, and the execute handlers rely on that check instead of testing for
 * null themselves. Tree commands change the IsExpanded state of data nodes or hide the tree
 * column.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TabDirection = WinGAEB.LVView.GaebInputTypePriorityList.TabDirection;

namespace WinGAEB
{
    /// <summary>
    /// Navigation im LV (Ribbon "Navigation"): Kopfdaten, erste/letzte Position, offene Positionen, Baum auf-/zuklappen
    /// und ausblenden; Sprung zu einer OZ (Suche, Prüfprotokoll).
    /// </summary>
    public partial class WinGAEBMainWindow
    {
        /// <summary>
        /// Only holds a real width after the tree has been hidden once; restoring writes it back to
        /// ColLeft.
        /// </summary>
        private GridLength _treeColumnWidth;

        /// <summary>
        /// All three must be present: a handler, an open file and a built markup sequence.
        /// </summary>
        private bool DocumentIsShown()
        {
            return _myDataHandler != null && _myDataHandler.IsFileOpen && _markupSerializer != null;
        }

        /// <summary>
        /// A null element, for example when no further open position exists, is ignored without a
        /// message.
        /// </summary>
        private void SelectInLVView(MarkupElement element, bool firstOpenEntry)
        {
            if (element != null)
            {
                if (firstOpenEntry)
                    LVView.LastTabDirection = TabDirection.FirstEditable;
                LVView.SelectItem(element, null);
                LVView.FocusElement();
            }
        }

        // selects the first shown block whose node matches; false if there is none
        private bool SelectFirstShown(Predicate<DataClass> matches)
        {
            // Blocks are scanned in the serializer's order, and the first match wins. Only blocks
            // with a data parent are considered, and a block counts as shown when its first child
            // is visible, so each candidate needs at least one child.
            foreach (MarkupElement element in _markupSerializer)
            {
                if (element.ValidDataParent != null && matches(element.ValidDataParent) && element.Children[0].VisibleEx)
                {
                    SelectInLVView(element, false);
                    return true;
                }
            }
            return false;
        }

        #region HeaderData
        private void HeaderDataCommandHandler(object sender, RoutedEventArgs e)
        {
            // Bit test: any block whose node has the HeaderInfo flag matches.
            SelectFirstShown(node => (node.ElementType & DataElementType.HeaderInfo) != 0);
        }

        private void HeaderDataCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when the current view includes header data at all.
            e.CanExecute = DocumentIsShown() && (_currentVisibilityCache.DataElementType & DataElementType.HeaderInfo) != 0;
        }
        #endregion

        #region First/LastPosition
        private void FirstPosCommandHandler(object sender, RoutedEventArgs e)
        {
            SelectInLVView(_markupSerializer.GetFirstPosition(false, true), false);
        }

        private void FirstPosCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void LastPosCommandHandler(object sender, RoutedEventArgs e)
        {
            MarkupElement last = _markupSerializer.GetLastPosition(false);
            // A hidden last position is replaced by its predecessor, taking only a single step
            // back.
            if (last != null && !last.Children[0].VisibleEx)
                last = _markupSerializer.GetPreviousPosition(last, false, true);
            SelectInLVView(last, false);
        }

        private void LastPosCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }
        #endregion

        #region Open positions
        private void FirstOpenPosCommandHandler(object sender, RoutedEventArgs e)
        {
            SelectInLVView(_markupSerializer.GetFirstPosition(true, false), true);
        }

        private void FirstOpenPosCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while at least one fillable item is still open.
            e.CanExecute = DocumentIsShown() && _myDataHandler.DataContext.OpenFillableItems > 0;
        }

        private void NextOpenPosCommandHandler(object sender, RoutedEventArgs e)
        {
            MarkupElement current = LVView.SelectedItem as MarkupElement;
            // Without a selection the search starts at the first open position instead of after
            // the selected one.
            SelectInLVView(current != null ? _markupSerializer.GetNextPosition(current, true, false)
                                           : _markupSerializer.GetFirstPosition(true, false), true);
        }

        private void NextOpenPosCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown() && _myDataHandler.DataContext.OpenFillableItems > 0;
        }

        private void PreviousOpenPosCommandHandler(object sender, RoutedEventArgs e)
        {
            MarkupElement current = LVView.SelectedItem as MarkupElement;
            // Without a selection nothing happens; the CanExecute handler also requires one.
            if (current != null)
                SelectInLVView(_markupSerializer.GetPreviousPosition(current, true, false), true);
        }

        private void PreviousOpenPosCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown() && _myDataHandler.DataContext.OpenFillableItems > 0 && LVView.SelectedItem != null;
        }
        #endregion

        #region Tree
        private void ExpandAllCommandHandler(object sender, RoutedEventArgs e)
        {
            _myDataHandler.DataContext.ExpandAll();
        }

        private void ExpandAllCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        // the tree shows the children of the DataContext: collapsed, they hide everything below them
        private void CollapseAllCommandHandler(object sender, RoutedEventArgs e)
        {
            // Only top-level nodes are changed. Deeper nodes keep their IsExpanded state and show
            // as before once a parent is expanded again.
            foreach (DataClass child in _myDataHandler.DataContext.Children)
                child.IsExpanded = false;
        }

        private void CollapseAllCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void CollapseLeafsCommandHandler(object sender, RoutedEventArgs e)
        {
            _myDataHandler.DataContext.CollapseLeafs();
        }

        private void CollapseLeafsCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void HideTreeCommandHandler(object sender, RoutedEventArgs e)
        {
            // Checked means the click has just switched hiding on. The current width is saved
            // before it is set to 0.
            if (HideTreeBtn.IsChecked == true)
            {
                _treeColumnWidth = ColLeft.Width;
                // Width 0 and Collapsed are both set, so the column takes no space and the tree is
                // out of layout.
                ColLeft.Width = new GridLength(0);
                LeftTree.Visibility = Visibility.Collapsed;
            }
            else
            {
                ColLeft.Width = _treeColumnWidth;
                LeftTree.Visibility = Visibility.Visible;
            }
            // Called after both hiding and restoring, so the view adapts to the changed width.
            OnResized();
        }

        private void HideTreeCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }
        #endregion

        /// <summary>
        /// Zeigt die Position (oder den Text) mit der OZ bzw. GAEB-ID in der LV-Ansicht.
        /// </summary>
        public void SelectPosWithOz(string oz)
        {
            // Without a document or an identifier, the call returns silently.
            if (!DocumentIsShown() || string.IsNullOrEmpty(oz))
                return;

            // The identifier is trimmed for the lookup, but the message below shows it as passed.
            // An unknown identifier returns silently.
            DataClass node = DataClassSearch.FindOz(_myDataHandler.DataContext, oz.Trim());
            if (node == null)
                return;

            // The predicate matches by reference, so only the block of this exact node is
            // selected. The message appears when the node exists but none of its blocks is shown
            // in the current view.
            if (!SelectFirstShown(match => match == node))
                MessageBox.Show(this, string.Format("Die Position \"{0}\" ist in der aktuellen Ansicht ausgeblendet.", oz), "Hinweis");
        }
    }
}
