/*
 * Lets the user edit printer and application settings on private working copies, so the
 * SettingsManager supplied as DataContext stays unchanged until Save. Setting the DataContext
 * copies the manager's values into the copies and binds the tabs and controls to them. On load,
 * the bidder address section is set from the copy-protection key. Save writes the copies back and
 * closes; Abort just closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
namespace WinGAEB.Settings
{
	/// <summary>
	/// Defines the UI Control for showing and editing application settings
	/// </summary>
	public partial class SettingsWindow : Window
	{
		private PrinterSettingsV12 _printerSettings = new PrinterSettingsV12();
		private ApplicationSettings _applicationSettings = new ApplicationSettings();
		/// <summary>
		/// Constructor
		/// </summary>
		public SettingsWindow()
		{
			this.InitializeComponent();
		    this.DataContextChanged += OnDataContextChanged;
		}
        private void Window_Loaded(object sender, EventArgs e)
        {
            Initialize();
        }

        private void Initialize()
		{
            if (WinGAEBGlobals.CopyProtection.FixedAG) 
			{
                this.BidderAddressControl.CheckboxAN.IsChecked = true;
			}
			else
			{
                this.BidderAddressControl.Name1.Text = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
                this.BidderAddressControl.CheckboxAN.IsChecked = false;
			}
		}

        /// <summary>
        /// The DataContext must be a SettingsManager; the false argument and AppToDialog direction
        /// mark this as a load into the dialog, not a save.
        /// </summary>
        public void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
            _printerSettings.Apply((this.DataContext as SettingsManager).WinGAEBPrinterSettings, false);
            _applicationSettings.Apply((this.DataContext as SettingsManager).WinGAEBApplicationSettings, false, ApplicationSettings.SettingsSetDirection.AppToDialog);
            // Swaps the current currency for the list entry with the same short code, keeping the
            // current one when no entry matches.
            _applicationSettings.CurrencyStrings = _applicationSettings.CurrenciesStrings.Find(c => c.CurrencyShort == _applicationSettings.CurrencyStrings.CurrencyShort) ?? _applicationSettings.CurrencyStrings;
            // Clears only the Hilfeleistungen flag and keeps all other export options.
            _applicationSettings.ExcelExportOptions &= ~ExportType.Hilfeleistungen;
            ExcelExportCtrl.BillQtyChkBox.IsEnabled = false;

            PrintSettingsCtrl.DataContext = _printerSettings;
            ExcelExportCtrl.DataContext = _applicationSettings;
            this.BidderAddressControl.DataContext = _applicationSettings;

            this.VatTB.DataContext = _applicationSettings;
            this.ReducedVatTB.DataContext = _applicationSettings;
            this.CurrencyBox.DataContext = _applicationSettings;
            // Combines the copy-protection state and the working settings into one object so each
            // of the three tabs can bind to both.
            DataContextHelper dch = new DataContextHelper();
            dch.CopyProtection = WinGAEBGlobals.CopyProtection;
            dch.AppSettings = _applicationSettings;
            this.GeneralTab.DataContext = dch;
            this.ExcelTab.DataContext = dch;
            this.BidderAddressTab.DataContext = dch;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            ((SettingsManager)DataContext).WinGAEBPrinterSettings.Apply(_printerSettings,true);
            ((SettingsManager)DataContext).WinGAEBApplicationSettings.Apply(_applicationSettings,true,ApplicationSettings.SettingsSetDirection.DialogToApp);
            this.Close();
        }

	    /// <summary>
	    /// The edited copies are never applied, so any changes are lost.
	    /// </summary>
	    private void AbortBtn_Click(object sender, RoutedEventArgs e)
	    {
	        this.Close();
	    }
	}
}
