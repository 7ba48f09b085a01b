/*
 * Holds one block's element helpers, always sorted by the priority of their input field type, and
 * that order is what tab navigation walks. Each Add appends and then re-sorts with a stable
 * insertion sort, so elements of equal type keep their registration order. The list also tracks
 * whether it holds any editable element. Add sets that flag without checking visibility, while
 * ReNewHasEditableElements rebuilds it counting only visible editable elements.
 */
using System;
using System.Collections.Generic;
using WinGAEB.Controls;
using WinGAEB.Tools;

namespace WinGAEB.Tools
{
	public class GaebInputTypePriorityList : List<InternalObjectHelper>
	{
		#region Class Properties

            /// <summary>
            /// An element's index in this list is its sort key. Types not listed get -1 from
            /// IndexOf and sort ahead of every listed type. Example: BidderComment at 0 comes
            /// before Quantity at 2, and None at 13 comes last.
            /// </summary>
            private List<GaebInputFieldType> _inputTypePriority = new List<GaebInputFieldType>();

        #endregion // Class Properties

        #region InnerClasses
            public class TabPrioritySorter : IComparer<InternalObjectHelper>
            {
                #region Class Properties
                    private List<GaebInputFieldType> _priorityList;

                #endregion // Class Properties

                #region Constructors
                    public TabPrioritySorter(List<GaebInputFieldType> priorityList)
                    {
                        _priorityList = priorityList;
                    }
                #endregion   // constructors

                #region Interface IComparer implementation

                    /// <summary>
                    /// If either argument is null the result is -1, whichever side is null.
                    /// </summary>
                    public int Compare(InternalObjectHelper obj1, InternalObjectHelper obj2)
                    {
                        var ret = -1;
                        if ((obj1 is InternalObjectHelper) && (obj1 != null) &&
                            (obj2 is InternalObjectHelper) && (obj2 != null))
                        {
                            // Insert sorted
                            var objPosition1 = _priorityList.IndexOf(obj1.InputFieldType);
                            var objPosition2 = _priorityList.IndexOf(obj2.InputFieldType);
                            ret = objPosition1.CompareTo(objPosition2);
                        }

                        return ret;
                    }

                    /// <summary>
                    /// The sort is stable because it shifts only while Compare is &gt; 0. It writes
                    /// through the indexer, not Add, so sorting does not trigger itself again.
                    /// Since the list is already sorted before each Add, only the new last element
                    /// moves left, past entries with a larger key.
                    /// </summary>
                    public void InsertionSort(GaebInputTypePriorityList list)
                    {

                        if (list == null)
                            throw new ArgumentNullException("list");

                        int size = list.Count;

                        for (int i = 1; i < size; i++)
                        {
                            var temp = list[i];
                            int j = i - 1;

                            for (; j >= 0 && Compare(list[j], temp) > 0; j--)
                            {
                                list[j + 1] = list[j];
                            }

                            list[j + 1] = temp;
                        }
                    }

                #endregion // Interface IComparer implementation

            }
        #endregion // InnerClasses

		#region Constructors
            /// <summary>
            /// Each list builds its own priority list and sorter, so nothing is shared between
            /// blocks.
            /// </summary>
            public GaebInputTypePriorityList() : base()
            {
                _inputTypePriority.Add(GaebInputFieldType.BidderComment);
                _inputTypePriority.Add(GaebInputFieldType.BidderComplement);
                _inputTypePriority.Add(GaebInputFieldType.Quantity);

                _inputTypePriority.Add(GaebInputFieldType.Pricesplit);
                _inputTypePriority.Add(GaebInputFieldType.UnitPrice);
                _inputTypePriority.Add(GaebInputFieldType.SumPrice);
                _inputTypePriority.Add(GaebInputFieldType.DiscountPercent);
                _inputTypePriority.Add(GaebInputFieldType.DiscountAmount);
                _inputTypePriority.Add(GaebInputFieldType.SumPriceAfterDisc);
                _inputTypePriority.Add(GaebInputFieldType.Vat);
                _inputTypePriority.Add(GaebInputFieldType.SumPriceGross);
                _inputTypePriority.Add(GaebInputFieldType.CashDiscount);
                _inputTypePriority.Add(GaebInputFieldType.Address);

                _inputTypePriority.Add(GaebInputFieldType.None);

                _tabPrioritySorter = new TabPrioritySorter(_inputTypePriority);
            }
        #endregion // Constructors

		#region Inherited Methods

            /// <summary>
            /// This hides List.Add with new, so adding through a List&lt;InternalObjectHelper&gt;
            /// reference, or with AddRange or Insert, skips both the sort and the editable flag.
            /// </summary>
            public new void Add(InternalObjectHelper objectHelper)
            {
            base.Add(objectHelper);
            if (ContentBlockInfo.IsEditableElement(objectHelper.DependencyObject))
            {
                _hasEditableElements = true;
                _lastSelectableElement = objectHelper;
            }
            _tabPrioritySorter.InsertionSort(this);

        }

        #endregion // Inherited Methods

        #region Class Methods

        /// <summary>
        /// Rebuilt from scratch, so a block whose editable elements are all hidden reports none
        /// afterwards.
        /// </summary>
        public void ReNewHasEditableElements()
        {
            _hasEditableElements = false;
            _lastSelectableElement = null;
            foreach(var iohel in this)
            {
                if (ContentBlockInfo.IsEditableElement(iohel.DependencyObject))
                {
                    if (ContentBlockSelector.IsElementVisible(iohel.DependencyObject)==true)
                    {
                        _hasEditableElements = true;
                        _lastSelectableElement = iohel;
                    }
                }
            }
        }
        #endregion // Class Methods

        #region Class Properties

        private TabPrioritySorter _tabPrioritySorter  = null;
        private bool              _hasEditableElements = false;
        private InternalObjectHelper _lastSelectableElement;

        public bool HasEditableElements
            {
                get { return _hasEditableElements; }
            }
        #endregion // Class Properties
    }
}
