/*
 * Displays one markup element as a vertical panel whose child controls are built by the current
 * item builder. The controls are built when the data context is set. If a viewer exists, the panel
 * also gets the viewer's mouse handler and the "ItemPanel" style. Input controls register with the
 * viewer as jumpable items under the ID of their valid data parent, and OnUnloaded removes that
 * registration again and unhooks the handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WinGAEB.Tools;

namespace WinGAEB.LVView
{
    public class LVItemPanel : StackPanel
    {

        public LVItemPanel()
            : base()
        {
            // The panel's content is built only when a data context arrives, through this handler.
            this.DataContextChanged += OnDataContextChanged;
            this.Orientation = Orientation.Vertical;
            this.Margin = new Thickness(0, 0, 0, 0);
        }

        private void OnDataContextChanged(
            object sender, DependencyPropertyChangedEventArgs args)
        {
            try
            {
                // A null new value, meaning the context was cleared, is ignored, and nothing is
                // torn down here.
                if (args.NewValue != null)
                {
                    var validDataParent = ((MarkupElement)args.NewValue).ValidDataParent;

                    WinGAEBGlobals.FileLog.LogInfo(
                        "LVItemPanel",
                        String.Format("Adding panel: {0} ({1})",
                                      ((MarkupElement)args.NewValue).ValidDataParentID,
                                      validDataParent != null ? (object)validDataParent.Name : null));

                    LVItemBuilder itemBuilder = LVItemBuilderManager.CurrentItemBuilder;

                    // SkipPrices is set only when there is a valid data parent. Otherwise the
                    // shared builder keeps its previous value.
                    if (((MarkupElement)args.NewValue).ValidDataParent != null)
                        itemBuilder.SkipPrices = WinGAEBGlobals.LoadingEditableDA86;

                    // Setting MinWidth and MaxWidth to the same value fixes the panel to the
                    // builder's width.
                    this.MaxWidth = itemBuilder.MaxWidth;
                    this.MinWidth = itemBuilder.MaxWidth;

                    this.CreateUIElements((MarkupElement)args.NewValue, itemBuilder);

                    // Without a viewer the children are still built, but no mouse handler or style
                    // is attached.
                    if (itemBuilder.TheLVViewer != null)
                    {
                        this.PreviewMouseDown += 
                            itemBuilder.TheLVViewer.OnSubItemMouseDown;
                        this.Style = itemBuilder.Resources["ItemPanel"] as Style;
                    }
                }
            }
            catch (InvalidCastException ice)
            {
                // A context that is not a MarkupElement is only logged, and the panel stays as it
                // was.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "DataContextChanged", ice);
            }
        }

        private void CreateUIElements(
            MarkupElement markupElement, LVItemBuilder itemBuilder)
        {
            // Gives the available size with unbounded height, so the builder lays the panel out at
            // its fixed width.
            itemBuilder.UpdateParentPanel(
                this, new Size(this.MaxWidth, Double.PositiveInfinity));

            itemBuilder.CreateElementPanel(markupElement, this);
        }

        /// <summary>
        /// Assumes DataContext is still a MarkupElement, because the direct casts below throw
        /// otherwise.
        /// </summary>
        public void OnUnloaded(object sender, RoutedEventArgs e)
        {
            LVItemBuilder itemBuilder = LVItemBuilderManager.CurrentItemBuilder;

            if (itemBuilder.TheLVViewer != null)
            {
                this.PreviewMouseDown -= itemBuilder.TheLVViewer.OnSubItemMouseDown;

                this.Style = null;
                itemBuilder.TheLVViewer.DeleteJumpableItem(
                    ((MarkupElement)this.DataContext).ValidDataParentID, 
                    (MarkupElement)this.DataContext);
                this.DataContextChanged -= this.OnDataContextChanged;
            }

            this.DataContextChanged -= this.OnDataContextChanged;
        }

        /// <summary>
        /// Registers a child control with the viewer under the ID of this panel's valid data
        /// parent.
        /// </summary>
        public void AddJumpableItem(DependencyObject dp, GaebInputFieldType inputFieldType)
        {
            LVItemBuilder itemBuilder = LVItemBuilderManager.CurrentItemBuilder;

            if (itemBuilder.TheLVViewer != null)
            {
                var markupElement = (MarkupElement)this.DataContext;
                var markupId = markupElement.ValidDataParentID;

                itemBuilder.TheLVViewer.AddJumpableItem(
                    markupId, dp, inputFieldType);

                // when rebuilding, focus to first editable after correct LV
                if (itemBuilder.TheLVViewer.CurrentFocused != null) 
                {
                    try
                    {
                        // A focused content element is a FrameworkContentElement, not a
                        // FrameworkElement, so this cast throws and the catch repeats the lookup
                        // with the other type.
                        var currentFocused = (FrameworkElement)
                            itemBuilder.TheLVViewer.CurrentFocused.DependencyObject;

                        var elementMarkupId = ((MarkupElement)currentFocused.DataContext).ValidDataParentID;

                        // Refocuses only when the focused control belongs to the same parent ID as
                        // the item just added.
                        if (markupId == elementMarkupId)
                        {
                            itemBuilder.TheLVViewer.FocusElement();
                        }
                    }
                    catch (InvalidCastException)
                    {
                        var currentFocused = itemBuilder.TheLVViewer.CurrentFocused;
                        var framework = (FrameworkContentElement)currentFocused.DependencyObject;
                        var elementMarkupId = ((MarkupElement)framework.DataContext).ValidDataParentID;

                        if (markupId == elementMarkupId)
                        {
                            itemBuilder.TheLVViewer.FocusElement();
                        }
                    }
                }
            }
        }
    }
}
