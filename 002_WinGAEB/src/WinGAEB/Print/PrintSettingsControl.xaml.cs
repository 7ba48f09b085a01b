using System.Windows;
using System.Windows.Controls;

namespace WinGAEB.Print
{
    /// <summary>
    /// Interaction logic for PrintSettingsControl.xaml
    /// </summary>
    public partial class PrintSettingsControl : UserControl
    {
        public PrintSettingsControl()
        {
            InitializeComponent();
            // Pauschaler Ausdruck ist abhängig von der Lizenz
            BlanketPrint.IsEnabled = WinGAEBGlobals.CopyProtection.ExcelImportExport;

            // Force update of blanketprint setting to default value if not allowed according to the lizensing.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
        }

        /// <summary>
        /// Expects the new DataContext to be a PrinterSettingsV12. Disabling the checkbox alone
        /// would leave a stored true value in place, so without the licence the value is forced off
        /// here.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (!WinGAEBGlobals.CopyProtection.ExcelImportExport)
                ((WinGAEB.Settings.PrinterSettingsV12)this.DataContext).BlanketPrint = false;
        }

        public bool BidderCommentAllowed { get; set; }
    }
}
