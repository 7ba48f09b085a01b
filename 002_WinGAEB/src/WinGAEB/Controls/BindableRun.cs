using System;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Threading;

namespace WinGAEB.Controls
{
    /// <summary>
    /// Ein Textstück der LV-Ansicht, dessen Text an eine Eigenschaft seines DataContext gebunden ist
    /// (z.B. eine berechnete Summe, die sich bei jeder Eingabe ändert).
    /// </summary>
    public class BindableRun : Run
    {
        public BindableRun(object dataContext, string path)
        {
            DataContext = dataContext;
            Focusable = true;
            SetBinding(TextProperty, new Binding(path) { Mode = BindingMode.OneWay });
        }

        /// <summary>
        /// Setzt den Fokus, sobald die Ansicht aufgebaut ist.
        /// </summary>
        public void DelayedFocus()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() => Focus()));
        }
    }
}
