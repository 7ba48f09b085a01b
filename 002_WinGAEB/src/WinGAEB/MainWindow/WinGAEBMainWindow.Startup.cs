/*
 * Builds the main window in three stages. The constructor creates the data handler, makes the All
 * visibility cache current, loads settings and VAT rates before the XAML is built, merges extra
 * resources, binds commands, labels ribbon buttons from their command texts, loads licenses and
 * hooks Closing. Window_Initialized creates the screen and print item builders for LVView and
 * wires the tree, document and key events. Window_Loaded shows messages queued by the constructor,
 * fills the license and version texts and picks the start view. It may then check for updates and
 * open a command-line file, printing it and closing when asked. AllowUIToUpdate lets pending
 * rendering happen during long work.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Threading;
using WinGAEB.LVView;
using WinGAEB.Tools;

namespace WinGAEB
{
    /// <summary>
    /// Start of the main window: constructor, Initialized/Loaded handlers.
    /// </summary>
    public partial class WinGAEBMainWindow
    {
        public WinGAEBMainWindow()
        {
            _myDataHandler = new GAEB_XML_Handler();
            // The All cache stays current until a view-mode button switches it.
            _currentVisibilityCache = _visibilityCaches[SingleVisibilityCache.Cache.All];

            WinGAEBGlobals.SettingsManager.LoadSettings();
            UpdateVATs();

            InitializeComponent();
            Resources.MergedDictionaries.Add((ResourceDictionary)Application.LoadComponent(
                new Uri("/WinGAEB;component/src/wingaeb/mainwindow/wingaebmainwindowresources.xaml", UriKind.Relative)));
            AddCommandBindings();

            // a ribbon button shows the text of its command (menu items take it themselves)
            var buttons = ribbonBar.Items.OfType<RibbonTab>().SelectMany(tab => tab.Items.OfType<RibbonGroup>())
                .SelectMany(group => group.Items.OfType<ButtonBase>()).Concat(qaToolBar.Items.OfType<ButtonBase>());
            // Only buttons bound to a RoutedUICommand get a label; the others keep their XAML
            // label. Toggle buttons take the label through RibbonToggleButton.LabelProperty.
            foreach (ButtonBase button in buttons.Where(b => b.Command is RoutedUICommand))
            {
                button.SetValue(button is RibbonToggleButton ? RibbonToggleButton.LabelProperty : RibbonButton.LabelProperty,
                    ((RoutedUICommand)button.Command).Text);
            }

            App app = Application.Current as App;
            // When the application object is not App, no command-line license is passed.
            LoadLicenses(app != null ? app.CommandLineLicense : null);

            Closing += MainWindow_Closing;
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            StartPage_VersionText.Text = "Version " + WinGAEBGlobals.VersionStringLong();
            // The start page without a license shows the same version text.
            StartPageNoLicense_VersionText.Text = StartPage_VersionText.Text;

            // Two builders are registered on the same LVView: one under the UI name and one under
            // the print name.
            LVItemBuilderManager.CreateItemBuilder(LVItemBuilderManager.LVItemBuilderUIName, LVView);
            LVItemBuilderManager.CreateItemBuilder(LVItemBuilderManager.LVItemBuilderPrintName, LVView);

            // tree selection shows the node in the document; document selection updates "sum up to here"
            LeftTree.SelectedItemChanged += (s, args) =>
            {
                DataClass node = args.NewValue as DataClass;
                // Markup takes precedence over FooterMarkup. A node with neither, or a selection
                // that is not a DataClass, is ignored.
                if (node != null && (node.Markup ?? node.FooterMarkup) != null)
                {
                    OnTreeViewSelectItem(s, node.Markup ?? node.FooterMarkup);
                }
            };
            // This is an assignment, not +=, so it replaces any earlier handler on LVView.
            LVView.SelectedItemChanged = NewBindingUpToHere;
            LVView.SizeChanged += (s, args) => OnResized();

            // All three flow documents share one key handler.
            StartPage.PreviewKeyDown += FlowDocPreviewKeyDown;
            StartPageNoLicense.PreviewKeyDown += FlowDocPreviewKeyDown;
            NoPositionsToView.PreviewKeyDown += FlowDocPreviewKeyDown;

            // the recent documents (UpdateRecentDocumentList fills this gallery)
            MainMenu.AuxiliaryPaneContent = new RibbonGallery();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both flags are read once here and used in several later decisions.
            bool silent = WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.Silent);
            bool printAfterOpen = WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.PrintDocument);

            // messages collected while settings and licenses were loaded in the constructor
            WinGAEBGlobals.SettingsManager.ShowMessageBox();
            if (MessageBoxMessage != null)
            {
                MessageBox.Show(this, MessageBoxMessage, MessageBoxCaption);
            }
            // Unlike the message box above, the license error window is suppressed in silent mode.
            if (LicenseErrorStats != null && !silent)
            {
                ErrorWindow licenseWindow = new ErrorWindow(LicenseErrorStats, null);
                licenseWindow.Owner = this;
                licenseWindow.ShowDialog();
            }

            // The field is left empty when no license key is active.
            ActiveLicenseTB.Text = _activeLicenseKey != null ? _activeLicenseKey.AGANIdentifier : "";
            StartPage_LicenseType.Text = WinGAEBGlobals.CopyProtection.CurrentKey.LicenseName;
            StartPage_LicenseOwner.Text = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
            // The quick access toolbar is on top for every setting other than Under.
            ribbonBar.ShowQuickAccessToolBarOnTop =
                WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RibbonToolbarPosition != RibbonUnderHeader.Under;

            SetApplicationTitle();
            UpdateRecentDocumentList();
            // The no-license start view is used only when no license keys exist and the
            // application is viewer-only. In every other case the normal start view is shown.
            if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys.Count == 0 && WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.IsViewerOnly)
            {
                SetView(Views.StartViewNoLicense);
            }
            else
            {
                SetView(Views.StartView);
            }

            // Unattended runs (silent, or printing after open) never start an update check.
            if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.CheckForUpdates && !silent && !printAfterOpen)
            {
                CheckForUpdate();
            }

            // file(s) given on the command line: LV [-a Offer | -i FixedOffer] [-r] [-p] [-s]
            App app = Application.Current as App;
            if (app != null && !string.IsNullOrEmpty(app.FileToOpen))
            {
                OpenFile(RemoveFromTemp(app.FileToOpen), app.AdditionalFileToOpen, true);

                // Printing happens only if the file really opened. It prints all pages to the last
                // or default printer, then closes the window. If opening fails, the window stays
                // open.
                if (printAfterOpen && _myDataHandler.IsFileOpen)
                {
                    QuickPrintCommandHandler(this, e);
                    Close();
                }
            }
        }

        /// <summary>
        /// Lets the dispatcher render pending changes (progress of long running work on the UI thread).
        /// </summary>
        public static void AllowUIToUpdate()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // The queued ExitFrame runs at Render priority, so it runs only after work queued
            // earlier at that priority or higher, such as layout and rendering.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Render, new ExitFrameHandler(ExitFrame), frame);
            // This runs a nested message loop on the current thread until ExitFrame clears
            // Continue. Handlers can therefore run re-entrantly inside the caller.
            Dispatcher.PushFrame(frame);
        }

        private static void ExitFrame(DispatcherFrame frame)
        {
            // Clearing Continue makes PushFrame return.
            frame.Continue = false;
        }
    }
}
