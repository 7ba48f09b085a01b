/*
 * Holds multi-line markup text as an XML-serializable array of mixed items (div, p, span, and
 * strings that stand for br) and converts it into other forms: markup element trees for display
 * and editing, flat string lists with "<br>" markers, GAEB 90 export lines, a reduced paragraph
 * form and tgFText. tgMLText holds the top-level items, and tgpMLText holds a paragraph's spans
 * and line breaks. tgpMLText turns raw text strings into spans the first time its Items getter
 * runs after being built by the parameterless constructor. Most traversals check each item's
 * runtime type and call the child's method of the same name; items of any other type are skipped.
 * The output of Strings() feeds GetReducedXML, GetGAEB90ExportTextLines and HasValidContent.
 * tgComplBodyDec and tgComplBodyInt each wrap one numeric attribute that renders as a single span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using System.Xml.Schema;
using WinGAEB;
using WinGAEB.LoadStatistics;
using WinGAEB.Baum;

namespace GaebXmlData
{
	/// <summary>
	/// Top-level multi-line text; the runtime type of each entry in Items decides which XML element
	/// it is written as, and a br is held as a plain string.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class tgMLText : IXml2Markup
	{
		/// <summary>
		/// Entries are tgdiv, tgpMLText, tgspan or string (a br); every method here dispatches on
		/// these four types.
		/// </summary>
		private object[] itemsField;
		private string textWidthField;

		public tgMLText()
		{
			this.itemsField = null;
			this.textWidthField = null;
		}

		public tgMLText(string spanText) : this()
		{
			this.itemsField = new object[1] { tgspan.NewSpan(spanText) };
			this.textWidthField = null;
		}

		public tgMLText(string spanText, string style) : this()
		{
			this.itemsField = new object[1] { tgspan.NewSpan(spanText, style) };
			this.textWidthField = null;
		}

		/// <summary>
		/// Pairs texts and styles by position, and each text becomes its own paragraph with one
		/// span. If either list is null or empty, or the counts differ, itemsField stays null.
		/// Example: ["a","b"] with ["","x"] gives two tgpMLText.
		/// </summary>
		public tgMLText(List<string> spanTexts, List<string> spanStyles) : this()
		{
			if (spanTexts != null && spanTexts.Count > 0 && spanStyles != null && spanStyles.Count > 0
					&& spanStyles.Count == spanTexts.Count)
			{
				List<object> spans = new List<object>();
				// The enumerator is advanced in step with the foreach; equal counts were checked
				// above, so Current always refers to a real style.
				List<string>.Enumerator styleEnum = spanStyles.GetEnumerator();
				foreach (string text in spanTexts)
				{
					styleEnum.MoveNext();
					spans.Add(new tgpMLText(text, styleEnum.Current));
				}
				this.itemsField = spans.ToArray();
				this.textWidthField = null;
			}
		}

		/// <summary>
		/// All texts go into a single paragraph, with one span per string.
		/// </summary>
		public tgMLText(List<string> spanTexts): this()
		{
			if (spanTexts != null && spanTexts.Count > 0)
			{
				List<object> spans = new List<object>();
				spans.Add(new tgpMLText(spanTexts));
				this.itemsField = spans.ToArray();
				this.textWidthField = null;
			}
		}

		/// <summary>
		/// Deep copy: divs, paragraphs and spans are cloned through their copy constructors, and br
		/// strings are copied by reference because strings are immutable.
		/// </summary>
		public tgMLText(tgMLText src) : this()
		{
			if (src != null)
			{
				if (src.itemsField != null)
				{
					this.itemsField = new object[src.itemsField.Length];
					if (src.itemsField.Length > 0)
					{
						int i = 0;
						foreach (object o in src.itemsField)
						{
							if (o is tgdiv)
							{
								this.itemsField[i++] = new tgdiv((tgdiv) o);
							}
							else if (o is tgpMLText)
							{
								this.itemsField[i++] = new tgpMLText((tgpMLText)o);
							}
							else if (o is tgspan)
							{
								this.itemsField[i++] = new tgspan((tgspan) o);
							}
							else if (o is string)
							{
								this.itemsField[i++] = (string)o;
							}
						}
					}
				}
				if (src.textWidthField != null)
				{
					this.textWidthField = src.textWidthField;
				}
			}
		}

		/// <summary>
		/// Collects the leading run of unconsumed text lines whose complement kind is "M" into one
		/// paragraph per line with an empty style. Returns null when Children is null or empty or
		/// when no non-blank line is found. Children that are not Zeile, and children already
		/// consumed, are passed over.
		/// </summary>
		public static explicit operator tgMLText(GAEB90Node src)
		{
			tgMLText	retval = null;
			if (src.Children != null && src.Children.Count > 0)
			{
				List<string> complLines = new List<string>();
				List<string> styles = new List<string>();
				foreach (GAEB90Node n in src.Children)
				{
					if (!n.Consumed)
					{
						if (n.Type == TNode.Zeile)
						{
							// Example: unconsumed lines with kinds M, M, X, M give two paragraphs;
							// the loop stops at X and the last M line stays unconsumed for other
							// readers.
							if (n.TextComplementKind() == "M")
							{
								// A line is marked consumed even if its text turns out blank, so a
								// blank M line is also taken out of further processing.
								n.Consumed = true;
								string text = n.Text();
								if (!String.IsNullOrEmpty(text))
								{
									text = text.TrimEnd();
									if (!String.IsNullOrEmpty(text))
									{
										complLines.Add(text);
										styles.Add("");
									}
								}
							}
							else
							{
								break;
							}
						}
					}
				}
				if (complLines.Count > 0)
				{
					retval = new tgMLText(complLines, styles);
				}
			}
			return retval;
		}

		/// <summary>
		/// Builds a text with one paragraph containing a single span and no style.
		/// </summary>
		public static tgMLText NewParagraph(string text)
		{
			return new tgMLText() { itemsField = new object[1] { new tgpMLText(text, null) }, textWidthField = null };
		}

		/// <summary>
		/// Entfernt zusammenliegende spans
		/// </summary>
		public void MeltSpans()
		{
			// Copies the items into newItemField. A span that directly follows a kept span has its
			// Value appended to that span and is dropped, and a br string directly after a span is
			// dropped and clears the flag. spansToMelt counts the dropped entries. Example: [span
			// "a", span "b", p] becomes [span "ab", p] with spansToMelt 1.
			bool lastItemWasSpan = false;
			int spansToMelt = 0;
			object[] newItemField = null;
			object[] pruefenItemField = null;
			if (this.itemsField != null)
			{
				newItemField = new object[this.itemsField.Length];
				if (this.itemsField.Length > 0)
				{
					int iNew = 0;
					foreach (object o in this.itemsField)
					{
						if (o is tgdiv)
						{
							newItemField[iNew++] = o;
							lastItemWasSpan = false;
						}
						else if (o is tgpMLText)
						{
							newItemField[iNew++] = o;
							lastItemWasSpan = false;
						}
						else if (o is tgspan)
						{
							if (lastItemWasSpan)
							{
								((tgspan)newItemField[iNew - 1]).Value += ((tgspan)o).Value;
								++spansToMelt;
							}
							else
							{
								newItemField[iNew++] = o;
								lastItemWasSpan = true;
							}
						}
						else if (o is string)
						{
							if (lastItemWasSpan)
							{
								++spansToMelt;
								lastItemWasSpan = false;
							}
							else
							{
								newItemField[iNew++] = (string) o;
							}
						}
					}
				}
			}
			if (spansToMelt > 0)
			{
				// The array is shortened only when something was merged; otherwise newItemField is
				// discarded and itemsField is left untouched.
				pruefenItemField = new object[this.itemsField.Length - spansToMelt];
				for (int i = 0; i < this.itemsField.Length - spansToMelt; ++i)
				{
					pruefenItemField[i] = newItemField[i];
				}
				this.itemsField = pruefenItemField;
			}
		}

		/// <summary>
		/// Flattens the markup elements of all items in order, and each br string becomes a br
		/// element. If Items is null, the result is an empty list.
		/// </summary>
		public List<MarkupElement> MarkupElements(InfoClass parentInfo)
		{
			List<MarkupElement> retval = new List<MarkupElement>();
			if (this.Items != null)
			{
				foreach (object o in this.Items)
				{
					if (o is tgdiv)
					{
						retval.AddRange(((tgdiv)o).MarkupElements(parentInfo));
					}
					else if (o is tgpMLText)
					{
						retval.AddRange(((tgpMLText)o).MarkupElements(parentInfo));
					}
					else if (o is tgspan)
					{
						retval.AddRange(((tgspan)o).MarkupElements(parentInfo));
					}
					else if (o is string)
					{
						MarkupElement br = new MarkupElement(ElementType.br);
						retval.Add(br);
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Collects callbacks that write text into each span, walking items in the same order as
		/// EditableElements. A null Items reports an internal error and returns an empty list.
		/// </summary>
		public List<MarkupElement.FunctionToCallOnEditType> SetterFunctions()
		{
			List<MarkupElement.FunctionToCallOnEditType> retval = new List<MarkupElement.FunctionToCallOnEditType>();
			if (this.Items != null)
			{
				foreach (object o in this.Items)
				{
					if (o is tgdiv)
					{
						retval.AddRange(((tgdiv) o).SetterFunctions());
					}
					else if (o is tgpMLText)
					{
						retval.AddRange(((tgpMLText)o).SetterFunctions());
					}
					else if (o is tgspan)
					{
						retval.Add(((tgspan)o).SetterFunction());
					}
				}
			}
			else
			{
				StringHelper.ShowError("SetterFunctions auf leerem Markup Text aufgerufen", ErrorLevel.Error, ErrorAudience.Internal);
			}
			return retval;
		}

		/// <summary>
		/// Returns the editable text of every span in document order, either directly or through
		/// divs and paragraphs.
		/// </summary>
		public List<string> EditableElements(InfoClass parentInfo)
		{
			List<string> retval = new List<string>();
			if (this.Items != null)
			{
				foreach (object o in this.Items)
				{
					if (o is tgdiv)
					{
						retval.AddRange(((tgdiv)o).EditableElements(parentInfo));
					}
					else if (o is tgpMLText)
					{
						retval.AddRange(((tgpMLText)o).EditableElements(parentInfo));
					}
					else if (o is tgspan)
					{
						retval.Add(((tgspan)o).EditableElement());
					}
				}
			}
			else
			{
				StringHelper.ShowError("EditableElements auf leerem Markup Text aufgerufen", ErrorLevel.Error, ErrorAudience.Internal);
			}
			return retval;
		}

		/// <summary>
		/// Returns span styles in the same order as EditableElements, so the two lists line up by
		/// index.
		/// </summary>
		public List<string> EditableElementStyles(InfoClass parentInfo)
		{
			List<string> retval = new List<string>();
			if (this.Items != null)
			{
				foreach (object o in this.Items)
				{
					if (o is tgdiv)
					{
						retval.AddRange(((tgdiv) o).EditableElementStyles(parentInfo));
					}
					else if (o is tgpMLText)
					{
						retval.AddRange(((tgpMLText)o).EditableElementStyles(parentInfo));
					}
					else if (o is tgspan)
					{
						retval.Add(((tgspan)o).style);
					}
				}
			}
			else
			{
				StringHelper.ShowError("EditableElementStyles auf leerem Markup Text aufgerufen", ErrorLevel.Error, ErrorAudience.Internal);
			}
			return retval;
		}

		/// <summary>
		/// Produces plain text lines with "&lt;br&gt;" markers. Paragraph output is framed by
		/// markers, but no marker is added at the very start and none is doubled. Example: [span
		/// "a", p{span "b"}, span "c"] gives "a", "&lt;br&gt;", "b", "&lt;br&gt;", "c".
		/// </summary>
		public List<string> Strings()
		{
			List<string> retval = new List<string>();
			if (this.Items != null)
			{
				foreach (object o in Items)
				{
					if (o is tgdiv)
					{
						retval.AddRange(((tgdiv)o).Strings());
					}
					else if (o is tgpMLText)
					{
						if (retval.Count > 0 && retval.Last() != "<br>")
						{
							retval.Add("<br>");
						}
						retval.AddRange(((tgpMLText)o).Strings());
						if (retval.Count > 0 && retval.Last() != "<br>")
						{
							retval.Add("<br>");
						}
					}
					else if (o is tgspan)
					{
						string s = ((tgspan)o).String();
						if (s != null)
						{
							if (s.Contains(Environment.NewLine))
							{
								// RemoveEmptyEntries drops blank lines, so "x" + NewLine + NewLine
								// + "y" gives only x, "<br>", y.
								string[] lines = s.Split(new string[1] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
								bool first = true;
								foreach (string line in lines)
								{
									if (first)
									{
										first = false;
									}
									else
									{
										retval.Add("<br>");
									}
									retval.Add(line);
								}
							}
							else
							{
								retval.Add(s);
							}
						}
					}
					else if (o is string)
					{
						retval.Add("<br>");
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Writes imported text into the spans through their setter functions, and returns true
		/// when something was written. Returns false when there are no setters or Text is null.
		/// </summary>
		public bool ImportDA90Line(WinGAEB.Import.SingleBidderComplement importItem)
		{
			bool retval = false;
			List<MarkupElement.FunctionToCallOnEditType> funcList = SetterFunctions();
			if (funcList != null && funcList.Count > 0 && importItem.Text != null)
			{
				string[] lines = importItem.Text.Split(new char[] { WinGAEB.Import.SingleBidderComplement.MultilineSeparator }, StringSplitOptions.RemoveEmptyEntries);
				// Line-by-line mode needs several setters, several lines, and no more lines than
				// setters. Example: 3 setters and lines a, b write a to the first and b to the
				// second, and leave the third unchanged.
				if (funcList.Count > 1 && lines.Length > 1 && lines.Length <= funcList.Count)
				{
					int i = 0;
					foreach (string text in lines)
					{
						MarkupElement.FunctionToCallOnEditType func = funcList[i++];
						func(text);
						retval = true;
					}
				}
				else
				{
					// In every other case the separators become spaces and the whole text goes
					// into the first setter.
					string replText = importItem.Text;
					if (replText.Contains(WinGAEB.Import.SingleBidderComplement.MultilineSeparator))
					{
						replText = replText.Replace(WinGAEB.Import.SingleBidderComplement.MultilineSeparator, ' ');
					}
					MarkupElement.FunctionToCallOnEditType func = funcList[0];
					func(replText);
					retval = true;
				}
			}
			return retval;
		}

		/// <summary>
		/// Flattens the text through Strings() and lets StringHelper.StringListConversion wrap it
		/// to lineLength.
		/// </summary>
		public List<string> GetGAEB90ExportTextLines(int lineLength, LoadStatistics loadStatistics, string oz)
		{
			List<string> retlines = null;
			List<string> complLines = Strings();
			retlines = StringHelper.StringListConversion(complLines, lineLength, loadStatistics);
			return retlines;
		}

		/// <summary>
		/// Rebuilds a formatting-free copy: "&lt;br&gt;" markers split the output of Strings() into
		/// groups, and each group becomes a paragraph with one span per line. Styles and textWidth
		/// are not carried over. If Strings() is empty, the result has null items.
		/// </summary>
		public tgMLText GetReducedXML(LoadStatistics loadStatistics, string oz, bool forceOuterParagraph = false)
		{
			tgMLText retMarkup = new tgMLText();
			List<string> complLines = Strings();	// formatierungslos
			if (complLines != null && complLines.Count > 0)
			{
				List<object> finalItems = new List<object>();
				List<string> nextParagraphLines = null;
				// doParagraph only affects the final group. Groups closed by a "<br>" always
				// become paragraphs. Example: ["a","b"] without forceOuterParagraph gives two bare
				// spans, while ["a","<br>","b"] gives p{a}, p{b}.
				bool doParagraph = forceOuterParagraph;
				foreach (string line in complLines)
				{
					if (line == "<br>")
					{
						doParagraph = true;
						if (nextParagraphLines != null)
						{
							finalItems.Add(new tgpMLText(nextParagraphLines));
							nextParagraphLines = null;
						}
					}
					else
					{
						if (nextParagraphLines == null)
						{
							nextParagraphLines = new List<string>();
						}
						nextParagraphLines.Add(line);
					}
				}
				if (nextParagraphLines != null)
				{
					if (doParagraph)
					{
						finalItems.Add(new tgpMLText(nextParagraphLines));
					}
					else
					{
						foreach (string line in nextParagraphLines)
						{
							finalItems.Add(tgspan.NewSpan(line));
						}
					}
					nextParagraphLines = null;
				}
				retMarkup.itemsField = finalItems.ToArray();
				retMarkup.textWidthField = null;
			}
			return retMarkup;
		}

		/// <summary>
		/// Converts to tgFText, which keeps ItemsElementName parallel to Items; both lists are
		/// filled in lockstep so index i names the element of item i. Paragraphs go through GetAsP,
		/// and divs and spans are cloned.
		/// </summary>
		public tgFText GetAsFText()
		{
			tgFText retVal = new tgFText();
			if (this.itemsField != null && this.itemsField.Count() > 0)
			{
				List<object> items = new List<object>();
				List<ItemsChoiceType> itemTypes = new List<ItemsChoiceType>();
				foreach (object o in itemsField)
				{
					if (o is tgdiv)
					{
						items.Add(new tgdiv((tgdiv)o));
						itemTypes.Add(ItemsChoiceType.div);
					}
					else if (o is tgpMLText)
					{
						tgp	newP = ((tgpMLText)o).GetAsP();
						items.Add(newP);
						itemTypes.Add(ItemsChoiceType.p);
					}
					else if (o is tgspan)
					{
						items.Add(new tgspan((tgspan)o));
						itemTypes.Add(ItemsChoiceType.span);
					}
					else if (o is string)
					{
						items.Add((string)o);
						itemTypes.Add(ItemsChoiceType.br);
					}
				}
				retVal.Items = items.ToArray();
				retVal.ItemsElementName = itemTypes.ToArray();
			}
			// textWidth is copied even when there are no items; with no items, Items on the result
			// is left unset.
			if (this.textWidthField != null)
			{
				retVal.textWidth = this.textWidthField;
			}
			return retVal;
		}

		/// <summary>
		/// True when the flattened text still has characters after trimming quotes, spaces, tabs
		/// and periods from both ends. Example: "'..'" trims to empty and gives false.
		/// </summary>
		public bool HasValidContent()
		{
			bool retVal = false;
			string flattened = StringHelper.StringListFusion(Strings(), true, false);
			string	trimmed				= flattened.Trim(new char[] { '\'', ' ', '\t', '"', '.' });
			retVal = trimmed.Length > 0;
			return retVal;
		}

		/// <summary>
		/// Each XmlElement maps an element name to a runtime type; a br is read and written as a
		/// normalizedString.
		/// </summary>
		[XmlElement("div", typeof(tgdiv))]
		[XmlElement("span", typeof(tgspan))]
		[XmlElement("p", typeof(tgpMLText))]
		[XmlElement("br", typeof(string), DataType = "normalizedString")]
		public object[] Items
		{
			get
			{
				return this.itemsField;
			}
			set
			{
				this.itemsField = value;
			}
		}

		[XmlAttribute(DataType = "normalizedString")]
		public string textWidth
		{
			get
			{
				return this.textWidthField;
			}
			set
			{
				this.textWidthField = value;
			}
		}

		/// <summary>
		/// Receives character data written directly inside the element, outside any child element.
		/// </summary>
		[XmlText]
		public string AsString { get; set; }

		/// <summary>
		/// Serializes with this.GetType(), so a derived type is written as itself. The stream must
		/// be rewound first, otherwise ReadToEnd would return nothing.
		/// </summary>
		public virtual string Serialize()
		{
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			MemoryStream memoryStream = new MemoryStream();
			serializer.Serialize(memoryStream, this);
			memoryStream.Seek(0, SeekOrigin.Begin);
			StreamReader streamReader = new StreamReader(memoryStream);
			return streamReader.ReadToEnd();
		}

		/// <summary>
		/// Never throws: on failure it returns false, obj stays null and the exception is handed
		/// back. Setting XmlResolver to null keeps the reader from fetching external resources.
		/// </summary>
		public static bool Deserialize(string xml, out tgMLText obj, out Exception exception)
		{
			exception = null;
			obj = null;
			try
			{
				StringReader stringReader = new StringReader(xml);
				XmlTextReader xmlReader = new XmlTextReader(stringReader);
				xmlReader.XmlResolver = null;
				XmlSerializer serializer = new XmlSerializer(typeof(tgMLText));
				obj = (tgMLText)serializer.Deserialize(xmlReader);
				return true;
			}
			catch (Exception exc)
			{
				exception = exc;
				return false;
			}
		}
	}

	/// <summary>
	/// One paragraph whose items are spans and strings. Free text and br both arrive as strings;
	/// non-empty strings are later turned into spans, and empty strings remain as line breaks.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class tgpMLText : IXml2Markup
	{
		/// <summary>
		/// False only after the parameterless constructor, which the serializer uses; the other
		/// constructors and BuildSpansFromStrings set it to true.
		/// </summary>
		private bool _itemsAnalyzed;
		private object[] itemsField;
		private string styleField;

		public tgpMLText()
		{
			this._itemsAnalyzed = false;
			this.itemsField = null;
			this.styleField = null;
		}

		/// <summary>
		/// Reads src.itemsField directly, bypassing the getter, so the source is not converted; if
		/// the source is still unanalyzed, the copy converts non-empty strings to spans itself, so
		/// it is already in analyzed form.
		/// </summary>
		public tgpMLText(tgpMLText src)
		{
			_itemsAnalyzed	= true;
			if (src.itemsField != null)
			{
				this.itemsField = new object[src.itemsField.Length];
				if (src.itemsField.Length > 0)
				{
					int i = 0;
					foreach (object o in src.itemsField)
					{
						if (o is tgspan)
						{
							this.itemsField[i++] = new tgspan((tgspan)o);
						}
						else if (o is string)
						{
							if (!src._itemsAnalyzed)
							{
								if (String.IsNullOrEmpty((string)o))
								{
									this.itemsField[i++] = (string)o;
								}
								else
								{
									this.itemsField[i++] = tgspan.NewSpan((string)o);
								}
							}
							else
							{
								this.itemsField[i++] = (string)o;
							}
						}
					}
				}
			}
			if (src.styleField != null)
			{
				this.styleField = src.styleField;
			}
		}

		/// <summary>
		/// A null content leaves Items null, which the readers below handle as an empty paragraph.
		/// </summary>
		public tgpMLText(string content, string style) : this()
		{
			if (content != null)
			{
				this.itemsField = new object[1];
				this.itemsField[0] = tgspan.NewSpan(content, style);
			}
			_itemsAnalyzed = true;
		}

		public tgpMLText(List<string> content) : this()
		{
			if (content != null && content.Count > 0)
			{
				this.itemsField = new object[content.Count];
				for (int i = 0; i < content.Count; ++i)
				{
					itemsField[i] = tgspan.NewSpan(content[i]);
				}
			}
			_itemsAnalyzed = true;
		}

		/// <summary>
		/// Example: ["text", "", span] becomes [span "text", "", span]. Entries that are neither
		/// span nor string are dropped.
		/// </summary>
		private void BuildSpansFromStrings()
		{
			if (this.itemsField != null && this.itemsField.Length > 0)
			{
				List<object> newItems = new List<object>();
				foreach (object o in this.itemsField)
				{
					if (o is tgspan)
					{
						newItems.Add(o);
					}
					else if (o is string)
					{
						if (String.IsNullOrEmpty((string) o))
						{
							newItems.Add(o);
						}
						else
						{
							newItems.Add(tgspan.NewSpan((string)o));
						}
					}
				}
				this.itemsField = newItems.ToArray();
			}
			_itemsAnalyzed = true;
		}

		/// <summary>
		/// Returns one p element whose Children hold the span elements and br elements; a null
		/// style becomes "". A null Items gives a p with a single br child.
		/// </summary>
		public List<MarkupElement> MarkupElements(InfoClass parentInfo)
		{
			List<MarkupElement> retval = new List<MarkupElement>();
			MarkupElement me = new MarkupElement(ElementType.p);
			me.Content = null;
			me.Style = this.style ?? "";
			retval.Add(me);
			if (this.Items != null)
			{
				foreach (object o in Items)
				{
					if (o is tgspan)
					{
                        me.Children.AddRange(((tgspan)o).MarkupElements(parentInfo));
					}
					else if (o is string)
					{
						MarkupElement br = new MarkupElement(ElementType.br);
						me.Children.Add(br);
					}
				}
			}
			else
			{
				MarkupElement nl = new MarkupElement(ElementType.br);
				me.Children.Add(nl);
			}
			return retval;
		}

		public List<string> EditableElements(InfoClass parentInfo)
		{
			List<string> retval = new List<string>();
			if (this.Items != null)
			{
				foreach (object o in this.Items)
				{
					if (o is tgspan)
					{
						retval.Add(((tgspan)o).EditableElement());
					}
				}
			}
			else
			{
				// A null Items is reported as a warning, which needs parentInfo and its LoadStats
				// to be set.
				parentInfo.LoadStats.AddWarning("Interner Fehler: Leerer Paragraph");
			}
			return retval;
		}

		/// <summary>
		/// Unlike the other readers, this one reports nothing when Items is null.
		/// </summary>
		public List<string> EditableElementStyles(InfoClass parentInfo)
		{
			List<string> retval = new List<string>();
			if (this.Items != null)
			{
				foreach (object o in this.Items)
				{
					if (o is tgspan)
					{
						retval.Add(((tgspan) o).style);
					}
				}
			}
			return retval;
		}

		public List<MarkupElement.FunctionToCallOnEditType> SetterFunctions()
		{
			List<MarkupElement.FunctionToCallOnEditType> retval = new List<MarkupElement.FunctionToCallOnEditType>();
			if (this.Items != null)
			{
				foreach (object o in this.Items)
				{
					if (o is tgspan)
					{
						retval.Add(((tgspan) o).SetterFunction());
					}
				}
			}
			else
			{
				StringHelper.ShowError("SetterFunctions auf leerem Markup Text aufgerufen", ErrorLevel.Error, ErrorAudience.Internal);
			}
			return retval;
		}

		/// <summary>
		/// Span texts are returned as is (null texts are skipped), and an empty string becomes
		/// "&lt;br&gt;". A null Items gives a single "&lt;br&gt;", so an empty paragraph still
		/// yields a line break.
		/// </summary>
		public List<string> Strings()
		{
			List<string> retval = new List<string>();
			if (this.Items != null)
			{
				foreach (object o in Items)
				{
					if (o is tgspan)
					{
						string s = ((tgspan)o).String();
						if (s != null)
						{
							retval.Add(s);
						}
					}
					else if (o is string)
					{
						if (String.IsNullOrEmpty(o as string))
						{
							retval.Add("<br>");
						}
						else
						{
							// A non-empty string is kept verbatim; this can happen because the
							// setter does not reset _itemsAnalyzed after analysis.
							retval.Add(o as string);
						}
					}
				}
			}
			else
			{
				retval.Add("<br>");
			}
			return retval;
		}

		/// <summary>
		/// Copies into a plain tgp: spans are cloned and strings are kept. The style is copied even
		/// when there are no items.
		/// </summary>
		public tgp GetAsP()
		{
			tgp retplain = new tgp();
			if (this.Items != null && this.Items.Count() > 0)
			{
				List<object> plainItems = new List<object>();
				foreach (object o in this.Items)
				{
					if (o is tgspan)
					{
						plainItems.Add(new tgspan((tgspan)o));
					}
					else if (o is string)
					{
						plainItems.Add((string)o);
					}
				}
				retplain.Items = plainItems.ToArray();
			}
			retplain.style = styleField;
			return retplain;
		}

		/// <summary>
		/// Reading Items can change itemsField, because the first read after deserialization turns
		/// strings into spans.
		/// </summary>
		[XmlText(typeof(string), DataType = "normalizedString")]
		[XmlElement("br", typeof(string), DataType = "normalizedString")]
		[XmlElement("span", typeof(tgspan))]
		public object[] Items
		{
			get
			{
				if (!this._itemsAnalyzed)
				{
					BuildSpansFromStrings();
				}
				return this.itemsField;
			}
			set
			{
				this.itemsField = value;
			}
		}

		[XmlAttribute(DataType = "normalizedString")]
		public string style
		{
			get
			{
				return this.styleField;
			}
			set
			{
				this.styleField = value;
			}
		}
	}

	/// <summary>
	/// The ValueSpecified companion follows the XmlSerializer Specified pattern: the attribute is
	/// written only when it is true, and it is set when the attribute was present.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class tgComplBodyDec : IXml2Markup
	{
		private decimal valueField;
		private bool valueFieldSpecified;

		/// <summary>
		/// Returns no element when Value is not specified. Value.ToString() follows the current
		/// culture, so 1.5 can render as "1,5".
		/// </summary>
		public List<MarkupElement> MarkupElements(InfoClass parentInfo)
		{
			List<MarkupElement> retval = new List<MarkupElement>();
			if (this.ValueSpecified)
			{
				MarkupElement decNum = MarkupElement.Span(this.Value.ToString());
				retval.Add(decNum);
			}
			return retval;
		}

		[XmlAttribute]
		public decimal Value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}

		[XmlIgnore]
		public bool ValueSpecified
		{
			get
			{
				return this.valueFieldSpecified;
			}
			set
			{
				this.valueFieldSpecified = value;
			}
		}

		public tgComplBodyDec()
		{
			this.valueField = new decimal(0);
			this.valueFieldSpecified = false;
		}

		public tgComplBodyDec(tgComplBodyDec src) : this()
		{
			if (src != null)
			{
				this.valueField = src.valueField;
				this.valueFieldSpecified = src.valueFieldSpecified;
			}
		}
	}

	/// <summary>
	/// An xsd integer is kept as a string, which allows values of any size.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class tgComplBodyInt : IXml2Markup
	{
		private string valueField;

		/// <summary>
		/// Always returns exactly one span, even when Value is null.
		/// </summary>
		public List<MarkupElement> MarkupElements(InfoClass parentInfo)
		{
			List<MarkupElement> retval = new List<MarkupElement>();
			MarkupElement decNum = MarkupElement.Span(this.Value);
			retval.Add(decNum);
			return retval;
		}

		[XmlAttribute(DataType = "integer")]
		public string Value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}

		public tgComplBodyInt()
		{
			this.valueField = null;
		}

		public tgComplBodyInt(tgComplBodyInt src) : this()
		{
			if (src != null)
			{
				this.valueField = src.valueField;
			}
		}
	}
}
