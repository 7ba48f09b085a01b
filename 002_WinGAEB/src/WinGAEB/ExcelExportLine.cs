/*
 * Builds tab-separated export text from GAEB line items. Each ExcelExportLine holds one row's cell
 * values as strings and renders them in ToString, choosing columns by testing bits of an
 * ExportType flag set. ExcelExportData is a list of these rows that share one
 * ExcelExportHeaderData. FillCounters writes a row count into that header. SaveToFile writes the
 * header's first line, then the header block if it is asked for, then every row in list order. The
 * header's unit-price component labels decide how many price-part cells each row gets, so pass the
 * same header data for every row.
 */
using System;
using System.Collections.Generic;
using WinGAEB.ImExport;

namespace WinGAEB
{
    public class ExcelExportLine
    {
        /// <summary>
        /// Placeholder written in a unit-price component cell when PricePart returns null, for
        /// example for a seventh component label.
        /// </summary>
        public const string sEmptyPrice = "---";

        public const string sDescrItem      = "Normalbeschreibung";
        public const string sDescrMarkup    = "Zuschlagsposition";
        public const string sDescrComplete  = "Langtextzeile";
        public const string sDescrBidComm   = "Bieterkommentar";
        public const string sDescrBidComp   = "Bieterangabe";
        public const string sDescrOutline   = "Kurztextzeile";
        public const string sDescrAddText   = "Zusatztextzeile";
        public const string sDescrRemark    = "Hinweistext";
        public const string sDescrPreAddText =  "Vorbemerkung";
        public const string sDescrPostAddText = "Nachspann";
        public const string sDescrLVPart    = "LV-Gruppe Normalgruppe";
        public const string sDescrLot       = "LV-Gruppe Los";

        public const string sOZ = "OZ";
        public const string sLT = "LT";
        public const string sZT = "ZT";
        public const string sBK = "BK";
        public const string sBA = "BA";
        public const string sHT = "HT";

        //Normalbeschreibung, Zuschlagsposition
        //Wenn ungleich Normalbeschreibung oder Zuschlagspostion: kein Einheitspreis, keine Aufschlüsselung

        public const int EXCEL_TEXT_LIMIT = 250;
        public const bool bWriteTextColumn = false;

        public string OZ { get; set; }
        public string Descr { get; set; }
        public string GroupNo { get; set; }

        /// <summary>
        /// ToString compares this with sDescrItem and sDescrMarkup to decide whether price cells
        /// are filled or left empty. The Typ column shows Descr, not this value.
        /// </summary>
        public string OldDescr { get; set; }
        public string Text { get; set; }
        public string Quantity { get; set; }
        public string BillQty { get; set; }
        public string Unit { get; set; }
        public string UnitPrice {get; set;}
        public string PricePart1 {get; set;}
        public string PricePart2 {get; set;}
        public string PricePart3 {get; set;}
        public string PricePart4 {get; set;}
        public string PricePart5 {get; set;}
        public string PricePart6 {get; set;}
        public string Time { get; set; }
        public string SumPrice { get; set; }
        public string DiscountRelative { get; set; }
        public string DiscountAbsolute { get; set; }
        public string SumPriceDiscounted { get; set; }
        public string MlvNo { get; set; }

        /// <summary>
        /// Maps 1 to 6 onto PricePart1 to PricePart6. Any other number, such as 0 or 7, gives null,
        /// which ToString writes as sEmptyPrice.
        /// </summary>
        public string PricePart(int partNo)  
        {
            string res = null;
            switch (partNo)
            {
                case 1 : res = PricePart1;
                    break;
                case 2 : res = PricePart2;
                    break;
                case 3 : res = PricePart3;
                    break; 
                case 4 : res = PricePart4;
                    break; 
                case 5 : res = PricePart5;
                    break; 
                case 6 : res = PricePart6;
                    break; 
            }
            return res;
        }

         public ExcelExportLine()
        {
            
        }

