/*
 * Data part of a GAEB position that XmlSerializer reads and writes, together with display state
 * that is never serialized. Optional value-type elements come in pairs: a value field and a bool
 * ...Specified flag. XmlSerializer writes the element only while the flag is true and sets the
 * flag when it reads the element, so code that assigns a value must also raise its flag. The copy
 * constructor first runs the default constructor and then copies the fields: some nested objects
 * through their own copy constructors, some arrays only through a shallow Clone. The change-order
 * status is exposed as a string for the XML and as an enum for code, and both share one field.
 */
using System;
using System.Xml.Serialization;
using WinGAEB;

namespace GaebXmlData
{
    /// <summary>
    /// <para xml:lang="de">Position (XSD-Teil: Elemente und Attribute von tgItem)</para>
    /// <para xml:lang="en">Item</para>
    /// </summary>
    public partial class tgItem
    {
        /// <summary>
        /// String-typed members such as this one need no flag: they stay null when absent, and
        /// XmlSerializer then leaves the element out.
        /// </summary>
        private string cONoField;
        /// <summary>
        /// One value is shared by COStatus, which converts to and from text, and COStatusEnum,
        /// which gives direct access. Whether it is written depends only on cOStatusFieldSpecified.
        /// </summary>
        private tgCOStatus cOStatusField;
        private bool cOStatusFieldSpecified;
        private string aLNGroupNoField;
        private string aLNSerNoField;
        private tgAccepted acceptedField;
        private bool acceptedFieldSpecified;
        private tgProvis provisField;
        private bool provisFieldSpecified;
        private tgYes provisAccptField;
        private bool provisAccptFieldSpecified;
        private tgYesNo lumpSumItemField;
        private bool lumpSumItemFieldSpecified;
        private tgYesNo notApplField;
        private bool notApplFieldSpecified;
        private tgYesNo hourItField;
        private bool hourItFieldSpecified;
        private tgYesNo keyItField;
        private bool keyItFieldSpecified;
        private tgYesNo uPBkdnField;
        private bool uPBkdnFieldSpecified;
        private tgYesNo markupItField;
        private bool markupItFieldSpecified;
        private tgYes qtyTBDField;
        private bool qtyTBDFieldSpecified;
        /// <summary>
        /// From here on each decimal or enum value is paired with the flag that follows it. The
        /// value alone is not written while its flag is false, even when it is non-zero.
        /// </summary>
        private decimal qtyField;
        private bool qtyFieldSpecified;
        private decimal predQtyField;
        private bool predQtyFieldSpecified;
        private decimal billQtyField;
        private bool billQtyFieldSpecified;
        private string quField;
        private decimal upField;
        private bool upFieldSpecified;
        private decimal uP110Field;
        private bool uP110FieldSpecified;
        private decimal uPComp1Field;
        private bool uPComp1FieldSpecified;
        private decimal uPComp2Field;
        private bool uPComp2FieldSpecified;
        private decimal uPComp3Field;
        private bool uPComp3FieldSpecified;
        private decimal uPComp4Field;
        private bool uPComp4FieldSpecified;
        private decimal uPComp5Field;
        private bool uPComp5FieldSpecified;
        private decimal uPComp6Field;
        private bool uPComp6FieldSpecified;
        private decimal discountPcntField;
        private bool discountPcntFieldSpecified;
        private decimal uPFromField;
        private bool uPFromFieldSpecified;
        private decimal uPAvgField;
        private bool uPAvgFieldSpecified;
        private decimal uPToField;
        private bool uPToFieldSpecified;
        private decimal uPWgFromField;
        private bool uPWgFromFieldSpecified;
        private decimal uPWgAvgField;
        private bool uPWgAvgFieldSpecified;
        private decimal uPWgToField;
        private bool uPWgToFieldSpecified;
        private decimal itField;
        private bool itFieldSpecified;
        private decimal vATField;
        private bool vATFieldSpecified;
        private tgItemPriceInfo priceInfoField;
        private bool priceInfoFieldSpecified;
        private decimal timeQuField;
        private bool timeQuFieldSpecified;
        private tgItemRefDescr refDescrField;
        private bool refDescrFieldSpecified;
        private tgRefItem itemField;
        /// <summary>
        /// Records which of the elements RefPerfNo or RefRNo itemField was read from and will be
        /// written as.
        /// </summary>
        private ItemChoiceType itemElementNameField;
        private tgDescription descriptionField;
        private tgMLText[] bidCommField;
        private bool bidCommFieldSpecified;
        private tgYes sumDescrField;
        private bool sumDescrFieldSpecified;
        /// <summary>
        /// This array and subDescrField and qDetermItemField get only a shallow Clone in the copy
        /// constructor. Their elements are shared between an item and its copy.
        /// </summary>
        private tgQtySplit[] qtySplitField;
        private tgCtlgAssign[] ctlgAssignField;
        private tgSubDescr[] subDescrField;
        private tgProduct productField;
        private tgAlterBidStatus alterBidStatusField;
        private bool alterBidStatusFieldSpecified;
        private tgQDeterm[] qDetermItemField;
        private string idField;
        private string rNoPartField;
        private string rNoIndexField;

