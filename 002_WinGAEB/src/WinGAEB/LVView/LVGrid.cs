/*
 * Grid whose arrange pass falls back to its desired size when the base arrange throws, instead of
 * letting the exception escape layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace WinGAEB.LVView
{
    public class LVGrid : Grid
    {
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            Size s;
            try
            {
                s = base.ArrangeOverride(arrangeSize);
            }
            catch
            {
                s = this.DesiredSize;
            }
            return s;
        }

    }
}
