/*
 * Links the members of an AND group so that each one reports filled only when every member's own
 * content is valid. Add points each member's GetFilled at GroupIsFilled. An empty group never
 * counts as filled. DummyFilledGroupAnd only forwards Add to the base, so it behaves the same way.
 */
using System.Collections.Generic;

namespace WinGAEB
{
    public class FilledGroupAnd : List<BidirectionalMarkupElement>
    {
        public bool GroupIsFilled()
        {
            bool ret = false;
            if (this.Count > 0) // if for empty groups
            {
                ret = true;
                foreach (MarkupElement el in this)
                {
                    if (!el.OwnContentIsValid)
                    {
                        ret = false;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// This hides List.Add, so members added through a List&lt;BidirectionalMarkupElement&gt;
        /// reference skip the wiring.
        /// </summary>
        public virtual new void Add(BidirectionalMarkupElement item)
        {
            item.GetFilled = this.GroupIsFilled;
            base.Add(item);
        }
    }
    public class DummyFilledGroupAnd : FilledGroupAnd
    {
        public override void Add(BidirectionalMarkupElement item)
        {
            base.Add(item);
        }
    }

}
