/*
 * Builds editable spans of number, text, date, multiline, formula and formula-comment kinds
 * through static factories. Each factory calls one of two private constructors and then sets the
 * input field type, plus one extra setting for dates and formulas. Text-like kinds use the string
 * constructor, which marks its own content valid only when the initial value still has characters
 * left after trimming. The number kind uses the formatted-decimal constructor and always starts
 * invalid. Hook holds any object the caller wants, and every constructor resets it to null.
 */
namespace WinGAEB {
	public class EditableMarkupElement : BidirectionalMarkupElement {
		private object _hook = null;
		public object Hook {
			get { return this._hook; }
			set { this._hook = value; }
		}
		#region constructors
		// needed for XML serialization. Not useful for client. must be public.
		public EditableMarkupElement()
			: this(EditableElementType.eNumber, null, null) {
		}

		/// <summary>
		/// The parameterless constructor chains here with a null init, so a deserialized element is
		/// a number-kind span whose own content is not valid.
		/// </summary>
		private EditableMarkupElement(EditableElementType type, string init, FunctionToCallOnEditType setSrc)
			: base(init, setSrc) {
			this._hook = null;
			this._editType = type;
			if (init != null && init.Length > 0) {
				// Quotes, spaces, tabs and dots are stripped before the validity test. For
				// example, "'..'" trims to empty and stays invalid, while "'12'" trims to "12" and
				// counts as valid. A null or empty init skips the trim and is invalid.
				string s = init.Trim('\'', ' ', '\t', '"', '.');
				if (s.Length > 0) this._ownContentIsValid = true;
				else this._ownContentIsValid = false;
			}
			else {
				this._ownContentIsValid = false;
			}
		}

		/// <summary>
		/// This constructor sets the edit type but never marks its content valid, whatever init is
		/// passed.
		/// </summary>
		private EditableMarkupElement(EditableElementType type, string formatString, DecimalEx init, NumberFormatType numberFormat, FunctionToCallOnEditType setSrc, FunctionToCallOnEditType funcToCallOnEdit)
			: base(formatString, init, numberFormat, setSrc, funcToCallOnEdit) {
			this._hook = null;
			this._editType = type;
			this._ownContentIsValid = false;
		}
		#endregion constructors
		#region factory methods
		/// <summary>
		/// Returns the base type, so callers that need Hook must cast back. The cast inside always
		/// succeeds because the object was just created as EditableMarkupElement.
		/// </summary>
		public static BidirectionalMarkupElement NumberSpan(string formatString, DecimalEx init, NumberFormatType numberFormat,
				FunctionToCallOnEditType setSrc, FunctionToCallOnEditType funcToCallOnEdit, GaebInputFieldType inputFieldType) {
			BidirectionalMarkupElement newElement = new EditableMarkupElement(EditableElementType.eNumber, formatString,
				init, numberFormat, setSrc, funcToCallOnEdit);
			(newElement as EditableMarkupElement).InputFieldType = inputFieldType;
			return newElement;
		}
		public static BidirectionalMarkupElement TextSpan(string init, FunctionToCallOnEditType setSrc, GaebInputFieldType inputFieldType) {
			BidirectionalMarkupElement newElement = new EditableMarkupElement(EditableElementType.eText, init, setSrc);
			(newElement as EditableMarkupElement).InputFieldType = inputFieldType;
			return newElement;
		}
		/// <summary>
		/// Besides the date edit type, a date span also switches its NumberFormat to eDate.
		/// </summary>
		public static BidirectionalMarkupElement DateSpan(string init, FunctionToCallOnEditType setSrc, GaebInputFieldType inputFieldType) {
			BidirectionalMarkupElement newElement = new EditableMarkupElement(EditableElementType.eDate, init, setSrc);
			(newElement as EditableMarkupElement).InputFieldType = inputFieldType;
			(newElement as EditableMarkupElement).NumberFormat = NumberFormatType.eDate;
			return newElement;
		}
		public static BidirectionalMarkupElement MultilineTextSpan(string init, FunctionToCallOnEditType setSrc, GaebInputFieldType inputFieldType) {
			BidirectionalMarkupElement newElement = new EditableMarkupElement(EditableElementType.eMultiline, init, setSrc);
			(newElement as EditableMarkupElement).InputFieldType = inputFieldType;
			return newElement;
		}
		/// <summary>
		/// Unlike the earlier factories, the two formula factories return the derived type directly
		/// and set EditableIfX86 to true.
		/// </summary>
		public static EditableMarkupElement FormulaTextSpan(string init, FunctionToCallOnEditType setSrc, GaebInputFieldType inputFieldType) {
			EditableMarkupElement newElement = new EditableMarkupElement(EditableElementType.eFormula, init, setSrc);
			newElement.InputFieldType = inputFieldType;
			newElement.EditableIfX86 = true;
			return newElement;
		}
		public static EditableMarkupElement FormulaCommentTextSpan(string init, FunctionToCallOnEditType setSrc,
				GaebInputFieldType inputFieldType) {
			EditableMarkupElement newElement = new EditableMarkupElement(EditableElementType.eFormulaComment, init, setSrc);
			newElement.InputFieldType = inputFieldType;
			newElement.EditableIfX86 = true;
			return newElement;
		}
		#endregion factory methods
	} // end of class EditableMarkupElement
} // end of namespace WinGAEB
