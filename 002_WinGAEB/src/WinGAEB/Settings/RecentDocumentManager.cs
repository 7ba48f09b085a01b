/*
 * Keeps the most recently opened documents, newest first, each with its path, access count and
 * last access time. AddDocument moves or inserts an entry at the front and caps the list at
 * WinGAEBGlobals.MAX_RECENT_DOC_COUNT. DelUnknownsDocuments drops paths whose files no longer
 * exist, and Apply adopts another manager's list when any entry differs. Each change calls the
 * SettingsChanged delegate, except an Apply told not to fire it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace WinGAEB.Settings
{
    /// <summary>
    /// Ein zuletzt geöffnetes Dokument
    /// </summary>
    public class RecentDocument
    {
        public string DocumentPath { get; set; }
        public int AccessCount { get; set; }
        public DateTime LastAccess { get; set; }
    }

    /// <summary>
    /// Liste der zuletzt geöffneten Dokumente (das zuletzt geöffnete zuerst), in den Einstellungen gespeichert.
    /// </summary>
    public class RecentDocumentManager
    {
        public delegate void SettingsChangedType();

        [XmlIgnore]
        public SettingsChangedType SettingsChanged;

        public RecentDocumentManager()
        {
            RecentDocuments = new List<RecentDocument>();
        }

        public List<RecentDocument> RecentDocuments { get; set; }

        /// <summary>
        /// Setzt das Dokument an den Anfang der Liste und zählt den Zugriff.
        /// </summary>
        public void AddDocument(string documentPath)
        {
            // Paths that differ only in letter case count as one document.
            RecentDocument document = RecentDocuments.Find(
                d => string.Equals(d.DocumentPath, documentPath, StringComparison.OrdinalIgnoreCase));
            if (document == null)
            {
                document = new RecentDocument();
                document.DocumentPath = documentPath;
            }
            else
            {
                // The entry is removed before being inserted at index 0, so it is never listed
                // twice and keeps its count.
                RecentDocuments.Remove(document);
            }
            document.AccessCount++;
            document.LastAccess = DateTime.Now;
            RecentDocuments.Insert(0, document);

            // Trims from the end; with a limit of 10 and 11 entries, the oldest one at index 10 is
            // dropped.
            if (RecentDocuments.Count > WinGAEBGlobals.MAX_RECENT_DOC_COUNT)
            {
                RecentDocuments.RemoveRange(WinGAEBGlobals.MAX_RECENT_DOC_COUNT, RecentDocuments.Count - WinGAEBGlobals.MAX_RECENT_DOC_COUNT);
            }
            OnSettingsChanged();
        }

        /// <summary>
        /// Entfernt die Dokumente, die es nicht mehr gibt.
        /// </summary>
        public void DelUnknownsDocuments()
        {
            if (RecentDocuments.RemoveAll(d => !File.Exists(d.DocumentPath)) > 0)
            {
                OnSettingsChanged();
            }
        }

        public bool Apply(RecentDocumentManager newSettings, bool fireChangeEvent)
        {
            // Compares entries by position, so the same documents in a different order count as a
            // change.
            bool changed = newSettings.RecentDocuments.Count != RecentDocuments.Count;
            for (int i = 0; !changed && i < RecentDocuments.Count; i++)
            {
                RecentDocument own = RecentDocuments[i];
                RecentDocument other = newSettings.RecentDocuments[i];
                changed = own.DocumentPath != other.DocumentPath || own.AccessCount != other.AccessCount || own.LastAccess != other.LastAccess;
            }

            if (changed)
            {
                // Copies only the list; the RecentDocument objects are shared with newSettings.
                RecentDocuments = new List<RecentDocument>(newSettings.RecentDocuments);
                if (fireChangeEvent)
                {
                    OnSettingsChanged();
                }
            }
            return changed;
        }

        private void OnSettingsChanged()
        {
            if (SettingsChanged != null)
            {
                SettingsChanged();
            }
        }
    }
}
