/*
 * Asks a yes/no question. bYes records which button closed the window, and a check box starts
 * ticked for the caller to read afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace WinGAEB.Tools
{
    /// <summary>
    /// Interaktionslogik für Standardprogramm.xaml
    /// </summary>
    public partial class Standardprogramm : Window
    {
        public Standardprogramm()
        {
            bYes = false;
            InitializeComponent();
            CheckBoxAskAgain.IsChecked = true;
        }

        private void BtnJa_Click(object sender, RoutedEventArgs e)
        {
            bYes = true;
            Close();
        }


        private void BtnNein_Click(object sender, RoutedEventArgs e)
        {
            bYes = false;
            Close();
        }


        /// <summary>
        /// This is true only after the Yes button; closing the window any other way leaves it
        /// false.
        /// </summary>
        public bool bYes { get; set; }
    }
}
