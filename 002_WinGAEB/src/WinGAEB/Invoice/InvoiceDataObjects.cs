/*
 * Lists the internal invoice kinds and the modes in which the invoice dialog can open.
 */
namespace WinGAEB.Invoice
{
    public enum InternalInvoiceType
    {
        deduction,
        finalaccount,
        partfinalaccount,
        singleinvoice
    }

    public enum DialogTypeEnum
    {
        NewInvoice,
        AnotherInvoice,
        EditInvoice
    }

    
}
