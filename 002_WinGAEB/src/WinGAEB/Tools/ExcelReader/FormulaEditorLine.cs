/*
 * Backs one quantity line with an editable formula span whose edit callback is Calculate.
 * Calculate keeps everything up to the last colon as a comment, drops any old result after the
 * first '=' of the remainder, and evaluates what is left. It then writes "comment" + formula + "="
 * + result back. Evaluation is recursive descent: Sum handles + and -, Product handles * and /,
 * and Factor handles unary minus, parentheses and numbers. So * and / bind tighter, and operators
 * group left to right. Unparsable input leaves the content unchanged.
 */
using System;
using System.Globalization;

namespace WinGAEB.Tools
{
    /// <summary>
    /// Eine Zeile der Mengenermittlung: "Kommentar:Ansatz=Ergebnis". Die Eingabe des Ansatzes wird ausgerechnet
    /// und das Ergebnis hinter das Gleichheitszeichen geschrieben.
    /// </summary>
    public class FormulaEditorLine : IFormulaEditorLine
    {
        private readonly EditableMarkupElement _formulaMarkup;

        public FormulaEditorLine(string content, MarkupElement.FunctionToCallOnEditType setSrc)
        {
            _formulaMarkup = EditableMarkupElement.FormulaTextSpan(content, setSrc, GaebInputFieldType.Formula);
            _formulaMarkup.FunctionToCallOnEdit = Calculate;
        }

        public EditableMarkupElement FormulaMarkup
        {
            get { return _formulaMarkup; }
        }

        public void Calculate(string newContent)
        {
            if (string.IsNullOrEmpty(newContent)) return;
            // Example: "Wand A: 2*3=5" gives the comment "Wand A:" and the formula " 2*3" after
            // the '=' part is cut off. The new content is "Wand A:2*3=6".
            int colon = newContent.LastIndexOf(':');
            string comment = colon >= 0 ? newContent.Substring(0, colon + 1) : "";
            string formula = newContent.Substring(colon + 1);
            int equals = formula.IndexOf('=');
            if (equals >= 0) formula = formula.Substring(0, equals);
            decimal? result = Evaluate(formula);
            if (result.HasValue)
            {
                // The result is rounded to at most three decimals in the current culture; 10/3
                // shows as 3.333, or 3,333 under a German culture.
                _formulaMarkup.Content = comment + formula.Trim() + "=" + result.Value.ToString("0.###", CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Rechnet einen Ansatz aus Zahlen, + - * / und Klammern aus; null, wenn er sich nicht ausrechnen lässt.
        /// </summary>
        private static decimal? Evaluate(string formula)
        {
            int pos = 0;
            // Spaces vanish and a comma counts as the decimal point, so "1,5 * 2" evaluates as
            // 1.5*2 = 3.
            string text = formula.Replace(" ", "").Replace(',', '.');
            try
            {
                decimal value = Sum(text, ref pos);
                // Trailing text the grammar cannot consume, such as "2x3", makes the result null,
                // as does an empty formula.
                return pos == text.Length && text.Length > 0 ? value : (decimal?)null;
            }
            catch (Exception ex) when (ex is FormatException || ex is DivideByZeroException || ex is OverflowException)
            {
                return null;
            }
        }

        private static decimal Sum(string text, ref int pos)
        {
            decimal value = Product(text, ref pos);
            while (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
            {
                char op = text[pos++];
                decimal next = Product(text, ref pos);
                // Left to right: 10-2-3 = (10-2)-3 = 5.
                value = op == '+' ? value + next : value - next;
            }
            return value;
        }

        private static decimal Product(string text, ref int pos)
        {
            decimal value = Factor(text, ref pos);
            while (pos < text.Length && (text[pos] == '*' || text[pos] == '/'))
            {
                char op = text[pos++];
                decimal next = Factor(text, ref pos);
                // Division by zero throws DivideByZeroException, which Evaluate turns into null.
                value = op == '*' ? value * next : value / next;
            }
            return value;
        }

        private static decimal Factor(string text, ref int pos)
        {
            // The minus is recursive, so "--2" is 2 and "2*-3" is -6.
            if (pos < text.Length && text[pos] == '-')
            {
                pos++;
                return -Factor(text, ref pos);
            }
            if (pos < text.Length && text[pos] == '(')
            {
                pos++;
                decimal value = Sum(text, ref pos);
                // An unclosed parenthesis such as "(2+3" ends as null through this
                // FormatException.
                if (pos >= text.Length || text[pos] != ')') throw new FormatException("Klammer fehlt");
                pos++;
                return value;
            }
            int start = pos;
            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
            // Only digits and dots are read. An empty run (for example "+2" or "2*") or several
            // dots ("1.2.3") make Parse throw FormatException.
            return decimal.Parse(text.Substring(start, pos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }
    }
}