        /// <summary>
        /// Together with qtyBackupDoneField, this lets a saved quantity of 0 be told apart from "no
        /// backup taken yet".
        /// </summary>
        private decimal qtyBackupField;
        private bool qtyBackupDoneField;

        // Anzeige- und Exportzustand, wird in UpdateTree()/BuildOZ() gesetzt
        private string _oz;
        /// <summary>
        /// These private display fields have no public property in this part, so XmlSerializer
        /// never writes them. The copy constructor copies them, so a copy shows the same OZ without
        /// being rebuilt.
        /// </summary>
        private string _normalizedOz;
        private string _gaeb90RawOz;
        private string _positionType;
        private string _positionSubType;
        private string _groupNo;
        private string _sQtyUnit;
        /// <summary>
        /// Exposed read-only through Preisanteile. Here it is only set to 0 by the default
        /// constructor and taken over by the copy constructor.
        /// </summary>
        private int _nPreisanteile;
        private bool _bBasePosition;
        private bool _bAlternPosition;
        private bool _bOnDemandPositionWithPrice;
        private bool _bOnDemandPositionWithoutPrice;
        private bool _notApplSpecifiedAndYes;
        /// <summary>
        /// This field is not taken from src in the copy constructor, so a copy keeps its default
        /// value here.
        /// </summary>
        private ContainsEditableMarkupElementGroup _myBidderComplementTypeGroup;

        /// <summary>
        /// All flags start false, so a new item writes none of the optional value elements until a
        /// caller sets a value and raises its flag. Strings and arrays start as null and are
        /// likewise omitted.
        /// </summary>
        public tgItem()
        {
            this.cONoField = null;
            this.cOStatusFieldSpecified = false;
            this.aLNGroupNoField = null;
            this.aLNSerNoField = null;
            this.acceptedFieldSpecified = false;
            this.provisFieldSpecified = false;
            this.provisAccptFieldSpecified = false;
            this.lumpSumItemFieldSpecified = false;
            this.notApplFieldSpecified = false;
            this.hourItFieldSpecified = false;
            this.keyItFieldSpecified = false;
            this.uPBkdnFieldSpecified = false;
            this.markupItFieldSpecified = false;
            this.qtyTBDFieldSpecified = false;
            this.qtyField = 0;
            this.qtyFieldSpecified = false;
            this.predQtyFieldSpecified = false;
            this.billQtyFieldSpecified = false;
            this.quField = null;
            this.upField = 0;
            this.upFieldSpecified = false;
            this.uP110FieldSpecified = false;
            this.uPComp1FieldSpecified = false;
            this.uPComp2FieldSpecified = false;
            this.uPComp3FieldSpecified = false;
            this.uPComp4FieldSpecified = false;
            this.uPComp5FieldSpecified = false;
            this.uPComp6FieldSpecified = false;
            this.discountPcntFieldSpecified = false;
            this.uPFromFieldSpecified = false;
            this.uPAvgFieldSpecified = false;
            this.uPToFieldSpecified = false;
            this.uPWgFromFieldSpecified = false;
            this.uPWgAvgFieldSpecified = false;
            this.uPWgToFieldSpecified = false;
            this.itField = 0;
            this.itFieldSpecified = false;
            this.vATFieldSpecified = false;
            this.priceInfoFieldSpecified = false;
            this.timeQuFieldSpecified = false;
            this.refDescrFieldSpecified = false;
            this.itemField = null;
            this.descriptionField = null;
            this.bidCommField = null;
            this.bidCommFieldSpecified = false;
            this.sumDescrFieldSpecified = false;
            this.qtySplitField = null;
            this.ctlgAssignField = null;
            this.subDescrField = null;
            this.productField = null;
            // Identical is set as the starting value, but it is not written as long as
            // alterBidStatusFieldSpecified stays false.
            this.alterBidStatusField = tgAlterBidStatus.Identical;
            this.alterBidStatusFieldSpecified = false;
            this.qDetermItemField = null;
            this.idField = null;
            this.rNoPartField = null;
            this.rNoIndexField = null;
            this.qtyBackupField = 0;
            this.qtyBackupDoneField = false;
            this._oz = "";
            this._normalizedOz = "";
            // Unlike _oz and _normalizedOz, which start as empty strings, this field starts as
            // null, so any check on it must allow for null.
            this._gaeb90RawOz = null;
            this._positionType = "Normalbeschreibung";
            this._nPreisanteile = 0;
            this.HasBeenTouched = false;
        }

