/*
 * Declares the main window's custom routed commands as static readonly fields, each built once by
 * the private New helper from a German display text and a name. The command objects carry only
 * identity, text and owner type. Whether a command can run and what it does is decided by the
 * handlers attached to it through command bindings. Blank lines separate groups of related
 * commands: document and file actions, navigation, view switches, program information, quantity
 * and bill entry, and checking.
 */
using System.Windows.Input;

namespace WinGAEB
{
    /// <summary>
    /// The commands of the main window that ApplicationCommands does not offer (bound in AddCommandBindings).
    /// </summary>
    public static class WinGAEBCustomCommands
    {
        /// <summary>
        /// For every field the name string equals the field name, so RoutedCommand.Name reports the
        /// same identifier the code uses. Keep the two in step when adding or renaming a command.
        /// </summary>
        public static readonly RoutedUICommand SpecialHelp = New("Hilfe zur Mengenerfassung", "SpecialHelp");
        public static readonly RoutedUICommand MyClose = New("Dokument schließen", "MyClose");
        public static readonly RoutedUICommand LoadAdditionalOffer = New("Angebot dazuladen", "LoadAdditionalOffer");
        public static readonly RoutedUICommand PageView = New("Seitenansicht", "PageView");
        public static readonly RoutedUICommand QuickPrint = New("Schnelldruck", "QuickPrint");
        public static readonly RoutedUICommand ConvertToExcel = New("Nach Excel exportieren", "ConvertToExcel");
        public static readonly RoutedUICommand SaveAsX83 = New("Als GAEB X83 speichern", "SaveAsX83");
        public static readonly RoutedUICommand SaveAsX86 = New("Als GAEB X86 speichern", "SaveAsX86");
        public static readonly RoutedUICommand SaveAsGAEB90 = New("Als GAEB 90 speichern", "SaveAsGAEB90");
        public static readonly RoutedUICommand SaveAsReducedXML = New("Als reduzierte XML speichern", "SaveAsReducedXML");
        public static readonly RoutedUICommand SendOffer = New("Angebot per Email versenden", "SendOffer");

        /// <summary>
        /// By their texts these commands move through the opened document and its tree: header
        /// data, first or last position, open positions, expanding, collapsing and hiding the tree.
        /// </summary>
        public static readonly RoutedUICommand HeaderData = New("Kopfdaten", "HeaderData");
        public static readonly RoutedUICommand FirstPosition = New("Erste Position", "FirstPosition");
        public static readonly RoutedUICommand LastPosition = New("Letzte Position", "LastPosition");
        public static readonly RoutedUICommand FirstOpenPosition = New("Erste offene Position", "FirstOpenPosition");
        public static readonly RoutedUICommand NextOpenPosition = New("Nächste offene Position", "NextOpenPosition");
        public static readonly RoutedUICommand PreviousOpenPosition = New("Vorherige offene Position", "PreviousOpenPosition");
        public static readonly RoutedUICommand ExpandAll = New("Alles aufklappen", "ExpandAll");
        public static readonly RoutedUICommand CollapseAll = New("Alles zuklappen", "CollapseAll");
        public static readonly RoutedUICommand CollapseLeafs = New("Positionen zuklappen", "CollapseLeafs");
        public static readonly RoutedUICommand HideTree = New("Baum ausblenden", "HideTree");
        public static readonly RoutedUICommand GotoPreviousContentBlock = New("Vorheriger Block", "GotoPreviousContentBlock");

