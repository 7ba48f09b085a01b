/*
 * Turns GAEB 90 text made of fixed 80-character records into tokens for a gppg-generated parser.
 * Each yylex call pulls lines through ReadLine until one yields a token, and the record type in
 * the first two characters chooses the token. ReadLine brings lines to 80 characters: it cuts
 * longer ones and rejoins a line split in two, keeping an unused look-ahead line in _nextLine for
 * the next call. Baum and LineCounter must be assigned before the first yylex, since it writes to
 * both. Along the way it records the OZ mask from the 00 record and counts 11 and 21 records on
 * the tree.
 */
using System;
using System.IO;

#region Using Directives
using WinGAEB.Tools;
using WinGAEB.LoadStatistics;
using WinGAEB.Baum;
#endregion

namespace WinGAEB.Import
{
	/* Lexical analyzer for GAEB 90 input with 80-character lines */
	public class Gaeb90Lexer : QUT.Gppg.AbstractScanner<ValueType, QUT.Gppg.LexLocation>
	{
		#region Member
		/// <summary>
		/// The reader is consumed line by line and is never closed here.
		/// </summary>
		private System.IO.TextReader _quelle;
		/// <summary>
		/// The current record after control characters have been replaced. It stays 80 characters
		/// long, so fixed column offsets remain valid.
		/// </summary>
		private string _zeile;
		/// <summary>
		/// Holds a line that ReadLine read ahead but did not merge. The next ReadLine returns it
		/// before reading from the source again.
		/// </summary>
		private string _nextLine;
		private GAEB90RootNode _baum;
		private LineCounter _lineCounter;
		#endregion

		#region Eigenschaften
		public GAEB90RootNode Baum
		{
			set { _baum = value; }
			get { return _baum; }
		}
		public LineCounter LineCounter
		{
			get { return _lineCounter; }
			set { _lineCounter = value; }
		}
		#endregion

		public Gaeb90Lexer(System.IO.TextReader quelle) : base()
		{
			this._quelle = quelle;
		}

