namespace WinGAEB
{
	/// <summary>
	/// Record 10: beginning of a lot (Los), written as "10" + OZ (2) + Text (40) + 30 blanks + line number.
	/// </summary>
	public class GAEB90ExportLine10: GAEB90ExportLineRaw
	{
		// ctor

		public GAEB90ExportLine10()
		{
			LineType = "10";
		}
	}

	/// <summary>
	/// Record 11: beginning of a group of the bill of quantities (LV-Gruppe).
	/// </summary>
	public class GAEB90ExportLine11: GAEB90ExportLineRaw
	{
		// ctor

		public GAEB90ExportLine11()
		{
			LineType = "11";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}", LineType, GAEB90ExportLine.Field(OZ, 9), new string(' ', 63), lineNo);
		}
	}

	/// <summary>
	/// Record 12: name of a group of the bill of quantities (columns 3-42).
	/// </summary>
	public class GAEB90ExportLine12: GAEB90ExportLineRaw
	{
		// ctor

		public GAEB90ExportLine12()
		{
			LineType = "12";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}", LineType, GAEB90ExportLine.Field(Text, 40), new string(' ', 32), lineNo);
		}
	}

	/// <summary>
	/// Record 31: end of a group of the bill of quantities.
	/// </summary>
	public class GAEB90ExportLine31: GAEB90ExportLineRaw
	{
		// ctor

		public GAEB90ExportLine31()
		{
			LineType = "31";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}", LineType, GAEB90ExportLine.Field(OZ, 9), new string(' ', 63), lineNo);
		}
	}

	/// <summary>
	/// Record 32: total of a group of the bill of quantities.
	/// Columns: 3-11 OZ, 12 Summin, 13-24 Summe, 25-31 Aufabfak, 32 Aufabdmm, 33-44 Aufabdm.
	/// </summary>
	public class GAEB90ExportLine32: GAEB90ExportLineRaw
	{
		// properties

		public string Summe { get; set; }
		public string Summin { get; set; }
		public string Aufabfak { get; set; }
		public string Aufabdm { get; set; }
		public string Aufabdmm { get; set; }

		// ctor

		public GAEB90ExportLine32()
		{
			LineType = "32";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}", LineType, GAEB90ExportLine.Field(OZ, 9),
				GAEB90ExportLine.Field(Summin, 1), GAEB90ExportLine.Field(Summe, 12), GAEB90ExportLine.Field(Aufabfak, 7),
				GAEB90ExportLine.Field(Aufabdmm, 1), GAEB90ExportLine.Field(Aufabdm, 12), new string(' ', 30), lineNo);
		}
	}

	/// <summary>
	/// Record 33: total of a lot, laid out as record 99 (GAEB90ExportLineTotal) after the OZ of the lot (columns 3-4).
	/// </summary>
	public class GAEB90ExportLine33: GAEB90ExportLineTotal
	{
		// ctor

		public GAEB90ExportLine33()
		{
			LineType = "33";
		}
	}
} // namespace WinGAEB
