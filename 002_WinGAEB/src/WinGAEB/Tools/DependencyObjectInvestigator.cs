using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace WinGAEB.Tools
{

    /// <summary>
    /// Investigates visual child items in the visual tree.
    /// </summary>
    public class DependencyObjectInvestigator
    {
        private List<DependencyObjectInfo> _objects;
        private Type _collectType;
        private bool _findSubClasses = false;

        private List<DependencyObject> _collectedObjects = new List<DependencyObject>();

        /// <summary>
        /// Initializes a new instance of the DependencyObjectInvestigator class.
        /// </summary>
        public DependencyObjectInvestigator()
        {
        }

        /// <summary>
        /// Gets a collection of all dependency objects that are found through a search for a certain type.
        /// </summary>
        public List<DependencyObject> CollectedObjects
        {
            get { return _collectedObjects; }
        }

        /// <summary>
        /// Investigates the visual child items in the visual tree of the specified dependency object.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        public void Investigate(DependencyObject obj)
        {
            // This overload keeps the collect type and collected list from the previous typed
            // call, so it keeps collecting into that list.
            _objects = _Investigate(obj);
        }

        /// <summary>
        /// Investigates the visual child items in the visual tree of the specified dependency
        /// object and collects all items that are of the specified collect type.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <param name="collectType">Type of the collect.</param>
        public void Investigate(DependencyObject obj, Type collectType)
        {
            _collectType = collectType;
            // Exact type matches only unless findSubClasses is set.
            _findSubClasses = false;
            // The same list instance is cleared and refilled, so a reference taken earlier from
            // CollectedObjects sees the new results.
            _collectedObjects.Clear();
            Investigate(obj);
        }

        /// <summary>
        /// Investigates the visual child items in the visual tree of the specified dependency
        /// object and collects all items that are of the specified collect type.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <param name="collectType">Type of the collect.</param>
        /// <param name="findSubClasses">if set to <c>true</c> [find sub classes].</param>
        public void Investigate(DependencyObject obj, Type collectType, bool findSubClasses)
        {
            _collectType = collectType;
            _findSubClasses = findSubClasses;
            _collectedObjects.Clear();
            Investigate(obj);
        }

        /// <summary>
        /// Depth-first recursion over the visual tree, not the logical tree. The root passed in is
        /// never collected, only its descendants.
        /// </summary>
        private List<DependencyObjectInfo> _Investigate(DependencyObject obj)
        {
            List<DependencyObjectInfo> lst = new List<DependencyObjectInfo>();
            int count = VisualTreeHelper.GetChildrenCount(obj);

            for (int i = 0; i < count; i++)
            {
                DependencyObject node = VisualTreeHelper.GetChild(obj, i);
                if (node != null)
                {
                    
                    // collect objects
                    if(_collectType !=null)
                    {
                        // The equality test comes first because IsSubclassOf returns false for the
                        // type itself. An interface given as the collect type matches nothing.
                        if (node.GetType() == _collectType)
                            _collectedObjects.Add(node);
                        else if(_findSubClasses && node.GetType().IsSubclassOf(_collectType))
                        {
                            _collectedObjects.Add(node);
                        }
                    }
                    
                    DependencyObjectInfo objectInfo = new DependencyObjectInfo();
                    objectInfo.Object = node;
                    objectInfo.Children = _Investigate(node);

                    lst.Add(objectInfo);
                }
            }            
            return lst;
        }
    }
}
