/*
 * Plain data holder for a flow document item with its markup, its parent and a ParentPosition
 * value.
 */
using System.Windows;
namespace WinGAEB.Tools
{
    public class ObjectPositionInfo
    {
        public object FlowDocItem { get; set; }
        public int ParentPosition { get; set; }
        public MarkupElement Markup { get; set; }
        public DependencyObject Parent { get; set; }
    }
}
