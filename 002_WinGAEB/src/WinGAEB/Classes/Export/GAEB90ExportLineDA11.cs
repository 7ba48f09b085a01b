namespace WinGAEB
{
	/// <summary>
	/// A line of a quantity take-off (Datenart 11, REB-VB 23.003 "Mengenermittlung"), as written into the
	/// QTakeoff rows of an X31 file. 80 columns (see DetailLocationsDA11):
	/// 1-2 blank, 3-11 OZ, 12 Vorschalter, 13 KZ ("*" text line), 14-22 Formelerlaeuterung,
	/// 23 Vorzeichen, 24-29 Anzahl, 30-31 Formelnummer, 32-69 Formel (a text line: 14-68 Text),
	/// 70-75 Adresse (Blattnummer 4 + Zeile 2), 76-80 Zeichnungsbezeichnung.
	/// </summary>
	public class GAEB90ExportLineDA11
	{
		/// <summary>
		/// Counts the sheets (Blattnummer) and the lines of a sheet (Zeile) of the take-off.
		/// ++ gives the next number, Reset() the first one, IsMax tells that the number no longer fits its field.
		/// </summary>
		public struct LineCounter
		{
			private readonly int _first;
			private readonly int _limit;
			private int _value;

			public LineCounter(int first, int limit)
			{
				_first = first;
				_limit = limit;
				_value = first;
			}

			public bool IsMax
			{
				get { return _value >= _limit; }
			}

			public void Reset()
			{
				_value = _first;
			}

			public static LineCounter operator ++(LineCounter counter)
			{
				counter._value++;
				return counter;
			}

			public override string ToString()
			{
				return _value.ToString();
			}

			public string ToString(string format)
			{
				return _value.ToString(format);
			}
		}

		// constants

		public const string TextLineKZ = "*";

		// counters of the X31 export: the sheet is counted up before each item (Reset() to 0 for a new file),
		// the line of a sheet is one digit (1-9), written with a trailing "0" as lines 10, 20, ... 90.

		public static LineCounter _blattnummerCounter = new LineCounter(0, 10000);
		public static LineCounter _zeileCounter = new LineCounter(1, 10);

		// properties

		public string KZ { get; set; }					// "*": text line (Freitext in columns 14-68)
		public string Formelerlaeuterung { get; set; }
		public string Text { get; set; }
		public string Formelnummer { get; set; }		// "91": free formula
		public string Formel { get; set; }
		public string Blattnummer { get; set; }		// 4 digits; the line of the sheet is given when the X31 rows are numbered

		// to string

		public override string ToString()
		{
			System.Text.StringBuilder line = new System.Text.StringBuilder();
			line.Append(' ', 12);
			line.Append(GAEB90ExportLine.Field(KZ, 1));
			if (KZ == TextLineKZ)
			{
				line.Append(GAEB90ExportLine.Field(Text, 55));
				line.Append(' ', 1);
			}
			else
			{
				line.Append(GAEB90ExportLine.Field(Formelerlaeuterung, 9));
				line.Append(' ', 7);
				line.Append(Formelnummer == null ? "  " : Formelnummer.PadLeft(2, '0'));
				line.Append(GAEB90ExportLine.Field(Formel, 38));
			}
			line.Append(Blattnummer == null ? "      " : GAEB90ExportLine.Field(Blattnummer, 4) + "00");
			line.Append(' ', 5);
			return line.ToString();
		}
	}
} // namespace WinGAEB
