/*
 * A search dialog that asks its owner WinGAEBMainWindow for matching positions and steps through
 * the returned hits, having the owner show each one by its Oz or, failing that, its GaebId. The
 * first search fetches the hit list, then further clicks, Return or F3 move a wrapping index.
 * Editing the text switches back to a fresh search. The last search text and the case-sensitivity
 * choice are kept in static fields, so a newly opened window starts with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace WinGAEB
{
    /// <summary>
    /// Interaction logic for FindWindow.xaml
    /// </summary>
    public partial class FindWindow : Window
    {
        /// <summary>
        /// Hits from the last search; null or empty means nothing was found.
        /// </summary>
        List<DataClass> PositionsFound;
        int PositionsFoundCurrentIndex;
        /// <summary>
        /// Stays true until a search returns hits, and decides whether the button runs a new search
        /// or moves to the next hit.
        /// </summary>
        bool bFirstSearch;
        /// <summary>
        /// Static, so the text outlives the window and is put back by the next FindWindow.
        /// </summary>
        public static String LastSearchString;
        private static Boolean CaseSensitiveCheckBoxIsChecked;

        public FindWindow()
        {
            PositionsFound = null;
            PositionsFoundCurrentIndex = 0;
            this.bFirstSearch = true;

            InitializeComponent();

            if (!String.IsNullOrEmpty(LastSearchString))
                this.SearchText.Text =LastSearchString;
            this.SearchText.Focus();
            // PreviewKeyDown sees Escape, Return and F3 before the focused control handles them.
            this.PreviewKeyDown += new KeyEventHandler(HandleKey);
            CaseSensitiveCheckBox.IsChecked = CaseSensitiveCheckBoxIsChecked;
            NotFoundLabel.Content = "";
        }

        private int InitPositionsFoundCurrentIndex()
        {
            this.PositionsFoundCurrentIndex = 0;
            return this.PositionsFoundCurrentIndex;
        }

        /// <summary>
        /// Wraps to 0 past the last hit, so with three hits the index runs 0, 1, 2, 0. Without a
        /// list it only counts up, and ShowCurrentHit then reports the text as not found.
        /// </summary>
        private int IncreasePositionsFoundCurrentIndex()
        {
            this.PositionsFoundCurrentIndex += 1;
            if (this.PositionsFound != null && this.PositionsFoundCurrentIndex >= this.PositionsFound.Count)
                InitPositionsFoundCurrentIndex();
            return this.PositionsFoundCurrentIndex;
        }

        public void HandleKey(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
            else if (e.Key == Key.Return)
            {
                SearchButton_Click(sender, e);
            }
            else if (e.Key == Key.F3)
            {
                IncreasePositionsFoundCurrentIndex();
                ShowCurrentHit();
            }
            return;
        }

        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            // A search that finds nothing leaves bFirstSearch set, so the next click searches
            // again.
            if (bFirstSearch)
            {
                this.PositionsFound = (Owner as WinGAEBMainWindow).Find(SearchString, this.CaseSensitiveCheckBox.IsChecked == true);
                this.PositionsFoundCurrentIndex = 0;
                ShowCurrentHit();
                if (this.PositionsFound != null && this.PositionsFound.Count > 0)
                {
                    bFirstSearch = false;
                    this.SearchButton.Content = "Weitersuchen";
                }
            }
            else
            {
                IncreasePositionsFoundCurrentIndex();
                ShowCurrentHit();
            }
            return;
        }

        public String SearchString
        {
            get
            {
                return this.SearchText.Text.Trim();
            }
        }

        private void ShowCurrentHit()
        {
            if (this.PositionsFound != null && this.PositionsFound.Count > 0)
            {
                // An index out of range shows nothing but still clears the message.
                if (this.PositionsFound.Count > this.PositionsFoundCurrentIndex)
                {
                    DataClass myCurrentHit = this.PositionsFound[this.PositionsFoundCurrentIndex];
                    String myOz = myCurrentHit.Oz;
                    if (String.IsNullOrEmpty(myOz))
                        myOz = myCurrentHit.GaebId;
                    if (!String.IsNullOrEmpty(myOz)) (Owner as WinGAEBMainWindow).ShowHit(myOz);
                }
                NotFoundLabel.Content = "";
            }
            else
            {
                NotFoundLabel.Content = "\"" + this.SearchString + "\" konnte nicht gefunden werden";
            }
 
            return;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LastSearchString = this.SearchString;
            CaseSensitiveCheckBoxIsChecked = CaseSensitiveCheckBox.IsChecked == true;
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            LastSearchString = this.SearchString;
            this.Close();
        }

        private void SearchText_KeyUp(object sender, KeyEventArgs e)
        {
            // After a successful search, any key other than Return or F3 may have changed the
            // text, so the next click starts a new search. Return and F3 are left out because they
            // drive the search themselves.
            if (!bFirstSearch && e.Key != Key.Return && e.Key != Key.F3)
            {
                bFirstSearch = true;
                SearchButton.Content = "Finden";
            }
        }

    }
}