        /// <summary>
        /// By their texts these commands switch parts of the document view on or off: position
        /// list, compilation, long text, price parts, discount, VAT, open or filled entries and
        /// details.
        /// </summary>
        public static readonly RoutedUICommand ShowAll = New("Gesamt", "ShowAll");
        public static readonly RoutedUICommand PosList = New("Positionsliste", "PosList");
        public static readonly RoutedUICommand EndCompilation = New("Zusammenstellung", "EndCompilation");
        public static readonly RoutedUICommand ShowBidUpDownCommand = New("Auf-/Abgebot", "ShowBidUpDownCommand");
        public static readonly RoutedUICommand ShowKopfdaten = New("Kopfdaten anzeigen", "ShowKopfdaten");
        public static readonly RoutedUICommand ShowVortexte = New("Vortexte anzeigen", "ShowVortexte");
        public static readonly RoutedUICommand ShowNachtexte = New("Nachtexte anzeigen", "ShowNachtexte");
        public static readonly RoutedUICommand LongText = New("Langtext", "LongText");
        public static readonly RoutedUICommand ShortTextMulti = New("Kurztext mehrzeilig", "ShortTextMulti");
        public static readonly RoutedUICommand PriceParts = New("Preisanteile", "PriceParts");
        public static readonly RoutedUICommand PosType = New("Positionsart", "PosType");
        public static readonly RoutedUICommand SubSet = New("Mengenaufteilung", "SubSet");
        public static readonly RoutedUICommand TextCatNumber = New("Katalognummer", "TextCatNumber");
        public static readonly RoutedUICommand BidderComment = New("Bieterkommentar", "BidderComment");
        public static readonly RoutedUICommand Discount = New("Nachlass", "Discount");
        public static readonly RoutedUICommand VatInputVisibilityCommand = New("Mehrwertsteuer", "VatInputVisibilityCommand");
        public static readonly RoutedUICommand OpenEntries = New("Offene Einträge", "OpenEntries");
        public static readonly RoutedUICommand FilledEntries = New("Ausgefüllte Einträge", "FilledEntries");
        public static readonly RoutedUICommand BidderDataIndexCommand = New("Bieterangabenverzeichnis", "BidderDataIndexCommand");
        public static readonly RoutedUICommand ShowAllPosDetails = New("Alle Details einblenden", "ShowAllPosDetails");
        public static readonly RoutedUICommand HideAllPosDetails = New("Alle Details ausblenden", "HideAllPosDetails");

        /// <summary>
        /// By their texts these commands cover registration, program information, news and
        /// settings.
        /// </summary>
        public static readonly RoutedUICommand Register = New("Registrieren", "Register");
        public static readonly RoutedUICommand About = New("Info", "About");
        public static readonly RoutedUICommand News = New("Neuigkeiten", "News");
        public static readonly RoutedUICommand Settings = New("Einstellungen", "Settings");

        /// <summary>
        /// By their texts these commands edit, zero, load and save measured quantities, save the
        /// billing document, calculate a formula and show invoice data.
        /// </summary>
        public static readonly RoutedUICommand EditBill = New("Aufmaß bearbeiten", "EditBill");
        public static readonly RoutedUICommand ZeroBill = New("Mengen nullen", "ZeroBill");
        public static readonly RoutedUICommand LoadAllowance = New("Aufmaß dazuladen", "LoadAllowance");
        public static readonly RoutedUICommand SaveAllowance = New("Aufmaß speichern", "SaveAllowance");
        public static readonly RoutedUICommand SaveBill = New("Abrechnungs-LV (X86) speichern", "SaveBill");
        public static readonly RoutedUICommand CalculateFormula = New("Formel berechnen", "CalculateFormula");
        public static readonly RoutedUICommand ShowInvoiceDialog = New("Rechnungsdaten", "ShowInvoiceDialog");

        public static readonly RoutedUICommand ValidateAward = New("LV prüfen", "ValidateAward");
        public static readonly RoutedUICommand ValidateQuote = New("Angebot prüfen", "ValidateQuote");

        /// <summary>
        /// Static field initializers run in textual order, but New reads no static state, so the
        /// order of the fields above does not matter. Each call yields a distinct instance, and
        /// command bindings match commands by reference. The fields are readonly so that no binding
        /// can end up holding a replaced instance.
        /// </summary>
        private static RoutedUICommand New(string text, string name)
        {
            // The owner type is this class for every command. The text is what WPF controls such
            // as MenuItem can show as their label when none is set.
            return new RoutedUICommand(text, name, typeof(WinGAEBCustomCommands));
        }
    }
}
