/*
 * Makes the Accent property of the members mutually exclusive, like radio buttons. Add subscribes
 * the group to each member's PropertyChanged and sets WantsAccent. When a member's Accent turns
 * true, every other member is set to false.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace WinGAEB
{
    internal class RadioGroupAccent : List<BidirectionalMarkupElement>
    {
        public void OnMemberPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Accent")
            {
                BidirectionalMarkupElement setter = (BidirectionalMarkupElement)sender;
                // The members cleared here raise their own PropertyChanged with Accent false,
                // which this branch ignores, so the handler does not loop.
                if (setter.Accent == true)
                {
                    foreach (BidirectionalMarkupElement item in this)
                    {
                        if (item != setter)
                        {
                            item.Accent = false;
                        }
                    }
                }
            }
        }

        public new void Add(BidirectionalMarkupElement item)
        {
            item.PropertyChanged += new PropertyChangedEventHandler(OnMemberPropertyChanged);
            item.WantsAccent = true;
            base.Add(item);
        }
    }
}
