/*
 * Handles the Navigation ribbon toggles for the document view. The four view-mode buttons act as
 * one radio group: SetViewMode checks exactly one of them and switches the current visibility
 * cache. Detail and document-part buttons flip a flag in whatever cache is current and reapply it
 * through UpdateVisibilitiesFromCache. Filter buttons swap the cache's
 * ContainsEditableMarkupElementType between a filter value and its initial value. Most commands
 * are enabled only while a document is shown. All position-detail commands share the enabling rule
 * of ShowAllPosDetailsCommandCanExecuteHandler, with some adding a further condition.
 */
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;

namespace WinGAEB
{
    /// <summary>
    /// Ansichten und Filter der LV-Ansicht (Umschaltknöpfe im Ribbon "Navigation"): jede Ansicht hat ihren
    /// VisibilityCache; die Knöpfe schalten Flags im aktuellen Cache, der dann auf den Dokumentbaum angewandt wird
    /// (SetCurrentVisibilityCache -> DataContext.SetVisibility).
    /// </summary>
    public partial class WinGAEBMainWindow
    {
        #region helpers
        private void SetViewMode(RibbonToggleButton modeButton, SingleVisibilityCache.Cache cacheType)
        {
            // The clicked button is set checked again explicitly. Clicking an already checked
            // toggle button would otherwise uncheck it and leave no mode checked.
            ShowAllBtn.IsChecked = modeButton == ShowAllBtn;
            PosListBtn.IsChecked = modeButton == PosListBtn;
            EndCompilationBtn.IsChecked = modeButton == EndCompilationBtn;
            ShowBidUpDownBtn.IsChecked = modeButton == ShowBidUpDownBtn;
            SetCurrentVisibilityCache(cacheType, false);
        }

        /// <summary>
        /// The three ToggleDetail overloads all reapply the cache after the change. The two
        /// markup-element overloads differ only in the enum type they pass to
        /// TogglePositionDetailVisibility.
        /// </summary>
        private void ToggleDetail(MarkupElementType elementType)
        {
            TogglePositionDetailVisibility(elementType);
            UpdateVisibilitiesFromCache();
        }

        private void ToggleDetail(EditableMarkupElementType elementType)
        {
            TogglePositionDetailVisibility(elementType);
            UpdateVisibilitiesFromCache();
        }

        /// <summary>
        /// Works on a local copy, written back before reapplying. If any bit of elementType is set,
        /// the bits are removed; otherwise they are added. Example: with HeaderInfo|Preface,
        /// toggling Preface leaves HeaderInfo.
        /// </summary>
        private void ToggleDetail(DataElementType elementType)
        {
            DataElementType temp = _currentVisibilityCache.DataElementType;
            if ((temp & elementType) != DataElementType.None)
                MarkupElement.RemoveFlag(elementType, ref temp);
            else
                MarkupElement.AddFlag(elementType, ref temp);
            _currentVisibilityCache.DataElementType = temp;
            UpdateVisibilitiesFromCache();
        }

        private void ToggleFilter(SingleVisibilityCache.Filter filter, ContainsEditableMarkupElementType filterType)
        {
            // An active filter is turned off by restoring the cache's initial value. Any other
            // click overwrites the value with filterType, so choosing a second filter replaces the
            // first rather than combining with it.
            if (_currentVisibilityCache.IsFilterActive(filter))
                _currentVisibilityCache.ContainsEditableMarkupElementType = _currentVisibilityCache.InitialContainsEditableMarkupElementType;
            else
                _currentVisibilityCache.ContainsEditableMarkupElementType = filterType;
            UpdateVisibilitiesFromCache();
        }
        #endregion

        #region view modes
        private void ShowAllCommandHandler(object sender, RoutedEventArgs e)
        {
            // Order matters. While an editable DA86 is loading, the Plus variant wins even if a
            // bill marker is present. Without a loaded GAEB object, the plain All cache is used.
            if (WinGAEBGlobals.LoadingEditableDA86)
                SetViewMode(ShowAllBtn, SingleVisibilityCache.Cache.AllElementsNoDetailsPlus);
            else if (_myDataHandler.MyGAEB != null && _myDataHandler.MyGAEB.ContainsX86BillMarker())
                SetViewMode(ShowAllBtn, SingleVisibilityCache.Cache.AllElementsNoDetails);
            else
                SetViewMode(ShowAllBtn, SingleVisibilityCache.Cache.All);
        }

        private void ShowAllCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void PosListCommandHandler(object sender, RoutedEventArgs e)
        {
            // Same distinction as in ShowAll: the Plus cache is used while an editable DA86 is
            // loading.
            SetViewMode(PosListBtn, WinGAEBGlobals.LoadingEditableDA86 ? SingleVisibilityCache.Cache.PositionListPlus
                                                                         : SingleVisibilityCache.Cache.PositionList);
        }

