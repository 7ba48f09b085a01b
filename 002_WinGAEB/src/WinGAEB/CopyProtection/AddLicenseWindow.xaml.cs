/*
 * Dialog that asks for a license key and records whether the user confirmed it.
 */
using System.Windows;
using System.Windows.Controls;

namespace WinGAEB.CopyProtection
{

    public partial class AddLicenseWindow : Window
    {
        /// <summary>
        /// Read this after the window closes. If the window is closed any other way, it keeps its
        /// default of false.
        /// </summary>
        public bool OKPressed 
        { 
            get; 
            set; 
        }

        public AddLicenseWindow()
        {
            InitializeComponent();
            // Puts the cursor in the key box so the user can type at once.
            LicenseKeyBox.Focus();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            OKPressed = false;
            Close();
        }

        private void AddBtn_Click(object sender, RoutedEventArgs e)
        {
            OKPressed = true;
            Close();
        }

        public string LicenseKey
        {
            get
            {
                // Leading and trailing whitespace from pasting is removed.
                return LicenseKeyBox.Text.Trim();
            }
        }

    }

}