		/// <summary>
		/// Loops until a token is returned. Record types with no token of their own (other T lines,
		/// 7x except 79, all 8x, and lines of five characters or fewer) are skipped by reading the
		/// next line and looping again. A null line ends the loop with EOF.
		/// </summary>
		public override int yylex()
		{
			int anzahl;
			string yyInput = ReadLine();
			// The counter rises once per ReadLine result, so two physical lines joined into one
			// record count as one.
			LineCounter.Increase();
			while (yyInput != null)
			{
				int cLength = yyInput.Length;
				// Only exact 80-character lines are tokenized. Lengths 6 to 79 give TZAERR, and 0
				// to 5 (for example blank lines) are skipped.
				if (cLength == 80)
				{
					_zeile = "";
					for (anzahl = 0; anzahl < 80; anzahl++)
					{
						// Control characters are converted to spaces.
						if ((yyInput[anzahl] < ' ') && (yyInput[anzahl] > '\x0000'))
							this._zeile = this._zeile + ' ';
						else
							this._zeile = this._zeile + yyInput[anzahl];
					}
					// ZA is set before dispatch, so the parser receives the record text with every
					// token, TZAERR included.
					this.yylval.ZA = this._zeile.ToString();
					if (_zeile[0] == 'T')
					{
						if (_zeile[1] == '0') return (int)Tokens.TZA_0;
						if (_zeile[1] == '1') return (int)Tokens.TZA_1;
						if (_zeile[1] == '9') return (int)Tokens.TZA_9;
						yyInput = ReadLine();
						LineCounter.Increase();
						continue;
					}
					else
						if (_zeile[0] == '0')
						{
							if (_zeile[1] == '0')
							{
								// Nine characters from index 62 of a 00 record become the OZ mask.
								// An all-zero mask is replaced by a fixed one in both the tree and
								// ZA, so the parser and the tree agree.
								_baum.OzMask = _zeile.Substring(62, 9);
								if (_baum.OzMask == "000000000")
								{
									_baum.OzMask = "112234PPI";
									_zeile = _zeile.Remove(62, 9).Insert(62, "112234PPI");
									this.yylval.ZA = this._zeile.ToString();
								}
								return (int)Tokens.TZA_00;
							}
							if (_zeile[1] == '1') return (int)Tokens.TZA_01;
							if (_zeile[1] == '2') return (int)Tokens.TZA_02;
							if (_zeile[1] == '3') return (int)Tokens.TZA_03;
							if (_zeile[1] == '4') return (int)Tokens.TZA_04;
							if (_zeile[1] == '5') return (int)Tokens.TZA_05;
							if (_zeile[1] == '6') return (int)Tokens.TZA_06;
							if (_zeile[1] == '7') return (int)Tokens.TZA_07;
							if (_zeile[1] == '8') return (int)Tokens.TZA_08;
							return (int)Tokens.TZAERR;
						}
						else
							if (_zeile[0] == '1')
							{
								if (_zeile[1] == '0') return (int)Tokens.TZA_10;
								if (_zeile[1] == '1')
								{
									// Tallies type 11 records as the lexer meets them. Type 21 is
									// tallied the same way below.
									_baum.NZA11file++;
									return (int)Tokens.TZA_11;
								}
								if (_zeile[1] == '2') return (int)Tokens.TZA_12;
								return (int)Tokens.TZAERR;
							}
							else
								if (_zeile[0] == '2')
								{
									if (_zeile[1] == '0') return (int)Tokens.TZA_20;
									if (_zeile[1] == '1')
									{
										_baum.NZA21file++;
										return (int)Tokens.TZA_21;
									}
									if (_zeile[1] == '2') return (int)Tokens.TZA_22;
									if (_zeile[1] == '3') return (int)Tokens.TZA_23;
									if (_zeile[1] == '4') return (int)Tokens.TZA_24;
									if (_zeile[1] == '5') return (int)Tokens.TZA_25;
									if (_zeile[1] == '6') return (int)Tokens.TZA_26;
									if (_zeile[1] == '7') return (int)Tokens.TZA_27;
									if (_zeile[1] == '8') return (int)Tokens.TZA_28;
									return (int)Tokens.TZAERR;
								}
								else
									if (_zeile[0] == '3')
									{
										if (_zeile[1] == '0') return (int)Tokens.TZA_30;
										if (_zeile[1] == '1') return (int)Tokens.TZA_31;
										if (_zeile[1] == '2') return (int)Tokens.TZA_32;
										if (_zeile[1] == '3') return (int)Tokens.TZA_33;
										if (_zeile[1] == '4') return (int)Tokens.TZA_34;
										if (_zeile[1] == '5') return (int)Tokens.TZA_35;
										return (int)Tokens.TZAERR;
									}
									else
										if (_zeile[0] == '4')
										{
											if (_zeile[1] == '1') return (int)Tokens.TZA_41;
											if (_zeile[1] == '2') return (int)Tokens.TZA_42;
											if (_zeile[1] == '5') return (int)Tokens.TZA_45;
											if (_zeile[1] == '6') return (int)Tokens.TZA_46;
											if (_zeile[1] == '7') return (int)Tokens.TZA_47;
											return (int)Tokens.TZAERR;
										}
										else
											if (_zeile[0] == '7')
											{
												// Only 79 produces a token here. Other 7x lines read
												// the next line, fall out of the if-chain and loop.
												if (_zeile[1] == '9') return (int)Tokens.TZA_79;
												else
												{
													yyInput = ReadLine();
													LineCounter.Increase();
												}
											}
											else
												if (_zeile[0] == '8')
												{
													// Every 8x record is skipped.
													yyInput = ReadLine();
													LineCounter.Increase();
												}
												else
													if (_zeile[0] == '9')
													{
														if (_zeile[1] == '9') return (int)Tokens.TZA_99;
														return (int)Tokens.TZAERR;
													}
													else
														if (_zeile[0] == (char)26) // End of file
														{
															return (int)Tokens.EOF;
														}
														else return (int)Tokens.TZAERR;
				}
				else if (cLength > 5)
					return (int)Tokens.TZAERR;
				else
				{
					yyInput = ReadLine();
					LineCounter.Increase();
				}
			}
			// The source is exhausted.
			return (int)Tokens.EOF;
		}

		/// <summary>
		/// An empty pending line counts as none, so it is dropped and a fresh line is read instead.
		/// </summary>
		private string ReadLine()
		{
			string rueck;
			if (!string.IsNullOrEmpty(_nextLine))
			{
				rueck = _nextLine;
				_nextLine = null;
				return rueck;
			}
			string val = _quelle.ReadLine();
			if (val == null) return val;
			int valLength = val.Length;
			if (valLength != 80)
			{
				// A longer line keeps only its first 80 characters.
				if (valLength > 80)
					val = val.Substring(0, 80);
				else
				{
					// A line of 6 to 74 characters is treated as the first half of a split record.
					// Example: 40 + 39 + 1 = 80 joins with a space; 50 + 30 = 80 joins directly.
					// Any other sum leaves the read-ahead line in _nextLine. Lines of 75 to 79
					// characters come back unchanged.
					if ((valLength >= 6) && (valLength < 75))
					{
						_nextLine = _quelle.ReadLine();
						// At end of input the look-ahead is null and the short line is returned as
						// is.
						if (_nextLine != null)
						{
							int nextLength = _nextLine.Length;
							if (valLength + nextLength + 1 == 80)
							{
								val = val + " " + _nextLine;
								_nextLine = null;
							}
							else if (valLength + nextLength == 80)
							{
								val = val + _nextLine;
								_nextLine = null;
							}
						}
					}
				}
			}
			return val;
		}
	}
}
