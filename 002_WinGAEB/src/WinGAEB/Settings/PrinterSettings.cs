/*
 * Holds the print options that are serialized through the data contract and copies them over from
 * another instance. Apply compares each of the five values, assigns the ones that differ and then
 * calls SettingsChanged once, but only when fireChangeEvent is true, at least one value changed
 * and a handler is attached.
 */
using System.Windows;
using System.Windows.Markup;
using System.Runtime.Serialization;

namespace WinGAEB.Settings
{
    [DataContract]
    public partial class PrinterSettingsV12 
    {
        public delegate void SettingsChangedType();
        /// <summary>
        /// Has no DataMember attribute, so attached handlers are not serialized with the settings.
        /// </summary>
        public SettingsChangedType SettingsChanged;

        [DataMember]
        public int LVPart { get; set; }

        [DataMember]
        public bool BlanketPrint { get; set; }

        [DataMember]
        public bool PreliminaryRemarksBegin { get; set; }

        [DataMember]
        public bool PreliminaryRemarksEnd { get; set; }

        [DataMember]
        public bool SignatureLineEnd { get; set; }

        /// <summary>
        /// With fireChangeEvent false the values are still copied, but no notification is sent.
        /// </summary>
        public void Apply(PrinterSettingsV12 newSettings, bool fireChangeEvent)
        {
            bool changed = false;

            if (LVPart != newSettings.LVPart)
            {
                LVPart = newSettings.LVPart;
                changed = true;
            }

            if (BlanketPrint != newSettings.BlanketPrint)
            {
                BlanketPrint = newSettings.BlanketPrint;
                changed = true;
            }

            if (PreliminaryRemarksBegin != newSettings.PreliminaryRemarksBegin)
            {
                PreliminaryRemarksBegin = newSettings.PreliminaryRemarksBegin;
                changed = true;
            }

            if (PreliminaryRemarksEnd != newSettings.PreliminaryRemarksEnd)
            {
                PreliminaryRemarksEnd = newSettings.PreliminaryRemarksEnd;
                changed = true;
            }

            if (SignatureLineEnd != newSettings.SignatureLineEnd)
            {
                SignatureLineEnd = newSettings.SignatureLineEnd;
                changed = true;
            }

            if (fireChangeEvent)
            {
                if (changed && null != SettingsChanged)
                {
                    SettingsChanged();
                }
            }
        }
    }
}
