/*
 * A WPF dialog that edits the invoice header of a GAEB data object (tgGAEB) and writes the entries
 * back into it. The caller sets MyData and InvoiceDialogType before showing the window, and the
 * load handler then fills the controls according to that dialog type. While the user edits,
 * per-field handlers and CheckDates return fields to the normal border once their input is
 * acceptable. On OK, Validation marks empty or out-of-order fields red and lets the user choose
 * between revising and accepting. When the input is accepted, FillMyData copies the controls into
 * MyData and the dialog closes with DialogResult true.
 */
using GaebXmlData;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WinGAEB.LoadStatistics;

namespace WinGAEB.Invoice
{
    /// <summary>
    /// Interaction Logic For InvoiceData.xaml
    /// </summary>
    public partial class InvoiceData : Window
    {
        #region "Properties"

        /// <summary>
        /// Picks which of the three prefill branches Initialize runs. It is read only once, when
        /// the window loads, so it must be set before the dialog is shown. A value that matches
        /// none of the three branches leaves every control at its XAML default.
        /// </summary>
        public DialogTypeEnum InvoiceDialogType { get; set; }
        /// <summary>
        /// The data object is edited in place by FillMyData rather than copied. When it is null,
        /// Initialize and FillMyData both do nothing, but OK can still close the dialog with
        /// DialogResult true.
        /// </summary>
        public tgGAEB MyData { get; set; }

        #endregion

        #region "Constructors"

        /// <summary>
        /// Konstruktor 
        /// </summary>
        public InvoiceData()
        {
            // Only the XAML controls are built here, and neither property is read yet, so the
            // caller can assign them after construction as long as it does so before showing the
            // window.
            InitializeComponent();
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Eventhandler für das Laden des Fensters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, EventArgs e)
        {
            // Prefilling runs on Loaded rather than in the constructor, so property values
            // assigned between construction and ShowDialog are already in place.
            Initialize();
        }

