/*
 * Combines the editable-markup type flags of a set of source data items and hands the combined
 * value to other data items. AddSrc stores a source in the list and chains its
 * GetContainedEditTypeBidderComplement into one multicast getter. Add does not store anything: it
 * only points the item's GetGroupType at this group's GroupType. Readers therefore see the flags
 * of every source added up to the moment they call it.
 */
using System;
using System.Collections.Generic;
using WinGAEB.DataObjects;


namespace WinGAEB
{
    /// <summary>
    /// Groups the ContainsEditableMarkups of the children below the specified node
    /// </summary>
    public class ContainsEditableMarkupElementGroup : List<DataClass>
    {
        #region Type Definitions
        public delegate ContainsEditableMarkupElementType GetterType();
        private ContainsEditableMarkupElementGroup.GetterType SrcGetter;
        #endregion

        #region Public Methods
        /// <summary>
        /// With no source this yields ContainsNoEditableMarkup, and with one source it yields that
        /// source's value. With several sources, each getter in the invocation list is called on
        /// its own and the results are OR-ed, because the multicast call alone keeps only the last
        /// result.
        /// </summary>
        public ContainsEditableMarkupElementType GroupType()
        {
            ContainsEditableMarkupElementType ret = ContainsEditableMarkupElementType.ContainsNoEditableMarkup;
            if (this.SrcGetter != null)
            {
                ret = this.SrcGetter();
                if (this.SrcGetter.GetInvocationList().Length > 1)
                {
                    ContainsEditableMarkupElementType type = ContainsEditableMarkupElementType.Unknown;
                    foreach (Delegate diele in this.SrcGetter.GetInvocationList())
                    {
                        ContainsEditableMarkupElementGroup.GetterType singleCastDelegate = (ContainsEditableMarkupElementGroup.GetterType)diele;
                        type |= singleCastDelegate();
                    }
                    // ContainsNoEditableMarkup is dropped only when some other flag is also set.
                    // For example, ContainsNoEditableMarkup | OpenEntries becomes OpenEntries,
                    // while ContainsNoEditableMarkup alone stays as it is.
                    if (((type & ContainsEditableMarkupElementType.ContainsNoEditableMarkup) != 0) && ((type & ContainsEditableMarkupElementType.ContainsNoEditableMarkup) != type))
                    {
                        // remove the waste flag
                        type &= ~ContainsEditableMarkupElementType.ContainsNoEditableMarkup;
                    }
                    ret = type;
                }
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// This hides List.Add, so the item is never stored in the list. Calls made through a
        /// List&lt;DataClass&gt; reference bypass it.
        /// </summary>
        public new void Add(DataClass item)
        {
            item.GetGroupType = this.GroupType;
        }

        public void AddSrc(DataClass item)
        {
            // The getter is chained before the item is stored, so the item's flags count in every
            // GroupType call made after AddSrc returns.
            this.SrcGetter += new ContainsEditableMarkupElementGroup.GetterType(item.GetContainedEditTypeBidderComplement);
            base.Add(item);
        }

    }
}
