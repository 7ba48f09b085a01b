using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.LoadStatistics;


namespace GaebXmlData
{

	[System.Xml.Serialization.XmlTypeAttribute]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public partial class tgItem : IXml2Tree, ILineImporter, IAddFormulaRow
	{
		/// <summary>
		/// Merges the quantity and the takeoff rows of an x31 position into this item and records
		/// statistics and warnings in parentInfo.LoadStats.
		/// </summary>
		public void Merge(GaebXmlX31Data.tgItemQD x31Item, InfoClass parentInfo)
		{
			bool addToAward = false;

			// Backup the current data
			if (!QtyBackupDone)
			{
				// The backup is taken only once, so repeated Merge, ZeroQty or BackupQty calls
				// keep the first quantity, not the latest one.
				QtyBackup = Qty;
				QtyBackupDone = true;
			}

			// Qty first. (Qty kann von eigenen QDetermItem abhängen.)
			if (x31Item.QtySpecified)
			{
				QtySpecified = true;
				Qty = x31Item.Qty;
				addToAward = true;
				parentInfo.LoadStats.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsQtyDetermTotal);
			}
			else
			{
				// A missing Qty only warns when takeoff rows exist; a position with neither Qty
				// nor rows is skipped silently. The current Qty stays untouched in both cases.
				if (x31Item.QDetermItem != null)
				{
					// Eine Menge ist in der Bieterabgabe zwingend vorgeschrieben, warnung aus.
					string errText = String.Format("Zu Position {0} enthält die Abrechnungsdatei keine Menge (<Qty>).", _oz);
					parentInfo.LoadStats.AddWarning(errText);
					tMessageSource msgSrc =
						new tMessageSource(_oz, null);
					tMessage xmsg =
						new tMessage("W2200",							// id
								  "GaebXmlData", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
								  "Merge()",                           // Methoden Prototyp
								  "Warning",                                           // "Error", "Warning", "Info"
								  "Mengenangabe",
								  errText,                                // long message text
								  msgSrc);                                             // source location
					parentInfo.LoadStats.MessagesQuote.AddWarning(xmsg);
				}
			}
			if (x31Item.QDetermItem != null && x31Item.QDetermItem.Length > 0)
			{
				List<GaebXmlX31Data.tgQDetermItem> qDetermItemList = new List<GaebXmlX31Data.tgQDetermItem>();
				bool isCommentPresent = false;
				bool isFormulaPresent = false;
				foreach (GaebXmlX31Data.tgQDetermItem item in x31Item.QDetermItem)
				{
					// Null items and items without QTakeoff are dropped from the merged list
					// without any message.
					if (item != null && item.QTakeoff != null)
					{
						// IsCommentLine is only computed when it is still unset. If it stays unset
						// after FillIsCommentLine, the row falls through to the formula branch
						// below.
						if (!item.QTakeoff.IsCommentLine.HasValue)
						{
							item.QTakeoff.FillIsCommentLine();
						}
						if (item.QTakeoff.IsCommentLine.HasValue && item.QTakeoff.IsCommentLine.Value)
						{
							qDetermItemList.Add(new GaebXmlX31Data.tgQDetermItem(item.QTakeoff.Row, false));
							isCommentPresent = true;
						}
						else
						{
							// Formula rows are kept as they are only when OfferLoadedIsOwn is
							// exactly true; false and null both turn them into comment rows. The
							// W2208 warning after the loop is raised once per position, not once
							// per row.
							if (parentInfo.OfferLoadedIsOwn != true)
							{
								isFormulaPresent = true;
								item.QTakeoff.MakeThisACommentLine();
								qDetermItemList.Add(new GaebXmlX31Data.tgQDetermItem(item.QTakeoff.Row, false));
							}
							else
							{
								qDetermItemList.Add(item);
							}
						}
					}
				}
				if (isFormulaPresent)
				{
					tMessageSource xmsgSrcLoc = new tMessageSource(_oz, null);
					string msgText;
					msgText = string.Format("Position {0}: Formeln in x31 Dateien werden derzeit von wingaeb nicht unterstützt",_oz);
					tMessage xmsg =
					  new tMessage("W2208",							// id
						"FormulaEditor", "WinGAEB.FormulaEditor", // Assembly und Full Qualified class name
						"AddWarning()",                           // Methoden Prototyp
						"Warning",                                           // "Error", "Warning", "Info"
						"Elemente mit Formelzeile",
						msgText,                                // long message text
						xmsgSrcLoc);                                             // source location
					parentInfo.LoadStats.MessagesQuote.AddWarning(xmsg);
				}
				if (isCommentPresent)
				{
					parentInfo.LoadStats.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsQtyDetermComment);
				}
				if (qDetermItemList.Count > 0)
				{
					tgQDeterm xQdeterm = new tgQDeterm();
					xQdeterm.QDetermItem = qDetermItemList.ToArray();
					// All existing takeoff groups are replaced by one group holding the filtered
					// rows. If no row survives the filter, the item keeps its previous QDetermItem
					// unchanged.
					QDetermItem = new tgQDeterm[1] { xQdeterm };
					addToAward = true;
				}
			}

