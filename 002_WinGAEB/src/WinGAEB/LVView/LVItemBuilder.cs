using System;
using System.Windows;
using System.Windows.Controls;

namespace WinGAEB.LVView
{
    public class PageBreakException : Exception
    {
        public PageBreakException()
        {
        }
    }

    /// <summary>
    /// Manages all LVItemBuilders in uplevel application
    /// </summary>
    /// <remarks>creation of the LVItemBuilders is done by this class only
    /// Once an Instance is created manage it using the appropriate 
    /// methods provided by this class
    /// </remarks>
    public class LVItemBuilderManager
    {
        public const string LVItemBuilderUIName = "UIItemBuilder";
        public const string LVItemBuilderPrintName = "PrintItemBuilder";

        /// <summary>
        /// Creates an LVItemBuilder
        /// </summary>
        /// <remarks>Always use this method to create an ItemBuilder, so
        /// this class can take care, that the shared ItemBuilder is not deleted during GC
        /// </remarks>
        /// <param name="name">Identifying name to find the ItemBuilder later</param>
        /// <param name="viewer">The viewer the builder works for</param>
        static public void CreateItemBuilder(string name, LVViewer viewer)
        {
            // Dictionary.Add throws on a duplicate name, so each name can be registered only once.
            // The first builder ever created becomes the current one.
            LVItemBuilder lvBuilder = new LVItemBuilder(viewer);
            lvBuilder.Name = name;
            _cachedItemBuilder.Add(name, lvBuilder);
            if (CurrentItemBuilder == null)
            {
                _currentItemBuilder = _cachedItemBuilder[name];
            }
        }

        static public LVItemBuilder CurrentItemBuilder
        {
            get
            {
                return _currentItemBuilder;
            }
        }

        /// <summary>
        /// Change the current ItemBuilder
        /// </summary>
        /// <remarks>This Method itself does not change the viewer's content,
        /// it only sets the current ItemBuilder.</remarks>
        public static void SetCurrentItemBuilder(string name)
        {
            if (!_cachedItemBuilder.ContainsKey(name))
            {
                // An unknown name fails here before the current builder is touched.
                throw new ArgumentOutOfRangeException("name: " + name);
            }
            _currentItemBuilder = _cachedItemBuilder[name];
            WinGAEBGlobals.FileLog.LogInfo("ItemBuilder", String.Format("Current item builder changed: {0}, Width={1}", name, _currentItemBuilder.MaxWidth.ToString()));
        }

        /// <summary>
        /// Return a specified ItemBuilder
        /// </summary>
        /// <param name="name">Identifier to look for</param>
        /// <returns></returns>
        static public LVItemBuilder GetItemBuilder(string name)
        {
            // Throws KeyNotFoundException for an unknown name instead of returning null.
            return _cachedItemBuilder[name];
        }

        /// <summary>
        /// Map the builder name to the LVItemBuilder instance
        /// </summary>
        /// <remarks>key=builder identifier per type (printing,dialog)</remarks>
        private static System.Collections.Generic.Dictionary<string, LVItemBuilder> _cachedItemBuilder = new System.Collections.Generic.Dictionary<string, LVItemBuilder>();

        /// <summary>
        /// Current default builder
        /// </summary>
        private static LVItemBuilder _currentItemBuilder = null;
    }
}
