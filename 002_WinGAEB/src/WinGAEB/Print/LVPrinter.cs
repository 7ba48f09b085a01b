using System;
using System.Linq;
using System.Windows.Documents;
using System.Windows;
using System.IO.Packaging;
using System.Windows.Xps.Packaging;
using System.IO;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Controls;
using WinGAEB.DataObjects;
using WinGAEB.LVView;
using System.Windows.Markup;
using System.Xml.Serialization;

namespace WinGAEB.Print
{
    public class LVPrinter
    {
        MarkupElementSerializer _serializedMarkups;
        MarkupElement _currentMarkup;

        System.Uri _packageDocumentUri = new System.Uri("pack://document.xps");
        MemoryStream _memoryStream;
        Package _XpsMemoryPackage;
        XpsDocument _memoryXpsDoc;
        FixedDocument _lvDocument;

        /// <summary>
        /// Sizes are in WPF device-independent units of 1/96 inch, so a width of 793.92 is 8.27
        /// inches.
        /// </summary>
        Size _pageSize = new Size(793.92, 1122.24);
        /// <summary>
        /// Thickness order is left, top, right, bottom, so the left margin is the wider one.
        /// </summary>
        Thickness _pagePadding = new Thickness(74.88, 56.64, 56.64, 56.64);
        Size _pageSizeWithPadding = new Size();

        PrintQueue _lastPrintQueue;

        LVInformation _lvInformation = new LVInformation();

        DataTemplate _headerTemplate;
        DataTemplate _footerTemplate;
        
        double _headerHeight = 70d;
        double _footerHeight = 24d;

        int _pageCount = 0;
        string _printDate = "";

        public event PaginationProgress PaginationProgress;
        

        public LVPrinter()
        {
        }

        //Public:
        public XpsDocument XpsDocument
        {
            get
            {
                return _memoryXpsDoc;
            }
        }
        public FixedDocument LVDocument
        {
            get
            {
                return _lvDocument;
            }
        }
        public PrintQueue LastPrintQueue
        {
            get
            {
                return _lastPrintQueue;
            }
            set
            {
                _lastPrintQueue = value;
            }
        }

        public LVInformation LVInformation
        {
            get
            {
                return _lvInformation;
            }
            set
            {
                _lvInformation = value;
            }
        }

