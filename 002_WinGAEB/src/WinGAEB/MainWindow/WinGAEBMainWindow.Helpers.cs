/*
 * Holds helpers for the main ribbon window: switching the active visibility cache, redirecting
 * files opened from temporary folders, clipboard copy of long texts, drag-and-drop filtering,
 * reading a license key from a file, update checks and restyling the ribbon application menu
 * button. SetCurrentVisibilityCache moves the window between stored visibility caches, syncs the
 * filter toggle buttons to the newly selected cache and, unless told to only apply it, pushes its
 * element types to the data context and refreshes LVView. RemoveFromTemp uses IsInTemp,
 * FileCompare and ExpandAppendix to choose which path should actually be opened.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using WinGAEB.Tools;
using EventManager = System.Windows.EventManager;
using WinGAEB.LVView;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Windows.Threading;
using System.Xml;
using System.Printing;
using System.Xml.Schema;
using MessageBox = System.Windows.MessageBox;
using System.Linq;
using MenuItem = System.Windows.Controls.MenuItem;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Separator = System.Windows.Controls.Separator;
using System.Drawing.Printing;
using Application = System.Windows.Application;
using System.Text.RegularExpressions;

namespace WinGAEB
{
    /// <summary>
    /// Interaction logic for WinGAEBMainWindow.xaml
    /// </summary>
    public partial class WinGAEBMainWindow : RibbonWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Switches _currentVisibilityCache to the entry for cacheType; when bOnlyApplyCache is
        /// true only the buttons, virtualization and detail visibility are updated, without
        /// touching the data context or refreshing LVView.
        /// </summary>
        public void SetCurrentVisibilityCache(SingleVisibilityCache.Cache cacheType, bool bOnlyApplyCache)
        {
            // When leaving for a different cache, the outgoing cache's
            // ContainsEditableMarkupElementType is restored to its initial value before the field
            // is reassigned.
            if (_currentVisibilityCache.CacheType != cacheType)
            {
                _currentVisibilityCache.ContainsEditableMarkupElementType =
                    _currentVisibilityCache.InitialContainsEditableMarkupElementType;
            }

            //Virtualization ist nur toll, wenn aktiv, außer vorm Drucken
            if (cacheType == SingleVisibilityCache.Cache.EndCompilation)
                VirtualizingPanel.SetIsVirtualizing(LVView, false);
            else
                VirtualizingPanel.SetIsVirtualizing(LVView, true);

            // The three filter toggle buttons are set from the newly selected cache, so their
            // checked state follows the cache rather than earlier clicks.
            _currentVisibilityCache = _visibilityCaches[cacheType];
            OpenEntriesBtn.IsChecked =
               _currentVisibilityCache.IsFilterActive(SingleVisibilityCache.Filter.OpenEntries);
            BidderDataIndexBtn.IsChecked =
                _currentVisibilityCache.IsFilterActive(SingleVisibilityCache.Filter.BidderDataIndex);
            FilledEntriesBtn.IsChecked =
                _currentVisibilityCache.IsFilterActive(SingleVisibilityCache.Filter.FilledEntries);


            // In EndCompilation outside price editing, the EmptyDiscount bit is cleared from the
            // selected cache's editable markup types before they are used below.
            if (cacheType == SingleVisibilityCache.Cache.EndCompilation &&
                WinGAEBGlobals.CurrentState != State.EditingPrices &&
                _currentVisibilityCache.EditableMarkupElementType.HasFlag(EditableMarkupElementType.EmptyDiscount))
            {
                _currentVisibilityCache.EditableMarkupElementType &= ~EditableMarkupElementType.EmptyDiscount;
            }

            SetPositionDetailVisibility();

            if (!bOnlyApplyCache)
            {
                // Pushes all four element-type settings of the cache at once; the steps that
                // follow mark visible items dirty, update detail buttons and invalidate LVView so
                // the new visibility is redrawn.
                _myDataHandler.DataContext.SetVisibility(
                    _currentVisibilityCache.DataElementType,
                    _currentVisibilityCache.MarkupElementType,
                    _currentVisibilityCache.EditableMarkupElementType,
                    _currentVisibilityCache.ContainsEditableMarkupElementType);

                _markupSerializer.HasVisibleItemsDirtyFlag = true;
                SetPositionDetailButtons();
                LVView.InvalidateCache();
                LVView.FocusElement();
            }
        }


        #region Helper functions

        /// <summary>
        /// Invokes bh with this window as sender and info as the property name, doing nothing while
        /// bh is null.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (bh != null)
            {
                bh(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Returns the path that should be opened: the original name, or a copy in
        /// WINGAEB_PERSONAL_DATA_PATH chosen with the user's consent; on a "No" answer or any copy
        /// error the original name comes back.
        /// </summary>
        private String RemoveFromTemp(String fileName)
        {
            var newName = fileName;
            var permpath = WinGAEBGlobals.WINGAEB_PERSONAL_DATA_PATH;
            var fi = new FileInfo(fileName);
            // Plain concatenation, so the working-directory path must already end with a
            // separator.
            var permFile = permpath + fi.Name;
            if (IsInTemp(fileName))
            {
                // Case 1: no file of that name in the working directory yet, so offer to copy it
                // there; File.Copy with overwrite false fails rather than replacing a file.
                if (!File.Exists(permFile))
                {
                    var mbca = "Ladevorgang";
                    var mbct = string.Format("Die zu öffnende Datei liegt in einem temporären Verzeichnis.\r\nMöchten Sie die Datei \"{0}\" in Ihr Arbeitsverzeichnis \"{1}\" kopieren und dort öffnen?", fileName, permpath);
                    var result = MessageBox.Show(this, mbct, mbca, MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                        try
                        {
                            if (!Directory.Exists(permpath))
                                Directory.CreateDirectory(permpath);
                            newName = permFile;
                            File.Copy(fileName, newName, false);
                        }
                        catch (Exception exc)
                        {
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::RemoveFromTemp", exc);
                            newName = fileName;
                            return newName;
                        }
                }
                else
                {
                    // Case 2: a same-named file exists; a comparison error is treated as "not
                    // equal" so the user is offered a renamed copy instead.
                    var FilesAreEqual=false;
                    try
                    {
                        FilesAreEqual = FileCompare(permFile, fileName);
                    }
                    catch (Exception exc)
                    {
                        WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::RemoveFromTemp", exc);
                        FilesAreEqual = false;
                    }
                    if (FilesAreEqual)
                    {
                        //use the next Leistungsverzeichnis which is allready in WinGAEBPersonalData-Directory
                        var mbca = "Ladevorgang";
                        var mbct = string.Format("Die zu öffnende Datei liegt in einem temporären Verzeichnis.\r\nMöchten ersatzweise die identische Datei \"{1}\" öffnen?", fileName, permFile);
                        var result = MessageBox.Show(this, mbct, mbca, MessageBoxButton.YesNo);
                        if (result == MessageBoxResult.Yes)
                            try
                            {
                                newName = permFile;
                            }
                            catch (Exception exc)
                            {
                                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::RemoveFromTemp", exc);
                                newName = fileName;
                                return newName;
                            }
                    }
                    else
                    {
                        var mbca = "Ladevorgang";
                        var mbct = string.Format("Die zu öffnende Datei liegt in einem temporären Verzeichnis.\r\nIn Ihrem Arbeitsverzeichnis liegt eine andere Datei mit dem gleichen Namen.\r\nMöchten Sie die Datei \"{0}\" mit einer Namensergänzung \r\nin Ihr Arbeitsverzeichnis \"{1}\" kopieren?", fileName, permpath);
                        var result = MessageBox.Show(this, mbct, mbca, MessageBoxButton.YesNo);
                        if (result == MessageBoxResult.Yes)
                            try
                            {
                                // Appends or increments a numeric suffix until the name is free,
                                // e.g. lv.x83 -> lv_01.x83 -> lv_02.x83.
                                while (File.Exists(permFile))
                                {
                                    permFile = ExpandAppendix(permFile);
                                }
                                newName = permFile;
                                File.Copy(fileName, newName, false);
                            }
                            catch (Exception exc)
                            {
                                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::RemoveFromTemp", exc);
                                newName = fileName;
                                return 
                                    newName;
                            }
                    }
                }    
            }
            return newName;
        }
        /// <summary>
        /// True only for an existing file whose lowercased full path starts with TEMP_PATH or
        /// INTERNET_TEMP_PATH.
        /// </summary>
        private bool IsInTemp(String fileName)
        {
            var res = false;

            if (File.Exists(fileName))
                if ((fileName.ToLower().StartsWith(WinGAEBGlobals.TEMP_PATH) 
                    || fileName.ToLower().StartsWith(WinGAEBGlobals.INTERNET_TEMP_PATH)))
                    res = true;
            return res;
        }
        /// <summary>
        /// Byte-by-byte comparison; identical path strings return true without opening anything,
        /// and exceptions from opening propagate to the caller.
        /// </summary>
        private static Boolean FileCompare(String file1, String file2)
        {
            if (file1 == file2)
                return true;

            var one = new FileStream(file1, FileMode.Open);
            var two = new FileStream(file2, FileMode.Open);

            // Different lengths cannot be equal, so the byte loop is skipped.
            if (one.Length != two.Length)
            {
                one.Close();
                two.Close();
                return false;
            }

            int fa, ft;

            // Stops at the first differing byte or when both streams return -1 together at the
            // end; equal lengths guarantee they reach -1 at the same time.
            do
            {
                fa = one.ReadByte();
                ft = two.ReadByte();
            }
            while ((fa == ft) && (fa != -1));

            one.Close();
            two.Close();

            return ((fa - ft) == 0);
        }

        /// <summary>
        /// Assumes a four-character extension such as ".x83": "C:\dir\lv.x83" splits into
        /// "C:\dir\lv" and ".x83", and becomes "C:\dir\lv_01.x83".
        /// </summary>
        public static string ExpandAppendix(string oldNameWithExtension)
        {
            var oldName = oldNameWithExtension.Substring(0, oldNameWithExtension.Length - 4);
            var extension = oldNameWithExtension.Substring(oldNameWithExtension.Length - 4, 4);
            string newName = null;
            if (HasAppendix(oldName))
                newName = IncreaseAppendix(oldName);
            else
                newName = oldName + "_01";
            string newNameWithExtension = newName + extension;
            return newNameWithExtension;
        }

        /// <summary>
        /// True when the name ends in an underscore followed by two characters that parse as an
        /// int, e.g. "lv_07" but not "lv7" or "lv_7".
        /// </summary>
        public static bool HasAppendix(string fileName)
        {
            bool res = false;
            int unused;
            if ((fileName.Length > 3)
                && ((fileName.LastIndexOf('_') == (fileName.Length - 3))
                && int.TryParse(fileName.Substring(fileName.Length - 2, 2), out unused)))
                res = true;
            return res;
        }

        /// <summary>
        /// Increments the last two digits with two-digit padding, "lv_07" -&gt; "lv_08"; if they do
        /// not parse, appendix stays 0 and the last three characters are replaced by "_01".
        /// </summary>
        public static string IncreaseAppendix(string fileName)
        {
            int appendix = 0;
            string res = fileName;
            if (fileName.Length>2)
            {
                if (int.TryParse(fileName.Substring(fileName.Length - 2, 2), out appendix))
                    res = fileName.Substring(0, fileName.Length - 2) + String.Format("{0:D2}", appendix + 1);
                else
                    res = fileName.Substring(0, fileName.Length - 3) + String.Format("_{0:D2}", appendix + 1);
            }
            return res;
        }
        #endregion

        #region Longtext

        /// <summary>
        /// Copies the parent's long text of the highlighted item as plain text: "&lt;br&gt;"
        /// becomes CRLF and opening &lt;bc lbl=N&gt; and closing &lt;/bc&gt; tags become spaces,
        /// e.g. "A&lt;br&gt;B&lt;bc lbl=3&gt;x&lt;/bc&gt;" -&gt; "A\r\nB x ".
        /// </summary>
        private void CopyLongText(object sender, RoutedEventArgs e)
        {
            try
            {
                string clipstring = _myDataHandler.DataContext.CurrentlyHighlighted.DataParent.LongTextString;
                // A null long text leaves the clipboard untouched but still marks the event
                // handled.
                if (clipstring != null)
                {
                    clipstring = clipstring.Replace("<br>", "\r\n");
                    var expression = "(\\<bc\\slbl\\=\\d+\\>)";
                    clipstring = Regex.Replace(clipstring, expression, " ");
                    clipstring = clipstring.Replace("</bc>", " ");
                    Clipboard.SetText(clipstring);
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                // Any failure, such as nothing highlighted or the clipboard being busy, is only
                // logged, and the event stays unhandled.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "CopyLicense_Click", ex);
            }

        }
        #endregion

        #region Drag-and-Drop-Support

        /// <summary>
        /// Accepts a drag as Copy when at least one dropped file name matches after normalization;
        /// otherwise the effect is None, and the event is always marked handled.
        /// </summary>
        public void OnDragOver(object sender, DragEventArgs e)
        {
            var found = false;


            if (e.Data is DataObject && ((DataObject)e.Data).ContainsFileDropList())
            {
                foreach (var file in ((DataObject)e.Data).GetFileDropList())
                {
                    var shieldedFile = file.ToLower();
                    // Any character followed by d or x, an 8 and one digit is rewritten to ".x83",
                    // so "lv.d84" and "lv.x86" both end in ".x83" and pass the check below.
                    shieldedFile = Regex.Replace(shieldedFile, "(.)([dx])(8)(\\d)", ".x83");
                    if (shieldedFile.EndsWith(".x83"))
                    {
                        e.Effects = DragDropEffects.Copy;
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }
        /// <summary>
        /// Extracts the license key from the specified GAEB<sup>&#174;</sup> file.
        /// </summary>
        /// <param name="fileName">The GAEB<sup>&#174;</sup> file from which to extract the license key.</param>
        /// <returns>The license key. If fileName is no valid GAEB<sup>&#174;</sup> file name, null is returned.</returns>
        public static string ReadLicenseFromFile(string fileName)
        {
            string licenseFromFile = null;

            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (XmlTextReader rd = new XmlTextReader(fs))
                    {
                        // No external resources are resolved while scanning the file.
                        rd.XmlResolver = null;
                        int cnt = 0;

                        // Only the first 20 nodes are examined: Read runs first, then the counter
                        // check, so a key placed later in the file is not found.
                        while (rd.Read() && (cnt++ < 20))
                        {
                            // The match is on the literal qualified name including the "wingaeb"
                            // prefix; ReadString returns the element's text content.
                            if (rd.IsStartElement() && (rd.Name == @"wingaeb:LicenseKey"))
                            {
                                licenseFromFile = rd.ReadString();
                                break;
                            }
                        }
                    }
                }
            }
// ReSharper disable EmptyGeneralCatchClause
            catch (Exception)
// ReSharper restore EmptyGeneralCatchClause
            {
                //file not found or no wingaeb file at all
            }

            return licenseFromFile;
        }

        #endregion

        /// <summary>
        /// Swallows double clicks in the preview phase so the tree does not act on them, and moves
        /// keyboard focus to LVView instead.
        /// </summary>
        private void TreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(e.ClickCount > 1)
            {
                e.Handled = true;
                LVView.Focus();
            }
        }

        #region Open Update Window
        /// <summary>
        /// Manual check: unlike CheckForUpdate, it tells the user when no newer version is
        /// reported.
        /// </summary>
        private void CheckForUpdateBtn_Click(object sender, RoutedEventArgs e)
        {
            String NewerVersion = UpdateAvailable();
            if (!string.IsNullOrEmpty(NewerVersion))
            {
                OpenUpdateDialog(NewerVersion);
            }
            else
            {
                MessageBox.Show("Sie verwenden die aktuelle wingaeb Version.", "Update");
            }
        }

        /// <summary>
        /// Silent variant that only reacts when UpdateAvailable returns a non-empty version.
        /// </summary>
        private void CheckForUpdate()
        {
            String NewerVersion = UpdateAvailable();
            if (!string.IsNullOrEmpty(NewerVersion))
            {
                OpenUpdateDialog(NewerVersion);
            }
        }
        #endregion

        /// <summary>
        /// Walks the menu's template by fixed child indexes (Grid, toggle button at 0, popup at 2);
        /// a different template makes these casts throw.
        /// </summary>
        private void ReplaceRibbonApplicationMenuButtonContent(RibbonApplicationMenu menu)
        {
            Grid rootGrid = (Grid)VisualTreeHelper.GetChild(menu, 0);
            RibbonToggleButton button1 = (RibbonToggleButton)rootGrid.Children[0];
            ReplaceRibbonToggleButtonContent(button1, menu.Label);

            Popup popup = (Popup)rootGrid.Children[2];

            // Lazy setter of popup because nothing is in until popup first time opens.
            EventHandler popupOpenedHandler = null;
            // The popup's content exists only after its first opening, so the second toggle button
            // is replaced from the Opened handler, which then unsubscribes itself so this runs
            // once.
            popupOpenedHandler =
                delegate
                {
                    Decorator decorator = (Decorator)popup.Child;
                    Grid popupGrid = (Grid)decorator.Child;
                    Canvas canvas = (Canvas)popupGrid.Children[1];
                    RibbonToggleButton button2 = (RibbonToggleButton)canvas.Children[0];
                    ReplaceRibbonToggleButtonContent(button2, menu.Label);

                    // Remove myself after first time popup is opened.
                    popup.Opened -= popupOpenedHandler;
                };
            popup.Opened += popupOpenedHandler;
        }

        /// <summary>
        /// Expects a Grid root with a Border at index 1 and a StackPanel at index 2: the border is
        /// dimmed to half opacity and the panel's content is replaced by a single white TextBlock
        /// showing text.
        /// </summary>
        private void ReplaceRibbonToggleButtonContent(RibbonToggleButton toggleButton, string text)
        {
            Grid rootGrid = (Grid)VisualTreeHelper.GetChild(toggleButton, 0);
            Border border = (Border)rootGrid.Children[1];
            border.Opacity = 0.5;
            StackPanel stackPanel = (StackPanel)rootGrid.Children[2];
            UIElementCollection elementCollection = stackPanel.Children;
            elementCollection.RemoveRange(0, elementCollection.Count);
            TextBlock textBlock = new TextBlock(new Run(text));
            textBlock.Foreground = Brushes.White;
            elementCollection.Add(textBlock);
        }

    }
}
