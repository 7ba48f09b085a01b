/*
 * Holds the ordered, mixed children of a bill-of-quantities body: categories (tgBoQCtgy),
 * itemlists, performance descriptions and remarks. They are kept in two parallel lists, one with
 * the objects and one with their XML element names, and Items exposes them to XmlSerializer as a
 * choice-identified array. Nearly every method walks Items in order and dispatches on each child's
 * runtime type to the method of the same name on that child. Depending on the method, it sums the
 * counts, stops at the first hit for lookups, or collects the results into a new body. The
 * constructors build the lists from GAEB90 import nodes; the Merge methods fold another body's
 * children into matching children of this one. Unexpected child types are reported through
 * LoadStatistics or StringHelper.ShowError and are otherwise skipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Ink;
using System.Windows;
using WinGAEB.Baum;

namespace GaebXmlData
{
    /// <summary>
    /// The two backing lists must stay index-aligned: element i of itemsElementNameField names the
    /// XML element for element i of itemsField. Every builder in this class therefore adds to both
    /// lists together.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class tgBoQBody : IXml2TreeEx, ILineImporter
    {
        /// <summary>
        /// Ordered child objects of the body. A GAEB90 constructor that found nothing to add sets
        /// this to null, and then Items returns null.
        /// </summary>
        private List<Object> itemsField;
        /// <summary>
        /// Element name for each entry of itemsField at the same index. XmlSerializer uses it
        /// through the ItemsElementName choice identifier.
        /// </summary>
        private List<ItemsChoiceType5> itemsElementNameField;

        /// <summary>
        /// Only separates remarks from everything else, which is all that head and trailer
        /// detection needs.
        /// </summary>
        enum mytype
        {
            remark,
            other
        }

        /// <summary>
        /// Works in two passes over the children. The first classifies each child and decides which
        /// leading remarks form a preface and which trailing remarks form a trailer. The second
        /// renders the children into treeNode and stops before the trailer.
        /// </summary>
        public void UpdateTree(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo, bool bTrailerExtra, bool bMarkHeader)
        {
            if (Items != null)
            {
                // All three arrays are sized from Items, so index i in them refers to the i-th
                // child in both foreach loops below. Items returns a fresh copy each time it is
                // read, but the copies have the same order.
                mytype[] arTypes = new mytype[Items.Length];
                bool[] arSkipTail = new bool[Items.Length];
                bool[] arSkipHead = new bool[Items.Length];
                int i = 0;
                bool bHasBoQCtgys = false;
                bool bHasItemlists = false;

                // The classification pass. Only tgRemark counts as remark, and every other type
                // counts as other and therefore ends a run of leading or trailing remarks.
                foreach (object p in Items)
                {
                    arSkipTail[i] = false;
                    arSkipHead[i] = false;

                    // Records whether categories or itemlists occur at all, so the mixed-content
                    // check below can run once after the loop.
                    if (p is tgBoQCtgy)
                    {
                        arTypes[i] = mytype.other;
                        bHasBoQCtgys = true;
                    }
                    else if (p is tgItemlist)
                    {
                        arTypes[i] = mytype.other;
                        bHasItemlists = true;
                    }
                    else if (p is tgPerfDescr)
                        arTypes[i] = mytype.other;
                    else if (p is tgRemark)
                        arTypes[i] = mytype.remark;
                    else
                    {
                        arTypes[i] = mytype.other;
                        // An unknown child is still marked as other, so it ends the head and
                        // trailer runs, and it is also skipped when rendering.
                        parentInfo.LoadStats.AddWarning("Falsches Objekt in BoQBody");
                    }

                    i++;
                }

                // A body holding both categories and itemlists only produces a warning. Rendering
                // still goes on and shows both kinds in their original order.
                if (bHasBoQCtgys && bHasItemlists)
                {
                    string msg = "Ein LV-Teil (<BoQBody>) darf entweder Gliederungen oder Positionen " +
                                "enthalten, aber nicht beides. Bei der Weiterverarbeitung z.B. in Kalkulationsprogrammen " +
                                "kann dies zu Problemen führen";
                    // The same text is recorded twice: as a plain warning in LoadStats and as a
                    // structured tMessage in MessagesAward.
                    WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2233", "GAEB_DA_XML.Convert",
                        "GaebXmlData.tgBoQBody", "UpdateTree", "Warning", "Falsche Objektkombination in BoQBody", msg, null);
                    parentInfo.LoadStats.AddWarning(msg);
                    parentInfo.LoadStats.MessagesAward.AddWarning(m);
                }

                // Walks back from the end and marks the unbroken run of trailing remarks. For
                // example, the types [other, remark, remark] give arSkipTail [false, true, true],
                // and a body made only of remarks is marked entirely.
                if (bTrailerExtra)
                {
                    for (i = arSkipTail.Length - 1; i > -1; i--)
                    {
                        if (arTypes[i] != mytype.remark)
                            break;
                        arSkipTail[i] = true;
                    }
                }

                // Walks forward and marks the unbroken run of leading remarks. For example, the
                // types [remark, remark, other, remark] give arSkipHead [true, true, false,
                // false]; the last remark is not in the head.
                if (bMarkHeader)
                {
                    for (i = 0; i < arSkipHead.Length; i++)
                    {
                        if (arTypes[i] != mytype.remark)
                            break;
                        arSkipHead[i] = true;
                    }
                }

                // Resets the shared index for the rendering pass, which must move in step with the
                // classification arrays.
                i = 0;
                foreach (object p in Items)
                {
                    // The tail run always reaches the end of the list, so the first marked entry
                    // means every later entry is marked as well. Returning here leaves those
                    // remarks for UpdateTreeTrailer. If a body of only remarks has both flags set,
                    // this check wins and nothing is rendered here.
                    if (arSkipTail[i])
                        return;

                    if (p is tgBoQCtgy)
                    {
                        // Categories directly under a level-1 node are rendered with true as the
                        // third argument, and their trailer is emitted right after them by
                        // UpdateTreeTrailer. Deeper categories pass false for both flags.
                        if (treeNode.Level == 1)
                        {
                            ((tgBoQCtgy)p).UpdateTree(treeNode, parentInfo, true, false);
                            ((tgBoQCtgy)p).UpdateTreeTrailer(treeNode, parentInfo);
                        }
                        else
                            ((tgBoQCtgy)p).UpdateTree(treeNode, parentInfo, false, false);
                    }
                    else if (p is tgItemlist)
                        ((tgItemlist)p).UpdateTree(treeNode, parentInfo);
                    else if (p is tgPerfDescr)
                        ((tgPerfDescr)p).UpdateTree(treeNode, parentInfo);
                    else if (p is tgRemark)
                    {
                        // Each remark gets its own InfoClass built from parentInfo, so setting
                        // ElementType on it touches only the new object and not the one shared
                        // with its siblings.
                        WinGAEB.InfoClass localNodeInfo = new WinGAEB.InfoClass(parentInfo, false);
                        // Remarks in the leading run become Preface elements, and every other
                        // remark rendered here becomes a StructureRemark.
                        if (arSkipHead[i])
                            localNodeInfo.ElementType = WinGAEB.DataElementType.Preface;
                        else
                            localNodeInfo.ElementType = WinGAEB.DataElementType.StructureRemark;
                        ((tgRemark)p).UpdateTree(treeNode, localNodeInfo);
                    }

                    // The index moves forward for every child, including unknown types, so it
                    // stays aligned with the arrays.
                    i++;
                }
            }
        }

        /// <summary>
        /// Collects one lot descriptor per top-level category, using the explicit conversion from
        /// tgBoQCtgy to tGaebLot. Nested categories are not visited. With null Items, or with no
        /// categories, the result is an empty list and never null.
        /// </summary>
        public List<WinGAEB.LoadStatistics.tGaebLot> GetLotDescriptors()
        {
            List<WinGAEB.LoadStatistics.tGaebLot> returnValue = new List<WinGAEB.LoadStatistics.tGaebLot>();
            if (Items != null)
                foreach (Object p in Items)
                    if (p != null && p is tgBoQCtgy)
                        returnValue.Add((WinGAEB.LoadStatistics.tGaebLot)(tgBoQCtgy)p);
            return returnValue;
        }

        /// <summary>
        /// The counterpart of UpdateTree with bTrailerExtra set. It renders only the trailing run
        /// of remarks, each as a Trailer element, under the same treeNode.
        /// </summary>
        public void UpdateTreeTrailer(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo)
        {
            if (Items != null)
            {
                // Classifies the children the same way UpdateTree does, so both methods agree on
                // which remarks belong to the trailer.
                mytype[] arTypes = new mytype[Items.Length];
                bool[] arSkipHead = new bool[Items.Length];
                int i = 0;

                foreach (object p in Items)
                {
                    arSkipHead[i] = false;

                    if (p is tgBoQCtgy)
                        arTypes[i] = mytype.other;
                    else if (p is tgItemlist)
                        arTypes[i] = mytype.other;
                    else if (p is tgPerfDescr)
                        arTypes[i] = mytype.other;
                    else if (p is tgRemark)
                        arTypes[i] = mytype.remark;
                    else
                    {
                        arTypes[i] = mytype.other;
                        // Unknown children are reported again here. When UpdateTree and
                        // UpdateTreeTrailer both run on one body, the warning appears twice.
                        parentInfo.LoadStats.AddWarning("Falsches Objekt in BoQBody");
                    }

                    i++;
                }

                // Despite its name, arSkipHead marks the tail here: walking back from the last
                // child, each remark is marked until the first non-remark. For example, [other,
                // remark] marks only index 1.
                for (i = arSkipHead.Length - 1; i > -1; i--)
                {
                    if (arTypes[i] != mytype.remark)
                        break;
                    arSkipHead[i] = true;
                }

                i = 0;
                foreach (Object p in Items)
                {
                    // The index moves forward inside the condition, so it advances for every child
                    // whether the child is marked or not.
                    if (arSkipHead[i++])
                    {
                        if (p is tgBoQCtgy)
                            ((tgBoQCtgy)p).UpdateTree(treeNode, parentInfo, false, false);
                        else if (p is tgItemlist)
                            ((tgItemlist)p).UpdateTree(treeNode, parentInfo);
                        else if (p is tgPerfDescr)
                            ((tgPerfDescr)p).UpdateTree(treeNode, parentInfo);
                        else if (p is tgRemark)
                        {
                            WinGAEB.InfoClass localNodeInfo = new WinGAEB.InfoClass(parentInfo, false);
                            // Every entry reached here belongs to the trailing remark run, so each
                            // is rendered with ElementType Trailer in its own InfoClass derived
                            // from parentInfo.
                            localNodeInfo.ElementType = WinGAEB.DataElementType.Trailer;
                            ((tgRemark)p).UpdateTree(treeNode, localNodeInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true exactly when the last child is a tgRemark, which is the same test
        /// UpdateTreeTrailer uses to find a trailer. Returns false for null or empty Items.
        /// </summary>
        public bool HasTrailer()
        {
            bool hasTrailer = false;

            if (Items != null)
            {
                mytype[] arTypes = new mytype[Items.Length];
                int i = 0;

                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                        arTypes[i] = mytype.other;
                    else if (p is tgItemlist)
                        arTypes[i] = mytype.other;
                    else if (p is tgPerfDescr)
                        arTypes[i] = mytype.other;
                    else if (p is tgRemark)
                        arTypes[i] = mytype.remark;
                    else
                        arTypes[i] = mytype.other;

                    i++;
                }

                // The length guard keeps an empty Items array from being indexed at -1.
                if (arTypes.Length > 0 && arTypes[arTypes.Length - 1] == mytype.remark)
                {
                    hasTrailer = true;
                }
            }
            return hasTrailer;
        }

        /// <summary>
        /// Folds the children of x84 into the matching children of this body, one incoming child at
        /// a time. Each incoming child is merged into at most one existing child, the first that
        /// matches. Incoming children with no match are not added. Nothing happens unless both
        /// bodies have Items.
        /// </summary>
        public void Merge(tgBoQBody x84, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (x84.Items != null && Items != null)
            {
                foreach (Object p84 in x84.Items)
                {
                    if (p84 is tgBoQCtgy)
                    {
                        // Looks for the first existing category that contains the incoming
                        // category's OZ for its lot, and hands the rest of the merge to that
                        // category.
                        foreach (Object p in Items)
                        {
                            if (p is tgBoQCtgy)
                            {
                                tgBoQCtgy x = p as tgBoQCtgy;
                                tgBoQCtgy x2 = p84 as tgBoQCtgy;
                                if (x.ContainsOz(x2.GetOz(), x2.LotNo))
                                {
                                    ((tgBoQCtgy)p).Merge((tgBoQCtgy)p84, loadStatistics);
                                    break;
                                }
                            }
                        }
                    }
                    else if (p84 is tgItemlist)
                    {
                        // Itemlists are matched by the id of the incoming list's first item: the
                        // first existing itemlist that holds an item with that OZ receives the
                        // merge.
                        string ozOfFirstItemlistItem = ((tgItemlist)p84).IdOfFirstItem;
                        foreach (Object p in Items)
                        {
                            if (p is tgItemlist && ((tgItemlist)p).HasItemWithOz(ozOfFirstItemlistItem))
                            {
                                ((tgItemlist)p).Merge((tgItemlist)p84, loadStatistics);
                                break;
                            }
                        }
                    }
                    else if (p84 is tgPerfDescr)
                    {
                        foreach (Object p in Items)
                        {
                            // Performance descriptions are matched only by equal PerfNo, and the
                            // first match wins.
                            if (p is tgPerfDescr && ((tgPerfDescr)p).PerfNo == ((tgPerfDescr)p84).PerfNo)
                            {
                                ((tgPerfDescr)p).Merge((tgPerfDescr)p84, loadStatistics);
                                break;
                            }
                        }
                    }
                    else if (p84 is tgRemark)
                    {
                        // Remarks are matched in three steps: first by equal non-empty ID, then by
                        // their set of bidder complements when exactly one candidate fits, and
                        // then by position among the remarks that have bidder complements.
                        bool foundRemark = false;
                        string remarkID = ((tgRemark)p84).ID;

                        if (!String.IsNullOrEmpty(remarkID))
                        {
                            foreach (Object p in Items)
                            {
                                if (p is tgRemark && ((tgRemark)p).ID == remarkID)
                                {
                                    foundRemark = true;
                                    ((tgRemark)p).Merge((tgRemark)p84, loadStatistics);
                                    break;
                                }
                            }
                        }

                        if (!foundRemark)
                        {
                            // A null result means the incoming remark has no bidder complement to
                            // match on, so a remark without a matching ID stays unmerged.
                            string nameOfFirstBidderComplement = ((tgRemark)p84).IdOfFirstBidderComplement();

                            if (nameOfFirstBidderComplement != null)
                            {
                                // A candidate is an existing remark that has the incoming remark's
                                // first bidder complement and also all of its bidder complement
                                // ids.
                                int foundCount = 0;
                                foreach (Object p in Items)
                                {
                                    if (p is tgRemark && ((tgRemark)p).HasBidderComplement(nameOfFirstBidderComplement) &&
                                        ((tgRemark)p).HasBidderComplements(((tgRemark)p84).IdsOfBidderComplements()))
                                    {
                                        foundCount++;
                                    }
                                }

                                // Exactly one candidate means there is no ambiguity, so the same
                                // condition is searched again and the remark found is merged.
                                if (foundCount == 1)
                                {
                                    foreach (Object p in Items)
                                    {
                                        if (p is tgRemark && ((tgRemark)p).HasBidderComplement(nameOfFirstBidderComplement) &&
                                            ((tgRemark)p).HasBidderComplements(((tgRemark)p84).IdsOfBidderComplements()))
                                        {
                                            foundRemark = true;
                                            ((tgRemark)p).Merge((tgRemark)p84, loadStatistics);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // With zero or several candidates, matching falls back to
                                    // position. The numbering runs only when this incoming remark
                                    // has a negative IndexDuringMerge; once it has run, each
                                    // incoming remark with a bidder complement has a positive
                                    // index and is not numbered again.
                                    if (((tgRemark)p84).IndexDuringMerge < 0)
                                    {
                                        // Numbers every existing remark that has any bidder
                                        // complement, starting at 1 in list order. For example,
                                        // existing remarks A (with complements), B (without) and C
                                        // (with) get A=1, C=2, and B keeps its old value.
                                        Int32 index = 1;
                                        foreach (Object p in Items)
                                        {
                                            if (p is tgRemark && ((tgRemark)p).HasBidderComplement())
                                                ((tgRemark)p).IndexDuringMerge = index++;
                                        }

                                        index = 1;
                                        // Numbers the incoming remarks the same way, so the n-th
                                        // remark with complements in x84 lines up with the n-th
                                        // one in this body.
                                        foreach (Object p84I in x84.Items)
                                        {
                                            if (p84I is tgRemark && ((tgRemark)p84I).HasBidderComplement())
                                                ((tgRemark)p84I).IndexDuringMerge = index++;
                                        }
                                    }

                                    // A candidate must now also have the same position number.
                                    // With zero candidates this loop finds nothing, and the remark
                                    // stays unmerged.
                                    foreach (Object p in Items)
                                    {
                                        if (p is tgRemark && ((tgRemark)p).HasBidderComplement(nameOfFirstBidderComplement) &&
                                            ((tgRemark)p).HasBidderComplements(((tgRemark)p84).IdsOfBidderComplements()) &&
                                            ((tgRemark)p).IndexDuringMerge == ((tgRemark)p84).IndexDuringMerge)
                                        {
                                            foundRemark = true;
                                            ((tgRemark)p).Merge((tgRemark)p84, loadStatistics);
                                            break;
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
        /// Like Merge, but only categories and itemlists are matched, and the work is handed to
        /// their MergeQuantities. Performance descriptions and remarks in x86 are ignored, and
        /// unmatched categories or itemlists are dropped.
        /// </summary>
        public void MergeQuantities(tgBoQBody x86, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (x86.Items != null && Items != null)
            {
                foreach (Object p86 in x86.Items)
                {
                    if (p86 is tgBoQCtgy)
                    {
                        foreach (Object p in Items)
                        {
                            if (p is tgBoQCtgy)
                            {
                                tgBoQCtgy x = p as tgBoQCtgy;
                                tgBoQCtgy x2 = p86 as tgBoQCtgy;
                                if (x.ContainsOz(x2.GetOz(), x2.LotNo))
                                {
                                    ((tgBoQCtgy)p).MergeQuantities((tgBoQCtgy)p86, loadStatistics);
                                    break;
                                }
                            }
                        }
                    }
                    else if (p86 is tgItemlist)
                    {
                        string ozOfFirstItemlistItem = ((tgItemlist)p86).IdOfFirstItem;
                        foreach (Object p in Items)
                        {
                            if (p is tgItemlist && ((tgItemlist)p).HasItemWithOz(ozOfFirstItemlistItem))
                            {
                                ((tgItemlist)p).MergeQuantities((tgItemlist)p86, loadStatistics);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like MergeQuantities, but it reads the backing lists directly instead of copies from
        /// Items. Incoming categories or itemlists with no match are passed to their own AddToX86
        /// with this body as the argument, instead of being dropped.
        /// </summary>
        public void MergeOrders(tgBoQBody x86, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (x86.itemsField != null && itemsField != null)
            {
                foreach (Object p86 in x86.itemsField)
                {
                    if (p86 is tgBoQCtgy)
                    {
                        bool foundCtgy = false;
                        foreach (Object p in itemsField)
                        {
                            if (p is tgBoQCtgy)
                            {
                                tgBoQCtgy x = p as tgBoQCtgy;
                                tgBoQCtgy x2 = p86 as tgBoQCtgy;
                                // The matching rule is the same as in Merge: the first existing
                                // category containing the incoming category's OZ for its lot
                                // receives the merge.
                                if (x.ContainsOz(x2.GetOz(), x2.LotNo))
                                {
                                    foundCtgy = true;
                                    x.MergeOrders(x2, loadStatistics);
                                    break;
                                }
                            }
                        }

                        // The flag is checked only after the inner loop over itemsField has
                        // finished, so AddToX86 runs after that enumeration is done.
                        if (!foundCtgy)
                            (p86 as tgBoQCtgy).AddToX86(loadStatistics, this);
                    }
                    else if (p86 is tgItemlist)
                    {
                        bool itemlistFound = false;
                        string ozOfFirstItemlistItem = ((tgItemlist)p86).IdOfFirstItem;
                        foreach (Object p in itemsField)
                        {
                            // Itemlists are matched by the id of the incoming list's first item,
                            // the same way as in Merge.
                            if (p is tgItemlist && (p as tgItemlist).HasItemWithOz(ozOfFirstItemlistItem))
                            {
                                itemlistFound = true;
                                (p as tgItemlist).MergeOrders(p86 as tgItemlist, loadStatistics);
                                break;
                            }
                        }

                        if (!itemlistFound)
                            (p86 as tgItemlist).AddToX86(loadStatistics, this);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new body from the results of calling Separate on each child. Categories and
        /// itemlists are always added. Remarks, and performance descriptions, are added only when
        /// their result is not null. When reduced is set, a performance description is turned into
        /// a remark through GetReducedX84. The returned body is never null; with null Items it has
        /// empty lists.
        /// </summary>
        public tgBoQBody Separate(bool reduced, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            tgBoQBody x84 = new tgBoQBody();
            if (Items != null)
            {
                List<Object> lstItems = new List<Object>();
                List<ItemsChoiceType5> lstItemsElementName = new List<ItemsChoiceType5>();
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        // The category's Separate result is added without a null check, so its
                        // element name entry is always added with it and the lists stay aligned.
                        lstItems.Add(((tgBoQCtgy)p).Separate(reduced, loadStatistics));
                        lstItemsElementName.Add(ItemsChoiceType5.BoQCtgy);
                    }
                    else if (p is tgItemlist)
                    {
                        lstItems.Add(((tgItemlist)p).Separate(reduced, loadStatistics));
                        lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                    }
                    else if (p is tgPerfDescr)
                    {
                        // In reduced form a performance description is written as a Remark
                        // element, so the element name must be Remark and not PerfDescr.
                        if (reduced)
                        {
                            tgRemark r = ((tgPerfDescr)p).GetReducedX84(loadStatistics);
                            if (r != null)
                            {
                                lstItems.Add(r);
                                lstItemsElementName.Add(ItemsChoiceType5.Remark);
                            }
                        }
                        else
                        {
                            Object obj2 = ((tgPerfDescr)p).Separate();
                            if (obj2 != null)
                            {
                                lstItems.Add(obj2);
                                lstItemsElementName.Add(ItemsChoiceType5.PerfDescr);
                            }
                        }
                    }
                    else if (p is tgRemark)
                    {
                        Object obj2 = ((tgRemark)p).Separate(reduced);
                        if (obj2 != null)
                        {
                            lstItems.Add(obj2);
                            lstItemsElementName.Add(ItemsChoiceType5.Remark);
                        }
                    }
                    else
                        StringHelper.ShowError("Falsches Objekt in BoQBody", ErrorLevel.Error, ErrorAudience.Internal);
                }
                // The new body was made by the default constructor, so its lists are empty. The
                // Items and ItemsElementName setters append to them, which here gives exactly the
                // collected content.
                x84.Items = lstItems.ToArray();
                x84.ItemsElementName = lstItemsElementName.ToArray();
            }
            return x84;
        }

        /// <summary>
        /// Builds a body made only of categories and itemlists, each from its GetX86Bill.
        /// Performance descriptions and remarks are left out without any message. Returns null when
        /// nothing is left, including when Items is null.
        /// </summary>
        public tgBoQBody GetX86Bill()
        {
            tgBoQBody x86 = null;
            if (Items != null)
            {
                List<Object> lstItems = new List<Object>();
                List<ItemsChoiceType5> lstItemsElementName = new List<ItemsChoiceType5>();
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        tgBoQCtgy newCtgy = ((tgBoQCtgy)p).GetX86Bill();
                        if (newCtgy != null)
                        {
                            lstItems.Add(newCtgy);
                            lstItemsElementName.Add(ItemsChoiceType5.BoQCtgy);
                        }
                    }
                    else if (p is tgItemlist)
                    {
                        tgItemlist newItemlist = ((tgItemlist)p).GetX86Bill();
                        // An itemlist is kept only when its GetX86Bill result has at least one
                        // item, so empty lists do not appear in the result.
                        if (newItemlist != null && newItemlist.Items != null && newItemlist.Items.Length > 0)
                        {
                            lstItems.Add(newItemlist);
                            lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                        }
                    }
                    else if (!(p is tgPerfDescr) && !(p is tgRemark))
                        StringHelper.ShowError("Falsches Objekt in BoQBody", ErrorLevel.Error, ErrorAudience.Internal);
                }
                // Only creates a body when something was collected, so callers can use null to
                // mean that there is nothing to bill.
                if (lstItems.Count > 0)
                {
                    x86 = new tgBoQBody();
                    x86.Items = lstItems.ToArray();
                    x86.ItemsElementName = lstItemsElementName.ToArray();
                }
            }
            return x86;
        }

        /// <summary>
        /// Passes the Excel export on to every child in order. Unknown child types and an empty
        /// body are recorded as warnings in loadStatistics, both plainly and in MessagesAward;
        /// nothing is thrown.
        /// </summary>
        public void GetExcelExport(WinGAEB.ExportOrder toExport,
                                          WinGAEB.LoadStatistics.LoadStatistics loadStatistics,
                                          WinGAEB.ExcelExportData export)
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        ((tgBoQCtgy)p).GetExcelExport(toExport, loadStatistics, export);
                    }
                    else if (p is tgItemlist)
                    {
                        ((tgItemlist)p).GetExcelExport(toExport, loadStatistics, export);
                    }
                    else if (p is tgPerfDescr)
                    {
                        ((tgPerfDescr)p).GetExcelExport(toExport, loadStatistics, export);
                    }
                    else if (p is tgRemark)
                    {
                        ((tgRemark)p).GetExcelExport(toExport, loadStatistics, export);
                    }
                    else
                    {
                        string msg = "Falsches Objekt in BoQBody";
                        WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2123", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetExcelExport",
                            "Warning", "Falsches Objekt in BoQBody", msg, null);
                        loadStatistics.AddWarning(msg);
                        loadStatistics.MessagesAward.AddWarning(m);
                    }
                }
            }
            else
            {
                // An empty or null Items triggers the "no objects" warning, and no child export
                // happens.
                string msg = "Keine Objekte in BoQBody";
                WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2124", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetExcelExport",
                                                                                        "Warning", "Keine Objekte in BoQBody", msg, null);
                loadStatistics.AddWarning(msg);
                loadStatistics.MessagesAward.AddWarning(m);
            }
        }

        /// <summary>
        /// Only categories hold totals at this level, so only they are asked to save them.
        /// Itemlists and other children are skipped.
        /// </summary>
        public void SaveTotals()
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        ((tgBoQCtgy)p).SaveTotals();
                    }
                }
            }
        }

        /// <summary>
        /// The counterpart of SaveTotals, again only for direct child categories.
        /// </summary>
        public void ReSaveTotals()
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        ((tgBoQCtgy)p).ReSaveTotals();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the object that should take an imported line for the given OZ and lot. The special
        /// OZ "OZ" returns this body itself; ImportExcelLine handles that line type. Categories are
        /// asked only when ContainsOz confirms the OZ, while itemlists are always asked. The first
        /// non-null answer is returned, and null is returned if no child answers.
        /// </summary>
        public ILineImporter GetObjectByOZ(string oz, string los)
        {
            if (oz == "OZ")
                return this;

            if (Items != null && Items.Length > 0)
            {
                ILineImporter returnValue = null;

                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        // If a category claims the OZ but its lookup returns null, the search goes
                        // on with the later children instead of stopping.
                        if (((tgBoQCtgy)p).ContainsOz(oz, los))
                        {
                            returnValue = ((tgBoQCtgy)p).GetObjectByOZ(oz, los);
                            if (returnValue != null)
                                break;
                        }
                    }
                    else if (p is tgItemlist)
                    {
                        returnValue = ((tgItemlist)p).GetObjectByOZ(oz);
                        if (returnValue != null)
                            break;
                    }
                    else if (!(p is tgPerfDescr) && !(p is tgRemark))
                        StringHelper.ShowError("Falsches Objekt in BoQBody", ErrorLevel.Error, ErrorAudience.Internal);
                }

                if (returnValue != null)
                    return returnValue;
            }
            return null;
        }

        /// <summary>
        /// Lot-only lookup: ContainsOz and GetObjectByOZ are called with a null OZ, and only
        /// categories take part. Returns the first non-null result, or null.
        /// </summary>
        public ILineImporter GetObjectByOZ(string los)
        {

            if (Items != null && Items.Length > 0)
            {
                ILineImporter returnValue = null;

                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        if (((tgBoQCtgy)p).ContainsOz(null, los))
                        {
                            returnValue = ((tgBoQCtgy)p).GetObjectByOZ(null, los);
                            if (returnValue != null)
                                break;
                        }
                    }
                    else if (p is tgItemlist || p is tgPerfDescr || p is tgRemark)
                        continue;
                    else
                        StringHelper.ShowError("Falsches Objekt in BoQBody", ErrorLevel.Error, ErrorAudience.Internal);
                }

                if (returnValue != null)
                    return returnValue;
            }
            return null;
        }

        /// <summary>
        /// Finds the target of an import line by its bidder complement id. Categories and itemlists
        /// search their own subtrees. A remark directly in this body matches only when the line has
        /// no LeadingOz and the remark has a bidder complement with the line's OzSubstituteID. The
        /// first hit wins, in child order.
        /// </summary>
        public ILineImporter GetObjectByBidderComplementID(WinGAEB.Import.DA90ImportLine line)
        {

            if (Items != null && Items.Length > 0)
            {
                ILineImporter returnValue = null;

                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        returnValue = ((tgBoQCtgy)p).GetObjectByBidderComplementID(line);
                        if (returnValue != null)
                            break;
                    }
                    else if (p is tgItemlist)
                    {
                        returnValue = ((tgItemlist)p).GetObjectByBidderComplementID(line);
                        if (returnValue != null)
                            break;
                    }
                    else if (p is tgPerfDescr)
                    {
                    }
                    else if (p is tgRemark)
                    {
                        // A remark here can only be the target of lines that are not tied to a
                        // leading OZ.
                        if (line.LeadingOz == null && ((tgRemark)p).HasBidderComplement(line.OzSubstituteID))
                        {
                            returnValue = (tgRemark)p;
                            break;
                        }
                    }
                    else
                        StringHelper.ShowError("Falsches Objekt in BoQBody", ErrorLevel.Error, ErrorAudience.Internal);
                }

                if (returnValue != null)
                    return returnValue;
            }
            return null;
        }

        /// <summary>
        /// Mirrors GetObjectByBidderComplementID for performance descriptions: a direct tgPerfDescr
        /// matches by HasPerfNo on OzSubstituteID when the line has no LeadingOz, and remarks are
        /// skipped.
        /// </summary>
        public ILineImporter GetObjectByPerfDescID(WinGAEB.Import.DA90ImportLine line)
        {

            if (Items != null && Items.Length > 0)
            {
                ILineImporter returnValue = null;

                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        returnValue = ((tgBoQCtgy)p).GetObjectByPerfDescID(line);
                        if (returnValue != null)
                            break;
                    }
                    else if (p is tgItemlist)
                    {
                        returnValue = ((tgItemlist)p).GetObjectByPerfDescID(line);
                        if (returnValue != null)
                            break;
                    }
                    else if (p is tgPerfDescr)
                    {
                        if (line.LeadingOz == null && ((tgPerfDescr)p).HasPerfNo(line.OzSubstituteID))
                        {
                            returnValue = (tgPerfDescr)p;
                            break;
                        }
                    }
                    else if (p is tgRemark)
                    {
                    }
                    else
                        StringHelper.ShowError("Falsches Objekt in BoQBody", ErrorLevel.Error, ErrorAudience.Internal);
                }

                if (returnValue != null)
                    return returnValue;
            }
            return null;
        }

        /// <summary>
        /// Lets each category and itemlist build the OZ values of its subtree, starting from the
        /// same ozPart and normalizedOzPart, and adds up their returned counts. Returns 0 for an
        /// empty body. Strings are immutable, so copying ozPart into newOzPart gives each child the
        /// same unchanged prefix.
        /// </summary>
        public int BuildOZ(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, string ozPart, string normalizedOzPart)
        {
            int returnValue = 0;
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        String newOzPart = ozPart;
                        returnValue += ((tgBoQCtgy)p).BuildOZ(loadStatistics, newOzPart, normalizedOzPart);
                    }
                    else if (p is tgItemlist)
                    {
                        String newOzPart = ozPart;
                        returnValue += ((tgItemlist)p).BuildOZ(loadStatistics, newOzPart, normalizedOzPart);
                    }
                    else if (!(p is tgPerfDescr) && !(p is tgRemark))
                        loadStatistics.AddWarning("Falsches Objekt in BoQBody");
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Export entry point for a root node. A new group node is always added to the root, even
        /// when the body is empty, and every child is exported beneath it. Its trailing blank line
        /// is turned off, as the existing note says.
        /// </summary>
        public void GetD84Export(WinGAEB.GAEB90ExportRootNode parent,
                                        WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            WinGAEB.GAEB90ExportLVGruppeNode newCtgyNode = new WinGAEB.GAEB90ExportLVGruppeNode();
            newCtgyNode.DontWriteTrailingLine = true;       // 'Outer' BoQBody should not write a trailin blank line.
                                                            // New added record indicating the end of Lv shall do this instead.
            parent.AddChild(newCtgyNode);

            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        ((tgBoQCtgy)p).GetD84Export(newCtgyNode, loadStatistics);
                    }
                    else if (p is tgItemlist)
                    {
                        ((tgItemlist)p).GetD84Export(newCtgyNode, loadStatistics);
                    }
                    else if (p is tgPerfDescr)
                    {
                        ((tgPerfDescr)p).GetD84Export(newCtgyNode, loadStatistics);
                    }
                    else if (p is tgRemark)
                    {
                        ((tgRemark)p).GetD84Export(newCtgyNode, loadStatistics);
                    }
                    else
                    {
                        string msg = "Falsches Objekt in BoQBody";
                        WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2125", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetD84Export",
                            "Warning", "Falsches Objekt in BoQBody", msg, null);
                        loadStatistics.AddWarning(msg);
                        // The export warnings in both GetD84Export overloads go to MessagesQuote,
                        // while the Excel and GAEB90 exports use MessagesAward.
                        loadStatistics.MessagesQuote.AddWarning(m);
                    }
                }
            }
            else
            {
                string msg = "Keine Objekte in BoQBody";
                WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2126", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetD84Export",
                                                                                        "Warning", "Keine Objekte in BoQBody", msg, null);
                loadStatistics.AddWarning(msg);
                loadStatistics.MessagesQuote.AddWarning(m);
            }
        }

        /// <summary>
        /// The nested overload adds no wrapper node: children are exported straight under the given
        /// group node. An empty body produces an "empty part" warning that asks the user to check
        /// the quote for completeness.
        /// </summary>
        public void GetD84Export(WinGAEB.GAEB90ExportLVGruppeNode parent,
                                        WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        ((tgBoQCtgy)p).GetD84Export(parent, loadStatistics);
                    }
                    else if (p is tgItemlist)
                    {
                        ((tgItemlist)p).GetD84Export(parent, loadStatistics);
                    }
                    else if (p is tgPerfDescr)
                    {
                        ((tgPerfDescr)p).GetD84Export(parent, loadStatistics);
                    }
                    else if (p is tgRemark)
                    {
                        ((tgRemark)p).GetD84Export(parent, loadStatistics);
                    }
                    else
                    {
                        string msg = "Falsches Objekt in BoQBody";
                        WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2127", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetD84Export",
                            "Warning", "Falsches Objekt in BoQBody", msg, null);
                        loadStatistics.AddWarning(msg);
                        loadStatistics.MessagesQuote.AddWarning(m);
                    }
                }
            }
            else
            {
                string msg = "Leerer LV Teil.[nl]Bitte kontrollieren Sie Ihr Angebot auf Vollständigkeit.";
                WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2128", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetD84Export",
                                                                                        "Warning", "Leerer LV Teil", msg, null);
                loadStatistics.AddWarning(msg);
                loadStatistics.MessagesQuote.AddWarning(m);
            }
        }

        /// <summary>
        /// Builds a body from the children of a GAEB90 root node. The bTemplateRead flag lets at
        /// most one itemlist be built from importData, however many description nodes qualify.
        /// Nodes marked Consumed are skipped where the code checks for it, and the contract-rule
        /// branch marks its node itself. Lines that could not be parsed produce warnings only.
        /// </summary>
        public tgBoQBody(GAEBBuildInfo buildInfo, GAEB90RootNode importData, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            List<Object> lstItems = new List<Object>();
            List<ItemsChoiceType5> lstItemsElementName = new List<ItemsChoiceType5>();

            bool bTemplateRead = false;

            foreach (GAEB90Node childNode in importData.Children)
            {
                switch (childNode.Type)
                {
                    // Each child of a contract-rule node becomes its own Remark. The node is then
                    // marked Consumed so that a later pass over the same node does not add the
                    // remarks again.
                    case TNode.VertraglRegel:
                        if (!childNode.Consumed)
                        {
                            List<GAEB90Node> chldrn = childNode.Children;
                            if (chldrn != null && chldrn.Count > 0)
                            {
                                foreach (GAEB90Node y in chldrn)
                                {
                                    tgRemark jkl = new tgRemark(y, loadStatistics);
                                    lstItems.Add(jkl);
                                    lstItemsElementName.Add(ItemsChoiceType5.Remark);
                                    jkl = null;
                                }
                            }
                            childNode.Consumed = true;
                        }
                        break;
                    case TNode.Hinweistext:
                        // If importData forms an itemlist, the hint text is handed over with the
                        // whole node to a single tgItemlist. Otherwise it becomes a body-level
                        // Remark, but only if the hint node has children.
                        if (!bTemplateRead)
                        {
                            if (importData.BegruendetEineItemListe())
                            {
                                // Hinweistext gehört zur Itemliste, Hinw übertragen
                                tgItemlist itemlist = new tgItemlist(buildInfo, (GAEB90Node)importData, loadStatistics);
                                lstItems.Add(itemlist);
                                lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                                bTemplateRead = true;
                            }
                            else
                            {
                                // Falls Hinweistext zur BoQBody gehört (zum gesamten LV)
                                if (childNode.Children != null && childNode.Children.Count > 0)
                                {
                                    tgRemark newRemark = new tgRemark(childNode, loadStatistics);
                                    lstItems.Add(newRemark);
                                    lstItemsElementName.Add(ItemsChoiceType5.Remark);
                                    newRemark = null;
                                }
                            }
                        }
                        break;
                    // LVGruppe and Los nodes both become categories, so a body can hold lots and
                    // groups side by side at this level.
                    case TNode.LVGruppe:
                        tgBoQCtgy lVGruppeContainer = new tgBoQCtgy(buildInfo, childNode, loadStatistics);
                        if (lVGruppeContainer != null)
                        {
                            lstItems.Add(lVGruppeContainer);
                            lstItemsElementName.Add(ItemsChoiceType5.BoQCtgy);
                        }
                        break;
                    case TNode.Los:
                        tgBoQCtgy newCtgy = new tgBoQCtgy(buildInfo, childNode, loadStatistics);
                        if (newCtgy != null)
                        {
                            lstItems.Add(newCtgy);
                            lstItemsElementName.Add(ItemsChoiceType5.BoQCtgy);
                        }
                        break;
                    case TNode.Normalbeschreibung:
                        // The first standard description builds the single itemlist from the whole
                        // importData node. Later description nodes reach this case again but add
                        // nothing.
                        if (!bTemplateRead)
                        {
                            // Es gibt nur ein Position pro Satzart 25
                            tgItemlist newItemlist = new tgItemlist(buildInfo, (GAEB90Node)importData, loadStatistics);
                            lstItems.Add(newItemlist);
                            lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                            bTemplateRead = true;
                        }
                        break;
                    case TNode.Ausfuehrungsbeschreibung:
                        // An execution description that has not been consumed becomes either the
                        // body's itemlist or, if importData forms no itemlist, a standalone
                        // performance description.
                        if (!bTemplateRead && !childNode.Consumed)
                        {
                            if (importData.BegruendetEineItemListe())
                            {
                                tgItemlist newItemlist = new tgItemlist(buildInfo, (GAEB90Node)importData, loadStatistics);
                                lstItems.Add(newItemlist);
                                lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                                bTemplateRead = true;
                            }
                            else
                            {
                                tgPerfDescr newPerfDescr = new tgPerfDescr(childNode, loadStatistics);
                                if (newPerfDescr != null)
                                {
                                    lstItems.Add(newPerfDescr);
                                    lstItemsElementName.Add(ItemsChoiceType5.PerfDescr);
                                }
                            }
                        }
                        break;
                    // A Zeile child is a line that could not be turned into a structured node, and
                    // every such line is reported rather than stored.
                    case TNode.Zeile:
                        if (!String.IsNullOrEmpty(childNode.Data))
                        {
                            int len = childNode.Data.Length;
                            // For lines longer than 70 characters, the last six characters are
                            // quoted in the message. For example, an 80-character line gives
                            // Substring(74, 6).
                            if (len > 70)
                            {
                                string ozOfError = childNode.Data.Substring(len - 6, 6);
                                bool bFirstProblemozOfError = loadStatistics.AddWarningOnce("Fehler bei LV-Verarbeitung");
                                string msg = "Zeile " + ozOfError + " konnte nicht verarbeitet werden.";
                                // The extra warning about possibly large display errors is added
                                // only when AddWarningOnce returns true and the line starts with
                                // "31". Both branches then record msg as a plain warning and in
                                // MessagesAward.
                                if (bFirstProblemozOfError && (childNode.Data.StartsWith("31")))
                                {
                                    loadStatistics.AddWarning("Da die betroffene Zeile die Zeilenart 31 hat, ist es möglich, dass erhebliche Teile des Leistungsverzeichnisses falsch onder nicht angezeigt werden.");
                                    msg += "[nl]Da die betroffene Zeile die Zeilenart 31 hat, ist es möglich, dass erhebliche Teile des Leistungsverzeichnisses falsch onder nicht angezeigt werden.";
                                    WinGAEB.LoadStatistics.tMessage m0 = new WinGAEB.LoadStatistics.tMessage("W2143", "GAEB_DA_XML.Designer", "GaebXmlData.tgBoQBody", "tgBoQBody",
                            "Warning", "Fehler bei LV-Verarbeitung", msg, null);
                                    loadStatistics.AddWarning(msg);
                                    loadStatistics.MessagesAward.AddWarning(m0);
                                }
                                else
                                {
                                    WinGAEB.LoadStatistics.tMessage m1 = new WinGAEB.LoadStatistics.tMessage("W2143", "GAEB_DA_XML.Designer", "GaebXmlData.tgBoQBody", "tgBoQBody",
                            "Warning", "Fehler bei LV-Verarbeitung", msg, null);
                                    loadStatistics.AddWarning(msg);
                                    loadStatistics.MessagesAward.AddWarning(m1);
                                }
                            }
                            else
                            {
                                loadStatistics.AddWarning("Fehler bei LV-Verarbeitung.");
                                string msg = "Eine Zeile konnte nicht verarbeitet werden.";
                                WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2144", "GAEB_DA_XML.Designer", "GaebXmlData.tgBoQBody", "tgBoQBody",
                            "Warning", "Fehler bei LV-Verarbeitung", msg, null);
                                loadStatistics.AddWarning(msg);
                                loadStatistics.MessagesAward.AddWarning(m);
                            }
                        }
                        else
                        {
                            // Empty or null line data gets its own message and two additional
                            // plain warnings.
                            loadStatistics.AddWarning("Fehler bei LV-Verarbeitung.");
                            string msg = "Eine leere Zeile konnte nicht verarbeitet werden.";
                            WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2145", "GAEB_DA_XML.Designer", "GaebXmlData.tgBoQBody", "tgBoQBody",
                            "Warning", "Fehler bei LV-Verarbeitung", msg, null);
                            loadStatistics.AddWarning(msg);
                            loadStatistics.MessagesAward.AddWarning(m);
                            loadStatistics.AddWarning("Beim Verarbeiten eines LV Teiles ist ein Problem aufgetreten: Eine leere Zeile kann nicht verarbeitet werden.");
                        }
                        break;

                    // Ignore these nodes, if this branch is reached
                    case TNode.BeginnLV:
                    case TNode.EndeLV:
                    case TNode.LeitUndUnterbeschreibung:
                    case TNode.LeitUndUnterbeschreibungAusfuehr:
                    case TNode.LeitUndUnterbeschreibungWiederh:
                    case TNode.Lohnaenderung:
                    case TNode.Losgruppe:
                    case TNode.VertraglRegelPage:
                    case TNode.VertraglRegelNachspann:
                    case TNode.VertraglRegelNachspannPage:
                        // These node types are dropped on purpose at this level, so they are
                        // listed explicitly and do not fall through unnoticed.
                        break;
                }
            }

            // An empty result leaves both lists null instead of empty, so Items and
            // ItemsElementName then return null.
            if (lstItems != null && lstItems.Count > 0)
            {
                itemsField = lstItems;
                itemsElementNameField = lstItemsElementName;
            }
            else
            {
                itemsField = null;
                itemsElementNameField = null;
            }
        }

        /// <summary>
        /// Builds a nested body from an inner GAEB90 node. It follows the root constructor, with
        /// two differences: lead/sub-description and repeated-description variants also create the
        /// single itemlist, and Los and Zeile children are ignored here.
        /// </summary>
        public tgBoQBody(GAEBBuildInfo buildInfo, GAEB90Node src, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            List<Object> lstItems = new List<Object>();
            List<ItemsChoiceType5> lstItemsElementName = new List<ItemsChoiceType5>();
            bool bFilled = false;

            foreach (GAEB90Node childnode in src.Children)
            {
                switch (childnode.Type)
                {
                    case TNode.LVGruppe:
                        tgBoQCtgy newCtgy = new tgBoQCtgy(buildInfo, childnode, loadStatistics);
                        if (newCtgy != null)
                        {
                            lstItems.Add(newCtgy);
                            lstItemsElementName.Add(ItemsChoiceType5.BoQCtgy);
                        }

                        break;
                    case TNode.Hinweistext:
                        if (!bFilled)
                        {
                            // As at root level, a node that forms an itemlist takes the hint text
                            // into its itemlist. Otherwise an unconsumed hint becomes a Remark.
                            if (src.BegruendetEineItemListe())
                            {
                                // Hinweistext gehört zur Itemliste, Hinw übertragen
                                tgItemlist itemlist = new tgItemlist(buildInfo, src, loadStatistics);
                                lstItems.Add(itemlist);
                                lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                                bFilled = true;
                            }
                            else if (!childnode.Consumed)
                            {
                                // Hinweistext gehört zur BoQBody, LVGruppe, Los oder Itemlist (Template)
                                tgRemark remark = new tgRemark(childnode, loadStatistics);
                                if (remark != null)
                                {
                                    lstItems.Add(remark);
                                    lstItemsElementName.Add(ItemsChoiceType5.Remark);
                                }
                            }
                        }
                        break;
                    case TNode.Normalbeschreibung:
                        // bFilled plays the role of bTemplateRead: only the first qualifying
                        // description creates the itemlist from the whole src node.
                        if (!bFilled)
                        {
                            tgItemlist newItemlist = new tgItemlist(buildInfo, src, loadStatistics);
                            lstItems.Add(newItemlist);
                            lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                            bFilled = true;
                        }
                        break;
                    case TNode.LeitUndUnterbeschreibung:
                    case TNode.LeitUndUnterbeschreibungAusfuehr:
                    case TNode.LeitUndUnterbeschreibungWiederh:
                        if (!bFilled)
                        {
                            tgItemlist newItemlist = new tgItemlist(buildInfo, src, loadStatistics);
                            lstItems.Add(newItemlist);
                            lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                            bFilled = true;
                        }
                        break;
                    case TNode.NormalbeschreibungWiederh:
                        if (!bFilled)
                        {
                            tgItemlist newItemlist = new tgItemlist(buildInfo, src, loadStatistics);
                            lstItems.Add(newItemlist);
                            lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                            bFilled = true;
                        }
                        break;
                    case TNode.Ausfuehrungsbeschreibung:
                        // An execution description either starts the itemlist or, if src forms no
                        // itemlist and the node is not consumed, becomes a standalone performance
                        // description.
                        if (!bFilled)
                        {
                            if (src.BegruendetEineItemListe())
                            {
                                tgItemlist newItemlist = new tgItemlist(buildInfo, src, loadStatistics);
                                lstItems.Add(newItemlist);
                                lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                                bFilled = true;
                            }
                            else if (!childnode.Consumed)
                            {
                                tgPerfDescr newPerfDescr = new tgPerfDescr(childnode, loadStatistics);
                                if (newPerfDescr != null)
                                {
                                    lstItems.Add(newPerfDescr);
                                    lstItemsElementName.Add(ItemsChoiceType5.PerfDescr);
                                }
                            }
                        }
                        break;

                    // Ignore these nodes, if this branch is reached
                    case TNode.BeginnLV:
                    case TNode.EndeLV:
                    case TNode.Lohnaenderung:
                    case TNode.Los:
                    case TNode.Losgruppe:
                    case TNode.Zeile:
                        break;
                }
            }

            // As in the root constructor, an empty result leaves both lists null.
            if (lstItems != null && lstItems.Count > 0)
            {
                itemsField = lstItems;
                itemsElementNameField = lstItemsElementName;
            }
            else
            {
                itemsField = null;
                itemsElementNameField = null;
            }
        }

        public tgBoQBody(List<WinGAEB.DataPos> importData, WinGAEB.HeaderData importHeader, WinGAEB.LoadStatistics.LoadStatistics loadStatistics, bool bTopLevel)
        {
        }

        /// <summary>
        /// Builds a reduced copy in the same way as Separate with reduced set. Categories and
        /// itemlists are always copied, and remarks and performance descriptions are written as
        /// Remark elements only when their reduced form is not null. The result is never null.
        /// </summary>
        public tgBoQBody GetReducedXML(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, WinGAEB.InfoClass parentInfo)
        {
            tgBoQBody returnValue = new tgBoQBody();
            if (Items != null)
            {
                List<Object> lstItems = new List<Object>();
                List<ItemsChoiceType5> lstItemsElementName = new List<ItemsChoiceType5>();
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        lstItems.Add(((tgBoQCtgy)p).GetReducedXML(loadStatistics, parentInfo));
                        lstItemsElementName.Add(ItemsChoiceType5.BoQCtgy);
                    }
                    else if (p is tgItemlist)
                    {
                        lstItems.Add(((tgItemlist)p).GetReducedXML(loadStatistics, parentInfo));
                        lstItemsElementName.Add(ItemsChoiceType5.Itemlist);
                    }
                    else if (p is tgPerfDescr)
                    {
                        // A performance description reduces to a tgRemark, so it is stored with
                        // the Remark element name to keep the two lists matching.
                        tgRemark r = ((tgPerfDescr)p).GetReducedXML(loadStatistics, parentInfo);
                        if (r != null)
                        {
                            lstItems.Add(r);
                            lstItemsElementName.Add(ItemsChoiceType5.Remark);
                        }
                    }
                    else if (p is tgRemark)
                    {
                        tgRemark r = ((tgRemark)p).GetReducedXML(loadStatistics, parentInfo);
                        if(r != null)
                        {
                            lstItems.Add(r);
                            lstItemsElementName.Add(ItemsChoiceType5.Remark);
                        }
                    }
                    else
                        StringHelper.ShowError("Falsches Objekt in BoQBody", ErrorLevel.Error, ErrorAudience.Internal);
                }
                returnValue.Items = lstItems.ToArray();
                returnValue.ItemsElementName = lstItemsElementName.ToArray();
            }

            return returnValue;
        }

        /// <summary>
        /// GAEB90 export from a root node. As in GetD84Export, one group node without a trailing
        /// line is always added, and every child is exported under it. Performance descriptions and
        /// remarks use their GetD83Export.
        /// </summary>
        public void GetGAEB90Export(WinGAEB.GAEB90ExportRootNode parent,
                                     WinGAEB.LoadStatistics.LoadStatistics loadStatistics,
                                     WinGAEB.ExportHelper ExportHelper)
        {
            WinGAEB.GAEB90ExportLVGruppeNode newCtgyNode = new WinGAEB.GAEB90ExportLVGruppeNode();
            newCtgyNode.DontWriteTrailingLine = true;       // 'Outer' BoQBody should not write a trailin blank line.
                                                            // New added record indicating the end of Lv shall do this instead.
            parent.AddChild(newCtgyNode);

            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        ((tgBoQCtgy)p).GetGAEB90Export(newCtgyNode, loadStatistics, ExportHelper);
                    }
                    else if (p is tgItemlist)
                    {
                        ((tgItemlist)p).GetGAEB90Export(newCtgyNode, loadStatistics, ExportHelper);
                    }
                    else if (p is tgPerfDescr)
                    {
                        ((tgPerfDescr)p).GetD83Export(newCtgyNode, loadStatistics);
                    }
                    else if (p is tgRemark)
                    {
                        ((tgRemark)p).GetD83Export(newCtgyNode, loadStatistics);
                    }
                    else
                    {
                        string msg = "Falsches Objekt in BoQBody";
                        WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2129", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetGAEB90Export",
                            "Warning", "Falsches Objekt in BoQBody", msg, null);
                        loadStatistics.AddWarning(msg);
                        // Unlike GetD84Export, the GAEB90 export records its warnings in
                        // MessagesAward.
                        loadStatistics.MessagesAward.AddWarning(m);
                    }
                }
            }
            else
            {
                string msg = "Keine Objekte in BoQBody";
                WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2130", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetGAEB90Export", "Warning",
                    "Keine Objekte in BoQBody", msg, null);
                loadStatistics.AddWarning(msg);
                loadStatistics.MessagesAward.AddWarning(m);
            }
        }

        /// <summary>
        /// The nested GAEB90 overload exports children directly under the given group node and
        /// warns about an empty part of the bill.
        /// </summary>
        public void GetGAEB90Export(WinGAEB.GAEB90ExportLVGruppeNode parent,
                                     WinGAEB.LoadStatistics.LoadStatistics loadStatistics,
                                     WinGAEB.ExportHelper ExportHelper)
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        ((tgBoQCtgy)p).GetGAEB90Export(parent, loadStatistics, ExportHelper);
                    }
                    else if (p is tgItemlist)
                    {
                        ((tgItemlist)p).GetGAEB90Export(parent, loadStatistics, ExportHelper);
                    }
                    else if (p is tgPerfDescr)
                    {
                        ((tgPerfDescr)p).GetD83Export(parent, loadStatistics);
                    }
                    else if (p is tgRemark)
                    {
                        ((tgRemark)p).GetD83Export(parent, loadStatistics);
                    }
                    else
                    {
                        string msg = "Falsches Objekt in BoQBody";
                        WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2131", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetGAEB90Export", "Warning",
                            "Falsches Objekt in BoQBody", msg, null);
                        loadStatistics.AddWarning(msg);
                        loadStatistics.MessagesAward.AddWarning(m);
                    }
                }
            }
            else
            {
                string msg = "Leerer LV Teil.[nl]Bitte kontrollieren Sie Ihr Angebot auf Vollständigkeit.";
                WinGAEB.LoadStatistics.tMessage m = new WinGAEB.LoadStatistics.tMessage("W2132", "GAEB_DA_XML.Convert", "GaebXmlData.tgBoQBody", "GetGAEB90Export",
                                                                                        "Warning", "Leerer LV Teil", msg, null);
                loadStatistics.AddWarning(msg);
                loadStatistics.MessagesAward.AddWarning(m);
            }
        }

        /// <summary>
        /// Saves both the lot number and the totals of each direct child category. Other children
        /// hold neither, so they are skipped.
        /// </summary>
        public void SaveLotNoTotals()
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        ((tgBoQCtgy)p).SaveLotNo();
                        ((tgBoQCtgy)p).SaveTotals();
                    }
                }
            }
        }

        /// <summary>
        /// The counterpart of SaveLotNoTotals, calling ReSaveLotNo and then ReSaveTotals on each
        /// direct child category.
        /// </summary>
        public void ReSaveLotNoTotals()
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        ((tgBoQCtgy)p).ReSaveLotNo();
                        ((tgBoQCtgy)p).ReSaveTotals();
                    }
                }
            }
        }

        /// <summary>
        /// Calls ZeroQty on every category and itemlist, passing loadStatistics on, and returns the
        /// sum of their counts. Performance descriptions and remarks are skipped, and other types
        /// are reported as errors.
        /// </summary>
        public Int32 ZeroQty(WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            Int32 returnValue = 0;

            if (Items != null && Items.Length > 0)
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                        returnValue += ((tgBoQCtgy)p).ZeroQty(loadStatistics);
                    else if (p is tgItemlist)
                        returnValue += ((tgItemlist)p).ZeroQty(loadStatistics);
                    else if (!(p is tgPerfDescr) && !(p is tgRemark))
                        StringHelper.ShowError("Falsches Objekt in BoQBody", ErrorLevel.Error, ErrorAudience.Internal);
                }
            return returnValue;
        }

        /// <summary>
        /// Calls BackupQty on every category and itemlist and adds up the counts they return. The
        /// result is 0 for an empty body.
        /// </summary>
        public Int32 BackupQty()
        {
            Int32 returnValue = 0;
            if (Items != null && Items.Length > 0)
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                        returnValue += ((tgBoQCtgy)p).BackupQty();
                    else if (p is tgItemlist)
                        returnValue += ((tgItemlist)p).BackupQty();
                    else if (!(p is tgPerfDescr) && !(p is tgRemark))
                        StringHelper.ShowError("Falsches Objekt in BoQBody", ErrorLevel.Error, ErrorAudience.Internal);
                }
            return returnValue;
        }

        /// <summary>
        /// Passes the untouched marking on to categories and itemlists only. Unknown types are
        /// ignored silently here.
        /// </summary>
        public void MarkItemsAsUntouched()
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                        ((tgBoQCtgy)p).MarkItemsAsUntouched();
                    else if (p is tgItemlist)
                        ((tgItemlist)p).MarkItemsAsUntouched();
                }
            }
        }

        /// <summary>
        /// Same traversal as MarkItemsAsUntouched, marking items as not applicable instead.
        /// </summary>
        public void MarkItemsAsNotAppl()
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                        ((tgBoQCtgy)p).MarkItemsAsNotAppl();
                    else if (p is tgItemlist)
                        ((tgItemlist)p).MarkItemsAsNotAppl();
                }
            }
        }

        /// <summary>
        /// Lets each category and itemlist report its own untouched items into loadStatistics after
        /// an import, in child order.
        /// </summary>
        public void UntouchedItemsWarning(WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                        ((tgBoQCtgy)p).UntouchedItemsWarning(loadStatistics);
                    else if (p is tgItemlist)
                        ((tgItemlist)p).UntouchedItemsWarning(loadStatistics);
                }
            }
        }

        /// <summary>
        /// Handles the body-level Excel import line whose cleaned OZ is "OZ". It applies a relative
        /// and an absolute discount to TmpTotals, and the two do not exclude each other. Nothing
        /// happens if the body is open for editing or if TmpTotals is null. The return value
        /// carries Discount when at least one discount was set, and None otherwise.
        /// </summary>
        public ImportedDetail ImportExcelLine(WinGAEB.ExcelImportLine line, Boolean DA86OpenForEditing)
        {
            // Process line which holds OZ=OZ. It's a special purpose line, carrying extra information
            // which is transferred to the records which come further below.

            ImportedDetail returnValue = ImportedDetail.None;

            if (line.CleanedOZ == "OZ")
            {
                if (!DA86OpenForEditing && TmpTotals != null)
                {
                    if (!String.IsNullOrEmpty(line.DiscountPercent))
                    {
                        // Quotes and spaces are trimmed first, so a cell such as "0" wrapped in
                        // quotes counts as zero and is skipped, just like an empty cell.
                        string s = line.DiscountPercent.Trim('"', ' ');
                        if (s.Length > 0 && s != "0")
                        {
                            TmpTotals.SetRelativeDiscount(s);
                            returnValue |= ImportedDetail.Discount;
                        }
                    }
                    if (!String.IsNullOrEmpty(line.DiscountAbsolute))
                    {
                        string s = line.DiscountAbsolute.Trim('"', ' ');
                        if (s.Length > 0 && s != "0")
                        {
                            TmpTotals.SetAbsoluteDiscount(s);
                            returnValue |= ImportedDetail.Discount;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Nachlass auf das ganze LV aus einer GAEB 90 Angebotszeile (Zeile mit OZ "OZ"), wie ImportExcelLine()
        /// </summary>
        public bool ImportDA90Line(WinGAEB.Import.DA90ImportLine line, WinGAEB.LoadStatistics.LoadStatistics loadStatistics)
        {
            // Returns true only if a discount was written to TmpTotals, and only the line with OZ
            // "OZ" is handled.
            bool result = false;
            // Parsing uses German number formatting, so the text is read with a comma as the
            // decimal separator.
            System.Globalization.CultureInfo german = System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");
            decimal value;
            if (line.CleanedOZ == "OZ" && TmpTotals != null)
            {
                // An absolute discount takes precedence. When it parses, the percentage is cleared
                // and its Specified flag is reset, so only one kind of discount is written out.
                if (!String.IsNullOrEmpty(line.DiscAbs) && line.DiscAbs.Trim().Length > 0
                    && decimal.TryParse(new WinGAEB.Import.FixedPointMask(2).PrettyPrint(line.DiscAbs), System.Globalization.NumberStyles.Number, german, out value))
                {
                    TmpTotals.DiscountAmt = value;
                    TmpTotals.DiscountAmtSpecified = true;
                    TmpTotals.DiscountPcnt = 0m;
                    TmpTotals.DiscountPcntSpecified = false;
                    result = true;
                }
                else if (!String.IsNullOrEmpty(line.DiscRel) && line.DiscRel.Trim().Length > 0
                    && decimal.TryParse(new WinGAEB.Import.FixedPointMask(6).PrettyPrint(line.DiscRel), System.Globalization.NumberStyles.Number, german, out value))
                {
                    // The relative field holds a factor, which is turned into a percentage. For
                    // example, a parsed value of 0.95 gives (1 - 0.95) * 100 = 5, and a value of 1
                    // gives 0. The absolute amount is cleared in return.
                    TmpTotals.DiscountPcnt = (1m - value) * 100m;
                    TmpTotals.DiscountPcntSpecified = true;
                    TmpTotals.DiscountAmt = 0m;
                    TmpTotals.DiscountAmtSpecified = false;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the quantity-determination form of this body from categories and itemlists only.
        /// Returns null when nothing qualifies, unless topLevel asks for an empty body. A body
        /// whose Items is null returns null even when topLevel is set.
        /// </summary>
        public GaebXmlX31Data.tgBoQBodyQD GetX31(ref string warning, bool topLevel = false)
        {
            GaebXmlX31Data.tgBoQBodyQD returnValue = null;

            if (Items != null && Items.Length > 0)
            {
                List<Object> lstItems = new List<Object>();
                foreach (Object p in Items)
                {
                    Object toStore = null;

                    if (p is tgBoQCtgy)
                        toStore = ((tgBoQCtgy)p).GetX31(ref warning);
                    else if (p is tgItemlist)
                        toStore = ((tgItemlist)p).GetX31(ref warning);

                    if (toStore != null)
                        lstItems.Add(toStore);
                }
                // With topLevel set and no results, the body is created but its Items is left
                // unset.
                if (lstItems.Count > 0 || topLevel)
                    returnValue = new GaebXmlX31Data.tgBoQBodyQD();
                if (lstItems.Count > 0)
                    returnValue.Items = lstItems.ToArray();
            }

            return returnValue;
        }

        /// <summary>
        /// Merges a quantity-determination body back into this body. Categories are matched by
        /// ContainsOz with a null lot, and itemlists by the id of their first item. Only the first
        /// match receives each incoming child, and unmatched incoming children are dropped.
        /// </summary>
        public void Merge(GaebXmlX31Data.tgBoQBodyQD x31, WinGAEB.InfoClass parentInfo)
        {
            if (x31.Items != null)
            {
                foreach (Object p31 in x31.Items)
                {
                    if (p31 is GaebXmlX31Data.tgBoQCtgyQD)
                    {
                        foreach (Object p83 in Items)
                        {
                            if (p83 is tgBoQCtgy)
                            {
                                tgBoQCtgy x83 = p83 as tgBoQCtgy;
                                GaebXmlX31Data.tgBoQCtgyQD x31a = p31 as GaebXmlX31Data.tgBoQCtgyQD;
                                if (x83.ContainsOz(x31a.GetOz(), null))
                                {
                                    x83.Merge(x31a, parentInfo);
                                    break;
                                }
                            }
                        }
                    }
                    else if (p31 is GaebXmlX31Data.tgItemlistQD)
                    {
                        string ozOfFirstItemlistItem = ((GaebXmlX31Data.tgItemlistQD)p31).IdOfFirstItem;
                        foreach (Object p83 in Items)
                        {
                            if (p83 is tgItemlist && ((tgItemlist)p83).HasItemWithOz(ozOfFirstItemlistItem))
                            {
                                ((tgItemlist)p83).Merge((GaebXmlX31Data.tgItemlistQD)p31, parentInfo);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any category or itemlist reports quantities. The search stops at
        /// the first hit, and the result is false for an empty body.
        /// </summary>
        public bool ContainsQuantities()
        {
            bool returnValue = false;

            if (Items != null && Items.Length > 0)
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        returnValue = ((tgBoQCtgy)p).ContainsQuantities();
                        if (returnValue)
                            break;
                    }
                    else if (p is tgItemlist)
                    {
                        returnValue = ((tgItemlist)p).ContainsQuantities();
                        if (returnValue)
                            break;
                    }
                }

            return returnValue;
        }

        /// <summary>
        /// Returns RNoPart of the first direct child category, or null if there is none. Later
        /// categories are not looked at.
        /// </summary>
        public string GetOzOfFirstLot()
        {
            string returnValue = null;

            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                    {
                        returnValue = ((tgBoQCtgy)p).RNoPart;
                        break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// A body counts as unnecessary only when its single child is a category that reports
        /// itself as unnecessary. Any other shape returns false.
        /// </summary>
        public bool IsUnnecessary()
        {
            bool returnValue = false;
            if (Items != null && Items.Length == 1 && Items[0] is tgBoQCtgy)
            {
                returnValue = ((tgBoQCtgy)Items[0]).IsUnnecessary();
            }

            return returnValue;
        }

        /// <summary>
        /// For a body whose single child is a category, returns that category's own body, so
        /// callers can skip a wrapper level. Returns null otherwise.
        /// </summary>
        public tgBoQBody GetGrandchild()
        {
            tgBoQBody returnValue = null;
            if (Items != null && Items.Length == 1 && Items[0] is tgBoQCtgy)
            {
                returnValue = ((tgBoQCtgy)Items[0]).BoQBody;
            }

            return returnValue;
        }

        /// <summary>
        /// Gives every child, and through categories and itemlists every descendant, new ids.
        /// Unknown types are skipped silently.
        /// </summary>
        public void SetNewIds()
        {
            if (Items != null && Items.Length > 0)
            {
                foreach (Object p in Items)
                {
                    if (p is tgBoQCtgy)
                        ((tgBoQCtgy)p).SetNewIds();
                    else if (p is tgItemlist)
                        ((tgItemlist)p).SetNewIds();
                    else if (p is tgPerfDescr)
                        ((tgPerfDescr)p).SetNewId();
                    else if (p is tgRemark)
                        ((tgRemark)p).SetNewId();
                }
            }
        }

        /// <summary>
        /// Both "ItemList" and "Itemlist" map to tgItemlist, so either spelling is read.
        /// XmlChoiceIdentifier makes XmlSerializer take each element's name from ItemsElementName
        /// at the same index.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ItemList", typeof(tgItemlist))]
        [System.Xml.Serialization.XmlElementAttribute("BoQCtgy", typeof(tgBoQCtgy))]
        [System.Xml.Serialization.XmlElementAttribute("Itemlist", typeof(tgItemlist))]
        [System.Xml.Serialization.XmlElementAttribute("Remark", typeof(tgRemark))]
        [System.Xml.Serialization.XmlElementAttribute("PerfDescr", typeof(tgPerfDescr))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items
        {
            // Returns a new array each time, so changes to that array do not reach the backing
            // list. ItemsList is the way to reach the live list.
            get
            {
                if (itemsField != null)
                    return itemsField.ToArray();
                return null;
            }
            // Appends to the existing list instead of replacing it. The object and name setters
            // therefore have to be fed matching arrays to keep the lists aligned.
            set
            {
                if (value != null)
                    itemsField.AddRange(value);
            }
        }

        /// <summary>
        /// The live backing list, not a copy, so changes made through it show up in Items. It is
        /// null when a GAEB90 constructor found no children.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public List<Object> ItemsList
        {
            get
            {
                return itemsField;
            }
        }

        /// <summary>
        /// The element names parallel to Items. Like Items, it returns a copy, and its setter
        /// appends.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        public ItemsChoiceType5[] ItemsElementName
        {
            get
            {
                if (itemsElementNameField != null)
                    return itemsElementNameField.ToArray();
                return null;
            }
            set
            {
                if (value != null)
                    itemsElementNameField.AddRange(value);
            }
        }

        /// <summary>
        /// The live backing list of element names, which has to be changed together with ItemsList.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public List<ItemsChoiceType5> ItemsElementNameList
        {
            get
            {
                return itemsElementNameField;
            }
        }

        /// <summary>
        /// Totals used only while importing discounts. It is not serialized, it starts as null, and
        /// it has to be set by a caller before the discount import methods can apply anything.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public tgTotals TmpTotals { get; set; }

        /// <summary>
        /// Starts with empty, non-null lists, so the Items and ItemsElementName setters can append
        /// right away, as XmlSerializer and the copy builders do.
        /// </summary>
        public tgBoQBody()
        {
            itemsField = new List<Object>();
            itemsElementNameField = new List<ItemsChoiceType5>();
            TmpTotals = null;
        }

        /// <summary>
        /// Wraps tmpBody in a single new category whose RNoPart is lotNo, which adds one lot level
        /// above an existing body. The wrapped body becomes the category's BoQBody directly,
        /// through the property setter.
        /// </summary>
        public tgBoQBody(string lotNo, tgBoQBody tmpBody)
        {
            List<Object> lstItems = new List<Object>();
            List<ItemsChoiceType5> lstItemsElementName = new List<ItemsChoiceType5>();
            tgBoQCtgy newCtgy = new tgBoQCtgy();
            newCtgy.RNoPart = lotNo;
            newCtgy.BoQBody = tmpBody;
            lstItems.Add(newCtgy);
            lstItemsElementName.Add(ItemsChoiceType5.BoQCtgy);
            itemsField = lstItems;
            itemsElementNameField = lstItemsElementName;
        }
    }
}
