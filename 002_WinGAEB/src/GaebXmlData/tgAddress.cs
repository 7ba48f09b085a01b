/*
 * Holds one address as read from and written to GAEB XML through XmlSerializer, with name lines,
 * street, postcode, city, country, contact data, VAT ID, bank entries and a mixed list of ILN
 * strings and catalogue assignments. The same data is shown two ways: MarkupElements builds
 * read-only table rows, and EditableElements builds rows of edit spans whose setter callbacks
 * write user input straight back into the fields. The merge methods copy only the values the
 * source actually has, so an existing address is filled in rather than replaced. Separate flags
 * decide which lines stay read-only during editing.
 */
using System;
using System.ComponentModel;
using WinGAEB;
using System.Collections.Generic;
using System.Xml.Serialization;
using WinGAEB.LoadStatistics;
using WinGAEB.DataObjects;
namespace GaebXmlData
{
    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlType]
    public class tgAddress : IXml2Markup
    {
        /// <summary>
        /// Rebuilt on every EditableElements call and filled with the spans of every line except
        /// Name1, so the grouping reflects only the latest set of edit spans.
        /// </summary>
        ValidityGroupTrue _companyNamesValidityGroup;

        /// <remarks/>
        public tgAddress()
        {
            // Sets every field to null, so a new address has no lines until values are assigned.
            // _bAlwaysShowContact is not set here and keeps the bool default of false.
            this.name1Field = null;
            this.name2Field = null;
            this.name3Field = null;
            this.name4Field = null;
            this.streetField = null;
            this.pCodeField = null;
            this.cityField = null;
            this.countryField = null;
            this.itemsField = null;
            this.contactField = null;
            this.phoneField = null;
            this.faxField = null;
            this.emailField = null;
            this.vATIDField = null;
            this.bankField = null;
            // Both lock flags start false, so all lines are editable until FirstLineLocked or
            // OtherLinesLocked is set.
            this._bFirstLineLocked = false;
            this._bOtherLinesLocked = false;
            
            // The edit spans exist only after EditableElements has run and are not part of the
            // serialized XML.
            Name1EditSpan = null;
            Name2EditSpan = null;
            Name3EditSpan = null;
            Name4EditSpan = null;
            StreetEditSpan = null;
            PCodeEditSpan = null;
            CityEditSpan = null;
            ContactEditSpan = null;
            PhoneEditSpan = null;
            FaxEditSpan = null;
            EmailEditSpan = null;
        }
        
        /// <remarks/>
        public tgAddress(string name1) : this()
        {
            // Apart from Name1, every line that gets an empty string here becomes non-null. Both
            // MarkupElements and EditableElements then show a row for it, for example an empty
            // "Telefon:" row. Name3, Name4, Country, VATID, Items and Bank stay null, so no Name3
            // or Name4 rows appear.
            this.name1Field = name1;
            this.name2Field = "";
            this.streetField = "";
            this.pCodeField = "";
            this.cityField = "";
            this.contactField = "";
            this.phoneField = "";
            this.faxField = "";
            this.emailField = "";
        }
        
        /// <remarks/>
        public tgAddress(tgAddress src) : this() {
            // A null source gives the same result as the default constructor. Each field is copied
            // only when the source value is non-null. Since this() has already nulled everything,
            // that still yields a field-by-field copy of the source.
            if (src != null) {
                if (src.name1Field != null) {
                    this.name1Field = src.name1Field;
                }
                if (src.name2Field != null) {
                    this.name2Field = src.name2Field;
                }
                if (src.name3Field != null) {
                    this.name3Field = src.name3Field;
                }
                if (src.name4Field != null) {
                    this.name4Field = src.name4Field;
                }
                if (src.streetField != null) {
                    this.streetField = src.streetField;
                }
                if (src.pCodeField != null) {
                    this.pCodeField = src.pCodeField;
                }
                if (src.cityField != null) {
                    this.cityField = src.cityField;
                }
                if (src.countryField != null) {
                    this.countryField = src.countryField;
                }
                // Catalogue assignments are deep-copied through the tgCtlgAssign copy constructor,
                // and strings are shared because they are immutable. Entries of any other type are
                // skipped. The array keeps the source length, so skipped entries leave null slots
                // at the end.
                if (src.itemsField != null) {
                    this.itemsField = new object[src.itemsField.Length];
                    int i0 = 0;
                    foreach (var o in src.itemsField) {
                        if (o is tgCtlgAssign) {
                            this.itemsField[i0++] = new tgCtlgAssign((tgCtlgAssign) o);
                        } else if (o is string) {
                            this.itemsField[i0++] = (string) o;
                        }
                    }
                }
                if (src.contactField != null) {
                    this.contactField = src.contactField;
                }
                if (src.phoneField != null) {
                    this.phoneField = src.phoneField;
                }
                if (src.faxField != null) {
                    this.faxField = src.faxField;
                }
                if (src.emailField != null) {
                    this.emailField = src.emailField;
                }
                if (src.vATIDField != null) {
                    this.vATIDField = src.vATIDField;
                }
                // Each bank entry is copied through the tgBank copy constructor, so the new
                // address does not share tgBank objects with the source.
                if (src.bankField != null) {
                    this.bankField = new tgBank[src.bankField.Length];
                    int i1 = 0;
                    foreach (var i in src.bankField) {
                        this.bankField[i1++] = new tgBank(i);
                    }
                }
                // The lock flags are copied, so a copied address keeps the same read-only lines in
                // the editor. AlwaysShowContact is not copied.
                this._bFirstLineLocked = src._bFirstLineLocked;
                this._bOtherLinesLocked = src._bOtherLinesLocked;
            }
        }

        /// <remarks/>
        public static explicit operator Address(tgAddress inAddress)
        {
            // A null input gives a null Address. Otherwise the string fields are assigned one to
            // one. Bank and the lock flags are not read.
            Address outAddress = null;

            if (inAddress != null) {
                outAddress = new Address();
                outAddress.Name1 = inAddress.name1Field;
                outAddress.Name2 = inAddress.name2Field;
                outAddress.Name3 = inAddress.name3Field;
                outAddress.Name4 = inAddress.name4Field;
                outAddress.Street = inAddress.streetField;
                outAddress.PCode = inAddress.pCodeField;
                outAddress.City = inAddress.cityField;
                outAddress.Country = inAddress.countryField;
                // Items is flattened into single values. For each tgCtlgAssign its CtlgID and
                // CtlgCode overwrite the previous ones, and each string overwrites ILN. With two
                // catalogue assignments in the list, only the values of the later one remain in
                // the result.
                if (inAddress.itemsField != null) {
                    foreach (var o in inAddress.itemsField) {
                        if (o is tgCtlgAssign) {
                            tgCtlgAssign cfreeAssign = o as tgCtlgAssign;
                            outAddress.CtlgID = cfreeAssign.CtlgID;
                            outAddress.CtlgCode = cfreeAssign.CtlgCode;
                        } else if (o is string) {
                            outAddress.ILN = (string) o;
                        }
                    }
                }
                outAddress.Contact = inAddress.contactField;
                outAddress.Phone = inAddress.phoneField;
                outAddress.Fax = inAddress.faxField;
                outAddress.Email = inAddress.emailField;
                outAddress.VATID = inAddress.vATIDField;
            }

            return outAddress;
        }
        
        #region IXml2Markup Members

        ///<summary>
        /// MarkupElements returns a List of MarkupElement,
        /// one table row for each line of the address
        /// </summary>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo) {
            // One two-cell row per non-null line, in a fixed order: Name1 to Name4, street, place,
            // contact, phone, fax, e-mail. Country, VATID, Items and Bank are never shown. Only
            // the Name1 row carries the "Firma:" label, and the other name rows get an empty label
            // cell.
            List<MarkupElement> retList = new List<MarkupElement>();

            if (Name1 != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Firma:"),
                    TableElementBuilder.CellWithMargin(Name1)
                    );
                retList.Add(t);
            }

            if (Name2 != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin(""),
                    TableElementBuilder.CellWithMargin(Name2)
                    );
                retList.Add(t);
            }

            if (Name3 != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin(""),
                    TableElementBuilder.CellWithMargin(Name3)
                    );
                retList.Add(t);
            }

            if (Name4 != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin(""),
                    TableElementBuilder.CellWithMargin(Name4)
                    );
                retList.Add(t);
            }

            if (Street != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Straße:"),
                    TableElementBuilder.CellWithMargin(Street)
                    );
                retList.Add(t);
            }

            // Postcode and city share one row, shown when either is set. String concatenation
            // turns a null part into an empty string. PCode "12345" with City null gives "12345 ",
            // and PCode null with City "Musterstadt" gives " Musterstadt".
            if (PCode != null || City != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Ort:"),
                    TableElementBuilder.CellWithMargin(PCode + " " + City)
                    );
                retList.Add(t);
            }

            if (Contact != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Ansprechpartner:"),
                    TableElementBuilder.CellWithMargin(Contact)
                    );
                retList.Add(t);
            }

            if (Phone != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Telefon:"),
                    TableElementBuilder.CellWithMargin(Phone)
                    );
                retList.Add(t);
            }

            if (Fax != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("Fax:"),
                    TableElementBuilder.CellWithMargin(Fax)
                    );
                retList.Add(t);
            }

            if (Email != null) {
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.CellWithMargin("E-Mail:"),
                    TableElementBuilder.CellWithMargin(Email)
                    );
                retList.Add(t);
            }

            return retList;
        }

        /// <summary>
        /// These setters are handed to the edit spans in EditableElements as write-back callbacks.
        /// Each one assigns through the matching property, so an edit lands directly in the field
        /// that is serialized.
        /// </summary>
        public void SetName1(string value) {
            this.Name1 = value;
        }

        public void SetName2(string value) {
            this.Name2 = value;
        }

        public void SetName3(string value) {
            this.Name3 = value;
        }

        public void SetName4(string value) {
            this.Name4 = value;
        }

        public void SetStreet(string value) {
            this.Street = value;
        }

        public void SetPCode(string value) {
            this.PCode = value;
        }

        public void SetCity(string value) {
            this.City = value;
        }

        public void SetCountry(string value) {
            this.Country = value;
        }

        public void SetContact(string value) {
            this.Contact = value;
        }

        public void SetPhone(string value) {
            this.Phone = value;
        }

        public void SetFax(string value) {
            this.Fax = value;
        }

        public void SetEmail(string value) {
            this.Email = value;
        }

        public void SetVATID(string value) {
            this.VATID = value;
        }
        
        #region uie
        /// <summary>
        /// List of editable MarkupElements that are required 
        /// for the (editable) Addresses in all GAEB-XMLs that have one.
        /// </summary>
        /// <returns>a list of MarkupElements, one table row for each line of the address; locked lines are shown read-only</returns>
        public List<MarkupElement> EditableElements(InfoClass parentInfo) {
            // Builds the same rows as MarkupElements but with one edit span per value. The spans
            // are also stored in the *EditSpan properties so callers can reach them afterwards.
            // Each call replaces the spans and the validity group created by any earlier call.
            List<MarkupElement> retList = new List<MarkupElement>();

            // Created before any span is made, so that the group holds only the spans built in
            // this call.
            _companyNamesValidityGroup = new ValidityGroupTrue();

            if (Name1 != null) {
                Name1EditSpan = null;
                // Name1 follows FirstLineLocked alone, and every other line follows
                // OtherLinesLocked. A locked line uses a BidirectionalMarkupElement in italics
                // without the one-line and length limits and without EditableIfX86. An unlocked
                // line uses an EditableMarkupElement limited to one line of at most 40 characters.
                if (_bFirstLineLocked) {
                    Name1EditSpan = BidirectionalMarkupElement.TextSpan(Name1, SetName1, GaebInputFieldType.Address);
                    Name1EditSpan.Style = "font-style:italic;width:240;";
                }
                else {
                    Name1EditSpan = EditableMarkupElement.TextSpan(Name1, SetName1, GaebInputFieldType.Address);
                    Name1EditSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    Name1EditSpan.EditableIfX86 = true;
                }
                // Name1 is wrapped in its own td cell without the top margin that the later rows
                // get. It is not added to _companyNamesValidityGroup.
                MarkupElement firmCell = new MarkupElement(ElementType.td);
                firmCell.Children.Add(Name1EditSpan);
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell("Firma:"),
                    firmCell
                    );
                retList.Add(t);
            }

            if (Name2 != null) {
                Name2EditSpan = null;
                if (_bOtherLinesLocked) {
                    Name2EditSpan = BidirectionalMarkupElement.TextSpan(Name2, SetName2, GaebInputFieldType.Address);
                    Name2EditSpan.Style = "font-style:italic;width:240;";
                }
                else {
                    Name2EditSpan = EditableMarkupElement.TextSpan(Name2, SetName2, GaebInputFieldType.Address);
                    Name2EditSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    Name2EditSpan.EditableIfX86 = true;
                }
                MarkupElement cell = new MarkupElement(ElementType.td);
                cell.Children.Add(Name2EditSpan);
                cell.Style = "margin-top:2;";
                // Each line from Name2 on joins the validity group whether or not it is locked, so
                // the group covers all shown lines except Name1.
                _companyNamesValidityGroup.Add(Name2EditSpan);
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell(""),
                    cell
                    );
                retList.Add(t);
            }

            if (Name3 != null) {
                Name3EditSpan = null;
                if (_bOtherLinesLocked) {
                    Name3EditSpan = BidirectionalMarkupElement.TextSpan(Name3, SetName3, GaebInputFieldType.Address);
                    Name3EditSpan.Style = "font-style:italic;width:240;";
                }
                else {
                    Name3EditSpan = EditableMarkupElement.TextSpan(Name3, SetName3, GaebInputFieldType.Address);
                    Name3EditSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    Name3EditSpan.EditableIfX86 = true;
                }
                MarkupElement cell = new MarkupElement(ElementType.td);
                cell.Children.Add(Name3EditSpan);
                cell.Style = "margin-top:2;";
                _companyNamesValidityGroup.Add(Name3EditSpan);
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell(""),
                    cell
                    );
                retList.Add(t);
            }

            if (Name4 != null) {
                Name4EditSpan = null;
                if (_bOtherLinesLocked) {
                    Name4EditSpan = BidirectionalMarkupElement.TextSpan(Name4, SetName4, GaebInputFieldType.Address);
                    Name4EditSpan.Style = "font-style:italic;width:240;";
                }
                else {
                    Name4EditSpan = EditableMarkupElement.TextSpan(Name4, SetName4, GaebInputFieldType.Address);
                    Name4EditSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    Name4EditSpan.EditableIfX86 = true;
                }
                MarkupElement cell = new MarkupElement(ElementType.td);
                cell.Style = "margin-top:2;";
                cell.Children.Add(Name4EditSpan);
                _companyNamesValidityGroup.Add(Name4EditSpan);
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell(""),
                    cell
                    );
                retList.Add(t);
            }

            if (Street != null) {
                StreetEditSpan = null;
                if (_bOtherLinesLocked) {
                    StreetEditSpan = BidirectionalMarkupElement.TextSpan(Street, SetStreet, GaebInputFieldType.Address);
                    StreetEditSpan.Style = "font-style:italic;width:240;";
                }
                else {
                    StreetEditSpan = EditableMarkupElement.TextSpan(Street, SetStreet, GaebInputFieldType.Address);
                    StreetEditSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    StreetEditSpan.EditableIfX86 = true;
                }
                MarkupElement cell = new MarkupElement(ElementType.td);
                cell.Style = "margin-top:2;";
                cell.Children.Add(StreetEditSpan);
                _companyNamesValidityGroup.Add(StreetEditSpan);
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell("Straße:"),
                    cell
                    );
                retList.Add(t);
            }

            // Entered when either PCode or City is non-null. Both spans are still created, so one
            // of them can be bound to a null value. The editable row is labelled "PLZ, Ort:",
            // while the read-only row from MarkupElements uses "Ort:".
            if (PCode != null || City != null) {
                PCodeEditSpan = null;
                if (_bOtherLinesLocked) {
                    PCodeEditSpan = BidirectionalMarkupElement.TextSpan(PCode, SetPCode, GaebInputFieldType.Address);
                    PCodeEditSpan.Style = "font-style:italic;width:42;";
                }
                else {
                    PCodeEditSpan = EditableMarkupElement.TextSpan(PCode, SetPCode, GaebInputFieldType.Address);
                    PCodeEditSpan.Style = "width:42;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    PCodeEditSpan.EditableIfX86 = true;
                }
                // An empty span placed between the postcode and city spans inside one div, so the
                // two fields sit side by side in a single cell.
                MarkupElement blank = MarkupElement.Span("");
                CityEditSpan = null;
                if (_bOtherLinesLocked) {
                    CityEditSpan = BidirectionalMarkupElement.TextSpan(City, SetCity, GaebInputFieldType.Address);
                    CityEditSpan.Style = "font-style:italic;width:196;";
                }
                else {
                    CityEditSpan = EditableMarkupElement.TextSpan(City, SetCity, GaebInputFieldType.Address);;
                    CityEditSpan.Style = "width:196;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    CityEditSpan.EditableIfX86 = true;
                }
                MarkupElement cell = new MarkupElement(ElementType.td);
                cell.Style = "margin-top:2;";
                MarkupElement d = new MarkupElement(ElementType.div);
                cell.Children.Add(d);
                d.Children.Add(PCodeEditSpan);
                d.Children.Add(blank);
                d.Children.Add(CityEditSpan);
                // Postcode and city join the validity group as two separate members.
                _companyNamesValidityGroup.Add(PCodeEditSpan);
                _companyNamesValidityGroup.Add(CityEditSpan);
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell("PLZ, Ort:"),
                    cell
                    );
                retList.Add(t);
            }

            // With AlwaysShowContact set, the contact row appears even when Contact is null, so a
            // contact can be entered from scratch. The span is then bound to a null value.
            if (Contact != null || _bAlwaysShowContact == true) {
                ContactEditSpan = null;
                if (_bOtherLinesLocked) {
                    ContactEditSpan = BidirectionalMarkupElement.TextSpan(Contact, SetContact, GaebInputFieldType.Address);
                    ContactEditSpan.Style = "font-style:italic;width:240;";
                }
                else {
                    ContactEditSpan = EditableMarkupElement.TextSpan(Contact, SetContact, GaebInputFieldType.Address);
                    ContactEditSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    ContactEditSpan.EditableIfX86 = true;
                }
                MarkupElement cell = new MarkupElement(ElementType.td);
                cell.Style = "margin-top:2;";
                cell.Children.Add(ContactEditSpan);
                // A contact row shown only because AlwaysShowContact is set stays out of the
                // validity group. A contact row shown because Contact has a value joins it like
                // the other lines.
                if (_bAlwaysShowContact == false) {
                    _companyNamesValidityGroup.Add(ContactEditSpan);
                }
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell("Ansprechpartner:"),
                    cell
                    );
                retList.Add(t);
            }

            if (Phone != null) {
                PhoneEditSpan = null;
                if (_bOtherLinesLocked) {
                    PhoneEditSpan = BidirectionalMarkupElement.TextSpan(Phone, SetPhone, GaebInputFieldType.Address);
                    PhoneEditSpan.Style = "font-style:italic;width:240;";
                }
                else {
                    PhoneEditSpan = EditableMarkupElement.TextSpan(Phone, SetPhone, GaebInputFieldType.Address);
                    PhoneEditSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    PhoneEditSpan.EditableIfX86 = true;
                }
                MarkupElement cell = new MarkupElement(ElementType.td);
                cell.Style = "margin-top:2;";
                cell.Children.Add(PhoneEditSpan);
                _companyNamesValidityGroup.Add(PhoneEditSpan);
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell("Telefon:"),
                    cell
                    );
                retList.Add(t);
            }

            if (Fax != null) {
                FaxEditSpan = null;
                if (_bOtherLinesLocked) {
                    FaxEditSpan = BidirectionalMarkupElement.TextSpan(Fax, SetFax, GaebInputFieldType.Address);
                    FaxEditSpan.Style = "font-style:italic;width:240;";
                }
                else {
                    FaxEditSpan = EditableMarkupElement.TextSpan(Fax, SetFax, GaebInputFieldType.Address);
                    FaxEditSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    FaxEditSpan.EditableIfX86 = true;
                }
                MarkupElement cell = new MarkupElement(ElementType.td);
                cell.Style = "margin-top:2;";
                cell.Children.Add(FaxEditSpan);
                _companyNamesValidityGroup.Add(FaxEditSpan);
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell("Fax:"),
                    cell
                    );
                retList.Add(t);
            }

            if (Email != null) {
                EmailEditSpan = null;
                if (_bOtherLinesLocked) {
                    EmailEditSpan = BidirectionalMarkupElement.TextSpan(Email, SetEmail, GaebInputFieldType.Address);
                    EmailEditSpan.Style = "font-style:italic;width:240;";
                }
                else {
                    EmailEditSpan = EditableMarkupElement.TextSpan(Email, SetEmail, GaebInputFieldType.Address);
                    EmailEditSpan.Style = "width:240;MaxLines:1;MaxLength:40;TextWrapping:NoWrap;VerticalScrollBarVisibility:Disabled;";
                    EmailEditSpan.EditableIfX86 = true;
                }
                MarkupElement cell = new MarkupElement(ElementType.td);
                cell.Style = "margin-top:2;";
                cell.Children.Add(EmailEditSpan);
                _companyNamesValidityGroup.Add(EmailEditSpan);
                MarkupElement t = TableElementBuilder.Row(
                    TableElementBuilder.Cell("E-Mail:"),
                    cell
                    );
                retList.Add(t);
            }

            // The rows follow the same order as in MarkupElements, but postcode and city are two
            // spans in one row here instead of one joined string.
            return retList;
        }
        #endregion uie

       
        /// <summary>
        /// Merge an X84 Address ordered element into this address,
        /// preserving the XML attributes of this address.
        /// </summary>
        /// <param name="x84"></param>
        /// <param name="loadStatistics"></param>
        public void Merge(GaebXmlData.tgAddress x84, LoadStatistics loadStatistics) {
            // Fills this address from another one. Each scalar value of the source overwrites the
            // local value only when it is non-null, so a missing element in the source keeps what
            // this address already has. An empty string in the source is not null and does
            // overwrite. The lock flags, AlwaysShowContact and the edit spans are left as they
            // are.
            if (x84 != null) {
                if (x84.name1Field != null) {
                    this.name1Field = x84.name1Field;
                }
                if (x84.name2Field != null) {
                    this.name2Field = x84.name2Field;
                }
                if (x84.name3Field != null) {
                    this.name3Field = x84.name3Field;
                }
                if (x84.name4Field != null) {
                    this.name4Field = x84.name4Field;
                }
                if (x84.streetField != null) {
                    this.streetField = x84.streetField;
                }
                if (x84.pCodeField != null) {
                    this.pCodeField = x84.pCodeField;
                }
                if (x84.cityField != null) {
                    this.cityField = x84.cityField;
                }
                if (x84.countryField != null) {
                    this.countryField = x84.countryField;
                }
                // Items is replaced as a whole, not merged entry by entry, and only when the
                // source has at least one entry. An empty source array keeps the current list,
                // whereas the copy constructor would copy the empty array.
                if (x84.itemsField != null && x84.itemsField.Length > 0) {
                    this.itemsField = new object[x84.itemsField.Length];
                    int i0 = 0;
                    foreach (var o in x84.itemsField) {
                        if (o is tgCtlgAssign) {
                            this.itemsField[i0++] = new tgCtlgAssign((tgCtlgAssign)o);
                        } else if (o is string) {
                            this.itemsField[i0++] = (string) o;
                        }
                    }
                }
                if (x84.contactField != null) {
                    this.contactField = x84.contactField;
                }
                if (x84.phoneField != null) {
                    this.phoneField = x84.phoneField;
                }
                if (x84.faxField != null) {
                    this.faxField = x84.faxField;
                }
                if (x84.emailField != null) {
                    this.emailField = x84.emailField;
                }
                if (x84.vATIDField != null) {
                    this.vATIDField = x84.vATIDField;
                }
                // Bank follows the same rule as Items. A non-empty source replaces the whole array
                // with copies of its tgBank entries, and an empty or null source keeps the current
                // banks.
                if (x84.bankField != null && x84.bankField.Length > 0) {
                    this.bankField = new tgBank[x84.bankField.Length];
                    int i1 = 0;
                    foreach (var i in x84.bankField) {
                        this.bankField[i1++] = new tgBank(i);
                    }
                }
            }
        }

        /// <summary>
        /// Merge an X31 Address ordered in an X83 element into this address,
        /// preserving the XML attributes of this address.
        /// </summary>
        /// <param name="x31"></param>
        /// <param name="loadStatistics"></param>
        public void MergeX31(GaebXmlData.tgAddress x31, LoadStatistics loadStatistics) {
            // Applies the same rules as Merge: non-null scalar values overwrite, Items and Bank
            // are replaced only when the source arrays are non-empty, and the lock flags are kept.
            if (x31 != null) {
                if (x31.name1Field != null) {
                    this.name1Field = x31.name1Field;
                }
                if (x31.name2Field != null) {
                    this.name2Field = x31.name2Field;
                }
                if (x31.name3Field != null) {
                    this.name3Field = x31.name3Field;
                }
                if (x31.name4Field != null) {
                    this.name4Field = x31.name4Field;
                }
                if (x31.streetField != null) {
                    this.streetField = x31.streetField;
                }
                if (x31.pCodeField != null) {
                    this.pCodeField = x31.pCodeField;
                }
                if (x31.cityField != null) {
                    this.cityField = x31.cityField;
                }
                if (x31.countryField != null) {
                    this.countryField = x31.countryField;
                }
                if (x31.itemsField != null && x31.itemsField.Length > 0) {
                    this.itemsField = new object[x31.itemsField.Length];
                    int i0 = 0;
                    foreach (var o in x31.itemsField) {
                        if (o is tgCtlgAssign) {
                            this.itemsField[i0++] = new tgCtlgAssign((tgCtlgAssign)o);
                        } else if (o is string) {
                            this.itemsField[i0++] = (string) o;
                        }
                    }
                }
                if (x31.contactField != null) {
                    this.contactField = x31.contactField;
                }
                if (x31.phoneField != null) {
                    this.phoneField = x31.phoneField;
                }
                if (x31.faxField != null) {
                    this.faxField = x31.faxField;
                }
                if (x31.emailField != null) {
                    this.emailField = x31.emailField;
                }
                if (x31.vATIDField != null) {
                    this.vATIDField = x31.vATIDField;
                }
                if (x31.bankField != null && x31.bankField.Length > 0) {
                    this.bankField = new tgBank[x31.bankField.Length];
                    int i1 = 0;
                    foreach (var i in x31.bankField) {
                        this.bankField[i1++] = new tgBank(i);
                    }
                }
            }
        }

        public tgAddress GetX31() {
            // Builds a new address through the default constructor, so the result has no edit
            // spans and both lock flags are false. Unlike the copy constructor, each value is
            // copied unconditionally, so nulls are carried over as nulls.
            tgAddress retAddress = new tgAddress();
            retAddress.name1Field = this.name1Field;
            retAddress.name2Field = this.name2Field;
            retAddress.name3Field = this.name3Field;
            retAddress.name4Field = this.name4Field;
            retAddress.streetField = this.streetField;
            retAddress.pCodeField = this.pCodeField;
            retAddress.cityField = this.cityField;
            retAddress.countryField = this.countryField;
            // The array is assigned through the Items setter and then filled through itemsField,
            // which is the same array. Catalogue assignments are deep-copied and strings are
            // shared. Entries of other types are skipped and leave null slots at the end.
            if (this.Items != null) {
                retAddress.Items = new object[this.Items.Length];
                int i0 = 0;
                foreach (var o in this.Items) {
                    if (o is tgCtlgAssign) {
                        retAddress.itemsField[i0++] = new tgCtlgAssign((tgCtlgAssign) o);
                    } else if (o is string) {
                        retAddress.itemsField[i0++] = (string) o;
                    }
                }
            }
            // Bank is not copied, so the returned address has no bank entries even when this one
            // has some.
            retAddress.contactField = this.contactField;
            retAddress.phoneField = this.phoneField;
            retAddress.faxField = this.faxField;
            retAddress.emailField = this.emailField;
            retAddress.vATIDField = this.vATIDField;

            return retAddress;
        }
        #endregion
        

        #region Fields
        // exposed Info

        [XmlIgnore]
        public BidirectionalMarkupElement Name1EditSpan { get; set; }

        /// <summary>
        /// Like Name1EditSpan, each of these is set by EditableElements, stays null until then, and
        /// is left out of serialization by XmlIgnore.
        /// </summary>
        [XmlIgnore]
        public BidirectionalMarkupElement Name2EditSpan { get; set; }

        [XmlIgnore]
        public BidirectionalMarkupElement Name3EditSpan { get; set; }

        [XmlIgnore]
        public BidirectionalMarkupElement Name4EditSpan { get; set; }

        [XmlIgnore]
        public BidirectionalMarkupElement StreetEditSpan { get; set; }

        [XmlIgnore]
        public BidirectionalMarkupElement PCodeEditSpan { get; set; }

        [XmlIgnore]
        public BidirectionalMarkupElement CityEditSpan { get; set; }

        [XmlIgnore]
        public BidirectionalMarkupElement ContactEditSpan { get; set; }

        [XmlIgnore]
        public BidirectionalMarkupElement PhoneEditSpan { get; set; }

        [XmlIgnore]
        public BidirectionalMarkupElement FaxEditSpan { get; set; }

        [XmlIgnore]
        public BidirectionalMarkupElement EmailEditSpan { get; set; }

        /// <summary>
        /// Backing fields for the serialized properties. The merge and copy methods work on these
        /// fields directly instead of going through the properties.
        /// </summary>
        private string name1Field;

        private string name2Field;

        private string name3Field;

        private string name4Field;

        private string streetField;

        private string pCodeField;

        private string cityField;

        private string countryField;

        /// <summary>
        /// Holds a mix of string entries (ILN) and tgCtlgAssign entries. The code that reads it
        /// tests each entry's runtime type.
        /// </summary>
        private object[] itemsField;

        private string contactField;

        private string phoneField;

        private string faxField;

        private string emailField;

        private string vATIDField;

        /// <summary>
        /// Copied element by element in the copy constructor and the merge methods, and left out of
        /// GetX31 and the Address conversion.
        /// </summary>
        private tgBank[] bankField;

        /// <summary>
        /// Read-only switch for the Name1 line only. It is copied by the copy constructor and left
        /// alone by Merge and MergeX31.
        /// </summary>
        private bool _bFirstLineLocked;

        private bool _bOtherLinesLocked;

        /// <summary>
        /// Decides both whether an empty contact row is shown in the editor and whether the contact
        /// span joins the validity group.
        /// </summary>
        private bool _bAlwaysShowContact;

        #endregion Fields 

        #region Properties

        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Name1 {
            // A plain field accessor. The normalizedString data type on the attribute applies only
            // to XmlSerializer reading and writing.
            get {
                return this.name1Field;
            }
            set {
                this.name1Field = value;
            }
        }

        /// <summary>
        /// has to keep the content of Name1 from GAEB file
        /// </summary>
        [XmlIgnore]
        public string Name1FromFile {
            // An auto-property ignored by serialization. Nothing in this class reads or writes it,
            // and the copy constructor, the merge methods and GetX31 do not carry it over.
            get;
            set;
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Name2 {
            get {
                return this.name2Field;
            }
            set {
                this.name2Field = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Name3 {
            get {
                return this.name3Field;
            }
            set {
                this.name3Field = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Name4 {
            get {
                return this.name4Field;
            }
            set {
                this.name4Field = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string PCode {
            get {
                return this.pCodeField;
            }
            set {
                this.pCodeField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("ILN", typeof(string), DataType="normalizedString")]
        [XmlElement("CtlgAssign", typeof(tgCtlgAssign))]
        public object[] Items {
            // XmlSerializer picks the element name by the runtime type of each entry: a string is
            // written as ILN and a tgCtlgAssign as CtlgAssign, in array order.
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement(DataType="normalizedString")]
        public string VATID {
            get {
                return this.vATIDField;
            }
            set {
                this.vATIDField = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("Bank")]
        public tgBank[] Bank {
            // Each tgBank entry is written as its own Bank element. A null array writes no Bank
            // element at all.
            get {
                return this.bankField;
            }
            set {
                this.bankField = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool FirstLineLocked {
            // Read by EditableElements to choose between a read-only and an editable span for
            // Name1. Changing it has no effect on spans already built until EditableElements runs
            // again.
            get {
                return this._bFirstLineLocked;
            }
            set {
                this._bFirstLineLocked = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool OtherLinesLocked {
            // Governs every line except Name1 in EditableElements, including contact, phone, fax
            // and e-mail. Like FirstLineLocked, it takes effect on the next EditableElements call.
            get {
                return this._bOtherLinesLocked;
            }
            set {
                this._bOtherLinesLocked = value;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool AlwaysShowContact {
            // Checked in two places in EditableElements: once to force the contact row, and once
            // to keep that row out of the validity group.
            get {
                return this._bAlwaysShowContact;
            }
            set {
                this._bAlwaysShowContact = value;
            }
        }
        #endregion Properties
    }
}
