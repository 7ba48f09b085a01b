using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace WinGAEB
{
    /// <summary>
    /// Suchen (ApplicationCommands.Find, F3 im Suchfenster): das Suchfenster und die Suche im Dokumentbaum.
    /// </summary>
    public partial class WinGAEBMainWindow
    {
        private void FindCommandHandler(object sender, RoutedEventArgs e)
        {
            if (_FindWindow == null || !_FindWindow.IsVisible)
            {
                _FindWindow = new FindWindow();
                _FindWindow.Owner = this;
                _FindWindow.Show();
            }
            else
            {
                _FindWindow.Activate();
            }
        }

        private void FindCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        /// <summary>
        /// Die Knoten des geöffneten Dokumentes, deren OZ, Kurz- oder Langtext den Suchtext enthält.
        /// </summary>
        public List<DataClass> Find(string searchText, bool caseSensitive)
        {
            if (!DocumentIsShown())
                return null;
            return DataClassSearch.Find(_myDataHandler.DataContext, searchText, caseSensitive);
        }

        /// <summary>
        /// Zeigt einen Treffer der Suche (OZ oder GAEB-ID) in der LV-Ansicht.
        /// </summary>
        public void ShowHit(string oz)
        {
            SelectPosWithOz(oz);
        }
    }
}
