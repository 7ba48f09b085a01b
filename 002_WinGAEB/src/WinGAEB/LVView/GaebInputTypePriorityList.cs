/*
 * Keeps, for each item, the input controls in a fixed tab order by field type, for keyboard
 * navigation. The static constructor builds a single priority list, a set of field types that are
 * skipped when jumping, and one shared sorter that all lists use. Each add appends an
 * InternalObjectHelper, which pairs a control with its field type, and then insertion-sorts the
 * whole list, so the list stays ordered after every add. Lookups find a helper by control
 * reference or find the ID of the markup parent behind a control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using WinGAEB.Tools;

namespace WinGAEB.LVView
{
    /// <summary>
    /// Pairs a UI dependency object with the field type it edits, and is the element type of the
    /// priority list.
    /// </summary>
    public class InternalObjectHelper
    {
        public InternalObjectHelper()
        {
        }

        public InternalObjectHelper(DependencyObject dependencyObject, GaebInputFieldType gaebInputFieldType)
        {
            this.DependencyObject = dependencyObject;
            this.InputFieldType = gaebInputFieldType;
        }

        public DependencyObject DependencyObject { get; set; }

        public GaebInputFieldType InputFieldType { get; set; }
        
        /// <summary>
        /// Returns the enum name of the field type, for example "UnitPrice", which the list's
        /// ToString joins together.
        /// </summary>
        public override string ToString()
        {
            if (this != null)
            {
                return this.InputFieldType.ToString("G");
            }
            else
            {
                return base.ToString();
            }
        }
    }

    public class GaebInputTypePriorityList : List<InternalObjectHelper>
    {
        /// <summary>
        /// In this class the value is only stored and read through LastTabDirection.
        /// </summary>
        public enum TabDirection { None, Up, Down, FirstEditable, FirstEditableNotOpen, Other };

        /// <summary>
        /// A type's index in this list is its sort key, so the order of the Add calls below sets
        /// the tab order. Types not in the list get index -1 and therefore sort ahead of every
        /// listed type.
        /// </summary>
        private static List<GaebInputFieldType> _inputTypePriority;
        /// <summary>
        /// These field types are editable but are left out when tabbing.
        /// </summary>
        private static List<GaebInputFieldType> _notJumpable;
        /// <summary>
        /// Shared by all instances and created in the static constructor, after the priority list
        /// has been filled.
        /// </summary>
        private static TabPrioritySorter _tabPrioritySorter = null;

        private TabDirection _lastTabDirection;

        static GaebInputTypePriorityList()
        {
            _inputTypePriority = new List<GaebInputFieldType>();
            _notJumpable = new List<GaebInputFieldType>();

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

            _tabPrioritySorter = new TabPrioritySorter(_inputTypePriority);

            _notJumpable.Add(GaebInputFieldType.BidderComment);
            _notJumpable.Add(GaebInputFieldType.Formula);
        }

        public GaebInputTypePriorityList() : base()
        {
            this._lastTabDirection = TabDirection.None;
        }

        /// <summary>
        /// Hides List.Add rather than overriding it, so adds made through a
        /// List&lt;InternalObjectHelper&gt; reference are not sorted.
        /// </summary>
        public void Add(InternalObjectHelper objectHelper)
        {
            base.Add(objectHelper);

            // Sorting after every append keeps the list ordered. Because the sort is stable, a
            // second UnitPrice helper lands after the first one.
            _tabPrioritySorter.InsertionSort(this);
        }

        public void Add(GaebInputFieldType inputFieldType, DependencyObject dp)
        {
            this.Add(new InternalObjectHelper(dp, inputFieldType));
        }

        /// <summary>
        /// Only types in the priority list count as addable, so BidderComment and Formula are not.
        /// </summary>
        public bool AddableType(GaebInputFieldType inputFieldType)
        {
            return _inputTypePriority.Contains(inputFieldType);
        }

        public TabDirection LastTabDirection
        {
            get
            {
                return _lastTabDirection;
            }
            set
            {
                _lastTabDirection = value;
            }
        }

        public bool IsEditableButNotJumpable(GaebInputFieldType inputType)
        {
            return _notJumpable.Contains(inputType);
        }

        /// <summary>
        /// Matches by reference and returns null when no helper holds that object.
        /// </summary>
        public InternalObjectHelper GetHelperByDependencyObject(DependencyObject dp)
        {
            return this.Find(current => current.DependencyObject == dp);
        }

        /// <summary>
        /// If the object is not a FrameworkContentElement, or its DataContext is not a
        /// MarkupElement, the initial empty ID is returned.
        /// </summary>
        public static string GetParentMarkupIDFromDp(InternalObjectHelper helper)
        {
            string markupID = "";

            var dp = helper.DependencyObject as FrameworkContentElement;
            if (dp != null)
            {
                var fce = dp.DataContext as MarkupElement;
                if (fce != null)
                {
                    var parent = fce.WalkToValidDataParent();
                    markupID = parent.Markup.ID;
                }
            }

            return markupID;
        }

        /// <summary>
        /// With two helpers this produces "list: Quantity UnitPrice ", with a trailing space, and
        /// an empty list produces "empty".
        /// </summary>
        public override string ToString()
        {
            string returnText = null;

            if (this != null)
            {
                if (this.Count > 0)
                {
                    returnText = "list: ";

                    foreach (var item in this)
                    {
                        returnText = returnText + item.ToString() + " ";
                    }
                }
                else
                {
                    returnText = "empty";
                }
            }
            else
            {
                returnText = base.ToString();
            }

            return returnText;
        }

        public class TabPrioritySorter : IComparer<InternalObjectHelper>
        {
            private List<GaebInputFieldType> _priorityList;

            public TabPrioritySorter(List<GaebInputFieldType> priorityList)
            {
                this._priorityList = priorityList;
            }

            /// <summary>
            /// Orders by priority index. For example, Quantity (1) against UnitPrice (3) returns a
            /// negative value. When either argument is null, the method returns -1.
            /// </summary>
            public int Compare(InternalObjectHelper obj1, InternalObjectHelper obj2)
            {
                int returnValue = -1;

                if (obj1 != null && obj1 != null && obj2 != null && obj2 != null)
                {
                    int io1 = this._priorityList.IndexOf(obj1.InputFieldType);
                    int io2 = this._priorityList.IndexOf(obj2.InputFieldType);

                    returnValue = io1.CompareTo(io2);
                }

                return returnValue;
            }

            /// <summary>
            /// Sorts in place and is stable, because elements shift only while the compare result
            /// is &gt; 0. For example, [Quantity, UnitPrice, BidderComplement] at j=2 shifts both
            /// larger entries right and gives [BidderComplement, Quantity, UnitPrice].
            /// </summary>
            public void InsertionSort(GaebInputTypePriorityList list)
            {
                if (list == null)
                {
                    throw new System.ArgumentNullException("list");
                }

                int count = list.Count;
                for (int j = 1; j < count; j++)
                {
                    InternalObjectHelper key = list[j];

                    int i = j - 1;
                    // Moves each element that sorts after key one slot to the right, until the gap
                    // for key is found.
                    for (; i >= 0 && this.Compare(list[i], key) > 0; i--)
                    {
                        list[i + 1] = list[i];
                    }
                    list[i + 1] = key;
                }
            }
        }
    }
}
