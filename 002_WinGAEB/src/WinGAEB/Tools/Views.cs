/*
 * Lists the main views: start with or without a license, the LV view and the view shown when there
 * are no positions.
 */
namespace WinGAEB.Tools
{
    public enum Views
    {
        StartView,
        StartViewNoLicense,
        LVView,
        NoPositions,
    }
}
