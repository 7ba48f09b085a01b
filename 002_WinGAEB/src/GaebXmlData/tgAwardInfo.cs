/*
 * Holds the award and contract header block of a GAEB XML document: tender category, currency, bid
 * and construction dates, contract number, warranty data and cash discounts. XmlSerializer fills
 * it through string date properties, whose setters parse the text into DateTime fields and set the
 * paired Specified flags that decide what is read back and written out. MarkupElements turns the
 * data into table rows for display, pushes the currency into parentInfo.VatRateCenter and
 * subscribes change callbacks so that edits flow both ways. It may also switch the global
 * WinGAEBGlobals state to UpDownBid/MastAgree, and the heading it picks later, as well as the
 * second MarkupElements overload, reads that state. Merge folds in a second instance, while
 * GetReducedXML, SeparateX84, GetX86Bill and GetX86 build new instances that carry different
 * subsets. CleanBeforeSave prunes empty cash-discount entries.
 */
namespace GaebXmlData {
    using WinGAEB.LoadStatistics;
using WinGAEB;
using WinGAEB.DataObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using WinGAEB.Baum;


    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgAwardInfo {
        /// <summary>
        /// Merge compares this identifier with the one on the incoming instance, and SeparateX84
        /// carries it into its copy; GetReducedXML, GetX86Bill and GetX86 leave it unset.
        /// </summary>
        private string boQIDField;

        private string catField;

        /// <summary>
        /// The constructor gives this the value Maint, but it only counts, and is only serialized,
        /// while specialTypeFieldSpecified is true.
        /// </summary>
        private tgAwardInfoSpecialType specialTypeField;
        
        private bool specialTypeFieldSpecified;
        
        private string curField;
        
        private string curLblField;
        
        /// <summary>
        /// Each DateTime field in this class is paired with a bool ...Specified field. The flag,
        /// not the date value, decides whether the date is present, because an unset DateTime still
        /// holds DateTime.MinValue.
        /// </summary>
        private DateTime bidDateField;
        
        private bool bidDateFieldSpecified;

        private DateTime openDateField;

        private bool openDateFieldSpecified;
        
        private DateTime openTimeField;
        
        private bool openTimeFieldSpecified;
        
        private DateTime evalEndField;
        
        private bool evalEndFieldSpecified;
        
        /// <summary>
        /// Submission place; MarkupElements shows it whenever it is non-null, and GetX86 explicitly
        /// drops it.
        /// </summary>
        private string submLocField;

        private DateTime cnstStartField;

        private bool cnstStartFieldSpecified;

        private DateTime cnstEndField;

        private bool cnstEndFieldSpecified;

        private string contrNoField;

        private DateTime contrDateField;

        private bool contrDateFieldSpecified;

        /// <summary>
        /// Kept as free text and copied unchanged by GetX86Bill and GetX86.
        /// </summary>
        private string acceptTypeField;
        
        private DateTime acceptDateField;
        
        private bool acceptDateFieldSpecified;
        
        /// <summary>
        /// Warranty duration kept as a string; nothing in this class converts it to a number.
        /// </summary>
        private string warrDurField;

        /// <summary>
        /// Defaults to Years in the constructor and only counts while warrUnitFieldSpecified is
        /// true.
        /// </summary>
        private tgAwardInfoWarrUnit warrUnitField;

        private bool warrUnitFieldSpecified;

        private DateTime warrEndField;

        private bool warrEndFieldSpecified;
        
        /// <summary>
        /// Decimal percentages stay at zero with their flags false until set; GetX86Bill and GetX86
        /// copy value and flag together.
        /// </summary>
        private decimal performPcntField;
        
        private bool performPcntFieldSpecified;
        
        private decimal warrantPcntField;
        
        private bool warrantPcntFieldSpecified;
        
        /// <summary>
        /// GetX86Bill and GetX86 assign this array by reference, so the copies share the same
        /// COInfo objects with this instance.
        /// </summary>
        private tgCOInfo[] cOInfoField;
        
        private tgMaintInfo maintInfoField;
        
        private tgMastAgrInfo mastAgrInfoField;
        
        /// <summary>
        /// Several methods replace this array with new tgCashDiscount copies (Merge, SeparateX84,
        /// GetX86Bill, GetX86, CleanBeforeSave), so the entries are not shared with the source.
        /// </summary>
        private tgCashDiscount[] cashDiscountField;

        #region GetMarkup
        /// <summary>
        /// Returns the markup rows of the award data
        /// </summary>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo, tgAward parent) {
            // Rows are built in display order; each row is a two-cell table row made by
            // TableElementBuilder.
            List<MarkupElement> rows = new List<MarkupElement>();
            string rowName = null;
            // The section heading depends on parentInfo.Dp: Item86 gives "Bestelldaten:", every
            // other value gives "Vergabedaten:".
            if (parentInfo.Dp == tgAwardDP.Item86) {
                rowName = "Bestelldaten:";
            }else {
                rowName = "Vergabedaten:";
            }
            // The heading row gets an empty second cell, so it keeps the same two-column shape as
            // the label/value rows that follow.
            MarkupElement firstRow = TableElementBuilder.Row(TableElementBuilder.Cell(rowName, "margin-top:5;", "font-size:large;font-weight:bold;"),TableElementBuilder.Cell("", "margin-top:5;", null));
            rows.Add(firstRow);

            // Cat is only shown when it is non-empty. AwardInfoCatToString maps the seven known
            // codes to German labels and passes any other text through unchanged.
            if (!string.IsNullOrEmpty(Cat)) {
                string Cat_Display = AwardInfoCatToString(Cat);
                MarkupElement AwardInfoCat_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Art der Ausschreibung:"), TableElementBuilder.CellWithMargin(Cat_Display));
                rows.Add(AwardInfoCat_Row);
                // An unknown category is still displayed, but it is also reported. For example,
                // Cat "Foo" shows "Foo" in the row and records the short key "Vergabeart", the
                // full text ending in "Vergabeart: Foo", and a W2211 message in MessagesAward.
                if (!CheckAwardInfoCat(Cat)) {
                    parentInfo.LoadStats.AddWarning("Vergabeart");
                    string errText = "Die GAEB XML-Datei enthält einen nicht zulässigen Wert.[nl]Vergabeart: " + Cat;
                    tMessage message = new tMessage("W2211", "GAEB_DA_XML.Convert", "GaebXmlData.tgAwardInfo", "MarkupElements", "Warning", "Vergabeart", errText);
                    parentInfo.LoadStats.AddWarning(errText);
                    parentInfo.LoadStats.MessagesAward.AddWarning(message);
                }
            }
            
            // The framework-agreement row needs all three conditions: the flag is set, the type is
            // MastAgree, and MastAgrInfo exists.
            if (SpecialTypeSpecified && SpecialType == tgAwardInfoSpecialType.MastAgree && MastAgrInfo!=null) {
                MarkupElement SpecialType_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Besondere Vergabeart:"), TableElementBuilder.CellWithMargin("Rahmenvertrag"));
                rows.Add(SpecialType_Row);
                // This is a side effect on global state. If the framework agreement allows up/down
                // bids and the program is currently in EditingPrices, the program switches to
                // UpDownBid with substate MastAgree. Because the check requires EditingPrices, a
                // second call after the switch changes nothing. The heading chosen further down
                // and the other MarkupElements overload both read the new state.
                if (MastAgrInfo.BidUpDownSpecified && MastAgrInfo.BidUpDown==tgYesNo.Yes && WinGAEBGlobals.CurrentState== State.EditingPrices) {
                    WinGAEBGlobals.CurrentState = State.UpDownBid;
                    WinGAEBGlobals.CurrentSubState = SubState.MastAgree;
                }
            }
            // Only null suppresses this row; an empty SubmLoc still produces a row with an empty
            // value.
            if (SubmLoc != null) {
                MarkupElement SubmLoc_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Ort der Angebotsabgabe:"), TableElementBuilder.CellWithMargin(SubmLoc));
                rows.Add(SubmLoc_Row);
            }
            // While an editable document of this kind is loading, a missing contract number is
            // replaced by an empty string on the object itself. The row below is then always
            // emitted, and later readers see "" instead of null.
            if (WinGAEBGlobals.LoadingEditableDA86 && ContrNo == null) {
                ContrNo = "";
            }
            if (ContrNo != null) {
                MarkupElement ContrNo_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Bestellnummer:"), TableElementBuilder.CellWithMargin(ContrNo));
                rows.Add(ContrNo_Row);
            }
            if (ContrDateSpecified) {
                // The "d" format uses the current culture's short date pattern, so the displayed
                // text varies with the machine's regional settings.
                string contrDate_Display_String = ContrDate.ToString("d");
                MarkupElement ContrDate_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Bestelldatum:"), TableElementBuilder.CellWithMargin(contrDate_Display_String));
                rows.Add(ContrDate_Row);
            }

            // The award number is not stored in this class; it is read from the parent award's OWN
            // part, and the row is skipped if any link in that chain is null.
            if (parent != null && parent.OWN != null && parent.OWN.AwardNo != null) {
                MarkupElement AwardNo_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Vergabe/Submissionsnummer:"), TableElementBuilder.CellWithMargin(parent.OWN.AwardNo));
                rows.Add(AwardNo_Row);
            }
            
            // The short currency code is copied into the shared VatRateCenter before the row is
            // built, so the spans below show the center's value. An empty Cur leaves the center
            // unchanged.
            if (Cur != null && Cur.Length != 0) {
				parentInfo.VatRateCenter.CurrencyShort = Cur;
			}
            // The label is pushed independently of the code, so a CurLbl can update the center
            // even when Cur is empty and no currency row is built.
            if (CurLbl != null && CurLbl.Length != 0) {
                parentInfo.VatRateCenter.CurrencyLong = CurLbl;
            }
            // The currency row is only built when the short code is present; the long label then
            // comes from the center, even if this instance's CurLbl was empty.
            if (Cur != null && Cur.Length != 0) {
                // Editing this span calls SetCurrencyShort, which writes back into Cur; the
                // currency_long span writes into CurLbl through SetCurrencyLong the same way.
                BidirectionalMarkupElement currency = BidirectionalMarkupElement.TextSpan(parentInfo.VatRateCenter.CurrencyShort, SetCurrencyShort, GaebInputFieldType.Address);
                currency.PrintInBlanquette = true;
                MarkupElement bracket1 = MarkupElement.Span(" (");
                BidirectionalMarkupElement currency_long = BidirectionalMarkupElement.TextSpan(parentInfo.VatRateCenter.CurrencyLong, SetCurrencyLong, GaebInputFieldType.Address);
                currency_long.PrintInBlanquette = true;
                MarkupElement bracket2 = MarkupElement.Span(")");

                // The value cell combines four children into text such as "EUR (Euro)": code span,
                // " (", label span, ")".
                MarkupElement span = new MarkupElement(ElementType.td, "");
                span.Style = "margin-top:5;";
                span.Children.Add(currency);
                span.Children.Add(bracket1);
                span.Children.Add(currency_long);
                span.Children.Add(bracket2);

                // These subscriptions make later currency changes made through VatRateCenter
                // refresh the displayed spans. Each call to this method adds another pair of
                // handlers to the center's events.
                parentInfo.VatRateCenter.CallOnChangeCurrencyShort += currency.SetContent;
                parentInfo.VatRateCenter.CallOnChangeCurrencyLong += currency_long.SetContent;
                MarkupElement Cur_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Währung:"), span);
                rows.Add(Cur_Row);
            }
            // Open date, open time and evaluation end are each shown only when their own Specified
            // flag is set; the text uses the current culture's short date or time format.
            if (OpenDateSpecified) {
                string openDate_Display_String = openDateField.ToShortDateString();
                MarkupElement openDate_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Datum der Angebotseröffnung:"), TableElementBuilder.CellWithMargin(openDate_Display_String));
                rows.Add(openDate_Row);
                
            }
            if (OpenTimeSpecified) {
                string openTime_Display_String = openTimeField.ToShortTimeString();
                MarkupElement openTime_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Uhrzeit der Angebotseröffnung:"), TableElementBuilder.CellWithMargin(openTime_Display_String));
                rows.Add(openTime_Row);
            }
            if (EvalEndSpecified) {
                string evalEnd_Display_String = evalEndField.ToShortDateString();
                MarkupElement evalEnd_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Zuschlagsfrist:"), TableElementBuilder.CellWithMargin(evalEnd_Display_String));
                rows.Add(evalEnd_Row);
            }

            // The heading reads the global substate, which the framework-agreement branch above
            // may have just set to MastAgree in this same call.
            string CutitleString = null;
            if (WinGAEBGlobals.CurrentSubState == SubState.MastAgree) {
                CutitleString = "Zeitvertragsarbeiten:";
            } else {
                CutitleString = "Ausführungstermine:";
            }

            // If either construction date is known, both rows are shown, and the missing one reads
            // "Nicht angegeben". For example, with only the start specified, the end row shows
            // that placeholder.
            if (CnstStartSpecified || CnstEndSpecified) {
                MarkupElement TerminTitle_Row = TableElementBuilder.Row(TableElementBuilder.Cell(CutitleString, "margin-top:5;", "font-size:large;font-weight:bold;"), TableElementBuilder.Cell("", "margin-top:5;", null));
                rows.Add(TerminTitle_Row);
                string CnstStart_Display_String = "Nicht angegeben";
                string CnstEnd_Display_String = "Nicht angegeben";
                if (CnstStartSpecified) {
                    CnstStart_Display_String = cnstStartField.ToShortDateString();
                }
                if (CnstEndSpecified) {
                    CnstEnd_Display_String = cnstEndField.ToShortDateString();
                }
                MarkupElement CnstStart_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Ausführungsbeginn: (Soll)"), TableElementBuilder.CellWithMargin(CnstStart_Display_String));
                rows.Add(CnstStart_Row);
                MarkupElement CnstEnd_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Ausführungsende:   (Soll)"), TableElementBuilder.CellWithMargin(CnstEnd_Display_String));
                rows.Add(CnstEnd_Row);
            } else if (WinGAEBGlobals.CurrentSubState == SubState.MastAgree) {
                MarkupElement TerminTitle_Row = TableElementBuilder.Row(TableElementBuilder.Cell(CutitleString, "margin-top:5;", "font-size:large;font-weight:bold;"), TableElementBuilder.Cell("", "margin-top:5;", null));
                rows.Add(TerminTitle_Row);
            }
            // Appends the detail rows produced by MastAgrInfo after all rows of this block.
            if (SpecialType == tgAwardInfoSpecialType.MastAgree && MastAgrInfo != null) {
                rows.AddRange(this.MastAgrInfo.MarkupElements(parentInfo));
            }

            return rows;
        }

