/*
 * Writes a bill of quantities as fixed-width text lines, with one node class per block of lines.
 * Each export node holds line objects filled through its setters, and its SaveToGAEB90File or
 * SaveToD84File writes them to a StreamWriter in a fixed order. One ExportHelper is passed to
 * every node and carries the shared settings plus the running six-digit line number. Nodes must
 * therefore be saved in file order, and each written line uses up one number. GAEB90ExportNode
 * gives all nodes a parent/child tree, and the contract-rule node writes its children before its
 * own closing line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WinGAEB.Baum;

namespace WinGAEB
{
	/// <summary>
	/// Shared state for one export run: settings read by the nodes, plus the item and line counters
	/// that advance as nodes write.
	/// </summary>
	public class ExportHelper
	{
		private Import.OzMask _ozMask;
		private double _vat;
		private int _lineNumber;
		private int _itemCount;
		private bool _haveLots;
		private string _dp;
		private bool _bidUpDown;
		private bool _writePriceSplit;

		public string ItemCount
		{
			// Five digits with leading zeros, so 42 items give "00042"; a count above 99999 prints
			// with more digits.
			get { return String.Format("{0:D5}", _itemCount); }
		}

		public void IncreaseItemCount()
		{
			++_itemCount;
		}

		public Import.OzMask OzMask
		{
			get { return _ozMask; }
			set { _ozMask = value; }
		}

		public double Vat
		{
			get { return _vat; }
			set { _vat = value; }
		}

		/// <summary>
		/// Write-only; sets the number that the next GetAndIncreaseLineNumber call returns.
		/// </summary>
		public int LineNumber
		{
			set { _lineNumber = value; }
		}
		public bool HaveLots
		{
			get { return _haveLots; }
			set { _haveLots = value; }
		}
		public string DP
		{
			get { return _dp; }
			set { _dp = value; }
		}
		public bool BidUpDown
		{
			get { return _bidUpDown; }
			set { _bidUpDown = value; }
		}
		public bool WritePriceSplitInItems
		{
			get { return _writePriceSplit; }
			set { _writePriceSplit = value; }
		}

		/// <summary>
		/// Returns the current number and then increments it: after construction the first call
		/// yields "000001" and the next "000002".
		/// </summary>
		public string GetAndIncreaseLineNumber() 
		{ 
			string ret = String.Format("{0:D6}", _lineNumber++);

			return ret;
		}

		public ExportHelper(Import.OzMask ozMask, string phase)
		{
			_ozMask = ozMask;
			_lineNumber = 1;
			_itemCount = 0;
			_vat = 0.0;
			_haveLots = false;
			_dp = phase;
			_bidUpDown = false;
			_writePriceSplit = false;
		}

		/// <summary>
		/// Copies the settings of src but restarts line numbering at 1; the item count is not
		/// copied and starts at the field default of zero.
		/// </summary>
		private ExportHelper(ExportHelper src)
		{
			_ozMask = src.OzMask;
			_lineNumber = 1;
			_vat = src._vat;
			_haveLots = src.HaveLots;
			_dp = src._dp;
			_bidUpDown = src._bidUpDown;
			_writePriceSplit = src._writePriceSplit;
		}
	}

	/// <summary>
	/// Base of all export nodes. Children stays null until the first AddChild, so code that walks
	/// it must check for null, as the derived Save methods do.
	/// </summary>
	public abstract class GAEB90ExportNode
	{
		private TNode _type;
		private GAEB90ExportNode _parent;
		protected List<GAEB90ExportNode> _children;

		public abstract bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics);
		public abstract bool SaveToD84File(StreamWriter streamWriter, ExportHelper exportHelper);

		public TNode Type
		{
			get { return _type; }
			protected set { _type = value; }
		}

		public GAEB90ExportNode Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public List<GAEB90ExportNode> Children
		{
			get { return _children; }
		}

		/// <summary>
		/// A null child is ignored. Otherwise the child's parent is set to this node before it is
		/// appended, and the list is created on first use.
		/// </summary>
		public virtual void AddChild(GAEB90ExportNode child)
		{
			if (child != null)
			{
				child._parent = this;
				if (_children == null)
				{
					_children = new List<GAEB90ExportNode>();
				}
				_children.Add(child);
			}
		}

		protected GAEB90ExportNode(TNode nodeType)
		{
			_type = nodeType;
			_parent = null;
			_children = null;
		}

		public static readonly decimal reservedQtyForBlanks = -11111111;
	}

	/// <summary>
	/// Container node that writes its children first, followed by one closing T9 line.
	/// </summary>
	public class GAEB90ExportVertragRegelNode : GAEB90ExportNode
	{
		GAEB90ExportLineT9 _lineT9;

		public GAEB90ExportVertragRegelNode()
			: base(TNode.VertraglRegel)
		{
			_lineT9 = new GAEB90ExportLineT9();
		}

		public override bool SaveToGAEB90File(System.IO.StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
		{
			bool result = true;

			// With no children, nothing is written, not even the T9 line, and true is returned.
			if (_children != null && _children.Count > 0)
			{
				foreach (GAEB90ExportNode exportNode in _children)
				{
					// &= evaluates every child's save even after a failure, so all children are
					// written and the result is false if any of them returned false.
					result &= exportNode.SaveToGAEB90File(streamWriter, exportHelper, loadStatistics);
				}
				{
					string n = exportHelper.GetAndIncreaseLineNumber();
					string line = _lineT9.ToString(n);
					streamWriter.WriteLine(line);
				}
			}

			return result;
		}

        /// <summary>
        /// Writes nothing and reports false; only the GAEB90 path produces output for this node.
        /// </summary>
        public override bool SaveToD84File(System.IO.StreamWriter streamWriter, ExportHelper exportHelper)
        {
			bool result = false;

			return result;
        }
	}
	/// <summary>
	/// One page of text: a T0 line followed by one T1 line per added text, each taking the next
	/// line number.
	/// </summary>
	public class GAEB90ExportVertragRegelPageNode : GAEB90ExportNode
	{
		GAEB90ExportLineT0 _lineT0;
		List<GAEB90ExportLineT1> _linesT1;

		public GAEB90ExportVertragRegelPageNode()
			: base(TNode.VertraglRegelPage)
		{
			_lineT0 = new GAEB90ExportLineT0();
			_linesT1 = new List<GAEB90ExportLineT1>();
		}
		
		/// <summary>
		/// Null or empty text adds nothing. Other text is forced to 72 characters: a 5-character
		/// string gets 67 blanks appended, and an 80-character string is cut to its first 72.
		/// </summary>
		public void AddTextLine(string text)
		{
			GAEB90ExportLineT1 lineT1 = new GAEB90ExportLineT1();
			if (lineT1 != null && text != null && text.Length > 0)
			{
				if (text.Length == 72)
				{
					lineT1.Text = text;
				}
				else
				{
					if (text.Length > 72)
					{
						lineT1.Text = text.Substring(0, 72);
					}
					else
					{
						lineT1.Text = text + GAEB90ExportLine.BLANKS_72.Substring(0, 72 - text.Length);
					}
				}

				_linesT1.Add(lineT1);
			}
		}

		public override bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
		{
			bool result = true;

			string n = exportHelper.GetAndIncreaseLineNumber();
			string line = _lineT0.ToString(n);
			streamWriter.WriteLine(line);

			if (_linesT1 != null && _linesT1.Count > 0)
			{
				foreach (GAEB90ExportLineT1 lineT1 in _linesT1)
				{
					n = exportHelper.GetAndIncreaseLineNumber();
					line = lineT1.ToString(n);
					streamWriter.WriteLine(line);
				}
			}

			return result;
		}

        public override bool SaveToD84File(System.IO.StreamWriter streamWriter, ExportHelper exportHelper)
        {
			bool result = false;

			return result;
        }
	}

	public class GAEB90ExportBeginnLVNode : GAEB90ExportNode
	{
		GAEB90ExportLine00 _line00;
		GAEB90ExportLine01 _line01;
		GAEB90ExportLine02 _line02;
		GAEB90ExportLine03 _line03;
		GAEB90ExportLine04 _line04;
		GAEB90ExportLine06 _line06;
		GAEB90ExportLine07 _line07;
		GAEB90ExportLine08 _line08;

		/// <summary>
		/// Pads and then cuts, so the stored name is exactly 40 characters. A null value becomes 40
		/// blanks, because concatenating null adds nothing.
		/// </summary>
		public string LvBez
		{
			set { _line01.Lvbez = (value + GAEB90ExportLine.BLANKS_40).Substring(0, 40); }
		}
		/// <summary>
		/// Forced to 8 characters by padding and then truncating; null leaves the current value
		/// unchanged. Datuhr and Datzus follow the same rule with 5 and 8 characters.
		/// </summary>
		public string Datang
		{
			set
			{
				if (value != null)
				{
					string v = value;
					if (v.Length != 8)
					{
						v += GAEB90ExportLine.BLANKS_8;
						v = v.Substring(0, 8);
					}
					_line01.Datang = v;
				}
			}
		}
		public string Datuhr
		{
			set
			{
				if (value != null)
				{
					string v = value;
					if (v.Length != 5)
					{
						v += GAEB90ExportLine.BLANKS_5;
						v = v.Substring(0, 5);
					}
					_line01.Datuhr = v;
				}
			}
		}
		public string Datzus
		{
			set
			{
				if (value != null)
				{
					string v = value;
					if (v.Length != 8)
					{
						v += GAEB90ExportLine.BLANKS_8;
						v = v.Substring(0, 8);
					}
					_line01.Datzus = v;
				}
			}
		}

		/// <summary>
		/// Passed through unchanged with no padding, unlike the line-01 setters above.
		/// </summary>
		public string ProBez
		{
			set { _line02.ProBez = value; }
			get { return _line02.ProBez; }
		}

		public string AGBez
		{ 
			set { _line03.AgBez = value; } 
			get { return _line03.AgBez; }
		}

		public string ANBez
		{
			set { _line04.AnBez = value; }
			get { return _line04.AnBez; }
		}

		public string Currency 
		{
			set { _line08.Waeku = value; }
			get { return _line08.Waeku; }
		}

		public string CurrencyLong
		{
			set { _line08.Waebez = value; }
			get { return _line08.Waebez; }
		}

		public void SetBezEpAn(int count, string name1, string name2, string name3, string name4)
		{
			_line06.Anzep = count;
			_line06.Bezepan1 = name1;
			_line06.Bezepan2 = name2;
			_line06.Bezepan3 = name3;
			_line06.Bezepan4 = name4;
		}

		public GAEB90ExportBeginnLVNode():base(TNode.BeginnLV)
		{
			_line00 = new GAEB90ExportLine00();
			_line01 = new GAEB90ExportLine01();
			_line02 = new GAEB90ExportLine02();
			_line03 = new GAEB90ExportLine03();
			_line04 = new GAEB90ExportLine04();
			_line06 = new GAEB90ExportLine06();
			_line07 = new GAEB90ExportLine07();
			_line08 = new GAEB90ExportLine08();
		}

		public override bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
		{
			bool result = true;

			string ln = null;
			string line = null;

			_line00.OZ = exportHelper.OzMask.AsGaeb90OzMask;
			_line00.LosKZ = exportHelper. HaveLots ? "X" : " ";
			_line00.DP = exportHelper.DP;
			_line00.Kurzlang = "L";
			ln = exportHelper.GetAndIncreaseLineNumber();
			line = _line00.ToString(ln);
			streamWriter.WriteLine(line);

			ln = exportHelper.GetAndIncreaseLineNumber();
			// Date of export, written as two-digit day, month and year separated by dots.
			_line01.Lvdatum = DateTime.Now.ToString(@"dd.MM.yy");
			_line01.Kzpreis = exportHelper.BidUpDown ? "X" : " ";
			line = _line01.ToString(ln);
			streamWriter.WriteLine(line);

			ln = exportHelper.GetAndIncreaseLineNumber();
			line = _line02.ToString(ln);
			streamWriter.WriteLine(line);

			ln = exportHelper.GetAndIncreaseLineNumber();
			line = _line03.ToString(ln);
			streamWriter.WriteLine(line);

			if ((exportHelper.DP == "85") || (exportHelper.DP == "86"))
			{
				ln = exportHelper.GetAndIncreaseLineNumber();
				line = _line04.ToString(ln);
				streamWriter.WriteLine(line);
			}
			if(_line06.Anzep > 1)
			{
				if((exportHelper.DP != "81") && (exportHelper.DP != "82"))
				{
					ln = exportHelper.GetAndIncreaseLineNumber();
					line = _line06.ToString(ln);
					streamWriter.WriteLine(line);
				}
			}

			ln = exportHelper.GetAndIncreaseLineNumber();
			line = String.Format("08{0}{1}                {2}", Currency, CurrencyLong, ln);
			streamWriter.WriteLine(line);

			return result;
		}

        public override bool SaveToD84File(System.IO.StreamWriter streamWriter, ExportHelper exportHelper)
        {
			bool result = true;

			string ln;
			string line;

			_line00.OZ = exportHelper.OzMask.AsGaeb90OzMask;
			_line00.LosKZ = exportHelper.HaveLots ? "X" : " ";
			_line00.DP = "84";
			ln = exportHelper.GetAndIncreaseLineNumber();
			line = _line00.ToString(ln);
			streamWriter.WriteLine(line);

			ln = exportHelper.GetAndIncreaseLineNumber();
			_line01.Lvdatum = DateTime.Now.ToString(@"dd.MM.yy");
			line = _line01.ToString(ln);
			streamWriter.WriteLine(line);

			ln = exportHelper.GetAndIncreaseLineNumber();
			line = _line02.ToString(ln);
			streamWriter.WriteLine(line);

			ln = exportHelper.GetAndIncreaseLineNumber();
			line = _line03.ToString(ln);
			streamWriter.WriteLine(line);

			ln = exportHelper.GetAndIncreaseLineNumber();
			line = _line04.ToString(ln);
			streamWriter.WriteLine(line);

			if (_line06.Anzep > 1)
			{
				ln = exportHelper.GetAndIncreaseLineNumber();
				line = _line06.ToString(ln);
				streamWriter.WriteLine(line);
			}

			ln = exportHelper.GetAndIncreaseLineNumber();
			line = String.Format("08{0}{1}                {2}", Currency, CurrencyLong, ln);
			streamWriter.WriteLine(line);

			return result;
		}
	}
	public class GAEB90ExportEndeLVNode : GAEB90ExportNode
	{
		GAEB90ExportLine99 _line99;

		public GAEB90ExportEndeLVNode():base(TNode.EndeLV)
		{
			_line99 = new GAEB90ExportLine99();
		}

		/// <summary>
		/// Accepts 12 or 13 characters. A 12-character value is stored with a blank sign, while a
		/// 13-character value loses its first character and gets sign "-". Any other length throws
		/// ArgumentOutOfRangeException, with "groß" in the message above 13 characters and "klein"
		/// below 12. SumPriceGross applies the same rule to the gross sum.
		/// </summary>
		public string SumPrice
		{
			set
			{
				if (value != null && (value.Length == 12 || value.Length == 13))
				{
					if (value.Length == 12)
					{
						_line99.Summe = value;
						_line99.Summin = " ";
					}
					else
					{
						_line99.Summe = value.Substring(1);
						_line99.Summin = "-";
					}
				}
				else
				{
					string message = String.Format("Der Gesamtpreis von {0} ist zu {1}.", value, value.Length > 13 ? "groß" : "klein");
					throw new ArgumentOutOfRangeException("SumPriceGross", message);
				}
			}
		}
			
		public string SumPriceGross
		{
			set
			{
				if (value != null && (value.Length == 12 || value.Length == 13))
				{
					if (value.Length == 12)
					{
						_line99.SumPriceGross = value;
						_line99.SumPriceGrossSign = " ";
					}
					else
					{
						_line99.SumPriceGross = value.Substring(1);
						_line99.SumPriceGrossSign = "-";
					}
				}
				else
				{
					string message = String.Format("Der Gesamtpreis von {0} ist zu {1}.", value, value.Length > 13 ? "groß" : "klein");
					throw new ArgumentOutOfRangeException("SumPriceGross", message);
				}
			}
		}

		/// <summary>
		/// Wrong-length or null input is replaced by blanks of the expected width instead of
		/// throwing: 2 here, 4 for CashDiscountPercent and Vat, and 7 for DiscountPercent.
		/// </summary>
		public string CashDiscountDays
		{
			set
			{
				if (value != null && value.Length == 2)
				{
					_line99.CashDiscountDays = value;
				}
				else
				{
					_line99.CashDiscountDays = "  ";
				}
			}
		}

		public string CashDiscountPercent
		{
			set
			{
				if (value != null && value.Length == 4)
				{
					_line99.CashDiscountPercent = value;
				}
				else
				{
					_line99.CashDiscountPercent = "    ";
				}
			}
		}

		public string DiscountPercent
		{
			set
			{
				if (value != null && value.Length == 7)
				{
					_line99.Aufabfak = value;
				}
				else
				{
					_line99.Aufabfak = "       ";
				}
			}
		}

		/// <summary>
		/// Sign handling differs from SumPrice. A 12-character value that is not all blanks gets
		/// sign "-", and an all-blank one leaves the sign as it was. A 13-character value loses its
		/// first character and gets a blank sign.
		/// </summary>
		public string DiscountAmount
		{
			set 
			{ 
				if (value != null && (value.Length == 12 || value.Length == 13))
				{
					if (value.Length == 12)
					{
						_line99.Aufabdm = value;
						if (value.Trim().Length > 0)
						{
							_line99.Aufabdmm = "-";
						}
					}
					else
					{
						_line99.Aufabdm = value.Substring(1);
						_line99.Aufabdmm = " ";
					}
				}
				else
				{
					string message = String.Format("Der Rabatt von {0} ist zu {1}.", value, value.Length > 13? "groß" : "klein");
					throw new ArgumentOutOfRangeException("Aufabdm", message);
				}
			}
		}

		public string Vat
		{
			set
			{
				if(value != null && value.Length == 4)
				{
					_line99.Vat = value;
				}
				else
				{
					_line99.Vat = "    ";
				}
			}
		}

		public override bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
		{
			bool result = true;

			string sum = _line99.Summe;
			string sumGross = _line99.SumPriceGross;
			string vat = _line99.Vat ?? "1900";
			// The item count is whatever exportHelper has accumulated so far, so all items must be
			// written before this line.
			string itemCount = exportHelper.ItemCount;
			string ln = exportHelper.GetAndIncreaseLineNumber();
			string percentCashDiscount = _line99.CashDiscountPercent ?? "    ";
			string daysCashDiscount = _line99.CashDiscountDays ?? "  ";
			string percentDiscount = _line99.Aufabfak ?? "       ";
			string amountDiscount = _line99.Aufabdm ?? "            ";
			string amountDiscountSign = _line99.Aufabdmm ?? " ";

			string line = String.Format(@"99{0}{7}{1}{2}{8}{9}             {3}{4}{5}{6}",
				sum, vat, sumGross, percentCashDiscount, daysCashDiscount, itemCount, ln, percentDiscount, amountDiscountSign, amountDiscount);
			streamWriter.WriteLine(line);

			return result;
		}

        public override bool SaveToD84File(System.IO.StreamWriter streamWriter, ExportHelper exportHelper)
        {
			bool result = true;

			string sum = _line99.Summe;
			string sumGross = _line99.SumPriceGross;
			string vat = _line99.Vat ?? "1900";
			string itemCount = exportHelper.ItemCount;
			string ln = exportHelper.GetAndIncreaseLineNumber();
			// Unlike the GAEB90 path, the cash discount fields have no blank fallback here, and
			// String.Format writes a null argument as an empty string.
			string percentCashDiscount = _line99.CashDiscountPercent;
			string daysCashDiscount = _line99.CashDiscountDays;
			string percentDiscount = _line99.Aufabfak ?? "       ";
			string amountDiscount = _line99.Aufabdm ?? "            ";
			string amountDiscountSign = _line99.Aufabdmm ?? " ";

			string line = String.Format(@"99{0}{7}{1}{2}{8}{9}             {3}{4}{5}{6}",
				sum, vat, sumGross, percentCashDiscount, daysCashDiscount, itemCount, ln, percentDiscount, amountDiscountSign, amountDiscount);
			streamWriter.WriteLine(line);

			return result;        
		}
	}
}
