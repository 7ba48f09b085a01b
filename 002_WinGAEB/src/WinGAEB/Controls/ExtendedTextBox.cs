using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace WinGAEB.Controls
{
    /// <summary>
    /// Eingabefeld der LV-Ansicht (Menge, Preis, Bieterangabe, Formel ...). Sein DataContext ist das
    /// Markup-Element, dessen Inhalt es bearbeitet.
    /// </summary>
    public class ExtendedTextBox : TextBox
    {
        private int _printView = 0;

        /// <summary>
        /// Das Feld nimmt die Eingabetaste selbst (mehrzeilige Felder), statt damit zum nächsten Feld zu springen.
        /// </summary>
        public bool CatchesEnter
        {
            get { return AcceptsReturn; }
        }

        /// <summary>
        /// Druckansicht: ungleich 0 zeigt das Feld wie Text (ohne Rahmen und Hintergrund), 0 wie ein Eingabefeld.
        /// </summary>
        public int PrintView
        {
            get { return _printView; }
            set
            {
                _printView = value;
                if (value != 0)
                {
                    BorderThickness = new Thickness(0);
                    Background = Brushes.Transparent;
                }
                else
                {
                    ClearValue(BorderThicknessProperty);
                    ClearValue(BackgroundProperty);
                }
            }
        }

        /// <summary>
        /// Setzt den Fokus, sobald die Ansicht aufgebaut ist (das Feld entsteht oft erst beim Blättern).
        /// </summary>
        public void DelayedFocus()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() => Focus()));
        }

        /// <summary>
        /// Liefert das Eingabefeld zu einem Teil seiner Darstellung (z.B. dem TextBoxView, auf den geklickt
        /// wurde), oder null, wenn das Element in keinem ExtendedTextBox liegt.
        /// </summary>
        public static ExtendedTextBox GetBoxFromTextBoxView(DependencyObject element)
        {
            while (element != null && !(element is ExtendedTextBox))
            {
                element = element is ContentElement ? LogicalTreeHelper.GetParent(element) : VisualTreeHelper.GetParent(element);
            }
            return element as ExtendedTextBox;
        }
    }
}
