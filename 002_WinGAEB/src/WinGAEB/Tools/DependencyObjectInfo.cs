using System.Collections.Generic;
using System.Windows;

namespace WinGAEB.Tools
{
    /// <summary>
    /// Ein Element des visuellen Baums mit seinen Kindern (Ergebnis von DependencyObjectInvestigator).
    /// </summary>
    public class DependencyObjectInfo
    {
        public DependencyObject Object { get; set; }

        /// <summary>
        /// Children in visual-tree order; a leaf gets an empty list, never null.
        /// </summary>
        public List<DependencyObjectInfo> Children { get; set; }
    }
}