        /// <summary>
        /// src must not be null, because its fields are read directly. The chained this() call sets
        /// the defaults before the fields below overwrite them.
        /// </summary>
        public tgItem(tgItem src)
            : this()
        {
            this.cONoField = src.cONoField;
            this.cOStatusField = src.cOStatusField;
            this.cOStatusFieldSpecified = src.cOStatusFieldSpecified;
            this.aLNGroupNoField = src.aLNGroupNoField;
            this.aLNSerNoField = src.aLNSerNoField;
            this.acceptedField = src.acceptedField;
            this.acceptedFieldSpecified = src.acceptedFieldSpecified;
            this.provisField = src.provisField;
            this.provisFieldSpecified = src.provisFieldSpecified;
            this.provisAccptField = src.provisAccptField;
            this.provisAccptFieldSpecified = src.provisAccptFieldSpecified;
            this.lumpSumItemField = src.lumpSumItemField;
            this.lumpSumItemFieldSpecified = src.lumpSumItemFieldSpecified;
            this.notApplField = src.notApplField;
            this.notApplFieldSpecified = src.notApplFieldSpecified;
            this.hourItField = src.hourItField;
            this.hourItFieldSpecified = src.hourItFieldSpecified;
            this.keyItField = src.keyItField;
            this.keyItFieldSpecified = src.keyItFieldSpecified;
            this.uPBkdnField = src.uPBkdnField;
            this.uPBkdnFieldSpecified = src.uPBkdnFieldSpecified;
            this.markupItField = src.markupItField;
            this.markupItFieldSpecified = src.markupItFieldSpecified;
            this.qtyTBDField = src.qtyTBDField;
            this.qtyTBDFieldSpecified = src.qtyTBDFieldSpecified;
            this.qtyField = src.qtyField;
            this.qtyFieldSpecified = src.qtyFieldSpecified;
            this.predQtyField = src.predQtyField;
            this.predQtyFieldSpecified = src.predQtyFieldSpecified;
            this.billQtyField = src.billQtyField;
            this.billQtyFieldSpecified = src.billQtyFieldSpecified;
            this.quField = src.quField;
            this.upField = src.upField;
            this.upFieldSpecified = src.upFieldSpecified;
            this.uP110Field = src.uP110Field;
            this.uP110FieldSpecified = src.uP110FieldSpecified;
            this.uPComp1Field = src.uPComp1Field;
            this.uPComp1FieldSpecified = src.uPComp1FieldSpecified;
            this.uPComp2Field = src.uPComp2Field;
            this.uPComp2FieldSpecified = src.uPComp2FieldSpecified;
            this.uPComp3Field = src.uPComp3Field;
            this.uPComp3FieldSpecified = src.uPComp3FieldSpecified;
            this.uPComp4Field = src.uPComp4Field;
            this.uPComp4FieldSpecified = src.uPComp4FieldSpecified;
            this.uPComp5Field = src.uPComp5Field;
            this.uPComp5FieldSpecified = src.uPComp5FieldSpecified;
            this.uPComp6Field = src.uPComp6Field;
            this.uPComp6FieldSpecified = src.uPComp6FieldSpecified;
            this.discountPcntField = src.discountPcntField;
            this.discountPcntFieldSpecified = src.discountPcntFieldSpecified;
            this.uPFromField = src.uPFromField;
            this.uPFromFieldSpecified = src.uPFromFieldSpecified;
            this.uPAvgField = src.uPAvgField;
            this.uPAvgFieldSpecified = src.uPAvgFieldSpecified;
            this.uPToField = src.uPToField;
            this.uPToFieldSpecified = src.uPToFieldSpecified;
            this.uPWgFromField = src.uPWgFromField;
            this.uPWgFromFieldSpecified = src.uPWgFromFieldSpecified;
            this.uPWgAvgField = src.uPWgAvgField;
            this.uPWgAvgFieldSpecified = src.uPWgAvgFieldSpecified;
            this.uPWgToField = src.uPWgToField;
            this.uPWgToFieldSpecified = src.uPWgToFieldSpecified;
            this.itField = src.itField;
            this.itFieldSpecified = src.itFieldSpecified;
            this.vATField = src.vATField;
            this.vATFieldSpecified = src.vATFieldSpecified;
            // priceInfoField and refDescrField are assigned directly, with no copy constructor
            // involved.
            this.priceInfoField = src.priceInfoField;
            this.priceInfoFieldSpecified = src.priceInfoFieldSpecified;
            this.timeQuField = src.timeQuField;
            this.timeQuFieldSpecified = src.timeQuFieldSpecified;
            this.refDescrField = src.refDescrField;
            this.refDescrFieldSpecified = src.refDescrFieldSpecified;
            // The reference item, the description and the product are rebuilt through their copy
            // constructors, so the new item does not hold the same object references as src.
            if (src.itemField != null)
                this.itemField = new tgRefItem(src.itemField);
            this.itemElementNameField = src.itemElementNameField;
            if (src.descriptionField != null)
                this.descriptionField = new tgDescription(src.descriptionField);
            if (src.bidCommField != null)
            {
                // A new array is created and each comment entry is copied on its own, so editing
                // one comment of the copy leaves src unchanged.
                this.bidCommField = new tgMLText[src.bidCommField.Length];
                for (int i = 0; i < src.bidCommField.Length; i++)
                    this.bidCommField[i] = new tgMLText(src.bidCommField[i]);
            }
            this.bidCommFieldSpecified = src.bidCommFieldSpecified;
            this.sumDescrField = src.sumDescrField;
            this.sumDescrFieldSpecified = src.sumDescrFieldSpecified;
            if (src.qtySplitField != null)
                this.qtySplitField = (tgQtySplit[])src.qtySplitField.Clone();
            if (src.ctlgAssignField != null)
            {
                // Each catalog assignment is copied through tgCtlgAssign's copy constructor into a
                // new array, unlike the cloned arrays around it.
                this.ctlgAssignField = new tgCtlgAssign[src.ctlgAssignField.Length];
                for (int i = 0; i < src.ctlgAssignField.Length; i++)
                    this.ctlgAssignField[i] = new tgCtlgAssign(src.ctlgAssignField[i]);
            }
            if (src.subDescrField != null)
                this.subDescrField = (tgSubDescr[])src.subDescrField.Clone();
            if (src.productField != null)
                this.productField = new tgProduct(src.productField);
            this.alterBidStatusField = src.alterBidStatusField;
            this.alterBidStatusFieldSpecified = src.alterBidStatusFieldSpecified;
            if (src.qDetermItemField != null)
                this.qDetermItemField = (tgQDeterm[])src.qDetermItemField.Clone();
            this.idField = src.idField;
            this.rNoPartField = src.rNoPartField;
            this.rNoIndexField = src.rNoIndexField;
            // The backup and its flag are copied together, so a copy keeps the quantity from
            // before loading.
            this.qtyBackupField = src.qtyBackupField;
            this.qtyBackupDoneField = src.qtyBackupDoneField;
            this._oz = src._oz;
            this._normalizedOz = src._normalizedOz;
            this._gaeb90RawOz = src._gaeb90RawOz;
            this._positionType = src._positionType;
            this._positionSubType = src._positionSubType;
            this._groupNo = src._groupNo;
            this._sQtyUnit = src._sQtyUnit;
            this._nPreisanteile = src._nPreisanteile;
            this._bBasePosition = src._bBasePosition;
            this._bAlternPosition = src._bAlternPosition;
            this._bOnDemandPositionWithPrice = src._bOnDemandPositionWithPrice;
            this._bOnDemandPositionWithoutPrice = src._bOnDemandPositionWithoutPrice;
            this._notApplSpecifiedAndYes = src._notApplSpecifiedAndYes;
            this.HasBeenTouched = src.HasBeenTouched;
        }

