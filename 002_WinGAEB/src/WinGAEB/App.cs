/*
 * Runs the program either as the interactive window or as a command-line batch tool that ends the
 * process with an exit code. The constructor hooks Application_Startup, which runs inside
 * base.OnStartup and parses the arguments into flags in WinGAEBGlobals.AppArgs and into this
 * instance's path and license fields. OnStartup then picks exactly one mode by a fixed flag
 * priority. Each batch mode attaches to the parent console, checks the input files, loads them
 * through WinGAEBMainWindow or its XMLHandler, and checks the license through the installed copy
 * protection or the -k key. It then writes its output and calls Shutdown with an exit code. The
 * modes read the parsed fields back through the properties of Application.Current.
 */
using System;
using System.Linq;
using System.Windows;
using WinGAEB.CopyProtection;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Windows.Threading;

namespace WinGAEB
{
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Main input file: the first argument, or null when the first argument starts with "-" or
        /// "/". Batch modes read it through FileToOpen.
        /// </summary>
        private String _fileToOpen;
        /// <summary>
        /// Second file that is loaded together with the main file. It is set by -a or by -i; when
        /// both are given, the later one wins.
        /// </summary>
        private String _additionalFileToOpen;
        /// <summary>
        /// Output path taken from the value after -o/--order/-4/--to_x84 or after -6/--reduce8686.
        /// When several of these options are given, the last one sets the path.
        /// </summary>
        private String _resultFileToCreate;
        /// <summary>
        /// Protocol path taken from the value after -v. VerifyFile uses it, and so does MergeOrders
        /// when -v is also present.
        /// </summary>
        private String _protocolFileToCreate;
        /// <summary>
        /// License key text from -k. Batch modes check it as an alternative to the installed copy
        /// protection.
        /// </summary>
        private String _commandLineLicense;

        /// <summary>
        /// Passing -1 attaches to the console of the parent process, so Console output of a batch
        /// run appears in the calling shell. The call returns false when there is no such console,
        /// for example when the program is started from Explorer.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        static extern bool AttachConsole(int dwProcessId);

        /// <summary>
        /// Counterpart to AttachConsole: it detaches the process from its console.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        static extern bool FreeConsole();

        /// <summary>
        /// All fields start as null, so any option that is not given reads as null through the
        /// properties.
        /// </summary>
        public App()
        {
            _fileToOpen = null;
            _additionalFileToOpen = null;
            _resultFileToCreate = null;
            _protocolFileToCreate = null;
            _commandLineLicense = null;

            // Registering the handler here makes argument parsing run inside base.OnStartup,
            // before OnStartup inspects the flags.
            Startup += new StartupEventHandler(Application_Startup);
        }