        /// <summary>
        /// Eventhandler für die Initialisierung des Fensters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Initialized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fensterinitialisierung mit Einträgen
        /// </summary>
        private void Initialize()
        {
            // Without a data object, every control keeps its XAML default.
            if (MyData != null)
            {
                // New invoice: the invoice number and work dates are cleared, the site name,
                // contract number, contract date and contact come from the award, the invoice and
                // capture dates default to today, the sequential number starts at "1" and both
                // combo boxes select their first entry.
                if (this.InvoiceDialogType == DialogTypeEnum.NewInvoice)
                {
                    this.InvoiceNo.Text = "";

                    // Only a non-empty site name overwrites the box. The chain
                    // Award.QtyDetermInfo.CnstSite is dereferenced without a null check, so it has
                    // to exist.
                    if (!string.IsNullOrEmpty(this.MyData.Award.QtyDetermInfo.CnstSite.CnstSiteName))
                        this.CnstSite.Text = this.MyData.Award.QtyDetermInfo.CnstSite.CnstSiteName;

                    this.dpStartOfWorkDate.Text = "";
                    this.dpEndOfWorkDate.Text = "";

                    // Index 0 is the entry that FillMyData saves as deduction.
                    this.InvoiceType.SelectedIndex = 0;

                    // Assigning these dates raises their SelectedDateChanged handlers, so
                    // CheckDates already runs during prefilling.
                    this.dpInvDate.SelectedDate = System.DateTime.Today;
                    this.dpRegDate.SelectedDate = System.DateTime.Today;

                    this.SequentialNo.Text = "1";

                    // Index 0 is saved as accumulated, and every other index is saved as periodic.
                    this.SettlementType.SelectedIndex = 0;

                    this.OutlineAddText.Text = "";
                    this.DetailAddText.Text = "";

                    if (!string.IsNullOrEmpty(this.MyData.Award.AwardInfo.ContrNo))
                        this.ContrNo.Text = this.MyData.Award.AwardInfo.ContrNo;

                    // Because a DateTime cannot be null, the Specified flag tells whether the
                    // contract date was ever set; only then is it shown.
                    if (this.MyData.Award.AwardInfo.ContrDateSpecified)
                        this.dpContrDate.SelectedDate = this.MyData.Award.AwardInfo.ContrDate;

                    if (!string.IsNullOrEmpty(this.MyData.ANAddress.Contact))
                        this.Contact.Text = this.MyData.ANAddress.Contact;
                }
                else if (this.InvoiceDialogType == DialogTypeEnum.AnotherInvoice)
                {
                    // Another invoice: the start-of-work date, the invoice type and the settlement
                    // type are carried over from the stored header, the sequential number is
                    // incremented, and the invoice number and end-of-work date are left empty for
                    // the new invoice.
                    this.InvoiceNo.Text = "";

                    if (!string.IsNullOrEmpty(this.MyData.Award.QtyDetermInfo.CnstSite.CnstSiteName))
                        this.CnstSite.Text = this.MyData.Award.QtyDetermInfo.CnstSite.CnstSiteName;

                    // Only the start of work is copied; the end of work is expected to differ for
                    // the follow-up invoice.
                    if (this.MyData.Award.QtyDetermInfo.ServiceProvisionStartDateSpecified)
                        this.dpStartOfWorkDate.SelectedDate = this.MyData.Award.QtyDetermInfo.ServiceProvisionStartDate;

                    if (!string.IsNullOrEmpty(this.MyData.ANAddress.Contact))
                        this.Contact.Text = this.MyData.ANAddress.Contact;

                    this.dpEndOfWorkDate.Text = "";

                    // The combo box order is deduction 0, finalaccount 1, partfinalaccount 2 and
                    // singleinvoice 3, which is the same order FillMyData switches on, so
                    // reordering the XAML items breaks both directions. A selection change here
                    // runs InvoiceType_SelectionChanged, which clears and disables SequentialNo
                    // for indices 1 and 2.
                    if (this.MyData.InvoiceHeader.InvoiceTypeSpecified)
                    {
                        switch (this.MyData.InvoiceHeader.InvoiceType)
                        {
                            case tgInvoiceHeaderInvoiceType.deduction:
                                {
                                    this.InvoiceType.SelectedIndex = 0;
                                    break;
                                }
                            case tgInvoiceHeaderInvoiceType.finalaccount:
                                {
                                    this.InvoiceType.SelectedIndex = 1;
                                    break;
                                }
                            case tgInvoiceHeaderInvoiceType.partfinalaccount:
                                {
                                    this.InvoiceType.SelectedIndex = 2;
                                    break;
                                }
                            case tgInvoiceHeaderInvoiceType.singleinvoice:
                                {
                                    this.InvoiceType.SelectedIndex = 3;
                                    break;
                                }
                        }
                    }
                    else
                        this.InvoiceType.SelectedIndex = 0;

                    this.dpInvDate.SelectedDate = System.DateTime.Today;
                    this.dpRegDate.SelectedDate = System.DateTime.Today;

                    // The next invoice takes the previous sequential number plus one, so "3"
                    // becomes "4". If the stored number is empty or not an integer, the box keeps
                    // its XAML content. In the default unchecked arithmetic context, "2147483647"
                    // wraps to "-2147483648".
                    if (!string.IsNullOrEmpty(this.MyData.InvoiceHeader.SequentialNo))
                    {
                        int i = 0;

                        if (int.TryParse(this.MyData.InvoiceHeader.SequentialNo, out i))
                        {
                            int tmpInt = int.Parse(this.MyData.InvoiceHeader.SequentialNo);
                            tmpInt++;
                            this.SequentialNo.Text = tmpInt.ToString();
                        }
                    }

                    // The Specified flag is not consulted here, so whatever enum value is stored
                    // decides the selection.
                    if (this.MyData.InvoiceHeader.SettlementType == tgInvoiceHeaderSettlementType.accumulated)
                        this.SettlementType.SelectedIndex = 0;
                    else
                        this.SettlementType.SelectedIndex = 1;

                    this.OutlineAddText.Text = "";
                    this.DetailAddText.Text = "";

                    if (!string.IsNullOrEmpty(this.MyData.Award.AwardInfo.ContrNo))
                        this.ContrNo.Text = this.MyData.Award.AwardInfo.ContrNo;

                    if (this.MyData.Award.AwardInfo.ContrDateSpecified)
                        this.dpContrDate.SelectedDate = this.MyData.Award.AwardInfo.ContrDate;
                }
                else if (this.InvoiceDialogType == DialogTypeEnum.EditInvoice)
                {
                    // Edit: every field is reloaded from the stored header and award so an
                    // existing invoice can be changed. Each date is taken only when its Specified
                    // flag is set, and each text only when it is non-empty.
                    if (!string.IsNullOrEmpty(this.MyData.InvoiceHeader.InvoiceNo))
                        this.InvoiceNo.Text = this.MyData.InvoiceHeader.InvoiceNo;

                    if (this.MyData.InvoiceHeader.InvoiceDateSpecified)
                        this.dpInvDate.SelectedDate = this.MyData.InvoiceHeader.InvoiceDate;

                    // The picker named dpRegDate shows QtyDetermInfo.CaptureDate, and FillMyData
                    // writes the picker back to the same property.
                    if (this.MyData.Award.QtyDetermInfo.CaptureDateSpecified)
                        this.dpRegDate.SelectedDate = this.MyData.Award.QtyDetermInfo.CaptureDate;

                    if (!string.IsNullOrEmpty(this.MyData.Award.QtyDetermInfo.CnstSite.CnstSiteName))
                        this.CnstSite.Text = this.MyData.Award.QtyDetermInfo.CnstSite.CnstSiteName;

                    if (!string.IsNullOrEmpty(this.MyData.ANAddress.Contact))
                        this.Contact.Text = this.MyData.ANAddress.Contact;

                    if (this.MyData.Award.QtyDetermInfo.ServiceProvisionStartDateSpecified)
                        this.dpStartOfWorkDate.SelectedDate = this.MyData.Award.QtyDetermInfo.ServiceProvisionStartDate;

                    if (this.MyData.Award.QtyDetermInfo.ServiceProvisionEndDateSpecified)
                        this.dpEndOfWorkDate.SelectedDate = this.MyData.Award.QtyDetermInfo.ServiceProvisionEndDate;

                    if (this.MyData.InvoiceHeader.InvoiceTypeSpecified)
                    {
                        switch (this.MyData.InvoiceHeader.InvoiceType)
                        {
                            case tgInvoiceHeaderInvoiceType.deduction:
                                {
                                    this.InvoiceType.SelectedIndex = 0;
                                    break;
                                }
                            case tgInvoiceHeaderInvoiceType.finalaccount:
                                {
                                    this.InvoiceType.SelectedIndex = 1;
                                    break;
                                }
                            case tgInvoiceHeaderInvoiceType.partfinalaccount:
                                {
                                    this.InvoiceType.SelectedIndex = 2;
                                    break;
                                }
                            case tgInvoiceHeaderInvoiceType.singleinvoice:
                                {
                                    this.InvoiceType.SelectedIndex = 3;
                                    break;
                                }
                        }
                    }
                    else
                        this.InvoiceType.SelectedIndex = 0;

                    if (!string.IsNullOrEmpty(this.MyData.InvoiceHeader.SequentialNo))
                    {
                        int i = 0;

                        // In edit mode the number is shown unchanged, and a stored value that is
                        // not an integer is not shown at all.
                        if (int.TryParse(this.MyData.InvoiceHeader.SequentialNo, out i))
                            this.SequentialNo.Text = this.MyData.InvoiceHeader.SequentialNo;
                    }

                    if (this.MyData.InvoiceHeader.SettlementType == tgInvoiceHeaderSettlementType.accumulated)
                        this.SettlementType.SelectedIndex = 0;
                    else
                        this.SettlementType.SelectedIndex = 1;

                    // Only the first AddText entry is used, and index 0 is read without a length
                    // check, so AddText must contain at least one element here. StringListFusion
                    // merges the text's string list into the single box content.
                    if (this.MyData.Award.CTR.AddText[0].OutlineAddText != null)
                        this.OutlineAddText.Text = GaebXmlData.StringHelper.StringListFusion(this.MyData.Award.CTR.AddText[0].OutlineAddText.Strings());

                    if (this.MyData.Award.CTR.AddText[0].DetailAddText != null)
                    {
                        // Line breaks are stored as "<br></br>" and shown as CRLF in the TextBox.
                        // FillMyData performs the reverse replacement, so line breaks survive a
                        // load and save round trip. A LoadStatistics instance from GetDummy is
                        // passed where Strings takes one.
                        string tmpDetailAddText = GaebXmlData.StringHelper.StringListFusion(this.MyData.Award.CTR.AddText[0].DetailAddText.Strings(LoadStatistics.LoadStatistics.GetDummy(), null));
                        this.DetailAddText.Text = tmpDetailAddText.Replace("<br></br>", "\r\n");

                    }

                    if (!string.IsNullOrEmpty(this.MyData.Award.AwardInfo.ContrNo))
                        this.ContrNo.Text = this.MyData.Award.AwardInfo.ContrNo;

                    if (this.MyData.Award.AwardInfo.ContrDateSpecified)
                        this.dpContrDate.SelectedDate = this.MyData.Award.AwardInfo.ContrDate;
                }
            }
        }