        /// <summary>Nachtragsnummer</summary>
        [XmlElement(DataType = "nonNegativeInteger")]
        public string CONo
        {
            get { return this.cONoField; }
            set { this.cONoField = value; }
        }

        /// <summary>Nachtragsstatus</summary>
        public string COStatus
        {
            // Converts the stored enum through WinGAEB.EnumConverter.AsXmlString, whatever the
            // flag says. Whether the element is written is decided by COStatusSpecified.
            get { return WinGAEB.EnumConverter.AsXmlString(cOStatusField); }
            set
            {
                tgCOStatus parsedVariant;
                // Enum.TryParse without ignoreCase matches enum member names case-sensitively.
                // Null or unknown text fails, which clears the flag but leaves the last stored
                // value in cOStatusField.
                if (Enum.TryParse(value, out parsedVariant))
                {
                    this.cOStatusField = parsedVariant;
                    COStatusSpecified = true;
                }
                else
                {
                    COStatusSpecified = false;
                }
            }
        }

        /// <summary>
        /// Marked XmlIgnore so the enum does not become a second XML element. Setting it does not
        /// raise COStatusSpecified.
        /// </summary>
        [XmlIgnore]
        public tgCOStatus COStatusEnum
        {
            get { return this.cOStatusField; }
            set { this.cOStatusField = value; }
        }

