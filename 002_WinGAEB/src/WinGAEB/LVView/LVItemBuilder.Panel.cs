using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WinGAEB.Tools;

namespace WinGAEB.LVView
{
    /// <summary>
    /// Baut die Darstellung eines Eintrags der LV-Ansicht (ein Element des MarkupElementSerializer): ein
    /// FlowDocument aus den Markup-Elementen, in einer schreibgeschützten RichTextBox im LVItemPanel. Der
    /// "UIItemBuilder" baut für den LVViewer (mit Eingabefeldern, Sprungzielen und Sichtbarkeit), der
    /// "PrintItemBuilder" für den LVPrinter (Felder in Druckansicht, Seitenumbrüche als PageBreakException).
    /// </summary>
    /// <remarks>Instanzen entstehen nur über LVItemBuilderManager.CreateItemBuilder.</remarks>
    public partial class LVItemBuilder
    {
        /// <summary>
        /// All builders of one viewer share it; it supplies zoom, and the window that holds the
        /// viewer supplies the default input-field styles.
        /// </summary>
        private readonly LVViewer _viewer;
        private string _name;
        private double _minWidth = 0d;
        private double _maxWidth = 600d; // bis die Breite der Ansicht bekannt ist
        private ResourceDictionary _resources;
        private bool _skipPrices;

        // Zustand des Eintrags, der gerade gebaut wird
        private LVItemPanel _parentPanel;
        private Size _availableSize;
        private bool _pageBreak;
        private ParagraphVisibilityManager _visibilityManager;
        private List<MarkupElement> _registeredElements;

        public LVItemBuilder(LVViewer viewer)
        {
            _viewer = viewer;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public double MinWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; }
        }

        /// <summary>
        /// Breite eines Eintrags; eine Breite &lt;= 0 (Ansicht noch nicht angeordnet) wird nicht übernommen.
        /// </summary>
        public double MaxWidth
        {
            get { return _maxWidth; }
            set
            {
                if (value > 0)
                {
                    _maxWidth = value;
                }
            }
        }

