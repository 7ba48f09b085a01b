namespace WinGAEB
{
    /// <summary>
    /// Rückgabewerte (%ERRORLEVEL%) der Aufrufe im Hintergrund (siehe App.Usage).
    /// </summary>
    public static class AGAppExitCode
    {
        public enum ExitCode
        {
            NormalEnd = 0,
            ExceptionEror = 1,
            InputFileNotExist = 2,
            OutputFileNotPossible = 4,
            LicenseProblem = 5,
        }
    }
}
