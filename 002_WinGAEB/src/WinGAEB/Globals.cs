/*
 * Declares the application-wide enums for VAT level, editing state and sub-state, and process
 * return codes.
 */
namespace WinGAEB
{
    public enum VatLevel 
    {
        None,
        Zero,
        Low,
        Standard
    };

    public enum State
    {
        NoFileOpen = 0,
        ReadOnlyFileOpen,
        EditingPrices,
        EditingQuantities,
        UpDownBid
    };

    public enum SubState
    {
        NoSubState = 0,
        MastAgree,
    };

    /// <summary>
    /// Ok is 0 and the failure codes follow as 1 through 6, with ParameterProblem = 6. This makes
    /// zero versus nonzero the success test.
    /// </summary>
    public enum ReturnCodes
    {
        Ok = 0,
        Ecxeption,
        File1NotFound,
        File2NotFound,
        OutputProblem,
        LicenseProblem,
        ParameterProblem
    };

}
