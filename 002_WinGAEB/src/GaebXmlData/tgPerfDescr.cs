/*
 * Maps a GAEB performance description between its XML form, the program's display tree, and GAEB
 * 90 and reduced exports; tgMarkupSubQty is only a serializable reference-item/sub-quantity pair
 * whose UpdateTree adds nothing. UpdateTree turns a tgPerfDescr into a DataClass node with one
 * child per description, builds table markup for each, and records ID/number pairs in the RefIDs
 * and InverseRefIDs maps of the shared InfoClass. Merge and ImportDA90Line copy bidder text
 * complements from imported data into this object's complements, matching them by MarkLbl.
 * Separate, GetReducedXML and GetReducedX84 build reduced copies, and GetD83Export and
 * GetD84Export write GAEB 90 export nodes. The bidder-complement group field is created again on
 * every UpdateTree call and is used only there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WinGAEB;
using WinGAEB.LoadStatistics;
using System.Xml.Serialization;
using WinGAEB.DataObjects;
using WinGAEB.Import;

namespace GaebXmlData
{
	/// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgMarkupSubQty : IXml2Tree
    {
        private tgRefItem refItemField;
        private decimal subQtyField;
        /// <summary>
        /// Follows the XmlSerializer "Specified" pattern: SubQty is written only while this flag is
        /// true, and deserialization sets it when the element is present, so a SubQty of 0 can be
        /// told apart from an absent one.
        /// </summary>
        private bool subQtyFieldSpecified;

        /// <summary>
        /// Left empty, so a sub-quantity adds no node and no markup to the tree.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
        }

        #region public Properties

        /// <remarks/>
        public tgRefItem RefItem {
            get {
                return this.refItemField;
            }
            set {
                this.refItemField = value;
            }
        }
        
        /// <remarks/>
        public decimal SubQty {
            get {
                return this.subQtyField;
            }
            set {
                this.subQtyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SubQtySpecified {
            get {
                return this.subQtyFieldSpecified;
            }
            set {
                this.subQtyFieldSpecified = value;
            }
        }
        #endregion
    }

    /// <remarks/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgPerfDescr : IXml2Tree, ILineImporter
    {
        #region Members

        /// <summary>
        /// Kept as a string even though the schema type is nonNegativeInteger, so leading zeros
        /// from the source survive; HasPerfNo normalises both sides before comparing.
        /// </summary>
        private string perfNoField;
        private string perfLblField;
        private tgDescription[] descriptionField;
        /// <summary>
        /// When non-empty, UpdateTree shows it in an extra "Nachtrag" row above the label.
        /// </summary>
        private string cONoField;
        private tgAlterBidStatus alterBidStatusField;
        /// <summary>
        /// Same XmlSerializer "Specified" pattern: while false, AlterBidStatus is left out of the
        /// XML output.
        /// </summary>
        private bool alterBidStatusFieldSpecified;
        /// <summary>
        /// Serialized as an XML attribute of type ID, so it must be unique within the document;
        /// UpdateTree and GetReducedXML use it as the key in RefIDs.
        /// </summary>
        private string idField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string PerfNo
        {
            get
            {
                return this.perfNoField;
            }
            set
            {
                this.perfNoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string PerfLbl
        {
            get
            {
                return this.perfLblField;
            }
            set
            {
                this.perfLblField = value;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Description")]
        public tgDescription[] Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }


        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string CONo
        {
            get
            {
                return this.cONoField;
            }
            set
            {
                this.cONoField = value;
            }
        }

        /// <remarks/>
        public tgAlterBidStatus AlterBidStatus
        {
            get
            {
                return this.alterBidStatusField;
            }
            set
            {
                this.alterBidStatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlterBidStatusSpecified
        {
            get
            {
                return this.alterBidStatusFieldSpecified;
            }
            set
            {
                this.alterBidStatusFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }


        #endregion

		#region CreateMarkup
		/// <summary>
		/// Returns false when either number is null or empty, so two missing numbers never count as
		/// equal. Otherwise both sides are trimmed and run through the same StringHelper
		/// normalisation, which makes the comparison symmetric. ImportDA90Line uses this to match a
		/// DA90 line's Ausnr.
		/// </summary>
		public bool HasPerfNo(string otherNo)
		{
			bool back = false;
			if (!String.IsNullOrEmpty(PerfNo) && !String.IsNullOrEmpty(otherNo))
			{
				back = StringHelper.TrimStartZerosExceptTheLastOne(PerfNo.Trim()) == StringHelper.TrimStartZerosExceptTheLastOne(otherNo.Trim());
			}

			return back;
		}

		/// <summary>
		/// Filled by UpdateTree: the description node goes in first, then each child node through
		/// Add, or through AddSrc when that description carries bidder content to merge.
		/// </summary>
		ContainsEditableMarkupElementGroup _myBidderComplementTypeGroup = null;

        /// <summary>
        /// Appends one Position node under treeNode and one child node per description. It also
        /// sets parentInfo.ID and registers the number in the reference maps. Each node's Markup
        /// gets a Root element that holds tables with a left margin cell, a content cell and a
        /// right margin cell.
        /// </summary>
        public void UpdateTree(DataClass treeNode, InfoClass parentInfo)
        {
			// The VAT rate centre is passed down so the new node and its description children
			// share the one in parentInfo.
			DataClass perfDescr = new DataClass(parentInfo.VatRateCenter);
			perfDescr.SuppressContainerProperty = true;
			perfDescr.MyPerfDescr = this;
			perfDescr.GaebId = this.ID;
			string fFont = "";
			// For GAEB 90 requests, the fixed-length font style is added to every text cell built
			// below, so the old column-based text keeps its layout.
			if (parentInfo.GaebTypeOfRequest == InfoClass.GAEBType.GAEB90)
			{
				fFont = "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";";
			}

			// String concatenation treats a null PerfNo as empty, so this then gives
			// "Ausführungsbeschreibung " with a trailing space instead of throwing.
			string title = "Ausführungsbeschreibung " + this.PerfNo;

			perfDescr.Name = title;
			perfDescr.ElementType = DataElementType.Position;
			treeNode.AddChild(perfDescr);

			// ID eintragen
			parentInfo.ID = this.ID;

			// Titel
			string lbl = null;
			// Records whether a real label exists; the heading table further down is built only
			// when it does.
			bool ok = false;
			if (!String.IsNullOrEmpty(this.PerfLbl))
			{
				ok = true;
				lbl = this.PerfLbl;
			}
			else
			{
				ok = false;
				lbl = title;
				// A missing label is reported three ways: a short summary, a detailed text and a
				// structured W2213 entry in MessagesAward. The title then stands in as the label,
				// so the node still shows text.
				parentInfo.LoadStats.AddWarning("Unvollständige Ausführungsbeschreibung");
				string msg = String.Format("In der Ausführungebeschreibung {0} fehlt das Pflichtelement <PerfLbl> (Bezeichnung).", this.PerfNo ?? "<Nummer unbekannt>");
				parentInfo.LoadStats.AddWarning(msg);
				WinGAEB.LoadStatistics.tMessageSource sourc = new tMessageSource(null, this.ID);
				tMessage mess = new tMessage("W2213", "GAEB_DA_XML.Convert", "GaebXmlData.tgPerfDescr", "UpdateTree", "Warning", "Unvollständige Ausführungsbeschreibung", msg, sourc);
				parentInfo.LoadStats.MessagesAward.AddWarning(mess);
			}

			// Eintrag speichern wegen Zulässigkeitsverweisen
			if (String.IsNullOrEmpty(this.ID))
			{
				// Descriptions without an ID all share the key "noID". Only the first one is
				// recorded, and later ones do not overwrite it.
				if (!parentInfo.RefIDs.ContainsKey("noID"))
					parentInfo.RefIDs.Add("noID", this.PerfNo);
				// In both branches the reverse entry from number to ID is added only if the number
				// is not mapped yet, so the first description with a given PerfNo keeps it.
				if (!parentInfo.InverseRefIDs.ContainsKey(PerfNo))
					parentInfo.InverseRefIDs.Add(PerfNo, "noID");
			}
			else
			{
				// A description with an ID is recorded under that ID without a ContainsKey check.
				parentInfo.RefIDs.Add(this.ID, this.PerfNo);
				if (!parentInfo.InverseRefIDs.ContainsKey(PerfNo))
					parentInfo.InverseRefIDs.Add(PerfNo, this.ID);
			}

			///////////////////////////////////////////////////////////////////////////////////////////////

			MarkupElement me1 = new MarkupElement(ElementType.Root);
			// Attached before any table is built; the tables below are added to me1 as they are
			// created.
			perfDescr.Markup = me1;
			// A fresh group for every call; the description node itself is its first member.
			_myBidderComplementTypeGroup = new ContainsEditableMarkupElementGroup();
			_myBidderComplementTypeGroup.Add(perfDescr);

			// With a real label, the title gets its own heading row and the label follows in bold.
			// Without one, the label row already shows the title, so the heading is left out to
			// avoid showing it twice.
			if (ok)
			{
				MarkupElement[] cols = new MarkupElement[] { TableElementBuilder.TableWidthRow(150,0,100) };
				MarkupElement table = TableElementBuilder.Table(cols);

				me1.Children.Add(table);

				MarkupElement row1 = TableElementBuilder.Row(TableElementBuilder.Cell(title, "margin-top:2;",fFont),
					TableElementBuilder.CellWithMargin(""), TableElementBuilder.CellWithMargin(""));
				// Tags the heading row as item type so that later markup processing can tell it
				// apart from ordinary text rows.
				row1.MarkupType = MarkupElementType.ItemType;
				table.Children.Add(row1);
			}

			///////////////////////////////////////////////////////////////////////////////////////////////

			MarkupElement[] cols2 = new MarkupElement[] { TableElementBuilder.TableWidthRow(120,0,100) };	//Inhalt aufteilen in Kopf- und Textbereich
			MarkupElement table2 = TableElementBuilder.Table(cols2);

			// The change-order row appears only when CONo has text; otherwise table2 holds just
			// the label row.
			if (!String.IsNullOrEmpty(this.CONo))
			{
				MarkupElement gh = null;
				gh = TableElementBuilder.Cell(String.Format("Nachtrag {0}", (object)this.CONo), "margin-top:2;",fFont);
				MarkupElement row2 = TableElementBuilder.Row(gh,
					TableElementBuilder.CellWithMargin(""), TableElementBuilder.CellWithMargin(""));
				row2.MarkupType = MarkupElementType.ItemType;
				table2.Children.Add(row2);
			}

			// table2 is added whether or not a change-order row was added, because the label row
			// added next always goes into it.
			me1.Children.Add(table2);

			MarkupElement row3 = TableElementBuilder.Row(TableElementBuilder.CellWithMargin(""), 
				TableElementBuilder.Cell(lbl, "margin-top:2;","font-weight:bold;" + fFont),
				TableElementBuilder.CellWithMargin(""));
			table2.Children.Add(row3);

			///////////////////////////////////////////////////////////////////////////////////////////////

			if (this.Description != null)
            {
                // Each description becomes its own Text child node whose markup starts with a bold
                // heading table, followed by its body split into rows.
                foreach (tgDescription d in this.Description)
                {
                    DataClass example = new DataClass(parentInfo.VatRateCenter);
                    // The shortened first line serves both as the child's tree name and as the
                    // bold heading row below.
                    string cTitle = d.ShortTextFirstLinePart1(parentInfo.LoadStats, "Ausführungsbeschreibung: " + PerfNo, false);
                    example.Name = cTitle;
                    example.Type = NodeType.Text;
                    example.ElementType = DataElementType.Position;
                    perfDescr.AddChild(example);

                    MarkupElement me = new MarkupElement(ElementType.Root);
                    example.Markup = me;

                    /////////////////////////////////////////////////////////////////////////////////////////////

                    MarkupElement[] cols4 = new MarkupElement[] { TableElementBuilder.TableWidthRow(120,0,100) };
                    MarkupElement table4 = TableElementBuilder.Table(cols4);
                    // Only this first table is tagged CompleteText; tables started later in the
                    // split loop keep their default type.
                    table4.MarkupType = MarkupElementType.CompleteText;

                    MarkupElement row4 = TableElementBuilder.Row(TableElementBuilder.CellWithMargin(""),
                        TableElementBuilder.Cell(cTitle, "margin-top:2;", "font-weight:bold;"+fFont), 
                        TableElementBuilder.CellWithMargin(""));
                    table4.Children.Add(row4);
                    // Overwritten on every pass, so after the loop the parent node holds the STL
                    // number of the last description, which may be null or empty.
                    perfDescr.StlNumber = d.STLNumber();
					if (perfDescr.StlNumber != null && perfDescr.StlNumber.Length > 0)
					{
						// The catalogue number row appears only when the number is non-empty, and
						// is tagged CtlgNo.
						MarkupElement row5 = TableElementBuilder.Row(TableElementBuilder.CellWithMargin(""), TableElementBuilder.Cell(perfDescr.StlNumber, "margin-top:2;", "font-weight:bold;"+fFont), TableElementBuilder.CellWithMargin(""));
						row5.MarkupType = MarkupElementType.CtlgNo;
						table4.Children.Add(row5);
					}

                    // row4a is the middle cell that collects body elements, and pl and pr are its
                    // margin cells; together they make one row when the cell is closed.
                    MarkupElement row4a = new MarkupElement(ElementType.td);
                    row4a.Style = "margin-top:2;";
                    MarkupElement pl = TableElementBuilder.CellWithMargin("");
                    MarkupElement pr = TableElementBuilder.CellWithMargin("");

                    List<MarkupElement> mes = d.MarkupElements(parentInfo);
                    int lc = 0;
                    // The first element's edit and markup types are the starting point. With no
                    // elements the fallback is NoEdit/Text, the loop is skipped, and only one
                    // empty row is added after it.
                    EditableMarkupElementType et = (mes.Count>0)?mes[0].EditableMarkupTypeRaw:EditableMarkupElementType.NoEdit;
                    MarkupElementType mt = (mes.Count > 0) ? mes[0].MarkupType : MarkupElementType.Text;
                    row4a.EditableMarkupType = et;
                    row4a.MarkupType = mt;
                    // Splits the body into rows and tables. A row is closed when the edit or
                    // markup type changes, at every pbr element, and, once more than 10 elements
                    // have been added since the last split, at the next p or br.
                    foreach (MarkupElement e in mes)
                    {
                        // lc counts elements since the last split and is incremented before the
                        // checks. Example: elements 1 to 10 never split on length; an 11th element
                        // that is a p closes the row, while an 11th text element does not.
                        lc++;
                        bool newRow = false;
                        bool addElement = false;
                        bool addChild = false;
                        EditableMarkupElementType e_et = e.EditableMarkupTypeRaw;
                        MarkupElementType e_mt = e.MarkupType;
                        // The closing cell is stamped with the old types before et and mt switch,
                        // so every row carries the types of the elements it actually holds.
                        if (et != e_et || mt != e_mt)
                        {
                            newRow = true;
                            row4a.EditableMarkupType = et;
                            row4a.MarkupType = mt;
                            et = e_et;
                            mt = e_mt;
                        }
                        // A pbr closes the current row. It is then placed directly under the root,
                        // between two tables, rather than inside a cell: addElement puts it there,
                        // and addChild keeps it out of the cell.
                        if (e.Type == ElementType.pbr)
                        {
                            newRow = true;
                            addChild = true;
                            addElement = true;
                        }
                        else
                        if (lc > 10)
                        {
                            switch (e.Type)
                            {
                                case ElementType.p:
                                    newRow = true;
                                    break;
                                case ElementType.br:
                                    newRow = true;
                                    addChild = true;
                                    break;
                                default:
                                    break;
                            }
                        }

                        if (newRow)
                        {
                            // Closing a row wraps the cell in its margins, adds it to the current
                            // table, adds that table to the root, and then starts a fresh cell and
                            // table. Continuation rows use Cell("") for their side cells instead
                            // of CellWithMargin.
                            MarkupElement rr = TableElementBuilder.Row(pl, row4a, pr);
                            rr.EditableMarkupType = row4a.EditableMarkupTypeRaw;
                            rr.MarkupType = row4a.MarkupType;
                            table4.Children.Add(rr);
                            me.Children.Add(table4);
                            row4a = new MarkupElement(ElementType.td);
                            row4a.EditableMarkupType = et;
                            row4a.MarkupType = mt;
                            pl = TableElementBuilder.Cell("");
                            pr = TableElementBuilder.Cell("");
                            MarkupElement[] cols5 = new MarkupElement[] { TableElementBuilder.TableWidthRow(120,0,100) };
                            table4 = TableElementBuilder.Table(cols5);
                            lc = 0;
                        }
                        if (addElement)
                        {
                            me.Children.Add(e);
                        }
                        if (!addChild)
                        {
                            row4a.Children.Add(e);
                        }
                    }
                    // Flushes the last open cell. This also runs when the cell is empty, for
                    // example straight after a split, which then produces an empty row.
                    MarkupElement ra = TableElementBuilder.Row(pl, row4a, pr);
                    ra.EditableMarkupType = row4a.EditableMarkupTypeRaw;
                    ra.MarkupType = row4a.MarkupType;
                    table4.Children.Add(ra);
                    me.Children.Add(table4);
                    

                    // A description with bidder content becomes an editable bidder complement: BTE
                    // flag, zero prices, no positions and exactly one fillable item.
                    if (d.WantMerge(parentInfo))
                    {
                        example.Type = NodeType.OtherEditable;
                        example.ContainedEditType = ContainsEditableMarkupElementType.ContainsEmptyBidderComplement;
                        example.PosFlags |= DataClass.POS_FLAG_TYPE.BTE;
                        example.OwnPrices = new PositionPrices(0,null);
                        example.OwnFillableItems = 1;
                        example.OwnPositions = 0;
                        // That single fillable item counts as still open unless the generated
                        // markup reports valid content.
                        if (example.Markup.ContentIsValid)
                            example.OwnOpenFillableItems = 0;
                        else
                            example.OwnOpenFillableItems = 1;
                        // Bidder-complement nodes join the group through AddSrc, and all other
                        // nodes through Add.
                        _myBidderComplementTypeGroup.AddSrc(example);
                    }
                    else
                    {
                        _myBidderComplementTypeGroup.Add(example);
                    }
                }
            }
            else
            {
                // A missing Description produces no child nodes, only the summary, detail and
                // W2214 warnings.
                parentInfo.LoadStats.AddWarning("Unvollständige Ausführungsbeschreibung");
                string msg = String.Format("In der Ausführungebeschreibung {0} fehlt das Pflichtelement <Description> (Textorgansation / Langtext).", this.PerfNo ?? "<Nummer unbekannt>");
                parentInfo.LoadStats.AddWarning(msg);
                WinGAEB.LoadStatistics.tMessageSource sourc = new tMessageSource(null, this.ID);
                tMessage mess = new tMessage("W2214", "GAEB_DA_XML.Convert", "GaebXmlData.tgPerfDescr", "UpdateTree", "Warning", "Unvollständige Ausführungsbeschreibung", msg, sourc);
                parentInfo.LoadStats.MessagesAward.AddWarning(mess);
            }
		}
        #endregion
		#region IMerge Members

		/// <summary>
		/// Copies bidder complements from x84 into this object. It runs only when both description
		/// arrays are non-empty and this one has at least as many entries. Matching is by MarkLbl
		/// alone, not by position, and the first complement in this object with that label receives
		/// the data. Example: if x84 has complements "A" and "B" and this object only has "A", then
		/// A is merged and B gives warning W2107.
		/// </summary>
		public void Merge(tgPerfDescr x84, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
		{
			if (this.descriptionField != null && x84.descriptionField != null && 
				this.descriptionField.Length > 0 && x84.descriptionField.Length > 0 &&
				this.descriptionField.Length >= x84.descriptionField.Length)
			{
				foreach (tgDescription d in x84.descriptionField)
				{
					// Only descriptions that want merging, and whose Item1 is a tgCompleteText,
					// are searched on both sides; other kinds are skipped without any warning.
					if (d.WantMerge(null))
					{
						if (d.Item1 != null && d.Item1 is tgCompleteText)
						{
							tgCompleteText ct = d.Item1 as tgCompleteText;
							foreach (object o in ct.DetailTxt)
							{
								if (o is tgTextComplement)
								{
									tgTextComplement tc = o as tgTextComplement;
									if (tc.Kind == tgTextComplementKind.Bidder)
									{
										string mLbl = tc.MarkLbl;
										// done stops both the complement loop and the description
										// loop at the first match, so duplicate labels in this
										// object never receive the data twice.
										bool done = false;
										foreach (tgDescription t in this.descriptionField)
										{
											if (t.WantMerge(null))
											{
												if (t.Item1 != null && t.Item1 is tgCompleteText)
												{
													tgCompleteText cta = t.Item1 as tgCompleteText;
													foreach (object oa in cta.DetailTxt)
													{
														if (oa is tgTextComplement)
														{
															tgTextComplement tca = oa as tgTextComplement;
															if (tca.Kind == tgTextComplementKind.Bidder)
															{
																if (tca.MarkLbl == mLbl)
																{
																	tca.Merge(tc, loadStatistics);
																	done = true;
																	break;
																}
															}
														}
													}
													if (done)
														break;
												}
											}
										}

										// A complement with no match is reported with x84's ID as
										// the source; nothing is added for it.
										if (!done)
										{
											loadStatistics.AddWarning("Zuordnung Textergänzung");
											// The message names the description by PerfNo, or by
											// PerfLbl, or by a placeholder when both are null.
											string msg = String.Format("Die zu importierende Textergänzung {0} zu Ausführungsbeschreibung {1} konnte nicht zugeordnet werden.",
												mLbl, this.PerfNo ?? this.PerfLbl ?? "<Nummer unbekannt>");
											loadStatistics.AddWarning(msg);
											WinGAEB.LoadStatistics.tMessageSource sourc = new tMessageSource(null, x84.ID);
											tMessage mess = new tMessage("W2107", "GAEB_DA_XML.Convert", "GaebXmlData.tgPerfDescr", "Merge(tgPerfDescr x84)", "Warning", "Zuordnung Textergänzung", msg, sourc);
											loadStatistics.MessagesQuote.AddWarning(mess);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false at once unless the line's Ausnr matches PerfNo and there are both
		/// descriptions and complements. Each SingleBidderComplement is matched by its ID against
		/// MarkLbl, using the same first-match search as Merge.
		/// </summary>
		public bool ImportDA90Line(DA90ImportLine line, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
		{
			bool back = false;

			if (this.HasPerfNo(line.Ausnr) && this.Description != null && this.Description.Length > 0 && line.BidderComplement != null && line.BidderComplement.Count > 0)
			{
				foreach (SingleBidderComplement sbc in line.BidderComplement)
				{
					string mLbl = sbc.ID;
					bool done = false;
					foreach (tgDescription t in this.Description)
					{
						if (t.WantMerge(null))
						{
							if (t.Item1 != null && t.Item1 is tgCompleteText)
							{
								tgCompleteText cta = t.Item1 as tgCompleteText;
								foreach (object oa in cta.DetailTxt)
								{
									if (oa is tgTextComplement)
									{
										tgTextComplement tca = oa as tgTextComplement;
										if (tca.Kind == tgTextComplementKind.Bidder)
										{
											if (tca.MarkLbl == mLbl)
											{
												// The results are OR-combined, so the method returns
												// true if any matched complement's import returns
												// true, and a later false cannot reset it.
												back|=tca.ImportDA90Line(sbc);
												done = true;
												break;
											}
										}
									}
								}
								if (done)
									break;
							}
						}
					}

					if (!done)
					{
						loadStatistics.AddWarning("Zuordnung Textergänzung");
						string msg = String.Format("Die zu importierende Textergänzung {0} zu Ausführungsbeschreibung {1} konnte nicht zugeordnet werden.",
							mLbl, this.PerfNo ?? this.PerfLbl ?? "<Nummer unbekannt>");
						loadStatistics.AddWarning(msg);
						// DA90 lines have no XML ID, so the warning source carries the input line
						// number instead.
						WinGAEB.LoadStatistics.tMessageSource sourc = new tMessageSource(null,null);
						sourc.LineNo = line.LineNo;
						tMessage mess = new tMessage("W2107", "GAEB_DA_XML.Convert", "GaebXmlData.tgPerfDescr", "ImportDA90Line", "Warning", "Zuordnung Textergänzung", msg, sourc);
						loadStatistics.MessagesQuote.AddWarning(mess);
					}
				}
			}

			return back;
		}

		/// <summary>
		/// Part of ILineImporter; always returns ImportedDetail.None, so Excel lines never change a
		/// performance description.
		/// </summary>
		public ImportedDetail ImportExcelLine(ExcelImportLine line, bool DA86OpenForEditing)
		{
			ImportedDetail back = ImportedDetail.None;

			return back;
		}

		/// <summary>
		/// Returns a new object holding only the non-null results of each description's
		/// Separate(false), or null when Description is null or no result remains. Only PerfNo and
		/// ID are copied; label, CONo and AlterBidStatus keep their defaults.
		/// </summary>
		public tgPerfDescr Separate()
		{
			tgPerfDescr back = null;

			if (this.Description != null)
			{
				List<tgDescription> descriptions = new List<tgDescription>();
				tgDescription single = null;
				foreach (var d in this.Description)
				{
					single = d.Separate(false);
					if (single != null)
						descriptions.Add(single);
				}
				if (descriptions.Count > 0)
				{
					back = new tgPerfDescr();
					back.PerfNo = this.PerfNo;
					back.ID = this.ID;
					back.Description = descriptions.ToArray();
				}
			}

			return back;
		}

        /// <summary>
        /// Part of the export interface; performance descriptions are deliberately left out of
        /// Excel output.
        /// </summary>
        public void GetExcelExport(ExportOrder toExport, WinGAEB.LoadStatistics.LoadStatistics loadStatistics, ExcelExportData export)
        {
            //Ausführungsbeschreibungen werden nicht exportiert
            return;
        }

        #endregion

		/// <summary>
		/// Folds all descriptions into one tgRemark whose single description starts from a copy of
		/// the first one. The label is inserted as a first short-text line, and then the title is
		/// inserted the same way.
		/// </summary>
		public tgRemark GetReducedXML(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, InfoClass parentInfo)
        {
            tgRemark back = new tgRemark();

            try
            {
				if (this.descriptionField != null && this.descriptionField.Count() > 0)
                {
					tgDescription newTgDescription = new tgDescription(this.descriptionField[0]);

					string title = "Ausführungsbeschreibung " + this.PerfNo;
					
					if (this.PerfLbl != null && this.PerfLbl.Length > 0)
					{
						newTgDescription.AddAsFirstShortTextLine(this.PerfLbl);
					}


					newTgDescription.AddAsFirstShortTextLine(title);

					// Descriptions after the first are appended into that one combined description
					// rather than kept separate.
					for (int i = 1; i < this.descriptionField.Count(); i++)
						newTgDescription.Add(this.descriptionField[i]);

                    back.Description = newTgDescription.GetReducedXML(loadStatistics, title);
                }

				// With ConserveIDs set the ID is kept; otherwise a new award ID is built from
				// "PerfNo." plus the number.
				if(parentInfo.ConserveIDs)
					back.ID = this.ID;
				else
					back.ID = tgGAEB.BuildAwardUniqueID("PerfNo." + this.PerfNo);
				
				// Registered under the original this.ID (or "noID"), not under the ID that may
				// have been rebuilt for back.
				parentInfo.RefIDs.Add(this.ID??"noID",this.PerfNo);
				parentInfo.InverseRefIDs.Add(this.PerfNo, this.ID??"noID");
			}
            catch (Exception ex)
            {
                // Any exception in the block is logged as a fatal error with code E1131, and back
                // is still returned, possibly without Description or ID.
                string msg = StringHelper.Message(ex, 3);
                loadStatistics.AddFatalError(msg);
                WinGAEB.LoadStatistics.tMessageSource sourc = new tMessageSource(parentInfo.OZ, parentInfo.ID);
                tMessage mess = new tMessage("E1131", "GAEB_DA_XML.Convert", "GaebXmlData.tgPerfDescr", "GetReducedXML()", "Error", "Exception", msg, sourc);
                loadStatistics.MessagesAward.AddError(mess);
            }
            return back;
        }

        /// <summary>
        /// Always adds a GAEB 90 node, even when every field is null. Ausnr and Ausbez are set only
        /// when non-null, and every description is exported under the node.
        /// </summary>
        public void GetD83Export(GAEB90ExportLVGruppeNode parent, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            try
            {
                GAEB90ExportAusfuehrungsbeschreibungNode gAusfBeschreibungNode = new GAEB90ExportAusfuehrungsbeschreibungNode();
                parent.AddChild(gAusfBeschreibungNode);

                if (this.PerfNo != null)
                {
                    gAusfBeschreibungNode.Ausnr(this.PerfNo);
                }

                if (this.PerfLbl != null)
                {
                    gAusfBeschreibungNode.Ausbez(this.PerfLbl);
                }

                if (this.Description != null && this.Description.Count() > 0)
                {
                    foreach (tgDescription d in this.Description)
                        d.GetD83Export(gAusfBeschreibungNode, loadStatistics, "Ausführungsbeschreibung: " + PerfNo);
                }
            }
            catch (Exception ex)
            {
                string msg = "Fehler beim Speichern der Ausführungsbeschreibung\"" + PerfNo + "\"[nl]" + StringHelper.Message(ex, 3);
                loadStatistics.AddFatalError(msg);
                WinGAEB.LoadStatistics.tMessageSource sourc = new tMessageSource(null, this.ID);
                tMessage mess = new tMessage("E1132", "GAEB_DA_XML.Convert", "GaebXmlData.tgPerfDescr", "GetD83Export()", "Error", "Exception", msg, sourc);
                loadStatistics.MessagesAward.AddError(mess);
            }
        }

		/// <summary>
		/// Unlike GetD83Export, adds a node only if at least one description wants merging, and
		/// exports only those descriptions.
		/// </summary>
		public void GetD84Export(GAEB90ExportNode parent, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
		{
			try
			{
				bool descr = false;
				if (this.Description != null && this.Description.Count() > 0)
				{
					foreach (tgDescription d in this.Description)
					{
						if (d.WantMerge(null))
						{
							descr = true;
							break;
						}
					}
				}

				if (descr)
				{
					GAEB90ExportAusfuehrungsbeschreibungNode gAusfBeschreibungNode = new GAEB90ExportAusfuehrungsbeschreibungNode();
					parent.AddChild(gAusfBeschreibungNode);

					if (this.PerfNo != null)
					{
						gAusfBeschreibungNode.Ausnr(this.PerfNo);
					}

					if (this.PerfLbl != null)
					{
						gAusfBeschreibungNode.Ausbez(this.PerfLbl);
					}

					if (this.Description != null && this.Description.Count() > 0)
					{
						foreach (tgDescription d in this.Description)
							if (d.WantMerge(null))
								d.GetD84Export(gAusfBeschreibungNode, loadStatistics, "Ausführungsbeschreibung: " + PerfNo);
					}
				}
			}
			catch (Exception ex)
			{
				string msg = "Fehler beim Speichern der Ausführungsbeschreibung\"" + PerfNo + "\"[nl]" + StringHelper.Message(ex, 3);
				loadStatistics.AddFatalError(msg);
				WinGAEB.LoadStatistics.tMessageSource sourc = new tMessageSource(null, this.ID);
				tMessage mess = new tMessage("E1132", "GAEB_DA_XML.Convert", "GaebXmlData.tgPerfDescr", "GetD83Export()", "Error", "Exception", msg, sourc);
				loadStatistics.MessagesAward.AddError(mess);
			}
		}

		/// <summary>
		/// Logs warning W2108 on every call, before anything else. It then combines the non-null
		/// Separate(true) results into one remark, or returns null when the array is null or
		/// nothing remains.
		/// </summary>
		public tgRemark GetReducedX84(WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
			string msg = "Fehler beim Speichern der Ausführungsbeschreibung\"" + PerfNo + "\"[nl]In einer reduzierten X83 darf es keine Ausführungsbeschreibung geben.";
			loadStatistics.AddWarning(msg);
			WinGAEB.LoadStatistics.tMessageSource sourc = new tMessageSource(null, this.ID);
			tMessage mess = new tMessage("W2108", "GAEB_DA_XML.Convert", "GaebXmlData.tgPerfDescr", "GetReducedX84()", "Warning", "Fehler beim Speichern", msg, sourc);
			loadStatistics.MessagesQuote.AddWarning(mess);

            tgRemark back = null;
			if (this.descriptionField != null)
			{
				// Sized for every description but filled in order up to tmpCount, so any unused
				// slots at the end stay null and are never read.
				var tmpDesc = new tgDescription[this.descriptionField.Length];
				int tmpCount = 0;
				foreach (var d in this.descriptionField)
				{
					var single = d.Separate(true);
					if (single != null)
						tmpDesc[tmpCount++] = single;
				}
				if (tmpCount > 0)
				{
					back = new tgRemark();
					var newTgDescription = new tgDescription(tmpDesc[0]);
					for (int i = 1; i < tmpCount; i++)
						newTgDescription.Add(tmpDesc[i]);

					back.Description = newTgDescription.GetReducedXML(loadStatistics, "Ausführungsbeschreibung " + this.PerfNo);
				}
			}

            return back;
        }

        #region public Methods

		#region construction and destruction

		/// <remarks/>
        public tgPerfDescr()
        {
            // All fields start null. AlterBidStatus is Identical with Specified false, so
            // XmlSerializer leaves it out until something sets the flag.
            this.perfNoField = null;
            this.perfLblField = null;
            this.descriptionField = null;
            this.cONoField = null;
            this.alterBidStatusField = tgAlterBidStatus.Identical;
            this.alterBidStatusFieldSpecified = false;
            this.idField = null;
        }
        /// <summary>
        /// Replaces any existing ID with a new unique award ID; the RefIDs entries recorded earlier
        /// are not updated.
        /// </summary>
        public void SetNewId()
        {
            this.idField = tgGAEB.BuildAwardUniqueNewID();
        }

        #endregion

        #region constructors

        /// <summary>
        /// Needs a source node with more than one child. The fields are filled only when the first
        /// child has LineType "41": number and trimmed label from that child, one tgDescription per
        /// child of type Unterknoten, and an ID built from "PerfNo." plus the number. The
        /// parameterless constructor's defaults are not applied here.
        /// </summary>
        public tgPerfDescr(WinGAEB.Baum.GAEB90Node src, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (src != null && src.Children != null && src.Children.Count > 1)
            {
                WinGAEB.Baum.GAEB90Node tmpLesen = src.Children[0];
                if (tmpLesen.LineType == "41")
                {
                    this.perfNoField = tmpLesen.PerfDescrNo();
                    string tmpLbl = tmpLesen.Name();
                    if (tmpLbl != null && tmpLbl.Length > 0)
                    {
                        this.perfLblField = tmpLbl.Trim();
                    }
                    List<tgDescription> tmpD = new List<tgDescription>();
                    foreach (WinGAEB.Baum.GAEB90Node n in src.Children)
                    {
                        if(n.Type==WinGAEB.Baum.TNode.Unterknoten)
                        {
                            tgDescription d1 = new tgDescription(n, loadStatistics);
                            tmpD.Add(d1);
                        }
                    }
                    this.descriptionField = tmpD.ToArray();
                    this.cONoField = null;
                    this.alterBidStatusField = tgAlterBidStatus.Identical;
                    this.alterBidStatusFieldSpecified = false;
                    this.idField = tgGAEB.BuildAwardUniqueID("PerfNo." + this.PerfNo);
                }
                // Marked consumed whenever there are more than one child, even if the first
                // child's type did not match and no field was filled.
                src.Consumed = true;
            }
        }
        #endregion
        #endregion
    }
}
