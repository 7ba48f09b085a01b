namespace WinGAEB
{
	/// <summary>
	/// Record 01: name and dates of the bill of quantities.
	/// </summary>
	public class GAEB90ExportLine01: GAEB90ExportLineRaw
	{
		// properties

		public string Lvbez { get; set; }		// columns 3-42
		public string Lvdatum { get; set; }		// columns 43-50
		public string Datang { get; set; }		// columns 51-58, opening date of the bids
		public string Datuhr { get; set; }		// columns 59-63, opening time of the bids
		public string Datzus { get; set; }		// columns 64-71, end of the award period
		public string Kzpreis { get; set; }		// column 72, "X": the bidder may offer discounts

		// ctor

		public GAEB90ExportLine01()
		{
			LineType = "01";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}{4}{5}{6}  {7}", LineType,
				GAEB90ExportLine.Field(Lvbez, 40), GAEB90ExportLine.Field(Lvdatum, 8), GAEB90ExportLine.Field(Datang, 8),
				GAEB90ExportLine.Field(Datuhr, 5), GAEB90ExportLine.Field(Datzus, 8), GAEB90ExportLine.Field(Kzpreis, 1), lineNo);
		}
	}

	/// <summary>
	/// Record 02: name of the project.
	/// </summary>
	public class GAEB90ExportLine02: GAEB90ExportLineRaw
	{
		// properties

		public string ProBez { get; set; }		// columns 3-62

		// ctor

		public GAEB90ExportLine02()
		{
			LineType = "02";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}", LineType, GAEB90ExportLine.Field(ProBez, 60), new string(' ', 12), lineNo);
		}
	}

	/// <summary>
	/// Record 03: name of the employer (Auftraggeber).
	/// </summary>
	public class GAEB90ExportLine03: GAEB90ExportLineRaw
	{
		// properties

		public string AgBez { get; set; }		// columns 3-62

		// ctor

		public GAEB90ExportLine03()
		{
			LineType = "03";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}", LineType, GAEB90ExportLine.Field(AgBez, 60), new string(' ', 12), lineNo);
		}
	}

	/// <summary>
	/// Record 04: name of the bidder / contractor (Auftragnehmer).
	/// </summary>
	public class GAEB90ExportLine04: GAEB90ExportLineRaw
	{
		// properties

		public string AnBez { get; set; }		// columns 3-62

		// ctor

		public GAEB90ExportLine04()
		{
			LineType = "04";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}", LineType, GAEB90ExportLine.Field(AnBez, 60), new string(' ', 12), lineNo);
		}
	}

	/// <summary>
	/// Record 06: number and names of the unit price parts (Einheitspreisanteile).
	/// </summary>
	public class GAEB90ExportLine06: GAEB90ExportLineRaw
	{
		// properties

		public int Anzep { get; set; }			// column 3
		public string Bezepan1 { get; set; }	// columns 18-31
		public string Bezepan2 { get; set; }	// columns 32-45
		public string Bezepan3 { get; set; }	// columns 46-59
		public string Bezepan4 { get; set; }	// columns 60-73

		// ctor

		public GAEB90ExportLine06()
		{
			LineType = "06";
		}

		// to string

		public string ToString(string lineNo)
		{
			return string.Format("{0}{1}{2}{3}{4}{5}{6} {7}", LineType, Anzep, new string(' ', 14),
				GAEB90ExportLine.Field(Bezepan1, 14), GAEB90ExportLine.Field(Bezepan2, 14),
				GAEB90ExportLine.Field(Bezepan3, 14), GAEB90ExportLine.Field(Bezepan4, 14), lineNo);
		}
	}

	/// <summary>
	/// Record 07.
	/// </summary>
	public class GAEB90ExportLine07: GAEB90ExportLineRaw
	{
		// ctor

		public GAEB90ExportLine07()
		{
			LineType = "07";
		}
	}

	/// <summary>
	/// Record 08: currency, written as "08" + Waeku + Waebez + 16 blanks + line number.
	/// </summary>
	public class GAEB90ExportLine08: GAEB90ExportLineRaw
	{
		// member variables

		private string _waeku;
		private string _waebez;

		// properties

		public string Waeku						// columns 3-8, currency code
		{
			get { return GAEB90ExportLine.Field(_waeku, 6); }
			set { _waeku = value; }
		}

		public string Waebez					// columns 9-58, currency name
		{
			get { return GAEB90ExportLine.Field(_waebez, 50); }
			set { _waebez = value; }
		}

		// ctor

		public GAEB90ExportLine08()
		{
			LineType = "08";
		}
	}

	/// <summary>
	/// The totals written at the end of a lot (record 33) and of the bill of quantities (record 99).
	/// Columns of record 99 (record 33: 2 columns later): 3-14 Summe, 15-21 Aufabfak, 22-25 Vat, 26-37 SumPriceGross,
	/// 38 Aufabdmm, 39-50 Aufabdm, 64-67 CashDiscountPercent, 68-69 CashDiscountDays.
	/// </summary>
	public abstract class GAEB90ExportLineTotal: GAEB90ExportLineRaw
	{
		// properties

		public string Summe { get; set; }
		public string Summin { get; set; }
		public string SumPriceGross { get; set; }
		public string Aufabfak { get; set; }
		public string Aufabdm { get; set; }
		public string Aufabdmm { get; set; }
		public string Vat { get; set; }
		public string CashDiscountPercent { get; set; }
		public string CashDiscountDays { get; set; }

		// ctor

		protected GAEB90ExportLineTotal()
		{
			Summe = new string(' ', 12);
			SumPriceGross = new string(' ', 12);
		}
	}

	/// <summary>
	/// Record 99: end of the bill of quantities with its totals; columns 70-74 the number of items.
	/// </summary>
	public class GAEB90ExportLine99: GAEB90ExportLineTotal
	{
		// properties

		public string SumPriceGrossSign { get; set; }

		// ctor

		public GAEB90ExportLine99()
		{
			LineType = "99";
		}
	}
} // namespace WinGAEB