			// Statistik hochzählen
			if (addToAward)
			{
				// Counted once per position, even when both a Qty and takeoff rows were merged.
				parentInfo.LoadStats.Positions_loaded += 1;
			}
		}

		public bool ContainsQuantities()
		{
			// A Qty that is specified but equal to 0 counts as no quantity, so only non-empty
			// takeoff rows can still make this true.
			bool containsQuantities = QtySpecified && Qty != 0;
			if (!containsQuantities && QDetermItem != null && QDetermItem.Length > 0)
			{
				foreach (tgQDeterm xQDeterm in QDetermItem)
				{
					if (xQDeterm != null && xQDeterm.QDetermItem != null && xQDeterm.QDetermItem.Length  > 0)
					{
						foreach (GaebXmlX31Data.tgQDetermItem xQDetermItem in xQDeterm.QDetermItem)
						{
							if (!xQDetermItem.IsEmpty())
							{
								containsQuantities = true;
								break;
							}
						}
						// Leaves the outer loop as well, once one non-empty row has been found.
						if (containsQuantities)
						{
							break;
						}
					}
				}
			}
			return containsQuantities;
		}

		/// <summary>
		/// Returns 1 if the item had a specified Qty or at least one non-empty takeoff row,
		/// otherwise 0, so callers can sum the changed positions.
		/// </summary>
		public int ZeroQty() 
		{
			int nChanged = 0;
			if (QtySpecified)
			{
				nChanged = 1;
				if (!QtyBackupDone)
				{
					QtyBackup = Qty;
					QtyBackupDone = true;
				}
				Qty = 0;
				QtySpecified = false;
			}
			else
			{
				if (!QtyBackupDone)
				{
					// With no specified Qty the backup is 0, so restoring it means no quantity.
					QtyBackup = 0;
					QtyBackupDone = true;
				}
				Qty = 0;
			}
			if (QDetermItem != null && QDetermItem.Length > 0)
			{
				foreach (tgQDeterm xQDeterm in QDetermItem)
				{
					if (xQDeterm != null && xQDeterm.QDetermItem != null && xQDeterm.QDetermItem.Length > 0)
					{
						foreach (GaebXmlX31Data.tgQDetermItem xQDetermItem in xQDeterm.QDetermItem)
						{
							if (!xQDetermItem.IsEmpty())
							{
								nChanged = 1;
								break;
							}
						}
						if (nChanged == 1)
						{
							break;
						}
					}
				}
				// The takeoff is removed even when every row was empty; only the return value
				// depends on the rows.
				QDetermItem = null;
			}
			return nChanged;
		}

		/// <summary>
		/// Only records the backup and changes nothing else. It returns 1 only when a Qty was
		/// specified.
		/// </summary>
		public int BackupQty()
		{
			int nChanged = 0;
			if (QtySpecified)
			{
				nChanged = 1;
				if (!QtyBackupDone)
				{
					QtyBackup = Qty;
					QtyBackupDone = true;
				}
			}
			else
			{
				if (!QtyBackupDone)
				{
					QtyBackup = 0;
					QtyBackupDone = true;
				}
			}
			return nChanged;
		}

		/// <summary>
		/// Builds a reduced copy for the award file and resolves item kinds that cannot be
		/// combined. On an exception the error is logged and the partly filled copy is still
		/// returned.
		/// </summary>
		public tgItem GetReducedXML(LoadStatistics loadStatistics, InfoClass parentInfo)
		{
			tgItem xmlItem = new tgItem();
			try
			{
				xmlItem.aLNGroupNoField = aLNGroupNoField;
				xmlItem.aLNSerNoField = aLNSerNoField;


				// Bedarfs- und Grundposition zugleich geht nicht bei SAP. Konflikt aufloesen.
				if (qtyTBDFieldSpecified && provisFieldSpecified)
				{
					// es wird erstmal zur Normalposition (freie Menge) gewandelt. Das sollte auch im manuellen Entscheidungsbaum so entschieden werden.
					xmlItem.qtyTBDField = qtyTBDField;	
					// In this branch provisField and its flag are not copied, so the copy becomes
					// an item to be determined with a free quantity and without the provisional
					// flag.
					xmlItem.qtyTBDFieldSpecified = qtyTBDFieldSpecified;
					xmlItem.provisFieldSpecified = false;
					string warnString;
					warnString = string.Format("Die Kombination \"Bedarfsposition\" und \"Freie Menge\" wird bei der Weiterverabeitung in "
						+ "SAP nicht unterstützt. Position {0} wird in eine Normalposition mit freier Menge gewandelt.", _oz);
					parentInfo.LoadStats.AddWarning(warnString);
					tMessageSource xmsgSrcLoc =
					  new tMessageSource(_oz, // to aNo
						null); // to aType - not known here
					tMessage xmsg =
					  new tMessage("W2002",                            // id
						"GaebXmlData",                       // Assembly
						"GaebXmlData.tgItem",                // Full Qualified class name
						"GetReducedXml()",                    // Methoden Prototyp
						"Warning",                           // "Error", "Warning", "Info"
						"Bedarfsposition und Freie Menge",
						warnString,                           // long message text
						xmsgSrcLoc);                         // source location
					loadStatistics.MessagesAward.AddWarning(xmsg);
				}
				else
				{
					// Normaler Weg
					xmlItem.qtyTBDField = qtyTBDField;
					xmlItem.qtyTBDFieldSpecified = qtyTBDFieldSpecified;
					xmlItem.provisField = provisField;
					xmlItem.provisFieldSpecified = provisFieldSpecified;
				}

				// Runs after the conflict above. A provisional item dropped there is never
				// downgraded here.
				if (xmlItem.provisFieldSpecified && xmlItem.provisField == tgProvis.WithTotal)
				{
					// mit Gesamtbetrag geht nicht gleichzeitig und wird hier auf ohne Gesamtbetrag gesetzt.
					xmlItem.provisField = tgProvis.WithoutTotal;
				}

				// The test uses the copy's provis flag, so an item already changed above keeps its
				// lump-sum setting. In this branch lumpSumItemFieldSpecified is left at its
				// default.
				if (xmlItem.provisFieldSpecified && lumpSumItemFieldSpecified && lumpSumItemField == tgYesNo.Yes)
				{
					// Bedarfs- und Pauschalposition zugleich geht nicht bei SAP. Konflikt aufloesen.
					xmlItem.lumpSumItemField = tgYesNo.No;	// es wird erstmal zur Bedarfsposition gewandelt
					parentInfo.LoadStats.AddWarning(
						string.Format("Die Kombination \"Bedarf- und Pauschalposition\" wird bei der Weiterverabeitung in "
						+ "SAP nicht unterstützt. Position {0} wird in eine Bedarfsposition gewandelt.", _oz));
				}
				else
				{
					xmlItem.lumpSumItemField = lumpSumItemField;
					xmlItem.lumpSumItemFieldSpecified = lumpSumItemFieldSpecified;
				}

				// Hourly-work and key-item flags are never carried into the reduced copy.
				xmlItem.hourItFieldSpecified = false;
				xmlItem.keyItFieldSpecified = false;

				xmlItem.notApplField = notApplField;
				xmlItem.notApplFieldSpecified = notApplFieldSpecified;

				xmlItem.Qty = Qty;
				xmlItem.QtySpecified = QtySpecified;

				if (!String.IsNullOrEmpty(QU))
				{
					// Superscript digits become plain digits, e.g. "m²" -> "m2" and "m³" -> "m3".
					xmlItem.QU = QU.Replace('²', '2').Replace('³', '3');
				}

				xmlItem.upField = upField;
				xmlItem.upFieldSpecified = upFieldSpecified;

				xmlItem.discountPcntField = discountPcntField;
				xmlItem.discountPcntFieldSpecified = discountPcntFieldSpecified;

				xmlItem.itField = itField;
				xmlItem.itFieldSpecified = itFieldSpecified;

				if (descriptionField != null)
				{
					if (subDescrField != null)
					{
						// Sub-descriptions are merged into the description first, then reduced
						// together.
						tgDescription xmlDescr = new tgDescription(descriptionField);
						foreach (tgSubDescr xmlSubDescr in subDescrField)
						{
							xmlDescr.Add(xmlSubDescr.Description);
						}
						xmlItem.descriptionField = xmlDescr.GetReducedXML(loadStatistics, _oz);
					}
					else
					{
						xmlItem.descriptionField = descriptionField.GetReducedXML(loadStatistics, _oz);
					}
				}

				// Eine WBP die Bezugsposition ist, herausfiltern.
				if (refDescrFieldSpecified && refDescrField == tgItemRefDescr.Ref && xmlItem.descriptionField != null)
				{
					// Reference items must be converted before items that point to them. Otherwise
					// the lookups below find nothing and write the "nicht gefunden" placeholders.
					xmlItem.descriptionField.AddAsFirstLongTextLine("Bezugsbeschreibung");
					parentInfo.RefIDs.Add(ID, _oz);
					// Only the first ID seen for an OZ is kept in the inverse map.
					if (!parentInfo.InverseRefIDs.ContainsKey(_oz))
					{
						parentInfo.InverseRefIDs.Add(_oz, ID);
					};
				}

				// Das GAEB XML kennt keine Ausführungs- und Wiederholungsbeschreibungen.
				// Es kennt aber noch die Referenz auf die Id der Langtextbeschreibung.
				// Dieser Wert wird hier zwischengespeichert, die OZ der Beschreibung wird bereits benötigt, bevor
				// die Beschreibung selbst verarbeitet wird.
				// Beim Schreiben wird gleich nochmal auf das Item zugriffen, sonst muesste hierfuer eine Klasse
				// erzeugt werden, die eigentlich für dieses Problem gar nicht benoetigt wird.
				if (Item != null)
				{
					string execDescr = null;

					if (itemElementNameField == ItemChoiceType.RefRNo)
					{
						string strCurRefID = Item.IDRef;
						string strID = "";
						// When the reference is given as an OZ, it is resolved to an ID and
						// written back into Item.IDRef, changing the source item for later
						// writing.
						if (Item.IDIsOZ)
						{
							strID = Item.RefOZ;
							if (parentInfo.InverseRefIDs.TryGetValue(strID, out strCurRefID))
								Item.IDRef = strCurRefID;
						}
						else
						{
							// A missing repetition reference only gets a placeholder text. A
							// missing execution description below also adds a load warning.
							if (!parentInfo.RefIDs.TryGetValue(strCurRefID, out strID))
								strID = "<Bezugsposition nicht gefunden>";
						}

						execDescr = "Wiederholungsbeschreibung zu " + strID + ", jedoch";
					}
					else
					{
						string strRefID = Item.IDRef;
						string strOzDescrItem = "";
						if (Item.IDIsOZ)
						{
							strOzDescrItem = Item.RefOZ;
							if (parentInfo.InverseRefIDs.TryGetValue(strOzDescrItem, out strRefID))
								Item.IDRef = strRefID;
						}
						else
						{
							if (!parentInfo.RefIDs.TryGetValue(strRefID, out strOzDescrItem))
							{
								strOzDescrItem = "<Ausführungsbeschreibung nicht gefunden>";
								parentInfo.LoadStats.AddWarning(String.Format("Die Ausführungsbeschreibung zu Position {0} wurde nicht gefunden.", _oz));
							}
						}

						execDescr = "Ausführung gemäß Ausführungsbeschreibung " + strOzDescrItem;
					}
					
					// execDescr is always set by one of the branches above. The text is only lost
					// when the copy has no description.
					if (!String.IsNullOrEmpty(execDescr) && xmlItem.descriptionField != null)
					{
						xmlItem.descriptionField.AddAsFirstLongTextLine(execDescr);
					}
				}

				// Without ConserveIDs the ID is rebuilt from the OZ, so it depends on the OZ
				// staying unique.
				if (parentInfo.ConserveIDs)
				{
					xmlItem.idField = idField;
				}
				else
				{
					// neue eindeutige OZ-basierte ID generieren.
					xmlItem.idField = tgGAEB.BuildAwardUniqueID(_oz);
				}						

				xmlItem.rNoPartField = rNoPartField;
				xmlItem.rNoIndexField = rNoIndexField;

				// VAT and change-order status are only copied when specified, so the copy's flags
				// otherwise keep their defaults.
				if (vATFieldSpecified)
				{
					xmlItem.vATFieldSpecified = vATFieldSpecified;
					xmlItem.vATField = vATField;
				}

				xmlItem.CONo = CONo;
				if (COStatusSpecified)
				{
					xmlItem.COStatus = COStatus;
					xmlItem.COStatusSpecified = true;
				}
			}
			catch (Exception ex)
			{
				loadStatistics.AddFatalError(StringHelper.Message(ex, 3));
				WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgItem::GetReducedXML()", ex);
			}
			return xmlItem;
		}

		/// <summary>
		/// Writes this position as a GAEB 90 node under parent. Every failure is caught and
		/// reported as E1117 instead of being thrown.
		/// </summary>
		public void GetGAEB90Export(GAEB90ExportLVGruppeNode parent, LoadStatistics loadStatistics, ExportHelper exportHelper)
		{
			try
			{
				GAEB90ExportNormalbeschreibungNode gaeb90Item = new GAEB90ExportNormalbeschreibungNode();
				// The node is attached to the parent before it is filled. If an exception is
				// thrown further down, the partly filled node stays in the export and only the
				// E1117 error reports it.
				parent.AddChild(gaeb90Item);

				// OZ immer schreiben
				if (_gaeb90RawOz != null)
				{
					// The raw GAEB 90 OZ wins over the XML OZ when both exist.
					gaeb90Item.OZ = _gaeb90RawOz;
				}
				else
				{
					gaeb90Item.GaebXmlOz = _oz;
				}

				// Mengenangabe, die Gaeb-90 Datei kann keine Mengenangaben für Positionen
				// ohne konkrete Menge enthalten, für das Bieter-Blatt gibt es das Mengenfeld aber nur für Zuschlagsposition.
				if (!QtyTBDSpecified)
				{
					gaeb90Item.QuantityTBD = false;
					if (QtySpecified)
					{
						// Prüft auf "Platz im Gaeb-Dateiformat"
						if ((Qty > 99999999.999M) || (Qty < -99999999.999M))
						{
							// Quantities outside ±99999999.999 are replaced by 1 after the
							// warnings, not cut short.
							loadStatistics.AddWarning("Stückzahl zu groß");
							string lsMessage = String.Format("Die Stückzahl der Position{0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz ?? _oz, Qty);
							loadStatistics.AddWarning(lsMessage);
							
							tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
							tMessage xmsg = new tMessage("W2082", // id
												"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
												"GetGAEB90Export()",                   // Methoden Prototyp
												"Warning", // "Error", "Warning", "Info"
												"Stückzahl zu groß",
												lsMessage,                       // long message text
												xmsgSrc); // source location
							loadStatistics.MessagesAward.AddWarning(xmsg);

							gaeb90Item.Quantity = 1;
						}
						else
						{
							gaeb90Item.Quantity = Qty;
						}
					}
					else
					{
						gaeb90Item.Quantity = -11111111;		// GAEB 90 Standardwert eintragen.
					}
				}
				else
				{
					gaeb90Item.QuantityTBD = true;
					gaeb90Item.Quantity = -11111111;    // GAEB 90 Standardwert eintragen.
					// Only DP 82, 85 and 86 carry the known quantity of an item to be determined,
					// in DefinedQuantity.
					if (exportHelper.DP == "82" || exportHelper.DP == "85" || exportHelper.DP == "86")
					{
						if (QtySpecified)
						{
							gaeb90Item.DefinedQuantity = Qty;
						}
					}
				}

				// Einheit
				if (lumpSumItemFieldSpecified && lumpSumItemField == tgYesNo.Yes)
				{
					// Lump-sum items always get the unit "psch", whatever _sQtyUnit holds.
					gaeb90Item.QuantityUnit = "psch";
				}
				else
				{
					gaeb90Item.QuantityUnit = _sQtyUnit;
				}

				// Bedarfs- und Grundposition, beide gemeinsam ist ungültig.
				if (provisFieldSpecified)
				{
					if (Provis == tgProvis.WithTotal)
					{
						gaeb90Item.BedarfspositionMitGB = true;
					}
					else
					{
						gaeb90Item.BedarfspositionOhneGB = true;
					}
				}

				// Position entfaellt
				if (NotApplSpecified && NotAppl == tgYesNo.Yes)
				{
					gaeb90Item.PositionEntfaellt = true;
				}

				// Leitbeschreibung unter dem Befehl "Leitbeschreibung"
				if (SubDescr != null && SubDescr.Length > 0)
				{
					gaeb90Item.Leitbeschreibung = true;
				}

				// Zuordnung der Beschreibung (die gibt es in Gaeb 90 nicht)
				// Das wird auch bereits in tgItem::GetReducedXML() (GaebXmlData Projekt) gemacht,
				// und dann hier geprueft.
				if (refDescrFieldSpecified && refDescrField == tgItemRefDescr.Ref)
				{
					gaeb90Item.Bezugsbeschreibung = true;
				}
				else if (Item != null)
				{
					if (itemElementNameField == ItemChoiceType.RefRNo)
					{
						gaeb90Item.Wiederholungsbeschreibung = true;
						gaeb90Item.WiederholungsbeschreibungZu = Item.RefOZ;
					}
					else
					{
						gaeb90Item.BezugAufAusfuehrungsbeschreibung = true;
						gaeb90Item.BezugAufAusfuehrungsbeschreibungNr = Item.RefOZ;
					}
				}

				// Teilleistung
				if (ALNGroupNo != null && ALNGroupNo.Length > 0 &&
					  ALNSerNo != null && ALNSerNo.Length > 0)
				{
					// The group number is fitted to exactly 3 characters: "1" -> "  1" and "1234"
					// -> "123".
					string strOzHeader = ALNGroupNo;
					if (strOzHeader.Length > 3)
					{
						strOzHeader = strOzHeader.Substring(0, 3);
					}
					else if (strOzHeader.Length < 3)
					{
						// auf 3 Stellen zurecht stopfen
						for (int index = strOzHeader.Length; index < 3; index++)
						{
							strOzHeader = " " + strOzHeader;
						}
					}
					// Only the first character of the serial number is used. ALNGroupNo "2" with
					// ALNSerNo "12" gives ZZ "  21"; serial "0" gives "  2 " and marks a base
					// item.
					string strOzPos = ALNSerNo.Substring(0, 1);
					if (ALNSerNo == "0")
					{
						gaeb90Item.Grundposition = true;
						strOzPos = " ";
					}
					else
					{
						gaeb90Item.Alternativposition = true;
					}
					gaeb90Item.ZZ = strOzHeader + strOzPos;
				}

				// EpaufglField
				if (UPBkdnSpecified && UPBkdn == tgYesNo.Yes)
				{
					gaeb90Item.Epaufgl = true;
				}

				// True for lump-sum items. In that case the unit price is written as the -11111111
				// default below.
				bool writePrices = (lumpSumItemFieldSpecified && lumpSumItemField == tgYesNo.Yes);

				// Unit and total prices are only written for DP 82, 85 and 86, or for 83 when
				// BidUpDown is set.
				if (exportHelper.DP == "82" || exportHelper.DP == "85" || exportHelper.DP == "86"
					  || (exportHelper.DP == "83" && exportHelper.BidUpDown))
				{
					if (UP > 99999999.99M || UP < -99999999.99M)
					{
						loadStatistics.AddWarning("Preis zu groß");
						string lsMessage = String.Format("Der Preis der Position{0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, UP);
						loadStatistics.AddWarning(lsMessage);

						tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
						tMessage xmsg = new tMessage("W2083", // id
											"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
											"GetGAEB90Export()",                   // Methoden Prototyp
											"Warning", // "Error", "Warning", "Info"
											"Preis zu groß",
											lsMessage,                       // long message text
											xmsgSrc); // source location
						loadStatistics.MessagesAward.AddWarning(xmsg);
						gaeb90Item.UnitPrice = -11111111;
					}
					else
					{
						// EP aufgefüllt beim Import kommt immer ein UP zu Regie-Positionen
						if (writePrices)
						{
							gaeb90Item.UnitPrice = -11111111;
						}
						else if (UPSpecified)
						{
							gaeb90Item.UnitPrice = UP;
						}
						else if (exportHelper.DP == "82" || exportHelper.DP == "85" || exportHelper.DP == "86")
						{
							// EpunterbefField
							if (UP110Specified)
							{
								// For DP 82, 85 and 86 only, UP110 is the fallback when UP is not
								// specified.
								gaeb90Item.UnitPrice = UP110;
							}
							else
							{
								gaeb90Item.UnitPrice = -11111111;
							}
						}
						else
						{
							gaeb90Item.UnitPrice = -11111111;
						}
					}

					// Only the upper bound is tested for the total price. It is checked even when
					// IT is not specified.
					if (IT > 9999999999.99M)
					{
						loadStatistics.AddWarning("Gesamtpreis zu groß");
						string lsMessage = String.Format("Der Preis der Position{0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, IT);
						loadStatistics.AddWarning(lsMessage);

						tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
						tMessage xmsg = new tMessage("W2084", // id
											"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
											"GetGAEB90Export()",                   // Methoden Prototyp
											"Warning", // "Error", "Warning", "Info"
											"Gesamtpreis zu groß",
											lsMessage,                       // long message text
											xmsgSrc); // source location
						loadStatistics.MessagesAward.AddWarning(xmsg);

						gaeb90Item.SumPrice = "            ";    // leer setzen
					}
					else
					{
						// Stored in cents, with the fraction beyond cents truncated: 1234.567 ->
						// 123456 -> "000000123456". An unspecified IT gives 12 blanks.
						Int64 sumPriceValue = (Int64)(IT * 100);
						gaeb90Item.SumPrice = ITSpecified ? string.Format("{0:D12}", sumPriceValue) : "            ";
					}
				}

				// Price components 1 to 4 are written only up to the count in _nPreisanteile. Each
				// must lie between 0 and 99999999.99, otherwise it is written as 10 blanks.
				if (exportHelper.WritePriceSplitInItems)
				{
					// Preisanteile in BA00 schreiben
					if (_nPreisanteile >= 1)
					{
						if (UPComp1 > 99999999.99M)
						{
							loadStatistics.AddWarning("Preisanteil zu groß");
							string lsMessage = String.Format("Der erste Preisanteil der Position{0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, UPComp1);
							loadStatistics.AddWarning(lsMessage);

							tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
							tMessage xmsg = new tMessage("W2085", // id
												"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
												"GetGAEB90Export()",                   // Methoden Prototyp
												"Warning", // "Error", "Warning", "Info"
												"Preisanteil zu groß",
												lsMessage,                       // long message text
												xmsgSrc); // source location
							loadStatistics.MessagesQuote.AddWarning(xmsg);

							gaeb90Item.PricePart1 = "          ";    // leer setzen
						}
						else if (UPComp1 < 0.00M)
						{
							loadStatistics.AddWarning("Preisanteil negativ");
							string lsMessage = String.Format("Der erste Preisanteil der Position {0} von {1} ist negativ."
								+ "[nl]Das GAEB 90 Dateiformat verbietet dies."
								+ "[nl]Der Preisanteil wird als \"nicht angegeben\" gespeichert.", _gaeb90RawOz, UPComp1);
							loadStatistics.AddWarning(lsMessage);

							tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
							tMessage xmsg = new tMessage("W2086", // id
												"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
												"GetGAEB90Export()",                   // Methoden Prototyp
												"Warning", // "Error", "Warning", "Info"
												"Preisanteil negativ",
												lsMessage,                       // long message text
												xmsgSrc); // source location
							loadStatistics.MessagesQuote.AddWarning(xmsg);

							gaeb90Item.PricePart1 = "          ";    // leer setzen
						}
						else
						{
							// Ten-digit cents field: 12.5 -> 1250 -> "0000001250". An unspecified
							// component is left blank.
							Int64 value = (Int64)(UPComp1 * 100);
							gaeb90Item.PricePart1 = UPComp1Specified ? string.Format("{0:D10}", value) : "          ";
						}
					}
					if (_nPreisanteile >= 2)
					{
						if (UPComp2 > 99999999.99M)
						{
							loadStatistics.AddWarning("Preisanteil zu groß");
							string lsMessage = String.Format("Der zweite Preisanteil der Position{0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, UPComp2);
							loadStatistics.AddWarning(lsMessage);

							tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
							tMessage xmsg = new tMessage("W2087", // id
												"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
												"GetGAEB90Export()",                   // Methoden Prototyp
												"Warning", // "Error", "Warning", "Info"
												"Preisanteil zu groß",
												lsMessage,                       // long message text
												xmsgSrc); // source location
							loadStatistics.MessagesQuote.AddWarning(xmsg);

							gaeb90Item.PricePart2 = "          ";    // leer setzen
						}
						else if (UPComp2 < 0.00M)
						{
							loadStatistics.AddWarning("Preisanteil negativ");
							string lsMessage = String.Format("Der zweite Preisanteil der Position {0} von {1} ist negativ."
								+ "[nl]Das GAEB 90 Dateiformat verbietet dies."
								+ "[nl]Der Preisanteil wird als \"nicht angegeben\" gespeichert.", _gaeb90RawOz, UPComp2);
							loadStatistics.AddWarning(lsMessage);

							tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
							tMessage xmsg = new tMessage("W2088", // id
												"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
												"GetGAEB90Export()",                   // Methoden Prototyp
												"Warning", // "Error", "Warning", "Info"
												"Preisanteil negativ",
												lsMessage,                       // long message text
												xmsgSrc); // source location
							loadStatistics.MessagesQuote.AddWarning(xmsg);

							gaeb90Item.PricePart2 = "          ";    // leer setzen
						}
						else
						{
							Int64 value = (Int64)(UPComp2 * 100);
							gaeb90Item.PricePart2 = UPComp2Specified ? string.Format("{0:D10}", value) : "          ";
						}
					}
					if (_nPreisanteile >= 3)
					{
						if (UPComp3 > 99999999.99M)
						{
							loadStatistics.AddWarning("Preisanteil zu groß");
							string lsMessage = String.Format("Der dritte Preisanteil der Position{0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, UPComp3);
							loadStatistics.AddWarning(lsMessage);

							tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
							tMessage xmsg = new tMessage("W2089", // id
												"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
												"GetGAEB90Export()",                   // Methoden Prototyp
												"Warning", // "Error", "Warning", "Info"
												"Preisanteil zu groß",
												lsMessage,                       // long message text
												xmsgSrc); // source location
							loadStatistics.MessagesQuote.AddWarning(xmsg);

							gaeb90Item.PricePart3 = "          ";    // leer setzen
						}
						else if (UPComp3 < 0.00M)
						{
							loadStatistics.AddWarning("Preisanteil negativ");
							string lsMessage = String.Format("Der dritte Preisanteil der Position {0} von {1} ist negativ."
								+ "[nl]Das GAEB 90 Dateiformat verbietet dies."
								+ "[nl]Der Preisanteil wird als \"nicht angegeben\" gespeichert.", _gaeb90RawOz, UPComp3);
							loadStatistics.AddWarning(lsMessage);

							tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
							tMessage xmsg = new tMessage("W2090", // id
												"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
												"GetGAEB90Export()",                   // Methoden Prototyp
												"Warning", // "Error", "Warning", "Info"
												"Preisanteil negativ",
												lsMessage,                       // long message text
												xmsgSrc); // source location
							loadStatistics.MessagesQuote.AddWarning(xmsg);

							gaeb90Item.PricePart3 = "          ";    // leer setzen
						}
						else
						{
							Int64 value = (Int64)(UPComp3 * 100);
							gaeb90Item.PricePart3 = UPComp3Specified ? string.Format("{0:D10}", value) : "          ";
						}
					}
					if (_nPreisanteile >= 4)
					{
						// Unlike parts 1 to 3, an oversized fourth part only warns; PricePart4 is
						// not assigned in this branch.
						if (UPComp4 > 99999999.99M)
						{
							loadStatistics.AddWarning("Preisanteil zu groß");
							string lsMessage = String.Format("Der vierte Preisanteil der Position{0} von {1} ist zu groß für das GAEB 90 Dateiformat.", _gaeb90RawOz, UPComp4);
							loadStatistics.AddWarning(lsMessage);

							tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
							tMessage xmsg = new tMessage("W2091", // id
												"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
												"GetGAEB90Export()",                   // Methoden Prototyp
												"Warning", // "Error", "Warning", "Info"
												"Preisanteil zu groß",
												lsMessage,                       // long message text
												xmsgSrc); // source location
							loadStatistics.MessagesQuote.AddWarning(xmsg);
						}
						else if (UPComp4 < 0.00M)
						{
							loadStatistics.AddWarning("Preisanteil negativ");
							string lsMessage = String.Format("Der vierte Preisanteil der Position {0} von {1} ist negativ."
								+ "[nl]Das GAEB 90 Dateiformat verbietet dies."
								+ "[nl]Der Preisanteil wird als \"nicht angegeben\" gespeichert.", _gaeb90RawOz, UPComp4);
							loadStatistics.AddWarning(lsMessage);

							tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
							tMessage xmsg = new tMessage("W2092", // id
												"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
												"GetGAEB90Export()",                   // Methoden Prototyp
												"Warning", // "Error", "Warning", "Info"
												"Preisanteil negativ",
												lsMessage,                       // long message text
												xmsgSrc); // source location
							loadStatistics.MessagesQuote.AddWarning(xmsg);

							gaeb90Item.PricePart4 = "          ";    // leer setzen
						}
						else
						{
							Int64 value = (Int64)(UPComp4 * 100);
							gaeb90Item.PricePart4 = UPComp4Specified ? string.Format("{0:D10}", value) : "          ";
						}
					}
				}


				// KZAug
				// Als Bidder ist output immer leer. Als Auftraggeber kommt er immer, als Standard: Ja.
				// Der UL kann alle positionen für Zuschlag vorsehen.
				if (MarkupItSpecified && MarkupIt == tgYesNo.Yes)
				{
					gaeb90Item.ZuBezuschlagen = true;
				}
				else
				{
					gaeb90Item.ZuBezuschlagen = false;
				}

				// ignorieren:
				// FremdField
				// NtiefField?
				// OptionsField


				// Kurztext, es gibt max 9 Zeilen mit je 70 Zeichen
				if (Description != null)
				{
					List<string> descrList = Description.ShortTextStrings(loadStatistics, _oz);
					if (descrList != null && descrList.Count > 0)
					{
						// Short text is wrapped to 70 characters, and at most the first 9
						// resulting lines are written.
						List<string> shortList = StringHelper.StringListConversion(descrList, 70, loadStatistics);
						int lineIndex = 1;
						foreach (string str in shortList)
						{
							gaeb90Item.AddShortTextLine(str);
							if (lineIndex == 9)
							{
								break;
							}
							lineIndex++;
						}
					}
				}

				// Für das putzen der Teilleistungstexte ist der Output des zweiten Long Text entscheidend.
				tgTextComplementKind? complement = null;
				if (Description != null)
				{
					// The complement kind returned here decides the TB/TA flag: Bidder gives TB,
					// any other value gives TA.
					complement = Description.GetD83Export(gaeb90Item, loadStatistics, _oz);
				}

				if (complement.HasValue)
				{
					if (complement.GetValueOrDefault() == tgTextComplementKind.Bidder && complement.HasValue)
					{
						gaeb90Item.TB = true;
					}
					else
					{
						gaeb90Item.TA = true;
					}
				}

				// Teilleistung
				if (Description != null && Description.Item != null && Description.Item is tgStLNo)
				{
					tgStLNo stLNo = Description.Item as tgStLNo;
					// An StLNo without a type counts as StLB. A type other than StLB or StLK sets
					// no flag and no number.
					if (stLNo.TypeSpecified)
					{
						if (stLNo.Type == tgStLNoType.StLB)
						{
							gaeb90Item.StLB = true;
							gaeb90Item.Stlnr = stLNo.Value;
						}
						else if (stLNo.Type == tgStLNoType.StLK)
						{
							gaeb90Item.STLK = true;
							gaeb90Item.Stlnr = stLNo.Value;
						}
					}
					else
					{
						// Standardmäßig StLB
						gaeb90Item.StLB = true;
						gaeb90Item.Stlnr = stLNo.Value;
					}
				}

				if (subDescrField != null && subDescrField.Length > 0)
				{
					foreach (tgSubDescr xmlSubDescr in subDescrField)
					{
						if (xmlSubDescr != null)
						{
							// Sub-descriptions are added to the parent, not to this node, so they
							// follow the position as siblings.
							xmlSubDescr.GetD83Export(parent, loadStatistics, _oz);
						}
					}
				}
			}
			catch (Exception ex)
			{
				loadStatistics.AddFatalError("Exception");
				string builder = "Fehler beim Speichern der Position\"" + _gaeb90RawOz + "\"" + "[nl]" + StringHelper.Message(ex, 3);
				loadStatistics.AddFatalError(builder);

				tMessageSource xmsgSrc = new tMessageSource(GetOz(), null);
				tMessage xmsg = new tMessage("E1117", // id
									"GAEB_DA_XML.Convert", "GaebXmlData.tgItem", // Assembly und Full Qualified class name
									"GetGAEB90Export()",                   // Methoden Prototyp
									"Error", // "Error", "Warning", "Info"
									"Exception",
									builder,                       // long message text
									xmsgSrc); // source location
				loadStatistics.MessagesQuote.AddError(xmsg);
			}
		}

		public void SetNewId()
		{
			idField = tgGAEB.BuildAwardUniqueNewID();
		}

		public void MarkItemsAsUntouched()
		{
			HasBeenTouched = false;
		}

		public void MarkItemAsNotAppl()
		{
			NotAppl = tgYesNo.Yes;
			NotApplSpecified = true;
		}

		/// <summary>
		/// Positions not touched during the merge get a fresh ID and are reported as newly added
		/// with I3029.
		/// </summary>
		public void UntouchedItemsWarning(LoadStatistics loadStatistics)
		{
			if (!HasBeenTouched)
			{
				SetNewId();

				string ozConv = GetOz();
				string strMessage = string.Format("Position {0} wurde dem LV hinzugefügt.", ozConv);
				loadStatistics.AddInfo("Import", strMessage);

				tMessageSource xmsgSrcLoc =
				  new tMessageSource(ozConv, // to aNo
							null);                                      // to aType - not known here
				tMessage xmsg =
				  new tMessage("I3029",            // id
							"GAEB_DA_XML.Convert",                  // Assembly
							"GaebXmlData.tgItemlist",                 // Full Qualified class name
							"MergeOrders(tgItemlist x86)",                // Methoden Prototyp
							"Info",                    // "Error", "Warning", "Info"
							"Positionszuordnung",
							strMessage,                        // long message text
							xmsgSrcLoc);                          // source location
				loadStatistics.MessagesQuote.AddInfo(xmsg);
			}
		}
	}
}
