/*
 * Code-behind for a WPF user control; its constructor does nothing beyond loading the XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace WinGAEB.Settings
{
    /// <summary>
    /// Interaction logic for BidderAddressControl.xaml
    /// </summary>
    public partial class BidderAddressControl : UserControl
    {
        public BidderAddressControl()
        {
            // Builds the XAML content, so named child elements are only available after this call.
            InitializeComponent();
        }
    }
}
