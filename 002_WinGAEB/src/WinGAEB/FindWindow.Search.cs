using System;
using System.Collections.Generic;

namespace WinGAEB
{
    /// <summary>
    /// Suche im Dokumentbaum (DataClass) für das Suchfenster und die Sprünge aus dem Prüfprotokoll.
    /// </summary>
    public static class DataClassSearch
    {
        /// <summary>
        /// Alle Knoten mit OZ oder GAEB-ID, deren OZ, Kurz- oder Langtext den Suchtext enthält, in Dokumentreihenfolge.
        /// </summary>
        public static List<DataClass> Find(DataClass root, string searchText, bool caseSensitive)
        {
            List<DataClass> found = new List<DataClass>();
            if (root != null && !string.IsNullOrEmpty(searchText))
            {
                Find(root, searchText, caseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase, found);
            }
            return found;
        }

        private static void Find(DataClass node, string searchText, StringComparison comparison, List<DataClass> found)
        {
            if ((!string.IsNullOrEmpty(node.Oz) || !string.IsNullOrEmpty(node.GaebId)) &&
                (Contains(node.Oz, searchText, comparison) || Contains(node.ShortTextString, searchText, comparison) ||
                 Contains(node.LongTextString, searchText, comparison)))
            {
                found.Add(node);
            }
            foreach (DataClass child in node.Children)
            {
                Find(child, searchText, comparison, found);
            }
        }

        private static bool Contains(string text, string searchText, StringComparison comparison)
        {
            return text != null && text.IndexOf(searchText, comparison) >= 0;
        }

        /// <summary>
        /// Der erste Knoten mit dieser OZ, sonst der erste mit dieser GAEB-ID (null, wenn es keinen gibt).
        /// </summary>
        public static DataClass FindOz(DataClass root, string oz)
        {
            DataClass byGaebId = null;
            return FindOz(root, oz, ref byGaebId) ?? byGaebId;
        }

        private static DataClass FindOz(DataClass node, string oz, ref DataClass byGaebId)
        {
            if (node.Oz != null && node.Oz.Trim() == oz)
                return node;
            if (byGaebId == null && node.GaebId == oz)
                byGaebId = node;
            foreach (DataClass child in node.Children)
            {
                DataClass found = FindOz(child, oz, ref byGaebId);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
