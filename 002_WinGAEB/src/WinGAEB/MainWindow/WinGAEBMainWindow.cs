/*
 * Connects the main ribbon window's routed commands to the code that runs them and to the ribbon
 * controls that raise them. AddCommandBindings adds one CommandBinding per command to the window.
 * A built-in command such as Open or Save, or a custom one from WinGAEBCustomCommands, raised by
 * any focused element inside the window, bubbles up to the window and reaches its paired Executed
 * handler, while the paired CanExecute handler decides whether it may run. A control whose Command
 * property is set here travels that same route when clicked, and its enabled state follows the
 * CanExecute answer. A few commands also get key gestures through the window's InputBindings, and
 * the method reads named XAML controls, so it must run after those controls exist.
 */
using System.ComponentModel;
using System.IO.Packaging;
using System.Printing;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace WinGAEB
{
    /// <summary>
    /// Interaction logic for WinGAEBMainWindow.xaml
    /// </summary>
    public partial class WinGAEBMainWindow : RibbonWindow, INotifyPropertyChanged
    {
        #region AddCommandBindings

        /// <summary>
        /// Must run after InitializeComponent has created the named ribbon controls, because
        /// assigning Command on a control field that is still null throws NullReferenceException.
        /// Call it once: a second call would add a second copy of every command binding and every
        /// key gesture. Handlers are passed as method groups, so each must match
        /// ExecutedRoutedEventHandler or CanExecuteRoutedEventHandler.
        /// </summary>
        private void AddCommandBindings()
        {
            // Each binding pairs a command with an Executed handler and, here, a CanExecute
            // handler. When the CanExecute handler sets CanExecute to false, the command does not
            // run and every control bound to it is shown disabled.
            CommandBinding openCmdBinding =
                new CommandBinding(
                    ApplicationCommands.Open,
                    OpenCommandHandler,
                    OpenCanExecuteHandler);

            // Adding the binding to the window's own collection lets it catch the command after it
            // bubbles up from the focused element. The focused element is the default target for a
            // button that has no CommandTarget, so any control inside the window can raise it.
            CommandBindings.Add(openCmdBinding);
            // Open is a built-in application command, so its standard Ctrl+O gesture also reaches
            // OpenCommandHandler without an InputBinding being added here, and it shares this
            // button's enabled state.
            OpenLVBtn.Command = ApplicationCommands.Open;

            CommandBinding saveCmdBinding =
                new CommandBinding(
                    ApplicationCommands.Save,
                    SaveCommandHandler,
                    SaveCanExecuteHandler);

            CommandBindings.Add(saveCmdBinding);
            // Save carries the standard Ctrl+S gesture as well, so keyboard saves and clicks on
            // this button run the same handler under the same CanExecute rule.
            SaveOfferBtn.Command = ApplicationCommands.Save;

            CommandBinding saveAsCmdBinding =
                new CommandBinding(
                    ApplicationCommands.SaveAs,
                    SaveAsCommandHandler,
                    SaveAsCanExecuteHandler);

            CommandBindings.Add(saveAsCmdBinding);
            // SaveAs has no standard key gesture, so in this method the button is its only
            // trigger.
            SaveOfferBtnAs.Command = ApplicationCommands.SaveAs;

            CommandBinding helpCmdBinding =
                new CommandBinding(
                    ApplicationCommands.Help,
                    HelpCommandHandler,
                    HelpCanExecuteHandler);

            CommandBindings.Add(helpCmdBinding);
            HelpBtn.Command = ApplicationCommands.Help;
            // The ribbon button and the quick access toolbar entry share the Help command, so
            // HelpCanExecuteHandler enables or disables both together, and the standard F1 gesture
            // runs the same HelpCommandHandler.
            qaToolBarHelp.Command = ApplicationCommands.Help;

            CommandBinding findBinding =
                new CommandBinding(
                    ApplicationCommands.Find,
                    FindCommandHandler,
                    FindCanExecuteHandler);

            CommandBindings.Add(findBinding);
            // Find also carries the standard Ctrl+F gesture, so the keyboard and this button reach
            // FindCommandHandler under one CanExecute rule.
            FindBtn.Command = ApplicationCommands.Find;

            // SpecialHelp has its own Executed handler but reuses HelpCanExecuteHandler, so it is
            // available exactly when Help is; changing that one handler changes both commands.
            CommandBinding helpQtyCmdBinding =
                new CommandBinding(
                    WinGAEBCustomCommands.SpecialHelp,
                    HelpQtyCommandHandler,
                    HelpCanExecuteHandler);

            // No control is given SpecialHelp in this method, so the binding only matters where
            // something else in the window raises that command.
            CommandBindings.Add(helpQtyCmdBinding);

            // Print gets no control here; the binding still serves the standard Ctrl+P gesture and
            // any element that raises ApplicationCommands.Print.
            CommandBinding printBinding =
                new CommandBinding(
                    ApplicationCommands.Print,
                    PrintCommandHandler,
                    PrintCanExecuteHandler);

            CommandBindings.Add(printBinding);

            // This binding has no CanExecute handler, and WPF then reports the command as always
            // executable wherever the binding is reached. CloseDocumentBtn therefore stays enabled
            // in every state, and MyCloseCommandHandler is called in whatever state the window is
            // in.
            CommandBinding myCloseBinding =
                new CommandBinding(
                    WinGAEBCustomCommands.MyClose,
                    MyCloseCommandHandler);

            CommandBindings.Add(myCloseBinding);
            // The document close button uses the custom MyClose command, not
            // ApplicationCommands.Close, which is bound separately below.
            CloseDocumentBtn.Command = WinGAEBCustomCommands.MyClose;

            // The built-in Close command goes to MyShutdownCommandHandler. MyClose and Close are
            // bound to different handlers, so swapping them changes what the close button does.
            // With no CanExecute handler, Close is always executable.
            CommandBinding myShutdownBinding =
                new CommandBinding(
                    ApplicationCommands.Close,
                    MyShutdownCommandHandler);

            CommandBindings.Add(myShutdownBinding);


            // LoadAdditionalOffer has one handler pair shared by two ribbon controls.
            CommandBinding loadAdditionalOfferBinding =
                new CommandBinding(
                    WinGAEBCustomCommands.LoadAdditionalOffer,
                    LoadAdditionalOfferCommandHandler,
                    LoadAdditionalOfferCanExecuteHandler);

            CommandBindings.Add(loadAdditionalOfferBinding);
            LoadAdditionalBtn.Command = WinGAEBCustomCommands.LoadAdditionalOffer;
            // Both buttons carry the same command, so they always enable together and run the same
            // handler.
            LoadAdditionalOfferBtn.Command = WinGAEBCustomCommands.LoadAdditionalOffer;

            #region PageView
            // PageView is a custom command with its own Executed and CanExecute handlers, raised
            // from the PageView ribbon control.
            CommandBinding pageViewBinding =
                new CommandBinding(
                    WinGAEBCustomCommands.PageView,
                    PageViewCommandHandler,
                    PageViewCanExecuteHandler);

            CommandBindings.Add(pageViewBinding);

            PageView.Command = WinGAEBCustomCommands.PageView;
            #endregion

            #region QuickPrint
            // QuickPrint is a separate custom command from ApplicationCommands.Print bound above,
            // with its own handlers and its own enabled state, so one can be available while the
            // other is not.
            CommandBinding quickPrintBinding =
                new CommandBinding(
                    WinGAEBCustomCommands.QuickPrint,
                    QuickPrintCommandHandler,
                    QuickPrintCanExecuteHandler);

            CommandBindings.Add(quickPrintBinding);

            QuickPrint.Command = WinGAEBCustomCommands.QuickPrint;
            #endregion

            #region ConvertToExcel
            // The conversion and export commands from here on (Excel, X83, X86, GAEB90, reduced
            // XML) each get their own CanExecute handler, so any one target can be disabled
            // without touching the others.
            CommandBinding convertExcelBinding =
                new CommandBinding(
                    WinGAEBCustomCommands.ConvertToExcel,
                    ConvertToExcelCommandHandler,
                    ConvertToExcelCanExecuteHandler);

            CommandBindings.Add(convertExcelBinding);

            ConvertToExcelBtn.Command = WinGAEBCustomCommands.ConvertToExcel;
            #endregion

            #region SaveAsX83
            // The SaveAsX83 command is raised by a control named ConvertToX83Btn; X86, GAEB90 and
            // reduced XML below follow the same command-to-button pairing.
            CommandBinding saveAsX83Binding = new CommandBinding(
                     WinGAEBCustomCommands.SaveAsX83,
                     SaveAsX83CommandHandler,
                     SaveAsX83CanExecuteHandler);

            CommandBindings.Add(saveAsX83Binding);

            ConvertToX83Btn.Command = WinGAEBCustomCommands.SaveAsX83;

            #endregion

            #region SaveAsX86
            CommandBinding saveAsX86Binding = new CommandBinding(
                     WinGAEBCustomCommands.SaveAsX86,
                     SaveAsX86CommandHandler,
                     SaveAsX86CanExecuteHandler);

            CommandBindings.Add(saveAsX86Binding);

            ConvertToX86Btn.Command = WinGAEBCustomCommands.SaveAsX86;
            #endregion

            #region SaveAsGAEB90
            // Same pattern as X83 and X86: one binding with its own handler pair, then the ribbon
            // button pointed at the command.
            CommandBinding saveAsGAEB90Binding = new CommandBinding(
                WinGAEBCustomCommands.SaveAsGAEB90, 
                SaveAsGAEB90CommandHandler,
                SaveAsGAEB90CanExecuteHandler);

            CommandBindings.Add(saveAsGAEB90Binding);

            ConvertToGAEB90Btn.Command = WinGAEBCustomCommands.SaveAsGAEB90;
            #endregion

            #region SaveAsReducedXML 

            CommandBinding saveAsReducedXMLBinding =
                            new CommandBinding(WinGAEBCustomCommands.SaveAsReducedXML,
                                SaveAsReducedXMLCommandHandler,
                                SaveAsReducedXMLCanExecuteHandler);

            CommandBindings.Add(saveAsReducedXMLBinding);

            ConvertToReducedXMLBtn.Command = WinGAEBCustomCommands.SaveAsReducedXML;
            #endregion

            #region SendOffer (X84)
            // SendOffer gets its own handler pair and button, independent of the Save and SaveAs
            // bindings at the top.
            CommandBinding sendOfferBinding =
                            new CommandBinding(WinGAEBCustomCommands.SendOffer,
                                SendOfferCommandHandler,
                                SendOfferCanExecuteHandler);

            CommandBindings.Add(sendOfferBinding);

            SendOfferBtn.Command = WinGAEBCustomCommands.SendOffer;
            #endregion

            #region HeaderData
            // HeaderData and the ShowKopfdaten binding further down are different commands with
            // different handlers, each tied to its own button.
            CommandBinding headerDataBinding =
                            new CommandBinding(WinGAEBCustomCommands.HeaderData,
                                HeaderDataCommandHandler,
                                HeaderDataCanExecuteHandler);

            CommandBindings.Add(headerDataBinding);

            HeaderDataBtn.Command = WinGAEBCustomCommands.HeaderData;
            #endregion

            #region FirstPosition
            CommandBinding firstPosBinding =
                            new CommandBinding(WinGAEBCustomCommands.FirstPosition,
                                FirstPosCommandHandler,
                                FirstPosCanExecuteHandler);

            // Alt+Home is registered on the window's InputBindings, so the gesture raises
            // FirstPosition from anywhere in the window unless the focused control handles that
            // key first. It is added before the command binding, which is harmless because both
            // are in place before any input arrives.
            this.InputBindings.Add(new InputBinding(WinGAEBCustomCommands.FirstPosition, new KeyGesture(Key.Home, ModifierKeys.Alt)));
            CommandBindings.Add(firstPosBinding);

            // The button and the Alt+Home gesture raise the same command, so both are gated by
            // FirstPosCanExecuteHandler.
            FirstPosBtn.Command = WinGAEBCustomCommands.FirstPosition;
            #endregion

            #region LastPosition
            CommandBinding lastPosBinding =
                new CommandBinding(WinGAEBCustomCommands.LastPosition,
                    LastPosCommandHandler,
                    LastPosCanExecuteHandler);

            CommandBindings.Add(lastPosBinding);

            // LastPosition gets two gestures, Alt+End and Shift+End, that run the same handler. A
            // focused control that handles Shift+End itself, such as a text box selecting to the
            // end, stops the key there, so this binding only sees the gesture when the focused
            // control lets it through.
            this.InputBindings.Add(new InputBinding(WinGAEBCustomCommands.LastPosition, new KeyGesture(Key.End, ModifierKeys.Alt)));
            this.InputBindings.Add(new InputBinding(WinGAEBCustomCommands.LastPosition, new KeyGesture(Key.End, ModifierKeys.Shift)));

            LastPosBtn.Command = WinGAEBCustomCommands.LastPosition;
            #endregion

            #region FirstOpenPosition
            // The first, next and previous open-position commands each have their own CanExecute
            // handler, so each button is enabled on its own answer rather than as a group.
            CommandBinding firstOpenPosBinding =
                            new CommandBinding(WinGAEBCustomCommands.FirstOpenPosition,
                                FirstOpenPosCommandHandler,
                                FirstOpenPosCanExecuteHandler);

            CommandBindings.Add(firstOpenPosBinding);

            FirstOpenPosBtn.Command = WinGAEBCustomCommands.FirstOpenPosition;
            #endregion

            #region NextOpenPosition
            // Next open position has no key gesture in this method; only NextOpenPosBtn raises it.
            CommandBinding nextOpenPosBinding =
                            new CommandBinding(WinGAEBCustomCommands.NextOpenPosition,
                                NextOpenPosCommandHandler,
                                NextOpenPosCanExecuteHandler);

            CommandBindings.Add(nextOpenPosBinding);

            NextOpenPosBtn.Command = WinGAEBCustomCommands.NextOpenPosition;
            #endregion

            #region PreviousOpenPosition
            CommandBinding prevOpenPosBinding =
                            new CommandBinding(WinGAEBCustomCommands.PreviousOpenPosition,
                                PreviousOpenPosCommandHandler,
                                PreviousOpenPosCanExecuteHandler);

            CommandBindings.Add(prevOpenPosBinding);

            PreviousOpenPosBtn.Command = WinGAEBCustomCommands.PreviousOpenPosition;
            #endregion

            #region ExpandAll
            // The tree commands from here (expand all, collapse all, collapse leafs, hide tree)
            // each bind a separate handler pair, so each button's enabled state is decided
            // independently.
            CommandBinding expandAllBinding =
                new CommandBinding(WinGAEBCustomCommands.ExpandAll,
                    ExpandAllCommandHandler,
                    ExpandAllCanExecuteHandler);

            CommandBindings.Add(expandAllBinding);

            ExpandAllBtn.Command = WinGAEBCustomCommands.ExpandAll;
            #endregion

            #region CollapseAll
            CommandBinding collapseAllBinding =
                        new CommandBinding(WinGAEBCustomCommands.CollapseAll,
                            CollapseAllCommandHandler,
                            CollapseAllCanExecuteHandler);

            CommandBindings.Add(collapseAllBinding);

            CollapseAllBtn.Command = WinGAEBCustomCommands.CollapseAll;
            #endregion

            #region CollapseLeafs
            CommandBinding collapseLeafsBinding =
                            new CommandBinding(WinGAEBCustomCommands.CollapseLeafs,
                                CollapseLeafsCommandHandler,
                                CollapseLeafsCanExecuteHandler);

            CommandBindings.Add(collapseLeafsBinding);

            CollapseLeafsBtn.Command = WinGAEBCustomCommands.CollapseLeafs;
            #endregion

            #region HideTree
            CommandBinding hideTreeBinding =
                            new CommandBinding(WinGAEBCustomCommands.HideTree,
                                HideTreeCommandHandler,
                                HideTreeCanExecuteHandler);

            CommandBindings.Add(hideTreeBinding);

            HideTreeBtn.Command = WinGAEBCustomCommands.HideTree;
            #endregion

            #region ShowAll
            // ShowAll has its own CanExecute handler, so it can be disabled even while the tree
            // commands above are enabled.
            CommandBinding showAllBinding =
                            new CommandBinding(WinGAEBCustomCommands.ShowAll,
                                ShowAllCommandHandler,
                                ShowAllCanExecuteHandler);

            CommandBindings.Add(showAllBinding);

            ShowAllBtn.Command = WinGAEBCustomCommands.ShowAll;
            #endregion

            #region EndCompilation
            // The EndCompilation command is handled by the methods named
            // ShowEndCompilationCommandHandler and ShowEndCompilationCanExecuteHandler; the
            // command and handler names differ, so search by the handler names.
            CommandBinding endCompilationBinding =
                            new CommandBinding(WinGAEBCustomCommands.EndCompilation,
                                ShowEndCompilationCommandHandler,
                                ShowEndCompilationCanExecuteHandler);

            CommandBindings.Add(endCompilationBinding);

            EndCompilationBtn.Command = WinGAEBCustomCommands.EndCompilation;
            #endregion

            #region ShowBidUpDownCommand
            // ShowBidUpDownCommand is bound to the control named ShowBidUpDownBtn.
            CommandBinding showBidUpDownBinding =
                            new CommandBinding(WinGAEBCustomCommands.ShowBidUpDownCommand,
                                ShowBidUpDownCommandHandler,
                                ShowBidUpDownCanExecuteHandler);

            CommandBindings.Add(showBidUpDownBinding);

            ShowBidUpDownBtn.Command = WinGAEBCustomCommands.ShowBidUpDownCommand;
            #endregion

            #region ShowKopfdaten
            // ShowKopfdaten, ShowVortexte and ShowNachtexte below each have their own binding and
            // button.
            CommandBinding kopfdatenBinding =
                new CommandBinding(WinGAEBCustomCommands.ShowKopfdaten,
                    KopfdatenCommandHandler,
                    KopfdatenCanExecuteHandler);

            CommandBindings.Add(kopfdatenBinding);

            KopfdatenBtn.Command = WinGAEBCustomCommands.ShowKopfdaten;
            #endregion

            #region ShowVortexte
            CommandBinding vortexteBinding =
                            new CommandBinding(WinGAEBCustomCommands.ShowVortexte,
                                VortexteCommandHandler,
                                VortexteCanExecuteHandler);

            CommandBindings.Add(vortexteBinding);

            VortexteBtn.Command = WinGAEBCustomCommands.ShowVortexte;
            #endregion

            #region ShowNachtexte
            CommandBinding nachtexteBinding =
                            new CommandBinding(WinGAEBCustomCommands.ShowNachtexte,
                                NachtexteCommandHandler,
                                NachtexteCanExecuteHandler);

            CommandBindings.Add(nachtexteBinding);

            NachtexteBtn.Command = WinGAEBCustomCommands.ShowNachtexte;
            #endregion

            #region PosList
            // The PosList region also encloses the LongText, ShortTextMulti, PriceParts, PosType,
            // SubSet and TextCatNumber bindings; its closing directive comes after TextCatNumber,
            // so code moved in or out must keep the region nesting balanced.
            CommandBinding posListBinding =
                            new CommandBinding(WinGAEBCustomCommands.PosList,
                                PosListCommandHandler,
                                PosListCanExecuteHandler);

            CommandBindings.Add(posListBinding);

            PosListBtn.Command = WinGAEBCustomCommands.PosList;


            #region LongText
            // LongText and the commands after it inside the PosList region each get their own
            // handler pair and button, none sharing a CanExecute handler.
            CommandBinding longTextBinding =
                            new CommandBinding(WinGAEBCustomCommands.LongText,
                                LongTextCommandHandler,
                                LongTextCanExecuteHandler);

            CommandBindings.Add(longTextBinding);

            LongTextBtn.Command = WinGAEBCustomCommands.LongText;
            #endregion

            #region ShortTextMulti
            CommandBinding shortTextMultiBinding =
                            new CommandBinding(WinGAEBCustomCommands.ShortTextMulti,
                                ShortTextMultiCommandHandler,
                                ShortTextMultiCanExecuteHandler);

            CommandBindings.Add(shortTextMultiBinding);

            ShortTextMultiBtn.Command = WinGAEBCustomCommands.ShortTextMulti;
            #endregion
            
            #region PriceParts
            CommandBinding pricePartsBinding =
                            new CommandBinding(WinGAEBCustomCommands.PriceParts,
                                PricePartsCommandHandler,
                                PricePartsCanExecuteHandler);

            CommandBindings.Add(pricePartsBinding);

            PricePartsBtn.Command = WinGAEBCustomCommands.PriceParts;
            #endregion

            #region PosType
            CommandBinding posTypeBinding =
                            new CommandBinding(WinGAEBCustomCommands.PosType,
                                PosTypeCommandHandler,
                                PosTypeCanExecuteHandler);

            CommandBindings.Add(posTypeBinding);

            PosTypeBtn.Command = WinGAEBCustomCommands.PosType;
            #endregion

            #region SubSet
            CommandBinding subSetBinding =
                            new CommandBinding(WinGAEBCustomCommands.SubSet,
                                SubSetCommandHandler,
                                SubSetCanExecuteHandler);

            CommandBindings.Add(subSetBinding);

            SubSetBtn.Command = WinGAEBCustomCommands.SubSet;
            #endregion

            #region TextCatNumber
            // TextCatNumber is the last binding inside the PosList region.
            CommandBinding textCatNumberBinding =
                            new CommandBinding(WinGAEBCustomCommands.TextCatNumber,
                                TextCatNumberCommandHandler,
                                TextCatNumberCanExecuteHandler);

            CommandBindings.Add(textCatNumberBinding);

            TextCatNumberBtn.Command = WinGAEBCustomCommands.TextCatNumber;
            #endregion
            #endregion PosList

            #region BidderComment
            CommandBinding bidderCommentBinding =
                            new CommandBinding(WinGAEBCustomCommands.BidderComment,
                                BidderCommentCommandHandler,
                                BidderCommentCanExecuteHandler);

            CommandBindings.Add(bidderCommentBinding);

            BidderCommentBtn.Command = WinGAEBCustomCommands.BidderComment;
            #endregion

            #region OpenEntries
            // The CanExecute handlers for OpenEntries and FilledEntries are named with
            // "CommandCanExecuteHandler", unlike most others, which matters when searching for
            // them.
            CommandBinding openEntriesBinding =
                            new CommandBinding(WinGAEBCustomCommands.OpenEntries,
                                OpenEntriesCommandHandler,
                                OpenEntriesCommandCanExecuteHandler);

            CommandBindings.Add(openEntriesBinding);

            OpenEntriesBtn.Command = WinGAEBCustomCommands.OpenEntries;
            #endregion

            #region FilledEntries
            CommandBinding filledEntriesBinding =
                            new CommandBinding(WinGAEBCustomCommands.FilledEntries,
                                FilledEntriesCommandHandler,
                                FilledEntriesCommandCanExecuteHandler);

            CommandBindings.Add(filledEntriesBinding);

            FilledEntriesBtn.Command = WinGAEBCustomCommands.FilledEntries;
            #endregion

            #region BidderDataIndexCommand
            // BidderDataIndexCommand is bound to the control named BidderDataIndexBtn.
            CommandBinding bidderDataIndexCommandBinding =
                            new CommandBinding(WinGAEBCustomCommands.BidderDataIndexCommand,
                                BidderDataIndexCommandHandler,
                                BidderDataIndexCommandCanExecuteHandler);

            CommandBindings.Add(bidderDataIndexCommandBinding);

            BidderDataIndexBtn.Command = WinGAEBCustomCommands.BidderDataIndexCommand;
            #endregion BidderDataIndexCommand

            #region Discount
           // Discount follows the same naming as the entry commands, with a CanExecute handler
           // named DiscountCommandCanExecuteHandler.
           CommandBinding discountBinding=
                            new CommandBinding(WinGAEBCustomCommands.Discount,
                                DiscountCommandHandler,
                                DiscountCommandCanExecuteHandler);

            CommandBindings.Add(discountBinding);

            DiscountBtn.Command = WinGAEBCustomCommands.Discount;
            #endregion Discount

            #region VatInputVisibility
            // VatInputVisibilityCommand is raised by the control named VatBtn.
            CommandBinding vatInputVisibilityCommandBinding =
                            new CommandBinding(WinGAEBCustomCommands.VatInputVisibilityCommand,
                                VatInputVisibilityCommandHandler,
                                VatInputVisibilityCanExecuteHandler);

            CommandBindings.Add(vatInputVisibilityCommandBinding);

            VatBtn.Command = WinGAEBCustomCommands.VatInputVisibilityCommand;
            #endregion VatInputVisibility

            #region ShowAllPosDetails
            // Show all position details and hide all position details are two separate commands
            // with separate handler pairs, so both buttons can be enabled at the same time unless
            // their handlers prevent it.
            CommandBinding showAllPosDetailsBinding =
                            new CommandBinding(WinGAEBCustomCommands.ShowAllPosDetails,
                                ShowAllPosDetailsCommandHandler,
                                ShowAllPosDetailsCommandCanExecuteHandler);

            CommandBindings.Add(showAllPosDetailsBinding);

            ShowAllPositionsDetails.Command = WinGAEBCustomCommands.ShowAllPosDetails;
            #endregion ShowAllPosDetails

            #region HideAllPosDetails
            // The variable name here ends in "Bindin"; it is only used on the next line.
            CommandBinding hideAllPosDetailsBindin =
                            new CommandBinding(WinGAEBCustomCommands.HideAllPosDetails,
                                HideAllPosDetailsCommandHandler,
                                HideAllPosDetailsCommandCanExecuteHandler);

            CommandBindings.Add(hideAllPosDetailsBindin);

            HideAllPositionsDetails.Command = WinGAEBCustomCommands.HideAllPosDetails;
            #endregion HideAllPosDetails

            #region Register
            // Register has its own CanExecute handler, so RegisterBtn can be disabled
            // independently of the About and News buttons.
            CommandBinding registerBinding =
                            new CommandBinding(WinGAEBCustomCommands.Register,
                                RegisterCommandHandler,
                                RegisterCanExecuteHandler);

            CommandBindings.Add(registerBinding);

            RegisterBtn.Command = WinGAEBCustomCommands.Register;
            #endregion Register

            #region About
            // About has no CanExecute handler, so it is always executable and the button named
            // WinGEABInfoBtn stays enabled in every state.
            CommandBinding aboutBinding =
                            new CommandBinding(WinGAEBCustomCommands.About,
                                AboutCommandHandler);

            CommandBindings.Add(aboutBinding);

            WinGEABInfoBtn.Command = WinGAEBCustomCommands.About;
            #endregion About

            #region News
            // News works the same way as About: no CanExecute handler, so WinGEABNewsBtn is always
            // enabled.
            CommandBinding newsBinding =
                            new CommandBinding(WinGAEBCustomCommands.News,
                                NewsCommandHandler);

            CommandBindings.Add(newsBinding);

            WinGEABNewsBtn.Command = WinGAEBCustomCommands.News;
            #endregion News

            // Settings has only an Executed handler and no control assigned in this method, so it
            // runs, always enabled, wherever something else in the window raises it.
            CommandBinding settingsBinding =
                            new CommandBinding(WinGAEBCustomCommands.Settings,
                                SettingsCommandHandler);

            CommandBindings.Add(settingsBinding);

            // The binding is created inline and added straight away, with no CanExecute handler,
            // control or gesture, so GotoPreviousContentBlock is always executable when raised
            // from inside the window.
            CommandBindings.Add(new CommandBinding(WinGAEBCustomCommands.GotoPreviousContentBlock, 
                                                GotoPreviousContentBlockCommandHandler));

            #region Absschlag

            #region EditBill
            // The bindings in this outer region (edit bill, zero bill, allowance load and save,
            // save bill, calculate formula) each have their own handler pair; only some also get a
            // ribbon button here.
            CommandBinding editBillBinding =
                            new CommandBinding(WinGAEBCustomCommands.EditBill,
                                EditBillCommandHandler,
                                EditBillCanExecuteHandler);
            CommandBindings.Add(editBillBinding);
            EditBillBtn.Command = WinGAEBCustomCommands.EditBill;
            #endregion

            #region ZeroBill
            // ZeroBill has its own CanExecute handler, separate from EditBill, so the two buttons
            // can differ in enabled state.
            CommandBinding zeroBillBinding =
                            new CommandBinding(WinGAEBCustomCommands.ZeroBill,
                                ZeroBillCommandHandler,
                                ZeroBillCanExecuteHandler);
            CommandBindings.Add(zeroBillBinding);
            ZeroBillBtn.Command = WinGAEBCustomCommands.ZeroBill;
            #endregion

            #region LoadAllowance
            // LoadAllowance and SaveAllowance below get handler pairs but no control assignments
            // in this method.
            CommandBinding loadAllowanceBinding =
                            new CommandBinding(WinGAEBCustomCommands.LoadAllowance,
                                LoadAllowanceCommandHandler,
                                LoadAllowanceCanExecuteHandler);
            CommandBindings.Add(loadAllowanceBinding);
            #endregion

            #region SaveAllowance
            CommandBinding saveAllowanceBinding =
                            new CommandBinding(WinGAEBCustomCommands.SaveAllowance,
                                SaveAllowanceCommandHandler,
                                SaveAllowanceCanExecuteHandler);
            CommandBindings.Add(saveAllowanceBinding);
            #endregion

            #region SaveBill
            // The SaveBill command is handled by SaveX86BillCommandHandler and
            // SaveX86BillCanExecuteHandler; command and handler names differ.
            CommandBinding saveBillBinding =
                            new CommandBinding(WinGAEBCustomCommands.SaveBill,
                                SaveX86BillCommandHandler,
                                SaveX86BillCanExecuteHandler);
            CommandBindings.Add(saveBillBinding);
            SaveBillAsX86Btn.Command = WinGAEBCustomCommands.SaveBill;
            #endregion

            #region CalculateFormula
            // CalculateFormula is bound without a button; only some other source in the window can
            // raise it.
            CommandBinding calculateFormulaBinding =
                            new CommandBinding(WinGAEBCustomCommands.CalculateFormula,
                                CalculateFormulaCommandHandler,
                                CalculateFormulaCanExecuteHandler);
            CommandBindings.Add(calculateFormulaBinding);
            #endregion
            #endregion

            #region ValidateAward
            // ValidateAward and ValidateQuote below are separate commands, each with its own
            // handler pair and button.
            CommandBinding ValidateAwardCommandBinding =
                            new CommandBinding(WinGAEBCustomCommands.ValidateAward,
                                ValidateAwardCommandHandler,
                                ValidateAwardCanExecuteHandler);
            CommandBindings.Add(ValidateAwardCommandBinding);

            ValidateAwardBtn.Command = WinGAEBCustomCommands.ValidateAward;

            #endregion ValidateAward

            #region ValidateQuote
            CommandBinding ValidateQuoteCommandBinding =
                            new CommandBinding(WinGAEBCustomCommands.ValidateQuote,
                                ValidateQuoteCommandHandler,
                                ValidateQuoteCanExecuteHandler);
            CommandBindings.Add(ValidateQuoteCommandBinding);

            ValidateQuoteBtn.Command = WinGAEBCustomCommands.ValidateQuote;

            #endregion
            // ShowInvoiceDialog has a handler pair but no control assignment in this method, so it
            // runs only when raised by some other element in the window.
            CommandBinding invoiceDialogBinding =
                            new CommandBinding(WinGAEBCustomCommands.ShowInvoiceDialog,
                                ShowInvoiceDialogCommandHandler,
                                ShowInvoiceDialogCanExecuteHandler);
            // After this last Add every binding is in place. Bound controls refresh their enabled
            // state whenever WPF's command manager requeries, such as after keyboard or mouse
            // input, rather than only when they are assigned.
            CommandBindings.Add(invoiceDialogBinding);
        }

        #endregion
    }
}
