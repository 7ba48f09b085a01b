/*
 * Two validity groups that hand their GroupIsValid to the members' GetValid. ValidityGroupOr is
 * valid when at least one bidirectional member has valid own content, and an empty group is not
 * valid. ValidityGroupTrue always reports valid.
 */
using System.Collections.Generic;

namespace WinGAEB
{
    internal class ValidityGroupOr : List<MarkupElement>
    {
        public bool GroupIsValid()
        {
            bool ret = false;
            if (this.Count > 0) // if for empty groups
            {
                foreach (MarkupElement el in this)
                {
                    if (el is BidirectionalMarkupElement && el.OwnContentIsValid)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Members that are not bidirectional are stored but not wired, and GroupIsValid never
        /// counts them toward validity.
        /// </summary>
        public new void Add(MarkupElement item)
        {
            if (item is BidirectionalMarkupElement)
            {
                BidirectionalMarkupElement bidirectionalItem = item as BidirectionalMarkupElement;
                bidirectionalItem.GetValid = this.GroupIsValid;
            }
            base.Add(item);
        }
    }

    internal class ValidityGroupTrue : List<BidirectionalMarkupElement>
    {
        public bool GroupIsValid()
        {
            bool ret = true;
            return ret;
        }

        /// <summary>
        /// Every member added here reports valid regardless of its content.
        /// </summary>
        public new void Add(BidirectionalMarkupElement item)
        {
            item.GetValid = this.GroupIsValid;
            base.Add(item);
        }
    }
}