        public Size PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                _pageSize = value;
            }
        }
        public Size PageSizeWithPadding
        {
            get
            {
                return _pageSizeWithPadding;
            }
            set
            {
                _pageSizeWithPadding = value;
            }
        }
        public Thickness PagePadding
        {
            get
            {
                return _pagePadding;
            }
            set
            {
                _pagePadding = value;
            }
        }
        public int PageCount
        {
            get
            {
                return _pageCount;
            }
        }

        public DataTemplate HeaderTemplate
        {
            get
            {
                return _headerTemplate;
            }
            set
            {
                _headerTemplate = value;
            }
        }
        public DataTemplate FooterTemplate
        {
            get
            {
                return _footerTemplate;
            }
            set
            {
                _footerTemplate = value;
            }
        }

        //PUBLIC METHODS:
        public void MeasurePageWidthWithPadding()
        {
            // With the defaults this gives 793.92 - 74.88 - 56.64 = 662.40 wide and 1122.24 -
            // 56.64 - 56.64 = 1008.96 high.
            _pageSizeWithPadding = new Size(_pageSize.Width - _pagePadding.Left - _pagePadding.Right,
                _pageSize.Height - _pagePadding.Top - _pagePadding.Bottom);
        }

        public void CreateLVDocument(MarkupElementSerializer serializedMarkups, PageRange pageRange)
        {
            //Check if markup exists:
            if (serializedMarkups.Count == 0)
            {
                new ArgumentException("Markup list is empty.");
            }

            //Save data to local variables:
            _serializedMarkups = serializedMarkups;
            // Pagination starts at the first markup, so the list must hold at least one element.
            _currentMarkup = _serializedMarkups[0];

            // The date is taken once so every page shows the same date.
            _printDate = DateTime.Now.ToShortDateString();

            _pageCount = 0;

            bool isLastPage = false;
            _lvDocument = new FixedDocument();

            //Measure the render area with the padding substracted:
            MeasurePageWidthWithPadding();

            FixedPage fixedPage;
            PageContent pageContent;

            //
            //Fill up the pages until we reach the end of serialized data:
            //
            while (!isLastPage)
            {
                fixedPage = new FixedPage();
                pageContent = new PageContent();

                //Setting the page size:
                fixedPage.Width = _pageSize.Width;
                fixedPage.Height = _pageSize.Height;

                //Filling used page space with visuals: (if this will be the last page)
                isLastPage = VisualsOnPage(fixedPage);
                
                //Measures how big the serialized data would be if actually rendered:
                fixedPage.Measure(_pageSizeWithPadding);

                //Arrange aligns child elements within the page with padding:
                fixedPage.Arrange(new Rect(new Point(_pagePadding.Left, _pagePadding.Top), _pageSizeWithPadding));

                //Updates the layout of all visuals on the page:
                fixedPage.UpdateLayout();

                //Add current page to the document:
                if ((_pageCount + 1 >= pageRange.PageFrom) && ((_pageCount + 1 <= pageRange.PageTo) || (pageRange.PageTo < pageRange.PageFrom)))
                {
                    ((IAddChild)pageContent).AddChild(fixedPage);
                    // Every page is laid out and counted, even outside the range, so page numbers
                    // stay true. A PageTo below PageFrom means open-ended: From 3, To 0 keeps page
                    // 3 onward.
                    _lvDocument.Pages.Add(pageContent);
                }

                //Increase page count:
                _pageCount++;

                //Fire progress event if not null:
                if (PaginationProgress != null)
                    PaginationProgress(_pageCount,_serializedMarkups.IndexOf(_currentMarkup) + 1, serializedMarkups.Count);

            }

            HeaderFooterDataContext hfdc;

            //Adding Headers and footers on the pages:
            for (int i = 0; i < _lvDocument.Pages.Count; i++)
            {
                // Headers and footers are added only after pagination, because the total is known
                // only then. The number and total count the kept pages, so with a range the first
                // kept page is page 1.
                hfdc = new HeaderFooterDataContext(LVInformation, i + 1, _lvDocument.Pages.Count, _printDate);

                SetHeaderFooterOnPage(_lvDocument.Pages[i].Child, hfdc);
                _lvDocument.Pages[i].Child.UpdateLayout();
            }

            //Setting the showing document:
            _memoryStream = new MemoryStream();
            _XpsMemoryPackage = Package.Open(_memoryStream, FileMode.Create, FileAccess.ReadWrite);
            // The in-memory package is registered under a fixed pack URI so XpsDocument can
            // resolve it. AddPackage fails if the URI is still registered, so Close must run
            // before the next CreateLVDocument.
            PackageStore.AddPackage(_packageDocumentUri, _XpsMemoryPackage);
            _memoryXpsDoc = new XpsDocument(_XpsMemoryPackage, CompressionOption.NotCompressed, _packageDocumentUri.AbsoluteUri);

            //Setting up a writer:
            XpsDocumentWriter xpsWriter = XpsDocument.CreateXpsDocumentWriter(_memoryXpsDoc);
            xpsWriter.Write(_lvDocument);
        }

        public void Close()
        {
            //Close the memory document:
            if (_memoryStream != null)
            {
                _memoryStream.Close();
                _memoryStream = null;
            }
            if (_XpsMemoryPackage != null)
            {
                // Unregistering frees the fixed URI for the next document.
                PackageStore.RemovePackage(_packageDocumentUri);
                _XpsMemoryPackage = null;
            }
            if (_memoryXpsDoc != null)
            {
                _memoryXpsDoc = null;
            }

        }

        //PRIVATE METHODS:
        private bool VisualsOnPage(FixedPage currentPage)
        {
            bool isLastPage = false;
            bool pageBreak = false;

            // Pagination resumes at the markup where the previous page stopped.
            int serializedMarkupCounter = _serializedMarkups.IndexOf(_currentMarkup);
            double fillHeight = 0.0f;


            //Content Area of the page:
            double heightOfContentArea = _pageSizeWithPadding.Height - _headerHeight - _footerHeight;

            HeaderFooterDataContext hfdc = new HeaderFooterDataContext(LVInformation, this._pageCount + 1, 0, _printDate);

            //Grid columns for the page:
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions[0].Height = new GridLength(_headerHeight);
            // The content row gets what header and footer leave. With the defaults that is 1008.96
            // - 70 - 24 = 914.96.
            grid.RowDefinitions[1].Height = new GridLength(heightOfContentArea);
            grid.RowDefinitions[2].Height = new GridLength(_footerHeight);

            //current Page gets the inital grid with all three rows:
            currentPage.Children.Add(grid);
            FixedPage.SetTop(grid, 0.0d);

            //Creates the StackPanel at row 1 where the actual visual Items are being rendered:
            StackPanel stackPanelASVisual = new StackPanel();
            // Items are measured against this width, with unlimited height, to find how much of
            // the content row each one takes.
            stackPanelASVisual.Measure(new Size(_pageSizeWithPadding.Width, heightOfContentArea));
            stackPanelASVisual.Arrange(new Rect(new Point(0, 0), new Size(_pageSizeWithPadding.Width, heightOfContentArea)));
            grid.Children.Add(stackPanelASVisual);
            Grid.SetRow(stackPanelASVisual, 1);

            //While we have unpackaged markup Items:
            while ((serializedMarkupCounter < _serializedMarkups.Count) && (fillHeight <= heightOfContentArea))
            {
                _currentMarkup = _serializedMarkups[serializedMarkupCounter];

                //We create LVItemPanel with the markup Serializer helper:
                LVItemPanel lvItem = new LVItemPanel();
                
                //-Keeps track if we hit a page break, than we pause the algorithm to allow
                //for it to be broken onto a new page.
                try
                {
                    // Assigning the markup builds the item's visuals. This is the point where a
                    // page break can be reported.
                    lvItem.DataContext = _currentMarkup;
                }
                catch (PageBreakException)
                {
                    // LVItemPanel signals a page break by throwing PageBreakException when the
                    // markup is assigned. The break is honoured only once more than 1/40 of the
                    // content area is filled (about 22.9 of 914.96), so a break at the top of a
                    // page does not leave it empty.
                    if (fillHeight > (heightOfContentArea / 40))
                        pageBreak = true;
                    
                }
                
                //Measure the space the new LVItem would take:
                lvItem.Measure(new Size(_pageSizeWithPadding.Width, double.PositiveInfinity));
                
                //Saving desired height of the LVItemPanel:
                double lvItemHeight = lvItem.DesiredSize.Height;

                //Free space on the visual stack panel:
                double serializedMarkupFreeSpace = heightOfContentArea - fillHeight;

                //If the desired LVItemPanel height is bigger than the free space on the VisualStackPanel:
                //---
                if (lvItemHeight > serializedMarkupFreeSpace)
                {
                    //Break the pagination:
                    if (lvItemHeight < heightOfContentArea || fillHeight > 0) { break; }
                    // Reached only when the item alone is taller than the whole content area and
                    // the page is still empty. It is placed anyway and overflows, so the counter
                    // advances instead of starting endless empty pages.
                    stackPanelASVisual.Children.Add(lvItem);
                    fillHeight += lvItemHeight;
                    serializedMarkupCounter++;
                }
                
                //We can fit the LVItem and continue filling the VisualStackPanel:
                //---
                else
                {
                    //Add LVItem to the VisualStackPanel and set the fill level:
                    stackPanelASVisual.Children.Add(lvItem);

                    //Measure the height covered with the new page item.
                    fillHeight += lvItemHeight;

                    //Advance the serializedMarkupCounter by one in order to get the next serialized markup 
                    //in the loop.
                    serializedMarkupCounter++;
                    
                    //When we hit a page break, we follow up with this page.
                    if (pageBreak)
                        break;
                }

            }

            //---
            //We reached the last MarkupConatiner Item:
            //---
            if (serializedMarkupCounter >= _serializedMarkups.Count)
            {
                // No markup is left, so the caller's loop ends.
                _currentMarkup = null;
                isLastPage = true;
            }

            //---
            //If page break, we set the current Markup:
            //---
            if (!isLastPage)
            {
                // Points at the first markup that did not fit, so the next page starts there.
                _currentMarkup = _serializedMarkups[serializedMarkupCounter];
            }
            
            return isLastPage;
        }

        public void SetHeaderFooterOnPage(FixedPage page, HeaderFooterDataContext headerFooterDataContext)
        {
            // The grid built in VisualsOnPage must remain the first child of the page.
            Grid pageGrid = page.Children[0] as Grid;

            ContentControl cc = new ContentControl();
            cc.MaxHeight = _headerHeight;
            cc.ContentTemplate = this.HeaderTemplate;
            cc.Content = headerFooterDataContext;
            cc.Measure(new Size(_pageSizeWithPadding.Width, _headerHeight));
            cc.Arrange(new Rect(new Point(0, 0), new Size(_pageSizeWithPadding.Width, _footerHeight)));
            pageGrid.Children.Add(cc);
            Grid.SetRow(cc, 0);

            ContentControl cc2 = new ContentControl();
            cc2.MaxHeight = _footerHeight;
            cc2.ContentTemplate = this.FooterTemplate;
            cc2.Content = headerFooterDataContext;
            cc2.Measure(new Size(_pageSizeWithPadding.Width, _footerHeight));
            cc2.Arrange(new Rect(new Point(0, 0), new Size(_pageSizeWithPadding.Width, _headerHeight)));
            pageGrid.Children.Add(cc2);
            Grid.SetRow(cc2, 2);
        }

        public void SaveLVDocument(string path)
        {

            if (string.IsNullOrEmpty(path))
                path = @"C:\Temp\printtest.xps";
            //Delete file if it exists:
            if (System.IO.File.Exists(path))
            {
                // An existing file is removed so the package is written fresh rather than opened
                // over old content.
                System.IO.File.Delete(path);
            }

            XpsDocument xpsd = new XpsDocument(path, FileAccess.ReadWrite);
            XpsDocumentWriter xpsWriter = XpsDocument.CreateXpsDocumentWriter(xpsd);
            xpsWriter.Write(_lvDocument);
            xpsd.Close();
            // This releases the in-memory package, so XpsDocument is null afterwards until
            // CreateLVDocument runs again.
            this.Close();


        }


    }
}
