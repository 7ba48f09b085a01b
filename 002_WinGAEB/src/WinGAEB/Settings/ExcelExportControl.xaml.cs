namespace WinGAEB.Settings {
    using System.Windows.Controls;
    /// <summary>
    /// Interaction logic for ExcelExportControl.xaml
    /// </summary>
    public partial class ExcelExportControl : UserControl {
        public ExcelExportControl() {
            // Loads the XAML layout; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
