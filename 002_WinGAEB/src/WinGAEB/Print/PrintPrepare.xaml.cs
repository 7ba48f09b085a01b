/*
 * Shows pagination progress for an LVPrinter document and closes itself when done. After the
 * window loads, it queues work on the parent window's dispatcher that subscribes to
 * PaginationProgress, runs CreateLVDocument with the given serializer and page range, unsubscribes
 * and closes. ParentWindow must be set before loading, because both handlers use its dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace WinGAEB.Print {
    public partial class PrintPrepare : Window {
        private WinGAEBMainWindow _ParentWindow;
        private LVPrinter _lvPrinter;
        private PageRange _pageRange;
        private MarkupElementSerializer _serializer;

        public PrintPrepare(LVPrinter lvPrinter, PageRange pageRange, MarkupElementSerializer serializer): base(){
            InitializeComponent();
            _lvPrinter = lvPrinter;
            _pageRange = pageRange;
            _serializer = serializer;
            Loaded += PrintPrepareLoaded;
        }

        private PrintPrepare() {
            InitializeComponent();
        }

        private void PrintPrepareLoaded(object sender, RoutedEventArgs e) {
            // Deferring through BeginInvoke lets the Loaded handler return first, so the window
            // can appear before the document build starts.
            ParentWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal,(System.Action)(() => {
                _lvPrinter.PaginationProgress += OnPaginationProgress;
                _lvPrinter.CreateLVDocument(_serializer, _pageRange);
                // Unsubscribing before Close stops later progress callbacks from reaching a closed
                // window.
                _lvPrinter.PaginationProgress -= OnPaginationProgress;
                Close();
            }));
        }

        public WinGAEBMainWindow ParentWindow {
            get { return _ParentWindow;}
            set { _ParentWindow = value;}
        }

        public void OnPaginationProgress(int currentPage,int currentItemsProcessed,int overallItems) {
            ParentWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal,(System.Action)(() => {
                // For example, 50 of 200 items processed fills a quarter of the bar.
                OverallProgress.Maximum = overallItems;
                OverallProgress.Value = currentItemsProcessed;
                InfoLabel.Content = String.Format("{0} Seiten erstellt ...",currentPage);
            }));
            WinGAEBMainWindow.AllowUIToUpdate();
        }
    }
}
