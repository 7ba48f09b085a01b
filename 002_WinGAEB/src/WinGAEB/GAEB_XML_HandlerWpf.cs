using System;

namespace WinGAEB
{
    /// <summary>
    /// Die Teile des Handlers, die WPF-Klassen (App, Hauptfenster) benutzen; sie laufen nur im WPF-Programm,
    /// die Konsole lädt diese Klassen nie.
    /// </summary>
    public partial class GAEB_XML_Handler
    {
        /// <summary>
        /// Exportiert das LV nach GAEB 90 (D81 ... D86); Fehler und Warnungen werden im Hauptfenster angezeigt.
        /// </summary>
        public bool SaveToGAEB90File(string fileName, WinGAEBMainWindow mainWindow)
        {
            if (_myGAEB == null)
            {
                return false;
            }
            LoadStatistics.LoadStatistics loadStatistics = new LoadStatistics.LoadStatistics();
            bool saved = false;
            try
            {
                GAEB90ExportRootNode export = _myGAEB.GetGAEB90Export(_vatRateCenter, TopLevelAreLots, out loadStatistics);
                Exception exception = null;
                if (export != null && !loadStatistics.HasFatalErrors())
                {
                    saved = export.SaveToGAEB90File(fileName, out exception, loadStatistics);
                }
                if (exception != null)
                {
                    AddSaveError(loadStatistics, fileName, exception);
                }
            }
            catch (Exception ex)
            {
                AddSaveError(loadStatistics, fileName, ex);
            }

            if (loadStatistics.HasFatalErrors())
            {
                mainWindow.ShowFatalErrors(loadStatistics);
            }
            else if (loadStatistics.HasErrors() || loadStatistics.HasWarnings())
            {
                WinGAEBMainWindow.ShowErrorsAndWarnings(loadStatistics);
            }
            return saved;
        }

        /// <summary>
        /// die beim Start mit -i festgelegte Angebotsdatei
        /// </summary>
        private static string FixedX84FileName()
        {
            return ((App)System.Windows.Application.Current).AdditionalFileToOpen;
        }
    }
}
