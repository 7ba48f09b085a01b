/*
 * Writes the opened request for quotation as an X83 file whose vendor block carries a
 * file-specific licence key. The document's vendor block is swapped for one built from the key
 * only while saving, and is put back in finally, even when saving throws. An empty key shows a
 * hint and writes nothing. The method relies on a document with a known main file being open.
 */
using System;
using System.Windows;
using GaebXmlData;
using WinGAEB.Tools;

namespace WinGAEB
{
    public partial class WinGAEBMainWindow
    {
        /// <summary>
        /// Speichert die geöffnete Angebotsaufforderung als X83 mit dem dateispezifischen Lizenzschlüssel im Vendorblock
        /// (gelesen von ReadLicenseFromVendorBlock).
        /// </summary>
        public void SaveAsXMLWithKey(string licenseKey)
        {
            if (string.IsNullOrEmpty(licenseKey))
            {
                MessageBox.Show(this, "Für den aktiven Lizenzschlüssel kann kein dateispezifischer Schlüssel erzeugt werden.", "Hinweis");
                return;
            }

            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = "GAEB X83 Angebotsaufforderung (*.x83)|*.x83|Alle Dateien|*.*";
            // CurrentMainFileInfo must not be null here; the method does not check it.
            dlg.InitialDirectory = _myDataHandler.CurrentMainFileInfo.DirectoryName;
            // The file name without extension: for "LV.x83", length 6 minus extension ".x83"
            // length 4 gives "LV".
            dlg.FileName = _myDataHandler.CurrentMainFileInfo.Name.Substring(0, _myDataHandler.CurrentMainFileInfo.Name.Length - _myDataHandler.CurrentMainFileInfo.Extension.Length);

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The original block is kept so the finally clause can restore it.
                tgVendorBlock vendorBlock = _myDataHandler.MyGAEB.VendorBlock;
                try
                {
                    _myDataHandler.MyGAEB.VendorBlock = new tgVendorBlock(licenseKey);
                    _myDataHandler.SaveX83ToFile(dlg.FileName, myXMLMode: true);
                }
                catch (Exception ex)
                {
                    // A failed save is only logged; the user gets no message.
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::SaveAsXMLWithKey", ex);
                }
                finally
                {
                    // the open document keeps its own vendor block
                    _myDataHandler.MyGAEB.VendorBlock = vendorBlock;
                }
            }
        }
    }
}