        /// <summary>
        /// Shows the full exception text and marks the exception handled, so WPF does not apply its
        /// own crash handling. The process then ends with the ExceptionEror exit code.
        /// </summary>
        void MyDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            System.Windows.MessageBox.Show(e.Exception.ToString(), "Unbekannte Ausnahme gefangen            Text Kopieren: Strg + C", MessageBoxButton.OK, MessageBoxImage.Hand);
            e.Handled = true;
            System.Windows.Application.Current.Shutdown((int)AGAppExitCode.ExitCode.ExceptionEror);
        }

        /// <summary>
        /// Each recognised option ORs a flag into WinGAEBGlobals.AppArgs. An option that takes a
        /// value reads e.Args[i + 1] and skips it with i++. Example: "lv.x83 -a ang.x84 -v p.xml
        /// -h" gives FileToOpen lv.x83, AdditionalFileToOpen ang.x84, ProtocolFileToCreate p.xml,
        /// and the VerifyFile and WriteHtmlProtocol flags.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // We'll do Initialization here
            WinGAEBGlobals.InitGlobals();

            // Only the first argument can name the main file. When it looks like an option, the
            // field stays null, and File.Exists(null) later returns false, so a batch mode reports
            // InputFileNotExist.
            if (e.Args.Length > 0)
            {
                _fileToOpen = e.Args[0];
                if (_fileToOpen.StartsWith("-") || _fileToOpen.StartsWith("/"))
                {
                    _fileToOpen = null;
                }
            }

            
            // The loop starts at 0, so the main file name is visited as well. It matches no
            // option, and at that point VerifyFile cannot be set yet, so it is passed over.
            for (int i = 0; i < e.Args.Count(); i++)
            {
                String arg = e.Args[i];
                WinGAEBGlobals.FileLog.Log(LogLevel.Blather, "Arguments", arg);

                // An option that expects a value but comes last makes e.Args[i + 1] throw. The
                // catch below then requests shutdown with exit code 6.
                try
                {
                    if (arg == "-p" || arg == "/p")
                    {
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.PrintDocument;
                    }
                    else if (arg == "-?" || arg == "/?" || arg == "--help")
                    {
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.Usage;
                    }
                    else if (arg == "-r" || arg == "/r")
                    {
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.ReadOnly;
                    }
                    else if (arg == "-a" || arg == "/a")
                    {
                        _additionalFileToOpen = e.Args[i + 1];
                        i++;
                    }
                    else if (arg == "-i" || arg == "/i")
                    {
                        // -i behaves like -a and also sets FixedX84Name.
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.FixedX84Name;
                        _additionalFileToOpen = e.Args[i + 1];
                        i++;
                    }
                    else if (arg == "-v" || arg == "/v")
                    {
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.VerifyFile;
                        _protocolFileToCreate = e.Args[i + 1];
                        i++;
                    }
                    else if (arg == "-h" || arg == "/h")
                    {
                        // This flag only changes how the protocol is saved: the -v protocol in
                        // VerifyFile, and the merge protocol in MergeOrders.
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.WriteHtmlProtocol;
                    }
                    else if (arg == "-hn" || arg == "/hn")
                    {
                        // -hn sets WriteHtmlProtocol together with NoHyperlinks.
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.WriteHtmlProtocol;
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.NoHyperlinks;
                    }
                    else if (arg == "-k" || arg == "/k")
                    {
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.License;
                        _commandLineLicense = e.Args[i + 1];
                        i++;
                    }
                    else if (arg == "-s" || arg == "/s")
                    {
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.Silent;
                    }
                    else if (arg == "-t" || arg == "/t" || arg == "--to_xls")
                    {
                        // Selects ConvertToTxt, which writes a CSV file, not a spreadsheet file.
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.ConvertToTxt;
                    }
                    else if (arg == "-o" || arg == "--order" || arg == "-4" || arg == "--to_x84")
                    {
                        // Only dash spellings are accepted here; "/o" is not recognised. All four
                        // spellings share one flag and one output field.
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.ConvertToOrder;
                        _resultFileToCreate = e.Args[i + 1];
                        i++;
                    }
                    else if (arg == "-6" || arg == "--reduce8686")
                    {
                        // -6 selects MergeOrders, which combines the two loaded files into one
                        // result file.
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.MergeOrders;
                        _resultFileToCreate = e.Args[i + 1];
                        i++;
                    }
                    else if (arg == "-z" || arg == "/z")
                    {
                        // -z takes no value. It makes VerifyFile write an extra reduced copy and
                        // makes ConvertToOrder use the reduced writers.
                        WinGAEBGlobals.AppArgs |= ApplicationArguments.ReduceFile;
                    }
                    else if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.VerifyFile))
                    {
                        App.Usage();
                        System.Windows.Application.Current.Shutdown(6);
                    }
                }
                catch
                {
                    System.Windows.Application.Current.Shutdown(6);
                }
            }
        }

        public String FileToOpen
        {
            get { return _fileToOpen; }
        }

        public String AdditionalFileToOpen
        {
            get { return _additionalFileToOpen; }
        }

        public String ResultFileToCreate
        {
            get { return _resultFileToCreate; }
        }

        public String ProtocolFileToCreate
        {
            get { return _protocolFileToCreate; }
        }

        public String CommandLineLicense
        {
            get { return _commandLineLicense; }
        }

        /// <summary>
        /// base.OnStartup raises Startup first, so the flags are parsed before the chain below
        /// reads them. When several mode flags are set, only the first match runs, in this order:
        /// Usage, ConvertToTxt, ConvertToOrder, MergeOrders, VerifyFile, ReadOnly. For example, "-v
        /// p.xml -o a.x86" runs ConvertToOrder and writes no protocol.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.Usage))
            {
                // Attaches to the calling console so that the help text printed by Usage is
                // visible there.
                bool attached = AttachConsole(-1);
                
                App.Usage();
                // Sends an Enter keystroke only when console output was attached; the other batch
                // modes repeat this before they shut down.
                if (attached)
                    SendKeys.SendWait("{ENTER}");
            }
            else if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.ConvertToTxt))
            {
                ConvertToTxt();
            }
            else if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.ConvertToOrder))
            {
                ConvertToOrder();
            }
            else if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.MergeOrders))
            {
                MergeOrders();
            }
            else if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.VerifyFile))
            {
                VerifyFile();
            }
            else if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.ReadOnly))
            {
                try
                {
                    // In read-only mode the window opens only when the main file exists. Otherwise
                    // the run ends with InputFileNotExist and no window is shown.
                    int exitCode = (int)AGAppExitCode.ExitCode.NormalEnd;

                    string fileToOpen = ((App)System.Windows.Application.Current).FileToOpen;
                    if (!(File.Exists(fileToOpen)))
                    {
                        exitCode = (int)AGAppExitCode.ExitCode.InputFileNotExist;
                    }
                    else
                    {
                        WinGAEBMainWindow window = new WinGAEBMainWindow();
                        // ShowDialog blocks until the window closes, so Shutdown runs only after
                        // the user has finished.
                        window.ShowDialog();
                    }

                    Shutdown(exitCode);
                }
                catch (Exception ex)
                {
                    Shutdown((int)AGAppExitCode.ExitCode.ExceptionEror);
                }
            }
            else
            {
                // Default interactive mode: it blocks until the main window is closed.
                new WinGAEBMainWindow().ShowDialog();
            }
            // Reached after every branch, including the batch modes that have already requested
            // shutdown with their own exit code.
            Shutdown((int)AGAppExitCode.ExitCode.NormalEnd);
        }

        /// <summary>
        /// Loads the main file and, when given, the additional file, then saves their load
        /// statistics as the protocol. When -z is set, it also writes a reduced copy of the loaded
        /// data. For an HTML protocol it copies the logo and flag images next to the protocol.
        /// </summary>
        public void VerifyFile() // protocolFileToCreate
        {
            try
            {
                bool attached = AttachConsole(-1);

                int exitCode = (int)AGAppExitCode.ExitCode.NormalEnd;
                // The extension starts as the main file's extension and is replaced by the
                // additional file's extension when that file exists. The reduced copy takes the
                // final extension. Example: lv.x83 plus ang.x84 with "-v out/p.xml -z" gives
                // out/p.reduced.x84.
                string ext = "";
                string fileToOpen = ((App)System.Windows.Application.Current).FileToOpen;

                if (!(File.Exists(fileToOpen)))
                {
                    exitCode = (int)AGAppExitCode.ExitCode.InputFileNotExist;
                }
                else
                {
                    ext = Path.GetExtension(fileToOpen);
                    string additionalFileToOpen = ((App)System.Windows.Application.Current).AdditionalFileToOpen;
                    if (!string.IsNullOrEmpty(additionalFileToOpen))
                    {
                        if (!(File.Exists(additionalFileToOpen)))
                        {
                            // Code 3 means the offer file is missing. Processing continues with
                            // OpenFile, and this code stands unless saving the protocol fails
                            // later.
                            exitCode = 3;
                        }
                        else
                        {
                            ext = Path.GetExtension(additionalFileToOpen);
                        }
                    }

                    WinGAEBMainWindow window = new WinGAEBMainWindow();
                    LoadStatistics.LoadStatistics result = window.OpenFile(fileToOpen, additionalFileToOpen, false, true);

                    // When a license can be read from the vendor block, the current key's
                    // identifier is written into the protocol header as the licensee.
                    if (window.ReadLicenseFromVendorBlock(false, null))
                    {
                        result.GaebLoadStatisticsInfo.Licensee = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
                    }

                    // Fallback protocol path in the program's temp folder, used when the -v value
                    // is empty.
                    string protocolFile = WinGAEBGlobals.WINGAEB_TEMP_PATH + "\\WingaebStatistics.xml";
                    string pathToSaveLogo = null;
                    string reducedFile = null;
                    FileInfo pFileInfo = null;

                    if (!String.IsNullOrEmpty(ProtocolFileToCreate))
                    {
                        protocolFile = ProtocolFileToCreate;
                        pFileInfo = new FileInfo(protocolFile);
                        // The images for the HTML protocol are placed in the protocol's directory,
                        // so the HTML file finds them beside itself.
                        pathToSaveLogo = Path.Combine(pFileInfo.Directory.ToString(), "GaebLoadStatisticsLogo.png");

                        if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.ReduceFile))
                            reducedFile = Path.Combine(pFileInfo.Directory.ToString(), Path.GetFileNameWithoutExtension(ProtocolFileToCreate) + ".reduced" + ext);
                    }

                    if (result != null)
                    {
                        // The Plus license decides whether the extended statistics are written.
                        if (WinGAEBGlobals.CopyProtection.Plus)
                            result.WritePlusStatistics = true;
                        else
                            result.WritePlusStatistics = false;

                        // The additional-file data section is written only when an additional file
                        // was named.
                        if (string.IsNullOrEmpty(additionalFileToOpen))
                            result.Write84Data = false;
                        else
                            result.Write84Data = true;

                        Exception savingException = null;

                        bool htmlProtocol = WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.WriteHtmlProtocol);

                        // SaveToFile reports failure through savingException instead of throwing.
                        // That value is checked only after the reduced copy and the images have
                        // been written.
                        result.SaveToFile(protocolFile, htmlProtocol, out savingException);

                        if (!string.IsNullOrEmpty(reducedFile))
                        {
                            LoadStatistics.LoadStatistics dummy = new LoadStatistics.LoadStatistics();

                            // The end of the name picks the writer. A name ending in "4" uses the
                            // reduced X84 writer, a name ending in "31" uses SaveX31ToFile, and
                            // any other name uses the reduced XML writer. A fresh statistics
                            // object is passed in because the protocol has already been saved.
                            if (reducedFile.EndsWith("4"))
                            {
                                window.XMLHandler.SaveReducedX84ToFile(reducedFile, dummy);
                            }
                            else
                            {
                                if (reducedFile.EndsWith("31"))
                                {
                                    string ns = null;
                                    window.XMLHandler.SaveX31ToFile(reducedFile, ref ns);
                                }
                                else
                                {
                                    window.XMLHandler.SaveReducedXMLToFile(reducedFile, dummy, false);
                                }
                            }
                        }

                        if (pathToSaveLogo != null)
                        {
                            // Images are copied only for an HTML protocol with an explicit -v
                            // path, and existing files are overwritten. The variable
                            // pathToSaveLogo is reused as the target for each of the three files.
                            if (htmlProtocol)
                            {
                                // Copy the LoadStatistics logo
                                string sourceFile = Path.Combine(LoadStatistics.tGaebLoadStatistics.AssemblyPath, "GaebLoadStatisticsLogo.png");
                                File.Copy(sourceFile, pathToSaveLogo, true);

                                // Copy the plus flag
                                sourceFile = Path.Combine(LoadStatistics.tGaebLoadStatistics.AssemblyPath, "plus.png");
                                pathToSaveLogo = Path.Combine(pFileInfo.Directory.ToString(), "plus.png");
                                File.Copy(sourceFile, pathToSaveLogo, true);

                                // Copy the minus flag
                                sourceFile = Path.Combine(LoadStatistics.tGaebLoadStatistics.AssemblyPath, "minus.png");
                                pathToSaveLogo = Path.Combine(pFileInfo.Directory.ToString(), "minus.png");
                                File.Copy(sourceFile, pathToSaveLogo, true);
                            }
                        }

                        if (savingException != null)
                        {
                            exitCode = (int)AGAppExitCode.ExitCode.OutputFileNotPossible;
                        }
                    }
                }

                if (attached)
                    SendKeys.SendWait("{ENTER}");
                Shutdown(exitCode);
            }
            catch
            {
                Shutdown((int)AGAppExitCode.ExitCode.ExceptionEror);
            }
        }

        /// <summary>
        /// Exports the loaded data to a CSV file. When the additional file exists, the offer's
        /// columns go to "&lt;offer&gt;.csv"; otherwise the main file's columns go to "&lt;main
        /// file&gt;.csv". A valid license is required, and without one a short error text is
        /// written into the target file instead.
        /// </summary>
        public void ConvertToTxt()
        {
            try
            {
                bool attached = AttachConsole(-1);

                bool postKalk = false;
                int exitCode = (int)AGAppExitCode.ExitCode.NormalEnd;

                string fileToOpen = ((App)System.Windows.Application.Current).FileToOpen;
                if (!(File.Exists(fileToOpen)))
                {
                    exitCode = (int)AGAppExitCode.ExitCode.InputFileNotExist;
                }
                else
                {
                    string additionalFileToOpen = ((App)System.Windows.Application.Current).AdditionalFileToOpen;
                    if (!string.IsNullOrEmpty(additionalFileToOpen))
                    {
                        if (!(File.Exists(additionalFileToOpen)))
                        {
                            exitCode = 3;
                        }
                        else
                        {
                            // The offer export is chosen only when the additional file exists. If
                            // it is missing, the code is 3 and the export falls back to the main
                            // file.
                            postKalk = true;
                        }
                    }

                    WinGAEBMainWindow window = new WinGAEBMainWindow();
                    LoadStatistics.LoadStatistics loadStatistics = null;

                    window.OpenFile(fileToOpen, additionalFileToOpen, false, true);

                    Exception savingException = null;
                    string csvFile = null;
                    ExportType exportType;

                    if (postKalk)
                    {
                        csvFile = additionalFileToOpen + ".csv";
                        // The offer column set leaves out the text columns (Kurztext, Langtext,
                        // Vorbemerkungen, Nachspann). It adds Nachlass, Bieterangabe,
                        // Bieterkommentar and the offer header data.
                        exportType = ExportType.OZ
                                    | ExportType.Typ
                                    | ExportType.Menge
                                    | ExportType.Einheit
                                    | ExportType.Einheitspreis
                                    | ExportType.EinheitspreisAnteil
                                    | ExportType.Gesamtpreis
                                    | ExportType.Nachlass
                                    | ExportType.Bieterangabe
                                    | ExportType.Bieterkommentar
                                    | ExportType.KopfdatenAngebot
                        ;
                    }
                    else
                    {
                        csvFile = fileToOpen + ".csv";
                        exportType = ExportType.OZ
                                    | ExportType.Typ
                                    | ExportType.Kurztext
                                    | ExportType.Menge
                                    | ExportType.Einheit
                                    | ExportType.Einheitspreis
                                    | ExportType.EinheitspreisAnteil
                                    | ExportType.Gesamtpreis
                                    | ExportType.Langtext
                                    | ExportType.Vorbemerkungen
                                    | ExportType.Nachspann
                                    | ExportType.KopfdatenAusschreibung
                        ;
                    }

                    if (!string.IsNullOrEmpty(csvFile))
                    {
                        // evtl. getrennte Einzellizenz-Prüfung für Preisspiegel
                        bool lizensiert = false;
                        try
                        {
                            // Checks the -k key for the F_EXCEL_PS feature. Any exception while
                            // building or checking the key leaves lizensiert false.
                            LicenseKey cl = new LicenseKey(_commandLineLicense, null, true);
                            lizensiert = cl.ValidLicense && cl.TimeLimitCheck() && cl.IsFeatureLicensed(FeatureCode.F_EXCEL_PS);
                        }
                        catch (Exception ex)
                        {

                        }

                        // Either the installed copy protection with Preisspiegel or a qualifying
                        // -k key is enough to export.
                        if (WinGAEBGlobals.CopyProtection.Preisspiegel || lizensiert)
                        {
                            window.XMLHandler.ExcelExport(csvFile, exportType, false, false, out loadStatistics);
                        }
                        else
                        {
                            exitCode = (int)AGAppExitCode.ExitCode.LicenseProblem;
                            // When the license check fails, the target file receives "ERROR 5
                            // LicenseProblem", so a caller that reads only the output file also
                            // sees the failure.
                            WriteTextFile(csvFile, "ERROR 5 LicenseProblem");

                        }
                        if (savingException != null)
                        {
                            exitCode = (int)AGAppExitCode.ExitCode.OutputFileNotPossible;
                        }
                    }
                }

                if (attached)
                    SendKeys.SendWait("{ENTER}");
                Shutdown(exitCode);
            }
            catch
            {
                Shutdown((int)AGAppExitCode.ExitCode.ExceptionEror);
            }
        }

        /// <summary>
        /// Turns the loaded pair of files into an X84 or X86 result file. The output path comes
        /// from the option value, or else from the additional file's name. The write needs a
        /// license granting both fixed offer submission and validation.
        /// </summary>
        public void ConvertToOrder() // resultFileToCreate
        {
            try
            {
                bool attached = AttachConsole(-1);

                int exitCode = (int)AGAppExitCode.ExitCode.NormalEnd;
                string fileToOpen = ((App)System.Windows.Application.Current).FileToOpen;
                string resultFile = null;

                if (!(File.Exists(fileToOpen)))
                {
                    exitCode = (int)AGAppExitCode.ExitCode.InputFileNotExist;
                }
                else
                {
                    string additionalFileToOpen = ((App)System.Windows.Application.Current).AdditionalFileToOpen;
                    if (!string.IsNullOrEmpty(additionalFileToOpen))
                    {
                        if (!(File.Exists(additionalFileToOpen)))
                        {
                            exitCode = 3;
                        }
                    }

                    if (!string.IsNullOrEmpty(ResultFileToCreate))
                    {
                        resultFile = ResultFileToCreate;
                    }
                    else
                    {
                        // Fallback path used when the option value is empty: the additional file
                        // name plus ".x86", for example "ang.x84" becomes "ang.x84.x86".
                        resultFile = additionalFileToOpen + ".x86";
                    }

                    WinGAEBMainWindow window = new WinGAEBMainWindow();
                    LoadStatistics.LoadStatistics loadStatistics = null;
                    window.OpenFile(fileToOpen, additionalFileToOpen, false, true);

                    Exception savingException = null;

                    if (!string.IsNullOrEmpty(resultFile))
                    {
                        // evtl. getrennte Einzellizenz-Prüfung für Angebotsabgabe
                        bool lizensiert = false;
                        try
                        {
                            LicenseKey cl = new LicenseKey(_commandLineLicense, null, true);
                            // The -k key must be valid, within its time limit, pass the version
                            // check, and license both F_AG_FEST and F_VALIDIERUNG. The installed
                            // copy protection must have both FixedAG and Validate.
                            lizensiert = cl.ValidLicense && cl.TimeLimitCheck() && cl.VersionCheck()
                                    && cl.IsFeatureLicensed(FeatureCode.F_AG_FEST)
                                    && cl.IsFeatureLicensed(FeatureCode.F_VALIDIERUNG);
                        }
                        catch (Exception ex)
                        {

                        }

                        if ((WinGAEBGlobals.CopyProtection.FixedAG && WinGAEBGlobals.CopyProtection.Validate) || lizensiert)
                        {
                            // A name ending in "4" gets X84 output and any other name gets X86
                            // output; -z switches each to its reduced writer. Example:
                            // "auftrag.x86" goes to SaveX86ToFile, while "angebot.x84" with -z
                            // goes to SaveReducedX84ToFile.
                            if (resultFile.EndsWith("4"))
                            {
                                if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.ReduceFile))
                                    window.XMLHandler.SaveReducedX84ToFile(resultFile, loadStatistics);
                                else
                                    window.XMLHandler.SaveX84ToFile(resultFile, false, true);
                            }
                            else
                            {
                                if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.ReduceFile))
                                    window.XMLHandler.SaveReducedXMLToFile(resultFile, loadStatistics, true);
                                else
                                    window.XMLHandler.SaveX86ToFile(resultFile, loadStatistics, true);
                            }
                        }
                        else
                        {
                            exitCode = (int)AGAppExitCode.ExitCode.LicenseProblem;
                            WriteTextFile(resultFile, "ERROR 5 LicenseProblem");
                        }

                        if (savingException != null)
                        {
                            exitCode = (int)AGAppExitCode.ExitCode.OutputFileNotPossible;
                        }
                    }
                }

                if (attached)
                    SendKeys.SendWait("{ENTER}");
                Shutdown(exitCode);
            }
            catch
            {
                Shutdown((int)AGAppExitCode.ExitCode.ExceptionEror);
            }
        }

        /// <summary>
        /// Reads both files as text and merges them with C_GaebXml86And86ToReducedX86 into one
        /// reduced X86 text. It writes that text as UTF-8 when the merge had no fatal errors and
        /// the license check passes. When -v was also given, it saves the merge's load statistics
        /// as the protocol.
        /// </summary>
        public void MergeOrders() // resultFileToCreate
        {
            try
            {
                bool attached = AttachConsole(-1);

                int exitCode = (int)AGAppExitCode.ExitCode.NormalEnd;
                string fileToOpen = ((App)System.Windows.Application.Current).FileToOpen;
                string resultFile = null;
                Exception e = null;

                if (!(File.Exists(fileToOpen)))
                {
                    exitCode = (int)AGAppExitCode.ExitCode.InputFileNotExist;
                }
                else
                {
                    string additionalFileToOpen = ((App)System.Windows.Application.Current).AdditionalFileToOpen;
                    if (!string.IsNullOrEmpty(additionalFileToOpen))
                    {
                        if (!(File.Exists(additionalFileToOpen)))
                        {
                            exitCode = 3;
                        }
                    }

                    if (!string.IsNullOrEmpty(ResultFileToCreate))
                    {
                        resultFile = ResultFileToCreate;
                    }
                    else
                    {
                        resultFile = additionalFileToOpen + ".x86";
                    }

                    try
                    {
                        WinGAEBMainWindow window = new WinGAEBMainWindow();

                        string origGaebContent = null;
                        string angebGaebContent = null;
                        string reducedX86 = null;

                        // Both files are read completely before merging. If AdditionalFileToOpen
                        // is null, File.OpenText throws, and the inner catch requests
                        // ExceptionEror.
                        using (StreamReader sakdReader = System.IO.File.OpenText(fileToOpen))
                        using (StreamReader bakdReader = System.IO.File.OpenText(additionalFileToOpen))
                        {
                            origGaebContent = sakdReader.ReadToEnd();
                            angebGaebContent = bakdReader.ReadToEnd();
                        }

                        reducedX86 = window.XMLHandler.C_GaebXml86And86ToReducedX86(origGaebContent, angebGaebContent);
                        // The load statistics filled by the merge decide the outcome: fatal errors
                        // mean nothing is written and the code is OutputFileNotPossible.
                        if (!window.XMLHandler.GetLoadStatistics().HasFatalErrors())
                        {
                            if (!string.IsNullOrEmpty(resultFile))
                            {
                                // evtl. getrennte Einzellizenz-Prüfung für Angebotsabgabe
                                bool lizensiert = false;
                                try
                                {
                                    LicenseKey cl = new LicenseKey(_commandLineLicense, null, true);
                                    lizensiert = cl.ValidLicense && cl.TimeLimitCheck() && cl.VersionCheck()
                                            && cl.IsFeatureLicensed(FeatureCode.F_AG_FEST)
                                            && cl.IsFeatureLicensed(FeatureCode.F_VALIDIERUNG);
                                }
                                catch (Exception ex)
                                {

                                }

                                // Same license rule as ConvertToOrder. When neither side
                                // qualifies, no file is written and the exit code is left as it
                                // was.
                                if ((WinGAEBGlobals.CopyProtection.FixedAG && WinGAEBGlobals.CopyProtection.Validate) || lizensiert)
                                {
                                    using (System.IO.Stream fileStream = new FileStream(resultFile, FileMode.Create))
                                    using (StreamWriter writer = new StreamWriter(fileStream, Encoding.UTF8))
                                    {

                                        // WriteLine adds a line break after the merged text. A
                                        // StreamWriter with Encoding.UTF8 also writes a byte order
                                        // mark at the start.
                                        writer.WriteLine(reducedX86);
                                        writer.Close();
                                    }
                                }

                                if (e != null)
                                {
                                    exitCode = (int)AGAppExitCode.ExitCode.OutputFileNotPossible;
                                }
                            }
                            else
                            {
                                exitCode = (int)AGAppExitCode.ExitCode.OutputFileNotPossible;
                            }
                        }
                        else
                        {
                            exitCode = (int)AGAppExitCode.ExitCode.OutputFileNotPossible;
                        }


                        // -v is honoured here because the MergeOrders branch comes before
                        // VerifyFile in OnStartup, so the merge statistics become the protocol. A
                        // save failure is reported through e.
                        if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.VerifyFile))
                        {
                            if (!string.IsNullOrEmpty(ProtocolFileToCreate))
                            {
                                bool htmlProtocol = WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.WriteHtmlProtocol);

                                window.XMLHandler.GetLoadStatistics().SaveToFile(ProtocolFileToCreate, htmlProtocol, out e);

                                if (e != null)
                                {
                                    exitCode = (int)AGAppExitCode.ExitCode.OutputFileNotPossible;
                                }
                            }
                        }
                    }
                    catch
                    {
                        Shutdown((int)AGAppExitCode.ExitCode.ExceptionEror);
                    }
                }

                if (attached)
                    SendKeys.SendWait("{ENTER}");
                Shutdown(exitCode);
            }
            catch
            {
                Shutdown((int)AGAppExitCode.ExitCode.ExceptionEror);
            }
        }

        /// <summary>
        /// Prints the German help text, with the version taken from the executing assembly, to
        /// whatever console is attached. Without an attached console, nothing is visible.
        /// </summary>
        public static void Usage()
        {
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            Console.WriteLine();
            Console.WriteLine("wingaeb xml " + version);
            Console.WriteLine("Aufruf:");
            Console.WriteLine(); 
            Console.WriteLine("wingaebx [LV-Datei] ([-a Angebot]|[-i Angebot]) [-v Protokoll.xml|-o/--order Auftrag|-t/--to_xls|-4/--to_x84] [-k Lizenz] [Optionen]");
            Console.WriteLine("");
            Console.WriteLine("mögliche Optionen: -p -r -h -s");
            Console.WriteLine("-r (readonly) öffnet <LV-Datei> [und ggf. Angebotsdatei] schreibgeschützt (keine Eingaben möglich).");
            Console.WriteLine("-p (print) öffnet <LV-Datei> [und ggf. Angebotsdatei] und startet automatisch den Druck (Druckdialoge möglich)"); 
            Console.WriteLine("-s (silent) unterdrückt die Anzeige des Ladeprotokolls");
            Console.WriteLine("-h (HTML) nur zusammen -v möglich. [Protokoll.xml] wird zusätzlich in HTML aufbereitet und im gleichen Verzeichnis abgelegt.");
            Console.WriteLine("-k Lizenz: für die Ausführung wird <Lizenz> als Lizenzschlüssel vewendet");
            Console.WriteLine("-? zeigt diesen Hilfetext");
            Console.WriteLine("");
            Console.WriteLine("Aufruf des interaktiven Programms:");
            Console.WriteLine("<wingaebx LV-Datei> öffnet ein GAEB-LV (*.x81/82/83/85/86 / *.d81/82/83/85/86)");
            Console.WriteLine("<wingaebx Anfrage -a Angebot> öffnet eine Anfrage (.x83/.d83) und ein Angebot (.x84/.d84/.txt/.csv)");
            Console.WriteLine("<wingaebx Anfrage -i Angebot> öffnet eine Anfrage (.x83/.d83) und ein Angebot (.x84/.d84/.txt/.csv)");
            Console.WriteLine(" (die Angebotsdatei wird mit -i ggf. neu angelegt, ihr Name kann nicht geändert werden)");            
            Console.WriteLine();
            
            Console.WriteLine("Aufrufe im Hintergrund (ohne Programmfenster):");
            Console.WriteLine("<wingaebx LV-Datei -v Protokoll.xml -k Lizenz> lädt <LV-Datei> und erzeugt ein Validierungsprotokoll <Protokoll.xml>");
            Console.WriteLine("<wingaebx Anfrage -a Angebot -v Protokoll.xml -h> lädt <Anfrage> und <Angebot> und erzeugt ein Validierungsprotokoll des Angebots");
            Console.WriteLine(" zusätzlich zu <Protokoll.xml> wird eine HTML-Aufbereitung als <Protokoll.html> abgelegt"); 
            Console.WriteLine();
            Console.WriteLine("<wingaebx LV-Datei -t/--to_xls -k Lizenz> lädt <LV-Datei> und konvertiert nach <LV-Datei.csv>");
            Console.WriteLine("<wingaebx Anfrage -a Angebot -t/--to_xls> lädt <Anfrage> und <Angebot> und konvertiert das Angebot nach <Angebot.csv>");
            Console.WriteLine(); 
            Console.WriteLine("<wingaebx.exe Anfrage -a Angebot -o/--order Auftrag.x86] lädt Anfrage und Angebot und erzeugt daraus <Auftrag.x86>");
            Console.WriteLine();
            Console.WriteLine("<wingaebx.exe Anfrage -a Angebot -4/--to_x84 Angebot.x84] lädt Anfrage und Angebot und erzeugt daraus <Angebot.x84>");
            Console.WriteLine(" (-4/--to_x84 wandelt insbes. auch Angebote im Textformat .csv/.txt in GAEB XML x84)");

            Console.WriteLine();
            // These return codes describe the Shutdown codes used by the batch modes. Code 3 is
            // set directly as a literal in those modes.
            Console.WriteLine("Die folgenden Returncodes (%ERRORLEVEL%) sind möglich:");
            Console.WriteLine("0 = Ok");
            Console.WriteLine("1 = Exception (Programmabbruch)");
            Console.WriteLine("2 = LV-Datei existiert nicht oder kann nicht geöffnet werden");
            Console.WriteLine("3 = Angebotsdatei existiert nicht oder kann nicht geöffnet werden");
            Console.WriteLine("4 = Problem beim Schreiben der Protokolldatei / Zieldatei");
            Console.WriteLine("5 = Lizenzproblem (keine oder keine ausreichende Lizenz vorhanden)");
            Console.WriteLine();
        }

        /// <summary>
        /// Creates or overwrites the file and writes the content plus a line break as UTF-16
        /// (Encoding.Unicode) with a byte order mark. Batch modes use it for their license error
        /// marker.
        /// </summary>
        public static void WriteTextFile(string fileName, string content)
        {
            using (System.IO.Stream stream = System.IO.File.Create(fileName))
            {
                using (StreamWriter writer = new StreamWriter(stream, Encoding.Unicode))
                {

                    writer.WriteLine(content);
                    writer.Close();
                }
                stream.Close();
            }
        }

    }
}