        private void PosListCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void ShowEndCompilationCommandHandler(object sender, RoutedEventArgs e)
        {
            SetViewMode(EndCompilationBtn, SingleVisibilityCache.Cache.EndCompilation);
        }

        private void ShowEndCompilationCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void ShowBidUpDownCommandHandler(object sender, RoutedEventArgs e)
        {
            SetViewMode(ShowBidUpDownBtn, SingleVisibilityCache.Cache.BidUpDown);
        }

        private void ShowBidUpDownCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Bid up/down is offered only in the MastAgree sub-state.
            e.CanExecute = DocumentIsShown() && WinGAEBGlobals.CurrentSubState == SubState.MastAgree;
        }
        #endregion

        #region document parts
        private void KopfdatenCommandHandler(object sender, RoutedEventArgs e)
        {
            // Header data, prefaces and trailers are document parts toggled as DataElementType
            // bits, not as position details.
            ToggleDetail(DataElementType.HeaderInfo);
        }

        private void KopfdatenCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void VortexteCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(DataElementType.Preface);
        }

        private void VortexteCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void NachtexteCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(DataElementType.Trailer);
        }

        private void NachtexteCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }
        #endregion

        #region position details
        // they can be toggled when Show/HideAllPosDetails can (ShowAllPosDetailsCommandCanExecuteHandler: not in the end compilation)
        private void LongTextCommandHandler(object sender, RoutedEventArgs e)
        {
            // long text and short text replace each other (as in Show/HideAllPosDetails)
            TogglePositionDetailVisibility(MarkupElementType.OutlineText);
            // OutlineText is toggled without reapplying. This second call toggles CompleteText and
            // reapplies once for both changes, so long and short text switch together.
            ToggleDetail(MarkupElementType.CompleteText);
        }

        private void LongTextCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every position-detail command uses the same enabling rule.
            ShowAllPosDetailsCommandCanExecuteHandler(sender, e);
        }

        private void ShortTextMultiCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(MarkupElementType.OutlineTextMulti);
        }

        private void ShortTextMultiCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            ShowAllPosDetailsCommandCanExecuteHandler(sender, e);
        }

        private void PricePartsCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(MarkupElementType.UPCompX);
        }

        private void PricePartsCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            ShowAllPosDetailsCommandCanExecuteHandler(sender, e);
        }

        private void PosTypeCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(MarkupElementType.ItemType);
        }

        private void PosTypeCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            ShowAllPosDetailsCommandCanExecuteHandler(sender, e);
        }

        private void SubSetCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(MarkupElementType.QtySplit);
        }

        private void SubSetCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            ShowAllPosDetailsCommandCanExecuteHandler(sender, e);
        }

        private void TextCatNumberCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(MarkupElementType.CtlgNo);
        }

        private void TextCatNumberCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            ShowAllPosDetailsCommandCanExecuteHandler(sender, e);
        }

        private void VatInputVisibilityCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(MarkupElementType.VatControl);
        }

        private void VatInputVisibilityCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            ShowAllPosDetailsCommandCanExecuteHandler(sender, e);
            // The VAT input is also hidden from use in read-only mode.
            e.CanExecute &= !WinGAEBGlobals.ReadOnlyModus;
        }

        private void BidderCommentCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(EditableMarkupElementType.EmptyBidderComment);
        }

        private void BidderCommentCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            ShowAllPosDetailsCommandCanExecuteHandler(sender, e);
            // The bidder comment additionally needs the license flag that allows it.
            e.CanExecute &= WinGAEBGlobals.CopyProtection.BidderCommentAllowed;
        }

        private void DiscountCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleDetail(EditableMarkupElementType.EmptyDiscount);
        }

        // discounts are entered with the prices (see SetCurrentVisibilityCache)
        private void DiscountCommandCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlike the other details, discount is enabled only while prices are being edited.
            e.CanExecute = DocumentIsShown() && WinGAEBGlobals.CurrentState == State.EditingPrices;
        }
        #endregion

        #region filters
        private void OpenEntriesCommandHandler(object sender, RoutedEventArgs e)
        {
            // The three filter commands are independent of the view mode; each works on whichever
            // cache is current.
            ToggleFilter(SingleVisibilityCache.Filter.OpenEntries, ContainsEditableMarkupElementType.OpenEntries);
        }

        private void OpenEntriesCommandCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void FilledEntriesCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleFilter(SingleVisibilityCache.Filter.FilledEntries, ContainsEditableMarkupElementType.FilledEntries);
        }

        private void FilledEntriesCommandCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void BidderDataIndexCommandHandler(object sender, RoutedEventArgs e)
        {
            ToggleFilter(SingleVisibilityCache.Filter.BidderDataIndex, ContainsEditableMarkupElementType.BidderDataIndex);
        }

        private void BidderDataIndexCommandCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }
        #endregion
    }
}
