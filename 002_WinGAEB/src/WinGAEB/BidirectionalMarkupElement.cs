/*
 * A span-type markup element whose displayed text can be edited and written back to a source
 * through callbacks. NumberSpan and TextSpan build number and text instances. Every assignment to
 * Content is normalized by PrettyPrint and checked against the rule for the current EditType. The
 * setter then may switch Accent on, hands the text to SetXmlSrc, updates OwnContentIsValid, raises
 * notifications and calls FunctionToCallOnEdit, in that order. SetContentQuietInv is a quieter
 * path that writes a negated number while skipping the edit callbacks.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows.Input;

namespace WinGAEB
{
    [XmlType(Namespace = "http://www.tenderedit.example/toBeReleased")]
    public class BidirectionalMarkupElement : MarkupElement
    {
        /// <summary>
        /// Carries no XmlIgnore, so XmlSerializer writes it, unlike most members here; nothing in
        /// this class reads it.
        /// </summary>
        public Boolean PrintInBlanquette { get; set; }

        /// <summary>
        /// Receives the pretty-printed text from the Content setter before the validity flag and
        /// notifications are updated; both constructors replace a null argument with a no-op.
        /// </summary>
        [XmlIgnore]
        public MarkupElement.FunctionToCallOnEditType SetXmlSrc = null;

        /// <summary>
        /// Signature for the optional GetValid and GetFilled overrides.
        /// </summary>
        public delegate bool GetValidType();

        /// <summary>
        /// When set, OwnContentIsValidEx returns this delegate's answer instead of the stored
        /// validity flag.
        /// </summary>
        [XmlIgnore]
        public GetValidType GetValid = null;

        /// <summary>
        /// When set, OwnContentIsFilledEx returns this delegate's answer; without it, "filled"
        /// falls back to the validity flag, as there is no separate filled state.
        /// </summary>
        [XmlIgnore]
        public GetValidType GetFilled = null;

        /// <summary>
        /// Chooses which validity rule the Content setter applies; both constructors start with
        /// eNumber, and TextSpan switches it to eText afterwards.
        /// </summary>
        protected EditableElementType _editType;


        /// <summary>
        /// Composite format used by SetContent and PrettyPrint; with en-US culture, 1234.5 becomes
        /// "1,234.5". Both constructors overwrite this initializer.
        /// </summary>
        [XmlIgnore]
        private string _numberFormatString = "{0:0,0.0}";

        [XmlIgnore]
        public string NumberFormatString
        {
            get { return _numberFormatString; }
            set { _numberFormatString = value; }
        }

        /// <summary>
        /// Selects the parse branch in PrettyPrint and, together with eAmount, the DA86 loading
        /// rule in the Content setter.
        /// </summary>
        private NumberFormatType _numberFormat;
        /// <summary>
        /// Stored as a display suffix with a leading space, already mapped by the CurrencyShortest
        /// setter.
        /// </summary>
        private string _currencyShortest;
        private GaebInputFieldType _inputFieldType;

        private Boolean _wantsAccent;
        private Boolean _accent;
        /// <summary>
        /// Together with _editableIfX86Locked, this decides MarkupIsReadOnly when external writing
        /// is not allowed.
        /// </summary>
        private Boolean _editableIfX86;
        private Boolean _editableIfX86Locked;
        private string _toolTipText;

        private string _buttonText;
        private ICommand _buttonCommand;

        /// <summary>
        /// Changing the edit type neither re-validates the current content nor raises a
        /// notification.
        /// </summary>
        public EditableElementType EditType
        {
            get { return _editType; }
            set { _editType = value; }
        }

        public NumberFormatType NumberFormat
        {
            get { return _numberFormat; }
            set { _numberFormat = value; }
        }

        public String CurrencyShortest
        {
            get { return _currencyShortest; }
            // Null is ignored and the old value stays. "EUR" and "USD", in any case, become " €"
            // and " $". Any other non-blank code is prefixed with a space and keeps its case, so
            // "chf" becomes " chf". A notification is raised only on a real change.
            set
            {
                if (value != null)
                {
                    String val = value;
                    switch (val.ToUpper())
                    {
                        case "EUR":
                            val = " €";
                            break;
                        case "USD":
                            val = " $";
                            break;
                        default:
                            // A whitespace-only value fails this check and is stored as given,
                            // without the extra space.
                            if (value.Trim().Length > 0)
                            {
                                val = " " + val;
                            }
                            break;
                    }
                    if (val != this._currencyShortest)
                    {
                        _currencyShortest = val;
                        NotifyPropertyChanged("CurrencyShortest");
                    }
                }
            }
        }
        /// <summary>
        /// Method form of the CurrencyShortest setter, with the same null and mapping rules.
        /// </summary>
        public void SetCurrencyShort(String newVal)
        {
            CurrencyShortest = newVal;
        }

        [XmlIgnore]
        public GaebInputFieldType InputFieldType
        {
            get { return _inputFieldType; }
            set { _inputFieldType = value; }
        }

        [XmlIgnore]
        public bool WantsAccent
        {
            get { return _wantsAccent; }
            set { _wantsAccent = value; }
        }
        /// <summary>
        /// Only the Content setter turns this on, and nothing in this class turns it off again.
        /// While it and WantsAccent are both true, SetContentQuietInv leaves the content alone.
        /// </summary>
        [XmlIgnore]
        public bool Accent // only valid if WantsAccent == true
        {
            get { return _accent; }
            set {
                if (_accent != value)
                {
                    _accent = value;
                    NotifyPropertyChanged("Accent");
                }
            }
        }

        /// <summary>
        /// Builds a text-style instance with empty content and no-op callbacks; XmlSerializer needs
        /// a public parameterless constructor.
        /// </summary>
        public BidirectionalMarkupElement()
            : this("", null)
        {
        }

        /// <summary>
        /// The base receives init formatted with formatString when init has no special type, and
        /// formatted 0 otherwise. For ValidEmpty, Null or a null init, _content is then overwritten
        /// directly. Direct assignment bypasses PrettyPrint, validation and all notifications and
        /// callbacks.
        /// </summary>
        protected BidirectionalMarkupElement(string formatString, DecimalEx init, NumberFormatType numberFormat,
                                             FunctionToCallOnEditType setXmlSrc,
                                             FunctionToCallOnEditType funcToCallOnEdit)
            : base(ElementType.span,
                   String.Format(formatString, init != null && init._specialType == DecimalEx.SpecialType.None? init._decimal: 0M))
        {
            GetValid = null;
            GetFilled = null;
            _editType = EditableElementType.eNumber;
            _inputFieldType = GaebInputFieldType.None;
            _wantsAccent = false;
            _accent = false;
            if (setXmlSrc != null)
            {
                SetXmlSrc = setXmlSrc;
            }
            else
            {
                SetXmlSrc = delegate(String dummy) { };
            }
            // ValidEmpty shows the literal "---", while Null and a missing init show
            // DEFAULT_NUMBER_NA_STRING.
            if (init != null && init._specialType == DecimalEx.SpecialType.ValidEmpty)
            {
                _content = "---";
            }
            else if (init != null && init._specialType == DecimalEx.SpecialType.Null)
            {
                _content = DEFAULT_NUMBER_NA_STRING;
            }
            else if (init == null)
            {
                _content = DEFAULT_NUMBER_NA_STRING;
            }
            _numberFormatString = formatString;
            _numberFormat = numberFormat;
            // The Content setter calls FunctionToCallOnEdit without a null check, so the no-op
            // keeps that call from throwing.
            if (funcToCallOnEdit != null)
            {
                FunctionToCallOnEdit = funcToCallOnEdit;
            }
            else
            {
                FunctionToCallOnEdit = delegate(String dummy) { };
            }
        }
        /// <summary>
        /// Text is handed to the base unformatted. NumberFormat eNAN matches no case in
        /// PrettyPrint, so later assignments pass through unchanged, apart from null becoming "".
        /// FunctionToCallOnEdit is always a no-op here.
        /// </summary>
        protected BidirectionalMarkupElement(string init, FunctionToCallOnEditType setXmlSrc)
            : base(ElementType.span, init)
        {
            GetValid = null;
            GetFilled = null;
            _numberFormatString = DEFAULT_NUMBER_FORMAT_STRING;
            _editType = EditableElementType.eNumber;
            _numberFormat = NumberFormatType.eNAN;
            _inputFieldType = GaebInputFieldType.None;

            _wantsAccent = false;
            _accent = false;
            if (setXmlSrc != null)
            {
                SetXmlSrc = setXmlSrc;
            }
            else
            {
                SetXmlSrc = delegate(String dummy) { };
            }
            FunctionToCallOnEdit = delegate(String dummy) { };
        }

        public static BidirectionalMarkupElement NumberSpan(string formatString, DecimalEx init,
                                                            NumberFormatType numberFormat,
                                                            FunctionToCallOnEditType setXmlSrc,
                                                            FunctionToCallOnEditType funcToCallOnEdit,
                                                            GaebInputFieldType inputFieldType)
        {
            // The object initializer runs after the constructor, so the input field type is set on
            // the finished instance.
            var result = new BidirectionalMarkupElement(formatString, init, numberFormat, setXmlSrc, funcToCallOnEdit)
                             {
                                 _inputFieldType = inputFieldType
                             };
            return result;
        }

        public static BidirectionalMarkupElement TextSpan(string init, FunctionToCallOnEditType setSrc,
                                                          GaebInputFieldType inputFieldType)
        {
            // Switching to eText after construction leaves the initial text unvalidated; only
            // later Content assignments set OwnContentIsValid.
            var result = new BidirectionalMarkupElement(init, setSrc)
                             {
                                 _editType = EditableElementType.eText, _inputFieldType = inputFieldType
                             };
            return result;
        }

        [XmlIgnore]
        public override bool OwnContentIsValid
        {
            get { return _ownContentIsValid; }
            // Fires for both OwnContentIsValid and ContentIsValid, and only when the flag actually
            // changes.
            set
            {
                if (_ownContentIsValid != value)
                {
                    _ownContentIsValid = value;
                    NotifyPropertyChanged("OwnContentIsValid");
                    NotifyPropertyChanged("ContentIsValid");
                }
            }
        }

        [XmlIgnore]
        public override bool OwnContentIsValidEx
        {
            get
            {
                var ownContentIsValidLocal = _ownContentIsValid;
                if (GetValid != null)
                {
                    ownContentIsValidLocal = GetValid();
                }
                return ownContentIsValidLocal;
            }
        }


        [XmlIgnore]
        public override bool OwnContentIsFilledEx
        {
            get
            {
                var ownContentIsValidLocal = _ownContentIsValid;
                if (GetFilled != null)
                {
                    ownContentIsValidLocal = GetFilled();
                }
                return ownContentIsValidLocal;
            }
        }

        /// <summary>
        /// Content is the single entry point for user and program edits; the validity and accent
        /// rules below depend on _editType.
        /// </summary>
        [XmlIgnore]
        public override string Content
        {
            get { return _content; }
            set
            {
                // The comparison uses the raw value before PrettyPrint. So with content "1,234.5"
                // (en-US, eCurrency), assigning "1234.5" still runs the whole path and all
                // callbacks, though the stored text stays the same.
                if (_content != value)
                {
                    value = PrettyPrint(value);
                    this._content = value;
                    Boolean setValid = false;

                    Boolean setAccent = false;
                    // Text-like types are valid when anything remains after trimming quotes,
                    // spaces, tabs and dots; "'..'" trims to empty and is invalid. These types
                    // never set accent.
                    if (_editType == EditableElementType.eText || _editType == EditableElementType.eMultiline
                        || _editType == EditableElementType.eFormula || _editType == EditableElementType.eFormulaComment)
                    {
                        String trimedVal = value.Trim(new char[] { '\'', ' ', '\t', '"', '.' });
                        if (trimedVal.Length > 0)
                        {
                            setValid = true;
                        }
                        else
                        {
                            setValid = false;
                        }
                    }

                    else if (_editType == EditableElementType.eNumber)
                    {
                        // While loading, an amount is valid only if it parses to a non-zero
                        // decimal; "0" or unparsable text is invalid. setAccent stays false here
                        // in every case.
                        if (WinGAEBGlobals.LoadingEditableDA86 && _numberFormat == NumberFormatType.eAmount)
                        {
                            // Mengen of 0 shouldn't be set accented (as) set in the original
                            // DA86 (they are accented in editable version)

                            String trimedVal = value.Trim(new char[] { ' ', '\t', '%' });
                            decimal parsedDecimal;
                            if (Decimal.TryParse(trimedVal, out parsedDecimal))
                            {
                                if (parsedDecimal != 0)
                                {
                                    setValid = true;
                                }
                                else
                                {
                                    setValid = false;
                                }
                            }
                            else
                            {
                                setValid = false;
                            }
                        }
                        else
                        {
                            // Valid when text remains after trimming spaces, tabs and '%' and it
                            // is not the NA string; "12 %" trims to "12". Every valid value except
                            // the VEMPTY string also asks for accent.
                            String trimedVal = value.Trim(new char[] {' ', '\t', '%'});
                            if (trimedVal.Length > 0 && trimedVal != DEFAULT_NUMBER_NA_STRING)
                            {
								if (trimedVal == DEFAULT_NUMBER_VEMPTY_STRING)
								{
									setAccent = false;
								}
								else
								{
									setAccent = true;
								}
                                setValid = true;
                            }
                            else
                            {
                                setValid = false;
                            }
                        }
                    }
                    else if (_editType == EditableElementType.eDate)
                    {
                        // Dates follow the same valid and accent rule as ordinary numbers.
                        String trimedVal = value.Trim(new char[] { ' ', '\t', '%' });
                        if (trimedVal.Length > 0 && trimedVal != DEFAULT_NUMBER_NA_STRING)
                        {
                            if (trimedVal == DEFAULT_NUMBER_VEMPTY_STRING)
                            {
                                setAccent = false;
                            }
                            else
                            {
                                setAccent = true;
                            }
                            setValid = true;
                        }
                        else
                        {
                            setValid = false;
                        }
                    }

                    // Accent can only be switched on here, and only for valid content on elements
                    // that want accent; invalid or unaccented input leaves an existing accent in
                    // place.
                    if (setValid && WantsAccent )
                    {
                        if (setAccent)
                        {
                            Accent = true;
                        }
                    }

                    // The source is given the new text before the validity flag and notifications
                    // change, so their handlers run after SetXmlSrc has already received the
                    // value.
                    if (SetXmlSrc != null)
                    {
                        SetXmlSrc(value);
                    }
                    OwnContentIsValid = setValid;
                    NotifyPropertyChanged("Content");
                    OnEdited("Content");
                    FunctionToCallOnEdit(value);
                }
            }
        }

        /// <summary>
        /// Set the content enwrapped through the correct NumberFormatString.
        /// </summary>
        /// <param name="newContent"></param>
        public void SetContent(decimal newContent)
        {
            // The formatted string goes through the Content setter, so PrettyPrint parses and
            // formats it once more under the current culture.
            String stringContent = String.Format(_numberFormatString, newContent);
            Content = stringContent;
        }

        public void SetContent(decimal? newContent)
        {
            // A null value shows DEFAULT_NUMBER_NA_STRING instead of a number.
            if (newContent != null)
            {
                SetContent((decimal)newContent);
            }
            else
            {
                Content = DEFAULT_NUMBER_NA_STRING;
            }
        }

        public void SetContentQuietInv(decimal? newContent)
        {
            // is used for input
            // no Event
            // no change to the own Accent field
            // inv : inverted

            // stringContent = newContent  * (-1)
            String stringContent = null;
            if (newContent == null)
            {
                stringContent = DEFAULT_NUMBER_NA_STRING;
            }
            else
            {
                // A value of 12.5 with the default format is stored as "-12.5".
                stringContent = String.Format(_numberFormatString, newContent * (-1));
            }
            // Content the user has accented is kept as is. Otherwise the change is written only if
            // the text differs, and the write has no SetXmlSrc, OnEdited, FunctionToCallOnEdit or
            // Accent change.
            bool logicAccent = (WantsAccent && Accent);
            if (!logicAccent && _content != stringContent)
            {
                stringContent = PrettyPrint(stringContent);
                this._content = stringContent;
                Boolean setValid = false;
                // This path checks only eText/eMultiline and eNumber; for any other edit type,
                // setValid stays false.
                if (_editType == EditableElementType.eText || _editType == EditableElementType.eMultiline)
                {
                    String trimedVal = stringContent.Trim(new char[] { '\'', ' ', '\t', '"', '.' });
                    if (trimedVal.Length > 0)
                    {
                        setValid = true;
                    }
                    else
                    {
                        setValid = false;
                    }
                }
                else if (_editType == EditableElementType.eNumber)
                {
                    String trimedVal = stringContent.Trim(new char[] { ' ', '\t', '%' });
                    if (trimedVal.Length > 0  && trimedVal != DEFAULT_NUMBER_NA_STRING)
                    {
                        setValid = true;
                    }
                    else
                    {
                        setValid = false;
                    }
                }
                OwnContentIsValid = setValid;
                NotifyPropertyChanged("Content");
            }
        }
        public void SetContent(DoubleDecimal newContent)
        {
            // Shows only the NetSum part of the value.
            SetContent(newContent.NetSum);
        }
        /// <summary>
        /// The first argument is ignored; only newContent's NetSum is shown.
        /// </summary>
        public void SetContent(DoubleDecimal dummyOldContent, DoubleDecimal newContent)
        {
            SetContent(newContent.NetSum);
        }

        public void SetContent(String value)
        {
            Content = value;
        }

        /// <summary>
        /// Null becomes "". Input that parses for the current NumberFormat is reformatted, and
        /// blank, a single space or the NA string become the NA string. For eDate, blank input is
        /// returned as given, so null comes back as null. Any other input, and every NumberFormat
        /// without a case, is returned unchanged.
        /// </summary>
        public String PrettyPrint(String input)
        {
            String result = input == null ? "" : input;

            switch (NumberFormat)
            {
                case NumberFormatType.eCurrency:
                case NumberFormatType.ePercentage:
                case NumberFormatType.eSignedPercentage:
                    decimal decimalVal;
                    // Parsing uses the current culture; for example "1234.5" under en-US with
                    // "{0:0,0.0}" becomes "1,234.5".
                    if (Decimal.TryParse(input, out decimalVal))
                    {
                        result = String.Format(_numberFormatString, decimalVal);
                    }
                    else if (String.IsNullOrEmpty(input) || input == " " || input == DEFAULT_NUMBER_NA_STRING)
                    {
                        result = DEFAULT_NUMBER_NA_STRING;
                    }
                    else if (input == DEFAULT_NUMBER_VEMPTY_STRING)
                    {
                        result = DEFAULT_NUMBER_VEMPTY_STRING;
                    }
                    break;
                case NumberFormatType.eAmount:
                    decimal dec0Val;
                    if (Decimal.TryParse(input, out dec0Val))
                    {
                        result = String.Format(_numberFormatString, dec0Val);
                    }
                    else if (String.IsNullOrEmpty(input) || input == " " || input == DEFAULT_NUMBER_NA_STRING)
                    {
                        result = DEFAULT_NUMBER_NA_STRING;
                    }
                    break;
                case NumberFormatType.eUInteger:
                    uint uintVal;
                    // Negative or fractional input such as "-3" fails uint parsing and is returned
                    // unchanged.
                    if (uint.TryParse(input, out uintVal))
                    {
                        result = String.Format(_numberFormatString, uintVal);
                    }
                    else if (String.IsNullOrEmpty(input) || input == " " || input == DEFAULT_NUMBER_NA_STRING)
                    {
                        result = DEFAULT_NUMBER_NA_STRING;
                    }
                    break;
                case NumberFormatType.eDate:
                    DateTime dateVal;
                    if (DateTime.TryParse(input, out dateVal))
                    {
                        // The "d" standard pattern gives the culture's short date, dropping any
                        // time part.
                        result = dateVal.ToString("d");
                    }
                    else if (String.IsNullOrEmpty(input) || input == " " || input == DEFAULT_NUMBER_NA_STRING)
                    {
                        result = input;
                    }
                    break;
            }
            return result;
        }

        [XmlIgnore]
        public Boolean MarkupIsReadOnly
        {
            get
            {
                // Editable when external writing is allowed, or when EditableIfX86 is set and not
                // locked; otherwise read-only. Only EditableIfX86Locked raises a change
                // notification for this property.
                Boolean result = !(WinGAEBGlobals.CopyProtection.D84WriteAllowedExternal || (EditableIfX86 && !EditableIfX86Locked));
                return result;
            }
        }

        [XmlIgnore]
        public Boolean EditableIfX86
        {
            get { return _editableIfX86; }
            // Unlike EditableIfX86Locked, this setter raises no notification, even though
            // MarkupIsReadOnly depends on it.
            set
            {
                if (value != _editableIfX86)
                {
                    _editableIfX86 = value;
                }
            }
        }

        [XmlIgnore]
        public Boolean EditableIfX86Locked
        {
            get { return _editableIfX86Locked; }
            set
            {
                if (value != _editableIfX86Locked)
                {
                    _editableIfX86Locked = value;
                    NotifyPropertyChanged("MarkupIsReadOnly");
                }
            }
        }

        public String ToolTipText
        {
            get
            {
                return _toolTipText;
            }
            // A notification is raised only when the text actually changes.
            set
            {
                if (_toolTipText != value)
                {
                    _toolTipText = value;
                    NotifyPropertyChanged("ToolTipText");
                }
            }
        }

        public String ButtonText
        {
            get
            {
                return _buttonText;
            }
            // Unlike ToolTipText, this setter raises no change notification.
            set
            {
                _buttonText = value;
            }
        }

        public ICommand ButtonCommand
        {
            get
            {
                return _buttonCommand;
            }
            // Stored as given, with no change notification.
            set
            {
                _buttonCommand = value;
            }
        }
    }
}
