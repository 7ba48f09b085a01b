/*
 * Runs a command-line front end that turns arguments into a flag set and file paths, checks a
 * license, and drives a GAEB XML handler to read one or two exchange files, write a reduced XML
 * result, and optionally write statistics protocols. Main calls Application_Startup first, which
 * fills the private fields. It then creates the handler, runs at most one processing mode, and
 * runs the statistics writers, which read whatever state that mode left in the same handler. Each
 * processing method looks for a license embedded in the first input before trying the -k key. It
 * reads files with an encoding taken from their XML declaration and maps failures to ReturnCodes
 * values, which become the process exit code.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using GaebXmlData;
using WinGAEB;
using WinGAEB.CopyProtection;
using WinGAEB.Tools;

namespace WinGAEBConsole
{
    /// <summary>
    /// Bits are combined with |= while parsing, so several can be set at once. Main tests them with
    /// HasFlag and gives the reduce bits a fixed priority, so -x and -4 given together run only the
    /// reduce8x path.
    /// </summary>
    [Flags]
    public enum ApplicationArguments
    {
        NoArguments = 0,
        Usage = 0x00000001,
        reduce8x = 0x00000002,
        reduce8384 = 0x00000004,
        reduce8631 = 0x00000008,
        reduce8686 = 0x00000010,
        /// <summary>
        /// The verification bits sit apart from the reduce bits, so they combine with any reduce
        /// mode and are handled after it in Main.
        /// </summary>
        VerifyFile = 0x00000100,
        OldVerifyFile = 0x00000200,
        /// <summary>
        /// Set by -k; the key text itself goes to _commandLineLicense, which LoadLicense falls back
        /// to.
        /// </summary>
        License = 0x00000400,
        SomethingElse = 0x00000800,
    }

    /// <summary>
    /// The integer values are the process exit codes returned by Main and listed in the Usage help
    /// text, e.g. 5 when no license or an insufficient one is present.
    /// </summary>
    public enum ReturnCodes
    {
        Ok = 0,
        /// <summary>
        /// Returned for any caught exception and for a failed file read.
        /// </summary>
        Ecxeption = 1,
        File1NotFound = 2,
        File2NotFound = 3,
        OutputProblem = 4,
        LicenseProblem = 5,
        ParameterProblem = 6,
    }

    public class Program
    {
        /// <summary>
        /// Result of LoadLicenseString; its callers only distinguish valid from every other value.
        /// </summary>
        public enum LicenseStatus
        {
            unknown,
            valid,
            invalid,
            timeLimitFailed,
            versionCheckFailed
        }

        /// <summary>
        /// Holds the raw first argument, or null when that argument starts with - or /. Paths are
        /// resolved only when passed to a method, and SaveLoadStatistics records this raw form.
        /// </summary>
        private string _fileToOpen;
        /// <summary>
        /// Set by -a. Null means single-file reading in Main, and it makes every two-file reduce
        /// mode report File2NotFound, because ResolveInputFileName(null) returns null and
        /// File.Exists(null) is false.
        /// </summary>
        private string _additionalFileToOpen;
        /// <summary>
        /// Shared target of all four reduce options; when several are given, the last value on the
        /// command line wins.
        /// </summary>
        private string _resultFileToCreate;
        private string _statisticsFileToCreate;
        private string _oldStatisticsFileToCreate;

        /// <summary>
        /// Key text from -k. LoadLicense trims trailing CR/LF from it in place and uses it only
        /// when the input file carries no valid embedded license.
        /// </summary>
        private string _commandLineLicense;
        /// <summary>
        /// Only LoadLicenseString sets this, and only for a valid key, so after a failed load it
        /// still holds any earlier valid key or null.
        /// </summary>
        private LicenseKey _activeLicenseKey;

        private ApplicationArguments _appArgs;
        /// <summary>
        /// Created in Main after argument parsing and before any processing method. Those methods
        /// depend on it, including LoadLicense through GetLicenseFromVendorBlock.
        /// </summary>
        private GAEB_XML_Handler _myDataHandler;

        /// <summary>
        /// Leaves the remaining fields at their defaults; Application_Startup fills them from the
        /// arguments.
        /// </summary>
        public Program()
        {
            _fileToOpen = null;
            _additionalFileToOpen = null;
            _appArgs = ApplicationArguments.NoArguments;
        }

        static int Main(string[] args)
        {
            var myApp = new Program();
            // A parse error code becomes the starting result. It is replaced only by a non-zero
            // result of the processing step or, while still zero, by a failing statistics writer.
            var returnCode = myApp.Application_Startup(args);

            // With the Usage flag no file is processed and the parse result is returned, e.g. 0
            // for a bare -? or for no arguments at all.
            if (myApp._appArgs.HasFlag(ApplicationArguments.Usage))
                Usage();
            else
            {
                // Must exist before any processing or statistics call, because all of them work on
                // this handler.
                myApp._myDataHandler = new GAEB_XML_Handler();

                // rc keeps each step's own code, so a zero result from a step does not erase a
                // parse error already in returnCode.
                int rc = 0;
                // Only the first matching reduce flag in the order 8x, 8384, 8631, 8686 runs.
                // Without any of them the file or files are just read, so the statistics writers
                // below have data.
                if (myApp._appArgs.HasFlag(ApplicationArguments.reduce8x))
                {
                    // The output path also goes through ResolveInputFileName, so a relative name
                    // is placed under the current directory.
                    rc = myApp.GaebXmlToReducedXml(ResolveInputFileName(myApp._fileToOpen), ResolveInputFileName(myApp._resultFileToCreate));
                    if (rc != 0)
                        returnCode = rc;
                }
                else
                    if (myApp._appArgs.HasFlag(ApplicationArguments.reduce8384))
                    {
                        rc = myApp.GaebXml83And84ToReducedX84(ResolveInputFileName(myApp._fileToOpen),
                            ResolveInputFileName(myApp._additionalFileToOpen),
                            ResolveInputFileName(myApp._resultFileToCreate));
                        if (rc != 0)
                            returnCode = rc;
                    }
                    else
                        if (myApp._appArgs.HasFlag(ApplicationArguments.reduce8631))
                        {
                            rc = myApp.GaebXml86And31ToReducedX31(ResolveInputFileName(myApp._fileToOpen),
                                ResolveInputFileName(myApp._additionalFileToOpen),
                                ResolveInputFileName(myApp._resultFileToCreate));
                            if (rc != 0)
                                returnCode = rc;
                        }
                        else
                            if (myApp._appArgs.HasFlag(ApplicationArguments.reduce8686))
                            {
                                rc = myApp.GaebXml86And86ToReducedX86(ResolveInputFileName(myApp._fileToOpen),
                                    ResolveInputFileName(myApp._additionalFileToOpen),
                                    ResolveInputFileName(myApp._resultFileToCreate));
                                if (rc != 0)
                                    returnCode = rc;
                            }
                            else
                                if (!String.IsNullOrEmpty(myApp._fileToOpen))
                                {
                                    // Without -a the single file is loaded. With it, the second
                                    // file is loaded as an additional offer and its statistics are
                                    // merged into those of the first.
                                    if (String.IsNullOrEmpty(myApp._additionalFileToOpen))
                                        rc = myApp.ReadOneFile(ResolveInputFileName(myApp._fileToOpen));
                                    else
                                        rc = myApp.ReadTwoFiles(ResolveInputFileName(myApp._fileToOpen), ResolveInputFileName(myApp._additionalFileToOpen));

                                    if (rc != 0)
                                        returnCode = rc;
                                }
                                else
                                {
                                    // No reduce mode and no input file is a misuse: help is
                                    // printed and 6 is returned at once, skipping both statistics
                                    // writers.
                                    Usage();
                                    return (int)ReturnCodes.ParameterProblem;
                                }

                // Statistics run after the processing step whatever it returned, and describe what
                // it loaded into the handler. Their error counts only if nothing failed earlier: a
                // missing file's 2 stays 2 even when writing the protocol gives 4.
                if (myApp._appArgs.HasFlag(ApplicationArguments.VerifyFile))
                {
                    var rc3 = myApp.SaveLoadStatistics(ResolveInputFileName(myApp._statisticsFileToCreate));
                    if (rc3 != 0 && returnCode == 0)
                        returnCode = rc3;
                }

                if (myApp._appArgs.HasFlag(ApplicationArguments.OldVerifyFile))
                {
                    var rc3 = myApp.SaveOldLoadStatistics(ResolveInputFileName(myApp._oldStatisticsFileToCreate));
                    if (rc3 != 0 && returnCode == 0)
                        returnCode = rc3;
                }
            }
            // Becomes the process exit code.
            return returnCode;
        }

        /// <summary>
        /// Returns 0 or ParameterProblem; it only records options and paths and never touches any
        /// file.
        /// </summary>
        private int Application_Startup(string[] args)
        {
            int returnCode = 0;

            // The first argument is the input file unless it looks like an option. The loop below
            // still visits it, where a plain file name matches no branch and is skipped.
            if (args.Length > 0)
            {
                _fileToOpen = args[0];

                if (_fileToOpen.StartsWith("-")
                    || _fileToOpen.StartsWith("/"))
                    _fileToOpen = null;
            }
            else
            {
                // No arguments at all means help only.
                _appArgs |= ApplicationArguments.Usage;
            }

            // Options with a value read args[i + 1] and skip it with ++i. When such an option
            // comes last, the IndexOutOfRangeException is caught and the result becomes
            // ParameterProblem. The flag set just before stays set and the loop continues.
            for (int i = 0; i < args.Length; i++)
            {
                string oneParameter = args[i];
                // Every raw argument is logged at debug level before it is interpreted.
                WinGAEBGlobals.FileLog.Log(LogLevel.debug, "Arguments", oneParameter);

                try
                {
                    if (oneParameter == "-?" || oneParameter == "/?")
                    {
                        _appArgs |= ApplicationArguments.Usage;
                    }
                    else if (oneParameter == "-a" || oneParameter == "/a")
                    {
                        // /a is accepted as well as -a, whereas the reduce options accept only
                        // their - and -- forms.
                        _additionalFileToOpen = args[i + 1];
                        ++i;
                    }
                    // LV => Result.x8x
                    else if (oneParameter == "-x" || oneParameter == "--reduce8x")
                    {
                        _appArgs |= ApplicationArguments.reduce8x;
                        _resultFileToCreate = args[i + 1];
                        ++i;
                    }
                    // LV => Result.x84
                    else if (oneParameter == "-4" || oneParameter == "--reduce8384")
                    {
                        _appArgs |= ApplicationArguments.reduce8384;
                        _resultFileToCreate = args[i + 1];
                        ++i;
                    }
                    // LV => Result.x31
                    else if (oneParameter == "-1" || oneParameter == "--reduce8631")
                    {
                        _appArgs |= ApplicationArguments.reduce8631;
                        _resultFileToCreate = args[i + 1];
                        ++i;
                    }
                    // LV => Result.x86
                    else if (oneParameter == "-6" || oneParameter == "--reduce8686")
                    {
                        _appArgs |= ApplicationArguments.reduce8686;
                        _resultFileToCreate = args[i + 1];
                        ++i;
                    }
                    else if (oneParameter == "-v" || oneParameter == "/v" || oneParameter == "--validate")
                    {
                        _appArgs |= ApplicationArguments.VerifyFile;
                        _statisticsFileToCreate = args[i + 1];
                        ++i;
                    }
                    else if (oneParameter == "-l" || oneParameter == "--loadstat")
                    {
                        // -l selects the older statistics serialiser; it may be given together
                        // with -v, and each writes its own file.
                        _appArgs |= ApplicationArguments.OldVerifyFile;
                        _oldStatisticsFileToCreate = args[i + 1];
                        ++i;
                    }
                    else if (oneParameter == "-k" || oneParameter == "/k")
                    {
                        _appArgs |= ApplicationArguments.License;
                        _commandLineLicense = args[i + 1];
                        ++i;
                    }
                    else if (_appArgs.HasFlag(ApplicationArguments.VerifyFile))
                    {
                        Usage();
                        returnCode = (int)ReturnCodes.ParameterProblem;
                    }
                }
                catch
                {
                    returnCode = (int)ReturnCodes.ParameterProblem;
                }
            }
            return returnCode;
        }

        //--------------------------------------------------------------------------------------
        // von GAEB_XML_Handler Tests genutzte Methoden
        //--------------------------------------------------------------------------------------
        public int GaebXmlToReducedXml(string inputFileName, string outputFileName)
        {
            // The literal 2 returned below is the File1NotFound value.
            int returnCode = 0;
            if (!File.Exists(inputFileName))
                returnCode = 2;
            else
                try
                {
                    // Lizenzcode-Datei aus der Eingabedatei (Vergabe oder Angebot) auslesen
                    // - falls nicht vorhanden (per Kommandozeile) verwende Kommandozeilen-Lizenz
                    bool issueLicense = false;
                    // The license must load, either embedded or from -k, and must enable
                    // TrialMode_Productive. The && skips the feature check when loading failed, so
                    // an older or null _activeLicenseKey is not consulted.
                    if (LoadLicense(inputFileName) &&
                        _activeLicenseKey.IsFeatureLicensed(FeatureCode.TrialMode_Productive))
                        issueLicense = true;

                    if (issueLicense)
                    {
                        // The extension is passed to the handler with its leading dot, e.g.
                        // ".x83", together with the file text.
                        Exception myException;

                        // InputFileExtension ermitteln
                        var extension = Path.GetExtension(inputFileName);

                        // InputFile lesen
                        var inputFromFile = GetStringFromXmlFile(inputFileName, out myException);

                        // GaebXmlToReducedXml
                        var outputFromFunction = _myDataHandler.C_GaebXmlToReducedXml(inputFromFile, extension);
                        // A read failure yields Ecxeption (1), and in this method so does a failed
                        // save of the result.
                        if (myException != null)
                            returnCode = (int)ReturnCodes.Ecxeption;
                        else
                        {
                            // Ergebnis speichern
                            SaveStringToFile(outputFromFunction, outputFileName, out myException);

                            if (myException != null)
                                returnCode = (int)ReturnCodes.Ecxeption;
                        }
                    }
                    else
                        returnCode = (int)ReturnCodes.LicenseProblem;
                }
                catch
                {
                    // Exceptions thrown by license loading or by the handler also map to 1.
                    returnCode = (int)ReturnCodes.Ecxeption;
                }

            return returnCode;
        }

        public int GaebXml83And84ToReducedX84(string inputFileName1, string inputFileName2, string outputFileName)
        {
            int returnCode = 0;
            // The first file is checked before the second, so if both are missing the result is
            // File1NotFound (2).
            if (!File.Exists(inputFileName1))
                returnCode = (int)ReturnCodes.File1NotFound;
            else if (!File.Exists(inputFileName2))
                returnCode = (int)ReturnCodes.File2NotFound;
            else
                try
                {
                    // Lizenzcode-Datei aus der Eingabedatei (Vergabe oder Angebot) auslesen
                    // - falls nicht vorhanden (per Kommandozeile) verwende Kommandozeilen-Lizenz
                    bool issueLicense = false;
                    // Only the first file is searched for an embedded license; the same key covers
                    // processing of the second.
                    if (LoadLicense(inputFileName1) &&
                        _activeLicenseKey.IsFeatureLicensed(FeatureCode.TrialMode_Productive))
                        issueLicense = true;

                    if (issueLicense)
                    {
                        Exception myException;

                        // inputFile lesen
                        var inputFileLV = GetStringFromXmlFile(inputFileName1, out myException);
                        var inputFileAw = GetStringFromXmlFile(inputFileName2, out myException);

                        // A read failure maps to Ecxeption (1); a failed save of the result maps
                        // to OutputProblem (4).
                        if (myException != null)
                            returnCode = (int)ReturnCodes.Ecxeption;
                        else
                        {
                            // 83And84ToReducedX84
                            var outputForFunction = _myDataHandler.C_GaebXml83And84ToReducedX84(inputFileLV, inputFileAw);

                            // Ergebnis speichern
                            SaveStringToFile(outputForFunction, outputFileName, out myException);
                            if (myException != null)
                                returnCode = (int)ReturnCodes.OutputProblem;
                        }
                    }
                    else
                        returnCode = (int)ReturnCodes.LicenseProblem;
                }
                catch
                {
                    returnCode = (int)ReturnCodes.Ecxeption;
                }

            return returnCode;
        }

        /// <summary>
        /// Same flow as GaebXml83And84ToReducedX84: existence checks, license from the first file,
        /// two reads, one handler call, save. Only the handler call differs.
        /// </summary>
        public int GaebXml86And31ToReducedX31(string inputFileName1, string inputFileName2, string outputFileName)
        {
            int returnCode = 0;
            if (!File.Exists(inputFileName1))
                returnCode = (int)ReturnCodes.File1NotFound;
            else if (!File.Exists(inputFileName2))
                returnCode = (int)ReturnCodes.File2NotFound;
            else
                try
                {
                    // Lizenzcode-Datei aus der Eingabedatei (Vergabe oder Angebot) auslesen
                    // - falls nicht vorhanden (per Kommandozeile) verwende Kommandozeilen-Lizenz
                    bool issueLicense = false;
                    if (LoadLicense(inputFileName1) &&
                        _activeLicenseKey.IsFeatureLicensed(FeatureCode.TrialMode_Productive))
                        issueLicense = true;

                    if (issueLicense)
                    {
                        Exception myException;

                        // inputFile lesen
                        var inputFileLV = GetStringFromXmlFile(inputFileName1, out myException);
                        var inputFileAw = GetStringFromXmlFile(inputFileName2, out myException);

                        if (myException != null)
                            returnCode = (int)ReturnCodes.Ecxeption;
                        else
                        {
                            // 86And31ToReducedX31
                            var outputForFunction = _myDataHandler.C_GaebXml86And31ToReducedX31(inputFileLV, inputFileAw);

                            // Ergebnis speichern
                            SaveStringToFile(outputForFunction, outputFileName, out myException);
                            if (myException != null)
                                returnCode = (int)ReturnCodes.OutputProblem;
                        }
                    }
                    else
                        returnCode = (int)ReturnCodes.LicenseProblem;
                }
                catch
                {
                    returnCode = (int)ReturnCodes.Ecxeption;
                }

            return returnCode;
        }

        /// <summary>
        /// Same flow again, with both files handed to the 86/86 reduction of the handler.
        /// </summary>
        public int GaebXml86And86ToReducedX86(string inputFileName1, string inputFileName2, string outputFileName)
        {
            int returnCode = 0;
            if (!File.Exists(inputFileName1))
                returnCode = (int)ReturnCodes.File1NotFound;
            else if (!File.Exists(inputFileName2))
                returnCode = (int)ReturnCodes.File2NotFound;
            else
                try
                {
                    // Lizenzcode-Datei aus der Eingabedatei (Vergabe oder Angebot) auslesen
                    // - falls nicht vorhanden (per Kommandozeile) verwende Kommandozeilen-Lizenz
                    bool issueLicense = false;
                    if (LoadLicense(inputFileName1) &&
                        _activeLicenseKey.IsFeatureLicensed(FeatureCode.TrialMode_Productive))
                        issueLicense = true;

                    if (issueLicense)
                    {
                        Exception myException;

                        // inputFile lesen
                        var inputFileLV = GetStringFromXmlFile(inputFileName1, out myException);
                        var inputFileAw = GetStringFromXmlFile(inputFileName2, out myException);

                        if (myException != null)
                            returnCode = (int)ReturnCodes.Ecxeption;
                        else
                        {
                            // 86And86ToReducedX86
                            var outputForFunction = _myDataHandler.C_GaebXml86And86ToReducedX86(inputFileLV, inputFileAw);

                            // Ergebnis speichern
                            SaveStringToFile(outputForFunction, outputFileName, out myException);
                            if (myException != null)
                                returnCode = (int)ReturnCodes.OutputProblem;
                        }
                    }
                    else
                        returnCode = (int)ReturnCodes.LicenseProblem;
                }
                catch
                {
                    returnCode = (int)ReturnCodes.Ecxeption;
                }

            return returnCode;
        }

        public int ReadOneFile(string inputFileName)
        {
            int returnCode = 0;
            if (!File.Exists(inputFileName))
                returnCode = (int)ReturnCodes.File1NotFound;
            else
                try
                {
                    // The license result is not checked, so reading proceeds either way. Only a
                    // valid key is installed as CopyProtection.CurrentKey.
                    LoadLicense(inputFileName);
                    Exception myException;
                    var extension = Path.GetExtension(inputFileName);

                    // inputFile lesen
                    var inputFile = GetStringFromXmlFile(inputFileName, out myException);

                    // The parsed data stays in the handler for the statistics writers that Main
                    // calls next.
                    _myDataHandler.C_ReadGaebXmlString(inputFile, extension);
                    if (myException != null)
                        returnCode = (int)ReturnCodes.Ecxeption;
                }
                catch
                {
                    returnCode = (int)ReturnCodes.Ecxeption;
                }

            return returnCode;
        }

        public int ReadTwoFiles(string inputFileName1, string inputFileName2)
        {
            int returnCode = 0;
            if (!File.Exists(inputFileName1))
                returnCode = (int)ReturnCodes.File1NotFound;
            else if (!File.Exists(inputFileName2))
                returnCode = (int)ReturnCodes.File2NotFound;
            else
                try
                {
                    LoadLicense(inputFileName1);
                    Exception myException;

                    var extension = Path.GetExtension(inputFileName1);

                    // inputFile lesen
                    var inputFileLV = GetStringFromXmlFile(inputFileName1, out myException);

                    string inputFileAw = null;
                    // The second file is read, and both files are loaded, only when the first read
                    // succeeded. Otherwise the handler is left untouched and 1 is returned.
                    if (myException == null)
                    {
                        inputFileAw = GetStringFromXmlFile(inputFileName2, out myException);

                        // The first file must be loaded before the additional offer. The
                        // statistics that call returns are then merged into the first file's load
                        // statistics, so one protocol covers both files.
                        _myDataHandler.C_ReadGaebXmlString(inputFileLV, extension);
                        _myDataHandler.GetLoadStatistics().AddAllStats(_myDataHandler.C_LoadAdditionalOffer(inputFileAw));
                    }

                    if (myException != null)
                        returnCode = (int)ReturnCodes.Ecxeption;
                }
                catch
                {
                    returnCode = (int)ReturnCodes.Ecxeption;
                }

            return returnCode;
        }

        public int SaveLoadStatistics(string fileName)
        {
            int returnCode = 0;
            try
            {
                // File names are recorded as given on the command line, not resolved. The quote
                // name is null when -a was not given.
                _myDataHandler.GetLoadStatistics().GaebData.FileInformationAward.FileName = _fileToOpen;
                _myDataHandler.GetLoadStatistics().GaebData.FileInformationQuote.FileName = _additionalFileToOpen;
                // Serialises the statistics gathered by the preceding load into reduced XML text.
                string inputForFunction = _myDataHandler.NewLoadStatisticsFromGaebXmlToReducedXml();

                // Ergebnis speichern
                Exception myException;
                SaveStringToFile(inputForFunction, fileName, out myException);
                // Returns 4 when writing the file fails and 1 when building the text throws.
                if (myException != null)
                    returnCode = (int)ReturnCodes.OutputProblem;
            }

            catch
            {
                returnCode = (int)ReturnCodes.Ecxeption;
            }

            return returnCode;
        }

        /// <summary>
        /// Works like SaveLoadStatistics but uses the handler's older statistics serialiser and
        /// records no file names.
        /// </summary>
        public int SaveOldLoadStatistics(string fileName)
        {
            int returnCode = 0;
            try
            {
                string inputForFunction = _myDataHandler.LoadStatisticsFromGaebXmlToReducedXml();

                // Ergebnis speichern
                Exception myException;
                SaveStringToFile(inputForFunction, fileName, out myException);
                if (myException != null)
                    returnCode = (int)ReturnCodes.OutputProblem;
            }
            catch
            {
                returnCode = (int)ReturnCodes.Ecxeption;
            }

            return returnCode;
        }

        /// <summary>
        /// Roots a command-line path at the current directory unless it is already absolute. With
        /// current directory D:\work, .\in.x83 loses its leading dots and becomes D:\work\in.x83.
        /// ..\in.x83 becomes D:\work\..\in.x83 without normalisation, and in.x83 becomes
        /// D:\work\in.x83.
        /// </summary>
        public static string ResolveInputFileName(string fileName)
        {
            string newFileName = null;

            // Null, empty and one-character names return null, which File.Exists reports as
            // missing. Names starting with \\ and names with a colon at index 1, such as
            // C:\in.x83, are returned unchanged.
            if (fileName != null && fileName.Length > 1)
            {
                // fileName ist ein absoluter NetzwerkPfad (beginnt mit \\)
                if (fileName.StartsWith(@"\\"))
                    newFileName = fileName;
                else
                    if (fileName[1] == ':')
                        newFileName = fileName; // fileName beschreibt einen absoluten Pfad (enthält drive:)
                    else
                        if (fileName.StartsWith(@".\"))
                            newFileName = System.IO.Directory.GetCurrentDirectory() + (fileName.TrimStart('.'));
                        else
                            if (fileName.StartsWith(@"..\"))
                                newFileName = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), fileName);
                            else
                                newFileName = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), fileName);
            }

            return newFileName;
        }

        #region Utility methods
        // Display the command line.
        public static void Usage()
        {
            // The version shown is that of the assembly defining tgGAEBInfo.
            var wingaebVersion = typeof(tgGAEBInfo).Assembly.GetName().Version.ToString();

            Console.WriteLine("\r\nwingaeb console " + wingaebVersion);
            Console.WriteLine("");
            Console.WriteLine("Aufruf:");
            Console.WriteLine(@"wingaebConsole [LV-Datei] ([-a Datei2]) [-x/--reduce8x ReducedLV|-4/--reduce8384 Reduced.x84|-1/--reduce8631 Reduced.x31|-6/--reduce8686 Reduced.x86] [-v/--validate Protokoll.xml] [-l/--loadstat LoadStaistics.xml] [-k Lizenz] [Optionen]");
            Console.WriteLine("");
            Console.WriteLine(@"[LV-Datei] ist die zu verarbeitende GAEB-Datei. Je nach Funktion kann es sich um die Datenaustauschphase DA81,82,83,85 oder 86 handeln");
            Console.WriteLine(@"[Datei2] ist ggf. eine zweite GAEB-Datei, die in Zusammenhang mit [LV-Datei] verarbeitet werden soll. Je nach Funktion kann es sich um ein Angebot (DA84), eine Abrechnung (X31) oder einen zweiten Auftrag (x86) handeln.");
            Console.WriteLine("");
            Console.WriteLine("Funktionen:");
            Console.WriteLine(@"<wingaebConsole [LV-Datei] -v [Protokoll.xml] -k Lizenz");
            Console.WriteLine(@"lädt [LV-Datei] und erzeugt ein Validierungsprotokoll des LVs");
            Console.WriteLine("");
            Console.WriteLine(@"<wingaebConsole [LV-Datei] -x/--reduce8x [Reduced.x8x]> ");
            Console.WriteLine(@"lädt [LV-Datei] (DA81,82,83,85 oder 86) und erzeugt daraus mit Hilfe der Funktion ""GaebXmlToReducedXml"" [Reduced.x8x] in ""reduziertem GAEB XML""");
            Console.WriteLine("");
            Console.WriteLine(@"<wingaebConsole [Anfrage] -a [Angebot] -4/--reduce8384 [Reduced.x84]> ");
            Console.WriteLine(@"lädt [Anfrage] (DA83) und [Angebot] (DA84) und erzeugt daraus mit Hilfe der Funktion ""GaebXml83And84ToReducedx84"" [Reduced.x84]");
            Console.WriteLine("");
            Console.WriteLine(@"<wingaebConsole [Auftrag.x86] -a [Abrechnung.x31] -1/--reduce8631 [Reduced.x31]> ");
            Console.WriteLine(@"lädt [Auftrag.x86] und [Abrechnung.x31] und erzeugt daraus mit Hilfe der Funktion ""GaebXml86And31ToReducedX31"" [Reduced.x31]");
            Console.WriteLine("");
            Console.WriteLine(@"<wingaebConsole [Auftrag.x86] -a [Auftrag2.x86] -6/--reduce8686 [Reduced.x86]> ");
            Console.WriteLine(@"lädt [Auftrag.x86] und [Auftrag2.x86] und erzeugt daraus mit Hilfe der Funktion ""GaebXml86And86ToReducedx86"" [Reduced.x86]");
            Console.WriteLine("");
            Console.WriteLine("mögliche Optionen:");
            Console.WriteLine(@"-v/--validate [Protokoll.xml] kann alleine oder in Kombination mit einer der ""reduce""-Funktionen verwendet werden und erzeugt ein Validierungsprotokoll");
            Console.WriteLine(@"-l/--loadstat [LoadStatistics.xml] kann in Kombination mit allen ""reduce""-Funktionen verwendet werden und erzeugt ein GetLoadStatistics() Protokoll");
            Console.WriteLine(@"-k Lizenz: für die Ausführung wird <Lizenz> als Lizenzschlüssel verwendet");
            Console.WriteLine(@"-? zeigt diesen Hilfetext");
            Console.WriteLine("");
            // The listed exit codes mirror the ReturnCodes values.
            Console.WriteLine("Die folgenden Returncodes (%ERRORLEVEL%) sind möglich:");
            Console.WriteLine("0 = Ok");
            Console.WriteLine("1 = Exception (Programmabbruch)");
            Console.WriteLine("2 = [LV-Datei] existiert nicht oder kann nicht geöffnet werden");
            Console.WriteLine("3 = [Datei2] existiert nicht oder kann nicht geöffnet werden");
            Console.WriteLine("4 = Problem beim Schreiben der Protokolldatei / Zieldatei");
            Console.WriteLine("5 = Lizenzproblem (keine oder keine ausreichende Lizenz vorhanden)");
            Console.WriteLine("6 = Falscher Aufruf (ungültige Parameterkonstellation)");
            Console.WriteLine("");
        }


        /// <summary>
        /// Creates or overwrites the file as UTF-8 text and adds a line break after the content.
        /// Failures come back through exception, which callers test instead of the bool result.
        /// </summary>
        public bool SaveStringToFile(string fileContent, string fileName, out Exception exception)
        {
            exception = null;
            try
            {
                System.IO.FileInfo fi = new FileInfo(fileName);
                System.IO.StreamWriter file = fi.CreateText();

                file.WriteLine(fileContent);
                file.Close();

                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// Reads the file twice: the first pass only detects the encoding and the second reads the
        /// whole text with it. Returns null with exception set when the file cannot be opened or
        /// read.
        /// </summary>
        public string GetStringFromXmlFile(string fileName, out Exception exception)
        {
            exception = null;
            string inputFileContent = null;
            Encoding fileEncoding = Encoding.UTF8;
            try
            {
                using (var inputFile = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (var xmlReader = new XmlTextReader(inputFile))
                    {
                        // No external resources such as DTDs are fetched while the encoding is
                        // detected.
                        xmlReader.XmlResolver = null;
                        // Moving to the first content node makes the reader parse the XML
                        // declaration, so Encoding then reflects its encoding attribute.
                        xmlReader.MoveToContent();
                        fileEncoding = xmlReader.Encoding;
                    }
                }
            }
            catch (XmlException)
            {
                // no XML: a GAEB 90 file (d8x), read in its code page 850
                fileEncoding = Encoding.GetEncoding(850);
            }
            catch (Exception e)
            {
                // Non-XML errors, such as a missing or locked file, end the read with null
                // content.
                exception = e;
                return inputFileContent;
            }

            try
            {
                using (var inputFile = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    // This StreamReader constructor still lets a byte order mark in the file take
                    // precedence over fileEncoding.
                    using (var fileReader = new StreamReader(inputFile, fileEncoding))
                    {
                        inputFileContent = fileReader.ReadToEnd();
                        fileReader.Close();
                        // Trailing NUL characters are dropped, so text ending in </GAEB> followed
                        // by two NULs ends at </GAEB>.
                        inputFileContent = inputFileContent.TrimEnd((char)0);
                    }
                }
            }
            catch (Exception e)
            {
                exception = e; 
                return inputFileContent;
            }


            return inputFileContent;
        }


        public bool LoadLicense(string fileName)
        {
            bool success = false;

            // falls in input file eine Lizenzdatei eingebettet ist, verwende diese als Lizenz
            string myLicenseString = _myDataHandler.GetLicenseFromVendorBlock(fileName);

            // A license embedded in the file is tried first; an empty result means none was found.
            if (!string.IsNullOrEmpty(myLicenseString))
            {
                var loadStatus = LoadLicenseString(myLicenseString);
                success = loadStatus == LicenseStatus.valid;
            }

            // The -k key is used only when the embedded one is missing or not valid, and its
            // trimmed text is stored back into the field.
            if (!success && !String.IsNullOrEmpty(_commandLineLicense))
            {
                // Lizenz war nicht in der Datei -> verwende Kommandozeilen-Lizenz
                // fehlende License per Commandline verwenden
                _commandLineLicense = _commandLineLicense.TrimEnd('\r', '\n');
                var loadStatus = LoadLicenseString(_commandLineLicense);
                success = loadStatus == LicenseStatus.valid;
            }

            // _activeLicenseKey here is the key just validated, because LoadLicenseString assigns
            // it only on success.
            if (success)
                WinGAEBGlobals.CopyProtection.CurrentKey = _activeLicenseKey;

            return success;
        }
        /// <summary>
        /// Builds a key from the text and grades it. It is invalid when the key itself is not
        /// valid, and valid only when both the time-limit and version checks pass. When both checks
        /// fail, the time-limit failure is reported. A valid key within its time limit that fails
        /// the version check returns versionCheckFailed.
        /// </summary>
        public LicenseStatus LoadLicenseString(string license)
        {
            LicenseKey myLicenseKey = new LicenseKey(license, null, true);
            LicenseStatus licenseIsValid = LicenseStatus.unknown;

            if (myLicenseKey.ValidLicense)
            {
                if (myLicenseKey.TimeLimitCheck() && myLicenseKey.VersionCheck())
                {
                    // Only a valid key replaces the active one; every other outcome leaves the
                    // previous key in place.
                    _activeLicenseKey = myLicenseKey;
                    licenseIsValid = LicenseStatus.valid;
                }
                else
                {
                    if (!myLicenseKey.TimeLimitCheck())
                        licenseIsValid = LicenseStatus.timeLimitFailed;
                    else
                        if (!myLicenseKey.VersionCheck())
                            licenseIsValid = LicenseStatus.versionCheckFailed;
                }
            }
            else
                licenseIsValid = LicenseStatus.invalid;

            return licenseIsValid;
        }
        #endregion
    }

}
