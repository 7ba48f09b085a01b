/*
 * Declares the contracts by which data objects add formula rows, take in Excel or DA90 lines, and
 * supply markup elements or tree nodes, plus two enums grading error severity and audience.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace GaebXmlData
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAddFormulaRow
    {
        WinGAEB.Tools.FormulaEditorLine AddFormulaRow(string content);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ILineImporter
    {
        /// <summary>
        /// Returns ImportedDetail flags, so one result can report several details at once, or None.
        /// </summary>
        ImportedDetail ImportExcelLine(WinGAEB.ExcelImportLine line, bool DA86OpenForEditing);
        bool ImportDA90Line(WinGAEB.Import.DA90ImportLine line, 
            WinGAEB.LoadStatistics.LoadStatistics loadStatistics);
    }

    // markup needs markup elements
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IXml2Markup
    {
        List<WinGAEB.MarkupElement> MarkupElements(WinGAEB.InfoClass parentInfo);
    }

    // tree needs tree nodes
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IXml2Tree
    {
        void UpdateTree(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo);
    }

    // tree needs tree nodes and two more features - record deleted trailer and mark header extra
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IXml2TreeEx
    {
        /// <summary>
        /// Extends IXml2Tree's update with two flags; UpdateTreeTrailer and HasTrailer let a caller
        /// build the trailer separately.
        /// </summary>
        void UpdateTree(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo, bool bTrailerExtra, bool bMarkHeader);
        void UpdateTreeTrailer(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo);
        bool HasTrailer();
    }
 
    /// <summary>
    /// None to FatalError take 0 to 3 in declaration order, so comparing values orders them by
    /// severity.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ErrorLevel
    {
        None,
        Warning,
        Error,
        FatalError
    }
 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ErrorAudience
    {
        Internal,
        External
    }
}