        /// <summary>
        /// Die Styles der Eingabefelder (NumberEditBox, TextEditBox, ...). Ohne eigene Zuweisung die Ressourcen
        /// des Fensters, in dem der Viewer steht.
        /// </summary>
        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null)
                {
                    Window window = _viewer != null ? Window.GetWindow(_viewer) : null;
                    if (window == null)
                    {
                        // The empty dictionary is returned without being cached. A later call made
                        // once the viewer sits in a window still picks up that window's styles.
                        return new ResourceDictionary();
                    }
                    _resources = window.Resources;
                }
                return _resources;
            }
            set { _resources = value; }
        }

        /// <summary>
        /// Preisfelder nur anzeigen (nicht bearbeiten, nicht anspringen), z.B. beim Erfassen der Mengen einer X86.
        /// </summary>
        public bool SkipPrices
        {
            get { return _skipPrices; }
            set { _skipPrices = value; }
        }

        public LVViewer TheLVViewer
        {
            get { return _viewer; }
        }

        private bool IsPrintBuilder
        {
            // Print mode is recognised only by this name. A builder under another name always
            // builds for the screen.
            get { return _name == LVItemBuilderManager.LVItemBuilderPrintName; }
        }

        /// <summary>
        /// Übernimmt das Panel, in das der nächste Eintrag gebaut wird, und leert es.
        /// </summary>
        public void UpdateParentPanel(LVItemPanel parentPanel, Size availableSize)
        {
            parentPanel.Children.Clear();
            parentPanel.Visibility = Visibility.Visible;
            if (!IsPrintBuilder && _viewer != null)
            {
                // The whole entry is scaled by the viewer's zoom at build time. Changing Zoom
                // later has no effect on panels already built. The print builder never scales, so
                // printed entries keep the width they were measured with.
                parentPanel.LayoutTransform = new ScaleTransform(_viewer.Zoom, _viewer.Zoom);
            }
            _parentPanel = parentPanel;
            _availableSize = availableSize;
        }

        /// <summary>
        /// Baut den Eintrag (ein Element des MarkupElementSerializer mit seinem einen Kind) in das Panel.
        /// Ein unsichtbarer Eintrag bleibt leer und zugeklappt.
        /// </summary>
        public void CreateElementPanel(MarkupElement markupElement, LVItemPanel parentPanel)
        {
            // The panel was already cleared in UpdateParentPanel, so a hidden entry stays empty.
            // It returns before _pageBreak is reset, so a hidden entry never raises
            // PageBreakException.
            if (markupElement.Children.Count == 0 || !markupElement.Children[0].VisibleEx)
            {
                parentPanel.Visibility = Visibility.Collapsed;
                return;
            }

            _pageBreak = false;
            // These are locals on purpose. The Unloaded handler captures them, so each entry later
            // unsubscribes its own markup set, even though the fields are cleared below and reused
            // by the next entry.
            List<MarkupElement> registered = new List<MarkupElement>();
            // A printed page never changes after it is built, so the print builder has no manager
            // and Register does nothing.
            ParagraphVisibilityManager visibilityManager = IsPrintBuilder ? null : new ParagraphVisibilityManager();
            _registeredElements = registered;
            _visibilityManager = visibilityManager;

            Section rootSection = new Section();
            rootSection.DataContext = markupElement;
            AddBlocks(markupElement, rootSection);

            FlowDocument document = new FlowDocument(rootSection);
            document.PagePadding = new Thickness(0);
            Style documentStyle = new Style(typeof(FlowDocument));
            WinGAEBStyle.Instance.CreateDefaultStyle(ref documentStyle);
            document.Style = documentStyle;

            RichTextBox documentBox = new RichTextBox(document);
            documentBox.IsReadOnly = true;
            documentBox.IsDocumentEnabled = true;
            documentBox.BorderThickness = new Thickness(0);
            documentBox.Padding = new Thickness(0);
            documentBox.Background = Brushes.Transparent;
            documentBox.MinWidth = _minWidth;
            documentBox.DataContext = markupElement;
            if (visibilityManager != null)
            {
                // a removed entry no longer follows the visibility of its markup
                documentBox.Unloaded += delegate
                {
                    foreach (MarkupElement element in registered)
                    {
                        // Each subscription makes the markup element hold the manager. Detaching
                        // here stops a removed box from being shown or hidden again.
                        element.PropertyChanged -= visibilityManager.UpdateVisibilityState;
                    }
                    registered.Clear();
                };
            }
            parentPanel.Children.Add(documentBox);
            if (rootSection.Blocks.Count == 0)
            {
                parentPanel.Visibility = Visibility.Collapsed; // e.g. an entry holding only a page break
            }

            // Cleared so that a Register call outside CreateElementPanel is a no-op.
            _visibilityManager = null;
            _registeredElements = null;

            // Thrown only after the box is in the panel. A caller catching PageBreakException
            // still finds the built entry there.
            if (_pageBreak && IsPrintBuilder)
            {
                throw new PageBreakException();
            }
        }

        /// <summary>
        /// Meldet ein Block- oder Inline-Element beim Sichtbarkeitsmanager des Eintrags an, damit es verschwindet
        /// und wiederkommt, wenn sich MarkupElement.Visible ändert (nur dort, wo der Manager es einordnen kann).
        /// </summary>
        private void Register(MarkupElement markup, TextElement element)
        {
            if (_visibilityManager == null)
            {
                return;
            }
            // Inlines are registered only directly inside a Paragraph. Blocks are registered only
            // as Section, Paragraph, Table or List directly inside a Section. For example, a Run
            // nested in a Span does not follow Visible.
            bool canRegister = element is Inline
                ? element.Parent is Paragraph
                : element.Parent is Section && (element is Section || element is Paragraph || element is Table || element is List);
            if (canRegister)
            {
                _visibilityManager.RegisterElement(markup, element);
                // A markup registered twice is listed twice and is simply detached twice on
                // unload.
                _registeredElements.Add(markup);
            }
        }

        /// <summary>
        /// Ein Eingabefeld (bzw. angezeigter Wert) des Eintrags: im LVViewer als Sprungziel anmelden.
        /// </summary>
        private void AddJumpableItem(DependencyObject element, GaebInputFieldType inputFieldType)
        {
            // _parentPanel is null before the first UpdateParentPanel. Fields of type None are
            // only displayed and are never offered to Tab or Enter.
            if (!IsPrintBuilder && _parentPanel != null && inputFieldType != GaebInputFieldType.None)
            {
                _parentPanel.AddJumpableItem(element, inputFieldType);
            }
        }
    }
}
