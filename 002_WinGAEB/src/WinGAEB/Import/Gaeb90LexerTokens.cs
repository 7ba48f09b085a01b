namespace WinGAEB.Import
{
	/// <summary>
	/// The token names the lexer Gaeb90Lexer returns (GPPG's default enum name "Tokens"),
	/// numbered as the terminals of the generated Gaeb90Parser (Gaeb90Token).
	/// A line of an unknown record type (TZAERR) is handed to the parser as its error token,
	/// which the grammar's error rules report and skip.
	/// </summary>
	public enum Tokens
	{
		/// <summary>
		/// The values must equal the parser's terminal numbers, because yylex returns them cast to
		/// int. A new record type needs an entry here and one in Gaeb90Token.
		/// </summary>
		TZAERR = Gaeb90Token.error,
		/// <summary>
		/// Returned when the reader has no more lines.
		/// </summary>
		EOF = Gaeb90Token.EOF,
		TZA_0 = Gaeb90Token.ZAT0,
		TZA_1 = Gaeb90Token.ZAT1,
		TZA_9 = Gaeb90Token.ZAT9,
		TZA_00 = Gaeb90Token.ZA00,
		TZA_01 = Gaeb90Token.ZA01,
		TZA_02 = Gaeb90Token.ZA02,
		TZA_03 = Gaeb90Token.ZA03,
		TZA_04 = Gaeb90Token.ZA04,
		TZA_05 = Gaeb90Token.ZA05,
		TZA_06 = Gaeb90Token.ZA06,
		TZA_07 = Gaeb90Token.ZA07,
		TZA_08 = Gaeb90Token.ZA08,
		TZA_10 = Gaeb90Token.ZA10,
		TZA_11 = Gaeb90Token.ZA11,
		TZA_12 = Gaeb90Token.ZA12,
		TZA_20 = Gaeb90Token.ZA20,
		TZA_21 = Gaeb90Token.ZA21,
		TZA_22 = Gaeb90Token.ZA22,
		TZA_23 = Gaeb90Token.ZA23,
		TZA_24 = Gaeb90Token.ZA24,
		TZA_25 = Gaeb90Token.ZA25,
		TZA_26 = Gaeb90Token.ZA26,
		TZA_27 = Gaeb90Token.ZA27,
		TZA_28 = Gaeb90Token.ZA28,
		TZA_30 = Gaeb90Token.ZA30,
		TZA_31 = Gaeb90Token.ZA31,
		TZA_32 = Gaeb90Token.ZA32,
		TZA_33 = Gaeb90Token.ZA33,
		TZA_34 = Gaeb90Token.ZA34,
		TZA_35 = Gaeb90Token.ZA35,
		TZA_41 = Gaeb90Token.ZA41,
		TZA_42 = Gaeb90Token.ZA42,
		TZA_45 = Gaeb90Token.ZA45,
		TZA_46 = Gaeb90Token.ZA46,
		TZA_47 = Gaeb90Token.ZA47,
		TZA_79 = Gaeb90Token.ZA79,
		TZA_99 = Gaeb90Token.ZA99,
	}
}