        /// <summary>
        /// Appends a single yes/no row to the caller's list: "Ja" when the global state is
        /// UpDownBid, otherwise "Nein". The state may have been switched by the first
        /// MarkupElements overload.
        /// </summary>
        public void MarkupElements(InfoClass parentInfo, tgAward parent, List<MarkupElement> rows) {
            string UpDownBid_string = null;
            if (WinGAEBGlobals.CurrentState == State.UpDownBid) {
                UpDownBid_string = "Ja";
            } else {
                UpDownBid_string = "Nein";
            }

            MarkupElement UpDownBid_Row = TableElementBuilder.Row(TableElementBuilder.CellWithMargin("Auf-/Abgebotsverfahren:"), TableElementBuilder.CellWithMargin(UpDownBid_string));
            rows.Add(UpDownBid_Row);
        }
        #endregion

        /// <summary>
        /// Only a null or empty array is replaced, seeded with one discount entry and one net
        /// entry; an array that already has entries is left as it is.
        /// </summary>
        public void BuildCashDiscountFields() {
            if (CashDiscount == null || CashDiscount.Length == 0) {
                this.CashDiscount = new tgCashDiscount[] { new tgCashDiscount(tgCashDiscount.DiscountType.discount), new tgCashDiscount(tgCashDiscount.DiscountType.net) };
            }
        }

