/*
 * Represents one category level of a GAEB bill of quantities, either a lot or a group, as an
 * XML-serializable node, and carries it through loading, display, merging, import and export. It
 * is built by XmlSerializer or, from a parsed GAEB 90 node, by the second constructor. BuildOZ or
 * UpdateTree then derive the dotted ordinal and its normalized form from the parent's part plus
 * RNoPart. Later lookups, imports and exports read those cached values, so their results depend on
 * one of these having run. Most operations also recurse into the contained tgBoQBody. Totals holds
 * the working prices, while TotalsFromLoaded8x keeps a snapshot of totals as read or imported,
 * which reporting uses.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using WinGAEB.LoadStatistics;
using System.ComponentModel;
using WinGAEB.DataObjects;
using System.Windows;
using WinGAEB.Import;
using WinGAEB;
using GaebXmlX31Data;
using WinGAEB.Tools;
using WinGAEB.Baum;

namespace GaebXmlData
{
	/// <summary>
	/// <para xml:lang="de">
	/// BoQ-Kategorie
	/// Übergeordnete Ebene in der Hierarchie der Leistungsverzeichnisse (Reduzierung, zwischen BoQInfo bzw. BoQBody und BoQCtgy)
	/// </para>
	/// <para xml:lang="en">
	/// BoQ category
	/// </para>
	/// </summary>
	[XmlType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class tgBoQCtgy : IXml2TreeEx, ILineImporter
	{
		private tgMLText lblTxField;
		private tgCPVCode[] cPVCodeField;
		private string cONoField;
		private tgCOStatus cOStatusField;
		private bool cOStatusFieldSpecified;
		private string aLNBGroupNoField;
		private string aLNBSerNoField;
		private tgAccepted acceptedField;
		private bool acceptedFieldSpecified;
		private tgYesNo notApplBoQField;
		private bool notApplBoQFieldSpecified;
		private tgCtlgAssign[] ctlgAssignField;
		private tgBoQBody boQBodyField;
		private tgTotals totalsField;
		/// <summary>
		/// Holds the detached Totals while SaveTotals is in effect; ReSaveTotals moves it back and
		/// clears this field.
		/// </summary>
		private tgTotals totalsBackup;
		private tgAlterBidStatus alterBidStatusField;
		private bool alterBidStatusFieldSpecified;
		private string idField;
		private string rNoPartField;
		private String rLotNoField;
		/// <summary>
		/// Previous RNoPart value, null or empty, kept by SaveLotNo so that ReSaveLotNo can put it
		/// back.
		/// </summary>
		private string tmpNoPartField;
		/// <summary>
		/// True only between SaveLotNo replacing RNoPart with LotNo and the matching ReSaveLotNo;
		/// it guards the restore, so an unmatched ReSaveLotNo leaves RNoPart alone.
		/// </summary>
		private bool lotNoSaved;

		/// <summary>
		/// Counter shared by all instances for fallback IDs; it advances on each read of IdHelper.
		/// </summary>
		static private int _idHelper;
		/// <summary>
		/// Each read yields a new string and advances the counter, e.g. ID_Helper_0 and then
		/// ID_Helper_1; UpdateTree uses it when the category has no ID, so the reference tables
		/// still get a key.
		/// </summary>
		private static string IdHelper
		{
			get
			{
				return string.Format("ID_Helper_{0}", _idHelper++);
			}
		}
		#region IXml2TreeEx Members
		/// <summary>
		/// Full dotted ordinal as written, e.g. 01.02. It is set by UpdateTree, BuildOZ, SetOz or
		/// the GAEB 90 constructor, and read by the lookups and exports.
		/// </summary>
		string _oz;
		/// <summary>
		/// The same ordinal with each segment passed through TrimStartZerosExceptTheLastOne; OZ
		/// lookups and line imports compare against this value, not against _oz.
		/// </summary>
		string _normalizedOz;
		/// <summary>
		/// Ordinal taken verbatim from the first child of a GAEB 90 node. It stays null for
		/// categories not built from GAEB 90, and GetGAEB90Export then falls back to _oz.
		/// </summary>
		string _gaeb90RawOz;
		/// <summary>
		/// Set by UpdateTree to lot for level-2 nodes under a lot-structured top level, and to
		/// standard otherwise; it is passed to the totals markup builders.
		/// </summary>
		tgTotals.TotalType _totalType;
		/// <summary>
		/// Group label for the Excel export. UpdateTree sets it from the lot decision and overrides
		/// it for base and alternative groups, so it stays null until UpdateTree has run.
		/// </summary>
		string _groupType;
		/// <summary>
		/// Group number as GroupNo.SerNo, set only when both ALNB values are present.
		/// </summary>
		string _groupNo;

		/// <summary>
		/// <para xml:lang="de">erstellt den Knoten im Anzeigebaum und ruft die Methode zum Erstellen der untergeordneten Knoten auf</para>
		/// </summary>
		/// <param name="treeNode"></param>
		/// <param name="parentInfo"></param>
		/// <param name="bTrailerExtra"></param>
		/// <param name="bMarkHeader"></param>
		public void UpdateTree(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo, bool bTrailerExtra, bool bMarkHeader)
		{
			// GAEB 90 requests render in a fixed-width font; this style snippet is appended to
			// every cell style built below.
			string fontDef = "";
			if (parentInfo.GaebTypeOfRequest == InfoClass.GAEBType.GAEB90)
				fontDef = "font-family:" + MarkupElement.FIXED_LENGTH_FONT + ";";

			DataClass newClass = new DataClass(parentInfo.VatRateCenter);
			newClass.Type = WinGAEB.NodeType.Node;
			newClass.ContainedEditType = ContainsEditableMarkupElementType.ContainsNoEditableMarkupIsHeader;
			treeNode.AddChild(newClass);
			// Level is read after the node has been attached to treeNode; levels below 4 become
			// categories and deeper ones lot groups.
			newClass.ElementType = (newClass.Level < 4) ? DataElementType.Category : DataElementType.Losgroup;

			string pagebreakText = "";
			string los = "";

			// Reset on every call, so a repeated tree build does not keep a lot type from an
			// earlier pass.
			_totalType = tgTotals.TotalType.standard;

			
			string rNoPartPart = this.RNoPart ?? "";

			// Level-2 nodes under a lot-structured top level are treated as lots. The name then
			// gets a "Los " prefix and a colon after the number, e.g. number 1 and label Name give
			// "Los 1: Name". If RNoPart is empty the lot number is shown instead, and an empty
			// LotNo is filled from RNoPart.
			if ((newClass.Level == 2) && parentInfo.TopLevelAreLots)
			{
				_totalType = tgTotals.TotalType.lot;
				pagebreakText = "Los ";
				los = ":";
				if (rNoPartPart.Length == 0)
				{
					rNoPartPart = this.LotNo ?? "";
				}
				else if (String.IsNullOrEmpty(this.LotNo))
				{
					this.LotNo = rNoPartPart;
				}
				// Totals from Los, when the <Tenderer> of a 8x file creates some new Totals elements for the hierarchie (btw the wrong Award!)
				if (TotalsFromLoaded8x == null && this.Totals != null)
					TotalsFromLoaded8x = new tgTotals(this.Totals);
			}
			newClass.Name = pagebreakText + rNoPartPart + los + " " + (CategoryName ?? "");

			_groupType = _totalType == tgTotals.TotalType.lot ? "LV-Gruppe Los" : "LV-Gruppe Normalgruppe";

			InfoClass nextInfo = new InfoClass(parentInfo, !String.IsNullOrEmpty(this.LotNo));

			// The ordinal joins the parent's part and RNoPart, e.g. parent 01 and RNoPart 02 give
			// 01.02; the normalized form is joined the same way from normalized segments. nextInfo
			// carries both down to the body.
			if (!string.IsNullOrEmpty(this.RNoPart))
			{
				if (nextInfo.OzPart == "")
				{
					nextInfo.OzPart = _oz = this.RNoPart;
					nextInfo.NormalizedOzPart = _normalizedOz = StringHelper.TrimStartZerosExceptTheLastOne(this.RNoPart.Trim());
				}
				else
				{
					nextInfo.OzPart = _oz = nextInfo.OzPart + "." + this.RNoPart;
					nextInfo.NormalizedOzPart = _normalizedOz = nextInfo.NormalizedOzPart + "." + StringHelper.TrimStartZerosExceptTheLastOne(this.RNoPart.Trim());
				}
			}
			else
			{
				// Without RNoPart a lot keeps whatever _oz already holds and raises no message.
				// Any other category gets an empty ordinal plus a warning and an award error. In
				// both cases nextInfo keeps the parent's parts unchanged.
				if (String.IsNullOrEmpty(this.LotNo))
				{
					_oz = "";
					_normalizedOz = "";
					var message = "Fehler im GAEB-Format: LV Teil ohne Ordnungszahl gefunden. Dies kann zu Problemen in der Zuordnung führen!";
					parentInfo.LoadStats.AddWarning(message);
					WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(null, this.ID);
					WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("E1201", "GAEB_DA_XML.Convert", "GaebXmlData.tgRemark", "GetD83Export()", "Error", "LV Teil ohne Ordnungszahl", message, source);
					parentInfo.LoadStats.MessagesAward.AddError(stat);
				}
			}

			newClass.Oz = _oz;

			// For lots at level 2, the first one sets both flags and clears FirstTopLevelItemFlag,
			// and every later lot sets only the first flag. For other level-2 nodes only the very
			// first sets both flags. Both set means a hidden page-break node is inserted; only the
			// first set means a page break inside this node's own markup.
			bool topLevelLotAndFirst  = false;
			bool topLevelLotAndNotFirst = false;
			if ((newClass.Level == 2) && parentInfo.TopLevelAreLots)
			{
				topLevelLotAndFirst = true;
				if (parentInfo.FirstTopLevelItemFlag)
				{
					topLevelLotAndNotFirst = true;
					parentInfo.FirstTopLevelItemFlag = false;
				}
				else
				{
					topLevelLotAndNotFirst = false;
				}
			}
			else if (newClass.Level == 2)
			{
				if(parentInfo.FirstTopLevelItemFlag)
				{
					topLevelLotAndFirst = true;
					topLevelLotAndNotFirst = true;
					parentInfo.FirstTopLevelItemFlag = false;
				}
			}

			if (topLevelLotAndFirst)
			{
				if (topLevelLotAndNotFirst)
				{
					DataClass newClassPageBreak = new DataClass(parentInfo.VatRateCenter);
					newClassPageBreak.Name = "Page Break";
					newClassPageBreak.Visible = false;
					newClassPageBreak.ElementType = DataElementType.Preface;
					// newClass has just been added as the last child, so inserting before the last
					// child places the hidden page break directly in front of this category.
					treeNode.AddChildBeforeLast(newClassPageBreak);
					MarkupElement pageBreakMarkup = new MarkupElement(ElementType.Root);
					newClassPageBreak.Markup = pageBreakMarkup;
					MarkupElement pbr = new MarkupElement(ElementType.pbr);
					pbr.MarkupType = MarkupElementType.CompleteTextUnswitched;
					pageBreakMarkup.Children.Add(pbr);
				}
			}

			MarkupElement markup = new MarkupElement(ElementType.Root);
			newClass.Markup = markup;

			// Later lots carry their page break inside their own markup instead of in a separate
			// node.
			if (topLevelLotAndFirst && (!topLevelLotAndNotFirst))
			{
				MarkupElement pbr = new MarkupElement(ElementType.pbr);
				pbr.MarkupType = MarkupElementType.CompleteText;
				markup.Children.Add(pbr);
			}

			// table holds the ordinal and label rows, table1 the change order and dropped notes,
			// and table2 the bid up/down totals and the group kind. They are added in this order,
			// which fixes the order in which they are displayed.
			MarkupElement table = TableElementBuilder.Table(new MarkupElement[] { 
								TableElementBuilder.TableWidthRow(120,0,100) });
			MarkupElement table1 = TableElementBuilder.Table(new MarkupElement[] { 
								TableElementBuilder.TableWidthRow(200,0,100) });
			MarkupElement table2 = TableElementBuilder.Table(new MarkupElement[] { 
								TableElementBuilder.TableWidthRow(120,0,100) });
			table.Style = "margin-top:5;";
			markup.Children.Add(table);
			markup.Children.Add(table1);
			markup.Children.Add(table2);
			// Only in the UpDownBid state does a flagged category mark its subtree through
			// nextInfo; that mark decides the editable totals below.
			if (WinGAEB.WinGAEBGlobals.CurrentState == WinGAEB.State.UpDownBid)
			{
				if (this.BidUpDownReqSpecified)
					nextInfo.PartOfUpDownBoqCtgy = true;
			}

			List<String> lFullCategoryNames = this.FullCategoryName(parentInfo.LoadStats);
			newClass.ShortTextString = StringHelper.StringListFusion(lFullCategoryNames);

			// The first label line sits beside the ordinal, or beside the lot number for a
			// top-level lot without ordinal. Further lines get an empty first cell and are marked
			// as multi-line outline text. With no label lines only the ordinal is shown.
			if (lFullCategoryNames != null && lFullCategoryNames.Count > 0)
			{
				bool first = true;
				foreach (string lFullCategoryName in lFullCategoryNames)
				{
					if (first)
					{
						string nextOz = (string.IsNullOrEmpty(_oz) ? "" : _oz);
						if (newClass.Level == 2 && parentInfo.TopLevelAreLots && nextOz.Length == 0)
							nextOz = this.LotNo ?? "";
						first = false;
						MarkupElement row = TableElementBuilder.Row(TableElementBuilder.Cell(pagebreakText + nextOz, null, "font-weight:bold;" + fontDef),
                                                            TableElementBuilder.Cell(lFullCategoryName, null, "font-weight:bold;" + fontDef),
                                                            TableElementBuilder.Cell(""));
						table.Children.Add(row);
					}
					else
					{
						MarkupElement row = TableElementBuilder.Row(TableElementBuilder.Cell(""), 
                                                                TableElementBuilder.Cell(lFullCategoryName, null, "font-weight:bold;" + fontDef), 
                                                            TableElementBuilder.Cell(""));
						row.MarkupType = MarkupElementType.OutlineTextMulti;
						table.Children.Add(row);
					}
				}
			}
			else
			{
				MarkupElement row = TableElementBuilder.Row(TableElementBuilder.Cell(_oz, null, "font-weight:bold;" + fontDef),
                                                            TableElementBuilder.Cell(""), 
                                                            TableElementBuilder.Cell(""));
				table.Children.Add(row);
			}

			// BoQCtgy::CONo is a Change Order number!!!!
			if (!String.IsNullOrEmpty(this.CONo))
			{
				MarkupElement row = null;

				// A change order number adds a warning, an info message and a row in table1. The
				// status is appended, translated to German, only when COStatusSpecified is set.
				var message = $"Gliederung {_oz} ist als Nachtrag gekennzeichnet";

				parentInfo.LoadStats.AddWarning(message);
				WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
				WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("I3033", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Information", "Gliederung als Nachtrag gekennzeichnet", message, source);
				parentInfo.LoadStats.MessagesAward.AddInfo(stat);

				if (this.COStatusSpecified)
					row = TableElementBuilder.Cell($"Nachtrag {this.CONo}, Status {WinGAEB.EnumConverter.GermanTranslation(COStatusEnum)}", "margin-top:2;", fontDef);
				else
					row = TableElementBuilder.Cell($"Nachtrag {this.CONo}", "margin-top:2;", fontDef);

                MarkupElement tableRow = TableElementBuilder.Row(row, TableElementBuilder.CellWithMargin(""), 
                                                            TableElementBuilder.CellWithMargin(""));
				tableRow.MarkupType = MarkupElementType.ItemType;
				table1.Children.Add(tableRow);
			}

			// The dropped status counts only when it is both specified and Yes; the constructor
			// default of Yes alone does not trigger it.
			if (this.NotApplBoQSpecified && this.NotApplBoQ == tgYesNo.Yes)
			{
				var message = $"Gliederung {_oz} ist als entfällt gekennzeichnet";

				parentInfo.LoadStats.AddWarning(message);
				WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
				WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("I3035", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "UpdateTree()", "Information", "Gliederung entfällt ", message, source);
				parentInfo.LoadStats.MessagesAward.AddInfo(stat);

				MarkupElement row = TableElementBuilder.Cell("Gliederung entfällt", "margin-top:2;", fontDef);
                MarkupElement tableRow = TableElementBuilder.Row(row, TableElementBuilder.CellWithMargin(""), 
                                                            TableElementBuilder.CellWithMargin(""));
				tableRow.MarkupType = MarkupElementType.ItemType;
				table1.Children.Add(tableRow);
			}

			// Ensures that Totals exists for the bid up/down markup and the footer below, so a
			// category without totals still gets a footer.
			if (this.Totals == null)
				this.Totals = new tgTotals();

			// Only lots inside an up/down-bid subtree get editable totals. The node then counts as
			// one fillable item, which stays open until its markup content is valid.
			if (nextInfo.PartOfUpDownBoqCtgy)
			{
				if (_totalType == tgTotals.TotalType.lot)
				{
					bool bAddToParent = true;
					table2.Children.AddRange(this.Totals.MarkupElementsBidUpDown(newClass, nextInfo, _totalType, "", fontDef, bAddToParent));
					newClass.ContainedEditType = ContainsEditableMarkupElementType.ContainsEmptyPrice;
					newClass.OwnFillableItems = 1;
					// Bugfix, 15.12.2014, error preventing to control each price entered
					newClass.OwnOpenFillableItems = newClass.Markup.ContentIsValid ? 0 : 1;
				}
			}

			// Both ALNB numbers are required. SerNo "0" marks the base group and any other value
			// an alternative; e.g. GroupNo 3 and SerNo 2 give "Alternativgruppe 3.2 zu 3.0" and
			// flag the subtree as alternative through nextInfo.
			if (!String.IsNullOrEmpty(this.ALNBGroupNo) && !String.IsNullOrEmpty(this.ALNBSerNo))
			{
				string row1 = null;
				if (this.ALNBSerNo == "0")
				{
					row1 = $"Grundgruppe {this.ALNBGroupNo}.{this.ALNBSerNo}";
					_groupType = "LV-Gruppe Grundgruppe";
					_groupNo = $"{this.ALNBGroupNo}.{this.ALNBSerNo}";
				}
				else
				{
					row1 = $"Alternativgruppe {this.ALNBGroupNo}.{this.ALNBSerNo} zu {this.ALNBGroupNo}.0";
					_groupType = "LV-Gruppe Alternativgruppe";
					_groupNo = $"{this.ALNBGroupNo}.{this.ALNBSerNo}";

					var message = $"Die LV-Gruppe {_oz} ist eine Alternativgruppe";
					WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
					WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("I3022", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "UpdateTree", "Info", "Alternativgruppe", message, source);
					parentInfo.LoadStats.MessagesAward.AddInfo(stat);

					nextInfo.PartOfAlternativeBoqCtgy = true;
				}

				MarkupElement row = TableElementBuilder.Cell(row1, "margin-top:2;", fontDef);
                MarkupElement tableRow = TableElementBuilder.Row(row, TableElementBuilder.CellWithMargin(""), 
                                                            TableElementBuilder.CellWithMargin(""));
				tableRow.MarkupType = MarkupElementType.ItemType;
				table2.Children.Add(tableRow);
			}

			// The body's nodes are built under newClass before the footer markup is created and
			// before the ID is registered.
			if (this.BoQBody != null)
				this.BoQBody.UpdateTree(newClass, nextInfo, bTrailerExtra, bMarkHeader);
			MarkupElement footerMarkup = new MarkupElement(ElementType.Root);
			newClass.FooterMarkup = footerMarkup;
			footerMarkup.Children.AddRange(this.Totals.MarkupElements(newClass, nextInfo, null, _totalType));

			// A missing ID gets a generated one, which is stored on the object, so later calls
			// reuse it.
			if (String.IsNullOrEmpty(this.ID))
				this.ID = IdHelper;

			// The three registrations are keyed by ID. Any exception is swallowed, so a failing
			// Add skips the remaining registrations while the tree build continues.
			try
			{
				parentInfo.RefIDPositionPrices.Add(this.ID, newClass.OwnPrices);
				parentInfo.RefIDPositionOZs.Add(this.ID, _oz);
				parentInfo.RefIDPositionShortTexts.Add(this.ID, newClass.ShortTextString);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// <para xml:lang="de">erstellt die Knoten des Nachlaufs im Anzeigebaum</para>
		/// </summary>
		/// <param name="treeNode"></param>
		/// <param name="parentInfo"></param>
		public void UpdateTreeTrailer(WinGAEB.DataClass treeNode, InfoClass parentInfo)
		{
			// Without a body no trailer nodes are created.
			if (this.BoQBody != null)
				this.BoQBody.UpdateTreeTrailer(treeNode, parentInfo);
		}

		/// <summary>
		/// <para xml:lang="de">gibt true, wenn untergeordnete Knoten Leistungsbeschreibungsinhalte enthalten</para>
		/// </summary>
		/// <returns></returns>
		public bool HasTrailer()
		{
			// False when there is no body.
			bool result = false;
			if (this.BoQBody != null)
				result = this.BoQBody.HasTrailer();
			return result;
		}

		/// <summary>
		/// <para xml:lang="de">übernimmt die Angaben vom neuen Knoten in den aktuellen</para>
		/// </summary>
		/// <param name="x84"></param>
		/// <param name="loadStatistics"></param>
		public void Merge(tgBoQCtgy x84, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
		{
			// Bodies merge only when both sides have one. Incoming totals replace the current ones
			// as a copy and also become the loaded snapshot; without incoming totals both stay as
			// they were.
			if (this.boQBodyField != null && x84.boQBodyField != null)
				this.boQBodyField.Merge(x84.boQBodyField, loadStatistics);

			if (x84.Totals != null)
			{
				this.Totals = new tgTotals(x84.Totals);
				TotalsFromLoaded8x = new tgTotals(Totals);
			}
		}

		public void MergeQuantities(tgBoQCtgy x86, LoadStatistics loadStatistics)
		{
			// Only quantities in the body are merged; the totals and ID of this category stay
			// untouched.
			if (this.boQBodyField != null && x86.boQBodyField != null)
				this.boQBodyField.MergeQuantities(x86.boQBodyField, loadStatistics);
		}

		public void MergeOrders(tgBoQCtgy x86original, LoadStatistics loadStatistics)
		{
			// Marks this category as matched. UntouchedItemsWarning later reports categories where
			// this flag is still false after MarkItemsAsUntouched has cleared it.
			this.HasBeenTouched = true;

			if (this.BoQBody != null && x86original.BoQBody != null)
				this.BoQBody.MergeOrders(x86original.BoQBody, loadStatistics);

			// IDs conserved if matching
			this.ID = x86original.ID;
		}

		/// <summary>
		/// <para xml:lang="de">erstellt ein neues Element aus den für GAEB X86 verwendeten Elementen des aktuellen Elements</para>
		/// </summary>
		/// <returns></returns>
		public tgBoQCtgy GetX86Bill()
		{
			// Copies the header fields and asks the body for its X86 form. If there is no body, or
			// the body yields null, the whole category is dropped and null is returned. CPV codes
			// are not carried over.
			tgBoQCtgy newElement = new tgBoQCtgy();
			newElement.lblTxField = new tgMLText(lblTxField);
			newElement.cONoField = this.cONoField;
			newElement.cOStatusField = this.cOStatusField;
			newElement.cOStatusFieldSpecified = this.cOStatusFieldSpecified;
			newElement.aLNBGroupNoField = this.aLNBGroupNoField;
			newElement.aLNBSerNoField = this.aLNBSerNoField;
			newElement.acceptedField = this.acceptedField;
			newElement.acceptedFieldSpecified = this.acceptedFieldSpecified;
			newElement.notApplBoQField = this.notApplBoQField;
			newElement.notApplBoQFieldSpecified = this.notApplBoQFieldSpecified;
			// The array is assigned by reference, so the new element and this one share the same
			// catalog assignment array.
			newElement.ctlgAssignField = this.ctlgAssignField;
			// BoqBodyField enthaelt die wesentliche Info/den Daten des BoQCtgys.
			tgBoQBody myBoQBodyField = null;
			if (this.boQBodyField != null)
				myBoQBodyField = this.boQBodyField.GetX86Bill();

			if (myBoQBodyField != null)
			{
				newElement.boQBodyField = myBoQBodyField;
				if (this.totalsField != null)
					newElement.totalsField = new tgTotals(totalsField);
				newElement.alterBidStatusField = this.alterBidStatusField;
				newElement.alterBidStatusFieldSpecified = this.alterBidStatusFieldSpecified;
				newElement.idField = this.idField;
				newElement.rNoPartField = this.rNoPartField;
			}
			else
			{
				newElement = null;
			}
			return newElement;
		}

		/// <summary>
		/// <para xml:lang="de">erstellt ein neues Element aus den für GAEB X83 verwendeten Elementen des aktuellen Elements</para>
		/// </summary>
		/// <returns></returns>
		public tgBoQCtgy Separate(bool reduced, LoadStatistics loadStatistics)
		{
			// Unlike GetX86Bill this always returns an element. Only the body, a copy of the
			// totals, the ID and RNoPart are carried over, and every Specified flag stays false,
			// so the optional enum values are left out when serialized.
			tgBoQCtgy newElement = new tgBoQCtgy();
			newElement.cOStatusFieldSpecified = false;
			newElement.acceptedFieldSpecified = false;
			newElement.notApplBoQFieldSpecified = false;
			if (this.boQBodyField != null)
				newElement.boQBodyField = (this.boQBodyField.Separate(reduced, loadStatistics));
			if (this.totalsField != null)
				newElement.totalsField = new tgTotals(this.totalsField);
			newElement.alterBidStatusFieldSpecified = false;
			if (this.idField != null)
				newElement.idField = this.idField;
			if (this.rNoPartField != null)
				newElement.rNoPartField = this.rNoPartField;
			return newElement;
		}

		public void GetExcelExport(WinGAEB.ExportOrder toExport, WinGAEB.LoadStatistics.LoadStatistics loadStatistics, ExcelExportData export)
		{
			// Writes one summary line for this category before the body's lines, so the export
			// lists a category ahead of its contents. _groupType and _groupNo are only set by
			// UpdateTree.
			ExcelExportLine newLine = new ExcelExportLine();

			newLine.OZ = "OZ  " + this._oz;
			newLine.Descr = this._groupType;
			newLine.GroupNo = this._groupNo;

			List<string> fullCategoryName = this.FullCategoryName(loadStatistics);
			if (fullCategoryName != null && fullCategoryName.Count > 0)
			{
				newLine.Text = fullCategoryName[0];
			}

			if (this.Totals != null)
			{
				// The format ###0.00# gives two to three decimals without grouping, e.g. 1234.5
				// becomes 1234.50 and 1.2344 becomes 1.234; the decimal separator follows the
				// current culture.
				newLine.SumPrice = string.Format("{0:###0.00#}", this.Totals.Total);
				newLine.SumPriceDiscounted = string.Format("{0:###0.00#}", this.Totals.TotAfterDisc);
				if (this.Totals.DiscountPcntSpecified)
					newLine.DiscountRelative = string.Format("{0:###0.00#}", this.Totals.DiscountPcnt);
				if (this.Totals.DiscountAmtSpecified)
					newLine.DiscountAbsolute = string.Format("{0:###0.00#}", this.Totals.DiscountAmt);
			}

			export.Add(newLine);

			// A category without a body still gets its line, plus a W2110 warning.
			if (this.BoQBody != null)
			{
				this.BoQBody.GetExcelExport(toExport, loadStatistics, export);
			}
			else
			{
				var message = string.Format("LV Teil {0} enthält keine Positionen", _oz);
				WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
				WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2110", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetExcelExport", "Warning", "LV Teil enthält keine Positionen", message, source);
				loadStatistics.AddWarning(message);
				loadStatistics.MessagesAward.AddWarning(stat);
			}
		}
		#endregion

		#region Export Interface Methods

		/// <summary>
		/// When both a lot number and los are given, only the lot numbers are compared. Otherwise
		/// each segment of _oz is compared, after zero trimming, with the segment of oz at the same
		/// position, and all of them must match. For example, _oz 1.2 matches oz 1.2.5, but _oz
		/// 1.2.5 against oz 1.2 fails because the third segment has no counterpart. An empty _oz
		/// yields false.
		/// </summary>
		public bool ContainsOz(string oz, string los)
		{
			bool result = false;
			try
			{
				if ((LotNo != null) && (los != null))
				{
					if (los == LotNo)
						result = true;
					else
						result = false;
				}
				else
				{
					// An empty oz falls back to the lot number, so a lot can be matched by its
					// number as ordinal.
					if (String.IsNullOrEmpty(oz) && !String.IsNullOrEmpty(los))
						oz = los;

					string[] items = _oz.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
					string[] ozs = oz.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

					int idx = 0;
					foreach (string item in items)
					{
						if (idx < ozs.Length)
						{
							string other = ozs[idx];
							// Bugfix on 3 October 2012 - First characters of a segment are zeros
							if (StringHelper.TrimStartZerosExceptTheLastOne(item.TrimStart()) == StringHelper.TrimStartZerosExceptTheLastOne(other.TrimStart()))
							{
								result = true;
							}
							else
							{
								result = false;
								break;
							}
						}
						else
						{
							result = false;
						}
						++idx;
					}
				}
			}
			catch (Exception ex)
			{
				result = false;
				WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgBoQCtgy::ContainsOz()", ex);
			}
			return result;
		}

		public string GetOz()
		{
			return _oz;
		}

		public string GetNormalizedOz()
		{
			return _normalizedOz;
		}

		/// <summary>
		/// Only the display ordinal changes; the normalized ordinal used by lookups and imports
		/// stays as it was.
		/// </summary>
		public void SetOz(string oz)
		{
			_oz = oz;
		}

		/// <summary>
		/// oz is compared with the normalized ordinal as given, so callers pass it already
		/// normalized. A matching lot with an empty oz returns this category. Otherwise the search
		/// continues in the body, and null comes back when nothing matches or there is no body.
		/// </summary>
		public ILineImporter GetObjectByOZ(string oz, string los)
		{
			ILineImporter result = null;

			if ((LotNo != null) && (los == LotNo))
			{
				if (oz == null || oz.Trim() == "")
				{
					result = this;
					return result;
				}
			}

			if (_normalizedOz == oz)
			{
				result = this;
			}
			else
			{
				if (this.BoQBody != null)
					result = this.BoQBody.GetObjectByOZ(oz, los);
			}
			return result;
		}

		public ILineImporter GetObjectByBidderComplementID(DA90ImportLine line)
		{
			// The category itself is never returned here; only the body is searched.
			ILineImporter result = null;

			if (this.boQBodyField != null)
				result = this.boQBodyField.GetObjectByBidderComplementID(line);

			return result;
		}

		public ILineImporter GetObjectByPerfDescID(DA90ImportLine line)
		{
			// As with the bidder complement lookup, only the body is searched.
			ILineImporter result = null;

			if (this.BoQBody != null)
				result = this.BoQBody.GetObjectByPerfDescID(line);

			return result;
		}
		#endregion

		/// <summary>
		/// <para xml:lang="de">berechnet anhand der untergeordneten Informationen die Ordnungszahl aller untergeordneten Knoten</para>
		/// </summary>
		/// <param name="loadStatistics"></param>
		/// <param name="ozPart">OZ, wie bisher bestimmt</param>
		/// <param name="normalizedOzPart"></param>
		/// <returns>Nummer des nächsten Knoten</returns>
		public int BuildOZ(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, string ozPart, string normalizedOzPart)
		{
			// A body reported as unnecessary is replaced by its grandchild body, which removes one
			// level, and warning W2180 is logged. The ordinal then follows the same joining rule
			// as in UpdateTree; without RNoPart the parent's parts are inherited unchanged. The
			// return value is whatever the body's BuildOZ returns, or 0 without a body.
			int number = 0;
			if (this.BoQBody != null && this.BoQBody.IsUnnecessary())
			{
				tgBoQBody myBoqBody = this.BoQBody.GetGrandchild();
				this.BoQBody = myBoqBody;
				string message = string.Format("Fehler im GAEB-Format: Gliederungsstufe <BoQCtgy> ist unvollständig. Sie wird beim Laden übersprungen.");
				loadStatistics.AddWarning(message);
				WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(string.IsNullOrEmpty(ozPart) ? this.RNoPart : ozPart + "." + this.RNoPart);
				WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2180", "GaebXmlData", "GaebXmlData.tgBoQCtgy", "BuildOZ()", "Warning", "OZ Teil fehlt", message, source);
				loadStatistics.MessagesQuote.AddWarning(stat);
			}

			if (this.RNoPart != null)
			{
				if (ozPart == "")
				{
					_oz = ozPart = this.RNoPart;
					_normalizedOz = normalizedOzPart = StringHelper.TrimStartZerosExceptTheLastOne(this.RNoPart.Trim());
				}
				else
				{
					_oz = ozPart = ozPart + "." + this.RNoPart;
					_normalizedOz = normalizedOzPart = normalizedOzPart + "." + StringHelper.TrimStartZerosExceptTheLastOne(this.RNoPart.Trim());
				}
			}
			else
			{
				_oz = ozPart ?? "";
				_normalizedOz = normalizedOzPart ?? "";
				string message = string.Format("Fehler im GAEB-Format: Gliederungsstufe <BoQCtgy> ist unvollständig. Das Laden der Angebotsdaten ist ggf. nicht vollständig möglich.");
				loadStatistics.AddWarning(message);
				WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
				WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2180", "GaebXmlData", "GaebXmlData.tgBoQCtgy", "BuildOZ()", "Warning", "OZ Teil fehlt", message, source);
				loadStatistics.MessagesQuote.AddWarning(stat);
			}

			if (this.BoQBody != null)
				number = this.BoQBody.BuildOZ(loadStatistics, _oz, _normalizedOz);
			return number;
		}

		public void SetNewIds()
		{
			// Replaces the ID of this category and, through the body, of everything below it.
			this.SetNewId();
			if (this.BoQBody != null)
				this.BoQBody.SetNewIds();
		}


		public void SetNewId()
		{
			this.idField = tgGAEB.BuildAwardUniqueNewID();
		}

		/// <summary>
		/// <para xml:lang="de">erstellt ein neues Element aus den für GAEB 90 verwendeten Elementen des aktuellen Elements</para>
		/// </summary>
		/// <param name="parent"></param>
		public void GetGAEB90Export(GAEB90ExportNode parent, LoadStatistics loadStatistics, ExportHelper ExportHelper)
		{
			// Lot totals produce a lot node and anything else a group node. The node is attached
			// to parent before it is filled, so it stays in the tree even if a later step throws.
			try
			{
				GAEB90ExportLVGruppeNode node = null;
				if (Totals != null && Totals.MyType == tgTotals.TotalType.lot)
				{
					node = new GAEB90ExportLosNode();
				}
				else
				{
					node = new GAEB90ExportLVGruppeNode();
				}
				parent.AddChild(node);

				// The raw GAEB 90 ordinal is reused verbatim when this category came from GAEB 90;
				// otherwise the XML ordinal is handed over through GaebXmlOz.
				if (_gaeb90RawOz != null)
					node.OZ = _gaeb90RawOz;
				else
					node.GaebXmlOz = this._oz;
				// Prices are written only for data phases 85 and 86, or for 83 when bid up/down is
				// active.
				if ((ExportHelper.DP == "83" && ExportHelper.BidUpDown) || ExportHelper.DP == "85" || ExportHelper.DP == "86")
				{
					if (Totals != null)
					{
						// Twelve digits of cents allow at most 9999999999.99. For example, 1234.56
						// becomes 123456 cents and is written as 000000123456. The cast cuts
						// fractional cents, so 1.005 gives 100, and a null Total is written as
						// twelve zeros.
						if ((Totals.Total ?? 0) > 9999999999.99m)
						{
							loadStatistics.AddWarning("Gesamtpreis zu groß");
							var message = string.Format("Der Gesamtpreis des LV Teiles {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.Total);
							loadStatistics.AddWarning(message);
							WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
							WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2111", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Gesamtpreis zu groß", message, source);
							loadStatistics.MessagesAward.AddWarning(stat);
						}
						else
						{
							var help = (Totals.Total ?? 0) * 100;
							long htmp = (long)help;
							node.SumPrice = string.Format("{0:D12}", htmp);
						}
					}

					// Gross totals are written only for lot nodes and only when specified;
					// negative values are rejected as well as oversized ones.
					if (node is GAEB90ExportLosNode)
					{
						GAEB90ExportLosNode losNode = node as GAEB90ExportLosNode;
						if (Totals != null && Totals.TotalGrossSpecified)
						{
							if (Totals.TotalGross > 9999999999.99m)
							{
								loadStatistics.AddWarning("Gesamtpreis zu groß");
								var message = string.Format("Der Gesamtpreis des Loses {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.TotalGross);
								WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
								WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2112", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Gesamtpreis zu groß", message, source);
								loadStatistics.AddWarning(message);
							}
							else if (Totals.TotalGross < 0)
							{
								loadStatistics.AddWarning("Gesamtpreis zu klein");
								var message = string.Format("Der Gesamtpreis des Loses {0} von {1} ist zu klein für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.TotalGross);
								WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
								WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2113", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Gesamtpreis zu klein", message, source);
								loadStatistics.AddWarning(message);
							}
							else
							{
								var help = Totals.TotalGross * 100;
								long htmp = (long)help;
								losNode.SumPriceGross = string.Format("{0:D12}", htmp);
							}
						}
					}
					if (Totals != null)
					{
						if (Totals.DiscountPcntSpecified)
						{
							if (Totals.DiscountPcnt > 99.9999999m)
							{
								loadStatistics.AddWarning("Rabatt zu groß");
								var message = string.Format("Der Rabatt des LV Teiles {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.DiscountPcnt);
								WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
								WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2114", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Rabatt zu groß", message, source);
								loadStatistics.AddWarning(message);
							}
							else
							{
								// The percentage is stored as a remaining factor with six
								// decimals: 5 percent gives (100 - 5) / 100 = 0.95, times 1000000
								// = 950000, written as 0950000.
								var help = (100m - Totals.DiscountPcnt) / 100;
								help = help * 1000000m;
								long htmp = (long)help;
								node.DiscountPercent = string.Format("{0:D7}", htmp);
							}
						}
					}
					if (Totals != null)
					{
						if (Totals.DiscountAmtSpecified)
						{
							if (Totals.DiscountAmt > 9999999999.99m)
							{
								loadStatistics.AddWarning("Rabatt zu groß");
								var message = string.Format("Der Rabatt des LV Teiles {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.DiscountAmt);
								WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
								WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2115", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Rabatt zu groß", message, source);
								loadStatistics.AddWarning(message);
							}
							else
							{
								// Same cent encoding as the total: 250.5 becomes 25050, written as
								// 000000025050.
								var help = Totals.DiscountAmt * 100;
								long htmp = (long)help;
								node.DiscountAmount = string.Format("{0:D12}", htmp);
							}
						}
					}
				}
				if (this.LblTx != null)
				{
					var lines = this.LblTx.Strings();
					if (lines != null)
					{
						// Lot nodes get the label lines fused into one text. Group nodes get the
						// lines rewrapped to 40 characters and receive at most nine short text
						// lines; further lines are dropped.
						if (node is GAEB90ExportLosNode)
						{
							GAEB90ExportLosNode losNode = node as GAEB90ExportLosNode;
							losNode.Text = StringHelper.StringListFusion(lines, true, false);
						}
						else
						{
							var help_lines = StringHelper.StringListConversion(lines, 40, loadStatistics);
							// i counts the lines added so far; the break after the ninth line
							// stops the loop.
							int i = 1;
							foreach (var line in help_lines)
							{
								node.AddShortTextLine(line);
								if (i == 9)
									break;
								++i;
							}

						}
					}
				}
				if (this.boQBodyField != null)
				{
					this.boQBodyField.GetGAEB90Export(node, loadStatistics, ExportHelper);
				}
				else
				{
					var message = string.Format("LV Teil {0} enthält keine Positionen", _oz);
					WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
					WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2116", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "LV Teil enthält keine Positionen", message, source);
					loadStatistics.AddWarning(message);
				}
			}
			catch (Exception e)
			{
				// Any exception ends the export of this category. The message names the ordinal,
				// or the raw one if _oz is null, and is logged both as a fatal error and as an
				// award error.
				string message = "Fehler beim Konvertieren der LV Gruppe\"" + (_oz ?? _gaeb90RawOz) + "\"[nl]" + StringHelper.Message(e, 3);
				loadStatistics.AddFatalError(message);
				WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
				WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("E1136", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export()", "Error", "Exception", message, source);
				loadStatistics.MessagesAward.AddError(stat);
			}
		}

		public void GetD84Export(GAEB90ExportNode parent, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
		{
			try
			{
				// Uses the same node choice and value encoding as GetGAEB90Export, but the raw
				// GAEB 90 ordinal is always used and totals are written regardless of data phase.
				GAEB90ExportLVGruppeNode node = null;
				if (Totals != null && Totals.MyType == tgTotals.TotalType.lot)
				{
					node = new GAEB90ExportLosNode();
				}
				else
				{
					node = new GAEB90ExportLVGruppeNode();
				}
				parent.AddChild(node);

				node.OZ = _gaeb90RawOz;
				if (Totals != null)
				{
					if ((Totals.Total ?? 0) > 9999999999.99m)
					{
						loadStatistics.AddWarning("Gesamtpreis zu groß");
						var message = string.Format("Der Gesamtpreis des LV Teiles {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.Total);
						WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
						WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2117", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Gesamtpreis zu groß", message, source);
						loadStatistics.AddWarning(message);
					}
					else
					{
						var help = (Totals.Total ?? 0) * 100;
						long htmp = (long)help;
						node.SumPrice = string.Format("{0:D12}", htmp);
					}
				}
				if (node is GAEB90ExportLosNode)
				{
					var losNode = node as GAEB90ExportLosNode;
					if (Totals != null && Totals.TotalGrossSpecified)
					{
						if (Totals.TotalGross > 9999999999.99m)
						{
							loadStatistics.AddWarning("Gesamtpreis zu groß");
							var message = string.Format("Der Gesamtpreis des Loses {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.TotalGross);
							WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
							WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2118", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Gesamtpreis zu groß", message, source);
							loadStatistics.AddWarning(message);
						}
						else if (Totals.TotalGross < 0)
						{
							loadStatistics.AddWarning("Gesamtpreis zu klein");
							var message = string.Format("Der Gesamtpreis des Loses {0} von {1} ist zu klein für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.TotalGross);
							WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
							WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2119", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Gesamtpreis zu klein", message, source);
							loadStatistics.AddWarning(message);
						}
						else
						{
							var help = Totals.TotalGross * 100;
							long htmp = (long)help;
							losNode.SumPriceGross = string.Format("{0:D12}", htmp);
						}
					}
					// Only lot nodes get the label here; group nodes get no short text in this
					// export.
					if (this.LblTx != null)
						losNode.Text = StringHelper.StringListFusion(this.LblTx.Strings());
				}
				if (Totals != null)
				{
					if (Totals.DiscountPcntSpecified)
					{
						if (Totals.DiscountPcnt > 99.9999999m)
						{
							loadStatistics.AddWarning("Rabatt zu groß");
							var message = string.Format("Der Rabatt des LV Teiles {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.DiscountPcnt);
							WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
							WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2120", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Rabatt zu groß", message, source);
							loadStatistics.AddWarning(message);
						}
						else
						{
							var help = (100m - Totals.DiscountPcnt) / 100;
							help = help * 1000000m;
							long htmp = (long)help;
							node.DiscountPercent = string.Format("{0:D7}", htmp);
						}
					}
				}
				if (Totals != null)
				{
					if (Totals.DiscountAmtSpecified)
					{
						if (Totals.DiscountAmt > 9999999999.99m)
						{
							loadStatistics.AddWarning("Rabatt zu groß");
							var message = string.Format("Der Rabatt des LV Teiles {0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, Totals.DiscountAmt);
							WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
							WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2121", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "Rabatt zu groß", message, source);
							loadStatistics.AddWarning(message);
						}
						else
						{
							var help = Totals.DiscountAmt * 100;
							long htmp = (long)help;
							node.DiscountAmount = string.Format("{0:D12}", htmp);
						}
					}
				}
				// The body is exported only when it has at least one item; an empty or missing
				// body gets warning W2122 instead.
				if ((boQBodyField != null) && (boQBodyField.Items != null) && (boQBodyField.Items.Length > 0))
				{
					boQBodyField.GetD84Export(node, loadStatistics);
				}
				else
				{
					var message = string.Format("LV Teil {0} enthält keine Positionen", _oz);
					loadStatistics.AddWarning(message);
					WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
					WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("W2122", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Warning", "LV Teil enthält keine Positionen", message, source);
					loadStatistics.MessagesAward.AddWarning(stat);
				}
			}
			catch (Exception e)
			{
				loadStatistics.AddFatalError("Exception");
				// The message names the raw GAEB 90 ordinal, which is null for categories not
				// built from GAEB 90.
				string message = "Fehler beim Speichern der LV Gruppe\"" + _gaeb90RawOz + "\"[nl]" + StringHelper.Message(e, 3);
				WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(_oz);
				WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("E1137", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQCtgy", "GetGAEB90Export", "Error", "Exception", message, source);
				loadStatistics.AddFatalError(message);
			}
		}
		#region Import Interface Methods

		public ImportedDetail ImportExcelLine(ExcelImportLine line, bool DA86OpenForEditing)
		{
			ImportedDetail detail = ImportedDetail.None;

			// A line matches only when its cleaned ordinal equals the normalized ordinal. Nothing
			// is imported while a DA86 file is open for editing, or when there are no totals.
			if (this._normalizedOz == line.CleanedOZ)
			{
				if (!DA86OpenForEditing && this.Totals != null)
				{
					if (!string.IsNullOrEmpty(line.DiscountPercent))
					{
						// Surrounding quotes and spaces are stripped, and an empty value or a
						// plain 0 is ignored, so a zero cannot clear an existing discount. Both
						// discounts may be set from one line; the returned flags tell whether any
						// discount was taken.
						var help = line.DiscountPercent.Trim(new char[] { '"', ' ' });
						if (help.Length > 0 && help != "0")	//Fix 20131107
						{
							this.Totals.SetRelativeDiscount(help);
							detail |= ImportedDetail.Discount;
						}
					}
					if (!string.IsNullOrEmpty(line.DiscountAbsolute))
					{
						var help = line.DiscountAbsolute.Trim(new char[] { '"', ' ' });
						if (help.Length > 0 && help != "0")	//Fix 20131107
						{
							this.Totals.SetAbsoluteDiscount(help);
							detail |= ImportedDetail.Discount;
						}
					}
				}
			}
			return detail;
		}

		/// <summary>
		/// <para xml:lang="de">überträgt die auf Positionsebene in der Leistungsbeschreibung vorhandenen, in die Auftragsbestandteile zu übernehmenden Angaben an den aktuellen Knoten</para>
		/// </summary>
		/// <param name="line">Zu importierende Zeile</param>
		/// <param name="loadStatistics"></param>
		/// <returns>true, wenn Nachlassangaben übernommen wurden, sonst false</returns>
		public bool ImportDA90Line(DA90ImportLine line, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
		{
			bool result = false;
			bool isLine = false;

			// A line matches a lot by its lot number when the line's OZ is blank, and any category
			// by its normalized ordinal.
			if ((LotNo != null) && (line.LotNo == LotNo))
			{
				if (line.OZ == null || line.OZ.Trim() == "")
				{
					isLine = true;
				}
			}

			if (_normalizedOz == line.CleanedOZ)
			{
				isLine = true;
			}

			if (isLine)
			{
				// Totals must already exist here, which UpdateTree ensures. An absolute discount
				// wins over a relative one, and setting one clears the other.
				if (line.DiscAbs != null && line.DiscAbs.Trim().Length > 0)
				{
					var storeDiscountAmt = Totals.DiscountAmt;
					var storeDiscountAmtSpecified = Totals.DiscountAmtSpecified;
					try
					{
						// On a parse failure the previous amount and its flag are restored and the
						// error is only logged, so the result stays false.
						Totals.DiscountAmt = decimal.Parse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(line.DiscAbs));
						Totals.DiscountAmtSpecified = true;
						Totals.DiscountPcnt = 0m;
						Totals.DiscountPcntSpecified = false;
						result = true;
					}
					catch (Exception e)
					{
						Totals.DiscountAmt = storeDiscountAmt;
						Totals.DiscountAmtSpecified = storeDiscountAmtSpecified;
						WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgBoqCtgy::ImportDA90Line()", e);
					}
				}
				else if (line.DiscRel != null && line.DiscRel.Trim().Length > 0)
				{
					var storeDiscountPcnt = Totals.DiscountPcnt;
					var storeDiscountPcntSpecified = Totals.DiscountPcntSpecified;
					try
					{
						string prettyString = new WinGAEB.Import.FixedPointMask(6).PrettyPrint(line.DiscRel);
						decimal prettyDecimal = decimal.Parse(prettyString);
						// The parsed value is a remaining factor: 0.95 gives (1 - 0.95) * 100 = 5
						// percent, the inverse of the GAEB 90 export encoding.
						Totals.DiscountPcnt = (1m - prettyDecimal) * 100;
						Totals.DiscountPcntSpecified = true;
						Totals.DiscountAmt = 0m;
						Totals.DiscountAmtSpecified = false;
						result = true;
					}
					catch (Exception e)
					{
						Totals.DiscountPcnt = storeDiscountPcnt;
						Totals.DiscountPcntSpecified = storeDiscountPcntSpecified;
						WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgBoQCtgy::ImportDA90Line()", e);
					}
				}
			}

			// Only a successful import refreshes the loaded snapshot that reporting shows.
			if (result)
			{
				TotalsFromLoaded8x = new tgTotals(Totals);
			}
			return result;
		}
		#endregion

		/// <summary>
		/// <para xml:lang="de">erstellt ein neues Element aus den für GAEB X31 (Preisanfrage) verwendeten Elementen des aktuellen Elements</para>
		/// </summary>
		/// <param name="warning"></param>
		/// <returns></returns>
		public tgBoQCtgyQD GetX31(ref string warning)
		{
			// Returns null when there is no body or the body yields nothing for X31; warning is
			// passed by reference to the body. Accepted is copied only when it is specified.
			tgBoQCtgyQD newElement = null;

			if (this.BoQBody != null)
			{
				tgBoQBodyQD bbody = this.BoQBody.GetX31(ref warning, false);
				if (bbody != null)
				{
					newElement = new tgBoQCtgyQD();

					newElement.BoQBody = bbody;
					newElement.ALNBGroupNo = this.ALNBGroupNo;
					newElement.ALNBSerNo = this.ALNBSerNo;

					if (this.AcceptedSpecified)
					{
						newElement.AcceptedSpecified = true;
						newElement.Accepted = this.Accepted;
					}
					else
					{
						newElement.AcceptedSpecified = false;
					}

					if (this.ID != null)
						newElement.ID = this.ID;
					if (this.RNoPart != null)
						newElement.RNoPart = this.RNoPart;
				}
			}
			return newElement;
		}

		/// <summary>
		/// <para xml:lang="de">übernimmt die Angaben vom neuen Knoten in den aktuellen</para>
		/// </summary>
		/// <param name="x31"></param>
		/// <param name="parentInfo"></param>
		public void Merge(tgBoQCtgyQD x31, InfoClass parentInfo)
		{
			// Only the bodies merge, and only when both sides have one.
			if (this.BoQBody != null && x31.BoQBody != null)
				this.BoQBody.Merge(x31.BoQBody, parentInfo);
		}

		/// <summary>
		/// <para xml:lang="de">gibt true, wenn untergeordnete Knoten Mengenangaben enthalten</para>
		/// </summary>
		/// <returns></returns>
		public bool ContainsQuantities()
		{
			// False when there is no body.
			bool result = false;
			// look in the position, body
			if (BoQBody != null)
				result = BoQBody.ContainsQuantities();
			return result;
		}

		/// <summary>
		/// <para xml:lang="de">entfernt in der Leistungsbeschreibung enthaltene Mengenangaben</para>
		/// </summary>
		/// <returns></returns>
		public int ZeroQty(WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
		{
			// Returns the body's count, or 0 without a body.
			int number = 0;
			if (boQBodyField != null)
				number = this.boQBodyField.ZeroQty(loadStatistics);
			return number;
		}

		public int BackupQty()
		{
			int number = 0;
			// Returns the body's count, or 0 without a body.
			if (this.BoQBody != null)
				number = this.BoQBody.BackupQty();
			return number;
		}

		/// <summary>
		/// <para xml:lang="de">erstellt ein neues Element aus den für GAEB X83 (Angebotsaufforderung) verwendeten Elementen des aktuellen Elements</para>
		/// </summary>
		/// <param name="loadStatistics"></param>
		/// <param name="parentInfo"></param>
		/// <returns></returns>
		public tgBoQCtgy GetReducedXML(LoadStatistics loadStatistics, InfoClass parentInfo)
		{
			// Carries over the reduced label, the dropped status, the body, the ordinal part and
			// the change order data; totals, CPV codes and catalog assignments are not carried
			// over.
			tgBoQCtgy newElement = new tgBoQCtgy();
			newElement.lblTxField = this.LblTx?.GetReducedXML(loadStatistics, this._oz, false);

			newElement.notApplBoQField = this.NotApplBoQ;
			newElement.notApplBoQFieldSpecified = this.NotApplBoQSpecified;

			if (this.BoQBody != null)
			{
				newElement.BoQBody = this.BoQBody.GetReducedXML(loadStatistics, parentInfo);
			}
			// With ConserveIDs the existing ID is kept; otherwise a fresh ID is derived from _oz.
			if ( parentInfo.ConserveIDs )
			{
				newElement.ID = this.ID;
			}
			else
			{
				newElement.ID = tgGAEB.BuildAwardUniqueID(this._oz);
			}
			newElement.rNoPartField = this.rNoPartField;

			newElement.CONo = this.CONo;
			// COStatus is passed as its XML string; the setter parses it back and sets the
			// Specified flag itself.
			if (this.COStatusSpecified)
			{
				newElement.COStatus = this.COStatus;
				newElement.COStatusSpecified = true;
			}

			return newElement;
		}
		/// <summary>
		/// <para xml:lang="de">speichert die im Los angegebene Losnummer im Feld rNoPartField, falls kein anderer Wert vorgefunden wurde</para>
		/// </summary>
		public void SaveLotNo()
		{
			// Acts only when RNoPart is empty and a lot number exists; the empty RNoPart is kept
			// so that ReSaveLotNo can put it back. A second call does nothing, because RNoPart is
			// no longer empty.
			if (String.IsNullOrEmpty(this.rNoPartField) && !String.IsNullOrEmpty(this.LotNo))
			{
				this.tmpNoPartField = this.rNoPartField;
				this.rNoPartField = this.LotNo;
				this.lotNoSaved = true;
			}
		}
		/// <summary>
		/// <para xml:lang="de">übernimmt im Feld tmpNoPartField gespeicherte Informationen ins Feld rNoPartField</para>
		/// </summary>
		public void ReSaveLotNo()
		{
			// Without a prior SaveLotNo the flag is false and RNoPart is left unchanged.
			if (this.lotNoSaved)
			{
				this.rNoPartField = this.tmpNoPartField;
				this.lotNoSaved = false;
			}
		}
		/// <summary>
		/// <para xml:lang="de">speichert die im Knoten angegebene Brutogesamtpreis und in untergeordneten Knoten angegebene Preise</para>
		/// </summary>
		public void SaveTotals()
		{
			// While Totals is null, XmlSerializer leaves the element out, and the body does the
			// same for its children. A second call with Totals already null keeps the first
			// backup.
			if (this.Totals != null)
			{
				this.totalsBackup = this.Totals;
				this.Totals = null;
			}
			if (this.BoQBody != null)
			{
				this.BoQBody.SaveTotals();
			}
		}
		/// <summary>
		/// <para xml:lang="de">übernimmt im Feld totalsBackup gespeicherte Informationen ins Feld Totals</para>
		/// </summary>
		public void ReSaveTotals()
		{
			// Children are restored first, then this category; without a prior SaveTotals nothing
			// changes here.
			if (this.BoQBody != null)
			{
				this.BoQBody.ReSaveTotals();
			}
			if (this.totalsBackup != null)
			{
				this.Totals = this.totalsBackup;
				this.totalsBackup = null;
			}
		}
		/// <summary>
		/// <para xml:lang="de">Prüft, ob Knoten ohne Losknoten- oder Lvgruppennummer vorhanden sind</para>
		/// </summary>
		/// <returns></returns>
		public bool IsUnnecessary()
		{
			bool result = false;
			// True for a null or empty RNoPart.
			if (String.IsNullOrEmpty(this.RNoPart))
			{
				result = true;
			}
			return result;
		}
		/// <summary>
		/// <para xml:lang="de">kennzeichnet alle untergeordneten Knoten als nicht im Rahmen des Auftrags verwendet</para>
		/// </summary>
		public void MarkItemsAsUntouched()
		{
			// Clears the flag for this category and its whole subtree; MergeOrders sets it again
			// on categories that are matched.
			this.HasBeenTouched = false;
			if (this.BoQBody != null)
				this.BoQBody.MarkItemsAsUntouched();
		}
		/// <summary>
		/// <para xml:lang="de">kennzeichnet alle untergeordneten Positionen als gelöscht</para>
		/// </summary>
		public void MarkItemsAsNotAppl()
		{
			// Sets the dropped status on this category and, through the body, on all items below
			// it.
			this.NotApplBoQ = tgYesNo.Yes;
			this.NotApplBoQSpecified = true;
			if (this.BoQBody != null)
				this.BoQBody.MarkItemsAsNotAppl();
		}
		/// <summary>
		/// <para xml:lang="de">meldet, ob nicht im Rahmen des Auftrags verwendete Positionen vorhanden sind</para>
		/// </summary>
		/// <param name="loadStatistics"></param>
		public void UntouchedItemsWarning(LoadStatistics loadStatistics)
		{
			// An untouched category receives new IDs for itself and its subtree and is reported as
			// added, and its children are not checked separately. Touched categories pass the
			// check down to the body.
			if (!this.HasBeenTouched)
			{
				this.SetNewIds();
				string message = string.Format("Gliederung {0} wurde dem LV hinzugefügt.", this.GetOz());
				loadStatistics.AddInfo("Auftrag aktualisieren", message);
				WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
				WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("I3031", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "MergeOrders()", "Info", "Auftrag aktualisieren", message, null);
				loadStatistics.MessagesQuote.AddInfo(stat);
			}
			else
			{
				if (this.BoQBody != null)
					this.BoQBody.UntouchedItemsWarning(loadStatistics);
			}
		}
		/// <summary>
		/// <para xml:lang="de">fügt den Knoten, der im jetzigen Auftrag gelöscht wurde, dem übergebenen Knoten hinzu und markiert ihn als gelöscht</para>
		/// </summary>
		/// <param name="loadStatistics"></param>
		/// <param name="body"></param>
		public void AddToX86(LoadStatistics loadStatistics, tgBoQBody body)
		{
			// Appends this same object to the body's list, not a copy, and then marks it and its
			// subtree as dropped.
			body.ItemsList.Add(this);
			this.MarkItemsAsNotAppl();
			string message = string.Format("Gliederung {0} ist im Änderungsauftrag nicht enthalten und wurde als gelöscht markiert.", this.GetOz());
			loadStatistics.AddInfo("Auftrag aktualisieren", message);
			WinGAEB.LoadStatistics.tMessageSource source = new WinGAEB.LoadStatistics.tMessageSource(this.GetOz());
			WinGAEB.LoadStatistics.tMessage stat = new WinGAEB.LoadStatistics.tMessage("I3027", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "MergeOrders()", "Info", "Auftrag aktualisieren", message, null);
			loadStatistics.MessagesQuote.AddInfo(stat);
		}

		/// <summary>
		/// <para xml:lang="de">Inhalt des Kurztextfeldes des Knoten</para>
		/// </summary>
		public tgMLText LblTx
		{
			get
			{
				return this.lblTxField;
			}
			set
			{
				lblTxField = value;
			}
		}

		/// <summary>
		/// <para xml:lang="de">Inhalt des Kurztextfeldes des Knoten, falls nur ein angegeben ist.</para>
		/// </summary>
		[XmlIgnore]
		public string CategoryName
		{
			get
			{
				// Looks only at the first item of the label, and within it only at the first span;
				// any other shape yields null. UpdateTree uses the result for the node name, and
				// the reporting operators for Name.
				string result = null;
				if (LblTx != null)
				{
					if (LblTx.Items != null && LblTx.Items.Length > 0)
					{
						if (LblTx.Items[0] is tgpMLText)
						{
							tgpMLText element = LblTx.Items[0] as tgpMLText;
							if (element != null && element.Items != null && element.Items.Length > 0)
							{
								tgspan value = element.Items[0] as tgspan;
								if (value != null && value.Value != null)
								{
									result = value.Value;
								}
							}
						}
						else if (LblTx.Items[0] is tgspan)
						{
							tgspan element = LblTx.Items[0] as tgspan;
							if (element != null && element.Value != null)
							{
								result = element.Value;
							}
						}
						else if (LblTx.Items[0] is tgdiv)
						{
							tgdiv element = LblTx.Items[0] as tgdiv;
							if (element != null && element.Items != null && element.Items.Length > 0)
							{
								tgspan value = element.Items[0] as tgspan;
								if (value != null && value.Value != null)
								{
									result = value.Value;
								}
							}
						}
					}
				}
				return result;
			}
		}

		public List<String> FullCategoryName(LoadStatistics loadStatistics)
		{
			// Never returns null. Empty lines and bare <br> entries are skipped, so a label made
			// only of breaks gives an empty list.
			List<String> result = new List<string>();
			if (LblTx != null)
			{
				if (LblTx.Items != null && LblTx.Items.Length > 0)
				{
					List<String> lines = this.LblTx.Strings();
					foreach (string line in lines)
					{
						if (!String.IsNullOrEmpty(line) && line != "<br>")
						{
							result.Add(line);
						}
					}
				}
			}
			return result;
		}

		/// <remarks/>
		[XmlElement("CPVCode")]
		public tgCPVCode[] CPVCode
		{
			get
			{
				return this.cPVCodeField;
			}
			set
			{
				this.cPVCodeField = value;
			}
		}

		/// <remarks/>
		[XmlElement(DataType = "nonNegativeInteger")]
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

		/// <summary>
		/// Nachtragsstatus
		/// </summary>
		public string COStatus
		{
			// Serialized as a string: the getter renders the enum and the setter takes an enum
			// name. An unparsable or null value leaves the enum unchanged but clears
			// COStatusSpecified.
			get { return WinGAEB.EnumConverter.AsXmlString(cOStatusField); }
			set
			{
				tgCOStatus parsedVariant;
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
		/// <para xml:lang="de">Nachtragsstatus</para>
		/// <para xml:lang="en">CO- carry over</para>
		/// </summary>
		[XmlIgnore]
		public tgCOStatus COStatusEnum
		{
			// Raw enum access that leaves COStatusSpecified untouched.
			get
			{
				return this.cOStatusField;
			}
			set
			{
				cOStatusField = value;
			}
		}

		/// <summary>
		/// Follows the XmlSerializer Specified pattern, so COStatus is written only while this is
		/// true.
		/// </summary>
		[XmlIgnore]
		public bool COStatusSpecified
		{
			get
			{
				return this.cOStatusFieldSpecified;
			}
			set
			{
				this.cOStatusFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlElement(DataType = "nonNegativeInteger")]
		public string ALNBGroupNo
		{
			get
			{
				return this.aLNBGroupNoField;
			}
			set
			{
				this.aLNBGroupNoField = value;
			}
		}

		/// <remarks/>
		[XmlElement(DataType = "nonNegativeInteger")]
		public string ALNBSerNo
		{
			get
			{
				return this.aLNBSerNoField;
			}
			set
			{
				this.aLNBSerNoField = value;
			}
		}

		/// <remarks/>
		public tgAccepted Accepted
		{
			get
			{
				return this.acceptedField;
			}
			set
			{
				this.acceptedField = value;
			}
		}

		[XmlIgnore]
		public bool AcceptedSpecified
		{
			get
			{
				return this.acceptedFieldSpecified;
			}
			set
			{
				this.acceptedFieldSpecified = value;
			}
		}

		/// <summary>
		/// Legacy der 81/83 Welt
		/// </summary>
		public tgYesNo NotApplBoQ
		{
			get
			{
				return this.notApplBoQField;
			}
			set
			{
				this.notApplBoQField = value;
			}
		}

		/// <summary>
		/// Follows the XmlSerializer Specified pattern for NotApplBoQ, which MarkItemsAsNotAppl
		/// sets together with the value.
		/// </summary>
		[XmlIgnore]
		public bool NotApplBoQSpecified
		{
			get
			{
				return this.notApplBoQFieldSpecified;
			}
			set
			{
				this.notApplBoQFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlElement("CtlgAssign")]
		public tgCtlgAssign[] CtlgAssign
		{
			get
			{
				return this.ctlgAssignField;
			}
			set
			{
				this.ctlgAssignField = value;
			}
		}

		/// <remarks/>
		public tgBoQBody BoQBody
		{
			get
			{
				return this.boQBodyField;
			}
			set
			{
				this.boQBodyField = value;
			}
		}

		/// <remarks/>
		public tgTotals Totals
		{
			get
			{
				return this.totalsField;
			}
			set
			{
				this.totalsField = value;
			}
		}

		/// <summary>
		/// Geladene tgTotals. Werden im Anzeigebaum angezeigt.
		/// </summary>
		[XmlIgnore]
        public tgTotals TotalsFromLoaded8x
		{
			get;
			set;
		}

		/// <summary>
		/// wird im Rahmen von GAEB-X80/81/86 und GAEB-X83 verwendet
		/// </summary>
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

		[XmlIgnore]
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
		[XmlAttribute(DataType = "ID")]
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

		/// <remarks/>
		[XmlAttribute(DataType = "token")]
		public string RNoPart
		{
			get
			{
				return this.rNoPartField;
			}
			set
			{
				this.rNoPartField = value;
			}
		}

		[XmlIgnore]
		public string LotNo
		{
			// Not serialized. It is filled from GAEB 90 lots or from RNoPart, and reaches the XML
			// only when SaveLotNo copies it into RNoPart.
			get
			{
				return this.rLotNoField;
			}
			set
			{
				this.rLotNoField = value;
			}
		}
		
		[XmlElement(Namespace="http://www.vendor.example/toBeReleased")]
		public tgYes BidUpDownReq
		{
			// Always reads Yes and ignores assigned values; whether the element is written, or was
			// present when read, is tracked only by BidUpDownReqSpecified.
			get
			{
				return tgYes.Yes;
			}
			set
			{
			}
		}

		[XmlIgnore]
		public bool BidUpDownReqSpecified
		{ get; set; }

		/// <summary>
		/// <para xml:lang="de">kennzeichnet den Knoten als im Rahmen des Auftrags zu verwendenden Knoten</para>
		/// </summary>
		[XmlIgnore]
		public bool HasBeenTouched
		{
			get;
			set;
		}

		public tgBoQCtgy()
		{
			// Enum fields start at fixed defaults with their Specified flags false, so no optional
			// value is serialized until it is set; HasBeenTouched starts true.
			this.lblTxField = null;
			this.cPVCodeField = null;
			this.cONoField = null;
			this.cOStatusField = tgCOStatus.Recog;
			this.cOStatusFieldSpecified = false;
			this.aLNBGroupNoField = null;
			this.aLNBSerNoField = null;
			this.acceptedField = tgAccepted.AltAccept;
			this.acceptedFieldSpecified = false;
			this.notApplBoQField = tgYesNo.Yes;
			this.notApplBoQFieldSpecified = false;
			this.ctlgAssignField = null;
			this.boQBodyField = null;
			this.totalsField = null;
			this.alterBidStatusField = tgAlterBidStatus.Identical;
			this.alterBidStatusFieldSpecified = false;
			this.idField = null;
			this.rNoPartField = null;
			this.rLotNoField = null;
			this.tmpNoPartField = null;
			this.HasBeenTouched = true;
		}

		/// <summary>
		/// <para xml:lang="de">konstruiert und befüllt eine Ebene (Los oder LV-Gruppe) in der Hierarchie der Leistungsverzeichnisse</para>
		/// </summary>
		/// <param name="buildInfo"></param>
		/// <param name="node"></param>
		/// <param name="loadStatistics"></param>
		public tgBoQCtgy(GAEBBuildInfo buildInfo, GAEB90Node node, LoadStatistics loadStatistics)
			: this()
		{
			// Only lot or group nodes with at least three children are read, which keeps index 2
			// valid for the look-ahead below. Any other node leaves a default category.
			if ((node.Type == TNode.LVGruppe) || (node.Type == TNode.Los))
			{
				if (node.Children.Count >= 3)
				{
					GAEB90Node help = node.Children[0];
					_gaeb90RawOz = help.OZ();
					if ((_gaeb90RawOz != null) && (_gaeb90RawOz.Length > 0))
					{
						if(node.Type == TNode.LVGruppe)
						{
							// The mask from buildInfo formats the raw ordinal and stores the
							// result in its LastPrettyPrinted. RNoPart becomes the last segment
							// and _oz the full formatted ordinal.
							OzMask mask = buildInfo.OzMask;

							string prettyPrinted = mask.PrettyPrint(_gaeb90RawOz, null);
							mask.LastPrettyPrinted = prettyPrinted;
							this.rNoPartField = WinGAEB.Import.OzMask.LastPart(prettyPrinted);
							this._oz = prettyPrinted;
						}
						else
						{
							// Lots get an empty RNoPart and keep the trimmed raw ordinal as LotNo,
							// which UpdateTree then shows.
							this.rNoPartField = "";
							this.LotNo = _gaeb90RawOz.Trim();
						}
					}
					int index = 1;
					help = node.Children[index];
					// Children of line type 12 hold label text. A single one becomes a one-line
					// label, while a run of consecutive ones becomes a multi-line label with empty
					// lines skipped. Every line gets the fixed-width font style.
					if (help != null && help.LineType == "12")
					{
						var help2 = node.Children[index+1];
						if(help2 != null)
						{
							if (help2.LineType != "12" )
							{
								var shortText = help.Name();
								if (shortText != null && shortText.Length > 0)
								{
									shortText = shortText.Trim();
									this.lblTxField = new tgMLText(shortText, "font-family:" + WinGAEB.MarkupElement.FIXED_LENGTH_FONT + ";");
								}
							}
							else
							{
								var shortText = new List<string>();
								var style = new List<string>();
								while ((help != null) && (help.LineType == "12"))
								{
									var shortTextLine = help.Name();
									if (shortTextLine != null && shortTextLine.Length > 0)
									{
										shortTextLine = shortTextLine.Trim();
										shortText.Add(shortTextLine);
										style.Add("font-family:" + WinGAEB.MarkupElement.FIXED_LENGTH_FONT + ";");
									}

									if ((index = index + 1) < node.Children.Count)
										help = node.Children[index];
									else
										help = null;
								}
								this.lblTxField = new tgMLText(shortText, style);
							}
						}
					}
					else if (node.Type == TNode.Los)
					{
						// Without a label line, a lot takes its label from the first child's name.
						var shortText = node.Children[0].Name();
						if (shortText != null && shortText.Length > 0)
						{
							shortText = shortText.Trim();
							this.lblTxField = new tgMLText(shortText, "font-family:" + WinGAEB.MarkupElement.FIXED_LENGTH_FONT + ";");
						}
					}
					// The ID is derived from _oz, which holds the formatted ordinal for groups.
					this.idField = tgGAEB.BuildAwardUniqueID(_oz);

					// Totals come from the first child of type 32, else the first of type 33, else
					// the first of type 99.
					GAEB90Node subTotals = node.Children.Find((GAEB90Node searchNode) =>
					{
						var btmp = (searchNode.LineType == "32");
						return btmp;
					});
					if(subTotals == null)
						subTotals = node.Children.Find((GAEB90Node searchNode) =>
						{
							var btmp = (searchNode.LineType == "33");
							return btmp;
						});
					if(subTotals == null)
						subTotals = node.Children.Find((GAEB90Node searchNode) =>
						{
							var btmp = (searchNode.LineType == "99");
							return btmp;
						});
					if (subTotals != null)	//Fix 20131107
					{
						var sum = subTotals.Sum();
						// A value made only of minus signs, zeros and spaces counts as absent, so
						// 000000000000 leaves Total untouched; a parse failure sets Total to null.
						if (sum != null && sum.Trim(new char[] { '-', '0', ' ' }).Length > 0)
						{
							if (this.Totals == null)
								this.Totals = new tgTotals();
							try
							{
								this.Totals.Total = decimal.Parse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(sum));
							}
							catch (Exception)
							{
								this.Totals.Total = null;
							}
						}
						var grosSum = subTotals.GrosSum();
						// Same absence rule as the net sum; a parse failure leaves the gross total
						// unspecified.
						if (grosSum != null && grosSum.Trim(new char[] { '-', '0', ' ' }).Length > 0)
						{
							if (this.Totals == null)
								this.Totals = new tgTotals();
							try
							{
								this.Totals.TotalGross = decimal.Parse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(grosSum));
								this.Totals.TotalGrossSpecified = true;
							}
							catch (Exception)
							{
								this.Totals.TotalGrossSpecified = false;
							}
						}
						var ust = subTotals.Ust();
						// Same absence rule for VAT; a parse failure leaves VAT unspecified.
						if (ust != null && ust.Trim(new char[] { '-', '0', ' ' }).Length > 0)
						{
							if (this.Totals == null)
								this.Totals = new tgTotals();
							try
							{
								this.Totals.VAT = decimal.Parse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(ust));
								this.Totals.VATSpecified = true;
							}
							catch (Exception)
							{
								this.Totals.VATSpecified = false;
							}
						}
						// An absolute discount wins. A relative one is read only when no absolute
						// one is present and its raw value is not 1000000, which is what the
						// export formula in this class writes for 0 percent.
						if (subTotals.DiscAbs() != null && subTotals.DiscAbs().Trim(new char[] { '-', '0', ' ' }).Length > 0)
						{
							if (this.Totals == null)
								this.Totals = new tgTotals();
							try
							{
								this.Totals.DiscountAmt = decimal.Parse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(subTotals.DiscAbs()));
								this.Totals.DiscountAmtSpecified = true;
								this.Totals.DiscountPcnt = 0.0m;
								this.Totals.DiscountPcntSpecified = false;
							}
							catch (Exception e)
							{
								this.Totals.DiscountAmtSpecified = false;
								WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgBoQCtgy::tgBoQCtgy()", e);
							}
						}
						else if (subTotals.DiscRel() != null && subTotals.DiscRel().Trim().Length > 0 && subTotals.DiscRel() != "1000000")
						{
							if (this.Totals == null)
								this.Totals = new tgTotals();
							try
							{
								string prettyString = new WinGAEB.Import.FixedPointMask(6).PrettyPrint(subTotals.DiscRel());
								decimal prettyDecimal = decimal.Parse(prettyString);
								this.Totals.DiscountPcnt = (1m - prettyDecimal) * 100;
								this.Totals.DiscountPcntSpecified = true;
								this.Totals.DiscountAmt = 0m;
								this.Totals.DiscountAmtSpecified = false;
							}
							catch (Exception e)
							{
								this.Totals.DiscountPcntSpecified = false;
								WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgBoQCtgy::tgBoQCtgy()", e);
							}
						}
					}
					
					// The body is built from the same GAEB 90 node after the header values have
					// been read.
					this.boQBodyField = new tgBoQBody(buildInfo, node, loadStatistics);
				}
			}
			HasBeenTouched = true;
		}
		#region Reporting

		public static explicit operator tGaebLot(tgBoQCtgy myThis)
		{
			// A null category yields an empty lot. Calculated totals are omitted in read-only file
			// mode, while the loaded snapshot is reported whenever present and flagged as read.
			tGaebLot result = new tGaebLot();
			if (myThis != null)
			{
				result.Name = myThis.CategoryName;
				result.OZ = myThis._oz;
				if (myThis.BidUpDownReqSpecified)
					result.BidUpDownReq = "Yes";
				if ((myThis.Totals != null) && (WinGAEBGlobals.CurrentState != State.ReadOnlyFileOpen))
				{
					result.TotalsCalculated = (tGaebTotals)myThis.Totals;
					result.TotalsCalculated.ReadNotCalculated = false;
				}
				if ((myThis.TotalsFromLoaded8x != null))
				{
					result.TotalsRead = (tGaebTotals)myThis.TotalsFromLoaded8x;
					result.TotalsRead.ReadNotCalculated = true;
				}
			}
			return result;
		}

		public static explicit operator tGaebLotDescriptor(tgBoQCtgy myThis)
		{
			// Carries only name and ordinal; a null category gives an empty descriptor.
			tGaebLotDescriptor result = new tGaebLotDescriptor();
			if (myThis != null)
			{
				result.Name = myThis.CategoryName;
				result.OZ = myThis._oz;
			}
			return result;
		}
		#endregion Reporting
	}
}
#pragma warning restore 1591