        /// <summary>
        /// XmlSerializer links this flag to COStatus by its name and consults it before writing,
        /// and it sets the flag when COStatus is read.
        /// </summary>
        [XmlIgnore]
        public bool COStatusSpecified
        {
            get { return this.cOStatusFieldSpecified; }
            set { this.cOStatusFieldSpecified = value; }
        }

        /// <summary>Zuordnungszahl: Gruppennummer</summary>
        [XmlElement(DataType = "nonNegativeInteger")]
        public string ALNGroupNo
        {
            get { return this.aLNGroupNoField; }
            set { this.aLNGroupNoField = value; }
        }

        /// <summary>Zuordnungszahl: laufende Nummer (0 = Grundposition)</summary>
        [XmlElement(DataType = "nonNegativeInteger")]
        public string ALNSerNo
        {
            get { return this.aLNSerNoField; }
            set { this.aLNSerNoField = value; }
        }

        /// <summary>
        /// Written only while AcceptedSpecified is true. Assigning a value here does not raise that
        /// flag.
        /// </summary>
        public tgAccepted Accepted
        {
            get { return this.acceptedField; }
            set { this.acceptedField = value; }
        }

        [XmlIgnore]
        public bool AcceptedSpecified
        {
            get { return this.acceptedFieldSpecified; }
            set { this.acceptedFieldSpecified = value; }
        }

        /// <summary>Bedarfsposition</summary>
        public tgProvis Provis
        {
            // The enum value and ProvisSpecified must be set together for the element to appear in
            // the output.
            get { return this.provisField; }
            set { this.provisField = value; }
        }

        [XmlIgnore]
        public bool ProvisSpecified
        {
            get { return this.provisFieldSpecified; }
            set { this.provisFieldSpecified = value; }
        }

        public tgYes ProvisAccpt
        {
            get { return this.provisAccptField; }
            set { this.provisAccptField = value; }
        }

        [XmlIgnore]
        public bool ProvisAccptSpecified
        {
            get { return this.provisAccptFieldSpecified; }
            set { this.provisAccptFieldSpecified = value; }
        }

        /// <summary>Pauschalposition</summary>
        public tgYesNo LumpSumItem
        {
            get { return this.lumpSumItemField; }
            set { this.lumpSumItemField = value; }
        }

        [XmlIgnore]
        public bool LumpSumItemSpecified
        {
            get { return this.lumpSumItemFieldSpecified; }
            set { this.lumpSumItemFieldSpecified = value; }
        }

        /// <summary>Position entfällt</summary>
        public tgYesNo NotAppl
        {
            // The flag and the value are separate: NotAppl may hold a value while NotApplSpecified
            // is false, in which case nothing is written.
            get { return this.notApplField; }
            set { this.notApplField = value; }
        }

        [XmlIgnore]
        public bool NotApplSpecified
        {
            get { return this.notApplFieldSpecified; }
            set { this.notApplFieldSpecified = value; }
        }

        /// <summary>Stundenlohnarbeiten</summary>
        public tgYesNo HourIt
        {
            get { return this.hourItField; }
            set { this.hourItField = value; }
        }

        [XmlIgnore]
        public bool HourItSpecified
        {
            get { return this.hourItFieldSpecified; }
            set { this.hourItFieldSpecified = value; }
        }

        /// <summary>Schwerpunktposition</summary>
        public tgYesNo KeyIt
        {
            get { return this.keyItField; }
            set { this.keyItField = value; }
        }

        [XmlIgnore]
        public bool KeyItSpecified
        {
            get { return this.keyItFieldSpecified; }
            set { this.keyItFieldSpecified = value; }
        }

        /// <summary>Einheitspreis aufgegliedert</summary>
        public tgYesNo UPBkdn
        {
            get { return this.uPBkdnField; }
            set { this.uPBkdnField = value; }
        }

        [XmlIgnore]
        public bool UPBkdnSpecified
        {
            get { return this.uPBkdnFieldSpecified; }
            set { this.uPBkdnFieldSpecified = value; }
        }

        /// <summary>zu bezuschlagende Position</summary>
        public tgYesNo MarkupIt
        {
            get { return this.markupItField; }
            set { this.markupItField = value; }
        }

        [XmlIgnore]
        public bool MarkupItSpecified
        {
            get { return this.markupItFieldSpecified; }
            set { this.markupItFieldSpecified = value; }
        }

        /// <summary>Menge vom Bieter anzugeben (freie Menge)</summary>
        public tgYes QtyTBD
        {
            get { return this.qtyTBDField; }
            set { this.qtyTBDField = value; }
        }

