/*
 * Holds the ordered, mixed list of items, markup items, performance descriptions and remarks for
 * one section, and passes every operation on to those entries by checking each one's runtime type.
 * The list is filled in one of two ways: XML deserialization through Items, or the constructor
 * that walks a GAEB90Node's children. Tree building, the exports, reduction and separation then
 * read it. The merge methods walk an incoming list and look for a partner entry here: by OZ for
 * items and markup items, by PerfNo for performance descriptions, and by ID or bidder complements
 * for remarks. Unmatched entries are reported through LoadStatistics. Most per-entry calls catch
 * exceptions, so one failing entry is logged and the walk goes on.
 */
namespace GaebXmlData
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using WinGAEB.Baum;

    /// <summary>
    /// XmlType without a name makes the XML type name the class name. EditorBrowsable Never hides
    /// the class from IntelliSense in consuming code, while it stays public for serialization.
    /// </summary>
    [System.Xml.Serialization.XmlType]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class tgItemlist : IXml2Tree
    {
        /// <summary>
        /// Backing list, kept in document order. The default constructor makes it empty, but the
        /// GAEB90Node constructor sets it to null when no child produced an entry. That is why
        /// nearly every method below tests it, or Items, for null first.
        /// </summary>
        private List<object> itemsField;

        /// <summary>
        /// Adds tree content for each entry under treeNode by calling that entry's own UpdateTree,
        /// in list order. Items, markup items and performance descriptions receive parentInfo
        /// unchanged. Remarks get a derived InfoClass marked as StructureRemark. A null Items adds
        /// nothing and reports nothing.
        /// </summary>
        public void UpdateTree (WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo)
        {
            // Items returns a new array on every read (see its getter), so this loop walks a
            // snapshot of the list.
            if (Items != null)
                foreach (object obj in Items)
                {
                    // Each type branch has its own try/catch. An exception in one entry is written
                    // to the file log and the loop continues with the next entry instead of
                    // leaving the rest of the tree unbuilt.
                    if (obj is tgItem)
                    {
                        try 
                        {
                            ((tgItem)obj).UpdateTree(treeNode, parentInfo);
                        } 
                        catch (Exception ex)
                        {
                            // The failure goes only to the file log under the method tag, not into
                            // any LoadStatistics, so the user sees no warning for it.
                            WinGAEB.WinGAEBGlobals.FileLog.LogException (WinGAEB.Tools.LogLevel.Error, 
                                                                         "tgItemList::UpdateTree()", 
                                                                         ex);
                        }
                    }
                    else if (obj is tgMarkupItem)
                    {
                        try 
                        {
                             ((tgMarkupItem)obj).UpdateTree(treeNode, parentInfo);
                        } 
                        catch (Exception ex)
                        {
                             WinGAEB.WinGAEBGlobals.FileLog.LogException (WinGAEB.Tools.LogLevel.Error, 
                                                                          "tgItemList::UpdateTree()", 
                                                                          ex);
                        }
                    }
                    else if (obj is tgPerfDescr)
                    {
                        try 
                        {
                             ((tgPerfDescr)obj).UpdateTree(treeNode, parentInfo);
                        } 
                        catch (Exception ex)
                        {
                             WinGAEB.WinGAEBGlobals.FileLog.LogException (WinGAEB.Tools.LogLevel.Error, 
                                                                          "tgItemList::UpdateTree()", 
                                                                          ex);
                        }
                    }
                    else if (obj is tgRemark)
                    {
                        try 
                        {
                            // A separate InfoClass built from parentInfo carries the
                            // StructureRemark element type for this remark only and leaves
                            // parentInfo as it is for the following siblings.
                            WinGAEB.InfoClass subInfo = new WinGAEB.InfoClass (parentInfo, false);
                            subInfo.ElementType = WinGAEB.DataElementType.StructureRemark;
                            ((tgRemark)obj).UpdateTree(treeNode, subInfo);
                        } 
                        catch (Exception ex)
                        {
                             WinGAEB.WinGAEBGlobals.FileLog.LogException (WinGAEB.Tools.LogLevel.Error, 
                                                                          "tgItemList::UpdateTree()", 
                                                                          ex);
                        }
                    }
                    else
                    {
                        // The four XmlElement mappings on Items only produce the handled types,
                        // but ItemsList allows any object to be added. Such an object is logged
                        // here and gets no tree node.
                        WinGAEB.WinGAEBGlobals.FileLog.Log (WinGAEB.Tools.LogLevel.Error, 
                                                            "tgItemList::UpdateTree()", 
                                                            "Falsches Objekt in tgItemList");
                    }
                }
        }

        /// <summary>
        /// Merges the entries of the incoming list x84 into their partners in this list and reports
        /// each incoming entry that has no partner. Nothing happens, and no warning is raised,
        /// unless both lists exist and are non-empty. Each incoming entry is matched by a
        /// type-specific key, and only the first partner found in this list is merged. No entry is
        /// added to or removed from this list here.
        /// </summary>
        public void Merge (tgItemlist x84, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (this.itemsField != null && x84.itemsField != null && 
                this.itemsField.Count > 0 && x84.itemsField.Count > 0)
            {
                // The outer loop walks x84 and the inner loops search this list. The cost
                // therefore grows with the product of both sizes, e.g. 200 incoming against 300
                // existing entries means up to 60,000 comparisons.
                foreach (object obj in x84.itemsField)
                {
                    if (obj is tgItem)
                    {
                        // posNew is the incoming item. Its normalized OZ, not its raw OZ, is what
                        // each target item's HasOz is asked about.
                        tgItem posNew = (tgItem) obj;
                        bool posFound = false;
                        foreach (object objX in this.itemsField)
                        {
                            // Only normal items in this list are candidates. A markup item with
                            // the same OZ is not considered for an incoming normal item.
                            if (objX is tgItem && ((tgItem)objX).HasOz(posNew.GetNormalizedOz()))
                            {
                                posFound = true;
                                ((tgItem)objX).Merge((tgItem)obj, loadStatistics);
                                // break keeps the merge to the first matching target, so a second
                                // target item with the same OZ never receives this data.
                                break;
                            }
                        }
                        if (!posFound)
                        {
                            // An unmatched entry is recorded three times: a short heading and the
                            // formatted text in the general warning list, and a structured
                            // tMessage in MessagesQuote.
                            loadStatistics.AddWarning ("Positionszuordnung");
                            string oz = posNew.GetOz();
                            string message = string.Format ("Die zu importierende Position {0} konnte nicht zugeordnet werden.", oz);
                            loadStatistics.AddWarning (message);
                            // The message source carries the raw OZ in its first slot and null in
                            // its second. The user-facing text also uses the raw OZ rather than
                            // the normalized key used for matching.
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (oz, null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2039", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "Merge(tgItemlist x84)", 
                                                                                                            "Warning", 
                                                                                                            "Positionszuordnung", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            // MessagesQuote collects the structured messages of this merge. Each
                            // branch below files its own message code there.
                            loadStatistics.MessagesQuote.AddWarning(message1);
                        }

                    }
                    else if (obj is tgMarkupItem)
                    {
                        // Incoming markup items are matched by their raw OZ from GetOz, unlike
                        // normal items above, which are matched by GetNormalizedOz.
                        tgMarkupItem posNew = (tgMarkupItem) obj;
                        bool posFound = false;
                        foreach (object objX in this.itemsField)
                        {
                            // Only markup items in this list are candidates here. MergeOrders, by
                            // contrast, also lets a normal item take an incoming markup item.
                            if (objX is tgMarkupItem && ((tgMarkupItem)objX).HasOz(posNew.GetOz()))
                            {
                                posFound = true;
                                ((tgMarkupItem)objX).Merge((tgMarkupItem)obj, loadStatistics);
                                break;
                            }
                        }
                        if (!posFound)
                        {
                            loadStatistics.AddWarning ("Positionszuordnung");
                            string oz = posNew.GetOz();
                            string message = string.Format ("Die zu importierende Position {0} konnte nicht zugeordnet werden.", oz);
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (oz, null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2040", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "Merge(tgItemlist x84)", 
                                                                                                            "Warning", 
                                                                                                            "Positionszuordnung", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesQuote.AddWarning(message1);
                       }

                   }
                    else if (obj is tgPerfDescr)
                    {
                        tgPerfDescr posNew = (tgPerfDescr) obj;
                        bool posFound = false;
                        foreach (object objX in this.itemsField)
                        {
                            // Performance descriptions pair when PerfNo is equal as a string. Two
                            // null PerfNo values also compare equal, so an incoming description
                            // without a number merges into the first target description that also
                            // has none.
                            if (objX is tgPerfDescr && ((tgPerfDescr)objX).PerfNo == posNew.PerfNo)
                            {
                                posFound = true;
                                ((tgPerfDescr)objX).Merge((tgPerfDescr)obj, loadStatistics);
                                break;
                            }
                        }
                        if (!posFound)
                        {
                            loadStatistics.AddWarning ("Positionszuordnung");
                            // PerfNo appears only in the text. The structured message below has no
                            // source object because a performance description offers no OZ here.
                            string message = string.Format("Die zu importierende Ausführungsbeschreibung {0} konnte nicht zugeordnet werden.", posNew.PerfNo);
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2041", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "Merge(tgItemlist x84)", 
                                                                                                            "Warning", 
                                                                                                            "Positionszuordnung", 
                                                                                                            message, 
                                                                                                            null); 
                            loadStatistics.MessagesQuote.AddWarning(message1);
                        }
                    }
                    else if (obj is tgRemark)
                    {
                        // Remarks are matched in two stages: first by a non-empty ID, then by
                        // bidder complement IDs. A remark that finds no ID partner and has no
                        // first bidder complement (IdOfFirstBidderComplement returns null) is left
                        // unmerged and produces no warning.
                        bool foundOne = false;

                        string id = ((tgRemark)obj).ID;
                        // A null or empty ID skips the ID stage, so two remarks are never paired
                        // just because both lack an ID.
                        if (!string.IsNullOrEmpty (id))
                        {
                            foreach (object objX in this.Items)
                            {
                                // ID equality is ordinary string comparison, so IDs that differ
                                // only in case do not match.
                                if (objX is tgRemark && ((tgRemark)objX).ID == id)
                                {
                                    foundOne = true;
                                    ((tgRemark)objX).Merge((tgRemark)obj, loadStatistics);
                                    break;
                                }
                            }
                        }
                        // If not found try xml format BTE
               
                        if (!foundOne)
                        {
                            // The bidder complement stage starts from the incoming remark's first
                            // bidder complement ID. A target qualifies when it has that ID and its
                            // HasBidderComplements also accepts the incoming remark's full set
                            // from IdsOfBidderComplements.
                            string bteID = ((tgRemark)obj).IdOfFirstBidderComplement();
                            if (bteID != null)
                            {
                                // If found, count occurances
                                int count = 0;
                                // Counting the candidates first decides whether the pairing is
                                // unambiguous before anything is merged.
                                foreach (object objX in this.Items)
                                {
                                    if (objX is tgRemark && 
                                        ((tgRemark)objX).HasBidderComplement(bteID) &&
                                        ((tgRemark)objX).HasBidderComplements(((tgRemark)obj).IdsOfBidderComplements()))
                                        count++;
                                }
                                // With exactly one candidate, the same test finds it again and it
                                // is merged. Any other count, including zero, goes to the
                                // index-based pairing in the else branch. With zero candidates no
                                // target can pass that stricter test, so the warning below is
                                // raised.
                                if (count == 1)
                                    // only one occurance
                                {
                                    foreach (object objX in this.Items)
                                    {
                                        if (objX is tgRemark && 
                                            ((tgRemark)objX).HasBidderComplement(bteID) &&
                                            ((tgRemark)objX).HasBidderComplements(((tgRemark)obj).IdsOfBidderComplements()))
                                        {
                                            // The lone candidate is merged and foundOne suppresses
                                            // the warning.
                                            foundOne = true;
                                            ((tgRemark)objX).Merge((tgRemark)obj, loadStatistics);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Mehrfache Entitaeten mit gleicher BTE Nr:
                                    // Texte mit gleichem IndexDuringMerge werden einander zugeordnet.
                                    
                                    if (((tgRemark)obj).IndexDuringMerge < 0)
                                    {
                                        // Indizierung ist noch nicht vorhanden.
                                        // Von 1 aufwärts nummerieren.
                                        // Beide Dateien inkrementell nummerieren, um
                                        // im Merge den selben Index für die anzuhängenden Texte zu bekommen,
                                        // wenn die Anzahl der unterschiedlichen BTE in Donator und Akzeptor im ersten Versuch übereinstimmen
                                        
                                        int index = 1;
                                        // Numbering counts every remark that has any bidder
                                        // complement, not only those with bteID, in list order
                                        // starting at 1. Example: target remarks with complements
                                        // A, B, A get 1, 2, 3, and source remarks A, B, A also get
                                        // 1, 2, 3. The second source A therefore pairs with the
                                        // third target, not the first.
                                        foreach (object objX in this.Items)
                                        {
                                            if (objX is tgRemark &&
                                                ((tgRemark)objX).HasBidderComplement())
                                            	((tgRemark)objX).IndexDuringMerge = index++;
                                        }
                                        // The source list is numbered from 1 as well, so equal
                                        // positions get equal indexes. Items copies only the
                                        // array; the remarks in it are the objects of the lists
                                        // themselves. The indexes therefore stay on them, and
                                        // later source remarks in this merge find a non-negative
                                        // index and skip renumbering.
                                        index = 1;
                                        foreach (object objX in x84.Items)
                                        {
                                            if (objX is tgRemark &&
                                                ((tgRemark)objX).HasBidderComplement())
                                            	((tgRemark)objX).IndexDuringMerge = index++;
                                        }
                                    }
                                    
                                    // zunächst nach indiziertem Text mit gleicher Merge-Index Nummer suchen
                                    
                                    foreach (object objX in this.itemsField)
                                    {
                                        // A target must pass both bidder complement tests and
                                        // carry the same IndexDuringMerge as the incoming remark.
                                        // The first such target is merged and the search stops.
                                        if (objX is tgRemark &&
                                            ((tgRemark)objX).HasBidderComplement(bteID) &&
                                            ((tgRemark)objX).HasBidderComplements(((tgRemark)obj).IdsOfBidderComplements()) &&
                                            ((tgRemark)objX).IndexDuringMerge == ((tgRemark)obj).IndexDuringMerge)
                                        {
                                            foundOne = true;
                                            ((tgRemark)objX).Merge((tgRemark)obj, loadStatistics);
                                            break;
                                        }
                                    }
                                }
                                
                                
                                // This warning covers only remarks that reached the bidder
                                // complement stage, with a bteID but no partner.
                                if (!foundOne)
                                {
                                    loadStatistics.AddWarning ("Positionszuordnung");
                                    string message = string.Format("Der zu importierende Hinweistext mit der BTE Nr. {0} konnte nicht zugeordnet werden.", bteID);
                                    loadStatistics.AddWarning (message);
                                    // The message source has no OZ. bteID fills the second slot,
                                    // where other branches put an entry's ID.
                                    WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (null, bteID);
                                    WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2042", 
                                                                                                                    "GAEB_DA_XML.Convert", 
                                                                                                                    "GaebXmlData.tgItemlist", 
                                                                                                                    "Merge(tgItemlist x84)", 
                                                                                                                    "Warning", 
                                                                                                                    "Positionszuordnung", 
                                                                                                                    message, 
                                                                                                                    messageSource); 
                                    loadStatistics.MessagesQuote.AddWarning(message1);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges quantities from x86 into the normal items of this list that answer to the
        /// incoming item's normalized OZ, using tgItem.MergeQuantities. Markup items and
        /// performance descriptions are skipped on purpose. Remarks fall through every branch. None
        /// of these three kinds produces a warning. As in Merge, nothing happens unless both lists
        /// exist and are non-empty.
        /// </summary>
        public void MergeQuantities (tgItemlist x86, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (this.itemsField != null && x86.itemsField != null &&
                this.itemsField.Count > 0 && x86.itemsField.Count > 0)
            {
                foreach (object obj in x86.itemsField)
                {
                    if (obj is tgItem)
                    {
                        // posOld is the incoming item. The lookup by normalized OZ, first match
                        // only, is the same as in Merge.
                        tgItem posOld = (tgItem) obj;
                        bool posFound = false;
                        foreach (object objX in this.itemsField)
                        {
                            if (objX is tgItem && ((tgItem)objX).HasOz(posOld.GetNormalizedOz()))
                            {
                                posFound = true;
                                ((tgItem)objX).MergeQuantities((tgItem)obj, loadStatistics);
                                break;
                            }
                        }
                        // An unmatched item gets the same three-part warning as in Merge, under
                        // its own message code and with this method's name as origin.
                        if (!posFound)
                        {
                            loadStatistics.AddWarning ("Positionszuordnung");
                            string oz = posOld.GetOz();
                            string message = string.Format ("Die zu importierende Position {0} konnte nicht zugeordnet werden.", oz);
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (oz, null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2043", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "MergeQuantities(tgItemlist x86)", 
                                                                                                            "Warning", 
                                                                                                            "Positionszuordnung", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesQuote.AddWarning(message1);
                        }
                    }
                    else
                        if (obj is tgMarkupItem)
                    {
                        // No quantities to merge
                   }
                    else if (obj is tgPerfDescr)
                    {
                        // No quantities to merge
                    }
                }
            }
        }

        /// <summary>
        /// Applies an order list x86 to this list. Partners are found as in Merge and receive
        /// MergeOrders. An incoming item or markup item without a partner is not warned about; it
        /// is handed to its own AddToX86 together with this list. Performance descriptions and
        /// remarks take no part.
        /// </summary>
        public void MergeOrders (tgItemlist x86, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (this.itemsField != null && x86.itemsField != null &&
                this.itemsField.Count > 0 && x86.itemsField.Count > 0)
            {
                foreach (object obj in x86.itemsField)
                {
                    if (obj is tgItem)
                    {
                        // Incoming normal items look only for normal items in this list, by
                        // normalized OZ.
                        tgItem posNew = (tgItem) obj;
                        bool posFound = false;
                        foreach (object objX in this.itemsField)
                        {
                            if (objX is tgItem && ((tgItem)objX).HasOz(posNew.GetNormalizedOz()))
                            {
                                posFound = true;
                                ((tgItem)objX).MergeOrders((tgItem)obj, loadStatistics);
                                break;
                            }
                        }
                        // This list is not being enumerated when AddToX86 runs. The inner loop has
                        // ended, and the outer loop walks x86's list, so what AddToX86 does to
                        // this list cannot break the enumeration.
                        if (!posFound)
                        {
                            ((tgItem)obj).AddToX86(loadStatistics, this);
                        }

                    }
                    else if (obj is tgMarkupItem)
                    {
                        // An incoming markup item is compared by raw OZ against both markup items
                        // and normal items in this list. Whichever comes first in list order takes
                        // it.
                        tgMarkupItem posNew = (tgMarkupItem) obj;
                        bool posFound = false;
                        foreach (object objX in this.itemsField)
                        {
                            // A markup target with a different OZ is skipped with continue so the
                            // search goes on. A matching one receives tgMarkupItem.MergeOrders.
                            if (objX is tgMarkupItem)
                            {
                                if (!((tgMarkupItem)objX).HasOz(posNew.GetOz()))
                                    continue;
                                posFound = true;
                                ((tgMarkupItem)objX).MergeOrders((tgMarkupItem)obj, loadStatistics);
                                break;
                            }
                            else if (objX is tgItem && ((tgItem)objX).HasOz(posNew.GetOz()))
                            {
                                // A normal item with the same OZ receives the incoming markup item
                                // through tgItem's MergeOrders overload for tgMarkupItem.
                                posFound = true;
                                ((tgItem)objX).MergeOrders((tgMarkupItem)obj, loadStatistics);
                                break;
                            }
                        }
                        // As with normal items, an unpartnered markup item goes to its own
                        // AddToX86 together with this list.
                        if (!posFound)
                        {
                            ((tgMarkupItem)obj).AddToX86(loadStatistics, this);
                       }

                   }
                    else if (obj is tgPerfDescr)
                    {
                        // No quantities thus no orders
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new list of copies, made with the copy constructors. It keeps items whose Qty
        /// is specified and non-zero and markup items whose IT is specified and non-zero. Remarks
        /// and performance descriptions are left out silently. Example: items with Qty 0, 3 and
        /// unspecified give a list with a single copy, that of the item with 3.
        /// </summary>
        public tgItemlist GetX86Bill()
        {
            // The result stays null, not an empty list, when the backing field is null or nothing
            // qualifies. Callers must handle null.
            tgItemlist x86Bill = null;
            if (this.itemsField != null)
            {
                List<object> newItemList = new List<object> ();
                foreach (object obj in itemsField)
                {
                    if (obj is tgItem)
                    {
                        tgItem item = obj as tgItem;
                        // Both conditions matter. An unspecified Qty is excluded even if its
                        // stored value is non-zero, and a specified zero is excluded as well.
                        if (item.QtySpecified && item.Qty != 0)
                        {
                            newItemList.Add(new tgItem(item));
                        }
                    }
                    else if (obj is tgMarkupItem)
                    {
                        tgMarkupItem markupItem = obj as tgMarkupItem;
                        if (markupItem.ITSpecified && markupItem.IT != 0)
                        {
                            newItemList.Add(new tgMarkupItem(markupItem));
                        }
                    }
                    else if (!(obj is tgPerfDescr || obj is tgRemark))
                    {
                        // Only types other than the four known ones reach this error. It is shown,
                        // not thrown, and the entry is skipped.
                        StringHelper.ShowError("Falsches Objekt in tgItemList", ErrorLevel.Error, ErrorAudience.Internal);
                    }
                }
                if (newItemList.Count > 0)
                {
                    x86Bill = new tgItemlist ();
                    // The backing field is set directly, replacing the empty list from the
                    // constructor, because the Items setter would append rather than replace.
                    x86Bill.itemsField = newItemList;
                }
            }
            return x86Bill;
        }

        /// <summary>
        /// Produces a parallel list of separated entries, with reduced choosing the reduced form.
        /// Items and markup items always add what their Separate returns. Performance descriptions
        /// and remarks add theirs only when it is non-null. Unlike GetX86Bill, the result is never
        /// null; a null backing field leaves it with the constructor's empty list.
        /// </summary>
        public tgItemlist Separate(bool reduced, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            
            tgItemlist mirroBasIte = new tgItemlist ();
            if (this.itemsField != null)
            {
                List<object> newItemList = new List<object> ();
                foreach (object obj in itemsField)
                {
                    if (obj is tgItem)
                    {
                        // No null check here, unlike the performance description and remark
                        // branches below.
                        newItemList.Add(((tgItem)obj).Separate(reduced));
                    }
                    else if (obj is tgMarkupItem)
                    {
                        newItemList.Add(((tgMarkupItem)obj).Separate(reduced));
                    }
                    else if (obj is tgPerfDescr)
                    {
                        // For reduced output a performance description is turned into its
                        // GetReducedX84 form, which receives loadStatistics. The full form comes
                        // from Separate, which takes no arguments.
                        if (reduced)
                        {
                            object descrItem = ((tgPerfDescr)obj).GetReducedX84(loadStatistics);
                            if (descrItem != null)
                                newItemList.Add(descrItem);
                        }
                        else
                        {
                            object descrItem = ((tgPerfDescr)obj).Separate();
                            if (descrItem != null)
                                newItemList.Add(descrItem);
                        }
                    }
                    else if (obj is tgRemark)
                    {
                        object remarkItem = ((tgRemark)obj).Separate(reduced);
                        if (remarkItem != null)
                            newItemList.Add(remarkItem);
                    }
                    else
                    {
                        // Unknown entries are left out of the result and reported to
                        // MessagesAward, not MessagesQuote.
                        loadStatistics.AddWarning ("Falsches Objekt");
                        string message = "Falsches Objekt in tgItemList";
                        loadStatistics.AddWarning (message);
                        WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2044", 
                                                                                                        "GAEB_DA_XML.Convert", 
                                                                                                        "GaebXmlData.tgItemlist", 
                                                                                                        "Separate()", 
                                                                                                        "Warning", 
                                                                                                        "Falsches Objekt", 
                                                                                                        message, 
                                                                                                        null); 
                        loadStatistics.MessagesAward.AddWarning(message1);
                        
                    }
                }
                // The new list replaces the constructor's empty list. The entries are whatever the
                // Separate calls returned, so the source list itself is not changed here.
                mirroBasIte.itemsField = newItemList;
            }
            return mirroBasIte;
            
        }

        /// <summary>
        /// Gives one key for the whole list. It is the normalized OZ of the first normal item.
        /// Failing that, it is the first markup item's normalized OZ or the first non-empty PerfNo,
        /// whichever comes first. Remarks never supply it. Example: [Remark, PerfDescr with empty
        /// PerfNo, MarkupItem] yields the markup item's normalized OZ, and a list of only remarks
        /// yields null. XmlIgnore keeps it out of serialized output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string IdOfFirstItem
        {
            get { 
                string id = null;
                if (this.Items != null)
                {
                    // First try to find a normal item with OZ
                    foreach (object obj in this.Items) 
                    {
                        if (obj is tgItem)
                        {
                            // The first normal item ends this loop even if its normalized OZ is
                            // null. The fallback below then still runs.
                            id = ((tgItem)obj).GetNormalizedOz();
                            break;
                        }
                    }
                    
                    // else find markup item with OZ or performance description with BoQ number
                    if (id == null)
                    {
                        foreach (object obj in this.Items) 
                        {
                            // A markup item ends the search at once, even with a null OZ. A
                            // performance description ends it only with a non-empty PerfNo.
                            if (obj is tgMarkupItem)
                            {
                                id = ((tgMarkupItem)obj).GetNormalizedOz();
                                break;
                            }
                            if (obj is tgPerfDescr)
                            {
                                id = ((tgPerfDescr)obj).PerfNo;
                                // A null or empty PerfNo is still stored in id before the loop
                                // goes on. A later entry may overwrite it, or it is returned as it
                                // is.
                                if (id != null && id.Length > 0)
                                    break;
                            }
                        }
                    }
                    
                    // else do not take into account remarks
                }
                return id;    
            }
        }

        /// <summary>
        /// Tells whether some entry answers to sOZ. Items and markup items are checked through
        /// HasOz and performance descriptions through HasPerfNo. Remarks never match.
        /// </summary>
        public bool HasItemWithOz(string sOZ)
        {
            bool result = false;
            if (sOZ != null)
            {
                // The null-coalescing empty array lets a list whose backing field is null answer
                // false instead of throwing.
                foreach(object obj in this.Items ?? new object[0])
                {
                    if (obj is tgItem)
                    {
                        if (!((tgItem)obj).HasOz(sOZ))
                            continue;
                        result = true;
                        break;
                    }
                    else if (obj is tgMarkupItem)
                    {
                        if (!((tgMarkupItem)obj).HasOz(sOZ))
                            continue;
                        result = true;
                        break;
                    }
                    else if (obj is tgPerfDescr)
                    {
                        if (((tgPerfDescr)obj).HasPerfNo(sOZ))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // A null sOZ is answered by the list itself: true only when IdOfFirstItem is null,
                // for example for an empty list or one holding only remarks.
                if (this.IdOfFirstItem == null)
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// Hands toExport, loadStatistics and export to every entry's GetExcelExport in list order.
        /// A null Items exports nothing and reports nothing, unlike GetD84Export and
        /// GetGAEB90Export.
        /// </summary>
        public void GetExcelExport(WinGAEB.ExportOrder toExport, WinGAEB.LoadStatistics.LoadStatistics loadStatistics, WinGAEB.ExcelExportData export)
        {
            if (Items != null)
            {
                foreach (object obj in Items)
                {
                    if (obj is tgItem)
                    {
                        // Each entry is guarded. An exception is shortened with
                        // StringHelper.Message(ex, 3), filed in MessagesAward, and the export
                        // continues with the next entry.
                        try
                        {
                            ((tgItem)obj).GetExcelExport(toExport, loadStatistics, export);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgItem.GetExcelExport: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            // The message source is taken from the failed entry, so the report
                            // points to the item's OZ.
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (((tgItem)obj).GetOz(), null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2045",                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                    "GaebXmlData.tgItemlist", 
                                                                                                    "GetExcelExport()", 
                                                                                                    "Warning", 
                                                                                                    "Exception", 
                                                                                                    message, 
                                                                                                    messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else if (obj is tgMarkupItem)
                    {
                        try
                        {
                            ((tgMarkupItem)obj).GetExcelExport(toExport, loadStatistics, export);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgMarkupItem.GetExcelExport: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            // Markup items are identified by their raw OZ, like normal items.
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (((tgMarkupItem)obj).GetOz(), null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2046", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetExcelExport()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else if (obj is tgPerfDescr)
                    {
                        try
                        {
                            ((tgPerfDescr)obj).GetExcelExport(toExport, loadStatistics, export);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgPerfDescr.GetExcelExport: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            // Performance descriptions and remarks are identified by ID. It fills
                            // the second source slot and the first stays null.
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (null, ((tgPerfDescr)obj).ID);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2047", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetExcelExport()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else if (obj is tgRemark)
                    {
                        try
                        {
                            ((tgRemark)obj).GetExcelExport(toExport, loadStatistics, export);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgRemark.GetExcelExport: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (null, ((tgRemark)obj).ID);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2048", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetExcelExport()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else
                    {
                        // An unknown entry is skipped and reported with no source, since nothing
                        // is known about it.
                        loadStatistics.AddWarning ("Falsches Objekt");
                        string message = "Falsches Objekt in tgItemList";
                        loadStatistics.AddWarning (message);
                        WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2049", 
                                                                                                        "GAEB_DA_XML.Convert", 
                                                                                                        "GaebXmlData.tgItemlist", 
                                                                                                        "GetExcelExport()", 
                                                                                                        "Warning", "Falsches Objekt", 
                                                                                                        message, 
                                                                                                        null); 
                        loadStatistics.MessagesAward.AddWarning(message1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first normal item or markup item for which HasOz(oz) holds, typed as
        /// ILineImporter. Returns null when none does or the list is empty. Performance
        /// descriptions and remarks are never returned.
        /// </summary>
        public ILineImporter GetObjectByOZ(string oz)
        {
            ILineImporter returnValue = null;
        
            // Checking the backing field first avoids iterating a null Items. An empty list
            // returns null without a loop.
            if(this.itemsField != null &&  this.itemsField.Count > 0 )
            {
                foreach( object obj in this.Items )
                {
                    if (obj is tgItem)
                    {
                        if (!((tgItem)obj).HasOz(oz))
                            continue;
                        returnValue = obj as tgItem;
                        break;
                    }
                    else if (obj is tgMarkupItem)
                    {
                        if (!((tgMarkupItem)obj).HasOz(oz))
                            continue;
                        returnValue = obj as tgMarkupItem;
                        break;
                    }
                    else if (obj is tgPerfDescr)
                        continue;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Finds the remark that a line refers to through its OzSubstituteID, but only among
        /// remarks after the entry named by line.LeadingOz. While LeadingOz is set, remarks are
        /// passed over. The first item or markup item with that OZ sets LeadingOz to null and opens
        /// the search. The change to line remains visible to the caller after return.
        /// </summary>
        public ILineImporter GetObjectByBidderComplementID( WinGAEB.Import.DA90ImportLine line)
        {
            ILineImporter returnValue = null;

            if(this.itemsField != null && this.itemsField.Count > 0 )
            {

                foreach( object obj in this.Items )
                {
                    if (obj is tgItem)
                    {
                        // Example: with entries [Item 1, Remark with complement B, Item 2, Remark
                        // with complement B] and LeadingOz naming Item 2, the first remark is
                        // skipped, LeadingOz is cleared at Item 2, and the second remark is
                        // returned. With LeadingOz null from the start, the first remark is
                        // returned.
                        if (line.LeadingOz != null && (obj as tgItem).HasOz(line.LeadingOz))
                            line.LeadingOz = null;
                        continue;
                        
                    }
                    else if (obj is tgMarkupItem)
                    {
                        if (line.LeadingOz != null && (obj as tgMarkupItem).HasOz(line.LeadingOz))
                            line.LeadingOz = null;
                        continue;
                        
                    }
                    else if (obj is tgPerfDescr)
                        continue;
                    else if (obj is tgRemark)
                    {
                            // Only once LeadingOz has been cleared, or was null, can a remark with
                            // the requested bidder complement end the search.
                            if(line.LeadingOz == null && (obj as tgRemark).HasBidderComplement(line.OzSubstituteID))
                            
                        {
                            returnValue = obj as tgRemark;
                            break;
                        }
                        continue;
                    }
               }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the first performance description whose HasPerfNo accepts line.OzSubstituteID,
        /// or null. Items and markup items are skipped, and remarks fall through the branches.
        /// Unlike GetObjectByBidderComplementID, it neither reads nor changes LeadingOz.
        /// </summary>
        public ILineImporter GetObjectByPerfDescID( WinGAEB.Import.DA90ImportLine line)
        {
            ILineImporter returnValue = null;

            if(this.itemsField != null && this.itemsField.Count > 0 )
            {

                foreach( object obj in this.Items )
                {
                    if (obj is tgItem)
                    {
                        continue;
                        
                    }
                    else if (obj is tgMarkupItem)
                    {
                        continue;
                        
                    }
                    else if (obj is tgPerfDescr)
                    {
                        if((obj as tgPerfDescr).HasPerfNo(line.OzSubstituteID))
                        {
                            returnValue = obj as tgPerfDescr;
                            break;
                        }
                        continue;
                    }
               }
            }
            return returnValue;
        }

        /// <summary>
        /// Asks every item and markup item to build its OZ from the given parent parts and adds up
        /// the counts they return. Example: three items returning 1 each give 3. An entry that
        /// throws adds 0 and is reported to MessagesAward. Performance descriptions and remarks are
        /// skipped without a report.
        /// </summary>
        public int BuildOZ(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, string ozPart, string normalizedOzPart)
        {
            int posCount = 0;
            if (Items != null)
            {
                foreach (object obj in Items)
                {
                    // Every entry receives the same ozPart and normalizedOzPart. Strings are
                    // passed by value, so one entry's call cannot change the prefix the next entry
                    // sees.
                    string newOzPart = ozPart; 
                    string newNormalizedOzPart = normalizedOzPart;
				    if (obj is tgItem)
                    {
                        try
                        {
                            posCount += ((tgItem)obj).BuildOZ(newOzPart, newNormalizedOzPart);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgItem.BuildOZ: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (((tgItem)obj).GetOz(), null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2050", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "BuildOZ()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else if (obj is tgMarkupItem)
                    {
                        try
                        {
                            posCount += ((tgMarkupItem)obj).BuildOZ(newOzPart, newNormalizedOzPart);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgMarkupItem.BuildOZ: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (((tgMarkupItem)obj).GetOz(), null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2051", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "BuildOZ()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else if (!(obj is tgPerfDescr || obj is tgRemark))
                    {
                        loadStatistics.AddWarning ("Falsches Objekt");
                        string message = "Falsches Objekt in tgItemList";
                        loadStatistics.AddWarning (message);
                        WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2052", 
                                                                                                        "GAEB_DA_XML.Convert", 
                                                                                                        "GaebXmlData.tgItemlist", 
                                                                                                        "BuildOZ()", 
                                                                                                        "Warning", 
                                                                                                        "Falsches Objekt", 
                                                                                                        message, 
                                                                                                        null); 
                        loadStatistics.MessagesAward.AddWarning(message1);
                   }
                }
            }
            return posCount;
        }

        /// <summary>
        /// Adds the export lines of every entry under parent by calling each entry's GetD84Export
        /// in list order. Exceptions and unknown entries are reported and skipped, so one bad entry
        /// does not stop the rest. A null Items produces a warning rather than a silent empty
        /// export.
        /// </summary>
        public void GetD84Export(WinGAEB.GAEB90ExportLVGruppeNode parent, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (Items != null)
			{
				foreach (object obj in Items)
                {
                    if (obj is tgItem)
                    {
                        try
                        {
                            ((tgItem)obj).GetD84Export(parent, loadStatistics);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgItem.GetD84Export: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            // The failed item is identified by its raw OZ.
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (((tgItem)obj).GetOz(), null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2053", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetD84Export()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesQuote.AddWarning(message1);
                        }
                    }
                    else if (obj is tgMarkupItem)
                    {
                        try
                        {
                            ((tgMarkupItem)obj).GetD84Export(parent, loadStatistics);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgMarkupItem.GetD84Export: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            // The markup item warning carries no message source, unlike the item
                            // branch above.
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2054", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetD84Export()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            null); 
                            loadStatistics.MessagesQuote.AddWarning(message1);
                        }
                    }
                    else if (obj is tgPerfDescr)
                    {
                        try
                        {
                            ((tgPerfDescr)obj).GetD84Export(parent, loadStatistics);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgPerfDescr.GetD84Export: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            // Performance descriptions and remarks are identified by ID in the
                            // second source slot.
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (null, ((tgPerfDescr)obj).ID);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2055", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetD84Export()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesQuote.AddWarning(message1);
                        }
                    }
                    else if (obj is tgRemark)
                    {
                        try
                        {
                            ((tgRemark)obj).GetD84Export(parent, loadStatistics);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgRemark.GetD84Export: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (null, ((tgRemark)obj).ID);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2056", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetD84Export()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesQuote.AddWarning(message1);
                        }
                    }
                    else
                    {
                        loadStatistics.AddWarning ("Falsches Objekt");
                        string message = "Falsches Objekt in tgItemList";
                        loadStatistics.AddWarning (message);
                        WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2057", 
                                                                                                        "GAEB_DA_XML.Convert", 
                                                                                                        "GaebXmlData.tgItemlist", 
                                                                                                        "GetD84Export()", 
                                                                                                        "Warning", 
                                                                                                        "Falsches Objekt", 
                                                                                                        message, 
                                                                                                        null); 
                        loadStatistics.MessagesAward.AddWarning(message1);
                    }
                }
            }
            else
            {
                // An absent list is reported under the heading Kein Objekt in MessagesQuote.
                loadStatistics.AddWarning ("Kein Objekt");
                string message = "Kein Objekt in tgItemList";
			    loadStatistics.AddWarning (message);
                WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2058", 
                                                                                                "GAEB_DA_XML.Convert", 
                                                                                                "GaebXmlData.tgItemlist", 
                                                                                                "GetD84Export()", 
                                                                                                "Warning", 
                                                                                                "Kein Objekt", 
                                                                                                message, 
                                                                                                null); 
                loadStatistics.MessagesQuote.AddWarning(message1);
            }
        }

        /// <summary>
        /// Builds the X31 list by converting each normal item with its GetX31. Items that return
        /// null, and all entries of other types, are left out. warning is passed by reference to
        /// every item in turn, so whatever one item leaves in it is what the next item receives and
        /// what the caller gets back.
        /// </summary>
        public GaebXmlX31Data.tgItemlistQD GetX31(ref string warning)
        {
            GaebXmlX31Data.tgItemlistQD x31Items = null;
            if (Items != null)
			{
                List<GaebXmlX31Data.tgItemQD> newItems = new List<GaebXmlX31Data.tgItemQD>();
				foreach (object obj in Items)
                {
                    if (obj is tgItem)
					{
                        try
                        {
                            // An exception from an item is written only to the file log. The item
                            // is skipped, and warning carries whatever the item set before
                            // failing.
                            GaebXmlX31Data.tgItemQD newPos = ((tgItem)obj).GetX31(ref warning);
                            if (newPos != null)
                                newItems.Add(newPos);
                        }
                        catch (Exception ex)
                        {
                            WinGAEB.WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, 
                                                                        "tgItemList::GetX31()", 
                                                                        ex);
                        } 
					} 
                    else if (!(obj is tgMarkupItem || obj is tgPerfDescr)) 
					{
					}
                }
                // An X31 list is created only when at least one item was converted. Otherwise the
                // method returns null, as it does for a null Items.
                if (newItems.Count > 0)
                {
                    x31Items = new GaebXmlX31Data.tgItemlistQD ();
                    x31Items.Item = newItems.ToArray();
                }
				return x31Items;
			}
			return null;
        }

        /// <summary>
        /// Merges X31 data into the normal items of this list that answer to the incoming item's
        /// normalized OZ. Warnings go through parentInfo.LoadStats instead of a separate statistics
        /// argument. Both lists must be non-empty. The length check reads Items, which copies the
        /// list, and the search then reads itemsField directly.
        /// </summary>
        public void Merge (GaebXmlX31Data.tgItemlistQD x31, WinGAEB.InfoClass parentInfo)
        {
            if (this.Items != null && x31.Item != null &&
                this.Items.Length > 0 && x31.Item.Length > 0)
            {
                foreach (object obj in x31.Item)
                {
                    if (obj is GaebXmlX31Data.tgItemQD)
                    {
                        GaebXmlX31Data.tgItemQD posNew = (GaebXmlX31Data.tgItemQD) obj;
                        bool posFound = false;
                        foreach (object objX in this.itemsField)
                        {
                            // The first target item whose HasOz accepts the incoming normalized OZ
                            // receives the data through its Merge overload for tgItemQD and
                            // parentInfo.
                            if (objX is tgItem && ((tgItem)objX).HasOz(posNew.GetNormalizedOz()))
                            {
                                posFound = true;
                                ((tgItem)objX).Merge((GaebXmlX31Data.tgItemQD)obj, parentInfo);
                                break;
                            }
                        }
                        // The unmatched-item warning mirrors the one in Merge for x84, but is
                        // filed through parentInfo.LoadStats.
                        if (!posFound)
                        {
                            string oz = posNew.GetOz();
                            string message = string.Format ("Die zu importierende Position {0} konnte nicht zugeordnet werden.", oz);
                            parentInfo.LoadStats.AddWarning("Positionszuordnung");
                            parentInfo.LoadStats.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (oz, null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2059", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "Merge(GAEBXmlX31Data.tgItemlistQD x31)", 
                                                                                                            "Warning", 
                                                                                                            "Positionszuordnung", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            parentInfo.LoadStats.MessagesQuote.AddWarning(message1);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Reports whether any normal item holds quantities and stops at the first that does.
        /// Markup items, performance descriptions and remarks are never asked. A null Items gives
        /// false.
        /// </summary>
        public bool ContainsQuantities()
        {
            bool containsQty = false;
            if (Items != null)
            {
                foreach(object obj in Items)
                {
                    if (obj is tgItem)
                    {
                        try 
                        {
                            // An item that throws is logged to the file log and counts as having
                            // no quantities, so the scan goes on.
                            if (((tgItem)obj).ContainsQuantities())
                            {
                                containsQty = true;
                                break;
                            }
                        } 
                        catch (Exception ex)
                        {
                            WinGAEB.WinGAEBGlobals.FileLog.LogException (WinGAEB.Tools.LogLevel.Error, 
                                                                         "tgItemList::ContainsQuantities()", 
                                                                          ex);
                        }
                    }
                        
                    else if (!(obj is tgMarkupItem || obj is tgPerfDescr))
                    {
                        // Nothing special to do
                    }
                }
            }
            return containsQty;
        }

        /// <summary>
        /// Calls ZeroQty on each normal item and sums the returned counts. A failing item is
        /// reported to MessagesAward and adds 0. Entries of unknown type are reported too, while
        /// markup items, performance descriptions and remarks are skipped silently.
        /// </summary>
        public int ZeroQty(WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            int posCount = 0;
            if (Items != null)
            {
                foreach(object obj in Items)
                {
                    if (obj is tgItem)
                    {
                        try
                        {
                            posCount += ((tgItem)obj).ZeroQty();
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgItem.ZeroQty: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (((tgItem)obj).GetOz(), null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2060", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "ZeroQty()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                        
                    else if (!(obj is tgMarkupItem || obj is tgPerfDescr || obj is tgRemark))
                    {
                        loadStatistics.AddWarning ("Falsches Objekt");
                        string message = "Falsches Objekt in tgItemList";
                        loadStatistics.AddWarning (message);
                        WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2061", 
                                                                                                        "GAEB_DA_XML.Convert", 
                                                                                                        "GaebXmlData.tgItemlist", 
                                                                                                        "ZeroQty()", 
                                                                                                        "Warning", 
                                                                                                        "Falsches Objekt", 
                                                                                                        message, 
                                                                                                        null); 
                        loadStatistics.MessagesAward.AddWarning(message1);
                    }
                }
            }
            return posCount;
        }

        /// <summary>
        /// Same pattern as ZeroQty, but with BackupQty. Exceptions go only to the file log, and
        /// unknown entries raise an internal error through StringHelper.ShowError instead of load
        /// statistics.
        /// </summary>
        public int BackupQty ()
        {
            int posCount = 0;
            if (Items != null)
            {
                foreach(object obj in Items)
                {
                    if (obj is tgItem)
                    {
                        try 
                        {
                            posCount += ((tgItem)obj).BackupQty();
                        }
                        catch (Exception ex)
                        {
                            WinGAEB.WinGAEBGlobals.FileLog.LogException (WinGAEB.Tools.LogLevel.Error, 
                                                                         "tgItemList::BackupQty()", 
                                                                          ex);
                        }
                    }
                        
                    else if (!(obj is tgMarkupItem || obj is tgPerfDescr || obj is tgRemark))
                    {
                        StringHelper.ShowError("Falsches Objekt in tgItemList", ErrorLevel.Error, ErrorAudience.Internal);
                    }
                }
            }
            return posCount;
        }

        /// <summary>
        /// Builds a list of the reduced forms of all entries in order, passing loadStatistics and
        /// parentInfo to each. The result is never null: a null backing field leaves it with the
        /// constructor's empty list.
        /// </summary>
        public tgItemlist GetReducedXML(WinGAEB.LoadStatistics.LoadStatistics loadStatistics,
											WinGAEB.InfoClass parentInfo)
        {
			tgItemlist reducedItemlist = new tgItemlist ();
            if (this.itemsField != null)
            {
                List<object> newItemList = new List<object> ();
                foreach (object obj in itemsField)
                {
                    if (obj is tgItem)
                    {
                        // Every known entry adds whatever its GetReducedXML returns, with no null
                        // filter, unlike Separate's handling of performance descriptions and
                        // remarks.
                        newItemList.Add(((tgItem)obj).GetReducedXML(loadStatistics, parentInfo));
                    }
                    else if (obj is tgMarkupItem)
                    {
                        newItemList.Add(((tgMarkupItem)obj).GetReducedXML(loadStatistics, parentInfo));
                    }
                    else if (obj is tgPerfDescr)
                    {
                        newItemList.Add(((tgPerfDescr)obj).GetReducedXML(loadStatistics, parentInfo));
                    }
                    else if (obj is tgRemark)
                    {
                        newItemList.Add(((tgRemark)obj).GetReducedXML(loadStatistics, parentInfo));
                    }
                    else
                    {
						loadStatistics.AddWarning ("Falsches Objekt");
                        string message = "Falsches Objekt in tgItemList";
                        loadStatistics.AddWarning (message);
                        // An unknown entry offers no identity of its own, so the message source
                        // uses the parent's OZ and ID instead.
                        WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (parentInfo.OZ, parentInfo.ID);
                        WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2062", 
                                                                                                        "GAEB_DA_XML.Convert", 
                                                                                                        "GaebXmlData.tgItemlist", 
                                                                                                        "GetReducedXML()", 
                                                                                                        "Warning", 
                                                                                                        "Falsches Objekt", 
                                                                                                        message, 
                                                                                                        messageSource); 
                        loadStatistics.MessagesAward.AddWarning(message1);
                        
                   }
                }
                reducedItemlist.itemsField = newItemList;
            }
            return reducedItemlist;
        }
        
        /// <summary>
        /// Exports each entry under parent. Items and markup items call GetGAEB90Export with
        /// ExportHelper. Performance descriptions and remarks call their GetD83Export, which takes
        /// no helper. Errors are reported per entry to MessagesAward and the export continues. A
        /// null Items is also reported.
        /// </summary>
        public void GetGAEB90Export (WinGAEB.GAEB90ExportLVGruppeNode parent, 
                                        WinGAEB.LoadStatistics.LoadStatistics loadStatistics,
                                        WinGAEB.ExportHelper ExportHelper)
        {
            if (Items != null)
			{
				foreach (object obj in Items)
                {
                    if (obj is tgItem)
                    {
                        try
                        {
                            ((tgItem)obj).GetGAEB90Export(parent, loadStatistics, ExportHelper);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgItem.GetGAEB90Export: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (((tgItem)obj).GetOz(), null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2063", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetGAEB90Export()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else if (obj is tgMarkupItem)
                    {
                        try
                        {
                            ((tgMarkupItem)obj).GetGAEB90Export(parent, loadStatistics, ExportHelper);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgMarkupItem.GetGAEB90Export: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (((tgMarkupItem)obj).GetOz(), null);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2064", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetGAEB90Export()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else if (obj is tgPerfDescr)
                    {
                        // Performance descriptions are exported through GetD83Export here, while
                        // GetD84Export above uses their GetD84Export.
                        try
                        {
                            ((tgPerfDescr)obj).GetD83Export(parent, loadStatistics);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgPerfDescr.GetGAEB90Export: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (null, ((tgPerfDescr)obj).ID);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2065", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetGAEB90Export()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else if (obj is tgRemark)
                    {
                        try
                        {
                            ((tgRemark)obj).GetD83Export(parent, loadStatistics);
                        }
                        catch (Exception ex)
                        {
                            loadStatistics.AddWarning ("Exception");
                            string message = string.Format ("Exception in tgRemark.GetGAEB90Export: {0}", StringHelper.Message(ex, 3));
                            loadStatistics.AddWarning (message);
                            WinGAEB.LoadStatistics.tMessageSource messageSource = new WinGAEB.LoadStatistics.tMessageSource (null, ((tgRemark)obj).ID);
                            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2066", 
                                                                                                            "GAEB_DA_XML.Convert", 
                                                                                                            "GaebXmlData.tgItemlist", 
                                                                                                            "GetGAEB90Export()", 
                                                                                                            "Warning", 
                                                                                                            "Exception", 
                                                                                                            message, 
                                                                                                            messageSource); 
                            loadStatistics.MessagesAward.AddWarning(message1);
                        }
                    }
                    else
                    {
                        loadStatistics.AddWarning ("Falsches Objekt");
                        string message = "Falsches Objekt in tgItemList";
                        loadStatistics.AddWarning (message);
                        WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2067", 
                                                                                                        "GAEB_DA_XML.Convert", 
                                                                                                        "GaebXmlData.tgItemlist", 
                                                                                                        "GetGAEB90Export()", 
                                                                                                        "Warning", 
                                                                                                        "Falsches Objekt", 
                                                                                                        message, 
                                                                                                        null); 
                        loadStatistics.MessagesAward.AddWarning(message1);
                    }
                }
			} 
			else 
			{
                // A null Items is reported to MessagesAward under the heading Kein Objekt.
                loadStatistics.AddWarning ("Kein Objekt");
			    string message = "Falsches Objekt in tgItemList";
                loadStatistics.AddWarning (message);
                WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("W2068", 
                                                                                                "GAEB_DA_XML.Convert", 
                                                                                                "GaebXmlData.tgItemlist", 
                                                                                                "GetGAEB90Export()", 
                                                                                                "Warning", 
                                                                                                "Kein Objekt", 
                                                                                                message, 
                                                                                                null); 
                loadStatistics.MessagesAward.AddWarning(message1);
            }
        }

        /// <summary>
        /// Gives every known entry a new ID through its own SetNewId. Other objects are skipped
        /// silently. There is no exception guard, so a failing entry ends the loop and the
        /// exception reaches the caller.
        /// </summary>
        public void SetNewIds ()
        {
            if (Items != null) 
            {
                foreach (object item in Items)
                {
                    if (item is tgItem)
                        ((tgItem) item).SetNewId();
                    else if (item is tgMarkupItem)
                        ((tgMarkupItem) item).SetNewId();
                    else if (item is tgPerfDescr)
                        ((tgPerfDescr) item).SetNewId();
                    else if (item is tgRemark)
                            ((tgRemark) item).SetNewId();
                }
            }
        }
        /// <summary>
        /// Calls MarkItemsAsUntouched on items and markup items. Exceptions are swallowed without
        /// any log entry. Performance descriptions and remarks are not visited.
        /// </summary>
        public void MarkItemsAsUntouched ()
        {
            if (this.Items != null)
            {
                foreach (object obj in Items)
                {
                    if (obj is tgItem)
                    {
                        try 
                        {
                             ((tgItem)obj).MarkItemsAsUntouched();
                        } 
                        catch (Exception)
                        {
                        }
                    }
                    else if (obj is tgMarkupItem)
                    {
                        try 
                        {
                             ((tgMarkupItem)obj).MarkItemsAsUntouched();
                        } 
                        catch (Exception)
                        {
                        }
                    }
                    else if (obj is tgPerfDescr)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Calls MarkItemAsNotAppl on items and markup items. Exceptions are swallowed without
        /// logging, and performance descriptions and remarks are left alone. AddToX86 below relies
        /// on this for a whole list.
        /// </summary>
        public void MarkItemsAsNotAppl ()
        {
            if (this.Items != null)
            {
                foreach (object obj in Items)
                {
                    if (obj is tgItem)
                    {
                        try 
                        {
                             ((tgItem)obj).MarkItemAsNotAppl();
                        } 
                        catch (Exception)
                        {
                        }
                    }
                    else if (obj is tgMarkupItem)
                    {
                        try 
                        {
                             ((tgMarkupItem)obj).MarkItemAsNotAppl();
                        } 
                        catch (Exception)
                        {
                        }
                    }
                    else if (obj is tgPerfDescr)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Appends this list to body.ItemsList, marks its items and markup items not applicable,
        /// and records an info message. The info text says the part is missing from the change
        /// order and has been marked as deleted.
        /// </summary>
        public void AddToX86 (WinGAEB.LoadStatistics.LoadStatistics loadStatistics, tgBoQBody body)
        {
            // The list is added as a reference, not a copy, so the marking done next also shows in
            // body.
            body.ItemsList.Add (this);
            this.MarkItemsAsNotAppl();
            string message = "Ein LV Teil ist im Änderungsauftrag nicht enthalten und wurde als gelöscht markiert.";
            loadStatistics.AddInfo ("Auftrag aktualisieren", message);
            // The info message names tgBoQBody.MergeOrders as its origin and goes to MessagesQuote
            // as well as the general info list.
            WinGAEB.LoadStatistics.tMessage message1 = new WinGAEB.LoadStatistics.tMessage ("I3028", 
                                                                                            "GAEB_DA_XML.Convert", 
                                                                                            "GaebXmlData.tgBoQBody", 
                                                                                            "MergeOrders()", 
                                                                                            "Info", 
                                                                                            "Auftrag aktualisieren", 
                                                                                            message, 
                                                                                            null); 
            loadStatistics.MessagesQuote.AddInfo(message1);
        }
        /// <summary>
        /// Lets each item and markup item report through its own UntouchedItemsWarning into
        /// loadStatistics. Exceptions are swallowed without logging, and performance descriptions
        /// and remarks are not visited.
        /// </summary>
        public void UntouchedItemsWarning (WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (this.Items != null)
            {
                foreach (object obj in Items)
                {
                    if (obj is tgItem)
                    {
                        try 
                        {
                             ((tgItem)obj).UntouchedItemsWarning(loadStatistics);
                        } 
                        catch (Exception)
                        {
                        }
                    }
                    else if (obj is tgMarkupItem)
                    {
                        try 
                        {
                             ((tgMarkupItem)obj).UntouchedItemsWarning(loadStatistics);
                        } 
                        catch (Exception)
                        {
                        }
                    }
                    else if (obj is tgPerfDescr)
                    {
                    }
                }
            }

        }

        /// <summary>
        /// The four XmlElement mappings let XmlSerializer read Item, MarkupItem, PerfDescr and
        /// Remark elements into this one array in document order. Each entry is written back under
        /// the element name of its type. Objects of other types added through ItemsList have no
        /// mapping, so the serializer cannot write them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MarkupItem", typeof(tgMarkupItem))]
        [System.Xml.Serialization.XmlElementAttribute("Remark", typeof(tgRemark))]
        [System.Xml.Serialization.XmlElementAttribute("PerfDescr", typeof(tgPerfDescr))]
        [System.Xml.Serialization.XmlElementAttribute("Item", typeof(tgItem))]
        public object[] Items
        {
            // The getter returns a new array on every read. Edits to that array do not reach the
            // list, and every loop over Items in this class walks a snapshot. It returns null when
            // the backing field is null.
            get { 
                if (this.itemsField != null)
                    return this.itemsField.ToArray();
                return null;
            }
            // The setter appends to the existing list instead of replacing it, and ignores null.
            // Reading XML therefore depends on the non-null list created by the default
            // constructor.
            set { 
                if (value != null)
                {
                    this.itemsField.AddRange(value);
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public List<object> ItemsList
        {
            // Live access to the backing list without copying. Changes made through it are seen by
            // every method here. XmlIgnore keeps the entries from being written twice, since Items
            // already carries them.
            get { return this.itemsField; }
        }

        public tgItemlist ()
        {
            // Starts with an empty list. The Items setter appends to it, and Separate and
            // GetReducedXML return it when their source list is null.
            this.itemsField = new List<object> ();
        }

        /// <summary>
        /// Builds the list from the children of a GAEB90Node in order. Each child node type is
        /// turned into an entry, and the other types are ignored. If no child produced an entry,
        /// the backing field ends up null rather than empty, so Items then returns null.
        /// </summary>
        public tgItemlist (GAEBBuildInfo buildInfo, GAEB90Node node, WinGAEB.LoadStatistics.LoadStatistics loadStatistics) : this ()
        {
            // Entries are collected in a local list and stored at the end, replacing the empty
            // list that this() created.
            List<object> itemList = new List<object> ();
            foreach (GAEB90Node child in node.Children)
            {
                switch (child.Type)
                {
                    case TNode.Ausfuehrungsbeschreibung:
                        // Children already flagged Consumed produce no performance description.
                        if (!child.Consumed)
                        {
                            tgPerfDescr perfDescr = new tgPerfDescr (child, loadStatistics);
                            if (perfDescr != null)
                                itemList.Add (perfDescr);
                        }
                        break;
                    // These node types add nothing to the list. A node's own children are not
                    // visited here.
                    case TNode.BeginnLV:
                        break;
                    case TNode.EndeLV:
                        break;
                    case TNode.Hinweistext:
                        // As with performance descriptions, a Consumed child produces no remark.
                        if (!child.Consumed)
                        {
                            tgRemark remark = new tgRemark (child, loadStatistics);
                            if (remark != null)
                                itemList.Add (remark);
                        }
                        break;
                    case TNode.Lohnaenderung:
                        break;
                    case TNode.Los:
                        break;
                    case TNode.Losgruppe:
                        break;
                    case TNode.LVGruppe:
                        break;
                    case TNode.Normalbeschreibung:
                        // A normal description becomes a markup item only when its first child has
                        // line type "21" and that child's MarkupMark returns "Z". In every other
                        // case, including a node with no children, it becomes a normal item.
                        bool isMarkup =  false;
                        object newChildObject = null;

                        // First check if it is a markup item
                        if (child.Children != null && child.Children.Count > 0)
                        {
                            GAEB90Node infoNode = child.Children [0];
                            if (infoNode.LineType == "21")
                            {
                                string markupMark = infoNode.MarkupMark();
                                isMarkup = (markupMark == "Z");
                            }
                        }

                        if (isMarkup)
                            newChildObject = new tgMarkupItem(buildInfo, child, loadStatistics);
                        else
                           newChildObject = new tgItem(buildInfo, child, loadStatistics);

                        // Constructor calls never yield null, so every Normalbeschreibung child
                        // adds exactly one entry.
                        if (newChildObject != null)
                            itemList.Add(newChildObject);
                        break;
                    // These three node types always become normal items, never markup items, and
                    // only when the node has children.
                    case TNode.LeitUndUnterbeschreibung:
                    case TNode.LeitUndUnterbeschreibungAusfuehr:
                    case TNode.LeitUndUnterbeschreibungWiederh:
                        object itemWithLb = null;
                        if (child.Children != null && child.Children.Count > 0)
                            itemWithLb = new tgItem(buildInfo, child, loadStatistics);

                        if (itemWithLb != null)
                            itemList.Add(itemWithLb);
                        break;
                    // The same markup test as Normalbeschreibung, but here a node without children
                    // produces no entry at all, whereas Normalbeschreibung still creates a tgItem.
                    case TNode.NormalbeschreibungWiederh:
                        object itemWiederh = null;
                        if (child.Children != null && child.Children.Count > 0)
                        {
                            isMarkup =  false;

                            // First check if it is a markup item
                            GAEB90Node infoNode = child.Children [0];
                            if (infoNode.LineType == "21")
                            {
                                string markupMark = infoNode.MarkupMark();
                                isMarkup = (markupMark == "Z");
                            }

                            // Now create item
                            if (isMarkup)
                                itemWiederh = new tgMarkupItem(buildInfo, child, loadStatistics);
                            else
                               itemWiederh = new tgItem(buildInfo, child, loadStatistics);
                       }

                        if (itemWiederh != null)
                            itemList.Add(itemWiederh);
                        break;
                    // Zeile children add nothing at this level.
                    case TNode.Zeile:
                        break;
                }
			}
          // An empty result is stored as null rather than as an empty list. The null checks in the
          // methods above then treat the list as having nothing to do.
          if (itemList != null && itemList.Count > 0)
               this.itemsField = itemList;
          else
               this.itemsField = null;
        }
    }
}
