namespace WinGAEB
{
    /// <summary>
    /// Rückgabewerte (%ERRORLEVEL%) der Aufrufe im Hintergrund (siehe App.Usage), die Werte von <see cref="ReturnCodes"/>.
    /// </summary>
    public static class AGAppExitCode
    {
        /// <summary>
        /// Each member takes its value from ReturnCodes, so the process exit code and ReturnCodes
        /// stay interchangeable.
        /// </summary>
        public enum ExitCode
        {
            NormalEnd = (int)ReturnCodes.Ok,
            ExceptionEror = (int)ReturnCodes.Ecxeption,
            InputFileNotExist = (int)ReturnCodes.File1NotFound,
            OutputFileNotPossible = (int)ReturnCodes.OutputProblem,
            LicenseProblem = (int)ReturnCodes.LicenseProblem,
        }
    }
}
