/*
 * Flattens a DataClass tree into a list of wrapper root MarkupElements, one per markup child. Each
 * wrapper carries its source item's markup ID, data parent, content block and a sequential UIID,
 * and holds exactly one child. The navigation methods test that child for visibility through
 * Children[0]. Every search works on list indexes, so list order is document order.
 * HasVisibleItems caches its answer until outside code sets HasVisibleItemsDirtyFlag back to true.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using WinGAEB.DataObjects;

namespace WinGAEB
{
    public class MarkupElementSerializer : List<MarkupElement>
    {
        /// <summary>
        /// The counter keeps running across the recursion and both constructors, so UIIDs are "0",
        /// "1", "2" and so on, unique within this list.
        /// </summary>
        int _counter = 0;
        private bool _hasVisibleItems = true;
        private bool _hasVisibleItemsDirtyFlag = true;

        public bool HasVisibleItemsDirtyFlag
        {
            get { return _hasVisibleItemsDirtyFlag; }
            set { _hasVisibleItemsDirtyFlag = value; }
        }

        public MarkupElementSerializer(DataClass dataClass) :
            base()
        {
            Serialize(dataClass);
        }

        public MarkupElementSerializer(DataClass dataClass, int capacity) :
            base(capacity)
        {
            Serialize(dataClass);
        }

        /// <summary>
        /// For FixNotVisibleItems in module DataSaving to detect remaining changes on calling ToList 
        /// on the MarkupElementSerialize (MarkupElement.VisibleChanged is having the pending changes).
        /// BugFix: PositionList did not update totalpositions -> no GroupHeaders 
        /// </summary>
        /// <returns></returns>
        public bool HasVisibleItems()
        {
            if (_hasVisibleItemsDirtyFlag)
            {
                // An entry counts as visible when its single wrapped child's VisibleEx is true.
                _hasVisibleItems = (from markupElement in this where markupElement.Children[0].VisibleEx select markupElement).Count() > 0;
                _hasVisibleItemsDirtyFlag = false; // prevents double work as long as no visiblitiy changes on itemsource
            }
            return _hasVisibleItems;
        }

        /// <param name="dataClass"></param>
        private void Serialize(DataClass dataClass)
        {
            // Every Serialize call, including the recursive ones, marks the visibility cache as
            // stale.
            _hasVisibleItemsDirtyFlag = true;
            // Each child's value markup is added before its descendants, and its footer markup
            // after them. For example, a root with child A, which has child B, yields A's markup,
            // B's markup, B's footer, A's footer. The root's own markup is never added.
            foreach (DataClass item in dataClass.Children)
            {
                // add value elements
                if (item.Markup != null)
                {
                    foreach (MarkupElement markup in item.Markup.Children)
                    {
                        // Each markup child gets its own wrapper. One data item with three markup
                        // children therefore yields three entries that share the same ID and
                        // DataParent.
                        MarkupElement crossRef = new MarkupElement(ElementType.Root);
                        crossRef.ID = item.Markup.ID;
                        crossRef.DataParent = item;
                        crossRef.MyContentBlock = item.Markup.MyContentBlock;
                        crossRef.UIID = this._counter.ToString();
                        crossRef.Children.Add(markup);
                        this.Add(crossRef);
                        this._counter++;
                    }
                }
                Serialize(item);

                // add footers
                if (item.FooterMarkup != null)
                {
                    foreach (MarkupElement footer in item.FooterMarkup.Children)
                    {
                        MarkupElement crossRef = new MarkupElement(ElementType.Root);
                        crossRef.ID = item.FooterMarkup.ID;
                        crossRef.DataParent = item;
                        crossRef.MyContentBlock = item.FooterMarkup.MyContentBlock;
                        crossRef.UIID = this._counter.ToString();
                        crossRef.Children.Add(footer);
                        this.Add(crossRef);
                        this._counter++;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the earliest entry with the ID, which is the first of the item's wrappers
        /// because wrappers share IDs, or null when no entry matches.
        /// </summary>
        public MarkupElement FindByID(string id)
        {
            MarkupElement ret = null;
            foreach (MarkupElement el in this)
            {
                if (el.ID == id)
                {
                    ret = el;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// bPositionOnly selects IsPosition over IsPositionOrOtherEditable. bOpen additionally
        /// requires a nonzero OpenFillableItems. The entry must also be visible. Returns null when
        /// no entry qualifies.
        /// </summary>
        public MarkupElement GetFirstPosition(bool bOpen, bool bPositionOnly)
        {
            MarkupElement ret = null;
            foreach (MarkupElement tmp in this)
            {
                if ((bPositionOnly && tmp.DataParent.IsPosition) ||
                    (!bPositionOnly && tmp.DataParent.IsPositionOrOtherEditable))
                {
                    if (!bOpen || tmp.DataParent.OpenFillableItems != 0)
                    {
                        if (tmp.Children[0].VisibleEx == true)
                        {
                            ret = tmp;
                            break;
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// The search runs from the end and accepts only positions. Unlike GetFirstPosition, it
        /// takes no bPositionOnly argument and does not check visibility.
        /// </summary>
        public MarkupElement GetLastPosition(bool bOpen)
        {
            MarkupElement ret = null;
            for (int i = this.Count - 1; i >= 0; i--)
            {
                MarkupElement tmp = this[i];
                if (tmp.DataParent.IsPosition)
                {
                    if (!bOpen || tmp.DataParent.OpenFillableItems != 0)
                    {
                        ret = tmp;
                        break;
                    }
                }
            }
            return ret;
        }
        public MarkupElement GetNextPosition(MarkupElement startElement, bool bOpen, bool bPositionOnly)
        {
            MarkupElement ret = null;
            int index = this.IndexOf(startElement);
            // The start entry's ValidDataParentID is used to skip every entry with the same value.
            // This way the further markup and footer lines of the current item are passed over and
            // the result belongs to a different item.
            string parentID = index != -1 ? this[index].ValidDataParentID : null;

            if (index != -1) // not found short circuit condition
            {
                index += 1;

                // The remaining filters match GetFirstPosition: visible, the kind chosen by
                // bPositionOnly, and open fillable items when bOpen is set.
                for (; index < this.Count; index++)
                {
                    MarkupElement tmp = this[index];
                    if (parentID != tmp.ValidDataParentID)
                    {
                        if (tmp.Children[0].VisibleEx == true)
                        {
                            if ((bPositionOnly && tmp.DataParent.IsPosition) ||
                                (!bPositionOnly && tmp.DataParent.IsPositionOrOtherEditable))
                            {
                                if (!bOpen || tmp.DataParent.OpenFillableItems != 0)
                                {
                                    ret = tmp;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }
        public MarkupElement GetPreviousPosition(MarkupElement startElement, bool bOpen, bool bPositionOnly)
        {
            MarkupElement ret = null;
            int index = this.IndexOf(startElement);
            string parentID = index != -1 ? this[index].ValidDataParentID : null;

            // A start element at index 0 or not in the list returns null immediately.
            if (index > 0) // not found short circuit condition
            {
                index -= 1;

                for (; index >= 0; index--)
                {
                    MarkupElement tmp = this[index];
                    if (parentID != tmp.ValidDataParentID)
                    {
                        if (tmp.Children[0].VisibleEx == true)
                        {
                            if ((bPositionOnly && tmp.DataParent.IsPosition) ||
                                (!bPositionOnly && tmp.DataParent.IsPositionOrOtherEditable))
                            {
                                if (!bOpen || tmp.DataParent.OpenFillableItems != 0)
                                {
                                    ret = tmp;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns null when the start element is last or not in the list. IndexOf finds the first
        /// equal entry.
        /// </summary>
        public MarkupElement GetNextItem(MarkupElement startElement)
        {
            MarkupElement ret = null;
            int index = this.IndexOf(startElement);

            if (index != -1 && index != this.Count - 1)
            {
                ret = this[index + 1];
            }
            return ret;
        }
        public MarkupElement GetPreviousItem(MarkupElement startElement)
        {
            MarkupElement ret = null;
            int index = this.IndexOf(startElement);
            // Returns null for the first element or one not in the list.
            if (index != -1 && index != 0)
            {
                ret = this[index - 1];
            }
            return ret;
        }
    }
}
