namespace WinGAEB
{
	/// <summary>
	/// Record 20: beginning of a note text (Hinweistext).
	/// Columns: 3 TA, 4 TB, 5 Textsys, 6-22 Stlnr.
	/// </summary>
	public class GAEB90ExportLine20: GAEB90ExportLineRaw
	{
		// properties

		public string TA { get; set; }			// "X": text complement by the employer
		public string TB { get; set; }			// "X": text complement by the bidder
		public string Textsys { get; set; }		// "1" StLB, "2" STLK
		public string Stlnr { get; set; }

		// ctor

		public GAEB90ExportLine20()
		{
			LineType = "20";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}{4}{5}{6}", LineType, GAEB90ExportLine.Field(TA, 1), GAEB90ExportLine.Field(TB, 1),
				GAEB90ExportLine.Field(Textsys, 1), GAEB90ExportLine.Field(Stlnr, 17), new string(' ', 52), lineNo);
		}
	}

	/// <summary>
	/// Record 21: item (Teilleistung) with quantity and unit.
	/// Columns: 3-11 OZ, 12 Posart1, 13 Posart2, 14 Postyp, 15-18 ZZ, 19 Epaufgl, 20 Zuschlag, 21 Wievor,
	/// 22 Kzfreiemeng, 23 Mengemin, 24-34 Menge, 35-38 Einheit, 42 TA, 43 TB, 44 Textsyst, 45-61 Stlnr, 62 Posstat.
	/// </summary>
	public class GAEB90ExportLine21: GAEB90ExportLineRaw
	{
		// properties

		public string Posart1 { get; set; }		// "G" base item, "A" alternative item
		public string Posart2 { get; set; }		// "E" contingency item without, "M" with total
		public string Postyp { get; set; }		// "N" normal, "L" leading description
		public string ZZ { get; set; }
		public string Epaufgl { get; set; }		// "X": unit price split into parts
		public string Zuschlag { get; set; }	// "Z" markup item, "E" item to mark up
		public string Wievor { get; set; }		// "B", "W", "A": reference / repeat description
		public string Kzfreiemeng { get; set; }
		public string Mengemin { get; set; }
		public string Menge { get; set; }
		public string Einheit { get; set; }
		public string TA { get; set; }
		public string TB { get; set; }
		public string Textsyst { get; set; }
		public string Stlnr { get; set; }
		public string Posstat { get; set; }		// "R": item not applicable

		// ctor

		public GAEB90ExportLine21()
		{
			LineType = "21";
			Postyp = "N";
		}

		// to string

		public string ToString(string lineNo)
		{
			System.Text.StringBuilder line = new System.Text.StringBuilder(LineType);
			line.Append(GAEB90ExportLine.Field(OZ, 9));
			line.Append(GAEB90ExportLine.Field(Posart1, 1));
			line.Append(GAEB90ExportLine.Field(Posart2, 1));
			line.Append(GAEB90ExportLine.Field(Postyp, 1));
			line.Append(GAEB90ExportLine.Field(ZZ, 4));
			line.Append(GAEB90ExportLine.Field(Epaufgl, 1));
			line.Append(GAEB90ExportLine.Field(Zuschlag, 1));
			line.Append(GAEB90ExportLine.Field(Wievor, 1));
			line.Append(GAEB90ExportLine.Field(Kzfreiemeng, 1));
			line.Append(GAEB90ExportLine.Field(Mengemin, 1));
			line.Append(GAEB90ExportLine.Field(Menge, 11));
			line.Append(GAEB90ExportLine.Field(Einheit, 4));
			line.Append(' ', 3);
			line.Append(GAEB90ExportLine.Field(TA, 1));
			line.Append(GAEB90ExportLine.Field(TB, 1));
			line.Append(GAEB90ExportLine.Field(Textsyst, 1));
			line.Append(GAEB90ExportLine.Field(Stlnr, 17));
			line.Append(GAEB90ExportLine.Field(Posstat, 1));
			line.Append(' ', 12);
			line.Append(lineNo);
			return line.ToString();
		}
	}

	/// <summary>
	/// Record 22: prices of an item in a cost estimate (DA 82).
	/// Columns: 3-11 OZ, 12 VEPMIN, 13-22 VEP, 23 VEPZPF, 24 VGBMIN, 25-36 VGB, 37 Vfrememi, 38-48 Vfreieme,
	/// 56 Vzuschpm, 57-61 Vzuschp, 62 Vzuschsm, 63-74 Vzuschsu.
	/// </summary>
	public class GAEB90ExportLine22: GAEB90ExportLineRaw
	{
		// properties

		public string VEPMIN { get; set; }
		public string VEP { get; set; }
		public string VEPZPF { get; set; }		// third decimal digit of the unit price
		public string VGBMIN { get; set; }
		public string VGB { get; set; }
		public string Vfrememi { get; set; }
		public string Vfreieme { get; set; }
		public string Vzuschpm { get; set; }
		public string Vzuschp { get; set; }
		public string Vzuschsm { get; set; }
		public string Vzuschsu { get; set; }

		// ctor

		public GAEB90ExportLine22()
		{
			LineType = "22";
		}

		// to string

		public string ToString(string lineNo)
		{
			return GAEB90ExportLine23.PriceLine(LineType, OZ, VEPMIN, VEP, VEPZPF, VGBMIN, VGB, Vfrememi, Vfreieme,
				Vzuschpm, Vzuschp, Vzuschsm, Vzuschsu, lineNo);
		}
	}

	/// <summary>
	/// Record 23: prices of an item (bid).
	/// Columns: 3-11 OZ, 12 EPMIN, 13-22 EP, 23 EPZPF, 24 GBMIN, 25-36 GB, 37 Frememin, 38-48 Freiemen,
	/// 56 Zuschprm, 57-61 Zuschpr, 62 Zuschsum, 63-74 Zuschsu.
	/// </summary>
	public class GAEB90ExportLine23: GAEB90ExportLineRaw
	{
		// properties

		public string EPMIN { get; set; }
		public string EP { get; set; }
		public string EPZPF { get; set; }		// third decimal digit of the unit price
		public string GBMIN { get; set; }
		public string GB { get; set; }
		public string Frememin { get; set; }
		public string Freiemen { get; set; }
		public string Zuschprm { get; set; }
		public string Zuschpr { get; set; }
		public string Zuschsum { get; set; }
		public string Zuschsu { get; set; }

		// ctor

		public GAEB90ExportLine23()
		{
			LineType = "23";
		}

		// to string

		public string ToString(string lineNo)
		{
			return PriceLine(LineType, OZ, EPMIN, EP, EPZPF, GBMIN, GB, Frememin, Freiemen, Zuschprm, Zuschpr, Zuschsum, Zuschsu, lineNo);
		}

		// the price records 22 and 23 share their layout

		internal static string PriceLine(string lineType, string oz, string epSign, string ep, string epDigit3, string gbSign, string gb,
			string qtySign, string qty, string additionSign, string addition, string additionBaseSign, string additionBase, string lineNo)
		{
			System.Text.StringBuilder line = new System.Text.StringBuilder(lineType);
			line.Append(GAEB90ExportLine.Field(oz, 9));
			line.Append(GAEB90ExportLine.Field(epSign, 1));
			line.Append(GAEB90ExportLine.Field(ep, 10));
			line.Append(GAEB90ExportLine.Field(epDigit3, 1));
			line.Append(GAEB90ExportLine.Field(gbSign, 1));
			line.Append(GAEB90ExportLine.Field(gb, 12));
			line.Append(GAEB90ExportLine.Field(qtySign, 1));
			line.Append(GAEB90ExportLine.Field(qty, 11));
			line.Append(' ', 7);
			line.Append(GAEB90ExportLine.Field(additionSign, 1));
			line.Append(GAEB90ExportLine.Field(addition, 5));
			line.Append(GAEB90ExportLine.Field(additionBaseSign, 1));
			line.Append(GAEB90ExportLine.Field(additionBase, 12));
			line.Append(lineNo);
			return line.ToString();
		}
	}

	/// <summary>
	/// Record 24: sub description (Unterbeschreibung).
	/// Columns: 3-4 OZ (number of the sub description), 5 QuantitySign, 6-16 Quantity, 17-20 Einheit,
	/// 21 TA, 22 TB, 23 Textsyst, 24-40 Stlnr, 41 KZFRMENG.
	/// </summary>
	public class GAEB90ExportLine24: GAEB90ExportLineRaw
	{
		// properties

		public string QuantitySign { get; set; }
		public string Quantity { get; set; }
		public string Einheit { get; set; }
		public string TA { get; set; }
		public string TB { get; set; }
		public string Textsyst { get; set; }
		public string Stlnr { get; set; }
		public string KZFRMENG { get; set; }	// "X": quantity to be determined

		// ctor

		public GAEB90ExportLine24()
		{
			LineType = "24";
		}

		// to string

		public string ToString(string lineNo)
		{
			System.Text.StringBuilder line = new System.Text.StringBuilder(LineType);
			line.Append(GAEB90ExportLine.Field(OZ, 2));
			line.Append(GAEB90ExportLine.Field(QuantitySign, 1));
			line.Append(GAEB90ExportLine.Field(Quantity, 11));
			line.Append(GAEB90ExportLine.Field(Einheit, 4));
			line.Append(GAEB90ExportLine.Field(TA, 1));
			line.Append(GAEB90ExportLine.Field(TB, 1));
			line.Append(GAEB90ExportLine.Field(Textsyst, 1));
			line.Append(GAEB90ExportLine.Field(Stlnr, 17));
			line.Append(GAEB90ExportLine.Field(KZFRMENG, 1));
			line.Append(' ', 33);
			line.Append(lineNo);
			return line.ToString();
		}
	}

	/// <summary>
	/// Record 25: short text (columns 3-72).
	/// </summary>
	public class GAEB90ExportLine25: GAEB90ExportLineRaw
	{
		// ctor

		public GAEB90ExportLine25()
		{
			LineType = "25";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}  {2}", LineType, GAEB90ExportLine.Field(Text, 70), lineNo);
		}
	}

	/// <summary>
	/// Record 26: long text (columns 6-60), with the number (KNR, columns 3-4) and the kind (TEKZ, column 5)
	/// of a text complement.
	/// </summary>
	public class GAEB90ExportLine26: GAEB90ExportLineRaw
	{
		// properties

		public string KNR { get; set; }
		public string TEKZ { get; set; }		// "A" employer, "B" bidder, "M" bidder's comment

		// ctor

		public GAEB90ExportLine26()
		{
			LineType = "26";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}{4}{5}", LineType, GAEB90ExportLine.Field(KNR, 2), GAEB90ExportLine.Field(TEKZ, 1),
				GAEB90ExportLine.Field(Text, 55), new string(' ', 14), lineNo);
		}
	}

	/// <summary>
	/// Record 28: reference to the item (OZ, columns 58-66) or the execution description (AUSNR, columns 67-70)
	/// a description repeats, with a text (columns 3-57).
	/// </summary>
	public class GAEB90ExportLine28: GAEB90ExportLineRaw
	{
		// member variables

		private string _ausnr;

		// properties

		public string AUSNR
		{
			get { return _ausnr; }
			set
			{
				if (_ausnr != value)
				{
					_ausnr = value;
					Filled = true;
				}
			}
		}

		// ctor

		public GAEB90ExportLine28()
		{
			LineType = "28";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}    {4}", LineType, GAEB90ExportLine.Field(Text, 55), GAEB90ExportLine.Field(OZ, 9),
				GAEB90ExportLine.Field(AUSNR, 4), lineNo);
		}
	}

	/// <summary>
	/// Record 30: the unit price parts of an item, written as "30" + 10 blanks + 4 parts of 10 columns + 22 blanks + line number.
	/// </summary>
	public class GAEB90ExportLine30: GAEB90ExportLineRaw
	{
		// member variables

		private string _pricePart1;
		private string _pricePart2;
		private string _pricePart3;
		private string _pricePart4;

		// properties

		public string PricePart1
		{
			get { return GAEB90ExportLine.Field(_pricePart1, 10); }
			set { _pricePart1 = value; Filled |= value != null; }
		}

		public string PricePart2
		{
			get { return GAEB90ExportLine.Field(_pricePart2, 10); }
			set { _pricePart2 = value; Filled |= value != null; }
		}

		public string PricePart3
		{
			get { return GAEB90ExportLine.Field(_pricePart3, 10); }
			set { _pricePart3 = value; Filled |= value != null; }
		}

		public string PricePart4
		{
			get { return GAEB90ExportLine.Field(_pricePart4, 10); }
			set { _pricePart4 = value; Filled |= value != null; }
		}

		// ctor

		public GAEB90ExportLine30()
		{
			LineType = "30";
		}
	}

	/// <summary>
	/// Record 41: beginning of an execution description (Ausfuehrungsbeschreibung):
	/// number (columns 3-6) and name (columns 7-61).
	/// </summary>
	public class GAEB90ExportLine41: GAEB90ExportLineRaw
	{
		// properties

		public string Ausnr { get; set; }
		public string Ausbez { get; set; }

		// ctor

		public GAEB90ExportLine41()
		{
			LineType = "41";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}{4}", LineType, GAEB90ExportLine.Field(Ausnr, 4), GAEB90ExportLine.Field(Ausbez, 55),
				new string(' ', 13), lineNo);
		}
	}

	/// <summary>
	/// Record 42: beginning of a part of an execution description.
	/// </summary>
	public class GAEB90ExportLine42: GAEB90ExportLineRaw
	{
		// ctor

		public GAEB90ExportLine42()
		{
			LineType = "42";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}", LineType, GAEB90ExportLine.BLANKS_72, lineNo);
		}
	}
} // namespace WinGAEB
