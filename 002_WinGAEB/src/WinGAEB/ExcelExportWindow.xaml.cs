/*
 * Lets the user pick Excel export options and a target file, then runs the export through the GAEB
 * handler. The options live in the ApplicationSettings given as DataContext, which is passed on to
 * the embedded ExcelExportCtrl. Their value at the moment the DataContext arrives is kept so that
 * Cancel can restore it. GAEBHandler must be set before the export button is used. After the
 * window closes, ExportFileName and ResultStatistics tell the caller what was written and what
 * went wrong.
 */
using System.Windows;
using WinGAEB.Settings;
using WinGAEB.ImExport;
using WinGAEB.LoadStatistics;

namespace WinGAEB
{

    /// <summary>
    /// Interaction logic for ExcelExportWindow.xaml
    /// </summary>
    public partial class ExcelExportWindow : Window
    {
        private GAEB_XML_Handler _handler;
        private string _exportFileName        = "";
        private LoadStatistics.LoadStatistics _detailResult;
        /// <summary>
        /// Snapshot of the options, replaced in OnDataContextChanged and written back by Cancel to
        /// undo edits made in the control.
        /// </summary>
        private ExportType _exportType        = ExportType.AllValid;

        public ExcelExportWindow()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        public void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The DataContext must be ApplicationSettings; any other type makes the as-cast null
            // and this line throws.
            _exportType                  = (DataContext as ApplicationSettings).ExcelExportOptions;
            ExcelExportCtrl.DataContext  = DataContext;
        }
 
        public GAEB_XML_Handler GAEBHandler
        {
            set { _handler = value; }
        }

        public LoadStatistics.LoadStatistics ResultStatistics
        {
            get { return _detailResult; }
        }

        public string ExportFileName
        {
            get { return _exportFileName; }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ApplicationSettings).ExcelExportOptions = _exportType;
            Close();
        }

        private void ExportBtn_Click(object sender, RoutedEventArgs e)
        {
            var saveFileDialog1             = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog1.Filter          = "Textdatei tabulatorgetrennt (*.txt)|*.txt|Excel Arbeitsmappe (*.xls)|*.xls";
            // FilterIndex is 1-based, so 2 preselects the .xls entry. The chosen index is read
            // again below to decide between an Excel and a plain-text export.
            saveFileDialog1.FilterIndex     = 2;
            saveFileDialog1.FileName        = _handler.MatchingXLSName();
            if (_handler.CurrentMainFileInfo != null)
            {
                saveFileDialog1.InitialDirectory = _handler.CurrentMainFileInfo.DirectoryName;
            }

            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var appSettings   = this.DataContext as ApplicationSettings;
                var exportSetting = appSettings.ExcelExportOptions;
                // The OZ column is always included in the options passed to the export, even if
                // the user unchecked it.
                exportSetting    |= ExportType.OZ;

                _exportFileName = saveFileDialog1.FileName;
                // Settings are saved before the export runs, so the chosen options persist even
                // when the export fails.
                WinGAEBGlobals.SettingsManager.SaveApplicationSettings();
                bool excelExport  = saveFileDialog1.FilterIndex == 2;
                bool excelOpen    = false;
                if(excelExport)
                {
                    var messageBoxText = "Soll die exportierte Datei mit Excel geöffnet werden?";
                    var caption = "Excel Export";
                    var result = MessageBoxResult.Yes;
                    result = MessageBox.Show(messageBoxText, caption, MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        excelOpen = true;
                    }
                }
                var res  = _handler.ExcelExport(_exportFileName, exportSetting, excelExport, excelOpen, out _detailResult);

                // A failed export always leaves statistics with a fatal error at the top.
                // Statistics from the handler get the message prepended; otherwise a new object
                // gets two errors. If the file dialog was cancelled, this block is skipped and
                // neither ResultStatistics nor ExportFileName is set.
                if (!res)
                {
                    if (_detailResult != null)
                    {
                        _detailResult.AddFatalErrorOnTop("Excel Export fehlgeschlagen");
                    }
                    else
                    {
                        _detailResult = new LoadStatistics.LoadStatistics();
                        _detailResult.AddFatalError("Excel Export fehlgeschlagen");
                        _detailResult.AddFatalError("Keine Daten exportiert");
                    }
                }
            }
            // The window closes whether or not a file was chosen.
            Close();
  
        }

        private void ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            ExcelExportCtrl.TypeChkBox.IsChecked     = true;
            ExcelExportCtrl.UPChkBox.IsChecked       = true;
            ExcelExportCtrl.UPSharesChkBox.IsChecked = false;
            ExcelExportCtrl.MlvNoBox.IsChecked       = false;
            ExcelExportCtrl.QuantityChkBox.IsChecked = true;
            ExcelExportCtrl.UnitChkBox.IsChecked     = true;
            ExcelExportCtrl.SumPriceChkBox.IsChecked = true;
            ExcelExportCtrl.LongTextChkBox.IsChecked = false;
            ExcelExportCtrl.PreAddTextChkBox.IsChecked = false;
            ExcelExportCtrl.PostAddTextChkBox.IsChecked = false;
            ExcelExportCtrl.ShortTextChkBox.IsChecked = true;
            // Bill quantity is checked only when an editable DA86 is loaded and the copy
            // protection allows quantity capture.
            ExcelExportCtrl.BillQtyChkBox.IsChecked  = WinGAEBGlobals.LoadingEditableDA86 && WinGAEBGlobals.CopyProtection.QtyCapture;
        }
    }
}