        [XmlIgnore]
        public bool QtyTBDSpecified
        {
            get { return this.qtyTBDFieldSpecified; }
            set { this.qtyTBDFieldSpecified = value; }
        }

        /// <summary>
        /// Setting Qty does not touch QtySpecified. An item given Qty = 12.5 without the flag is
        /// saved with no Qty element.
        /// </summary>
        public decimal Qty
        {
            get { return this.qtyField; }
            set { this.qtyField = value; }
        }

        [XmlIgnore]
        public bool QtySpecified
        {
            get { return this.qtyFieldSpecified; }
            set { this.qtyFieldSpecified = value; }
        }

        /// <summary>Vordersatzmenge (ursprüngliche Menge)</summary>
        public decimal PredQty
        {
            // The value is independent of Qty. Nothing here copies one quantity into the other.
            get { return this.predQtyField; }
            set { this.predQtyField = value; }
        }

        [XmlIgnore]
        public bool PredQtySpecified
        {
            get { return this.predQtyFieldSpecified; }
            set { this.predQtyFieldSpecified = value; }
        }

        /// <summary>abgerechnete Menge</summary>
        public decimal BillQty
        {
            get { return this.billQtyField; }
            set { this.billQtyField = value; }
        }

        [XmlIgnore]
        public bool BillQtySpecified
        {
            get { return this.billQtyFieldSpecified; }
            set { this.billQtyFieldSpecified = value; }
        }

        /// <summary>Mengeneinheit</summary>
        [XmlElement(DataType = "normalizedString")]
        public string QU
        {
            get { return this.quField; }
            set { this.quField = value; }
        }

        /// <summary>Einheitspreis</summary>
        public decimal UP
        {
            // Paired with UPSpecified. A price of 0 with the flag raised is written as an explicit
            // zero, while with the flag false it is left out.
            get { return this.upField; }
            set { this.upField = value; }
        }

        [XmlIgnore]
        public bool UPSpecified
        {
            get { return this.upFieldSpecified; }
            set { this.upFieldSpecified = value; }
        }

        public decimal UP110
        {
            get { return this.uP110Field; }
            set { this.uP110Field = value; }
        }

        [XmlIgnore]
        public bool UP110Specified
        {
            get { return this.uP110FieldSpecified; }
            set { this.uP110FieldSpecified = value; }
        }

        public decimal UPComp1
        {
            // The six UPComp values each carry their own flag, so any subset of them can appear in
            // the file.
            get { return this.uPComp1Field; }
            set { this.uPComp1Field = value; }
        }

        [XmlIgnore]
        public bool UPComp1Specified
        {
            get { return this.uPComp1FieldSpecified; }
            set { this.uPComp1FieldSpecified = value; }
        }

        public decimal UPComp2
        {
            get { return this.uPComp2Field; }
            set { this.uPComp2Field = value; }
        }

        [XmlIgnore]
        public bool UPComp2Specified
        {
            get { return this.uPComp2FieldSpecified; }
            set { this.uPComp2FieldSpecified = value; }
        }

        public decimal UPComp3
        {
            get { return this.uPComp3Field; }
            set { this.uPComp3Field = value; }
        }

        [XmlIgnore]
        public bool UPComp3Specified
        {
            get { return this.uPComp3FieldSpecified; }
            set { this.uPComp3FieldSpecified = value; }
        }

        public decimal UPComp4
        {
            get { return this.uPComp4Field; }
            set { this.uPComp4Field = value; }
        }

        [XmlIgnore]
        public bool UPComp4Specified
        {
            get { return this.uPComp4FieldSpecified; }
            set { this.uPComp4FieldSpecified = value; }
        }

        public decimal UPComp5
        {
            get { return this.uPComp5Field; }
            set { this.uPComp5Field = value; }
        }

        [XmlIgnore]
        public bool UPComp5Specified
        {
            get { return this.uPComp5FieldSpecified; }
            set { this.uPComp5FieldSpecified = value; }
        }

        public decimal UPComp6
        {
            get { return this.uPComp6Field; }
            set { this.uPComp6Field = value; }
        }

        [XmlIgnore]
        public bool UPComp6Specified
        {
            get { return this.uPComp6FieldSpecified; }
            set { this.uPComp6FieldSpecified = value; }
        }

        /// <summary>Nachlass in Prozent</summary>
        public decimal DiscountPcnt
        {
            get { return this.discountPcntField; }
            set { this.discountPcntField = value; }
        }

        [XmlIgnore]
        public bool DiscountPcntSpecified
        {
            get { return this.discountPcntFieldSpecified; }
            set { this.discountPcntFieldSpecified = value; }
        }

