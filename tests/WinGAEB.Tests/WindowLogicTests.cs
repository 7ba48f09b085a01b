/*
 * Checks the logic behind the main window's views, filters, quantity reset, recent documents,
 * search and print settings on plain objects. Trees come from Shared.Open. Nodes and Markup
 * flatten a data tree and a markup tree depth first, so a test can pick a node or element by type.
 * Apply passes the four parts of a visibility cache to the root, which sets Visible across the
 * tree. The quantity-reset test also sets a static notify flag and clears it in finally, so later
 * tests start without it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WinGAEB.Settings;
using Xunit;
using static WinGAEB.Tests.Shared;

namespace WinGAEB.Tests
{
    /// <summary>
    /// The logic under the window's view toggles, recent documents, find and settings (no WPF type involved).
    /// </summary>
    public class WindowLogicTests
    {
        /// <summary>
        /// Yields the node first, then each child's subtree in order.
        /// </summary>
        static IEnumerable<DataClass> Nodes(DataClass node) => new[] { node }.Concat(node.Children.SelectMany(Nodes));

        /// <summary>
        /// A null element yields nothing, so nodes without markup flatten without a separate check.
        /// </summary>
        static IEnumerable<MarkupElement> Markup(MarkupElement element) =>
            element == null ? Enumerable.Empty<MarkupElement>() : new[] { element }.Concat(element.Children.SelectMany(Markup));

        // as WinGAEBMainWindow.SetCurrentVisibilityCache applies the current cache
        static void Apply(DataClass root, SingleVisibilityCache cache) =>
            root.SetVisibility(cache.DataElementType, cache.MarkupElementType, cache.EditableMarkupElementType, cache.ContainsEditableMarkupElementType);

        [Fact]
        public void ViewModesShowTheirNodesAndMarkup()
        {
            DataClass root = Open("lv.x83").DataContext;
            DataClass category = DataClassSearch.FindOz(root, "01");
            DataClass position = DataClassSearch.FindOz(root, "01.0010");
            DataClass header = Nodes(root).First(n => n.ElementType == DataElementType.HeaderInfo);
            MarkupElement longText = Markup(position.Markup).First(m => m.MarkupType == MarkupElementType.CompleteText);
            VisibilityCache caches = new VisibilityCache();

            // The All cache shows every kind tested: category, position, header info and long
            // text.
            Apply(root, caches[SingleVisibilityCache.Cache.All]);
            Assert.True(category.Visible && position.Visible && header.Visible && longText.Visible);

            // The position list shows positions only; grouping below shows categories and hides
            // positions.
            Apply(root, caches[SingleVisibilityCache.Cache.PositionList]);
            Assert.True(position.Visible);
            Assert.False(category.Visible || header.Visible || longText.Visible);

            Apply(root, caches[SingleVisibilityCache.Cache.Grouping]);
            Assert.True(category.Visible);
            Assert.False(position.Visible);
        }

        [Fact]
        public void FiltersShowOpenOrFilledEntries()
        {
            DataClass open = Open("lv.x83").DataContext;
            DataClass priced = Open("lv.x83", "offer.x84").DataContext;
            // One cache object is changed in place and applied to both trees, the unpriced LV and
            // the LV with the offer.
            SingleVisibilityCache cache = new VisibilityCache()[SingleVisibilityCache.Cache.All];

            // as WinGAEBMainWindow.ToggleFilter switches a filter on
            cache.ContainsEditableMarkupElementType = ContainsEditableMarkupElementType.OpenEntries;
            Apply(open, cache);
            Apply(priced, cache);
            Assert.True(DataClassSearch.FindOz(open, "01.0010").Visible);
            // With OpenEntries the position without a price shows and the priced one hides;
            // FilledEntries reverses that.
            Assert.False(DataClassSearch.FindOz(priced, "01.0010").Visible);

            cache.ContainsEditableMarkupElementType = ContainsEditableMarkupElementType.FilledEntries;
            Apply(open, cache);
            Apply(priced, cache);
            Assert.False(DataClassSearch.FindOz(open, "01.0010").Visible);
            Assert.True(DataClassSearch.FindOz(priced, "01.0010").Visible);
        }

        [Fact]
        public void ZeroQuantitiesSetsTheOpenedOrderToZeroAsAnEntry()
        {
            MarkupElement.MainWindowNeedsNotify = true; // as SetUIAfterOpen leaves it once a document was shown
            try
            {
                GAEB_XML_Handler handler = new GAEB_XML_Handler();
                Assert.False(handler.OpenDA86File(Data("order.x86")).HasFatalErrors()); // as OpenDA86FileForEditing
                DataClass root = handler.DataContext;
                Assert.False(root.Edited); // building the order's markup is no entry
                // Before the reset the order's net sum is 1400; once every quantity is 0 it must
                // be 0.
                Assert.Equal(1400m, root.SumPrice.TreePriceFull.NetSum);

                root.VatRateCenter.ZeroQuantities(); // ZeroBill, EditBill's "Mengen zurücksetzen"

                Assert.All(Items(handler.MyGAEB), item => Assert.Equal(0m, item.Qty));
                // Collects every quantity input field in the tree; there must be exactly two, both
                // showing zero.
                string[] fields = Nodes(root).SelectMany(n => Markup(n.Markup)).OfType<BidirectionalMarkupElement>()
                    .Where(m => m.InputFieldType == GaebInputFieldType.Quantity).Select(m => m.Content).ToArray();
                // The expected text is formatted in the current culture, so the decimal separator
                // matches the fields wherever the test runs.
                Assert.Equal(new[] { string.Format("{0:#,##0.000}", 0m), string.Format("{0:#,##0.000}", 0m) }, fields);
                Assert.Equal(0m, root.SumPrice.TreePriceFull.NetSum);
                // The reset counts as an edit, unlike building the markup at open.
                Assert.True(root.Edited);
            }
            finally
            {
                // The flag is static, and resetting it keeps it from reaching other tests.
                MarkupElement.MainWindowNeedsNotify = false;
            }
        }

        [Fact]
        public void RecentDocumentsKeepTheLatestFirstAndDropMissingFiles()
        {
            RecentDocumentManager manager = new RecentDocumentManager();
            int changes = 0;
            manager.SettingsChanged += () => changes++;
            string lv = Data("lv.x83"), offer = Data("offer.x84");

            manager.AddDocument(lv);
            manager.AddDocument(offer);
            // The upper-cased path counts as the lv entry: it moves to the front, keeps the first
            // spelling and raises the access count to 2.
            manager.AddDocument(lv.ToUpperInvariant()); // the same document again (paths compared without case)
            Assert.Equal(new[] { lv, offer }, manager.RecentDocuments.Select(d => d.DocumentPath));
            Assert.Equal(2, manager.RecentDocuments[0].AccessCount);

            // Twelve paths to files that don't exist fill the list to its maximum length.
            for (int i = 0; i < 12; i++)
                manager.AddDocument(Path.Combine(Path.GetTempPath(), "missing_" + Guid.NewGuid().ToString("N") + ".x83"));
            Assert.Equal(WinGAEBGlobals.MAX_RECENT_DOC_COUNT, manager.RecentDocuments.Count);

            manager.AddDocument(lv);
            changes = 0;
            // changes is reset just before, so the single count comes from the deletion of the
            // missing entries alone.
            manager.DelUnknownsDocuments();
            Assert.Equal(new[] { lv }, manager.RecentDocuments.Select(d => d.DocumentPath));
            Assert.Equal(1, changes); // the settings are saved again
        }

        [Fact]
        public void FindSearchesOzAndTextsInDocumentOrder()
        {
            DataClass root = Open("lv.x83").DataContext;
            // Find returns the matching nodes; the local function reduces them to their OZ.
            string[] Find(string text, bool caseSensitive) => DataClassSearch.Find(root, text, caseSensitive).Select(n => n.Oz).ToArray();

            Assert.Equal(new[] { "01.0010" }, Find("boden", false));      // short text, any case
            // Case-sensitive boden finds nothing, since the texts spell it Boden.
            Assert.Empty(Find("boden", true));
            Assert.Equal(new[] { "01.0020" }, Find("herstellen", false)); // long text
            // A case-sensitive 01 matches the category and both of its positions by OZ, in
            // document order.
            Assert.Equal(new[] { "01", "01.0010", "01.0020" }, Find("01", true));

            // FindOz returns the node of an exact OZ together with its model item, and null for an
            // OZ the LV lacks.
            Assert.Equal("I2", DataClassSearch.FindOz(root, "01.0020").MyItem.ID);
            Assert.Null(DataClassSearch.FindOz(root, "01.0030"));
        }

        [Fact]
        public void PrintSettingsAreTakenAndSavedOnlyWhenChanged()
        {
            // SettingsManager (WPF MessageBox, the user's settings folder) doesn't run here: this is the Apply that its
            // LoadPrinterSettings (no save) and the settings dialog's OK (save on change, SettingsChanged -> SavePrintSettings) call
            PrinterSettingsV12 app = new PrinterSettingsV12();
            int saves = 0;
            app.SettingsChanged += () => saves++;
            // Apply with false takes the values without raising SettingsChanged, which the count
            // of 0 below confirms.
            app.Apply(new PrinterSettingsV12 { LVPart = 2 }, false);
            Assert.Equal(2, app.LVPart);

            app.Apply(new PrinterSettingsV12 { LVPart = 2 }, true);
            Assert.Equal(0, saves); // nothing changed: not saved
            // A changed LVPart with save true raises SettingsChanged once.
            app.Apply(new PrinterSettingsV12 { LVPart = 1 }, true);
            Assert.Equal(1, saves);
        }
    }
}
