/*
 * Lists the targets for a position search: the first, previous, next or last position, with "Open"
 * variants for the first, previous and next positions.
 */
namespace WinGAEB.Tools
{
    public enum PositionSearchOption
    {
        FirstPos,
        FirstOpenPos,
        PreviousPos,
        PreviousOpenPos,
        NextPos,
        NextOpenPos,
        LastPos,
    }

}
