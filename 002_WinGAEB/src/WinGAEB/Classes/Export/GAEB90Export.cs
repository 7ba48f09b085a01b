/*
 * Export nodes that collect fixed-width record objects and write them, one numbered line each,
 * into a GAEB 90 file or a D84 file. Property setters and Add methods only pad, cut or flag values
 * into the line objects each node holds, and nothing is written until a save method runs. The root
 * node creates the file, resets the shared ExportHelper line counter to 1 and asks each child to
 * save. Every child takes the next number from that helper for each line it writes, so numbering
 * follows write order across the whole tree. In D84 output, sub-description nodes force the TB
 * flag and leave out their short-text lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using WinGAEB.Baum;

namespace WinGAEB {
	//-------------------------------------------------------------------------			
	
	// class GAEB90ExportUnterbeschreibungNode ------------------------------ 
	
	public class GAEB90ExportUnterbeschreibungNode : GAEB90ExportNode {
	
		// member variables
	
		private GAEB90ExportLine24 _line24;			
		private List<GAEB90ExportLine25> _lines25;
		/// <summary>
		/// Long-text lines and text-complement lines share this list, so their output order is the
		/// order of the Add calls.
		/// </summary>
		private List<GAEB90ExportLine26> _lines26;

		public string UB
		{
			// Only one- or two-character values are accepted, and a single character is
			// right-aligned with a leading blank, so "5" becomes " 5". Null or longer values leave
			// the current OZ as it was.
			set
			{
				if(value == null)
					return;

				if(!(value.Length == 1 || value.Length == 2))
					return;

				if(value.Length == 1)
				{
					_line24.OZ = " " + value;
					return;
				}

				if(value.Length == 2)
				{
					_line24.OZ = value;
					return;
				}
			}
		}		   

		public decimal Quantity
		{
			set
			{
				// This exact value is treated as a marker that blanks the eleven-character
				// quantity field instead of formatting a number.
				if(value == -11111111M)
				{
					_line24.Quantity = "           ";
					return;
				}
				// A negative value is written as its magnitude plus a separate sign field.
				if(value < 0)					
				{
					value = value * -1;
					_line24.QuantitySign = "-";
				}

				// Three implied decimals: 12.5 becomes 12500 and prints as "00000012500". The cast
				// drops any further digits, so 1.2345 gives 1234.
				long lQuantity = (long)(value * 1000);
				_line24.Quantity = string.Format("{0:D11}", lQuantity);
			}
		}

		public string QuantityUnit
		{
			set
			{
				if(!String.IsNullOrEmpty(value))
				{
					// Padding with four blanks and then cutting keeps the unit at exactly four
					// characters, so "m2" becomes "m2  " and "Stück" becomes "Stüc".
					string sUnit =  value + "    ";
					_line24.Einheit = sUnit.Substring(0, 4);
				}
				else
				{
					_line24.Einheit = "    ";
				}				
			}
		}

		public bool TA
		{
			set
			{
				if(value == true)
				{
					_line24.TA = "X";
				}
				else
				{
					_line24.TA = " ";
				}
			}
		}

		public bool TB
		{
			set
			{
				if(value == true)
				{
					_line24.TB = "X";
				}
				else
				{
					_line24.TB = " ";
				}
			}
		}

		public bool StLB
		{
			set
			{
				// StLB and STLK write the same field, so the setter called last wins. Setting
				// either one to false blanks the field even if the other had set it.
				if(value == true)
				{
					_line24.Textsyst = "1";
				}
				else
				{
					_line24.Textsyst = " ";
				}
			}
		}

		public bool STLK
		{
			set
			{
				if(value == true)
				{
					_line24.Textsyst = "2";
				}
				else
				{
					_line24.Textsyst = " ";
				}
			}
		}

		public string Stlnr
		{
			set
			{
				if(!String.IsNullOrEmpty(value))
				{
					// The number is padded and cut to exactly 17 characters, and a null or empty
					// value leaves the earlier number in place.
					string sStlnr =  value + "                 ";
					_line24.Stlnr = sStlnr.Substring(0, 17);
				}
			}
		}

		public bool QtyTbd
		{
			set
			{
				if(value == true)
				{
					_line24.KZFRMENG = "X";
				}
				else
				{
					_line24.KZFRMENG = " ";
				}
			}
		}

		// ctor

		public GAEB90ExportUnterbeschreibungNode() : base(TNode.LeitUndUnterbeschreibung)	
		{	
			// The line objects are created once here, so setter and Add calls build them up until
			// a save writes them.
			_line24  = new GAEB90ExportLine24();			
			_lines25 = new List<GAEB90ExportLine25>();
			_lines26 = new List<GAEB90ExportLine26>();
		}

		/// <summary>
		/// Stored as a type B complement in the long-text list.
		/// </summary>
		public void AddBidderComplementLine(string no, string text)
		{
			// it is defined in GAEB model that row style 25 cannot be used for TEKZ=A and TEKZ=B

			AddTextComplementLine(no, text, "B");
		}

		public void AddTextComplementLine(string no, string text, string type)
		{
			GAEB90ExportLine26 line26 = new GAEB90ExportLine26();
		
			if(line26 != null)
			{
				// A number that is not exactly two characters is replaced by "61", and a type that
				// is not exactly one character falls back to "B".
				if(no.Length == 2)
				{
					line26.KNR = no;
				}
				else
				{
					line26.KNR = "61";
				}

				if(type.Length == 1)
				{
					line26.TEKZ = type;				
				}
				else
				{
					line26.TEKZ = "B";								
				}
								
				// The line is kept only when the text has more than two characters, padded and cut
				// to 55. Otherwise the built line is dropped and nothing is added.
				if(text != null)
				{
					if(text.Length > 2)
					{
						string sText = text + new string(' ', 55);
						line26.Text = sText.Substring(0, 55);

						_lines26.Add(line26);
					}
				}
			}
		}

		public void AddShortTextLine(string text)
		{
			GAEB90ExportLine25 line25 = new GAEB90ExportLine25();

			if(line25 != null && !String.IsNullOrEmpty(text))
			{
				string sText = text + new string(' ', 70);
				// Short text is padded or cut to exactly 70 characters, and null or empty text
				// adds nothing.
				line25.Text = sText.Substring(0, 70);

				_lines25.Add(line25);
			}
		}

		// just add full text lines

		public void AddFullTextLine(string text)
		{
			GAEB90ExportLine26 line26 = new GAEB90ExportLine26();
		
			if(line26 != null && !String.IsNullOrEmpty(text))
			{
				string sText = text + new string(' ', 55);
				// Long text is padded or cut to exactly 55 characters, and null or empty text adds
				// nothing.
				line26.Text = sText.Substring(0, 55);

				_lines26.Add(line26);
			}
		}
	
		// save

		public override bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
		{
			bool bRet = true;
			
			// Line 24

			string sLineNo = exportHelper.GetAndIncreaseLineNumber();
			string sLineText = _line24.ToString(sLineNo);
			streamWriter.WriteLine(sLineText);

            // Line 25
			if(_lines25 != null && _lines25.Count > 0)
			{				
				foreach(GAEB90ExportLine25 line in _lines25)
				{
					// Each line takes the next number from the shared helper, so this node's lines
					// continue from wherever the previous node stopped.
					sLineNo = exportHelper.GetAndIncreaseLineNumber();
					sLineText = line.ToString(sLineNo);
					streamWriter.WriteLine(sLineText);
				}
			}

            // Line 26
			if(_lines26 != null && _lines26.Count > 0)
			{				
				foreach(GAEB90ExportLine26 line in _lines26)
				{
					sLineNo = exportHelper.GetAndIncreaseLineNumber();
					sLineText = line.ToString(sLineNo);
					streamWriter.WriteLine(sLineText);
				}
			}

			// Reports success; any exception from writing reaches the root's catch block.
			return bRet;
		}

		public override bool SaveToD84File(StreamWriter streamWriter, ExportHelper exportHelper)
		{
			// TB is forced to "X" on the stored line object, so it stays set for any later save of
			// this node, GAEB 90 included. Short-text lines are not written.
			bool bRet = true;
			
			// D84 does not know short text lines - just 24er and 26er lines
			
			_line24.TB = "X";

			string sLineNo = exportHelper.GetAndIncreaseLineNumber();
			string sLineText = _line24.ToString(sLineNo);
			streamWriter.WriteLine(sLineText);

			if(_lines26 != null && _lines26.Count > 0)
			{				
				foreach(GAEB90ExportLine26 line in _lines26)
				{
					sLineNo = exportHelper.GetAndIncreaseLineNumber();
					sLineText = line.ToString(sLineNo);
					streamWriter.WriteLine(sLineText);
				}
			}

			return bRet;
		}
	}

	public class AusfuehrungsbeschreibungsTeil
	{
		private GAEB90ExportLine42 _line42;
		private List<GAEB90ExportLine25> _lines25;
		private List<GAEB90ExportLine26> _lines26;

		// ctor

		public AusfuehrungsbeschreibungsTeil()
		{
			_line42 = new GAEB90ExportLine42();
			_lines25 = new List<GAEB90ExportLine25>();
			_lines26 = new List<GAEB90ExportLine26>();
        }

		public void AddTextComplementLine(string no, string text, string type)
		{
			GAEB90ExportLine26 line26 = new GAEB90ExportLine26();
		
			if(line26 != null)
			{
				// A number that is not two characters becomes "61", a type that is not one
				// character becomes "B", and text of two characters or fewer adds no line.
				if(no.Length == 2)
				{
					line26.KNR = no;
				}
				else
				{					
					line26.KNR = "61";
				}

				if(type.Length == 1)
				{
					line26.TEKZ = type;
				}
				else
				{
					line26.TEKZ = "B";
				}
								
				if(text != null)
				{
					if(text.Length > 2)
					{
						string sText = text + new string(' ', 55);
						line26.Text = sText.Substring(0, 55);

						_lines26.Add(line26);
					}
				}
			}
		}

		public void AddShortTextLine(string text)
		{
			GAEB90ExportLine25 line25 = new GAEB90ExportLine25();

			if(line25 != null && !String.IsNullOrEmpty(text))
			{
				string sText = text + new string(' ', 70);
				line25.Text = sText.Substring(0, 70);

				_lines25.Add(line25);
			}
		}

		// just add full text lines

		public void AddFullTextLine(string text)
		{
			GAEB90ExportLine26 line26 = new GAEB90ExportLine26();
		
			if(line26 != null && !String.IsNullOrEmpty(text))
			{
				string sText = text + new string(' ', 55);
				line26.Text = sText.Substring(0, 55);

				_lines26.Add(line26);
			}
		}

		// save						

		public void SaveToD83File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
		{
			// line 42

			string sLineNo = exportHelper.GetAndIncreaseLineNumber();
			string sLineText = _line42.ToString(sLineNo);
			streamWriter.WriteLine(sLineText);
			
			// line 25

			if(_lines25 != null && _lines25.Count > 0)
			{				
				foreach(GAEB90ExportLine25 line in _lines25)
				{
					sLineNo = exportHelper.GetAndIncreaseLineNumber();
					sLineText = line.ToString(sLineNo);
					streamWriter.WriteLine(sLineText);
				}
			}

			// line 26

			if(_lines26 != null && _lines26.Count > 0)
			{				
				foreach(GAEB90ExportLine26 line in _lines26)
				{
					sLineNo = exportHelper.GetAndIncreaseLineNumber();
					sLineText = line.ToString(sLineNo);
					streamWriter.WriteLine(sLineText);
				}
			}												
		}

		/// <summary>
		/// Writes the same lines in the same order as SaveToD83File, short-text lines included.
		/// </summary>
		public void SaveToD84File(StreamWriter streamWriter, ExportHelper exportHelper)
		{
			// line 42

			string sLineNo = exportHelper.GetAndIncreaseLineNumber();
			string sLineText = _line42.ToString(sLineNo);
			streamWriter.WriteLine(sLineText);
			
			// line 25

			if(_lines25 != null && _lines25.Count > 0)
			{				
				foreach(GAEB90ExportLine25 line in _lines25)
				{
					sLineNo = exportHelper.GetAndIncreaseLineNumber();
					sLineText = line.ToString(sLineNo);
					streamWriter.WriteLine(sLineText);
				}
			}

			// line 26

			if(_lines26 != null && _lines26.Count > 0)
			{				
				foreach(GAEB90ExportLine26 line in _lines26)
				{
					sLineNo = exportHelper.GetAndIncreaseLineNumber();
					sLineText = line.ToString(sLineNo);
					streamWriter.WriteLine(sLineText);
				}
			}						
		}
	}

	/// <summary>
	/// Summary description for GAEB90ExportAusfuehrungsbeschreibungNode.
	/// </summary>
	/// 
	public class GAEB90ExportAusfuehrungsbeschreibungNode: GAEB90ExportNode
	{
		public const int maxShortTextLength = 70;
		public const int maxFullTextLength = 55;
		
		
        // member variables

        private GAEB90ExportLine41 _line41;
		private List<AusfuehrungsbeschreibungsTeil> _parts;

		// ctor

		public GAEB90ExportAusfuehrungsbeschreibungNode(): base(TNode.Ausfuehrungsbeschreibung)	
		{	
			_line41 = new GAEB90ExportLine41();
			_parts  = new List<AusfuehrungsbeschreibungsTeil>();
		}				

		// save to file

		public override bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
		{
			bool bRet = true;
			
			if(_parts != null && _parts.Count > 0)
			{				
				// line 41

				string sLineNo = exportHelper.GetAndIncreaseLineNumber();
				string sLineText = _line41.ToString(sLineNo);
				streamWriter.WriteLine(sLineText);

                // parts

                foreach (AusfuehrungsbeschreibungsTeil part in _parts)
				{
					// For GAEB 90 output each part is written through its D83 method.
					part.SaveToD83File(streamWriter, exportHelper, loadStatistics);				
				}
			}
			return bRet;		
		}

		public override bool SaveToD84File(StreamWriter streamWriter, ExportHelper exportHelper)
		{
			bool bRet = true;
			
			if(_parts != null && _parts.Count > 0)
			{				
				// line 41

				string sLineNo = exportHelper.GetAndIncreaseLineNumber();
				string sLineText = _line41.ToString(sLineNo);
				streamWriter.WriteLine(sLineText);

                // parts

                foreach (AusfuehrungsbeschreibungsTeil part in _parts)
				{
					// In D84 output a part keeps its short-text lines, unlike the sub-description
					// node.
					part.SaveToD84File(streamWriter, exportHelper);				
				}
			}			
			return bRet;		
		}									
				
		// properties

		public void Ausnr(string nr)
		{
			string ausnr = nr;
			// Left-pads with zeros to four characters and keeps only the first four, so "7"
			// becomes "0007" and "12345" becomes "1234".
			while(ausnr.Length < 4)
				ausnr = "0" + ausnr;		
			_line41.Ausnr = ausnr.Substring(0, 4);		
		}

		public void Ausbez(string bez)
		{
			// Padded with blanks and cut to 55 characters.
			string ausbez = bez + new string(' ', 55);
			_line41.Ausbez = ausbez.Substring(0, GAEB90ExportAusfuehrungsbeschreibungNode.maxFullTextLength);		
		}
				
		// methoden
						
		public void AddAusfuehrungsbeschreibungsTeil(AusfuehrungsbeschreibungsTeil ausfuehrungsbeschreibungsTeil)
		{					
			_parts.Add(ausfuehrungsbeschreibungsTeil);
		}
	}

	/// <summary>
	/// Summary description for GAEB90ExportHinweistextNode.
	/// </summary>
	/// 
	public class GAEB90ExportHinweistextNode: GAEB90ExportNode
	{
		public const int maxFullTextLength = 55;

		// member variables

		private GAEB90ExportLine20 _line20;
		private List<GAEB90ExportLine26> _lines26;

		// ctor

		public GAEB90ExportHinweistextNode(): base(TNode.Hinweistext)	
		{	
			_line20  = new GAEB90ExportLine20();			
			_lines26 = new List<GAEB90ExportLine26>();
		}

        //==================================================================================================
        // properties of Hinweistext

		public bool StLB
		{
			set
			{
				if(value == true)
				{
					// StLB and STLK share this one field, so the setter called last decides its
					// value.
					_line20.Textsys = "1";
				}
				else
				{
					_line20.Textsys = " ";
				}
			}
		}

		public bool STLK
		{
			set
			{
				if(value == true)
				{
					_line20.Textsys = "2";
				}
				else
				{
					_line20.Textsys = " ";
				}
			}
		}

		public string Stlnr
		{
			set
			{
				if(!String.IsNullOrEmpty(value))
				{
					string sStlnr =  value + "                 ";
					// Padded and cut to 17 characters; null or empty leaves the field unchanged.
					_line20.Stlnr = sStlnr.Substring(0, 17);
				}
			}
		}

		public bool TA
		{
			set
			{
				if(value == true)
				{
					_line20.TA = "X";
				}
				else
				{
					_line20.TA = " ";
				}
			}
		}

		public bool TB
		{
			set
			{
				if(value == true)
				{
					_line20.TB = "X";
				}
				else
				{
					_line20.TB = " ";
				}
			}
		}
		
		// prepare

		public void AddFullTextLine(string text)
		{
			GAEB90ExportLine26 line26 = new GAEB90ExportLine26();
		
			if(line26 != null && text != null && text.Length > 0)
			{
				// Padding to 70 and cutting to 55 leaves exactly 55 characters, so longer text is
				// cut at 55.
				string sText = text + new string(' ', 70);
				line26.Text = sText.Substring(0, GAEB90ExportHinweistextNode.maxFullTextLength);

				_lines26.Add(line26);
			}
		}

		public void AddBidderComplementLine(string no, string text)
		{
			// it is defined in GAEB model that row style 25 cannot be used for TEKZ=A and TEKZ=B

			AddTextComplementLine(no, text, "B");
		}

		public void AddTextComplementLine(string no, string text, string type)
		{
			GAEB90ExportLine26 line26 = new GAEB90ExportLine26();
		
			if(line26 != null)
			{
				// A number that is not two characters becomes "61", a type that is not one
				// character becomes "B", and text of two characters or fewer adds no line.
				if(no.Length == 2)
				{
					line26.KNR = no;
				}
				else
				{
					line26.KNR = "61";
				}

				if(type.Length == 1)
				{
					line26.TEKZ = type;				
				}
				else
				{
					line26.TEKZ = "B";								
				}
								
				if(text != null)
				{
					if(text.Length > 2)
					{
						string sText = text + new string(' ', 55);
						line26.Text = sText.Substring(0, GAEB90ExportHinweistextNode.maxFullTextLength);

						_lines26.Add(line26);
					}
				}
			}
		}
	
		// save
		
		public override bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
		{			
			// Line 20

			string sLineNo = exportHelper.GetAndIncreaseLineNumber();
			string sLineText = _line20.ToString(sLineNo);
			streamWriter.WriteLine(sLineText);

            // lines 26

			if(_lines26 != null && _lines26.Count > 0)
			{				
				foreach(GAEB90ExportLine26 line in _lines26)
				{
					sLineNo = exportHelper.GetAndIncreaseLineNumber();
					sLineText = line.ToString(sLineNo);
					streamWriter.WriteLine(sLineText);
				}
			}

			return true;
		}

		public override bool SaveToD84File(StreamWriter streamWriter, ExportHelper exportHelper)
		{	           	
			// Line 20

			string sLineNo = exportHelper.GetAndIncreaseLineNumber();
			string sLineText = _line20.ToString(sLineNo);
			streamWriter.WriteLine(sLineText);

            // lines 26

			if(_lines26 != null && _lines26.Count > 0)
			{				
				foreach(GAEB90ExportLine26 line in _lines26)
				{
					sLineNo = exportHelper.GetAndIncreaseLineNumber();
					sLineText = line.ToString(sLineNo);
					streamWriter.WriteLine(sLineText);
				}
			}

			return true;
		}
	}

	public class GAEB90ExportRootNode: GAEB90ExportNode
	{		
		// member variables

		private ExportHelper _exportHelper;

		// properties

		public ExportHelper ExportHelper
		{
			get
			{
				return _exportHelper;
			}
		}

		// ctor

		public GAEB90ExportRootNode(Import.OzMask ozMask, VatRateCenter vatRateCenter, bool topLevelAreLots, string phase) : base(TNode.Root)	
		{		
			// The helper created here is passed to every child, so its line counter and settings
			// are shared across the whole export.
			_exportHelper = new ExportHelper(ozMask, phase);
			// A missing high VAT rate is stored as 0.
			_exportHelper.Vat = vatRateCenter.HighVatRate != null ? (double)vatRateCenter.HighVatRate : 0D ;
			_exportHelper.HaveLots = topLevelAreLots;
		}

		// save
		public bool SaveToGAEB90File(string fileName, out System.Exception exception, LoadStatistics.LoadStatistics loadStatistics)
		{			
			bool bRetVal        = false;
			exception			= null;
			FileStream stream	= null;
			StreamWriter streamWriter = null;

			try
			{
				// File.Create replaces any existing file of that name.
				stream = File.Create(fileName);

                Encoding encoding = Encoding.ASCII;
                try
                {
                    // Falls back to ASCII if the CP850 code page cannot be obtained on the running
                    // platform.
                    encoding = Encoding.GetEncoding("CP850");
                }
                catch
                {
                    // ignored
                    encoding = Encoding.ASCII;
                }

                streamWriter = new StreamWriter(stream, encoding);
				// Resetting the counter to 1 makes each save start numbering afresh, even when the
				// same root is saved twice.
				_exportHelper.LineNumber = 1;

                // Save tree

                foreach (GAEB90ExportNode node in _children)
				{					
					// Children are written in list order, and each one writes its own lines and
					// advances the shared counter.
					node.SaveToGAEB90File(streamWriter, _exportHelper, loadStatistics);
				}

				bRetVal = true;
			}
			catch(Exception ex)
			{
				// A failure is returned through the out parameter and the method returns false
				// instead of throwing. Lines written before the failure remain in the file.
				exception = ex;
			}
			finally
			{
				// Closing the writer flushes buffered lines and closes the underlying file stream.
				if (streamWriter != null)
					streamWriter.Close();
			}
			
			return bRetVal;
		}

		public bool SaveToD84File(string fileName, out System.Exception exception )
		{
			bool bRetVal        = false;
			exception			= null;
			FileStream stream	= null;
			StreamWriter streamWriter = null;

			try
			{
				stream = File.Create(fileName);

                Encoding encoding = Encoding.ASCII;
                try
                {
                    encoding = Encoding.GetEncoding("CP850");
                }
                catch
                {
                    // ignored
                    encoding = Encoding.ASCII;
                }

                streamWriter = new StreamWriter(stream, encoding);
				// Follows the same flow as the GAEB 90 save, with each child writing its D84 form.
				_exportHelper.LineNumber = 1;

                // save tree

                foreach (GAEB90ExportNode node in _children)
				{					
					node.SaveToD84File(streamWriter, _exportHelper);
				}

				bRetVal = true;
			}
			catch(Exception ex)
			{
				exception = ex;
			}
			finally
			{
				if (streamWriter != null)
					streamWriter.Close();
			}
			
			return bRetVal;
        }

		public override bool SaveToGAEB90File(StreamWriter streamWriter, ExportHelper exportHelper, LoadStatistics.LoadStatistics loadStatistics)
		{
			// The root writes no line of its own; the file-name overloads above drive the output.
			bool bRet = false;			
			return bRet;		
		}

		public override bool SaveToD84File(StreamWriter streamWriter, ExportHelper exportHelper)
		{
			bool bRet = false;
			return bRet;
		}	
    }
} // WinGAEB
