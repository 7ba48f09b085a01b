/*
 * Shows the fatal error messages of a load-statistics object in a list, under a caller-chosen
 * title, with an optional check box whose caption also comes from the caller. The constructor
 * stores the statistics and sets up the title and check box. The message list is filled in
 * Window_Loaded rather than in the constructor. The caller reads CheckBoxIsChecked once the dialog
 * has closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WinGAEB
{
    /// <summary>
    /// Interaktionslogik für SmallErrorWindow.xaml
    /// </summary>
    public partial class SmallErrorWindow : Window
    {
        private LoadStatistics.LoadStatistics _loadStatistics;
        public bool CheckBoxIsChecked
        { 
            // Folds the three-state IsChecked into a bool: both null (indeterminate) and false
            // give false.
            get { return (MultiUseCheckBox.IsChecked == null || MultiUseCheckBox.IsChecked == false) ? false : true; }
            set { MultiUseCheckBox.IsChecked = (bool?)value; }
        }

        public SmallErrorWindow(LoadStatistics.LoadStatistics loadStatistics, string title, string checkBoxText = null)
        {
            InitializeComponent();

            _loadStatistics = loadStatistics;
            // The box always starts unchecked, whatever the XAML sets.
            CheckBoxIsChecked = false;

            if (!string.IsNullOrEmpty(title))
            {
                this.Title = title;
            }

            if (!string.IsNullOrEmpty(checkBoxText))
            {
                MultiUseCheckBox.Visibility = System.Windows.Visibility.Visible;
                MultiUseCheckBox.Content = checkBoxText;
            }
            else
            {
                // Hidden rather than Collapsed, so the invisible box still keeps its layout space.
                MultiUseCheckBox.Visibility = System.Windows.Visibility.Hidden;
                MultiUseCheckBox.Content = null;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loadStatistics.HasFatalErrors())
            {
                foreach (var msg in _loadStatistics.FatalErrors)
                {
                    // Null or empty messages are skipped.
                    if (!string.IsNullOrEmpty(msg))
                    {
                        if (msg.StartsWith("http://"))
                        {
                            var item = new System.Windows.Controls.ListBoxItem();
                            item.Content = new TextBlock(new ErrorWindowLink(string.Format("{0}", msg), msg));
                            Messages.Items.Add(item);
                        }
                        else
                        {
                            var item = new System.Windows.Controls.ListBoxItem();
                            item.Content = string.Format("{0}", msg.Replace("[nl]", "\r\n"));
                            Messages.Items.Add(item);
                        }
                    }
                }
            }

        }


        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}
