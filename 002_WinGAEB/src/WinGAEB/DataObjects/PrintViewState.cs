/*
 * Lists the print view modes, with Unknown = 0 as the default, followed by All = 1 through
 * Compilation = 4.
 */
namespace WinGAEB.DataObjects
{
    public enum PrintViewState
    {
        Unknown = 0,
        All,
        Structure,
        PositionList,
        Compilation,

    }
}
