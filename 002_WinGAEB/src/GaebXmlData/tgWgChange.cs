/*
 * Models a wage-change entry: a reference wage label, an optional reduction price component, a
 * list of references to BoQs, lot numbers, items or lot groups, and a series of change rates. The
 * XML serializer fills the entry, the copy constructor and Merge deep-copy the reference objects
 * into new arrays, and UpdateTree renders the label and references as a table under a new tree
 * node. Reference elements of any other type are neither copied nor shown. Each such element is
 * recorded as a fatal error in the load statistics, with a distinct message code per method.
 */
namespace GaebXmlData
{
    using System.Xml.Serialization;
    using System.ComponentModel;
    using WinGAEB;

    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgWgChange : IXml2Tree
    {

        /// <summary>
        /// Serialized as a child element of XML Schema type normalizedString. UpdateTree shows it
        /// in the header row and prints an empty cell when it is null.
        /// </summary>
        [XmlElement(DataType = "normalizedString")]
        public string LblRefWage
        {
            get
            {
                return this.lblRefWageField;
            }
            set
            {
                this.lblRefWageField = value;
            }
        }

        /// <summary>
        /// Only meaningful when RedPriceCompSpecified is true. A decimal cannot be null, so the
        /// default 0 alone does not tell an absent element from a written zero.
        /// </summary>
        public decimal RedPriceComp
        {
            get
            {
                return this.redPriceCompField;
            }
            set
            {
                this.redPriceCompField = value;
            }
        }

        /// <summary>
        /// Follows the XmlSerializer convention for a property named after another with the suffix
        /// Specified. It is not itself written to XML, but it decides whether RedPriceComp is
        /// written, and it is set when the element is read.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RedPriceCompSpecified
        {
            get
            {
                return this.redPriceCompFieldSpecified;
            }
            set
            {
                this.redPriceCompFieldSpecified = value;
            }
        }

        /// <summary>
        /// Choice list of mixed types where the element name picks the CLR type, so RefLotNo
        /// deserializes into tgRefBoQCtgy and RefLotGrNo into tgRefLotGrp. Elements keep document
        /// order, which UpdateTree preserves as row order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("RefBoQ", typeof(tgRefBoQ))]
        [System.Xml.Serialization.XmlElementAttribute("RefLotNo", typeof(tgRefBoQCtgy))]
        [System.Xml.Serialization.XmlElementAttribute("RefItem", typeof(tgRefItem))]
        [System.Xml.Serialization.XmlElementAttribute("RefLotGrNo", typeof(tgRefLotGrp))]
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

        /// <summary>
        /// Each repeated WgChangeRate element becomes one array entry, in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WgChangeRate")]
        public decimal[] WgChangeRate
        {
            get
            {
                return this.wgChangeRateField;
            }
            set
            {
                this.wgChangeRateField = value;
            }
        }

        private string lblRefWageField;
        private decimal redPriceCompField;
        private bool redPriceCompFieldSpecified;
        private object[] itemsField;
        private decimal[] wgChangeRateField;

        /// <summary>
        /// Starts with every field null or zero and RedPriceComp marked as unspecified.
        /// </summary>
        public tgWgChange()
        {
            lblRefWageField = null;
            redPriceCompField = 0;
            redPriceCompFieldSpecified = false;
            itemsField = null;
            wgChangeRateField = null;
        }

        /// <summary>
        /// Deep-copies src: the label string is shared, the price component and its flag are copied
        /// by value, and each reference object is cloned through its own copy constructor into a
        /// new array of the same length.
        /// </summary>
        public tgWgChange(tgWgChange src, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (src.lblRefWageField != null)
            {
                this.lblRefWageField = src.lblRefWageField;
            }
            this.redPriceCompField = src.redPriceCompField;
            this.redPriceCompFieldSpecified = src.redPriceCompFieldSpecified;
            if (src.itemsField != null)
            {
                this.itemsField = new object[src.itemsField.Length];
                int num = 0;

                // num only advances for a recognized type, so recognized items stay packed at the
                // front and each unrecognized item leaves one null slot at the end. For example,
                // four source items with one unknown give three clones followed by null.
                foreach (var item in src.itemsField)
                {
                    if (item is tgRefBoQ)
                    {
                        this.itemsField[num++] = new tgRefBoQ((tgRefBoQ)item);
                    }
                    else if (item is tgRefItem)
                    {
                        this.itemsField[num++] = new tgRefItem((tgRefItem)item);
                    }
                    else if (item is tgRefLotGrp)
                    {
                        this.itemsField[num++] = new tgRefLotGrp((tgRefLotGrp)item);
                    }
                    else if (item is tgRefBoQCtgy)
                    {
                        this.itemsField[num++] = new tgRefBoQCtgy((tgRefBoQCtgy)item);
                    }
                    else
                    {
                        // An unexpected type is not copied. It is recorded as a fatal error plus
                        // an error message with code E1158 and no message source, since the
                        // constructor has no parentInfo to locate it.
                        const string myErr = "Falscher Objekttyp in tgWgChange";
                        WinGAEB.LoadStatistics.tMessage message = new WinGAEB.LoadStatistics.tMessage("E1158",
                            "GAEB_DA_XML.Convert",
                            "GaebXmlData.tgWgChange",
                            "tgWgChange",
                            "Error",
                            "Falscher Objekttyp",
                            myErr,
                            null);
                        loadStatistics.AddFatalError(myErr);
                        loadStatistics.MessagesAward.AddError(message); ;
                    }
                }
            }

            // Rates are copied element by element into a fresh array, so later changes to either
            // instance's array do not reach the other.
            if (src.wgChangeRateField != null)
            {
                this.wgChangeRateField = new decimal[src.wgChangeRateField.Length];
                int num = 0;
                foreach (var wg in src.wgChangeRateField)
                {
                    wgChangeRateField[num++] = wg;
                }
            }
        }


        /// <summary>
        /// Builds a child node under treeNode whose markup is a root element holding one
        /// three-column table. The table has a header row with the bold node name and LblRefWage,
        /// then one row per reference item with that item's markup in the middle cell and empty
        /// outer cells. RedPriceComp and WgChangeRate are not rendered here.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
            // The new node is given parentInfo.VatRateCenter.
            DataClass myNode = new DataClass(parentInfo.VatRateCenter);
            myNode.Name = "Lohnänderung";

            MarkupElement markupWgChangeRoot = new WinGAEB.MarkupElement(WinGAEB.ElementType.Root);
            myNode.Markup = markupWgChangeRoot;

            MarkupElement mTableLohnAenderung = WinGAEB.DataObjects.TableElementBuilder.Table(
                WinGAEB.DataObjects.TableElementBuilder.TableWidthRow(new int[] { 120, 0, 100 }));
            markupWgChangeRoot.Children.Add(mTableLohnAenderung);

            MarkupElement mCellLohnAenderung = WinGAEB.DataObjects.TableElementBuilder.Row(
                    WinGAEB.DataObjects.TableElementBuilder.Cell(myNode.Name, cellStyle: "font-weight:bold;"),
                    WinGAEB.DataObjects.TableElementBuilder.Cell(LblRefWage ?? ""),
                    WinGAEB.DataObjects.TableElementBuilder.Cell(""));
            mTableLohnAenderung.Children.Add(mCellLohnAenderung);

            // Items is null when no reference elements were read, and then only the header row is
            // produced.
            if (Items != null)
            {
                foreach (var item in Items)
                {
                    if (item is tgRefBoQ)
                    {
                        // The middle cell is a plain td filled with the item's markup list, while
                        // the outer cells come from Cell with empty text.
                        MarkupElement mCellTdBoQ = new MarkupElement(ElementType.td);
                        mCellTdBoQ.Children.AddRange(((tgRefBoQ)item).MarkupElements(parentInfo));

                        MarkupElement mCellBoQ = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.Cell(""),
                                mCellTdBoQ,
                                WinGAEB.DataObjects.TableElementBuilder.Cell(""));

                        mTableLohnAenderung.Children.Add(mCellBoQ);
                    }
                    else if (item is tgRefItem)
                    {
                        MarkupElement mCellTdItem = new MarkupElement(ElementType.td);
                        mCellTdItem.Children.AddRange(((tgRefItem)item).MarkupElements(parentInfo));

                        MarkupElement mCellItem = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.Cell(""),
                                mCellTdItem,
                                WinGAEB.DataObjects.TableElementBuilder.Cell(""));
                        mTableLohnAenderung.Children.Add(mCellItem);
                    }
                    else if (item is tgRefLotGrp)
                    {
                        MarkupElement mCellTdLotGrp = new MarkupElement(ElementType.td);
                        mCellTdLotGrp.Children.AddRange(((tgRefLotGrp)item).MarkupElements(parentInfo));

                        MarkupElement mCellLotGp = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.Cell(""),
                                mCellTdLotGrp,
                                WinGAEB.DataObjects.TableElementBuilder.Cell(""));
                        mTableLohnAenderung.Children.Add(mCellLotGp);
                    }
                    else if (item is tgRefBoQCtgy)
                    {
                        MarkupElement mCellRefBoQCtgy = new MarkupElement(ElementType.td);
                        mCellRefBoQCtgy.Children.AddRange(((tgRefBoQCtgy)item).MarkupElements(parentInfo));

                        MarkupElement mCellLotNo = WinGAEB.DataObjects.TableElementBuilder.Row(
                                WinGAEB.DataObjects.TableElementBuilder.Cell(""),
                                mCellRefBoQCtgy,
                                WinGAEB.DataObjects.TableElementBuilder.Cell(""));
                        mTableLohnAenderung.Children.Add(mCellLotNo);
                    }
                    else
                    {
                        // An unknown item produces no row. The fatal error and message E1159 carry
                        // parentInfo's OZ and ID as the source, so the entry can be located.
                        const string myErr = "Falsches Objekt in tgWgChange";
                        WinGAEB.LoadStatistics.tMessageSource msgSrc = new WinGAEB.LoadStatistics.tMessageSource(parentInfo.OZ, parentInfo.ID);
                        WinGAEB.LoadStatistics.tMessage message = new WinGAEB.LoadStatistics.tMessage("E1159",
                            "GAEB_DA_XML.Convert",
                            "GaebXmlData.tgWgChange",
                            "UpdateTree",
                            "Error",
                            "Falsches Objekt",
                            myErr,
                            msgSrc);
                        parentInfo.LoadStats.AddFatalError(myErr);
                        parentInfo.LoadStats.MessagesAward.AddError(message); ;
                    }
                }
            }

            //zuordnen
            treeNode.AddChild(myNode);
        }

        /// <summary>
        /// Overlays x84 onto this instance field by field. RedPriceComp and its flag are taken only
        /// when x84 specifies them, the reference list and the rate list are each replaced by deep
        /// copies only when x84's version is non-empty, and LblRefWage is never changed. Lists are
        /// replaced, not appended: if this holds three references and x84 holds one, the result
        /// holds one clone, and if x84 holds none, the three remain.
        /// </summary>
        public void Merge(tgWgChange x84, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (x84.redPriceCompFieldSpecified)
            {
                this.redPriceCompField = x84.redPriceCompField;
                this.redPriceCompFieldSpecified = x84.redPriceCompFieldSpecified;
            }
            // As in the copy constructor, unknown types leave trailing null slots, and they are
            // reported with code E1160.
            if (x84.itemsField != null && x84.itemsField.Length > 0)
            {
                this.itemsField = new object[x84.itemsField.Length];
                int num = 0;

                foreach (var item in x84.itemsField)
                {
                    if (item is tgRefBoQ)
                    {
                        this.itemsField[num++] = new tgRefBoQ((tgRefBoQ)item);
                    }
                    else if (item is tgRefItem)
                    {
                        this.itemsField[num++] = new tgRefItem((tgRefItem)item);
                    }
                    else if (item is tgRefLotGrp)
                    {
                        this.itemsField[num++] = new tgRefLotGrp((tgRefLotGrp)item);
                    }
                    else if (item is tgRefBoQCtgy)
                    {
                        this.itemsField[num++] = new tgRefBoQCtgy((tgRefBoQCtgy)item);
                    }
                    else
                    {
                        const string myErr = "Falscher Objekttyp in tgWgChange";
                        WinGAEB.LoadStatistics.tMessage message = new WinGAEB.LoadStatistics.tMessage("E1160",
                            "GAEB_DA_XML.Convert",
                            "GaebXmlData.tgWgChange",
                            "Merge",
                            "Error",
                            "Falscher Objekttyp",
                            myErr,
                            null);
                        loadStatistics.AddFatalError(myErr);
                        loadStatistics.MessagesAward.AddError(message);
                    }
                }
            }

            // A null or empty rate array in x84 keeps the current rates instead of clearing them.
            if (x84.wgChangeRateField != null &&  x84.wgChangeRateField.Length>0)
            {
                this.wgChangeRateField = new decimal[x84.wgChangeRateField.Length];
                int num = 0;
                foreach (var wg in x84.wgChangeRateField)
                {
                    wgChangeRateField[num++] = wg;
                }

            }
        }

    }
}
