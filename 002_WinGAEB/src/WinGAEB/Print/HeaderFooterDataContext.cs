/*
 * Holds the values a printed page's header and footer show: the page number, the total page count,
 * the print date as text, and the data context of the surrounding content. The constructor fills
 * all four, and each can be reassigned afterwards.
 */
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents.Serialization;
using System.Windows.Xps.Packaging;
using GaebXmlData;
using WinGAEB.LVView;
using System.Printing;
using WinGAEB.Tools;
using System.Windows.Xps;

namespace WinGAEB.Print
{
    /// <summary>
    /// Data context for the page header and footer of a printed page.
    /// </summary>
    public class HeaderFooterDataContext
    {
        private int pageNumber;
        private int pageCount;
        private string _printDate;
        private object parentDataContext;

        public object ParentDataContext
        {
            get { return parentDataContext; }
            set { parentDataContext = value; }
        }

        public int PageCount
        {
            get { return pageCount; }
            set { pageCount = value; }
        }

        public int PageNumber
        {
            get { return pageNumber; }
            set { pageNumber = value; }
        }

        public string PrintDate
        {
            get { return _printDate; }
            set { _printDate = value; }
        }

        /// <summary>
        /// Only the page number is returned, so where this object is shown as text it appears as
        /// that bare number.
        /// </summary>
        public override string ToString()
        {
            return pageNumber.ToString();
        }
        public HeaderFooterDataContext(object parentDataContext, int pageNumber, int pageCount, string printDate)
        {
            PageCount = pageCount;
            PageNumber = pageNumber;
            PrintDate = printDate;
            ParentDataContext = parentDataContext;
        }
    }
}