        /// <summary>
        /// By the XmlSerializer ShouldSerialize convention, CashDiscount is written only if this
        /// returns true, meaning at least one entry is non-null and not empty. The loop does not
        /// stop early, but once result is true it stays true.
        /// </summary>
        public bool ShouldSerializeCashDiscount() {
            bool result = false;
            if (CashDiscount != null && CashDiscount.Length > 0) {
                foreach (tgCashDiscount discount in CashDiscount) {
                    if (discount != null && !discount.IsEmpty()) {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null rather than an empty list when there are no cash discounts, so callers must
        /// check for null.
        /// </summary>
        public List<MarkupElement> CashDiscountMarkup(InfoClass parentInfo) {
            List<MarkupElement> rows = null;
            string fontStyle = "";
            // GAEB90 requests render the payment terms in the fixed-length font; other types keep
            // the default font.
            if (parentInfo.GaebTypeOfRequest == InfoClass.GAEBType.GAEB90) {
                fontStyle = "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";";
            }
            if (CashDiscount != null && CashDiscount.Length != 0) {
                rows = new List<MarkupElement>();
                // A three-column table whose widths are given by TableWidthRow. It is marked not
                // editable and typed TotalsSum.
                MarkupElement table = TableElementBuilder.Table(new MarkupElement[] { TableElementBuilder.TableWidthRow(new int[] { 120, 0, 100 }) });
                table.EditableMarkupType = EditableMarkupElementType.NotEditable;
                table.MarkupType = MarkupElementType.TotalsSum;
                // The table is added to the result before it has content; the discount row is
                // appended to the same object at the end, so the added reference gets it.
                rows.Add(table);

                MarkupElement titleCell = TableElementBuilder.Cell("Zahlungsbedingungen:", null, fontStyle);
                MarkupElement contentCell = new MarkupElement(ElementType.td);
                MarkupElement div = new MarkupElement(ElementType.div);
                div.Style = "align:left;";
                // Each discount contributes its own elements, separated by ", ". The first
                // argument is true only for the last entry outside GAEB90. For example, with two
                // entries in a GAEB XML request, the first gets false and the second gets true; in
                // GAEB90 both get false.
                for (int ix = 0; ix < CashDiscount.Length; ix++) {
                    bool isLast = ix == CashDiscount.Length - 1;
                    bool lastAndNotGaeb90 = isLast && parentInfo.GaebTypeOfRequest != InfoClass.GAEBType.GAEB90;
                    div.Children.AddRange(CashDiscount[ix].MarkupElements(lastAndNotGaeb90, parentInfo, fontStyle));
                    if (!isLast) {
                        div.Children.Add(MarkupElement.Span(", "));
                    }
                }
                contentCell.Children.Add(div);
                // The empty third cell fills the table's third width column.
                MarkupElement discountRow = TableElementBuilder.Row(titleCell, contentCell, TableElementBuilder.Cell(""));
                table.Children.Add(discountRow);
            }
            return rows;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime BidDateField {
            // This XmlIgnore accessor and the five below it read and write the raw DateTime field
            // directly. They bypass the string parsing of the serialized properties and leave the
            // Specified flags untouched, so callers set those flags themselves, as the HeaderData
            // constructor does.
            get {
                return this.bidDateField;
            }
            set {
                this.bidDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime OpenDateField {
            get {
                return this.openDateField;
            }
            set {
                this.openDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime OpenTimeField {
            get {
                return this.openTimeField;
            }
            set {
                this.openTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime EvalEndField {
            get {
                return this.evalEndField;
            }
            set {
                this.evalEndField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime CnstStartField {
            get {
                return this.cnstStartField;
            }
            set {
                this.cnstStartField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.DateTime CnstEndField {
            get {
                return this.cnstEndField;
            }
            set {
                this.cnstEndField = value;
            }
        }


        /// <summary>
        /// A unique, unambiguous identification of a Boq using the Global Unambiguous Identifier notation (GUID)
        /// </summary>
        public string BoQID {
            // The identifier is stored as plain text; Merge compares it as a string with the
            // quote's value.
            get {
                return this.boQIDField;
            }
            set {
                this.boQIDField = value;
            }
        }
        /// <remarks/>
        /// <summary>
        /// Indicates this kind of announcement.
        /// </summary>
        public string Cat {
            // Cat is free text; CheckAwardInfoCat decides whether the value is one of the seven
            // accepted codes.
            get {
                return this.catField;
            }
            set {
                this.catField = value;
            }
        }
        
        /// <remarks/>
        public tgAwardInfoSpecialType SpecialType {
            // By the XmlSerializer Specified convention this element is read and written only
            // together with SpecialTypeSpecified.
            get {
                return this.specialTypeField;
            }
            set {
                this.specialTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpecialTypeSpecified {
            get {
                return this.specialTypeFieldSpecified;
            }
            set {
                this.specialTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Indentifies the currency unit used within the bill.  Max. length: 3 characters. Example "EUR"
        /// </summary>
        public string Cur {
            // GetReducedXML truncates this code to three characters, and Merge may overwrite it
            // with the incoming currency.
            get {
                return this.curField;
            }
            set {
                this.curField = value;
            }
        }

        /// <summary>
        /// Not serialized. Merge sets this to the currency this instance held before merging;
        /// nothing else in this class assigns it.
        /// </summary>
        [XmlIgnore]
        public string CurFrom83 { get; set; }
        /// <summary>
        /// Not serialized. Merge sets this to the incoming currency code it copied into Cur.
        /// </summary>
        [XmlIgnore]
        public string CurFrom84 { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Designation for the currency unit shown in <Cur>. Example: "Euro"
        /// </summary>
        public string CurLbl {
            // Merge only replaces this label when the incoming instance has one, so the old label
            // can remain next to a new code.
            get {
                return this.curLblField;
            }
            set {
                this.curLblField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Date for the expected announcement date
        /// </summary>
        public string BidDate {
            // Always formats yyyy-MM-dd with en-US culture, even when no date is set; an unset
            // date formats DateTime.MinValue. Whether the element is written is decided by
            // BidDateSpecified.
            get {
                CultureInfo CultureUSTime = new CultureInfo("en-US");
                return this.bidDateField.ToString("yyyy-MM-dd", CultureUSTime);
            }
            set {
                // Parsing uses the current culture. Success sets the flag; failure, including null
                // or empty text, resets the field to DateTime.MinValue and clears the flag, so bad
                // input reads as absent.
                if (DateTime.TryParse(value, out bidDateField)) {
                    bidDateFieldSpecified = true;
                } else {
                    bidDateField = DateTime.MinValue;
                    bidDateFieldSpecified = false;
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BidDateSpecified {
            get {
                return this.bidDateFieldSpecified;
            }
            set {
                this.bidDateFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public DateTime OpenDateAsDateTime {
            // Read-only raw access to the open date, without the string formatting or any check of
            // the flag.
            get {
                return this.openDateField;
            }
        }



        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Date of opening the bids.
        /// </summary>
        public string OpenDate {
            // Same round trip as BidDate: the getter writes yyyy-MM-dd, and the setter parses the
            // text and sets or clears openDateFieldSpecified.
            get {
                CultureInfo CultureUSTime = new CultureInfo("en-US");
                return this.openDateField.ToString("yyyy-MM-dd", CultureUSTime);
            }
            set {
                if (DateTime.TryParse(value, out this.openDateField)) {
                    openDateFieldSpecified = true;
                } else {
                    this.openDateField = DateTime.MinValue;
                    this.openDateFieldSpecified = false;
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OpenDateSpecified {
            get {
                return this.openDateFieldSpecified;
            }
            set {
                this.openDateFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public DateTime OpenTimeAsDateTime {
            // Read-only raw access to the open time; only its time-of-day part is meaningful.
            get {
                return this.openTimeField;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Time of opening the bids.
        /// </summary>
        public string OpenTime {
            // Only the time is emitted, as 24-hour HH:mm:ss. A time-only string parsed by the
            // setter gets the current date in its date part, which this getter ignores.
            get {
                CultureInfo CultureUSTime = new CultureInfo("en-US");
                return this.openTimeField.ToString("HH:mm:ss", CultureUSTime);
            }
            set {
                // A parse failure clears the flag and resets the field to DateTime.MinValue,
                // exactly like the date properties.
                if (DateTime.TryParse(value, out this.openTimeField)) {
                    this.openTimeFieldSpecified = true;
                } else {
                    this.openTimeField = DateTime.MinValue;
                    this.openTimeFieldSpecified = false;
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OpenTimeSpecified {
            get {
                return this.openTimeFieldSpecified;
            }
            set {
                this.openTimeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public DateTime EvalEndAsDateTime {
            // Read-only raw access to the evaluation end date.
            get {
                return this.evalEndField;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Date until contract award. At the latest. Recommendations. Upon termination of this term, the tenderer's rights shall expire.
        /// </summary>
        public string EvalEnd {
            // Formats yyyy-MM-dd with en-US culture; the setter sets or clears
            // evalEndFieldSpecified depending on whether the text parses.
            get {
                CultureInfo CultureUSTime = new CultureInfo("en-US");
                return this.evalEndField.ToString("yyyy-MM-dd", CultureUSTime);
            }
            set {
                if (DateTime.TryParse(value, out this.evalEndField)) {
                    this.evalEndFieldSpecified = true;
                } else {
                    this.evalEndField = DateTime.MinValue;
                    this.evalEndFieldSpecified = false;
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EvalEndSpecified {
            get {
                return this.evalEndFieldSpecified;
            }
            set {
                this.evalEndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Place where bids shall be submitted
        /// </summary>
        public string SubmLoc {
            // Copied by GetX86Bill? No: GetX86Bill and GetX86 both leave it unset, and only the
            // HeaderData constructor and deserialization fill it here.
            get {
                return this.submLocField;
            }
            set {
                this.submLocField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Recommended start of execution.
        /// </summary>
        public string CnstStart {
            // The construction start uses the same string round trip; GetReducedXML copies it by
            // passing this formatted text back through the setter.
            get {
                CultureInfo CultureUSTime = new CultureInfo("en-US");
                return this.cnstStartField.ToString("yyyy-MM-dd", CultureUSTime);
            }
            set {
                // Success sets cnstStartFieldSpecified, which makes MarkupElements show the
                // construction-date rows.
                if (DateTime.TryParse(value, out this.cnstStartField)) {
                    this.cnstStartFieldSpecified = true;
                } else {
                    this.cnstStartField = DateTime.MinValue;
                    this.cnstStartFieldSpecified = false;
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CnstStartSpecified {
            get {
                return this.cnstStartFieldSpecified;
            }
            set {
                this.cnstStartFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Recommended end of executions
        /// </summary>
        public string CnstEnd {
            // The construction end follows the same pattern as CnstStart.
            get {
                CultureInfo CultureUSTime = new CultureInfo("en-US");
                return this.cnstEndField.ToString("yyyy-MM-dd", CultureUSTime);
            }
            set {
                // On failure the field is reset to DateTime.MinValue and the flag cleared, so the
                // end row shows "Nicht angegeben" if the start is present.
                if (DateTime.TryParse(value, out this.cnstEndField)) {
                    this.cnstEndFieldSpecified = true;
                } else {
                    this.cnstEndField = DateTime.MinValue;
                    this.cnstEndFieldSpecified = false;
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CnstEndSpecified {
            get {
                return this.cnstEndFieldSpecified;
            }
            set {
                this.cnstEndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Contract or order number assigned by the issuing party
        /// </summary>
        public string ContrNo {
            // Also filled with "" by MarkupElements while an editable document is loading, as
            // described there.
            get {
                return this.contrNoField;
            }
            set {
                this.contrNoField = value;
            }
        }
        /// <summary>
        /// Method form of the setter, usable where a callback taking a string is needed.
        /// </summary>
        public void SetContrNo(string value) {
            ContrNo = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        /// <summary>
        /// Date of contract award or date of supply
        /// </summary>
        public System.DateTime ContrDate {
            // Unlike the string-backed dates, this is serialized directly as an xs:date DateTime;
            // ContrDateSpecified controls whether it is written.
            get {
                return this.contrDateField;
            }
            set {
                this.contrDateField = value;
            }
        }
        /// <summary>
        /// Parses text with the current culture. Only a successful parse changes anything, so
        /// invalid text leaves both the previous date and the previous flag in place.
        /// </summary>
        public void SetContrDate(string value) {
            DateTime d;
            if (DateTime.TryParse(value, out d)) {
                ContrDate = d;
                ContrDateSpecified = true;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContrDateSpecified {
            // MarkupElements shows the contract date row only when this flag is true.
            get {
                return this.contrDateFieldSpecified;
            }
            set {
                this.contrDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        /// <summary>
        /// Method of acceptance of the invoices by the paying party
        /// </summary>
        public string AcceptType {
            get {
                return this.acceptTypeField;
            }
            set {
                this.acceptTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        /// <summary>
        /// Acceptance date for final acceptance. A final payment may only be demanded 24 working days until acceptance date at the earliest.
        /// </summary>
        public System.DateTime AcceptDate {
            // Serialized directly as xs:date, with AcceptDateSpecified governing its presence.
            get {
                return this.acceptDateField;
            }
            set {
                this.acceptDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AcceptDateSpecified {
            get {
                return this.acceptDateFieldSpecified;
            }
            set {
                this.acceptDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        /// <summary>
        /// Warranty duration expressed in the time unit indicated in <WarrUnit>
        /// </summary>
        public string WarrDur {
            // The schema type is nonNegativeInteger, but the value is held as a string and passed
            // through without numeric checks.
            get {
                return this.warrDurField;
            }
            set {
                this.warrDurField = value;
            }
        }
        
        /// <remarks/>
        public tgAwardInfoWarrUnit WarrUnit {
            // Written only while WarrUnitSpecified is true; otherwise the constructor default
            // Years has no effect.
            get {
                return this.warrUnitField;
            }
            set {
                this.warrUnitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WarrUnitSpecified {
            get {
                return this.warrUnitFieldSpecified;
            }
            set {
                this.warrUnitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        /// <summary>
        /// Date of expiry of warranty
        /// </summary>
        public System.DateTime WarrEnd {
            // Serialized as xs:date and paired with WarrEndSpecified.
            get {
                return this.warrEndField;
            }
            set {
                this.warrEndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WarrEndSpecified {
            get {
                return this.warrEndFieldSpecified;
            }
            set {
                this.warrEndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal PerformPcnt {
            // Zero is a valid value here; presence is decided by PerformPcntSpecified, not by the
            // number.
            get {
                return this.performPcntField;
            }
            set {
                this.performPcntField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PerformPcntSpecified {
            get {
                return this.performPcntFieldSpecified;
            }
            set {
                this.performPcntFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal WarrantPcnt {
            // As with PerformPcnt, presence is decided by WarrantPcntSpecified.
            get {
                return this.warrantPcntField;
            }
            set {
                this.warrantPcntField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WarrantPcntSpecified {
            get {
                return this.warrantPcntFieldSpecified;
            }
            set {
                this.warrantPcntFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("COInfo")]
        public tgCOInfo[] COInfo {
            // Each array entry is serialized as its own COInfo element, without a wrapping
            // container element.
            get {
                return this.cOInfoField;
            }
            set {
                this.cOInfoField = value;
            }
        }
        
        /// <remarks/>
        public tgMaintInfo MaintInfo {
            // GetX86Bill and GetX86 copy this through the tgMaintInfo copy constructor instead of
            // sharing the reference.
            get {
                return this.maintInfoField;
            }
            set {
                this.maintInfoField = value;
            }
        }
        
        /// <remarks/>
        public tgMastAgrInfo MastAgrInfo {
            // MarkupElements reads this for the framework-agreement row and its detail rows; the
            // X86 copies share the same object.
            get {
                return this.mastAgrInfoField;
            }
            set {
                this.mastAgrInfoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CashDiscount")]
        public tgCashDiscount[] CashDiscount {
            // Each entry becomes a repeated CashDiscount element, written only when
            // ShouldSerializeCashDiscount returns true.
            get {
                return this.cashDiscountField;
            }
            set {
                this.cashDiscountField = value;
            }
        }










        #region Methods
        /// <summary>
        /// Folds data from a second instance (x84) into this one. It copies the cash discounts,
        /// currency and bid date, and checks that the BoQIDs match. Other fields of x84 are not
        /// taken over, and this instance's BoQID is never changed.
        /// </summary>
        public void Merge(tgAwardInfo x84, LoadStatistics loadStatistics) {
            // When the incoming instance has discounts, this instance's array is replaced by
            // copies of the same length, made with the copy constructor; without incoming
            // discounts the existing array stays.
            if (x84.cashDiscountField != null) {
                cashDiscountField = new tgCashDiscount[x84.cashDiscountField.Length];
                int ix = 0;
                foreach (tgCashDiscount discount in x84.cashDiscountField) {
                    cashDiscountField[ix++] = new tgCashDiscount(discount);
                }
            }
            // The old code is saved in CurFrom83 before being overwritten. For example, this
            // "EUR"/"Euro" merged with incoming "CHF" and a null label gives Cur "CHF", CurLbl
            // "Euro", CurFrom83 "EUR" and CurFrom84 "CHF".
            if (x84.Cur != null) {
                CurFrom83 = Cur;
                Cur = x84.Cur;
                CurFrom84 = x84.Cur;
                if (x84.CurLbl != null) {
                    CurLbl = x84.CurLbl;
                }
            }
            // The date travels as text: x84's getter formats yyyy-MM-dd, and this setter parses it
            // back and sets the flag again.
            if (x84.BidDateSpecified) {
                BidDateSpecified = true;
                BidDate = x84.BidDate;
            }

            // Two different non-empty identifiers count as an error. It is recorded three ways, as
            // the short key "GUID", the full text and an E1212 message in MessagesQuote, and
            // merging still continues.
            if (!String.IsNullOrEmpty(this.BoQID) && !String.IsNullOrEmpty(x84.BoQID) && this.BoQID != x84.BoQID) {
                loadStatistics.AddError("GUID");
                string errText = "Die eindeutige GUID <BoQID> des Angebots entpricht nicht der <BoQID> der Anfrage. Bitte prüfen Sie, ob das Angebot wirklich zur Anfrage passt.";
                loadStatistics.AddError(errText);
                tMessage message = new tMessage("E1212", "GAEB_DA_XML.Convert", "GaebXmlData.tgAwardInfo", "Merge", "Error", "GUID", errText);
                loadStatistics.MessagesQuote.AddError(message);
            }
            // An identifier present only on the incoming side gives the separate error E1213. One
            // present only on this side produces no message.
            if (String.IsNullOrEmpty(this.BoQID) && !String.IsNullOrEmpty(x84.BoQID)) {
                loadStatistics.AddError("GUID");
                string errText = "Das Angebot enthält eine eindeutige GUID <BoQID>, die Anfrage aber nicht. Bitte prüfen Sie, ob das Angebot wirklich zur Anfrage passt.";
                loadStatistics.AddError(errText);
                tMessage message = new tMessage("E1213", "GAEB_DA_XML.Convert", "GaebXmlData.tgAwardInfo", "Merge", "Error", "GUID", errText);
                loadStatistics.MessagesQuote.AddError(message);
            }

        }

        /// <summary>
        /// Returns a reduced copy holding only the currency, construction dates, contract data and contact information.
        /// </summary>
        /// <returns></returns>
        public tgAwardInfo GetReducedXML(WinGAEB.LoadStatistics.LoadStatistics loadStatistics) {
            // Starts from a default instance, so every field not copied below keeps the
            // constructor defaults and is left out when serialized.
            tgAwardInfo result = new tgAwardInfo();
            #region CUR & CURLBL
            if (Cur != null || CurLbl != null) {
                // Codes longer than three characters are cut to three with a warning. For example,
                // "EURO" becomes "EUR", and the warning text quotes both values; the label is
                // copied unchanged.
                if (Cur != null && Cur.Length > 3) {
                    result.Cur = Cur.Substring(0, 3);
                    loadStatistics.AddWarning(string.Format("Beim Reduzieren wurde die Einheit gekürzt. Original: \"{0}\" Reduced: \"{1}\"", Cur, result.Cur));
                } else {
                    result.Cur = Cur;
                }
                result.CurLbl = CurLbl;
            }
            #endregion
            #region CNST
            // Dates are copied via the string properties; the setter already sets the flag, and
            // the explicit assignment keeps it true.
            if (CnstStartSpecified) {
                result.CnstStart = this.CnstStart;
                result.CnstStartSpecified = true;
            }
            if (CnstEndSpecified) {
                result.CnstEnd = this.CnstEnd;
                result.CnstEndSpecified = true;
            }
            #endregion
            #region CONTR
            if (ContrNo != null) {
                result.ContrNo = ContrNo;
            }
            if (ContrDateSpecified) {
                result.ContrDate = ContrDate;
                result.ContrDateSpecified = true;
            }
            #endregion
            #region COInfo
            // Each non-null COInfo entry is replaced by its own reduced copy; null entries are
            // dropped, so the result array can be shorter than the source or empty.
            if (COInfo != null && COInfo.Count() > 0) {
                List<tgCOInfo> removeList = new List<tgCOInfo>();
                foreach (var coi in COInfo) {
                    if (coi != null) {
                        removeList.Add(coi.GetReducedXML(loadStatistics));
                    }
                }
                result.COInfo = removeList.ToArray();
            }
            #endregion

            return result;
        }
        /// <summary>
        /// Used to recognize all artifacts of a X84 quotation and to remove them before editing.
        /// Often used for e-Quote.
        /// </summary>
        /// <returns></returns>
        public tgAwardInfo SeparateX84(bool reduced) {
            // Builds a new instance that keeps only currency, bid date, cash discounts and BoQID;
            // every other date, category and contract value is left at its default. The reduced
            // argument is not read here.
            tgAwardInfo result = new tgAwardInfo();

            result.Cat = null;
            result.SpecialTypeSpecified = false;

            // The currency is carried over only as a complete pair; if either the code or the
            // label is null, neither is copied.
            if (Cur != null && CurLbl != null) {
                result.Cur = this.Cur;
                result.CurLbl = this.CurLbl;
            }
            if (BidDateSpecified) {
                result.BidDate = this.BidDate;
                result.BidDateSpecified = BidDateSpecified;
            }

            // These flags are already false from the constructor; the assignments spell out that
            // the open, evaluation, construction, contract, acceptance and warranty data are
            // dropped.
            result.OpenDateSpecified = false;

            result.OpenTimeSpecified = false;

            result.EvalEndSpecified = false;

            result.CnstStartSpecified = false;

            result.CnstEndSpecified = false;

            result.ContrDateSpecified = false;

            result.AcceptDateSpecified = false;

            result.WarrUnitSpecified = false;

            result.WarrEndSpecified = false;

            result.PerformPcntSpecified = false;

            result.WarrantPcntSpecified = false;

            // The discounts are copied entry by entry, so edits to the result do not reach this
            // instance's discount objects.
            if (CashDiscount != null) {
                result.CashDiscount = new tgCashDiscount[CashDiscount.Length];
                int ix = 0;
                foreach (tgCashDiscount discount in CashDiscount) {
                    result.CashDiscount[ix++] = new tgCashDiscount(discount);
                }
            }

            if (BoQID != null) {
                result.BoQID = this.BoQID;
            }

            return result;
        }

        public tgAwardInfo GetX86Bill() {
            // Copies nearly everything into a new instance, including category and special type.
            // SubmLoc and BoQID are not copied. COInfo and MastAgrInfo are shared by reference,
            // while MaintInfo and the cash discounts are copied.
            tgAwardInfo result = new tgAwardInfo();

            result.Cat = this.Cat;
            result.SpecialTypeSpecified = this.SpecialTypeSpecified;
            result.SpecialType = this.SpecialType;
            // As in SeparateX84, the currency is kept only when both code and label are set;
            // otherwise both are explicitly null.
            if (curField != null && curLblField != null) {
                result.curField = this.curField;
                result.curLblField = this.curLblField;
            } else {
                result.curField = null;
                result.curLblField = null;
            }
            if (bidDateFieldSpecified) {
                result.bidDateField = this.bidDateField;
                result.bidDateFieldSpecified = this.bidDateFieldSpecified;
            } else {
                result.bidDateFieldSpecified = false;
            }
            result.openDateFieldSpecified = this.openDateFieldSpecified;
            // The open date and time values are copied only when flagged, while the evaluation end
            // and construction dates below are copied with their flags regardless.
            if (openDateFieldSpecified) {
                result.openDateField = this.openDateField;
            }
            result.openTimeFieldSpecified = this.openTimeFieldSpecified;
            if (openTimeFieldSpecified) {
                result.openTimeField = this.openTimeField;
            }
            result.evalEndFieldSpecified = this.evalEndFieldSpecified;
            result.evalEndField = this.evalEndField;

            result.cnstStartFieldSpecified = this.cnstStartFieldSpecified;
            result.cnstStartField = this.cnstStartField;
            result.cnstEndFieldSpecified = this.cnstEndFieldSpecified;
            result.cnstEndField = this.cnstEndField;

            result.contrNoField = this.contrNoField;
            result.contrDateFieldSpecified = this.contrDateFieldSpecified;
            result.contrDateField = this.contrDateField;
            result.acceptTypeField = this.acceptTypeField;
            result.acceptDateFieldSpecified = this.acceptDateFieldSpecified;
            result.acceptDateField = this.acceptDateField;
            result.warrDurField = this.warrDurField;
            result.warrUnitField = this.warrUnitField;
            result.warrUnitFieldSpecified = this.warrUnitFieldSpecified;
            result.warrEndField = this.warrEndField;
            result.warrEndFieldSpecified = this.warrEndFieldSpecified;
            result.performPcntField = this.performPcntField;
            result.performPcntFieldSpecified = this.performPcntFieldSpecified;
            result.warrantPcntField = this.warrantPcntField;
            result.warrantPcntFieldSpecified = this.warrantPcntFieldSpecified;

            // An array assignment, so the result and this instance share the same COInfo array and
            // its entries.
            result.cOInfoField = this.cOInfoField;
            if (maintInfoField != null) {
                result.maintInfoField = new tgMaintInfo(this.maintInfoField);
            }
            result.mastAgrInfoField = this.mastAgrInfoField;

            if (cashDiscountField != null) {
                result.cashDiscountField = new tgCashDiscount[cashDiscountField.Length];
                int ix = 0;
                foreach (tgCashDiscount discount in cashDiscountField) {
                    result.cashDiscountField[ix++] = new tgCashDiscount(discount);
                }
            } else {
                result.cashDiscountField = null;
            }

            return result;
        }

        public tgAwardInfo GetX86() {
            // Same as GetX86Bill except that category and special type, open date, open time,
            // evaluation end and SubmLoc are dropped. SpecialTypeSpecified is false, so the
            // default Maint value is not written.
            tgAwardInfo result = new tgAwardInfo();

            result.SpecialTypeSpecified = false;
            if (curField != null && curLblField != null) {
                result.curField = this.curField;
                result.curLblField = this.curLblField;
            } else {
                result.curField = null;
                result.curLblField = null;
            }
            if (bidDateFieldSpecified) {
                result.bidDateField = this.bidDateField;
                result.bidDateFieldSpecified = this.bidDateFieldSpecified;
            } else {
                result.bidDateFieldSpecified = false;
            }
            // Clearing these flags stops the open and evaluation dates from being serialized, even
            // though the DateTime fields keep their default values.
            result.OpenDateSpecified = false;
            result.OpenTimeSpecified = false;
            result.EvalEndSpecified = false;
            result.SubmLoc = null;

            result.cnstStartFieldSpecified = this.cnstStartFieldSpecified;
            result.cnstStartField = this.cnstStartField;
            result.cnstEndFieldSpecified = this.cnstEndFieldSpecified;
            result.cnstEndField = this.cnstEndField;

            result.contrNoField = this.contrNoField;
            result.contrDateFieldSpecified = this.contrDateFieldSpecified;
            result.contrDateField = this.contrDateField;
            result.acceptTypeField = this.acceptTypeField;
            result.acceptDateFieldSpecified = this.acceptDateFieldSpecified;
            result.acceptDateField = this.acceptDateField;
            result.warrDurField = this.warrDurField;
            result.warrUnitField = this.warrUnitField;
            result.warrUnitFieldSpecified = this.warrUnitFieldSpecified;
            result.warrEndField = this.warrEndField;
            result.warrEndFieldSpecified = this.warrEndFieldSpecified;
            result.performPcntField = this.performPcntField;
            result.performPcntFieldSpecified = this.performPcntFieldSpecified;
            result.warrantPcntField = this.warrantPcntField;
            result.warrantPcntFieldSpecified = this.warrantPcntFieldSpecified;

            result.cOInfoField = this.cOInfoField;
            if (maintInfoField != null) {
                result.maintInfoField = new tgMaintInfo(this.maintInfoField);
            }
            result.mastAgrInfoField = this.mastAgrInfoField;
            if (cashDiscountField != null) {
                result.cashDiscountField = new tgCashDiscount[cashDiscountField.Length];
                int ix = 0;
                foreach (tgCashDiscount discount in cashDiscountField) {
                    result.cashDiscountField[ix++] = new tgCashDiscount(discount);
                }
            } else {
                result.cashDiscountField = null;
            }

            return result;
        }

        /// <summary>
        /// Replaces the discount array with copies of its non-empty entries only. For example,
        /// [empty, filled] becomes a one-element array holding a copy of the filled entry. If every
        /// entry is empty the field becomes null, so nothing is written.
        /// </summary>
        public void CleanBeforeSave() {
            #region Remove Empty CashDiscount Elements
            if (CashDiscount != null && CashDiscount.Length > 0) {
                tgCashDiscount[] tempList = null;
                int numbers = 0;
                // Two passes are used: the first counts the non-empty entries so the second can
                // allocate an array of exactly that size.
                foreach (tgCashDiscount cd in cashDiscountField) {
                    if (!cd.IsEmpty()) {
                        numbers++;
                    }
                }
                if (numbers > 0) {
                    tempList = new tgCashDiscount[numbers];
                    int ix = 0;
                    foreach (tgCashDiscount cd in cashDiscountField) {
                        if (!cd.IsEmpty()) {
                            tempList[ix++] = new tgCashDiscount(cd);
                        }
                    }
                }
                this.cashDiscountField = tempList;
            }
            #endregion
        }

        /// <summary>
        /// Callback for the short-currency span built in MarkupElements; it updates Cur only, not
        /// VatRateCenter.
        /// </summary>
        public void SetCurrencyShort(string value) {
            this.Cur = value;
        }
        /// <summary>
        /// Callback for the long-currency span; it updates CurLbl only.
        /// </summary>
        public void SetCurrencyLong(string value) {
            this.CurLbl = value;
        }

        /// <summary>
        /// Unlike the BidDate setter, only a successful parse changes the flag (to true); this
        /// method never clears it.
        /// </summary>
        public void SetBidDate(string value) {
            if (DateTime.TryParse(value, out bidDateField)) {
                bidDateFieldSpecified = true;
            }
        }
        #endregion

        /// <summary>
        /// Maps the seven category codes to their German display labels. Any other input, including
        /// null, is returned unchanged, so unknown codes are shown as they stand.
        /// </summary>
        public static string AwardInfoCatToString(string input) {
            string result;
            switch (input) {
                case "OpenProc":
                    result = "Offenes Verfahren";
                    break;
                case "ClosedProc":
                    result = "Nichtoffenes Verfahren";
                    break;
                case "NegProc":
                    result = "Verhandlungsverfahren";
                    break;
                case "OpenCall":
                    result = "Öffentliche Ausschreibung";
                    break;
                case "SelectCall":
                    result = "Beschränkte Ausschreibung";
                    break;
                case "NegCont":
                    result = "Freihändige Vergabe";
                    break;
                case "IntNATO":
                    result = "Internationale NATO-Ausschreibung";
                    break;
                default:
                    result = input;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Accepts exactly the seven codes mapped by AwardInfoCatToString; a code added to one
        /// switch but not the other would be translated yet still flagged as invalid, or the
        /// reverse.
        /// </summary>
        public static bool CheckAwardInfoCat(string input) {
            bool result = false;
            switch (input) {
                case "OpenProc":
                case "ClosedProc":
                case "NegProc":
                case "OpenCall":
                case "SelectCall":
                case "NegCont":
                case "IntNATO":
                    result = true;
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// The same short currency code goes into both the award and the offer header sections of
        /// the Excel export.
        /// </summary>
        public void GetExcelExportHeaderData(WinGAEB.ImExport.ExcelExportHeaderData export)
        {
            export.HeaderDataDetailsAward.AwardInfoCur = Cur;
            export.HeaderDataDetailsOffer.AwardInfoCur = Cur;
        }

        #region Constructors
        /// <summary>
        /// Sets every field explicitly: strings and object references null, dates default, all
        /// Specified flags false. Enum fields get Maint and Years, which only count once their
        /// flags are set.
        /// </summary>
        public tgAwardInfo() {
            this.catField = null;
            this.specialTypeField = tgAwardInfoSpecialType.Maint;
            this.specialTypeFieldSpecified = false;
            this.curField = null;
            this.curLblField = null;
            this.bidDateField = new System.DateTime();
            this.bidDateFieldSpecified = false;
            this.openDateField = new System.DateTime();
            this.openDateFieldSpecified = false;
            this.openTimeField = new System.DateTime();
            this.openTimeFieldSpecified = false;
            this.evalEndField = new System.DateTime();
            this.evalEndFieldSpecified = false;
            this.submLocField = null;
            this.cnstStartField = new System.DateTime();
            this.cnstStartFieldSpecified = false;
            this.cnstEndField = new System.DateTime();
            this.cnstEndFieldSpecified = false;
            this.contrNoField = null;
            this.contrDateField = new System.DateTime();
            this.contrDateFieldSpecified = false;
            this.acceptTypeField = null;
            this.acceptDateField = new System.DateTime();
            this.acceptDateFieldSpecified = false;
            this.warrDurField = null;
            this.warrUnitField = tgAwardInfoWarrUnit.Years;
            this.warrUnitFieldSpecified = false;
            this.warrEndField = new System.DateTime();
            this.warrEndFieldSpecified = false;
            this.performPcntField = 0;
            this.performPcntFieldSpecified = false;
            this.warrantPcntField = 0;
            this.warrantPcntFieldSpecified = false;
            this.cOInfoField = null;
            this.maintInfoField = null;
            this.mastAgrInfoField = null;
            this.cashDiscountField = null;
        }

        /// <summary>
        /// Because this() leaves CashDiscount null, the check always succeeds here and the instance
        /// starts with a single discount entry.
        /// </summary>
        public tgAwardInfo(GAEB90RootNode importData) : this() {
            if (this.CashDiscount == null || this.CashDiscount.Length == 0) {
                this.CashDiscount = new tgCashDiscount[] { new tgCashDiscount(tgCashDiscount.DiscountType.discount) };
            }
        }

        /// <summary>
        /// Fills the block from parsed header data. Categories are converted through EnumConverter,
        /// and currency and SubmLoc are taken only when non-empty. Dates are assigned through the
        /// raw DateTime accessors with their flags set directly, bypassing the string parsing.
        /// </summary>
        public tgAwardInfo(HeaderData importData) : this() {
            if (importData.CatSpecified) {
                Cat = EnumConverter.ConvertToAwardInfoCat(importData.Cat);
            }
            if (importData.SpecialCatSpecified) {
                SpecialType = EnumConverter.Convert(importData.SpecialCat);
                SpecialTypeSpecified = true;
            }
            if (importData.Currency != null && importData.Currency.Length > 0) {
                Cur = importData.Currency;
            }
            if (importData.CurrencyLong != null && importData.CurrencyLong.Length > 0) {
                CurLbl = importData.CurrencyLong;
            }
            if (importData.OpenDateSpecified) {
                this.OpenDateField = importData.OpenDate;
                this.OpenDateSpecified = true;
                // The open time is only taken over together with an open date; a time without a
                // date is ignored.
                if (importData.OpenTimeSpecified) {
                    this.OpenTimeField = importData.OpenTime;
                    this.OpenTimeSpecified = true;
                }
            }
            if (importData.EvalEndSpecified) {
                this.EvalEndField = importData.EvalEnd;
                this.EvalEndSpecified = true;
            }
            if (importData.SubmLoc != null && importData.SubmLoc.Length > 0) {
                SubmLoc = importData.SubmLoc;
            }
            if (importData.CnstStartSpecified) {
                this.CnstStartField = importData.CnstStart;
                this.CnstStartSpecified = true;
            }
            if (importData.CnstEndSpecified) {
                this.CnstEndField = importData.CnstEnd;
                this.CnstEndSpecified = true;
            }
            if (importData.CnstEndSpecified) {
                this.CnstEndField = importData.CnstEnd;
                this.CnstEndSpecified = true;
            }
            // As in the GAEB90 constructor, the instance is seeded with one discount entry,
            // because nothing above assigns CashDiscount.
            if (this.CashDiscount == null || this.CashDiscount.Length == 0) {
                this.CashDiscount = new tgCashDiscount[] { new tgCashDiscount(tgCashDiscount.DiscountType.discount) };
            }
        }
        #endregion
    }
}
