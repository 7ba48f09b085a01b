/*
 * A WPF dialog that lists license keys, validates a chosen or newly entered key and hands the
 * outcome back through DialogResult. The owner assigns LicenseKeys, which rebinds the list and
 * preselects the key matching the program's current key; if the list is empty when the window
 * loads, the add-key dialog opens at once. Keys accepted here go into LicenseKeys and, as
 * LicenseString entries, into NewLicenses for the caller to read after the dialog closes. Copy and
 * delete act on the focused list item and can be triggered from a context menu or the keyboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WinGAEB.Tools;
using System.Collections.ObjectModel;

namespace WinGAEB.CopyProtection
{
    /// <summary>
    /// Interaction logic for CopyProtectionWindow.xaml
    /// </summary>
    public partial class CopyProtectionWindow : Window
    {
        public CopyProtectionWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Backing collection for the combo box; keys added or removed in this dialog change it
        /// directly.
        /// </summary>
        ObservableCollection<LicenseKey> _licenseKeys = new ObservableCollection<LicenseKey>();
        /// <summary>
        /// Holds only keys accepted in this session; deleting a key leaves this list unchanged.
        /// </summary>
        List<WinGAEB.Settings.LicenseString> _newLicenses = new List<Settings.LicenseString>();

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           // With no keys there is nothing to select, so the add-key dialog runs immediately; the
           // null event argument is fine because that handler does not read it.
           if (LicenseKeys.Count == 0)
           {
                CreateLicenseBtn_Click(this, null);
           }
        }

        public ObservableCollection<LicenseKey> LicenseKeys
        {
            get { return _licenseKeys; }
            set
            {
                _licenseKeys = value;
                // Clearing ItemsSource before reassigning forces a rebind even when the same
                // collection is set again. An empty collection is stored but leaves the list's
                // binding untouched, and FirstOrDefault yields null when no key matches, leaving
                // nothing selected.
                if (LicenseKeys.Count > 0)
                {
                    LicenseKeysList.ItemsSource = null;
                    LicenseKeysList.ItemsSource = LicenseKeys;
                    LicenseKeysList.SelectedItem = LicenseKeys.FirstOrDefault(a => a.Key == WinGAEBGlobals.CopyProtection.CurrentKey.Key);
                }
            }
        }

        public List<WinGAEB.Settings.LicenseString> NewLicenses
        {
            get { return _newLicenses; }
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult makes ShowDialog return this value to the caller.
            DialogResult = true;
            Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void LicenseKeysList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the selection is cleared, including by the resets
                // below, so those re-entries do nothing.
                if (LicenseKeysList.SelectedIndex >= 0)
                {
                    LicenseKey key = LicenseKeys[LicenseKeysList.SelectedIndex];
                    if (key.TimeLimitCheck() == true)
                    {
                        if (key.VersionCheck() == true)
                        {
                            // Only a key that passes both the time and the version check becomes
                            // the DataContext that the window's bindings read.
                            DataContext = LicenseKeys[LicenseKeysList.SelectedIndex];
                        }
                        else
                        {
                            MessageBox.Show("Ihr Lizenzschlüssel ist für diese Programmversion nicht gültig.", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                            // Restores the previously selected key, or clears the selection when
                            // there was none; the assignment raises this handler again for that
                            // item.
                            if (e.RemovedItems.Count > 0)
                            {
                                LicenseKeysList.SelectedItem = e.RemovedItems[0];
                            }
                            else
                            {
                                LicenseKeysList.SelectedItem = null;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Der ausgewählte Lizenzschlüssel ist abgelaufen.", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                        if (e.RemovedItems.Count > 0)
                        {
                            LicenseKeysList.SelectedItem = e.RemovedItems[0];
                        }
                        else
                        {
                            LicenseKeysList.SelectedItem = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "LicenseKeysList_SelectionChanged", ex);
            }
        }

        private void CreateLicenseBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AddLicenseWindow win = new AddLicenseWindow();
                win.Owner = this;
                win.ShowDialog();
                if (win.OKPressed == true)
                {
                    // Builds the key object up front, but the duplicate check below compares the
                    // raw entered text with each existing key's ToString.
                    LicenseKey licenseKey = new LicenseKey(win.LicenseKey, null, false);
                    int index = 0;
                    foreach (LicenseKey test in LicenseKeys)
                    {
                        if (win.LicenseKey == test.ToString())
                        {
                            if (MessageBox.Show("Der angegebene Lizenzschlüssel ist bereits vorhanden. "
                                + "Soll dieser jetzt verwendet werden?", "Information", 
                                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                // Selecting the existing key runs the same time and version checks
                                // through SelectionChanged; either answer returns without adding a
                                // duplicate.
                                LicenseKeysList.SelectedIndex = index;
                            }
                            return;
                        }
                        index++;
                    }
                    // Checks run in the order validity, expiry, program version, portal key, and
                    // only the first failure is reported.
                    if (licenseKey.ValidLicense == false)
                    {
                        MessageBox.Show("Der angegebene Lizenzschlüssel ist ungültig!", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else if (licenseKey.TimeLimitCheck() == false)
                    {
                        MessageBox.Show("Der angegebene Lizenzschlüssel ist bereits abgelaufen!", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else if (licenseKey.VersionCheck() == false)
                    {
                        MessageBox.Show("Ihr Lizenzschlüssel ist für diese Programmversion nicht gültig!", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else if (licenseKey.IsPortalLicense == true)
                    {
                        MessageBox.Show("Eine Freischaltung mit einem Portalschlüssel ist nicht zulässig!", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        Settings.LicenseString licstr = new Settings.LicenseString();
                        licstr.LicenseKey = win.LicenseKey;

                        // The key goes into both lists, the combo box is rebound and the new last
                        // entry selected, which runs the selection checks and sets the
                        // DataContext.
                        LicenseKeys.Add(licenseKey);
                        _newLicenses.Add(licstr);
                        LicenseKeysList.ItemsSource = null;
                        LicenseKeysList.ItemsSource = LicenseKeys;
                        LicenseKeysList.SelectedIndex = LicenseKeys.Count - 1;
                        // A non-null forecast is shown as the number of days left; otherwise a
                        // thank-you message appears.
                        if (licenseKey.TimeLimitForecast() != null)
                        {
                            string ablaufenderKey = string.Format("Ihr Lizenzschlüssel wird in {0} Tagen ungültig.",
                                licenseKey.TimeLimitForecast());
                            MessageBox.Show(ablaufenderKey, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show("Vielen Dank, dass Sie wingaeb xml registriert haben!", "Information",
                                MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }            
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "CreateLicenseBtn_Click", ex);
            }
        }

        private void CopyLicense_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Acts on the combo box item holding keyboard focus rather than on SelectedItem,
                // so nothing is copied unless a ComboBoxItem has focus; the type is matched by its
                // name.
                UIElement elem = (Keyboard.FocusedElement as UIElement);
                if (elem != null && elem.GetType().Name == "ComboBoxItem")
                {
                    ComboBoxItem item = elem as ComboBoxItem;
                    LicenseKey LicenseKey = item.Content as LicenseKey;
                    if (LicenseKey != null)
                    {
                        Clipboard.SetText(LicenseKey.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "CopyLicense_Click", ex);
            }
        }

        private void DelLicense_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UIElement elem = (Keyboard.FocusedElement as UIElement);
                if (elem != null && elem.GetType().Name == "ComboBoxItem")
                {
                    ComboBoxItem item = elem as ComboBoxItem;
                    LicenseKey LicenseKey = item.Content as LicenseKey;
                    if (LicenseKey != null)
                    {
                        // The confirmation names the key by its AGANIdentifier.
                        string question = string.Format("Wollen Sie den ausgewählten Schlüssel \"{0}\" wirklich löschen?", LicenseKey.AGANIdentifier);
                        if (MessageBox.Show(question, "Frage", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            LicenseKeys.Remove(LicenseKey);
                            // After removal the first key is selected, which runs the selection
                            // checks, and the OK button's label changes to show that there are
                            // changes to apply.
                            LicenseKeysList.SelectedIndex = 0;
                            OKBtn.Content = "Änderungen übernehmen";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "DelLicense_Click", ex);
            }
        }

        private void ContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ContextMenu menu = sender as ContextMenu;
                // The second menu item is disabled while at most one key exists; the Delete key
                // applies the same minimum in Window_KeyDown.
                if (LicenseKeys.Count <= 1)
                {
                    (menu.Items[1] as MenuItem).IsEnabled = false;
                }
                else
                {
                    (menu.Items[1] as MenuItem).IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "ContextMenu_Loaded", ex);
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.Key)
                {
                    case Key.Delete:
                        // Deletion needs more than one key, so the last key cannot be removed by
                        // keyboard.
                        if (LicenseKeys.Count > 1)
                        {
                            DelLicense_Click(null, null);
                        }
                        break;
                    case Key.C:
                        // Plain C is ignored; only Ctrl+C copies the focused key.
                        if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
                        {
                            CopyLicense_Click(null, null);
                        }
                        break;
                    default:
                      break;
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Window_KeyDown", ex);
            }
        }

    }
}
