/*
 * Fixed-width record lines for the GAEB 90 export. Each class holds the fields of one line kind
 * and formats them into one text line, with a line number supplied by the caller at the end.
 */
namespace WinGAEB
{
	/// <summary>
	/// Summary description for GAEB90ExportLineRaw.
	/// </summary>
	public abstract class GAEB90ExportLineRaw
	{
		

		// member variables

		private string _lineType;
		private string _oz;
		private string _text;
		/// <summary>
		/// Set when OZ or Text receives a value different from the current one. Assigning the same
		/// value again leaves it unchanged.
		/// </summary>
		private bool _filled;

		// properties

		public string LineType
		{
			get
			{
				return _lineType;
			}
			set
			{
				_lineType = value;
			}
		}	

		public string OZ
		{
			get
			{
				return _oz;
			}
			set
			{
				if(_oz != value)
				{					
					_oz = value;
					_filled = true;
				}
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if(_text != value)
				{
					_text = value;
					_filled = true;
				}
			}
		}
		
		public bool Filled
		{
			get
			{
				return _filled;
			}
			set
			{
				_filled = value;
			}
		}
		// ctor

		protected GAEB90ExportLineRaw()
		{
			_lineType = null;
			_oz = null;
			_text = null;
			_filled = false;
		}		
	}

	/// <summary>
	/// Summary description for GAEB90ExportLineT0.
	/// </summary>
	public class GAEB90ExportLineT0: GAEB90ExportLineRaw
	{				
		// ctor

		public GAEB90ExportLineT0()			
		{			
			LineType = "T0";
			Filled = true;
		}	

		// to string
		public string ToString(string lineNo)
		{			
			// The two-character type, 72 blanks, then the line number.
			string sLine = string.Format("T0{0}{1}", new string(' ', 72), lineNo);			
			return sLine;
		}
	}
	/// <summary>
	/// Summary description for GAEB90ExportLineT1.
	/// </summary>
	public class GAEB90ExportLineT1: GAEB90ExportLineRaw
	{		
		// constants
		public const int TextLength = 72;

		// ctor

		public GAEB90ExportLineT1()
		{
			LineType = "T1";
		}

		// to string
		public string ToString(string lineNo)
		{			
			string sLine;
			
			// Text is inserted as stored, without padding to TextLength, and a null Text prints as
			// nothing.
			sLine = string.Format("T1{0}{1}", Text, lineNo);			
			
			return sLine;
		}
	}

	/// <summary>
	/// Summary description for GAEB90ExportLineT9.
	/// </summary>
	public class GAEB90ExportLineT9: GAEB90ExportLineRaw
	{		
		// ctor

		public GAEB90ExportLineT9()
		{
			LineType = "T9";
			Filled = true;
		}

		// to string

		public string ToString(string lineNo)
		{			
			string sLine = string.Format("T9{0}{1}", new string(' ', 72), lineNo);															
			return sLine;
		}
	}
	/// <summary>
	/// Summary description for GAEB90ExportLine00.
	/// </summary>
	public class GAEB90ExportLine00: GAEB90ExportLineRaw
	{
		// member variables

		private string _losKZ;
		private string _dp;
		private string _kurzlang;

		// properties

		public string LosKZ
		{
			get
			{
				return _losKZ;
			}
			set
			{
				_losKZ = value;
			}
		}

		public string DP
		{
			get
			{
				return _dp;
			}
			set
			{
				_dp = value;
			}
		}

		public string Kurzlang
		{
			get
			{
				return _kurzlang;
			}
			set
			{
				_kurzlang = value;
			}
		}

		// ctor

		public GAEB90ExportLine00()
		{
			LineType = "00";
			// The blank defaults keep the field widths of 1, 2 and 1 characters when nothing is
			// set.
			LosKZ = " ";
			DP = "  ";
			Kurzlang = " ";
		}

		// to string

		public string ToString(string lineNo)
		{
			// Layout: line type, eight blanks, DP, Kurzlang, a fixed run of blanks, OZ, the
			// literal "90", LosKZ and the line number. OZ stays null unless it is set, and then
			// prints as nothing.
			string sLine = string.Format("{0}        {1}{2}                                                 {3}90{4}{5}", LineType, DP, Kurzlang, OZ, LosKZ, lineNo);
            return sLine;
		}
	}
} // namespace WinGAEB
