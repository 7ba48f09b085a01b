using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace WinGAEB.Tools
{
    #region Delegates
    /// <summary>
    /// Dieses Delegat wird aufgerufen wenn der Focus geändert wurde.
    /// </summary>
    /// <param name="sender">Das aufrufende Item.</param>
    /// <param name="args">Daten des Focus ändernden Elements (neu und alt).</param>
    public delegate void CurrentFocusedChangedType(object sender, CurrentFocusedElementChangeEventArgs args);
    #endregion Delegates
}
