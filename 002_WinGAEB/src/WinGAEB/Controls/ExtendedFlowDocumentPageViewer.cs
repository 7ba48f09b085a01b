using System.Windows.Controls;

namespace WinGAEB.Controls
{
    /// <summary>
    /// Page viewer of the main window's own documents (start pages, "no positions" page).
    /// </summary>
    public class ExtendedFlowDocumentPageViewer : FlowDocumentPageViewer
    {
    }
}
