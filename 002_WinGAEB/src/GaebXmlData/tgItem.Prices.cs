using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace GaebXmlData {

  public partial class tgItem : IXml2Tree, ILineImporter, IAddFormulaRow {

    #region bidder #####
    /// <summary>
    /// bidder
    /// </summary>

    public void SetQty(string value) {
      try {
        if (value == "" || value == " " || value == "n.a.") {
          this.Qty = 0;
          this.QtySpecified = false;
        } else {
          this.Qty = Convert.ToDecimal(value);
          this.QtySpecified = true;
        }
      } catch (Exception e) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetQty()", e );
      }
    }

    /// <summary>
    /// The empty markers clear UP. Anything else must be a German-formatted number, e.g. "1.234,50"
    /// becomes 1234.50. If parsing throws, the error is logged and UP and UPSpecified stay as they
    /// were.
    /// </summary>
    public void SetUP( string value ) {
      try {
        if ( value == "" || value == " " || value == "n.a." ) {
          this.UP = 0;
          this.UPSpecified = false;
        } else {
          // the GAEB 90 importers pass German numbers (FixedPointMask)
          this.UP = Convert.ToDecimal(value, System.Globalization.CultureInfo.GetCultureInfo("de-DE"));
          this.UPSpecified = true;
        }
      } catch ( Exception e ) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetUP()", e );
      }
    }

    /// <summary>
    /// Same as SetUP, but uses the current culture and returns the resulting UP. On a parse failure
    /// it resets UP to 0 and unspecified rather than keeping the old value, so a caller always gets
    /// 0 back for bad input.
    /// </summary>
    public decimal SetUPWithReturn( string value ) {
      try {
        if (value == "" || value == " " || value == "n.a.") {
          this.UP = 0;
          this.UPSpecified = false;
        } else {
          this.UP = Convert.ToDecimal(value);
          this.UPSpecified = true;
        }
      } catch ( Exception e ) {
        UP = 0;
        UPSpecified = false;
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetUP()", e );
      }
      return UP;
    }

    /// <summary>
    /// Sets the unit price that results from the price components. The price counts as specified
    /// only if at least one of the six components is specified. For example, "12.5" with no
    /// component set stores 12.5 but leaves UPSpecified false, so serialization omits it.
    /// </summary>
    public void SetUPFromUPComp(string value) {
      try {
        if (value == "" || value == " " || value == "n.a.") {
          this.UP = 0;
          this.UPSpecified = false;
        } else {
          this.UP = Convert.ToDecimal(value);
          this.UPSpecified = (bool)(this.UPComp1Specified || this.UPComp2Specified || this.UPComp3Specified || this.UPComp4Specified || this.UPComp5Specified || this.UPComp6Specified);
        } 
      } catch (Exception e) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetUPFromUPComp()", e );
      }
    }

    /// <summary>
    /// Parses the total price with the de-DE culture and rounds it to two decimals, with midpoints
    /// rounded away from zero. For example, "1.234,565" becomes 1234.57. TryParse reports
    /// unparsable text through its return value rather than by throwing, and that case zeroes the
    /// backing field directly.
    /// </summary>
    public void SetIT( string value ) {
      try {
        decimal result = 0;
        if (Decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.GetCultureInfo("de-DE"), out result)) {
          this.IT = Math.Round(result, 2, MidpointRounding.AwayFromZero);
          // The total is only marked as specified when the unit price already is, so SetUP must
          // run before SetIT for the total to be written out.
          this.ITSpecified = this.UPSpecified;
        } else {
          itField = 0;
          itFieldSpecified = false;
        }
      } catch ( Exception e ) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetIT()", e );
      }
    }

    /// <summary>
    /// The SetUPCompN methods all follow the same pattern: the empty markers clear the component,
    /// other text is parsed with the current culture, and a parse failure is logged with the
    /// previous value kept.
    /// </summary>
    public void SetUPComp1(string value) {
      try {
        if (value == "" || value == " " || value == "n.a.") {
          this.UPComp1 = 0;
          this.UPComp1Specified = false;
        } else {
          this.UPComp1 = Convert.ToDecimal(value);
          this.UPComp1Specified = true;
        }
      } catch (Exception e) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetUPComp1()", e );
      }
    }

    public void SetUPComp2(string value) {
      try {
        if (value == "" || value == " " || value == "n.a.") {
          this.UPComp2 = 0;
          this.UPComp2Specified = false;
        } else {
          this.UPComp2 = Convert.ToDecimal(value);
          this.UPComp2Specified = true;
        }
      } catch (Exception e) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetUPComp2()", e );
      }
    }

    public void SetUPComp3(string value) {
      try {
        if (value == "" || value == " " || value == "n.a.") {
          this.UPComp3 = 0;
          this.UPComp3Specified = false;
        } else {
          this.UPComp3 = Convert.ToDecimal(value);
          this.UPComp3Specified = true;
        }
      } catch (Exception e) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetUPComp3()", e );
      }
    }

    public void SetUPComp4(string value) {
      try {
        if (value == "" || value == " " || value == "n.a.") {
          this.UPComp4 = 0;
          this.UPComp4Specified = false;
        } else {
          this.UPComp4 = Convert.ToDecimal(value);
          this.UPComp4Specified = true;
        }
      } catch (Exception e) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetUPComp4()", e );
      }
    }

    public void SetUPComp5(string value) {
      try {
        if (value == "" || value == " " || value == "n.a.") {
          this.UPComp5 = 0;
          this.UPComp5Specified = false;
        } else {
          this.UPComp5 = Convert.ToDecimal(value);
          this.UPComp5Specified = true;
        }
      } catch (Exception e) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetUPComp5()", e );
      }
    }

    public void SetUPComp6(string value) {
      try {
        if (value == "" || value == " " || value == "n.a.") {
          this.UPComp6 = 0;
          this.UPComp6Specified = false;
        } else {
          this.UPComp6 = Convert.ToDecimal(value);
          this.UPComp6Specified = true;
        }
      } catch (Exception e) {
        WinGAEBGlobals.FileLog.LogException( LogLevel.Error, "tgItem::SetUPComp6()", e );
      }
    }
 
    /// <summary>
    /// A null or zero rate only clears VATSpecified and leaves the stored VAT value untouched. Any
    /// other rate goes through double to decimal, e.g. 19.0 becomes 19.
    /// </summary>
    public void SetVat(double? newVal) {
      if (newVal != null && newVal != 0.0) {
        VAT = (decimal)(double)(newVal);
        VATSpecified = true;
      } else {
        VATSpecified = false;
      }
    }

    /// <summary>
    /// Extension, because there are 5 horizontally aligned comments in one xml-element
    /// </summary>
    public void BidderCommentEdited(string value) {
      // Leading and trailing spaces, tabs and percent signs are stripped before testing for
      // content, so "% %" counts as empty. value must not be null, because Trim is called on it
      // directly.
      string strCleared = value.Trim(new char[] { ' ', '\t', '%' });
      if (strCleared.Length > 0 && strCleared != "n.a.") {
        this.bidCommFieldSpecified = true;
      } else {
        this.bidCommFieldSpecified = false;
      }
    }

    /// <summary>
    /// Extension, because for GAEB DA90 formulas can exist in this attribute.
    /// </summary>
    public void QDetermEdited(string value) {
      // The same characters are stripped, then the rest goes to SetQty. A formula that is not a
      // plain number makes SetQty log the error and keep the old quantity.
      string strCleared = value.Trim(new char[] { ' ', '\t', '%' });
      SetQty(strCleared);
    }

    #endregion //bidder

    /// <summary>
    /// Not serialized. It is true when either on-demand flag is set, whether the position has a
    /// price or not.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public Boolean OnDemandPosition {
      get {
        return _bOnDemandPositionWithPrice || _bOnDemandPositionWithoutPrice;
      }
    }

    #region merge #####

    /// <summary>
    /// Copies the bidder's values from x84 onto this item, one field at a time, and only for fields
    /// x84 marks as specified. All other values of this item stay as they were. bPrices records
    /// whether any price-related field arrived, and it decides whether the position counts as
    /// loaded.
    /// </summary>
    public void Merge(tgItem x84, LoadStatistics loadStatistics) {
      bool bPrices = false;
      // The quantity is only taken over when this item is flagged as quantity to be determined.
      // Fixed quantities from the original document are never overwritten here.
      if (this.qtyTBDFieldSpecified && this.qtyTBDField == tgYes.Yes && x84.QtySpecified) {
        this.QtySpecified = true;
        this.Qty = x84.Qty;
        bPrices = true;
        if (this.Qty != 0)
          loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsQTBDNotNull);
        else
          loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsQTBDNull);
      }
      if (x84.upFieldSpecified) {
        this.upField = x84.upField;
        this.upFieldSpecified = true;
        bPrices = true;
        if (this.upField != 0)
          loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionPricesNotNull);
        else
          loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionPricesNull);
      }
      if (x84.UPComp1Specified) {
        this.UPComp1 = x84.UPComp1;
        this.UPComp1Specified = true;
        bPrices = true;
      }
      if (x84.uPComp2FieldSpecified) {
        this.uPComp2Field = x84.uPComp2Field;
        this.uPComp2FieldSpecified = true;
        bPrices = true;
      }
      if (x84.uPComp3FieldSpecified) {
        this.uPComp3Field = x84.uPComp3Field;
        this.uPComp3FieldSpecified = true;
        bPrices = true;
      }
      if (x84.uPComp4FieldSpecified) {
        this.uPComp4Field = x84.uPComp4Field;
        this.uPComp4FieldSpecified = true;
        bPrices = true;
      }
      if (x84.uPComp5FieldSpecified) {
        this.uPComp5Field = x84.uPComp5Field;
        this.uPComp5FieldSpecified = true;
        bPrices = true;
      }
      if (x84.uPComp6FieldSpecified) {
        this.uPComp6Field = x84.uPComp6Field;
        this.uPComp6FieldSpecified = true;
        bPrices = true;
      }
      if (x84.discountPcntFieldSpecified) {
        this.discountPcntField = x84.discountPcntField;
        this.discountPcntFieldSpecified = true;
        bPrices = true;
      }
      if (x84.itFieldSpecified) {
        this.itField = x84.itField;
        this.itFieldSpecified = true;
        bPrices = true;
      }
      // VAT is copied but does not set bPrices, so an x84 that carries only VAT does not count
      // this position as loaded.
      if (x84.vATFieldSpecified) {
        this.vATField = x84.vATField;
        this.vATFieldSpecified = true;
      }
      if (x84.timeQuFieldSpecified) {
        this.timeQuField = x84.timeQuField;
        this.timeQuFieldSpecified = true;
        bPrices = true;
      }
      // The description is merged only when both sides have one. The position number _oz is passed
      // along for messages.
      if (this.descriptionField != null && x84.descriptionField != null)
        this.descriptionField.Merge(x84.descriptionField, loadStatistics, _oz);
      bool bBidComment = false;
      // The bid comment array is replaced as a whole, using deep copies made by the tgMLText copy
      // constructor. The counter is raised once per position if any copied entry has valid
      // content.
      if (x84.bidCommField != null && x84.bidCommField.Length > 0) {
        this.bidCommField = new tgMLText[x84.bidCommField.Length];
        int nIndex = 0;
        foreach (tgMLText mlText in x84.bidCommField) {
          this.bidCommField[nIndex] = new tgMLText(mlText);
          bBidComment |= this.bidCommField[nIndex].HasValidContent();
          ++nIndex;
        }
        this.bidCommFieldSpecified = x84.bidCommFieldSpecified;
      }
      if (bBidComment) {
        loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsBidderCommentNotNull);
      }
      if (x84.subDescrField != null && x84.subDescrField.Length > 0
        && this.subDescrField != null) {
        // Sub-descriptions are paired by index, so the pairing is only attempted when both arrays
        // have the same length. Otherwise no sub-description is merged, and the warning is added
        // as plain text and as message W2069.
        if (x84.subDescrField.Length == this.subDescrField.Length) {
          int nIndex = 0;
          foreach (tgSubDescr subDescr in this.subDescrField)
            subDescr.Merge(x84.subDescrField[nIndex++], loadStatistics, _oz);
        } else {
          loadStatistics.AddWarning("Positionszuordnung");
          String strText = String.Format("Die Unterbeschreibungen von Position {0} konnten nicht zugeordnet werden.", GetOz());
          loadStatistics.AddWarning(strText);
          WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource(GetOz(), null);
          WinGAEB.LoadStatistics.tMessage newError = new WinGAEB.LoadStatistics.tMessage("W2069", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "Merge(tgItem x84)", "Warning", "Positionszuordnung", strText, messageSource);
          loadStatistics.MessagesQuote.AddWarning(newError);
        }
      }
      if (bPrices) {
        ++loadStatistics.Positions_loaded;
      }
    }

    /// <summary>
    /// Merges quantities from x86 into this item. Unlike Merge, it takes a specified quantity
    /// whether or not this item is flagged quantity to be determined.
    /// </summary>
    public void MergeQuantities(tgItem x86, LoadStatistics  loadStatistics) {
      bool bPrices = false;
      // The original quantity is saved only on the first call. Later merges therefore keep the
      // first value, which GetExcelExport later shows as the quantity next to the merged one.
      if (!this.QtyBackupDone) { 
        this.QtyBackup = this.Qty;
        this.QtyBackupDone = true;
      }
      if (x86.QtySpecified) {
        this.QtySpecified = true;
        this.Qty = x86.Qty;
        bPrices = true;
        if (this.Qty != 0)
          loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsQTBDNotNull);
        else
          loadStatistics.Statistics.IncreaseCounterQuote(CounterTypeEnum.PositionsQTBDNull);
      }

      // Sub-descriptions follow the same index pairing as in Merge, using warning code W2070 when
      // the lengths differ.
      if (x86.subDescrField != null && x86.subDescrField.Length > 0
        && this.subDescrField != null) {
        if (x86.subDescrField.Length == this.subDescrField.Length) {
          int nIndex = 0;
          foreach (tgSubDescr subDescr in this.subDescrField)
            subDescr.MergeQuantities(x86.subDescrField[nIndex++], loadStatistics, _oz);
        } else {
          loadStatistics.AddWarning("Positionszuordnung");
          String strText = String.Format("Die Unterbeschreibungen von Position {0} konnten nicht zugeordnet werden.", GetOz());
          loadStatistics.AddWarning(strText);
          WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource(GetOz(), null);
          WinGAEB.LoadStatistics.tMessage newError = new WinGAEB.LoadStatistics.tMessage("W2070", "GAEB_DA_XML.Convert", "GaebXmlData.tgItem", "MergeQuantities(tgItem x86)", "Warning", "Positionszuordnung", strText, messageSource);
          loadStatistics.MessagesQuote.AddWarning(newError);
        }
      }

      if (bPrices) {
        ++loadStatistics.Positions_loaded;
      }
    }

    /// <summary>
    /// An order merge takes over only the ID, counts the position as loaded and marks it touched.
    /// No prices or quantities are copied. The overload for tgMarkupItem does the same.
    /// </summary>
    public void MergeOrders(tgItem x86, LoadStatistics loadStatistics) {
      this.ID = x86.ID;
      ++loadStatistics.Positions_loaded;
      this.HasBeenTouched = true;
    }

    public void MergeOrders(tgMarkupItem x86, LoadStatistics loadStatistics) {
      ++loadStatistics.Positions_loaded;
      this.HasBeenTouched = true;
      this.ID = x86.ID;
    }
    #endregion //merge

    #region separate #####

    /// <summary>
    /// Builds a new tgItem that carries only this item's price-related data. Classification and
    /// status flags, quantity variants, unit ranges and price info are explicitly marked
    /// unspecified. Prices, discount, total, VAT and time are copied together with their flags, and
    /// the description and sub-descriptions are separated recursively with the same reduced
    /// argument.
    /// </summary>
    public tgItem Separate(bool reduced) {
      tgItem separated = new tgItem();
      separated.acceptedFieldSpecified = false;
      separated.provisFieldSpecified = false;
      separated.provisAccptFieldSpecified = false;
      separated.lumpSumItemFieldSpecified = false;
      separated.notApplFieldSpecified = false;
      separated.hourItFieldSpecified = false;
      separated.keyItFieldSpecified = false;
      separated.uPBkdnFieldSpecified = false;
      separated.markupItFieldSpecified = false;
      separated.cOStatusFieldSpecified = false;
      separated.refDescrFieldSpecified = false;

      // The quantity is carried over only when a quantity-to-be-determined flag and a quantity are
      // both present. An ordinary fixed quantity is left out of the separated item.
      if (QtyTBDSpecified && QtySpecified) {
        separated.Qty = Qty;
        separated.QtySpecified = true;
      }
      
      separated.predQtyFieldSpecified = false;
      separated.billQtyFieldSpecified = false;
      separated.QU = null;
      separated.UP = UP;
      separated.UPSpecified = (bool)UPSpecified;
      separated.uP110FieldSpecified = false;
      separated.UPComp1 = UPComp1;
      separated.UPComp1Specified = (bool)UPComp1Specified;
      separated.UPComp2 = UPComp2;
      separated.UPComp2Specified = (bool)UPComp2Specified;
      separated.UPComp3 = UPComp3;
      separated.UPComp3Specified = (bool)UPComp3Specified;
      separated.UPComp4 = UPComp4;
      separated.UPComp4Specified = (bool)UPComp4Specified;
      separated.UPComp5 = UPComp5;
      separated.UPComp5Specified = (bool)UPComp5Specified;
      separated.UPComp6 = UPComp6;
      separated.UPComp6Specified = (bool)UPComp6Specified;
      separated.discountPcntField = discountPcntField;
      separated.discountPcntFieldSpecified = discountPcntFieldSpecified;
      separated.uPFromFieldSpecified = false;
      separated.uPAvgFieldSpecified = false;
      separated.uPToFieldSpecified = false;
      separated.uPWgFromFieldSpecified = false;
      separated.uPWgAvgFieldSpecified = false;
      separated.uPWgToFieldSpecified = false;
      separated.itField = itField;
      separated.itFieldSpecified = (bool)itFieldSpecified;
      separated.vATField = vATField;
      separated.vATFieldSpecified = (bool)vATFieldSpecified;
      separated.priceInfoFieldSpecified = false;
      separated.timeQuField = timeQuField;
      separated.timeQuFieldSpecified = (bool)timeQuFieldSpecified;

      if (Description != null)
        separated.Description = Description.Separate(reduced);

      separated.bidCommFieldSpecified = (bool)bidCommFieldSpecified;
      // Bid comments are deep-copied, but only while their flag is set. The flag itself is copied
      // either way.
      if (bidCommFieldSpecified && bidCommField != null) {
        separated.bidCommField = new tgMLText[bidCommField.Length];
        int nIndex = 0;
        foreach (tgMLText mlText in bidCommField)
          separated.bidCommField[nIndex++] = new tgMLText(mlText);
      }
      separated.sumDescrFieldSpecified = false;
      if (subDescrField != null) {
        separated.subDescrField = new tgSubDescr[subDescrField.Length];
        int nIndex = 0;
        foreach (tgSubDescr subDescr in subDescrField) {
          separated.subDescrField[nIndex++] = subDescr.Separate(reduced);
        }
      }
      // The product is duplicated through its copy constructor, whereas the id and ordinal parts
      // are assigned as they are.
      if (productField != null)
        separated.productField = new tgProduct(productField);
      separated.alterBidStatusFieldSpecified = false;
      if (idField != null)
        separated.idField = idField;
      if (rNoPartField != null)
        separated.rNoPartField = rNoPartField;
      if (rNoIndexField != null)
        separated.rNoIndexField = rNoIndexField;

      return separated;
    }

    #endregion //separate

    #region export #####
    /// <summary>
    /// Adds one summary row for this position to export, then optionally appends long text, bidder
    /// complement and bid comment rows, depending on the bits in toExport.DetailsToExport. Each
    /// call adds one to both the award and the offer position totals.
    /// </summary>
    public void GetExcelExport(ExportOrder toExport, LoadStatistics loadStatistics, ExcelExportData export) {
      ExcelExportLine line = new ExcelExportLine();
      line.OZ = "OZ " + this._oz;
      line.Descr = this._positionType;
      line.GroupNo = this._groupNo;

      if (!String.IsNullOrEmpty(this._positionSubType))
        line.Descr += " " + this._positionSubType;
      line.OldDescr = "Normalbeschreibung";
      if (Description != null) {
        String strText = this.Description.ShortTextFirstLinePart1(loadStatistics, this._oz, /*bOnlyFirstLine = */false);
        line.Text = strText;
      }


      // When an editable quantity document is being loaded, the quantity saved by MergeQuantities
      // goes into Quantity and the merged quantity into BillQty. The format gives one to three
      // decimals, e.g. 12.5 becomes "12.5" and 3 becomes "3.0", using the current culture's
      // separator.
      if (WinGAEBGlobals.LoadingEditableDA86) {
        line.Quantity = String.Format("{0:###0.0##}", this.qtyBackupField);
        line.BillQty = String.Format("{0:###0.0##}", this.Qty);
      } else {
        // A quantity-to-be-determined position shows the text "freie Menge" unless the export asks
        // for offer-relevant data. An unspecified quantity is written as 0.
        if (QtyTBDSpecified  && !toExport.OfferRelevantData) {
          line.Quantity = "freie Menge";
        } else {
          line.Quantity = String.Format("{0:###0.0##}", (QtySpecified ? Qty : 0));
        }
      }
      line.Unit = this._sQtyUnit;

      line.UnitPrice = null;
      line.PricePart1 = null;
      line.PricePart2 = null;
      line.PricePart3 = null;
      line.PricePart4 = null;
      line.PricePart5 = null;
      line.PricePart6 = null;

      // _nPreisanteile is the number of price components in use. Components up to that count are
      // filled, with "" where a component is unspecified, and the rest stay null. For example,
      // with 2 only PricePart1 and PricePart2 are set. The unit price is formatted the same way in
      // both branches.
      if (_nPreisanteile == 0) {
        line.UnitPrice = (this.UPSpecified) ? String.Format("{0:###0.00#}", UP) : "";
      } else {
        line.UnitPrice = (this.UPSpecified) ? String.Format("{0:###0.00#}", UP) : "";

        if (_nPreisanteile >= 1) {
          line.PricePart1 = (this.UPComp1Specified) ? String.Format("{0:###0.00#}", UPComp1) : "";
        }
        if (_nPreisanteile >= 2) {
          line.PricePart2 = (this.UPComp2Specified) ? String.Format("{0:###0.00#}", UPComp2) : "";
        }
        if (_nPreisanteile >= 3) {
          line.PricePart3 = (this.UPComp3Specified) ? String.Format("{0:###0.00#}", UPComp3) : "";
        }
        if (_nPreisanteile >= 4) {
          line.PricePart4 = (this.UPComp4Specified) ? String.Format("{0:###0.00#}", UPComp4) : "";
        }
        if (_nPreisanteile >= 5) {
          line.PricePart5 = (this.UPComp5Specified) ? String.Format("{0:###0.00#}", UPComp5) : "";
        }
        if (_nPreisanteile >= 6) {
          line.PricePart6 = (this.UPComp6Specified) ? String.Format("{0:###0.00#}", UPComp6) : "";
        }
      }
      // The total is always written, even when unspecified. Prices use two to three decimals, e.g.
      // 12.5 becomes "12.50".
      line.SumPrice = String.Format("{0:###0.00#}", IT);

      if (this.DiscountPcntSpecified) {
        line.DiscountRelative = String.Format("{0:###0.00#}", this.DiscountPcnt);
      } 
      if (this.timeQuFieldSpecified) {
        // The time is formatted with the German culture, e.g. 1.5 becomes "1,50". A missing time
        // is exported as "0".
        line.Time = timeQuField.ToString("###0.00#", System.Globalization.CultureInfo.CreateSpecificCulture("de-DE"));
      }
      else {
        line.Time = "0";
      }


      if (Description != null) {
        line.MlvNo = this.Description.WICNo;
      }

      export.Add(line);
      export.HeaderData.HeaderDataDetailsAward.PositionsTotal++;
      export.HeaderData.HeaderDataDetailsOffer.PositionsTotal++;
      if (Description != null && (toExport.DetailsToExport & ExportType.Langtext) != 0) {
        export.AddRange(Description.GetExcelExport(loadStatistics, this._oz));
      }
      if (Description != null && (toExport.DetailsToExport & ExportType.Bieterangabe) != 0) {
        export.AddRange(Description.GetExcelExportBidderComplement(loadStatistics, this._oz));
      }
      if (BidCommSpecified && BidComm != null && (toExport.DetailsToExport & ExportType.Bieterkommentar) != 0) {
        export.AddRange(this.GetBidCommExcelExport(toExport, loadStatistics));
      }
    }
    /// <summary>
    /// Turns the bid comment texts into export rows of at most 250 characters each, every row
    /// marked with OZ "BK". bidCommField must not be null, which the caller checks before calling.
    /// </summary>
    public List<ExcelExportLine> GetBidCommExcelExport( ExportOrder toExport, LoadStatistics loadStatistics ) {
      List<ExcelExportLine> lines = new List<ExcelExportLine>();
      List<String> stringsOfAllTags = new List<string>();

      foreach (tgMLText tag in bidCommField) {
        stringsOfAllTags.AddRange(tag.Strings());
      }

      // First pass: strings longer than 250 characters are cut into pieces of 250, e.g. a
      // 600-character string gives pieces of 250, 250 and 100.
      List<String> stringsMax250 = new List<String>();
      foreach ( String line in stringsOfAllTags) {
        if (line.Length > 250) {
          String newString = line.Substring(0, 250);
          stringsMax250.Add(newString);
          String restString = line.Substring(250);
          while (restString.Length > 250) {
            newString = restString.Substring(0, 250);
            stringsMax250.Add(newString);
            restString = restString.Substring(250);
          }
          stringsMax250.Add(restString);
        } else
          stringsMax250.Add(line);
      }
      ExcelExportLine line_ = null;
      // Second pass: pieces are joined with single spaces into the current row as long as the
      // result stays within 250 characters. For example, "abc" and "de" become "abc de". A piece
      // that would overflow closes the row and starts a new one.
      foreach (String text in stringsMax250)  {
        if (text != "<br>") {
          if (line_ == null) {
            line_ = new ExcelExportLine();
            line_.Text = text;
          } else if (line_.Text.Length + 1 + text.Length > 250) {
            line_.OZ = "BK";
            line_.Descr = "Bieterkommentar";
            lines.Add(line_);
            line_ = null;
            line_ = new ExcelExportLine();
            line_.Text = text;
          } else {
            line_.Text = line_.Text + " " + text;
          }
        } else if (line_ != null) { // "<br>" in a new tag
          line_.OZ = "BK";
          line_.Descr = "Bieterkommentar";
          lines.Add(line_);
          line_ = null;
        }
      }
      // The last open row is flushed here, since no "<br>" follows it.
      if (line_ != null) {
        line_.OZ = "BK";
        line_.Descr = "Bieterkommentar";
        lines.Add(line_);
        line_ = null;
      }
      return lines;
    }


    #endregion

  }


}