        //
        //*****************  GUI-Aktionen der einzelnen Felder  ************************
        //

        /// <summary>
        /// Eventhandler ValueChanged für die Rechnungsnummer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InvoiceNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the red border set by Validation is undone here, once text is present. Emptying
            // the box again does not turn it red; only Validation does that.
            if (this.InvoiceNo.Text != "")
            {
                this.InvoiceNo.BorderBrush = SystemColors.ActiveBorderBrush;
                this.InvoiceNo.BorderThickness = new Thickness(1);
            }
        }

        /// <summary>
        /// Works like the invoice number handler: typing resets a red border from Validation to the
        /// normal system border.
        /// </summary>
        private void Contact_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.Contact.Text != "")
            {
                this.Contact.BorderBrush = SystemColors.ActiveBorderBrush;
                this.Contact.BorderThickness = new Thickness(1);
            }
        }

        /// <summary>
        /// Eventhandler ValueChanged für die Textbox OutlineAddText
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OutlineAddText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Works like the invoice number handler, for the outline text.
            if (this.OutlineAddText.Text != "")
            {
                this.OutlineAddText.BorderBrush = SystemColors.ActiveBorderBrush;
                this.OutlineAddText.BorderThickness = new Thickness(1);
            }
        }

        /// <summary>
        /// Eventhandler ValueChanged für die Auswahlbox InvoiceType
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InvoiceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the window,
            // before SequentialNo exists, which is why there is a null check. Any other exception
            // is swallowed.
            try
            {
                if (this.SequentialNo != null)
                {
                    // Indices 1 and 2 (final account and partial final account) take no sequential
                    // number. The box is cleared, its border is reset and it is disabled, so
                    // FillMyData stores null for it. Switching back to another type re-enables the
                    // box but does not restore its previous text.
                    if (this.InvoiceType.SelectedIndex == 1 || this.InvoiceType.SelectedIndex == 2)
                    {
                        this.SequentialNo.Text = "";

                        this.SequentialNo.BorderBrush = SystemColors.ActiveBorderBrush;
                        this.SequentialNo.BorderThickness = new Thickness(1);

                        this.SequentialNo.IsEnabled = false;
                    }
                    else
                        this.SequentialNo.IsEnabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Eventhandler ValueChanged für die Datumsangabe des Rechnungsdatums
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dpInvDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every date picker runs the same CheckDates. It can only return borders to normal and
            // never marks anything red.
            this.CheckDates();
        }

        /// <summary>
        /// Eventhandler ValueChanged für die Datumsangabe des Erfassungsdatum
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dpRegDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            this.CheckDates();
        }

        /// <summary>
        /// Eventhandler ValueChanged für die Datumsangabe Vertragsdatum
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dpContrDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            //
            //----------- Vertragsdatum ------------------
            //
            this.CheckDates();
        }

        /// <summary>
        /// Eventhandler ValueChanged für die Datumsangabe Leistungsbeginn
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dpStartOfWorkDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Start of work takes part in two order checks, against the end of work and against
            // the contract date.
            this.CheckDates();
        }

        /// <summary>
        /// Eventhander ValueChanged für die Datumsangabe Leistungsende
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dpEndOfWorkDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // End of work is compared with the capture date and the start of work.
            this.CheckDates();
        }

        /// <summary>
        /// Eventhandler ValueChanged für die Baustellenbezeichnung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CnstSite_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Works like the other text handlers, for the construction site name.
            if (this.CnstSite.Text != "")
            {
                this.CnstSite.BorderBrush = SystemColors.ActiveBorderBrush;
                this.CnstSite.BorderThickness = new Thickness(1);
            }
        }

        //
        //**************  Funktionen für die Prüfungen  **************************
        //

        /// <summary>
        /// Prüft die Datumsangaben auf Plausibiltät
        /// </summary>
        private void CheckDates()
        {
            //
            //--------- Hilfsvariablen für die Prüfungen ---------------------
            //
            bool dInv = true, dCntr = true, dReg = true, dEnd = true, dStart = true;

            // In CheckDates, each d flag is true while its picker is empty and false once it has
            // text. Each comparison flag starts true, meaning out of order or not yet compared,
            // and becomes false only when both dates exist and are in order. A picker's border is
            // reset only when its own date is set and every comparison involving it is false, so a
            // picker whose partner date is still empty keeps its red border. The rules checked
            // are: invoice not before contract, invoice not before capture, capture not before end
            // of work, end of work not before start of work, and start of work not before
            // contract.
            bool DateInv_smaller_DateCntr = true, DateInv_smaller_DateReg = true,
                DateReg_smaller_DateEnd = true,
                DateStart_smaller_DateCntr = true,
                DateStart_smaller_DateEnd = true;

            //
            //------------ Fehler im Datum der Rechnungslegung? -----------------------
            //
            if (this.dpInvDate.Text != "")
            {
                dInv = false;

                if (this.dpContrDate.Text != "")
                {
                    dCntr = false;

                    // DateTime.Parse reads the picker's displayed text in the current culture. The
                    // comparison is strict, so equal dates count as in order: an invoice dated on
                    // the same day as the contract passes.
                    if (DateTime.Parse(this.dpInvDate.Text) < DateTime.Parse(this.dpContrDate.Text))
                        DateInv_smaller_DateCntr = true;
                    else
                        DateInv_smaller_DateCntr = false;
                }
                else
                    dCntr = true;
            }
            else
                dInv = true;

            //
            //-------- Fehler im Datum der Rechnungslegung? -------------------
            //
            if (this.dpInvDate.Text != "")
            {
                dInv = false;

                if (this.dpRegDate.Text != "")
                {
                    dReg = false;

                    // For example, invoice 10.05 and capture 12.05 make this flag true, so the
                    // invoice picker keeps its red border until one of the two dates changes.
                    if (DateTime.Parse(this.dpInvDate.Text) < DateTime.Parse(this.dpRegDate.Text))
                        DateInv_smaller_DateReg = true;
                    else
                        DateInv_smaller_DateReg = false;
                }
                else
                    dReg = true;
            }
            else
                dInv = true;

            //
            //--------- Fehler im Datum der Erfassung? ---------------------
            //
            if (this.dpRegDate.Text != "")
            {
                dReg = false;

                if (this.dpEndOfWorkDate.Text != "")
                {
                    dEnd = false;

                    // The capture date must not fall before the end of work, so capture 01.06 with
                    // end 05.06 keeps both pickers unreset.
                    if (DateTime.Parse(this.dpRegDate.Text) < DateTime.Parse(this.dpEndOfWorkDate.Text))
                        DateReg_smaller_DateEnd = true;
                    else
                        DateReg_smaller_DateEnd = false;
                }
                else
                    dEnd = true;
            }
            else
                dReg = true;

            //
            //---------- Fehler im Datum des Leistungsendes? --------------
            //
            if (this.dpEndOfWorkDate.Text != "")
            {
                dEnd = false;

                if (this.dpStartOfWorkDate.Text != "")
                {
                    dStart = false;

                    // This flag is true when the end of work lies before the start, despite its
                    // name.
                    if (DateTime.Parse(this.dpEndOfWorkDate.Text) < DateTime.Parse(this.dpStartOfWorkDate.Text))
                        DateStart_smaller_DateEnd = true;
                    else
                        DateStart_smaller_DateEnd = false;
                }
                else
                    dStart = true;
            }
            else
                dEnd = true;

            //
            //--------- Start des Leistungsbeginns eingeben? --------------
            //
            if (this.dpStartOfWorkDate.Text != "")
            {
                dStart = false;

                if (this.dpContrDate.Text != "")
                {
                    dCntr = false;

                    // The start of work must not precede the contract date.
                    if (DateTime.Parse(this.dpStartOfWorkDate.Text) < DateTime.Parse(this.dpContrDate.Text))
                        DateStart_smaller_DateCntr = true;
                    else
                        DateStart_smaller_DateCntr = false;
                }
                else
                    dCntr = true;
            }
            else
                dStart = true;

            //
            //--------- Datum für korrekte Eingabe markieren -----------
            //
            if (dInv == false && DateInv_smaller_DateCntr == false && DateInv_smaller_DateReg == false)
            {
                // The reset uses a uniform thickness of 1, which matches the normal border that
                // Validation replaces with 1.5.
                this.dpInvDate.BorderBrush = SystemColors.ActiveBorderBrush;
                this.dpInvDate.BorderThickness = new Thickness() { Top = 1, Bottom = 1, Left = 1, Right = 1 };
            }

            if (dCntr == false && DateInv_smaller_DateCntr == false && DateStart_smaller_DateCntr == false)
            {
                this.dpContrDate.BorderBrush = SystemColors.ActiveBorderBrush;
                this.dpContrDate.BorderThickness = new Thickness() { Top = 1, Bottom = 1, Left = 1, Right = 1 };
            }

            if (dReg == false && DateInv_smaller_DateReg == false && DateReg_smaller_DateEnd == false)
            {
                this.dpRegDate.BorderBrush = SystemColors.ActiveBorderBrush;
                this.dpRegDate.BorderThickness = new Thickness() { Top = 1, Bottom = 1, Left = 1, Right = 1 };
            }

            if (dStart == false && DateStart_smaller_DateEnd == false && DateStart_smaller_DateCntr == false)
            {
                this.dpStartOfWorkDate.BorderBrush = SystemColors.ActiveBorderBrush;
                this.dpStartOfWorkDate.BorderThickness = new Thickness() { Top = 1, Bottom = 1, Left = 1, Right = 1 };
            }

            // Besides its own two comparisons, the end picker is reset only when the invoice date
            // is also filled.
            if (dEnd == false && dInv == false && DateReg_smaller_DateEnd == false && DateStart_smaller_DateEnd == false)
            {
                this.dpEndOfWorkDate.BorderBrush = SystemColors.ActiveBorderBrush;
                this.dpEndOfWorkDate.BorderThickness = new Thickness() { Top = 1, Bottom = 1, Left = 1, Right = 1 };
            }
        }

        /// <summary>
        /// Prüft, ob es sich um eine Zahl handelt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SequentialNo_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // PreviewTextInput runs before the typed text reaches the box, and setting Handled
            // discards it, so only characters accepted by onlyNumeric get in.
            e.Handled = !onlyNumeric(e.Text);
        }

        //
        //**************  Benutzeraktionen OK und CANCEL *******************
        //

        /// <summary>
        /// Eventhandler Click für OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            // If Validation returns false, the dialog stays open for revision. If it returns true,
            // the entries are written back and DialogResult true closes the window. An exception
            // thrown from FillMyData is swallowed, which leaves the window open and MyData
            // possibly partly updated.
            try
            {
                bool validation = Validation();

                if (validation == true)
                {
                    this.FillMyData();

                    this.DialogResult = true;
                    this.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Durchführung der Plausibiltitätsprüfung
        /// </summary>
        /// <returns></returns>
        private bool Validation()
        {
            // Every empty required field and both members of each out-of-order date pair get a red
            // 1.5 border, and if anything was found the user is asked whether to revise or accept.
            // The method returns false only when the user chooses to revise. It returns true when
            // nothing was found, when the user accepts, or when an exception occurs. Contract
            // number and detail text are not checked.
            try
            {
                //
                //----------- Variablen ---------------------------------
                //
                bool emptyInvoiceNo, emptyDateInv, emptyDateReg, emptyDateCtr, emptyDateStart, emptyDateEnd,
                    emptySeqNo, emptyOutlineText, emptyCnstSite, emptyContact;

                // These flags stay true whenever one of the two dates is empty, but that case is
                // already reported by the matching empty flag.
                bool dInv_Before_dCntr = true, dInv_Before_dReg = true, dReg_Before_dEnd = true, dEnd_Before_dStart = true,
                    dStart_Before_dCntr = true;

                // Each empty flag starts false and is set again in its own branch below.
                emptyInvoiceNo = false;
                emptyDateInv = false;
                emptyDateReg = false;
                emptyDateCtr = false;
                emptyDateStart = false;
                emptyDateEnd = false;

                emptySeqNo = false;
                emptyOutlineText = false;
                emptyCnstSite = false;
                emptyContact = false;

                //
                // ------------ Prüfung auf leere Felder -----------------------
                //
                if (this.InvoiceNo.Text == "")
                {
                    // The red marking stays until the field's TextChanged handler resets it or a
                    // later validation pass finds the field filled.
                    this.InvoiceNo.BorderBrush = Brushes.Red;
                    this.InvoiceNo.BorderThickness = new Thickness(1.5);
                    emptyInvoiceNo = true;
                }
                else
                    emptyInvoiceNo = false;

                if (this.dpInvDate.Text == "")
                {
                    emptyDateInv = true;
                    this.dpInvDate.BorderBrush = Brushes.Red;
                    this.dpInvDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                }
                else
                    emptyDateInv = false;

                if (this.dpRegDate.Text == "")
                {
                    emptyDateReg = true;
                    this.dpRegDate.BorderBrush = Brushes.Red;
                    this.dpRegDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                }
                else
                    emptyDateReg = false;

                if (this.Contact.Text == "")
                {
                    emptyContact = true;
                    this.Contact.BorderBrush = Brushes.Red;
                    this.Contact.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                }
                else
                    emptyContact = false;

                if (this.dpContrDate.Text == "")
                {
                    emptyDateCtr = true;
                    this.dpContrDate.BorderBrush = Brushes.Red;
                    this.dpContrDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                }
                else
                    emptyDateCtr = false;

                if (this.dpStartOfWorkDate.Text == "")
                {
                    emptyDateStart = true;
                    this.dpStartOfWorkDate.BorderBrush = Brushes.Red;
                    this.dpStartOfWorkDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                }
                else
                    emptyDateStart = false;

                if (this.dpEndOfWorkDate.Text == "")
                {
                    emptyDateEnd = true;
                    this.dpEndOfWorkDate.BorderBrush = Brushes.Red;
                    this.dpEndOfWorkDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                }
                else
                    emptyDateEnd = false;

                //
                //------------ Prüfung auf ungültigen Eingabebereich ------------------
                //
                if (emptyDateInv == false && emptyDateCtr == false)
                {
                    // For example, invoice 01.03 with contract 15.03 turns both pickers red, while
                    // invoice 15.03 with contract 15.03 passes.
                    if (DateTime.Parse(this.dpInvDate.Text) < DateTime.Parse(this.dpContrDate.Text))
                    {
                        dInv_Before_dCntr = true;

                        this.dpInvDate.BorderBrush = Brushes.Red;
                        this.dpInvDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };

                        this.dpContrDate.BorderBrush = Brushes.Red;
                        this.dpContrDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                    }
                    else
                        dInv_Before_dCntr = false;
                }

                if (emptyDateInv == false && emptyDateReg == false)
                {
                    // The invoice date must not come before the capture date.
                    if (DateTime.Parse(this.dpInvDate.Text) < DateTime.Parse(this.dpRegDate.Text))
                    {
                        dInv_Before_dReg = true;

                        this.dpInvDate.BorderBrush = Brushes.Red;
                        this.dpInvDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };

                        this.dpRegDate.BorderBrush = Brushes.Red;
                        this.dpRegDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                    }
                    else
                        dInv_Before_dReg = false;
                }

                if (emptyDateReg == false && emptyDateEnd == false)
                {
                    // The capture date must not come before the end of work.
                    if (DateTime.Parse(this.dpRegDate.Text) < DateTime.Parse(this.dpEndOfWorkDate.Text))
                    {
                        dReg_Before_dEnd = true;

                        this.dpRegDate.BorderBrush = Brushes.Red;
                        this.dpRegDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };

                        this.dpEndOfWorkDate.BorderBrush = Brushes.Red;
                        this.dpEndOfWorkDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                    }
                    else
                        dReg_Before_dEnd = false;
                }

                if (emptyDateEnd == false && emptyDateStart == false)
                {
                    // The end of work must not come before the start of work.
                    if (DateTime.Parse(this.dpEndOfWorkDate.Text) < DateTime.Parse(this.dpStartOfWorkDate.Text))
                    {
                        dEnd_Before_dStart = true;

                        this.dpEndOfWorkDate.BorderBrush = Brushes.Red;
                        this.dpEndOfWorkDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };

                        this.dpStartOfWorkDate.BorderBrush = Brushes.Red;
                        this.dpStartOfWorkDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                    }
                    else
                        dEnd_Before_dStart = false;
                }

                if (emptyDateStart == false && emptyDateCtr == false)
                {
                    // The start of work must not come before the contract date.
                    if (DateTime.Parse(this.dpStartOfWorkDate.Text) < DateTime.Parse(this.dpContrDate.Text))
                    {
                        dStart_Before_dCntr = true;

                        this.dpStartOfWorkDate.BorderBrush = Brushes.Red;
                        this.dpStartOfWorkDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };

                        this.dpContrDate.BorderBrush = Brushes.Red;
                        this.dpContrDate.BorderThickness = new Thickness() { Top = 1.5, Right = 1.5, Left = 1.5, Bottom = 1.5 };
                    }
                    else
                        dStart_Before_dCntr = false;
                }

                //
                //--------------- Sortiernummer bei Abschlag leer ?
                //
                if (this.SequentialNo.Text == "" && this.InvoiceType.Text == "Abschlag")
                {
                    // The sequential number is required only when the invoice type combo box
                    // displays the text "Abschlag", so renaming that item in the XAML changes this
                    // check. For every other type the border is reset to normal.
                    this.SequentialNo.BorderBrush = Brushes.Red;
                    this.SequentialNo.BorderThickness = new Thickness(1.5);

                    emptySeqNo = true;
                }
                else
                {
                    // Unlike most fields, the sequential number and outline text reset their own
                    // borders here when they are acceptable.
                    this.SequentialNo.BorderBrush = SystemColors.ActiveBorderBrush;
                    this.SequentialNo.BorderThickness = new Thickness(1);

                    emptySeqNo = false;
                }


                //
                //----------- OutlineAddText leer ?
                //
                if (this.OutlineAddText.Text == "")
                {
                    // The outline text is required; the detail text is not checked.
                    this.OutlineAddText.BorderBrush = Brushes.Red;
                    this.OutlineAddText.BorderThickness = new Thickness(1.5);

                    emptyOutlineText = true;
                }
                else
                {
                    this.OutlineAddText.BorderBrush = SystemColors.ActiveBorderBrush;
                    this.OutlineAddText.BorderThickness = new Thickness(1);

                    emptyOutlineText = false;
                }

                //
                //-------------- Baustellenname leer ?
                //
                if (this.CnstSite.Text == "")
                {
                    // The construction site name is required.
                    this.CnstSite.BorderBrush = Brushes.Red;
                    this.CnstSite.BorderThickness = new Thickness(1.5);

                    emptyCnstSite = true;
                }
                else
                    emptyCnstSite = false;

                //
                //------------ Nachfrage ob Daten korrekt sind -----------------------
                //
                if (emptyInvoiceNo == true || emptyDateInv == true || emptyDateReg == true ||
                    emptyDateCtr == true || dInv_Before_dCntr == true || dInv_Before_dReg == true ||
                    emptyDateStart == true || emptyDateEnd == true || emptySeqNo == true || emptyOutlineText == true
                    || dReg_Before_dEnd == true || dEnd_Before_dStart == true || dStart_Before_dCntr == true ||
                    emptyCnstSite == true || emptyContact == true)
                {
                    // A single finding of any kind triggers the prompt. The custom box is owned by
                    // this window and shown modally. Its first button ("Nachbearbeiten") keeps the
                    // dialog open, and any outcome in which btn1Clicked is false accepts the
                    // entries as they are.
                    CustMsgbox cbox = new CustMsgbox();
                    cbox.Owner = this;

                    cbox.MessageboxText = "Die Angaben sind zum Teil nicht plausibel. Möchten Sie diese nachbearbeiten oder so übernehmen?";
                    cbox.MessageboxTitle = "Plausiblitätsprüfung";
                    cbox.btn1Text = "Nachbearbeiten";
                    cbox.btn2Text = "Übernehmen";
                    cbox.HyperlinkVisible = false;
                    cbox.btn1Visible = true;
                    cbox.btn2Visible = true;

                    cbox.ShowDialog();

                    bool btn1 = cbox.btn1Clicked;

                    if (btn1 == true)
                        return false;
                    else
                        return true;
                }
                else
                    return true;
            }
            catch
            {
                // An exception during the checks, for example when a picker's text cannot be
                // parsed, lets the entries through as accepted.
                return true;
            }
        }


        /// <summary>
        /// Eintragen der angegebenen Informationen in die MyData-Struktur
        /// </summary>
        private void FillMyData()
        {
            // Mostly only non-empty fields overwrite MyData, so clearing a box keeps the stored
            // value. The exceptions are the sequential number, which is set to null when its box
            // is empty, and the settlement type, which is always written. Dates use TryParse, so
            // text that cannot be parsed is skipped rather than thrown on. Each date or enum is
            // stored together with its Specified flag, which XmlSerializer uses to decide whether
            // the optional value is written.
            if (this.MyData != null)
            {
                //
                //-------------- InvoiceHeader.InvoiceNo-------------------------
                //
                if (!string.IsNullOrEmpty(this.InvoiceNo.Text))
                    this.MyData.InvoiceHeader.InvoiceNo = this.InvoiceNo.Text;

                //
                //------------- Rechnungsdatum --------------------------------
                //
                if (!string.IsNullOrEmpty(this.dpInvDate.Text))
                {
                    DateTime InvDate;

                    // The invoice date lands in the invoice header, not in the award.
                    if (DateTime.TryParse(this.dpInvDate.Text, out InvDate))
                    {
                        this.MyData.InvoiceHeader.InvoiceDate = InvDate;
                        this.MyData.InvoiceHeader.InvoiceDateSpecified = true;
                    }
                }

                //
                //-------------- Erfassungsdatum ---------------------------------
                //
                if (!string.IsNullOrEmpty(this.dpRegDate.Text))
                {
                    DateTime RegDate;

                    // The picker's date is stored as CaptureDate, the same property Initialize
                    // read it from.
                    if (DateTime.TryParse(dpRegDate.Text, out RegDate))
                    {
                        this.MyData.Award.QtyDetermInfo.CaptureDate = RegDate;
                        this.MyData.Award.QtyDetermInfo.CaptureDateSpecified = true;
                    }
                }

                //
                //-------------- Baustellenname ------------------------------
                //
                if (!string.IsNullOrEmpty(this.CnstSite.Text))
                    this.MyData.Award.QtyDetermInfo.CnstSite.CnstSiteName = this.CnstSite.Text;


                //
                //-------------- Ansprechpartner ---------------------------
                //
                if (!string.IsNullOrEmpty(this.Contact.Text))
                {
                    // Of all the paths written here, only this one is checked for null along the
                    // way.
                    if (this.MyData.Award != null && this.MyData.Award.CTR != null && this.MyData.Award.CTR.Address != null)
                        this.MyData.Award.CTR.Address.Contact = this.Contact.Text;
                }

                //
                //--------------- Datum des Leistungsbeginns ------------------
                //
                if (!string.IsNullOrEmpty(this.dpStartOfWorkDate.Text))
                {
                    DateTime StartWorkDate;

                    // The start and end of work are stored in QtyDetermInfo as the service
                    // provision dates.
                    if (DateTime.TryParse(this.dpStartOfWorkDate.Text, out StartWorkDate))
                    {
                        this.MyData.Award.QtyDetermInfo.ServiceProvisionStartDate = StartWorkDate;
                        this.MyData.Award.QtyDetermInfo.ServiceProvisionStartDateSpecified = true;
                    }
                }

                //
                //---------------- Datum des Leistungsendes ------------------
                //
                if (!string.IsNullOrEmpty(this.dpEndOfWorkDate.Text))
                {
                    DateTime EndWorkDate;

                    if (DateTime.TryParse(dpEndOfWorkDate.Text, out EndWorkDate))
                    {
                        this.MyData.Award.QtyDetermInfo.ServiceProvisionEndDate = EndWorkDate;
                        this.MyData.Award.QtyDetermInfo.ServiceProvisionEndDateSpecified = true;
                    }
                }

                //
                //-------------- Art der Rechnung -------------------------------
                //
                if (!string.IsNullOrEmpty(this.InvoiceType.Text))
                {
                    // The Specified flag is set before the switch so that the default case can
                    // clear it again, for example at index -1 when nothing is selected. The index
                    // mapping mirrors the one used in Initialize.
                    this.MyData.InvoiceHeader.InvoiceTypeSpecified = true;

                    switch (this.InvoiceType.SelectedIndex)
                    {
                        case 0:
                            {
                                this.MyData.InvoiceHeader.InvoiceType = tgInvoiceHeaderInvoiceType.deduction;
                                break;
                            }
                        case 1:
                            {
                                this.MyData.InvoiceHeader.InvoiceType = tgInvoiceHeaderInvoiceType.finalaccount;
                                break;
                            }
                        case 2:
                            {
                                this.MyData.InvoiceHeader.InvoiceType = tgInvoiceHeaderInvoiceType.partfinalaccount;
                                break;
                            }
                        case 3:
                            {
                                this.MyData.InvoiceHeader.InvoiceType = tgInvoiceHeaderInvoiceType.singleinvoice;
                                break;
                            }
                        default:
                            {
                                this.MyData.InvoiceHeader.InvoiceTypeSpecified = false;
                                break;
                            }
                    }

                }


                //
                //---------------- Sortiernummer in Rechnung -------------------
                //
                if (!string.IsNullOrEmpty(this.SequentialNo.Text))
                    this.MyData.InvoiceHeader.SequentialNo = this.SequentialNo.Text;
                else
                    this.MyData.InvoiceHeader.SequentialNo = null;
                
                //
                //--------------- Abrechnungsart ---------------------------
                //
                if (this.SettlementType.SelectedIndex == 0)
                {
                    // Index 0 saves accumulated, and every other index, including -1, saves
                    // periodic.
                    this.MyData.InvoiceHeader.SettlementType = tgInvoiceHeaderSettlementType.accumulated;
                    this.MyData.InvoiceHeader.SettlementTypeSpecified = true;
                }
                else
                {
                    this.MyData.InvoiceHeader.SettlementType = tgInvoiceHeaderSettlementType.periodic;
                    this.MyData.InvoiceHeader.SettlementTypeSpecified = true;
                }

                //
                //------------- AddText OutlineAddText ---------------------------
                //
                if (!string.IsNullOrEmpty(this.OutlineAddText.Text))
                {
                    // Only the first AddText entry is replaced, with new text objects built from
                    // the box content.
                    this.MyData.Award.CTR.AddText[0].OutlineAddText = new tgMLText(this.OutlineAddText.Text);
                }


                //
                //------------- AddText DetailAddText ---------------------------
                //
                if (!string.IsNullOrEmpty(this.DetailAddText.Text))
                {
                    // CRLF is turned back into "<br></br>", the reverse of Initialize. A lone "\n"
                    // is left as it is.
                    string tmpDetailAddText = this.DetailAddText.Text.Replace("\r\n", "<br></br>");
                    this.MyData.Award.CTR.AddText[0].DetailAddText = new tgFText(tmpDetailAddText);

                }

                //
                //--------------- Vertragsnummer -----------------------------
                //
                if (!string.IsNullOrEmpty(this.ContrNo.Text))
                    this.MyData.Award.AwardInfo.ContrNo = this.ContrNo.Text;

                //
                //---------- Vertragsdatum ----------------------------------
                //
                if (!string.IsNullOrEmpty(this.dpContrDate.Text))
                {
                    DateTime ContrDate;
                    // The contract date is stored only if the picker text parses.
                    if (DateTime.TryParse(this.dpContrDate.Text, out ContrDate))
                    {
                        this.MyData.Award.AwardInfo.ContrDate = ContrDate;
                        this.MyData.Award.AwardInfo.ContrDateSpecified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Eventhandler Click für Cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // The window closes without DialogResult being set and without FillMyData running, so
            // MyData is left unchanged and ShowDialog returns false.
            this.Close();

        }

        /// <summary>
        /// Eventhandler für die Eingabe der Buchstaben
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static bool onlyNumeric(string text)
        {
            // The pattern matches any run of characters other than digits, '.' and '-'. The method
            // returns true when no such run exists: "12", "-" and "." pass, "a1" is blocked, and
            // an empty string passes.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            return !regex.IsMatch(text);
        }

        #endregion


    }
}
