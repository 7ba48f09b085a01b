/*
 * Lists the view filter choices. NotSet is 0, so it is the default when no filter is chosen.
 */
namespace WinGAEB.DataObjects
{
    public enum UIViewStateFilter
    {
        NotSet, OpenPositions, BidderDataIndex
    }
}
