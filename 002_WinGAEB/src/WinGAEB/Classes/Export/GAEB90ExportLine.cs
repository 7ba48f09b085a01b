namespace WinGAEB
{
	/// <summary>
	/// Helpers for the 80 column records of a GAEB 90 file:
	/// columns 1-2 the record type, 3-74 the data fields, 75-80 the line number.
	/// </summary>
	public static class GAEB90ExportLine
	{
		// constants

		public const string BLANKS_5 = "     ";
		public const string BLANKS_8 = "        ";
		public const string BLANKS_40 = "                                        ";
		public const string BLANKS_72 = "                                                                        ";

		/// <summary>
		/// The value of a data field with the given width: cut off, or filled up with blanks
		/// (no value gives a blank field).
		/// </summary>
		public static string Field(string value, int length)
		{
			string field = (value ?? string.Empty) + new string(' ', length);
			return field.Substring(0, length);
		}
	}
} // namespace WinGAEB
