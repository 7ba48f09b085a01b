using System.Windows.Controls;

namespace WinGAEB.Controls
{
    /// <summary>
    /// The tree of the main window (left side): a TreeView that can scroll to the node of a data item.
    /// </summary>
    public class ExtendedTreeView : TreeView
    {
        /// <summary>
        /// Scrolls the node showing <paramref name="item"/> into view (searched through the generated nodes).
        /// </summary>
        public void ScrollIntoView(object item)
        {
            TreeViewItem container = ContainerFromItem(this, item);
            if (container != null)
            {
                container.BringIntoView();
            }
        }

        private static TreeViewItem ContainerFromItem(ItemsControl parent, object item)
        {
            TreeViewItem container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            if (container != null)
            {
                return container;
            }
            foreach (object child in parent.Items)
            {
                TreeViewItem childContainer = parent.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
                if (childContainer != null)
                {
                    container = ContainerFromItem(childContainer, item);
                    if (container != null)
                    {
                        return container;
                    }
                }
            }
            return null;
        }
    }
}
