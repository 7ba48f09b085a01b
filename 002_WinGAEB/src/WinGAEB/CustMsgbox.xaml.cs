/*
 * A WPF dialog that the caller configures through these properties before showing it. On load, the
 * title, text, button captions and visibility flags are copied into the controls. After it closes,
 * the caller reads btn1Clicked or btn2Clicked to learn which button ended it. A link in the text
 * can be shown, and it opens its target through the shell.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Navigation;

namespace WinGAEB
{
    public partial class CustMsgbox : System.Windows.Window
    {
        public String MessageboxTitle { get; set; }
        public String MessageboxText { get; set; }
        public String btn1Text { get; set; }
        public String btn2Text { get; set; }
        public Boolean HyperlinkVisible { get; set; }
        /// <summary>
        /// Both stay false if the window is closed some other way, such as from the title bar.
        /// </summary>
        public Boolean btn1Clicked { get; set; }
        public Boolean btn2Clicked { get; set; }
        public Boolean btn1Visible { get; set; }
        public Boolean btn2Visible { get; set; }


        public CustMsgbox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The properties must be set before the window loads, because later changes are not copied
        /// into the controls.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Page page = new Page();
            
            Title = MessageboxTitle;
            TextBlockText.Text = MessageboxText;

            if(HyperlinkVisible) { TextBlockHyperlink.Visibility = Visibility.Visible; }
            else { TextBlockHyperlink.Visibility = Visibility.Hidden; }
            
            Btn1.Content = btn1Text; 
            Btn2.Content = btn2Text;

            if (btn1Visible) {Btn1.Visibility = Visibility.Visible;}
            else
            {
                Btn1.Visibility = Visibility.Hidden;
                // With Btn1 hidden, the Escape key activates Btn2 instead, so Escape records
                // btn2Clicked.
                Btn1.IsCancel = false;
                Btn2.IsCancel = true;
            }

            if (btn2Visible) {Btn2.Visibility = Visibility.Visible; }
            else{Btn2.Visibility = Visibility.Hidden;}
             
        }

        private void Btn1_Click(object sender, RoutedEventArgs e)
        {
            btn1Clicked = true;
            btn2Clicked = false;
            Close();
        }

        private void Btn2_Click(object sender, RoutedEventArgs e)
        {
            btn1Clicked = false;
            btn2Clicked = true;
            Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops the link from also trying to navigate inside the
            // window.
            e.Handled = true;
        }
    }
}