        public decimal UPFrom
        {
            // UPFrom, UPAvg and UPTo, as well as the UPWg group, are plain stored values; no
            // relation between them is checked or computed here.
            get { return this.uPFromField; }
            set { this.uPFromField = value; }
        }

        [XmlIgnore]
        public bool UPFromSpecified
        {
            get { return this.uPFromFieldSpecified; }
            set { this.uPFromFieldSpecified = value; }
        }

        public decimal UPAvg
        {
            get { return this.uPAvgField; }
            set { this.uPAvgField = value; }
        }

        [XmlIgnore]
        public bool UPAvgSpecified
        {
            get { return this.uPAvgFieldSpecified; }
            set { this.uPAvgFieldSpecified = value; }
        }

        public decimal UPTo
        {
            get { return this.uPToField; }
            set { this.uPToField = value; }
        }

        [XmlIgnore]
        public bool UPToSpecified
        {
            get { return this.uPToFieldSpecified; }
            set { this.uPToFieldSpecified = value; }
        }

        public decimal UPWgFrom
        {
            get { return this.uPWgFromField; }
            set { this.uPWgFromField = value; }
        }

        [XmlIgnore]
        public bool UPWgFromSpecified
        {
            get { return this.uPWgFromFieldSpecified; }
            set { this.uPWgFromFieldSpecified = value; }
        }

        public decimal UPWgAvg
        {
            get { return this.uPWgAvgField; }
            set { this.uPWgAvgField = value; }
        }

        [XmlIgnore]
        public bool UPWgAvgSpecified
        {
            get { return this.uPWgAvgFieldSpecified; }
            set { this.uPWgAvgFieldSpecified = value; }
        }

        public decimal UPWgTo
        {
            get { return this.uPWgToField; }
            set { this.uPWgToField = value; }
        }

        [XmlIgnore]
        public bool UPWgToSpecified
        {
            get { return this.uPWgToFieldSpecified; }
            set { this.uPWgToFieldSpecified = value; }
        }

        /// <summary>Gesamtbetrag der Position</summary>
        public decimal IT
        {
            // IT is stored as given. Nothing in this part derives it from Qty and UP.
            get { return this.itField; }
            set { this.itField = value; }
        }

        [XmlIgnore]
        public bool ITSpecified
        {
            get { return this.itFieldSpecified; }
            set { this.itFieldSpecified = value; }
        }

        /// <summary>Mehrwertsteuersatz</summary>
        public decimal VAT
        {
            get { return this.vATField; }
            set { this.vATField = value; }
        }

        [XmlIgnore]
        public bool VATSpecified
        {
            get { return this.vATFieldSpecified; }
            set { this.vATFieldSpecified = value; }
        }

        public tgItemPriceInfo PriceInfo
        {
            get { return this.priceInfoField; }
            set { this.priceInfoField = value; }
        }

        [XmlIgnore]
        public bool PriceInfoSpecified
        {
            get { return this.priceInfoFieldSpecified; }
            set { this.priceInfoFieldSpecified = value; }
        }

        /// <summary>Zeitansatz</summary>
        public decimal TimeQu
        {
            get { return this.timeQuField; }
            set { this.timeQuField = value; }
        }

        [XmlIgnore]
        public bool TimeQuSpecified
        {
            get { return this.timeQuFieldSpecified; }
            set { this.timeQuFieldSpecified = value; }
        }

        /// <summary>Bezugsbeschreibung (Ref) oder Wiederholungsbeschreibung (Rep)</summary>
        public tgItemRefDescr RefDescr
        {
            get { return this.refDescrField; }
            set { this.refDescrField = value; }
        }

        [XmlIgnore]
        public bool RefDescrSpecified
        {
            get { return this.refDescrFieldSpecified; }
            set { this.refDescrFieldSpecified = value; }
        }

        /// <summary>Verweis auf Ausführungsbeschreibung (RefPerfNo) oder Bezugsposition (RefRNo)</summary>
        [XmlElement("RefPerfNo", typeof(tgRefItem))]
        [XmlElement("RefRNo", typeof(tgRefItem))]
        [XmlChoiceIdentifier("ItemElementName")]
        public tgRefItem Item
        {
            // XmlChoiceIdentifier makes the serializer take the element name from ItemElementName
            // when writing and fill it when reading. Assigning Item means setting ItemElementName
            // as well.
            get { return this.itemField; }
            set { this.itemField = value; }
        }

        [XmlIgnore]
        public ItemChoiceType ItemElementName
        {
            // XmlIgnore keeps the choice value itself from being written as an element; it only
            // selects the name of Item's element.
            get { return this.itemElementNameField; }
            set { this.itemElementNameField = value; }
        }

        public tgDescription Description
        {
            get { return this.descriptionField; }
            set { this.descriptionField = value; }
        }

