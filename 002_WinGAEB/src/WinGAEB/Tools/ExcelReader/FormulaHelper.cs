/*
 * Declares a formula editor line that recalculates from new text and exposes its editable formula
 * markup.
 */
namespace WinGAEB.Tools
{
    public interface IFormulaEditorLine
    {
        void Calculate(string newContent);
        EditableMarkupElement FormulaMarkup { get; }
    }
}
