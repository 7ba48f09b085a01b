/*
 * Plain holder pairing a copy-protection check with an application settings object; the empty
 * constructor leaves both null until assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

using WinGAEB.CopyProtection;

namespace WinGAEB.Settings
{
    public class DataContextHelper
    {
			public CopyProtectionCheck CopyProtection { get; set; }
			public ApplicationSettings AppSettings {get ; set ; }
			public DataContextHelper()
			{
			}
    }
}
