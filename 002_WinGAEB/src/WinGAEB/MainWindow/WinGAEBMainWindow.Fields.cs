/*
 * Holds the main window's named controls, which are assigned when the markup is loaded, together
 * with the state the command handlers in the other parts of the window share. The central shared
 * state is _myDataHandler, the opened document, and _markupSerializer, its laid-out blocks.
 * Handlers test these for null and for an open file before use. The PropertyChanged event stores
 * its subscribers in the private delegate bh through explicit accessors.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using mshtml;
using WinGAEB.Controls;
using WinGAEB.CopyProtection;
using WinGAEB.Print;

namespace WinGAEB
{
    /// <summary>
    /// Fields of the main window: the controls built by InitializeComponent and the state the window keeps.
    /// </summary>
    public partial class WinGAEBMainWindow
    {
        #region Controls (built in InitializeComponent)

        /// <summary>
        /// Flag of the standard WPF InitializeComponent pattern, which returns early once it is set
        /// so the markup is loaded only once.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// Typed as the window class itself, so it refers to a named root element rather than to a
        /// child control.
        /// </summary>
        internal WinGAEBMainWindow MyMainWindow;
        internal DockPanel MainDockPanel;
        internal Ribbon ribbonBar;
        internal RibbonQuickAccessToolBar qaToolBar;
        internal RibbonButton qaToolBarHelp;
        internal RibbonApplicationMenu MainMenu;

        internal RibbonGroup DocumentRibbonGroup;
        internal RibbonButton OpenLVBtn;
        internal RibbonButton LoadAdditionalBtn;
        internal RibbonGroup BillRibbonGroup;
        internal RibbonButton EditBillBtn;
        internal RibbonButton ZeroBillBtn;
        internal RibbonButton SaveBillAsX86Btn;
        internal RibbonGroup ValidateRibbonGroup;
        internal RibbonButton ValidateAwardBtn;
        internal RibbonButton ValidateQuoteBtn;

        /// <summary>
        /// Selected by LoadAdditionalOfferCommandHandler after an additional file has loaded
        /// without fatal errors.
        /// </summary>
        internal RibbonTab RibbonNavigate;
        internal RibbonButton ExpandAllBtn;
        internal RibbonButton CollapseAllBtn;
        internal RibbonButton CollapseLeafsBtn;
        /// <summary>
        /// HideTreeCommandHandler reads IsChecked to choose between hiding and restoring the tree.
        /// A toggle button flips IsChecked before it fires its command, so checked means "hide".
        /// </summary>
        internal RibbonToggleButton HideTreeBtn;
        internal RibbonButton HeaderDataBtn;
        internal RibbonButton FirstPosBtn;
        internal RibbonButton LastPosBtn;
        internal RibbonButton FirstOpenPosBtn;
        internal RibbonButton NextOpenPosBtn;
        internal RibbonButton PreviousOpenPosBtn;
        internal RibbonToggleButton ShowAllBtn;
        internal RibbonToggleButton PosListBtn;
        internal RibbonToggleButton EndCompilationBtn;
        internal RibbonToggleButton ShowBidUpDownBtn;
        internal RibbonToggleButton LongTextBtn;
        internal RibbonToggleButton ShortTextMultiBtn;
        internal RibbonToggleButton PricePartsBtn;
        internal RibbonToggleButton PosTypeBtn;
        internal RibbonToggleButton SubSetBtn;
        internal RibbonToggleButton TextCatNumberBtn;
        internal RibbonToggleButton DiscountBtn;
        internal RibbonToggleButton VatBtn;
        internal RibbonToggleButton BidderCommentBtn;
        internal RibbonButton ShowAllPositionsDetails;
        internal RibbonButton HideAllPositionsDetails;
        internal RibbonToggleButton KopfdatenBtn;
        internal RibbonToggleButton VortexteBtn;
        internal RibbonToggleButton NachtexteBtn;
        internal RibbonButton FindBtn;
        internal RibbonToggleButton OpenEntriesBtn;
        internal RibbonToggleButton FilledEntriesBtn;
        internal RibbonToggleButton BidderDataIndexBtn;

        internal RibbonButton HelpBtn;
        internal RibbonButton WinGEABInfoBtn;
        internal RibbonButton WinGEABNewsBtn;
        internal RibbonTextBox ActiveLicenseTB;
        internal RibbonButton RegisterBtn;
        internal Image TeamViewerImage;
        internal Label TeamViewerLabel;
        internal Hyperlink TeamViewerLink;
        internal RibbonButton CheckForUpdateBtn;

        internal RibbonApplicationMenuItem SaveOfferBtn;
        internal RibbonApplicationMenuItem SaveOfferBtnAs;
        internal RibbonApplicationMenuItem LoadAdditionalOfferBtn;
        internal RibbonApplicationMenuItem CloseDocumentBtn;
        internal RibbonApplicationMenuItem ConvertToGAEB90Btn;
        internal RibbonApplicationMenuItem ConvertToExcelBtn;
        internal RibbonApplicationMenuItem ConvertToX83Btn;
        internal RibbonApplicationMenuItem ConvertToX86Btn;
        internal RibbonApplicationMenuItem ConvertToReducedXMLBtn;
        internal RibbonApplicationMenuItem SendOfferBtn;
        internal RibbonApplicationMenuItem QuickPrint;
        internal RibbonApplicationMenuItem PageView;

        internal Grid MainGrid;
        /// <summary>
        /// HideTreeCommandHandler sets this column to width 0 to hide the tree and later restores
        /// the width it saved in _treeColumnWidth.
        /// </summary>
        internal ColumnDefinition ColLeft;
        internal ColumnDefinition ColRight;
        internal RowDefinition RowUp;
        internal RowDefinition RowDown;
        /// <summary>
        /// Collapsed together with ColLeft when the tree is hidden, and shown again on restore.
        /// </summary>
        internal ExtendedTreeView LeftTree;
        /// <summary>
        /// The navigation handlers select blocks here through SelectItem and FocusElement, read
        /// SelectedItem as the starting point for open-position steps, and set LastTabDirection
        /// before selecting.
        /// </summary>
        internal global::WinGAEB.LVView.LVViewer LVView;

        internal TextBlock StartPage_VersionText;
        internal Run StartPage_LicenseType;
        internal Run StartPage_LicenseOwner;
        internal FlowDocument fd;
        internal ExtendedFlowDocumentPageViewer StartPage;
        internal TextBlock StartPageNoLicense_VersionText;
        internal ExtendedFlowDocumentPageViewer StartPageNoLicense;
        internal ExtendedFlowDocumentPageViewer NoPositionsToView;

        internal StatusBar statusBar;
        internal TextBlock OEMCompany;
        internal TextBlock AllPositionsLabel;
        internal TextBlock OpenPositionsLabel;
        internal TextBlock SumPricesToHereLabel;
        internal TextBlock SumPricesLabel;

        #endregion

        #region State

        /// <summary>
        /// The opened document. It is null before any file is loaded. Handlers and CanExecute
        /// checks test it, its IsFileOpen flag and MyGAEB before use.
        /// </summary>
        private GAEB_XML_Handler _myDataHandler;
        /// <summary>
        /// Statistics of the current load. When an additional file loads without fatal errors, its
        /// quote statistics are cleared and the new file's statistics are added.
        /// </summary>
        private LoadStatistics.LoadStatistics _loadStatistics;
        private VisibilityCache _visibilityCaches = new VisibilityCache();
        /// <summary>
        /// Its DataElementType flags decide whether header data can be shown.
        /// HeaderDataCanExecuteHandler reads it without a null check of its own, relying only on
        /// DocumentIsShown.
        /// </summary>
        private SingleVisibilityCache _currentVisibilityCache;
        /// <summary>
        /// Sequence of the document's laid-out blocks, used for position navigation.
        /// DocumentIsShown treats a null value as "no document shown".
        /// </summary>
        private MarkupElementSerializer _markupSerializer;
        /// <summary>
        /// Created empty at construction, so it is never null.
        /// </summary>
        private ObservableCollection<LicenseKey> _Licenses = new ObservableCollection<LicenseKey>();
        private LicenseKey _activeLicenseKey;
        private bool _saveBidCom;
        private ValidationWindow _validationWindow;
        private bool _validationWithAdditionalFile;
        private IHTMLDocument2 _validationWindowDocument;
        private HTMLDocumentEvents2_Event _validationWindowDocumentEvent;
        private HTMLDocumentEvents2_onclickEventHandler _validationWindowDocumentClickEventHandler;
        /// <summary>
        /// The search window. A new one is created when none exists or the last one is no longer
        /// visible; otherwise the existing one is activated.
        /// </summary>
        private FindWindow _FindWindow;
        /// <summary>
        /// Created together with the window, whether or not anything is ever printed.
        /// </summary>
        private LVPrinter _lvPrinter = new LVPrinter();
        private BackgroundWorker _LoadWorker;
        private Int32 _currentProgress;
        private String _AppName = "wingaeb xml";

        // messages of LoadLicenses, shown once the window is loaded
        private String MessageBoxMessage;
        private String MessageBoxCaption;
        private LoadStatistics.LoadStatistics LicenseErrorStats;

        #endregion

        /// <summary>
        /// Backing delegate of PropertyChanged. It is null while nobody subscribes, so any code
        /// raising the event through it has to check for null first.
        /// </summary>
        private PropertyChangedEventHandler bh;

        /// <summary>
        /// The explicit accessors add to and remove from bh instead of using a compiler-generated
        /// field.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { bh += value; }
            remove { bh -= value; }
        }
    }
}
