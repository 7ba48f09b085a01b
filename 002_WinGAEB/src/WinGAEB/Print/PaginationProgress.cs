/*
 * Declares the callback that reports pagination progress as the current page, the items processed
 * so far and the total item count.
 */
namespace WinGAEB.Print 
{
    public delegate void PaginationProgress(int currentPage, int currentItemsProcessed, int overallItems);
}
