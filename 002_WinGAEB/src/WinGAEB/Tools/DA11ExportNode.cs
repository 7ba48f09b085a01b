namespace WinGAEB.Tools
{
	/// <summary>
	/// One row of a quantity take-off (REB-VB 23.003): either a formula with its short comment
	/// (Formelerlaeuterung) or a text line (LongComment), written by its GAEB90ExportLineDA11.
	/// </summary>
	public class DA11ExportNode
	{
		// properties

		public string Formula { get; set; }
		public string FormulaType { get; set; }		// Formelnummer, "91": free formula
		public string Comment { get; set; }			// up to 9 characters
		public string LongComment { get; set; }		// text line, up to 55 characters
		public GAEB90ExportLineDA11 LineDA11 { get; private set; }

		// ctor

		public DA11ExportNode()
		{
			LineDA11 = new GAEB90ExportLineDA11();
		}

		/// <summary>
		/// The row as text (80 columns); with newLine it ends with a line break, as a line of a file.
		/// </summary>
		public string SaveToString(bool newLine)
		{
			// Any non-null LongComment, even an empty one, makes this a text line, and the formula
			// fields are then not written.
			if (LongComment != null)
			{
				LineDA11.KZ = GAEB90ExportLineDA11.TextLineKZ;
				LineDA11.Text = LongComment;
			}
			else
			{
				// The same LineDA11 is reused on every call, so KZ must be cleared here or an
				// earlier text-line KZ would remain.
				LineDA11.KZ = null;
				LineDA11.Formelerlaeuterung = Comment;
				LineDA11.Formelnummer = FormulaType;
				LineDA11.Formel = Formula;
			}
			string line = LineDA11.ToString();
			return newLine ? line + System.Environment.NewLine : line;
		}
	}
} // namespace WinGAEB.Tools
