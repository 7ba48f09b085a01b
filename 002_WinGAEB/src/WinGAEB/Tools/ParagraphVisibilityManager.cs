/*
 * Hides and restores flow-document blocks and inlines when the Visible property of their
 * MarkupElement changes. RegisterElement records, per markup ID, the flow element, its parent and
 * its index there, stamps the markup with a rising FlowDocId and subscribes UpdateVisibilityState
 * to its PropertyChanged event. When Visible turns false the element is taken out of its parent's
 * Blocks or Inlines. When it turns true it is put back before the first sibling with a larger
 * FlowDocId, so registration order decides the restored order. GetInlineElementAt supplies the
 * positions for both steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Documents;
using System.ComponentModel;

namespace WinGAEB.Tools
{
    /// <summary>
    /// Die Klasse ParagraphVisibilityManager verwaltet die Sichtbarkeit der Markup-Elemente.
    /// </summary>
    public class ParagraphVisibilityManager
    {

        /// <summary>
        /// Source of FlowDocId values; it is pre-incremented per successful registration, so the
        /// first registered element gets 1.
        /// </summary>
        private int _Counter = 0;

        /// <summary>
        /// Keyed by MarkupElement.ID, so there is one entry per ID; a later registration with the
        /// same ID is only logged.
        /// </summary>
        private Dictionary<string, ObjectPositionInfo> _objectInfoDict = new Dictionary<string, ObjectPositionInfo>();


        #region Ctor
        public ParagraphVisibilityManager()
        {
        }
        #endregion Ctor


        #region Register
        /// <summary>
        /// Call this while the element is still attached, because the position is read from the
        /// parent's current collection and elements without a parent are not stored. Exceptions are
        /// logged, not rethrown.
        /// </summary>
        public void RegisterElement(MarkupElement melement, object flowDocElement)
        {
            try
            {
                if (flowDocElement == null && (!(flowDocElement is Block) && !(flowDocElement is Inline)))
                    return;

                FrameworkContentElement fel = flowDocElement as FrameworkContentElement;
                // The markup taken from the DataContext, not the melement argument, is what gets
                // registered and watched.
                if ((fel == null) || !(fel.DataContext is MarkupElement))
                    throw new InvalidOperationException("Object has not the right DataContext object.");

                DependencyObject parent = null;
                MarkupElement mel = fel.DataContext as MarkupElement;

                if (flowDocElement is Block)
                    parent = (flowDocElement as Block).Parent;
                else if (flowDocElement.GetType().IsSubclassOf(typeof(Inline)))
                    parent = (flowDocElement as Inline).Parent;

                // A duplicate ID or a missing parent both end in the warning branch below.
                if (!(_objectInfoDict.ContainsKey(mel.ID)) && (parent != null))
                {
                    ObjectPositionInfo opi = new ObjectPositionInfo();
                    opi.FlowDocItem = flowDocElement;
                    opi.Parent = parent;
                    opi.Markup = mel;
                    // Position -1 means the element was not found among its parent's children,
                    // which aborts the registration.
                    int position = GetInlineElementAt(opi.Parent, flowDocElement);
                    if (position == -1)
                        throw new InvalidOperationException(string.Format("Unknown object position {0}={1}", mel.ID, mel.Content));

                    // The id is assigned only after the position check passes, so a failed
                    // registration uses no counter value.
                    mel.FlowDocId = ++_Counter;
                    opi.ParentPosition = position;

                    _objectInfoDict.Add(mel.ID, opi);
                    // This subscription is what links later Visible changes to removal and
                    // reinsertion.
                    mel.PropertyChanged += UpdateVisibilityState;
                }
                else
                {
                    WinGAEBGlobals.FileLog.Log(LogLevel.Warning, "ParagraphVisibilityManager::RegisterElement", string.Format("Markup ({0}='{1}') already registered (DataClass.ID={2}).", mel.ID, mel.Content, mel.WalkToValidDataParent().ID));
                }
            }
            catch(Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "ParagraphVisibilityManager::RegisterElement", ex);
            }
        }
        #endregion Register


        #region UpdateVisibility

        /// <summary>
        /// Reacts only to the "Visible" property; the sender is cast to MarkupElement, and IDs that
        /// were never registered are ignored.
        /// </summary>
        public void UpdateVisibilityState(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
            {
                MarkupElement mel = (MarkupElement)sender;
                if (!mel.Visible)
                {
                    ObjectPositionInfo opi = null;
                    if (_objectInfoDict.TryGetValue(mel.ID, out opi))
                    {
                        // Block kinds are removed only when the stored parent is a Section;
                        // otherwise nothing happens.
                        if ((opi.FlowDocItem is Section) || (opi.FlowDocItem is Paragraph) || (opi.FlowDocItem is Table) || (opi.FlowDocItem is List))
                        {
                            Section parent = opi.Parent as Section;
                            if (parent != null)
                                parent.Blocks.Remove(opi.FlowDocItem as Block);
                        }
                        else if (opi.FlowDocItem is Inline)
                        {
                            Paragraph parent = (Paragraph)opi.Parent;
                            parent.Inlines.Remove(opi.FlowDocItem as Inline);
                        }
                    }
                }
                else
                {
                    ObjectPositionInfo opi = null;
                    if (_objectInfoDict.TryGetValue(mel.ID, out opi))
                    {
                        // Reinsertion happens only when the element is not already in its parent,
                        // so setting Visible to true twice does not add it twice.
                        int chkPos = GetInlineElementAt(opi.Parent, opi.FlowDocItem);

                        if (chkPos == -1)
                        {
                            if ((opi.FlowDocItem is Section) || (opi.FlowDocItem is Paragraph) || (opi.FlowDocItem is Table) || (opi.FlowDocItem is List))
                            {
                                Section parent = opi.Parent as Section;
                                if (parent != null)
                                {
                                    Block order = null;
                                    // Example: siblings with FlowDocId 1, 2 and 5, restoring 3,
                                    // gives 5 as the first larger id, so 3 goes before it and the
                                    // order becomes 1, 2, 3, 5. If no sibling is larger, the block
                                    // is appended. Each sibling's DataContext is expected to be a
                                    // MarkupElement.
                                    foreach (Block b in parent.Blocks)
                                    {
                                        MarkupElement childMel = b.DataContext as MarkupElement;
                                        if (childMel.FlowDocId > mel.FlowDocId)
                                        {
                                            order = b;
                                            break;
                                        }
                                    }
                                    if (order != null)
                                        parent.Blocks.InsertBefore(order, opi.FlowDocItem as Block);
                                    else
                                        parent.Blocks.Add(opi.FlowDocItem as Block);
                                }
                            }
                            else if (opi.FlowDocItem is Inline)
                            {
                                Paragraph parent = (Paragraph)opi.Parent;
                                Inline order = null;
                                int position = 0;
                                // Same ordering rule as for blocks: insert before the first inline
                                // with a larger FlowDocId, or append when there is none.
                                foreach (Inline i in parent.Inlines)
                                {
                                    MarkupElement childMel = i.DataContext as MarkupElement;
                                    if (childMel.FlowDocId > mel.FlowDocId)
                                    {
                                        order = i;
                                        break;
                                    }
                                    position++;
                                }
                                if (order != null)
                                    parent.Inlines.InsertBefore(order, opi.FlowDocItem as Inline);
                                else
                                    parent.Inlines.Add(opi.FlowDocItem as Inline);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns the zero-based index of child by reference comparison. It searches a Section's
        /// Blocks for Section, Paragraph, Table or List, and a Paragraph's Inlines for an Inline.
        /// It returns -1 when the child is absent or is none of these kinds.
        /// </summary>
        public static int GetInlineElementAt(DependencyObject parent, object child)
        {
            int pos = 0;
            bool found = false;

            if ((child is Section) || (child is Paragraph) || (child is Table) || (child is List))
            {
                Section asection = parent as Section;
                Block ablock = child as Block;
                foreach (Block i in asection.Blocks)
                {
                    if (i == ablock)
                    {
                        found = true;
                        break;
                    }
                    pos++;
                }
            }
            else if (child is Inline)
            {
                Paragraph pparent = parent as Paragraph;
                Inline ainline = child as Inline;
                foreach (Inline i in pparent.Inlines)
                {
                    if (i == ainline)
                    {
                        found = true;
                        break;
                    }
                    pos++;
                }
            }

            // Without this reset, a missed search would return the collection count instead of -1.
            if (!found)
                pos = -1;

            return pos;
        }

        public static bool IsVisible(DependencyObject element)
        {
            bool result = true;

            return result;
        }
        #endregion UpdateVisibility

    }
}
