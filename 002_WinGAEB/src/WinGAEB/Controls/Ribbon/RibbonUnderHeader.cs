
namespace WinGAEB
{
    /// <summary>
    /// Values of ApplicationSettings.RibbonToolbarPosition (0=Single Line, 1=Top, 2=Bottom): where the quick access toolbar sits.
    /// </summary>
    public static class RibbonUnderHeader
    {
        /// <summary>Quick access toolbar above the ribbon, in the title bar (ribbon default).</summary>
        public const int Above = 1;

        /// <summary>Quick access toolbar under the ribbon.</summary>
        public const int Under = 2;
    }
}
