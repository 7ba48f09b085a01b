using System;

namespace WinGAEB.Settings
{
    /// <summary>
    /// Kennzeichnet Einstellungen, die aus der Lizenzdatei (wingaebLizenz.xml) übernommen werden, wenn sie dort angegeben sind
    /// (siehe ApplicationSettings.AddLicenses).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GetFromLicenseFileAttribute : Attribute
    {
    }
}