        public string ToString(ExportType toExport, char separator, ExcelExportHeaderData headerData)
        {
            // OZ is the first cell whatever flags are set. Every later cell is appended with a
            // leading separator, so a cell's position depends only on which flags are set.
            string excelLine  = OZ;
            if((toExport & ExportType.Typ) == ExportType.Typ)
            {
                // Typ adds two cells, the description and the group number, and writes null as
                // empty.
                excelLine += separator + (Descr ?? "") + separator + (GroupNo ?? "");
            }

            if ((toExport & ExportType.Zeitansatz) == ExportType.Zeitansatz)
            {
                // The Zeitansatz flag controls the MlvNo cell.
                excelLine += separator + MlvNo;
            }

            if ((toExport & ExportType.Kurztext)   == ExportType.Kurztext)
            {
                excelLine += separator + Text ?? "";
            }

            if ((toExport & ExportType.Menge)      == ExportType.Menge)
            {
                excelLine += separator + Quantity ?? "";
            }
            if ((toExport & ExportType.Abrechnungsmenge) == ExportType.Abrechnungsmenge)
            {
                excelLine += separator + BillQty ?? "";
            }
            if ((toExport & ExportType.Einheit)    == ExportType.Einheit)
            {
                excelLine += separator + Unit ?? "";
            }
            // Only normal-description and markup items carry prices. Every other kind of line goes
            // to the else branch, which appends the same number of separators but no values, so
            // rows with the same flags keep the same cell count.
            if (OldDescr != null && (OldDescr == ExcelExportLine.sDescrItem || OldDescr == ExcelExportLine.sDescrMarkup))
            {
                 if ((toExport & ExportType.Einheitspreis) == ExportType.Einheitspreis)
                 {
                    excelLine += separator + UnitPrice ?? sEmptyPrice;
                }

                if ((toExport & ExportType.EinheitspreisAnteil) == ExportType.EinheitspreisAnteil)
                {
                    
                    // One cell is appended per label in LblUPComps, numbering the parts from 1.
                    // With three labels the cells are PricePart1 to PricePart3, and any label
                    // beyond the sixth yields sEmptyPrice. NoUPComps only gates the loop; the
                    // number of labels sets how many cells are written.
                    if (headerData.NoUPComps > 0)
                    {
                        int cnt = 1;
                        foreach (string lbl in headerData.LblUPComps)
                        {
                            excelLine += separator + (PricePart(cnt++) ?? sEmptyPrice);
                        }
                    }
                }
            }
            else
            {
                if ((toExport & ExportType.Einheitspreis) == ExportType.Einheitspreis)
                {
                    excelLine += separator;
                }

                if ((toExport & ExportType.EinheitspreisAnteil) == ExportType.EinheitspreisAnteil)
                {
                    // Mirrors the priced branch with one empty cell per component label, so the
                    // price-part columns of unpriced lines stay empty but aligned.
                    if (headerData.NoUPComps > 0)
                    {
                        foreach (var label in headerData.LblUPComps)
                            excelLine += separator;
                                 
                    }
                }

            }

            if ((toExport & ExportType.Gesamtpreis) == ExportType.Gesamtpreis)
            {
                excelLine += separator + (SumPrice           ?? "");
            } 
            if ((toExport & ExportType.Nachlass)    == ExportType.Nachlass)
            {
                // Nachlass adds three cells: relative discount, absolute discount and discounted
                // total.
                excelLine += separator + (DiscountRelative   ?? "")
                           + separator + (DiscountAbsolute   ?? "")
                           + separator + (SumPriceDiscounted ?? "");
            }
            return excelLine;
        }
    }
    /// <summary>
    /// Rows in export order, plus the header data they are rendered against. HeaderData starts as
    /// null and must be set before SaveToFile; otherwise the first use of it throws and the save is
    /// reported as failed.
    /// </summary>
    public class ExcelExportData: List<ExcelExportLine>
    {
        public ExcelExportHeaderData HeaderData { get; set; }

        public ExcelExportData() { HeaderData = null; }
    
        public void FillCounters()
        {
            if(Count > 0 && HeaderData != null)
            {
                // Counts rows whose OZ begins with the OZ, HT or ZT tag and skips rows with a null
                // or empty OZ. For an empty list or a missing header nothing is written, so any
                // earlier count stays in place.
                HeaderData.HeaderDataDetailsAward.ElementsTotal = FindAll(p => (!string.IsNullOrEmpty(p.OZ) && (p.OZ.StartsWith("OZ") || p.OZ.StartsWith("HT") || p.OZ.StartsWith("ZT")))).Count;
            }
        }

        /// <summary>
        /// Returns true after the whole file is written. Any exception from creating or writing the
        /// file, or from a null HeaderData, is caught, handed back in exception and signalled by
        /// false, so callers must check the return value.
        /// </summary>
        public bool SaveToFile(string fileName, ExportType toExport, out Exception exception)
        {
            exception            = null;
            try
            {
                // File.Create overwrites an existing file. Text is written as UTF-16
                // (Encoding.Unicode), with tab as the cell separator throughout.
                using(var fileStream = System.IO.File.Create(fileName))
                using(var writer     = new System.IO.StreamWriter(fileStream, System.Text.Encoding.Unicode))
                {
                    var firstHeaderLine = HeaderData.FirstHeaderLine(toExport, '\t');
                    writer.WriteLine(firstHeaderLine);

                    // The header block is written only when the tender or offer header flag is
                    // set, while the first header line is always written.
                    if((toExport & (ExportType.KopfdatenAusschreibung | ExportType.KopfdatenAngebot)) != 0)
                    {
                        var headerLines = HeaderData.HeaderLines(toExport, '\t');

                        foreach (var s in headerLines)
                        {
                            writer.WriteLine(s);
                        }
                    }

                    foreach (var elementLine in this)
                    {
                        var headerLine  = elementLine.ToString(toExport, '\t', HeaderData);
                        writer.WriteLine(headerLine);
                    }
                    writer.Close();
                }
                return true;
            }
            catch(Exception ex)
            {
                exception = ex;
                return false;
            }
        }
    }
}
