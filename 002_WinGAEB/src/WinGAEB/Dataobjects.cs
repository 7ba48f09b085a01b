/*
 * Provides helpers for the GAEB data model: a comparer that orders load messages by error number
 * with nulls first, a check over an item's six unit-price components, and static builders that
 * assemble MarkupElement tables from cells, rows and width rows. SplitTables walks a MarkupElement
 * tree, and NeedsSplit decides for each table whether to cut it. A table is cut at the first tr
 * row whose markup or editable type differs from its first tr row, or after the first tr row in
 * size mode. The cut-off rows become a new table inserted right after it, and the scan repeats
 * until a pass inserts nothing. All splitting changes the children lists in place, so the caller's
 * tree holds the result after the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows;
using System.Resources;

namespace WinGAEB
{
    namespace DataObjects
    {
        /// <summary>
        /// Sorts messages by Severity "only") (!Wegen 'Tabelas Rasas' entfernt: , Ort (Ebene und Position)!) 
        /// </summary>
        public class MessageComparer : IComparer<LoadStatistics.tMessage>
        {
            #region IComparer<tMessage> Members

            /// <summary>
            /// Null messages sort before non-null ones, then ErrorNumber decides with a null number
            /// first. On equal numbers only whether MessageOrigin is null matters (null first). Two
            /// messages that both have an origin compare as equal, so the origin's content never
            /// affects the order.
            /// </summary>
            public int Compare(LoadStatistics.tMessage x, LoadStatistics.tMessage y)
            {
                if (x == null)
                {
                    if (y == null) return 0;
                    else return -1;
                }
                else
                {
                    if (y == null) return 1;
                    else
                    {
                        int retval = 0;

                        if (x.ErrorNumber == null || y.ErrorNumber == null)
                        {
                            if (x.ErrorNumber == null && y.ErrorNumber == null) retval = 0;
                            else if (x.ErrorNumber == null) retval = -1;
                            else retval = 1;
                        }
                        else retval = x.ErrorNumber.CompareTo(y.ErrorNumber);

                        if (retval != 0) return retval;
                        else if (x.MessageOrigin == null || y.MessageOrigin == null)
                        {
                            if (x.MessageOrigin == null && y.MessageOrigin == null) return 0;
                            else if (x.MessageOrigin == null) return -1;
                            else return 1;
                        }
                        else return 0;
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Wraps one item and checks its up to six unit-price components, each counted only when
        /// its matching Specified flag is set.
        /// </summary>
        public class PriceSplitCheck
        {
            private GaebXmlData.tgItem _MyItem;

            public PriceSplitCheck(GaebXmlData.tgItem myItem)
            {
                _MyItem = myItem;
            }

            /// <summary>
            /// Uses exact decimal equality with Sum(): components 10.50 and 4.25 match 14.75 but
            /// not 14.7499.
            /// </summary>
            public Boolean CheckSum(decimal sum)
            {
                Boolean result = false;
                if (Sum() == sum) result = true;
                return result;
            }

            /// <summary>
            /// True when at least one component, up to the count held in Preisanteile, is
            /// specified; see Existence.
            /// </summary>
            public Boolean CheckExistence()
            {
                Boolean result = false;
                if (Existence()) result = true;
                return result;
            }

            /// <summary>
            /// Unspecified components add nothing, so an item with no flag set sums to 0.
            /// </summary>
            public decimal Sum()
            {
                decimal result = 0M;
                if (_MyItem.UPComp1Specified) result += _MyItem.UPComp1;
                if (_MyItem.UPComp2Specified) result += _MyItem.UPComp2;
                if (_MyItem.UPComp3Specified) result += _MyItem.UPComp3;
                if (_MyItem.UPComp4Specified) result += _MyItem.UPComp4;
                if (_MyItem.UPComp5Specified) result += _MyItem.UPComp5;
                if (_MyItem.UPComp6Specified) result += _MyItem.UPComp6;
                return result;
            }

            /// <summary>
            /// Component k counts only if it is specified and Preisanteile is at least k. With
            /// Preisanteile 2 and only UPComp3 specified the result is false; with UPComp1
            /// specified it is true. A Preisanteile of 0 or below always gives false.
            /// </summary>
            private Boolean Existence()
            {
                Boolean result = false;
                if (_MyItem.UPComp1Specified && _MyItem.Preisanteile >= 1) result = true;
                if (_MyItem.UPComp2Specified && _MyItem.Preisanteile >= 2) result = true;
                if (_MyItem.UPComp3Specified && _MyItem.Preisanteile >= 3) result = true;
                if (_MyItem.UPComp4Specified && _MyItem.Preisanteile >= 4) result = true;
                if (_MyItem.UPComp5Specified && _MyItem.Preisanteile >= 5) result = true;
                if (_MyItem.UPComp6Specified && _MyItem.Preisanteile >= 6) result = true;
                return result;
            }
        }

        /// <summary>
        /// Static factories for td, tr, table and width-row (twr with twd children) MarkupElements.
        /// _columnCount is set from the number of cells on a row and from the first row on a table.
        /// </summary>
        public class TableElementBuilder
        {

            public static MarkupElement Cell(MarkupElement content)
            {
                MarkupElement myCell = new MarkupElement(ElementType.td);
                myCell.Children.Add(content);
                return myCell;
            }

            /// <summary>
            /// The text goes to the td constructor and is also added as a child span.
            /// </summary>
            public static MarkupElement Cell(String content)
            {
                MarkupElement myCell = new MarkupElement(ElementType.td, content);
                myCell.Children.Add(MarkupElement.Span(content));
                return myCell;
            }

            /// <summary>
            /// Same as Cell(String) plus a top-margin style; CellWithMoreMargin differs only in the
            /// larger margin value.
            /// </summary>
            public static MarkupElement CellWithMargin(String content)
            {
                MarkupElement myCell = new MarkupElement(ElementType.td, content);
                myCell.Style = "margin-top:2;";
                myCell.Children.Add(MarkupElement.Span(content));
                return myCell;
            }

            public static MarkupElement CellWithMoreMargin(String content)
            {
                MarkupElement myCell = new MarkupElement(ElementType.td, content);
                myCell.Style = "margin-top:5;";
                myCell.Children.Add(MarkupElement.Span(content));
                return myCell;
            }

            /// <summary>
            /// Unlike the string-only overloads, the td is created without the text, so the content
            /// lives only in the span. A null or empty cellStyle leaves the cell's style untouched,
            /// while spanStyle is passed on as given, null included.
            /// </summary>
            public static MarkupElement Cell(String content, String cellStyle, String spanStyle = null)
            {
                MarkupElement myCell = new MarkupElement(ElementType.td);
                if (cellStyle != null && cellStyle.Length > 0) myCell.Style = cellStyle;
                myCell.Children.Add(MarkupElement.Span(content, spanStyle));
                return myCell;
            }

            /// <summary>
            /// _columnCount equals the number of cells passed, whatever span styles they carry.
            /// </summary>
            public static MarkupElement Row(params MarkupElement[] cells)
            {
                MarkupElement myRow = new MarkupElement(ElementType.tr);
                myRow._columnCount = cells.Length;
                foreach (MarkupElement cell in cells) myRow.Children.Add(cell);
                return myRow;
            }

            public static MarkupElement Table(params MarkupElement[] rows)
            {
                MarkupElement myTable = new MarkupElement(ElementType.table);
                // The column count comes from the first row only; with no rows the table keeps its
                // default.
                if (rows.Length > 0) myTable._columnCount = rows[0]._columnCount;
                foreach (MarkupElement row in rows) myTable.Children.Add(row);
                return myTable;
            }

            /// <summary>
            /// SplitTables uses this to put a copied width row in front of the moved rows. The
            /// column count is read from firstRow, so it must not be null.
            /// </summary>
            public static MarkupElement Table(MarkupElement firstRow, MarkupElement[] rows)
            {
                MarkupElement myTable = new MarkupElement(ElementType.table);
                myTable.Children.Add(firstRow);
                myTable._columnCount = firstRow._columnCount;
                foreach (MarkupElement row in rows) myTable.Children.Add(row);
                return myTable;
            }

            /// <summary>
            /// Each preset is a table holding only a width row. A width of 0 leaves that twd
            /// without a style, and a positive width sets a fixed width (see TableWidthRow).
            /// </summary>
            public static MarkupElement TwoColumnsTable()
            {
                MarkupElement myTable = Table(new MarkupElement[] { TableWidthRow(new int[] { 0, 0 }) });
                return myTable;
            }

            public static MarkupElement ThreeColumnsTable()
            {
                MarkupElement myTable = Table(new MarkupElement[] { TableWidthRow(new int[] { 100, 100, 0 }) });
                return myTable;
            }

            public static MarkupElement FourColumnsTable()
            {
                MarkupElement myTable = Table(new MarkupElement[] { TableWidthRow(new int[] { 0, 0, 0, 0 }) });
                return myTable;
            }

            public static MarkupElement FiveColumnsTable()
            {
                MarkupElement myTable = Table(new MarkupElement[] { TableWidthRow(new int[] { 75, 0, 0, 0, 75 }) });
                return myTable;
            }

            /// <summary>
            /// Maps each integer to a twd style: 0 gives no style, 150 gives "width:150;", and -3
            /// gives "width:3*;", with the sign dropped and a star appended.
            /// </summary>
            public static MarkupElement TableWidthRow(params int[] columnWidths)
            {
                MarkupElement result = new MarkupElement(ElementType.twr);
                result._columnCount = columnWidths.Length;
                foreach (int width in columnWidths)
                {
                    MarkupElement twd = new MarkupElement(ElementType.twd);
                    string styleString = null;
                    if (width > 0)
                    {
                        const string format1 = "width:{0:D};";
                        styleString = String.Format(format1, width);
                    }
                    else if (width < 0)
                    {
                        const string format2 = "width:{0:D}*;";
                        int w = width * -1;
                        styleString = String.Format(format2, w);
                    }
                    twd.Style = styleString;
                    result.Children.Add(twd);
                }
                return result;
            }

            /// <summary>
            /// Takes ready style strings and keeps each unchanged unless its width is 500 or more
            /// or is not a plain integer. Null or empty entries give a twd without a style.
            /// </summary>
            public static MarkupElement TableWidthRow(string[] columnWidths)
            {
                MarkupElement result = new MarkupElement(ElementType.twr);
                result._columnCount = columnWidths.Length;
                foreach (string width in columnWidths)
                {
                    MarkupElement twd = new MarkupElement(ElementType.twd);
                    string styleString = null;
                    if (width != null && width.Length > 0)
                    {
                        KeyValuePair<string, string> myWIdthValuePair = new KeyValuePair<string, string>("", "");
                        // When the helper reports a width entry in the style string, its value is
                        // checked below; otherwise the string is used unchanged.
                        if (WinGAEBStyle.GetKeyValuePairFromStyleString(width, "width", ref myWIdthValuePair))
                        {
                            int widthValue = 0;
                            if (int.TryParse(myWIdthValuePair.Value, out widthValue))
                            {
                                // Integer widths are capped: "width:750;" becomes "width:500;",
                                // while "width:120;" stays as it is.
                                if (widthValue < 500) styleString = width;
                                else styleString = Regex.Replace(width, @"width:\d+;", @"width:500;");
                            }
                            else
                            {
                                // For a value that is not a plain integer, such as "120.5px", the
                                // part before the first dot is parsed. "width:120.5px;" then
                                // becomes "width:120;", or "width:500;" from 500 up. If that part
                                // does not parse either, the twd gets no style.
                                String strNumber = myWIdthValuePair.Value.Split('.').First();
                                if (int.TryParse(strNumber, out widthValue))
                                {
                                    if (widthValue < 500) styleString = Regex.Replace(width, @"width:\d+\.?((?<=\.)\d+)?\w*;", String.Format(@"width:{0};", strNumber));
                                    else styleString = Regex.Replace(width, @"width:\d+\.?((?<=\.)\d+)?\w*;", @"width:500;");
                                }
                            }
                        }
                        else
                        {
                            styleString = width;
                        }
                    }
                    twd.Style = styleString;
                    result.Children.Add(twd);
                }
                return result;
            }

            /// <summary>
            /// Copies only the column count and each twd's style, so a split-off table gets its own
            /// width row and shares no elements with the source.
            /// </summary>
            public static MarkupElement TableWidthRow(MarkupElement srcTableWidthRow)
            {
                MarkupElement result = new MarkupElement(ElementType.twr);
                result._columnCount = srcTableWidthRow._columnCount;
                foreach (MarkupElement cell in srcTableWidthRow.Children)
                {
                    MarkupElement twd = new MarkupElement(ElementType.twd);
                    twd.Style = cell.Style;
                    result.Children.Add(twd);
                }
                return result;
            }

            /// <summary>
            /// Reports whether any cell of a tr or twr row has a style containing "span:"; other
            /// element types give false.
            /// </summary>
            static private bool ColumnSpan(MarkupElement row)
            {
                bool result = false;
                if (row.Type == ElementType.tr || row.Type == ElementType.twr)
                {
                    foreach (MarkupElement cell in row.Children)
                    {
                        if (cell.Style.Contains(@"span:"))
                        {
                            result = true;
                            break;
                        }
                    }
                }
                return result;
            }

            //splitParam: typeSplit: split tables with different format of the rows;
            //            sizeSplit: split tables without regarding the rows' format;
            public static void SplitTables(MarkupElement tableToSplit, DataClass.SplitParam splitParam, bool inRecursion)
            {
                // Only one table is split per pass. The outer loop is left right after the insert,
                // and the call at the end rescans tableToSplit from the start with inRecursion
                // set, so the inserted table is checked and split again. Example with sizeSplit: a
                // table of a width row and rows A, B, C becomes [width, A] followed by [width
                // copy, B, C], and the next pass turns the latter into [width copy, B] and [width
                // copy, C].
                int myTmpIdx = 0;
                MarkupElement myTmpTable = null;
                // SplitParam.none or an element without children does nothing, which is also where
                // the recursion stops.
                if (splitParam != DataClass.SplitParam.none && tableToSplit.Children != null && tableToSplit.Children.Count > 0)
                {
                    foreach (MarkupElement markupElement in tableToSplit.Children)
                    {
                        if (markupElement.Type == ElementType.table)
                        {
                            // index myTmpIdx counts the children of tableToSplit up to the loop variable markupElement
                            // Split may be initiated only if this is true
                            Boolean? myNeedsSplitResult = NeedsSplit(markupElement, splitParam);
                            // Only true starts a cut. Null (typeSplit with uniform or no tr rows)
                            // and false go to the else branch.
                            if (myNeedsSplitResult == true)
                            {
                                // The table's own types are saved before the first row's flags are
                                // merged in, and these saved values are what the split-off table
                                // receives.
                                MarkupElementType myFirstRow_ME_Type = MarkupElementType.None;
                                MarkupElementType mySplitTable_ME_Type = markupElement.MarkupType;
                                EditableMarkupElementType myFirstRow_EME_Type = EditableMarkupElementType.NotEditable;
                                EditableMarkupElementType mySplitTable_EME_Type = markupElement.EditableMarkupType;
                                Boolean myFirstOfSequence = true;

                                int myIdx = 0;
                                MarkupElement[] stRowsTmp = null;
                                MarkupElement myTmpTWR = null;

                                foreach (MarkupElement myTmpRow in markupElement.Children)
                                {
                                    if (myTmpRow.Type == ElementType.twr)
                                    {
                                        // working copy of the extant TableWidthRow
                                        myTmpTWR = TableElementBuilder.TableWidthRow(myTmpRow);
                                    }
                                    // if we catched a TW_row then the following somehow need be <tr>
                                    else if (myTmpRow.Type == ElementType.tr)
                                    {
                                        // the first element will be checked to determine 
                                        // the markup type of the next splitted table
                                        if (myFirstOfSequence)
                                        {
                                            myFirstOfSequence = false;
                                            myFirstRow_ME_Type = myTmpRow.MarkupType;
                                            myFirstRow_EME_Type = myTmpRow.EditableMarkupType;
                                            // push the markup type of the first to the single element to fit for next split
                                            if ((mySplitTable_ME_Type & myFirstRow_ME_Type) != myFirstRow_ME_Type)
                                            {
                                                markupElement.MarkupType = mySplitTable_ME_Type | myFirstRow_ME_Type;
                                            }
                                            if ((mySplitTable_EME_Type & myFirstRow_EME_Type) != myFirstRow_EME_Type)
                                            {
                                                markupElement.EditableMarkupType = mySplitTable_EME_Type | myFirstRow_EME_Type;
                                            }
                                        }

                                        // compare markup type of any next ME_type_row with the first
                                        // if different the next table will start here
                                        else if (myTmpRow.MarkupType != myFirstRow_ME_Type
                                            || myTmpRow.EditableMarkupType != myFirstRow_EME_Type
                                            || splitParam == DataClass.SplitParam.sizeSplit)
                                        {
                                            // create an temporary array of rows
                                            int myCount = markupElement.Children.Count - myIdx;
                                            // myIdx is the current row's position among all the
                                            // table's children, width row included, so the copied
                                            // range runs from the differing row to the last child.
                                            stRowsTmp = new MarkupElement[myCount];
                                            // copy the rest of the table's rows into that array
                                            markupElement.Children.CopyTo(myIdx, stRowsTmp, 0, myCount);
                                            // remove the rest of the actual table's rows
                                            markupElement.Children.RemoveRange(myIdx, myCount);
                                            // The inner loop must stop at once because its
                                            // children list was just shortened.
                                            break;
                                        }
                                    }
                                    // Counts every child, width rows too, so it stays a valid
                                    // index into markupElement.Children.
                                    myIdx++;
                                }

                                if (stRowsTmp != null)
                                {
                                    // The new table gets the last width row seen before the cut
                                    // and the table's types as they were before merging, and it
                                    // goes directly after the table it came from.
                                    myTmpTable = TableElementBuilder.Table(myTmpTWR, stRowsTmp);
                                    myTmpTable.MarkupType = mySplitTable_ME_Type;
                                    myTmpTable.EditableMarkupType = mySplitTable_EME_Type;
                                    tableToSplit.Children.Insert(myTmpIdx + 1, myTmpTable);
                                    stRowsTmp = null;
                                    // Leaving the outer foreach here is required: List<T> throws
                                    // on the next step of an enumeration after the list has been
                                    // changed.
                                    break;
                                }
                            }
                            else
                            {
                                // Here false comes from the size branch of NeedsSplit (at most one
                                // tr row) or from a SplitParam that neither branch handles.
                                // Uniform rows under typeSplit give null and skip this adjustment.
                                if (myNeedsSplitResult == false)
                                {
                                    // make the markup type of this table ready for later splits
                                    // otherwise the nest split will take wrong start and end
                                    MarkupElementType tmpTableHeadMarkupType = MarkupElementType.None;
                                    MarkupElementType tmpMyMarkupType = markupElement.MarkupType;
                                    EditableMarkupElementType tmpTableHeadEditableMarkupType = EditableMarkupElementType.NotEditable;
                                    EditableMarkupElementType tmpMyEditableMarkupType = markupElement.EditableMarkupType;

                                    foreach (MarkupElement myORrow in markupElement.Children)
                                    {
                                        // Only the first tr row is examined, since both branches
                                        // break. Its flags are merged into the table's flags
                                        // unless all of them are already set.
                                        if (myORrow.Type != ElementType.twr && myORrow.Type == ElementType.tr)
                                        {
                                            tmpTableHeadMarkupType = myORrow.MarkupType;
                                            tmpTableHeadEditableMarkupType = myORrow.EditableMarkupType;
                                            if ((tmpMyMarkupType & tmpTableHeadMarkupType) == tmpTableHeadMarkupType
                                                && (tmpMyEditableMarkupType & tmpTableHeadEditableMarkupType) == tmpTableHeadEditableMarkupType)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                markupElement.MarkupType = tmpMyMarkupType | tmpTableHeadMarkupType;
                                                markupElement.EditableMarkupType = tmpMyEditableMarkupType | tmpTableHeadEditableMarkupType;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Nested elements are descended into only on the outer pass. A
                                // rescanning pass (inRecursion true) examines only the direct
                                // children of tableToSplit.
                                if (!inRecursion)
                                {
                                    SplitTables(markupElement, splitParam, false);
                                }
                            }
                        }
                        else if (!inRecursion)
                        {
                            SplitTables(markupElement, splitParam, false);
                        }
                        // Position of the current child in tableToSplit, used as the insert point
                        // for a split-off table.
                        myTmpIdx += 1;
                    }
                    // A split happened in this pass, so tableToSplit is scanned again until a pass
                    // inserts nothing.
                    if (myTmpTable != null)
                    {
                        myTmpTable = null;
                        SplitTables(tableToSplit, splitParam, true);
                    }
                }
            }

            /// <summary>
            /// Returns true when the table should be cut, false when splitting is off or does not
            /// apply, and null under typeSplit when all tr rows share the first row's MarkupType
            /// and EditableMarkupType or there are none. Under sizeSplit alone a table needs a
            /// split as soon as it has a second tr row.
            /// </summary>
            static public Boolean? NeedsSplit(MarkupElement tableToSplit, DataClass.SplitParam splitParam)
            {
                Boolean? result = false;
                if (splitParam != DataClass.SplitParam.none)
                {
                    // typeSplit is tested as a flag, so it wins when combined with sizeSplit; the
                    // size branch runs only when splitParam equals sizeSplit exactly.
                    if ((splitParam & DataClass.SplitParam.typeSplit) == DataClass.SplitParam.typeSplit
                        && tableToSplit.Type == ElementType.table)
                    {
                        // this is to prove that the table holds more than one ME-Type .. but at least one
                        // => equal of unequal rows in one table
                        // By now only equal rows will be accepted. Everything else should become partitioned
                        //

                        MarkupElementType myME_Type = MarkupElementType.None;
                        EditableMarkupElementType myEME_Type = EditableMarkupElementType.NotEditable;

                        result = null;
                        bool firstRow = true;
                        // Width rows and other non-tr children are skipped. The first tr row sets
                        // the reference types, and the first differing tr row ends the scan with
                        // true.
                        foreach (MarkupElement tr in tableToSplit.Children)
                        {
                            if (tr.Type == ElementType.tr)
                            {
                                if (firstRow)
                                {
                                    firstRow = false;
                                    myME_Type = tr.MarkupType;
                                    myEME_Type = tr.EditableMarkupType;
                                    continue;
                                }
                                else
                                {
                                    if (myME_Type != tr.MarkupType || myEME_Type != tr.EditableMarkupType)
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (splitParam == DataClass.SplitParam.sizeSplit)
                    {
                        if (tableToSplit.Type == ElementType.table)
                        {
                            bool firstRow = true;
                            foreach (MarkupElement tr in tableToSplit.Children)
                            {
                                if (tr.Type == ElementType.tr)
                                {
                                    if (firstRow) firstRow = false;
                                    else
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return result;
            }
        }
    }
}
