/*
 * Ribbon command handlers, invoice dialog flow, update checks and the code-built main window
 * layout for the GAEB viewer, plus a small About window. Invoice actions depend on the loaded
 * document being DA86 (quote validation also accepts DA83) and on whether an additional file is
 * loaded; several commands are further gated by the Plus copy-protection flag. ShowInvoiceDialog
 * is shared by the ribbon command and the static entry point, and it flags unsaved changes when
 * invoice type or sequence number differ after editing. The update check sends one request and
 * then compares the local version with a server text file.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using WinGAEB.Controls;
using MessageBox = System.Windows.MessageBox;

namespace WinGAEB {
#pragma warning disable CS1591

	public partial class WinGAEBMainWindow : System.Windows.Controls.Ribbon.RibbonWindow, INotifyPropertyChanged {


		/// <summary>
		/// Enabled only for a DA83 or DA86 document with an additional file loaded, and then only
		/// under the Plus license; every other case falls through to false.
		/// </summary>
		public void ValidateQuoteCanExecuteHandler( object sender , CanExecuteRoutedEventArgs e ) {
			if (_myDataHandler != null && _myDataHandler.MyGAEB != null) {
				if (_myDataHandler.MyGAEB.IsDA83() == true ||
				    _myDataHandler.MyGAEB.IsDA86() == true) {
					if (!string.IsNullOrEmpty( _myDataHandler.CurrentAdditionalFile )) {
						e.CanExecute = WinGAEBGlobals.CopyProtection.Plus;
						return;
					}
				}
			}
			e.CanExecute = false;
			return;
		}



		/// <summary>
		/// Passing false means the dialog mode is chosen from the additional-file state and may
		/// prompt the user.
		/// </summary>
		public void ShowInvoiceDialogCommandHandler( object sender , RoutedEventArgs e ) {
			if (_myDataHandler != null && _myDataHandler.MyGAEB != null) {
				if (_myDataHandler.MyGAEB.IsDA86() == true) {
					ShowInvoiceDialog( false );
					return;
				}
			}
		}



		public void ShowInvoiceDialogCanExecuteHandler( object sender , CanExecuteRoutedEventArgs e ) {
			if (_myDataHandler != null && _myDataHandler.MyGAEB != null) {
				if (_myDataHandler.MyGAEB.IsDA86() == true) {
					e.CanExecute = WinGAEBGlobals.CopyProtection.Plus;
					return;
				}
			}
			e.CanExecute = false;
			return;
		}






		/// <summary>
		/// With createNewInstance false, args is treated as a single path: surrounding quotes are
		/// trimmed and the file opens in this window. Otherwise the entry executable is relaunched
		/// with args; wait blocks the calling thread until that process exits, and Close only
		/// releases the Process object.
		/// </summary>
		public void StartAnotherInstance( string args , bool wait = false , bool createNewInstance = true ) {
			if (!createNewInstance) {
				OpenFile( args.Trim( '"' ) );
				return;
			}
			var prog = System.Reflection.Assembly.GetEntryAssembly().Location;
			ProcessStartInfo frameStartInfo = new ProcessStartInfo( prog , args );
			Process frameWorkProcess = new Process();
			frameWorkProcess.StartInfo = frameStartInfo;
			frameWorkProcess.Start();
			if (wait) {
				frameWorkProcess.WaitForExit();
			}
			frameWorkProcess.Close();
		}



		/// <summary>
		/// Modes: button start edits; no additional file creates a new invoice; otherwise the user
		/// (or the passed answer) decides. Yes opens an AnotherInvoice dialog; No sets EditInvoice
		/// but leaves show false, so no dialog appears and null is returned.
		/// </summary>
		public bool? ShowInvoiceDialog( bool startedByButton, MessageBoxResult? answer = null ) {
			bool? retVal = null;
			bool show = false;

			if (_myDataHandler != null && _myDataHandler.MyGAEB != null) {
				if (_myDataHandler.MyGAEB.IsDA86() == true) {
					var invdlg = new WinGAEB.Invoice.InvoiceData();
					invdlg.Owner = this;
					invdlg.Icon = this.Icon;

					if (startedByButton == true) {
						invdlg.InvoiceDialogType = WinGAEB.Invoice.DialogTypeEnum.EditInvoice;
						show = true;
					}
					else if (string.IsNullOrEmpty( _myDataHandler.CurrentAdditionalFile )) {
						invdlg.InvoiceDialogType = WinGAEB.Invoice.DialogTypeEnum.NewInvoice;
						show = true;
					}
					else {
						if (answer == null) {
							string CaptionText = "Rechnugsdialog";
							string MessageText = "Möchten Sie auf Basis der erfassten Daten einen neuen Abrechnungszeitraum beginnen?";
							answer = MessageBox.Show( this , MessageText , CaptionText , MessageBoxButton.YesNo );
						}
						if (answer == MessageBoxResult.Yes && answer != null) {
							invdlg.InvoiceDialogType = WinGAEB.Invoice.DialogTypeEnum.AnotherInvoice;
							show = true;
						}
						else {
							invdlg.InvoiceDialogType = WinGAEB.Invoice.DialogTypeEnum.EditInvoice;
						}
					}
					if (show == true) {
						invdlg.MyData = _myDataHandler.MyGAEB;
						retVal = invdlg.ShowDialog();

						// Header values are read after the dialog and compared with the handler's
						// values; any difference marks the document as needing a save.
						tgInvoiceHeaderInvoiceType? oldInvType = null;
						string oldSeqNo = null;

						if (_myDataHandler.MyGAEB != null && _myDataHandler.MyGAEB.InvoiceHeader != null) {
							oldInvType = _myDataHandler.MyGAEB.InvoiceHeader.InvoiceType;
							oldSeqNo = _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo;
						}
						if (_myDataHandler.InvoiceType != oldInvType ||
							_myDataHandler.SequentialNo != oldSeqNo) {
							_myDataHandler.SaveAsNeeded = true;
						}
					}
					return retVal;
				}
			}
			// Reached when no DA86 data is loaded; returns null.
			MessageBox.Show( "Keine Rechnungsdaten zum Editieren vorhanden" , "Interner Fehler" );
			return retVal;
		}



		/// <summary>
		/// Takes the last WinGAEBMainWindow in the application's window list and edits the invoice;
		/// only a true dialog result triggers a reload of the data context as xam with fresh load
		/// statistics and a UI refresh.
		/// </summary>
		public static void StaticShowInvoiceDialog() {
			System.Windows.Window main = null;
			foreach (System.Windows.Window w in Application.Current.Windows) {
				if (w is WinGAEBMainWindow) {
					main = w;
				}
			}
			WinGAEBMainWindow window = main as WinGAEBMainWindow;
			if (window != null) {
				bool? res = window.ShowInvoiceDialog( true );
				if (res == true) {

					WinGAEB.LoadStatistics.LoadStatistics dummy = new WinGAEB.LoadStatistics.LoadStatistics();

					window._myDataHandler.UpdateDataContext( dummy , window._myDataHandler.CurrentMainFile , window._myDataHandler.MyGAEB.MainFileType , InfoClass.FileLoadedType.xam , window._myDataHandler.MyGAEB.GaebFormatType );
					window.SetUIAfterOpen( true );
				}
			}
		}



		/// <summary>
		/// Sends version, license feature bits and culture as query values; {1:X8} renders features
		/// 255 as "000000FF". The response is ignored and any error is swallowed before the
		/// version-file check runs.
		/// </summary>
		public string UpdateAvailable() {
			string uri = "http://www.vendor.example/currentVersion.php?P1={0}&P2={1:X8}&P3={2}";
			string versionString = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			int keyAndPattern = (int) WinGAEBGlobals.CopyProtection.CurrentKey.Features;
			string cult = Thread.CurrentThread.CurrentCulture.Name;
			string artificialUri = string.Format( uri , versionString , keyAndPattern , cult );
			try {
				using (WebClient c = new WebClient()) {
					var test = c.DownloadString( artificialUri );
				}
			}
			catch ( Exception ) {
			}
			return OldUpdateAvailable();
		}


		public string OldUpdateAvailable() {
			string availableVersion = null;
			string versionInfo = "http://www.vendor.example/uploads/Download/Aktuelle_Version/CurrentVersion.txt";
			string versionString = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			Version myVersion = new Version( versionString );
			try {
				using (WebClient c = new WebClient()) {
					string newVersion = c.DownloadString( versionInfo );
					if (!string.IsNullOrEmpty( newVersion ) && newVersion.Contains( "." )) {
						Version availableServerVersion = new Version( newVersion );
						int VersionCompare = myVersion.CompareTo( availableServerVersion );
						if (VersionCompare < 0) {
							availableVersion = newVersion;
						}
					}
				}
			}
			catch ( Exception ) {
			}
			return availableVersion;
		}


		public void OpenUpdateDialog( string availableVersion ) {
			var issues = new WinGAEB.LoadStatistics.LoadStatistics();
			string Msg = string.Format( "Es ist eine aktuellere Version von wingaeb xml verfügbar ({0})[nl]Um diese herunterzuladen besuchen Sie bitte die die folgende Seite:" , availableVersion );
			string Lnk = "http://www.vendor.example/download";
			issues.AddFatalError( Msg );
			issues.AddFatalError( Lnk );
			string myVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			if (myVersion[0] != availableVersion[0]) {
				string Msg2 = "Eventuell benötigen Sie für diese Version einen neuen Lizenzschlüssel";
				issues.AddFatalError( Msg2 );
			}
			string Msg3 = "Unter \"Versionsneuerungen\" finden Sie dort auch Informationen über die Änderungen [nl]im Vergleich zu Ihrer derzeitigen Version.";
			issues.AddFatalError( Msg3 );
			string SmallErrorWindowCap = "Update verfügbar";
			string SmallErrorWindowChk = "Beim Programmstart nach Updates suchen";
			var diag = new WinGAEB.SmallErrorWindow( issues , SmallErrorWindowCap , SmallErrorWindowChk );
			// The checkbox mirrors the CheckForUpdates setting and is written back after the
			// dialog closes.
			diag.CheckBoxIsChecked = WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.CheckForUpdates;
			diag.Owner = this;
			diag.ShowDialog();
			WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.CheckForUpdates = diag.CheckBoxIsChecked;
		}


		/// <summary>
		/// Builds the whole window in code between BeginInit and EndInit; _contentLoaded makes
		/// repeat calls no-ops. The grid has a content row and an auto-height status row spanning
		/// both columns. The list view and the three start/empty pages all share column 1.
		/// </summary>
		public void InitializeComponent() {
			if (_contentLoaded) {
				return;
			}
			_contentLoaded = true;
			this.BeginInit();

			MyMainWindow = this;
			MyMainWindow.AllowDrop = true;
			MyMainWindow.Loaded += Window_Loaded;
			MyMainWindow.Initialized += Window_Initialized;
			MyMainWindow.PreviewDragEnter += OnDragOver;
			MyMainWindow.PreviewDragOver += OnDragOver;
			MyMainWindow.DragEnter += MyDragEnter;
			MyMainWindow.Drop += MyDrop;

			MainDockPanel = new DockPanel();

			ribbonBar = new Ribbon();
			DockPanel.SetDock( ribbonBar , Dock.Top );
			MainDockPanel.Children.Add( ribbonBar );

			qaToolBarHelp = new RibbonButton();
			qaToolBar = new RibbonQuickAccessToolBar();
			qaToolBar.Items.Add( qaToolBarHelp );
			ribbonBar.QuickAccessToolBar = qaToolBar;

			// document tab
			var documentTab = new RibbonTab { Header = "Dokument" };
			ribbonBar.Items.Add( documentTab );

			OpenLVBtn = new RibbonButton();
			LoadAdditionalBtn = new RibbonButton();
			DocumentRibbonGroup = NewRibbonGroup( documentTab , OpenLVBtn , LoadAdditionalBtn );

			EditBillBtn = new RibbonButton();
			ZeroBillBtn = new RibbonButton();
			SaveBillAsX86Btn = new RibbonButton();
			BillRibbonGroup = NewRibbonGroup( documentTab , EditBillBtn , ZeroBillBtn , SaveBillAsX86Btn );

			ValidateAwardBtn = new RibbonButton();
			ValidateQuoteBtn = new RibbonButton();
			ValidateRibbonGroup = NewRibbonGroup( documentTab , ValidateAwardBtn , ValidateQuoteBtn );

			// navigation tab
			RibbonNavigate = new RibbonTab { Header = "Navigation" };
			ribbonBar.Items.Add( RibbonNavigate );

			ExpandAllBtn = new RibbonButton();
			CollapseAllBtn = new RibbonButton();
			CollapseLeafsBtn = new RibbonButton();
			HideTreeBtn = new RibbonToggleButton();
			NewRibbonGroup( RibbonNavigate , ExpandAllBtn , CollapseAllBtn , CollapseLeafsBtn , HideTreeBtn );

			HeaderDataBtn = new RibbonButton();
			FirstPosBtn = new RibbonButton();
			LastPosBtn = new RibbonButton();
			FirstOpenPosBtn = new RibbonButton();
			NextOpenPosBtn = new RibbonButton();
			PreviousOpenPosBtn = new RibbonButton();
			NewRibbonGroup( RibbonNavigate , HeaderDataBtn , FirstPosBtn , LastPosBtn , FirstOpenPosBtn , NextOpenPosBtn , PreviousOpenPosBtn );

			ShowAllBtn = new RibbonToggleButton();
			PosListBtn = new RibbonToggleButton();
			EndCompilationBtn = new RibbonToggleButton();
			ShowBidUpDownBtn = new RibbonToggleButton();
			LongTextBtn = new RibbonToggleButton();
			ShortTextMultiBtn = new RibbonToggleButton();
			PricePartsBtn = new RibbonToggleButton();
			PosTypeBtn = new RibbonToggleButton();
			SubSetBtn = new RibbonToggleButton();
			TextCatNumberBtn = new RibbonToggleButton();
			DiscountBtn = new RibbonToggleButton();
			VatBtn = new RibbonToggleButton();
			BidderCommentBtn = new RibbonToggleButton();
			NewRibbonGroup( RibbonNavigate , ShowAllBtn , PosListBtn , EndCompilationBtn , ShowBidUpDownBtn , LongTextBtn , ShortTextMultiBtn , PricePartsBtn ,
			                PosTypeBtn , SubSetBtn , TextCatNumberBtn , DiscountBtn , VatBtn , BidderCommentBtn );

			ShowAllPositionsDetails = new RibbonButton();
			HideAllPositionsDetails = new RibbonButton();
			KopfdatenBtn = new RibbonToggleButton();
			VortexteBtn = new RibbonToggleButton();
			NachtexteBtn = new RibbonToggleButton();
			NewRibbonGroup( RibbonNavigate , ShowAllPositionsDetails , HideAllPositionsDetails , KopfdatenBtn , VortexteBtn , NachtexteBtn );

			FindBtn = new RibbonButton();
			OpenEntriesBtn = new RibbonToggleButton();
			FilledEntriesBtn = new RibbonToggleButton();
			BidderDataIndexBtn = new RibbonToggleButton();
			NewRibbonGroup( RibbonNavigate , FindBtn , OpenEntriesBtn , FilledEntriesBtn , BidderDataIndexBtn );

			// help tab
			var helpTab = new RibbonTab { Header = "Hilfe" };
			ribbonBar.Items.Add( helpTab );

			HelpBtn = new RibbonButton();
			WinGEABInfoBtn = new RibbonButton();
			WinGEABNewsBtn = new RibbonButton();
			NewRibbonGroup( helpTab , HelpBtn , WinGEABInfoBtn , WinGEABNewsBtn );

			ActiveLicenseTB = new RibbonTextBox();
			RegisterBtn = new RibbonButton();
			NewRibbonGroup( helpTab , ActiveLicenseTB , RegisterBtn );

			TeamViewerImage = new Image();
			TeamViewerLabel = new Label { Content = "TeamViewer" };
			var teamViewerPanel = new StackPanel();
			teamViewerPanel.Children.Add( TeamViewerImage );
			teamViewerPanel.Children.Add( TeamViewerLabel );
			TeamViewerLink = new Hyperlink( new InlineUIContainer( teamViewerPanel ) );
			TeamViewerLink.NavigateUri = new Uri( "https://www.teamviewer.com/" );
			TeamViewerLink.RequestNavigate += DownloadTeamViewer;
			NewRibbonGroup( helpTab , new TextBlock( TeamViewerLink ) );

			CheckForUpdateBtn = new RibbonButton { Label = "Nach Updates suchen" };
			CheckForUpdateBtn.Click += CheckForUpdateBtn_Click;
			NewRibbonGroup( helpTab , CheckForUpdateBtn );

			// application menu
			MainMenu = new RibbonApplicationMenu();
			SaveOfferBtn = new RibbonApplicationMenuItem();
			SaveOfferBtnAs = new RibbonApplicationMenuItem();
			LoadAdditionalOfferBtn = new RibbonApplicationMenuItem();
			CloseDocumentBtn = new RibbonApplicationMenuItem();
			ConvertToGAEB90Btn = new RibbonApplicationMenuItem();
			ConvertToExcelBtn = new RibbonApplicationMenuItem();
			ConvertToX83Btn = new RibbonApplicationMenuItem();
			ConvertToX86Btn = new RibbonApplicationMenuItem();
			ConvertToReducedXMLBtn = new RibbonApplicationMenuItem();
			SendOfferBtn = new RibbonApplicationMenuItem();
			QuickPrint = new RibbonApplicationMenuItem();
			PageView = new RibbonApplicationMenuItem();
			foreach (var menuItem in new[] { SaveOfferBtn , SaveOfferBtnAs , LoadAdditionalOfferBtn , CloseDocumentBtn , ConvertToGAEB90Btn , ConvertToExcelBtn ,
			                                 ConvertToX83Btn , ConvertToX86Btn , ConvertToReducedXMLBtn , SendOfferBtn , QuickPrint , PageView }) {
				MainMenu.Items.Add( menuItem );
			}
			ribbonBar.ApplicationMenu = MainMenu;

			// main area
			MainGrid = new Grid();
			ColLeft = new ColumnDefinition();
			ColRight = new ColumnDefinition();
			RowUp = new RowDefinition();
			RowDown = new RowDefinition { Height = GridLength.Auto };
			MainGrid.ColumnDefinitions.Add( ColLeft );
			MainGrid.ColumnDefinitions.Add( ColRight );
			MainGrid.RowDefinitions.Add( RowUp );
			MainGrid.RowDefinitions.Add( RowDown );

			LeftTree = new ExtendedTreeView();
			LeftTree.PreviewMouseLeftButtonDown += TreeView_PreviewMouseLeftButtonDown;
			Grid.SetColumn( LeftTree , 0 );
			MainGrid.Children.Add( LeftTree );

			this.LVView = new global::WinGAEB.LVView.LVViewer();
			var copyLongTextItem = new MenuItem { Header = "Langtext kopieren" };
			copyLongTextItem.Click += CopyLongText;
			this.LVView.ContextMenu = new ContextMenu();
			this.LVView.ContextMenu.Items.Add( copyLongTextItem );
			Grid.SetColumn( this.LVView , 1 );
			MainGrid.Children.Add( this.LVView );

			StartPage_VersionText = new TextBlock();
			StartPage_LicenseType = new Run();
			StartPage_LicenseOwner = new Run();
			var licenseParagraph = new Paragraph();
			licenseParagraph.Inlines.Add( StartPage_LicenseType );
			licenseParagraph.Inlines.Add( new LineBreak() );
			licenseParagraph.Inlines.Add( StartPage_LicenseOwner );
			fd = new FlowDocument();
			fd.Blocks.Add( new BlockUIContainer( StartPage_VersionText ) );
			fd.Blocks.Add( licenseParagraph );
			StartPage = new ExtendedFlowDocumentPageViewer();
			StartPage.Document = fd;
			Grid.SetColumn( StartPage , 1 );
			MainGrid.Children.Add( StartPage );

			StartPageNoLicense_VersionText = new TextBlock();
			var websiteLink = new Hyperlink( new Run( "http://www.vendor.example/" ) );
			websiteLink.NavigateUri = new Uri( "http://www.vendor.example/" );
			websiteLink.RequestNavigate += Hyperlink_RequestNavigate;
			var downloadLink = new Hyperlink( new Run( "http://www.vendor.example/download" ) );
			downloadLink.NavigateUri = new Uri( "http://www.vendor.example/download" );
			downloadLink.RequestNavigate += Hyperlink_RequestNavigate;
			var noLicenseParagraph = new Paragraph();
			noLicenseParagraph.Inlines.Add( websiteLink );
			noLicenseParagraph.Inlines.Add( new LineBreak() );
			noLicenseParagraph.Inlines.Add( downloadLink );
			var noLicenseDocument = new FlowDocument();
			noLicenseDocument.Blocks.Add( new BlockUIContainer( StartPageNoLicense_VersionText ) );
			noLicenseDocument.Blocks.Add( noLicenseParagraph );
			StartPageNoLicense = new ExtendedFlowDocumentPageViewer();
			StartPageNoLicense.Document = noLicenseDocument;
			Grid.SetColumn( StartPageNoLicense , 1 );
			MainGrid.Children.Add( StartPageNoLicense );

			NoPositionsToView = new ExtendedFlowDocumentPageViewer();
			NoPositionsToView.Document = new FlowDocument();
			Grid.SetColumn( NoPositionsToView , 1 );
			MainGrid.Children.Add( NoPositionsToView );

			statusBar = new StatusBar();
			OEMCompany = new TextBlock();
			AllPositionsLabel = new TextBlock();
			OpenPositionsLabel = new TextBlock();
			SumPricesToHereLabel = new TextBlock();
			SumPricesLabel = new TextBlock();
			foreach (var statusText in new[] { OEMCompany , AllPositionsLabel , OpenPositionsLabel , SumPricesToHereLabel , SumPricesLabel }) {
				statusBar.Items.Add( new StatusBarItem { Content = statusText } );
			}
			Grid.SetRow( statusBar , 1 );
			Grid.SetColumnSpan( statusBar , 2 );
			MainGrid.Children.Add( statusBar );

			MainDockPanel.Children.Add( MainGrid );
			this.Content = MainDockPanel;
			this.EndInit();
		}


		/// <summary>
		/// Adds items in the given order to a new group, appends it to the tab, and returns it so
		/// callers can keep a reference.
		/// </summary>
		private static RibbonGroup NewRibbonGroup( RibbonTab tab , params object[] items ) {
			var group = new RibbonGroup();
			foreach (var item in items) {
				group.Items.Add( item );
			}
			tab.Items.Add( group );
			return group;
		}


		/// <summary>
		/// CloseCommandHandler must mark the args handled for the window to close; otherwise
		/// closing is cancelled.
		/// </summary>
		private void MainWindow_Closing( object sender , CancelEventArgs e ) {
			RoutedEventArgs closeArgs = new RoutedEventArgs( NullEvent );
			CloseCommandHandler( sender , closeArgs );
			if (!closeArgs.Handled) {
				e.Cancel = true;
			}
		}


		private static WinGAEBStyle _styleHelper = new WinGAEBStyle();
		public static DataElementType __visibilitiesDataElementType = DataElementType.None;
		public static MarkupElementType __visibilitiesMarkupElementType = MarkupElementType.None;
		public static EditableMarkupElementType __visibilitiesEditableMarkupElementType = EditableMarkupElementType.NotEditable;
		public static ContainsEditableMarkupElementType __visibilitiesContainsEditableMarkupElementType = ContainsEditableMarkupElementType.Unknown;
		public static bool __staticVisibilitiesInitialized = false;
		/// <summary>
		/// Registered only to build RoutedEventArgs instances such as the one passed to
		/// CloseCommandHandler on closing.
		/// </summary>
		public static readonly RoutedEvent NullEvent = EventManager.RegisterRoutedEvent( "NullEvent" , RoutingStrategy.Bubble , typeof( RoutedEventHandler ) , typeof( WinGAEBMainWindow ) );

		private delegate void ExitFrameHandler( System.Windows.Threading.DispatcherFrame frame );

	}


	public partial class About : Window {
		private string _version = "";
		private string _buildDate = "";

		public About() {
			InitializeComponent();
		}

		/// <summary>
		/// The label is composed here, so Version and BuildDate must be set before the window
		/// loads. A mouse click or Escape closes the window.
		/// </summary>
		private void Window_Loaded( object sender , RoutedEventArgs e ) {
			this.MouseLeftButtonUp += (mbsender , mbe) => this.Close();
			this.KeyUp += CloseOnEscape;
			VersionLabel.Content = $"{_version} ({_buildDate})";
		}

		public string Version {
			set {
				_version = value;
			}
		}
		public string BuildDate {
			set {
				_buildDate = value;
			}
		}

		/// <summary>
		/// Opens the link's absolute URI through the shell and marks the event handled.
		/// </summary>
		private void Hyperlink_RequestNavigate( object sender , System.Windows.Navigation.RequestNavigateEventArgs e ) {
			System.Diagnostics.Process.Start( new ProcessStartInfo( e.Uri.AbsoluteUri ) );
			e.Handled = true;
		}

		private void CloseOnEscape( object sender , KeyEventArgs e ) {
			if (e.Key == Key.Escape) {
				this.Close();
			}
		}
	}
#pragma warning restore CS1591
}
