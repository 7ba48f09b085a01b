/*
 * Declares the currency choice for settings, whose only value is EUR.
 */
namespace WinGAEB.Settings
{
    public enum Currency
    {
        EUR
    }
    
}