        /// <summary>Bieterkommentar</summary>
        [XmlElement("BidComm")]
        public tgMLText[] BidComm
        {
            // Each entry is written as its own BidComm element with no wrapper element. A null
            // array writes none.
            get { return this.bidCommField; }
            set { this.bidCommField = value; }
        }

        [XmlIgnore]
        public bool BidCommSpecified
        {
            get { return this.bidCommFieldSpecified; }
            set { this.bidCommFieldSpecified = value; }
        }

        /// <summary>Leitbeschreibung</summary>
        public tgYes SumDescr
        {
            get { return this.sumDescrField; }
            set { this.sumDescrField = value; }
        }

        [XmlIgnore]
        public bool SumDescrSpecified
        {
            get { return this.sumDescrFieldSpecified; }
            set { this.sumDescrFieldSpecified = value; }
        }

        /// <summary>Mengenaufteilung</summary>
        [XmlElement("QtySplit")]
        public tgQtySplit[] QtySplit
        {
            // Each split becomes a separate QtySplit element. The same holds for CtlgAssign and
            // SubDescr below.
            get { return this.qtySplitField; }
            set { this.qtySplitField = value; }
        }

        [XmlElement("CtlgAssign")]
        public tgCtlgAssign[] CtlgAssign
        {
            get { return this.ctlgAssignField; }
            set { this.ctlgAssignField = value; }
        }

        /// <summary>Unterbeschreibungen</summary>
        [XmlElement("SubDescr")]
        public tgSubDescr[] SubDescr
        {
            get { return this.subDescrField; }
            set { this.subDescrField = value; }
        }

        public tgProduct Product
        {
            get { return this.productField; }
            set { this.productField = value; }
        }

        /// <summary>wird im Rahmen von GAEB-X80/81/86 und GAEB-X83 verwendet</summary>
        public tgAlterBidStatus AlterBidStatus
        {
            // Starts as Identical in the default constructor, but it reaches the file only once
            // AlterBidStatusSpecified is set.
            get { return this.alterBidStatusField; }
            set { this.alterBidStatusField = value; }
        }

        [XmlIgnore]
        public bool AlterBidStatusSpecified
        {
            get { return this.alterBidStatusFieldSpecified; }
            set { this.alterBidStatusFieldSpecified = value; }
        }

        /// <summary>Mengenermittlungszeilen der zu bearbeitenden DA86 (Erweiterung)</summary>
        [XmlElement("QDetermItem", Namespace = "http://www.vendor.example/toBeReleased")]
        public tgQDeterm[] QDetermItem
        {
            // This element lives in its own XML namespace, so it is only read from a file when the
            // element carries exactly that namespace.
            get { return this.qDetermItemField; }
            set { this.qDetermItemField = value; }
        }

        [XmlAttribute(DataType = "ID")]
        public string ID
        {
            // As an xsd:ID attribute, the value must be unique within one XML document. A null
            // value omits the attribute.
            get { return this.idField; }
            set { this.idField = value; }
        }

        [XmlAttribute(DataType = "token")]
        public string RNoPart
        {
            // Like RNoIndex below, this is an attribute, and null leaves the attribute out of the
            // output.
            get { return this.rNoPartField; }
            set { this.rNoPartField = value; }
        }

        [XmlAttribute(DataType = "token")]
        public string RNoIndex
        {
            get { return this.rNoIndexField; }
            set { this.rNoIndexField = value; }
        }

        /// <summary>Menge vor dem Leeren bzw. Überschreiben beim Laden einer Aufmaß- oder Auftragsdatei</summary>
        [XmlIgnore]
        public decimal QtyBackup
        {
            // XmlIgnore keeps the backup out of the saved file; it exists only while the program
            // runs.
            get { return this.qtyBackupField; }
            set { this.qtyBackupField = value; }
        }

        [XmlIgnore]
        public bool QtyBackupDone
        {
            // True once a backup has been taken. Read QtyBackup together with it, because
            // QtyBackup is also 0 when nothing was saved.
            get { return this.qtyBackupDoneField; }
            set { this.qtyBackupDoneField = value; }
        }

        /// <summary>
        /// <para xml:lang="de">kennzeichnet die Position als im Rahmen des Auftrags zu verwendende Position</para>
        /// </summary>
        [XmlIgnore]
        public bool HasBeenTouched { get; set; }

        /// <summary>Anzahl der Preisanteile, die für diese Position angezeigt werden</summary>
        [XmlIgnore]
        public int Preisanteile
        {
            // This is a getter only. The count can be changed only inside the class, and the copy
            // constructor carries it over.
            get { return this._nPreisanteile; }
        }
    }
}
