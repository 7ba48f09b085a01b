/*
 * Merges a changed order (GAEB data type 86) passed as an XML string into the order already open,
 * and gathers errors, warnings and info into a LoadStatistics that it returns. The global class
 * holds process-wide paths, loggers, settings and the application state, and the merge sets that
 * state to EditingQuantities. Static construction fixes the paths and creates the loggers, while
 * InitGlobals creates the data, log and temp folders those paths name. The remaining helpers read
 * the build timestamp from the executable's PE header, search the WPF visual tree and format the
 * assembly version.
 */
using GaebXmlData;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using WinGAEB;
using WinGAEB.CopyProtection;
using WinGAEB.LoadStatistics;
using WinGAEB.Settings;
using WinGAEB.Tools;

namespace WinGAEB
{
public partial class GAEB_XML_Handler : INotifyPropertyChanged
{
	/// <summary>
	/// Deserializes the string, builds OZ numbers on the incoming data and compares its structure
	/// with the open document. If both sides have data type 86 and the structures are compatible,
	/// it merges the incoming data into the open document. Every outcome, including caught
	/// exceptions, is recorded in the returned statistics rather than thrown.
	/// </summary>
	public LoadStatistics.LoadStatistics OpenChangedX86String(string content)
	{
		LoadStatistics.LoadStatistics loadStatistics = new LoadStatistics.LoadStatistics();
		// Without an open document there is nothing to merge into, so only E1038 is recorded and
		// the content is never parsed.
		if (this._myGAEB == null)
		{
			string text = "Fehler beim dazu Laden des Originalauftrages: Kein Leistungsverzeichnis offen";
			loadStatistics.AddFatalError("Ladefehler");
			loadStatistics.AddFatalError(text);
			tMessage message = new tMessage("E1038", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "Ladefehler", text, null);
			loadStatistics.MessagesQuote.AddError(message);
		}
		else
		{
			try
			{
				Exception exception;
				tgGAEB tGAEBX86;
				// Deserialize reports failure through the out exception instead of throwing. A
				// null result without an exception falls through to the E1041 branch below.
				tgGAEB.Deserialize(content, out tGAEBX86, out exception, loadStatistics);
				if (exception != null)
				{
					string str = "Fehler beim dazu Laden des Originalauftrages [nl]" + StringHelper.Message(exception, 3);
					loadStatistics.AddFatalError("Ladefehler");
					loadStatistics.AddFatalError(str);
					// Adds up to the first 100 characters of the input as context; Math.Min keeps
					// a 40-character string from overrunning, so all 40 are logged.
					loadStatistics.AddFatalError(content.Substring(0, Math.Min(100, content.Length)));
					tMessage tMessage = new tMessage("E1039", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "Ladefehler", str, null);
					loadStatistics.MessagesQuote.AddError(tMessage);
				}
				else if (tGAEBX86 != null)
				{
					// The merged data has no file behind it, so the fixed name "String.x86" stands
					// in and the file info is cleared.
					this.CurrentAdditionalFile = "String.x86";
					this.LastLoadedAdditionalFile = "String.x86";
					this.CurrentAdditionalFileInfo = null;
					this.DataContext.Edited = false;
					// num is the value BuildOZ returns, and it is later reported as the number of
					// positions read.
					int num = tGAEBX86.BuildOZ(loadStatistics);
					tgGAEB.SameStructureReturn sameStructureReturn = this._myGAEB.SameStructure(tGAEBX86);
					// The "unknown" defaults stay in place when the structures differ or the BoQ
					// info is missing, so the messages below still have text to show.
					string gaeB90StyleOz = "unknown";
					string cmpGaeb90StyleOz = "unknown";
					bool flag = this._myGAEB.Award.DP == tgAwardDP.Item86;
					bool flag1 = tGAEBX86.Award.DP == tgAwardDP.Item86;
					if (sameStructureReturn != tgGAEB.SameStructureReturn.different && this._myGAEB.Award != null && this._myGAEB.Award.BoQ != null && this._myGAEB.Award.BoQ != null && 
						this._myGAEB.Award.BoQ.BoQInfo != null && this._myGAEB.Award.BoQ.BoQInfo.BoQBkdn != null)
					{
						gaeB90StyleOz = this._myGAEB.Award.BoQ.BoQInfo.OwnGaeb90StyleOz;
						cmpGaeb90StyleOz = this._myGAEB.Award.BoQ.BoQInfo.CmpGaeb90StyleOz;
					}
					// The checks run in a fixed order and only the first one that fails is
					// reported: data type of the open document, data type of the incoming one,
					// then the structure result. Each fatal branch skips the merge.
					if (!flag)
					{
						string str1 = "Die als Änderungsauftrag übergebene GAEB-XML Struktur hat nicht die Datenart 86 (Auftrag).[nl]Es wurden keine Auftragsdaten aktualisiert.";
						loadStatistics.AddFatalError(str1);
						tMessage tMessage1 = new tMessage("E1207", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "DP Problem", str1, null);
						loadStatistics.MessagesQuote.AddError(tMessage1);
					}
					else if (!flag1)
					{
						string str2 = "Die als Originalauftrag übergebene GAEB-XML Struktur hat nicht die Datenart 86 (Auftrag).[nl]Es wurden keine Auftragsdaten aktualisiert.";
						loadStatistics.AddFatalError(str2);
						tMessage tMessage2 = new tMessage("E1208", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "DP Problem", str2, null);
						loadStatistics.MessagesQuote.AddError(tMessage2);
					}
					else if (sameStructureReturn == tgGAEB.SameStructureReturn.different)
					{
						string str3 = string.Concat(new string[] { "Die OZ-Struktur des Änderungsauftrages passt nicht zum Originalauftrag.[nl]OZ Struktur Originalauftrag (DA86): ", cmpGaeb90StyleOz, "[nl]OZ Struktur Änderungsauftrag (DA86): ", gaeB90StyleOz, "[nl]Es wurden keine Auftragsdaten aktualisiert." });
						loadStatistics.AddFatalError(str3);
						tMessage tMessage3 = new tMessage("E1209", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "OZ Masken Problem", str3, null);
						loadStatistics.MessagesQuote.AddError(tMessage3);
					}
					else if (sameStructureReturn == tgGAEB.SameStructureReturn.sameExeptLot)
					{
						string str4 = string.Concat(new string[] { "Die Auftragsdatei enthält kein Loskennzeichen.[nl]Es wurden keine Auftragsdaten aktualisiert.[nl]Die Strukturen lauten: ", gaeB90StyleOz, " und ", cmpGaeb90StyleOz });
						loadStatistics.AddFatalError(str4);
						tMessage tMessage4 = new tMessage("E1210", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "OZ Masken Problem", str4, null);
						loadStatistics.MessagesQuote.AddError(tMessage4);
					}
					else if (sameStructureReturn != tgGAEB.SameStructureReturn.sameExeptLotLevel)
					{
						if (sameStructureReturn == tgGAEB.SameStructureReturn.unknown)
						{
							string str5 = "Die Strukturinformationen von Originalauftrag (x86) und Änderunsauftrag (x86) sind nicht vergleichbar.[nl]Bitte überprüfen Sie aufmerksam das Ergebnis des Importes.";
							loadStatistics.AddWarning(str5);
							tMessage tMessage5 = new tMessage("W2022", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Warning", "OZ Masken Problem", str5, null);
							loadStatistics.MessagesQuote.AddWarning(tMessage5);
						}
						else if (sameStructureReturn == tgGAEB.SameStructureReturn.sameExeptIndexLhs)
						{
							string str6 = "Der Änderungsauftrag enthält im Gegensatz zum Originalauftrag Indizes.[nl]Es wurde dennoch versucht, die Daten zuzuordnen.[nl]Die Strukturen lauten: " + gaeB90StyleOz + " und " + cmpGaeb90StyleOz;
							loadStatistics.AddWarning(str6);
							tMessage tMessage6 = new tMessage("W2024", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Warning", "OZ Masken Problem", str6, null);
							loadStatistics.MessagesQuote.AddWarning(tMessage6);
						}
						else if (sameStructureReturn == tgGAEB.SameStructureReturn.sameExeptIndexRhs)
						{
							string str7 = "Die Änderungsauftrag enthält im Gegensatz zum Originalauftrag keine Indizes.[nl]Es wurde dennoch versucht, die Daten zuzuordnen.[nl]Die Strukturen lauten: " + gaeB90StyleOz + " und " + cmpGaeb90StyleOz;
							loadStatistics.AddWarning(str7);
							tMessage tMessage7 = new tMessage("W2024", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Warning", "OZ Masken Problem", str7, null);
							loadStatistics.MessagesQuote.AddWarning(tMessage7);
						}
						// The pre-processing, merge and post-processing steps run in this order on
						// the open document. MergeOrders returns its own statistics, which go to
						// PostprocessX86File and are then folded into the overall result.
						this.PreprocessX86File(this._myGAEB);
						LoadStatistics.LoadStatistics loadStatistics1 = this._myGAEB.MergeOrders(tGAEBX86);
						this.PostprocessX86File(this._myGAEB, loadStatistics1);
						loadStatistics.AddAllStats(loadStatistics1);
						// Thresholds: 0 positions gives warning W2025, exactly 1 gives W2026, and
						// 2 or more gives an info entry. For example, num = 5 yields "Daten zu 5
						// Positionen".
						if (num == 0)
						{
							string str8 = "Es wurden keine Positionsdaten gefunden!";
							loadStatistics.AddWarning(str8);
							tMessage tMessage8 = new tMessage("W2025", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Warning", "Keine Positionen", str8, null);
							loadStatistics.MessagesQuote.AddWarning(tMessage8);
						}
						else if (num != 1)
						{
							loadStatistics.AddInfo("Eingelesene Daten", string.Format("Es wurden Daten zu {0} Positionen eingelesen.", num));
						}
						else
						{
							string str9 = "Es wurden nur eine einzige Position gefunden!";
							loadStatistics.AddWarning(str9);
							tMessage tMessage9 = new tMessage("W2026", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Warning", "Wenig Positionen", str9, null);
							loadStatistics.MessagesQuote.AddWarning(tMessage9);
						}
						// Positions_loaded is read after AddAllStats, so it includes the merge
						// statistics. It uses the same 0 / 1 / many scheme as the count above.
						if (loadStatistics.Positions_loaded == 0)
						{
							string str10 = "Es wurden keine Positionsdaten übernommen!";
							loadStatistics.AddWarning(str10);
							tMessage tMessage10 = new tMessage("W2027", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Warning", "Keine Positionen", str10, null);
							loadStatistics.MessagesQuote.AddWarning(tMessage10);
						}
						else if (loadStatistics.Positions_loaded != 1)
						{
							loadStatistics.AddInfo("Zugeordnete Daten", string.Format("Es wurden Daten in {0} Positionen übernommen.", loadStatistics.Positions_loaded));
						}
						else
						{
							string str11 = "Es wurden nur Daten einer einzigen Position übernommen!";
							loadStatistics.AddWarning(str11);
							tMessage tMessage11 = new tMessage("W2028", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Warning", "Wenig Positionen", str11, null);
							loadStatistics.MessagesQuote.AddWarning(tMessage11);
						}
					}
					else
					{
						// A result of sameExeptLotLevel is fatal, like a missing lot marker, and
						// gets code E1211.
						string str12 = "Die Auftragsdatei enthält kein Loskennzeichen.[nl]Es wurden keine Auftragsdaten aktualisiert.[nl]Die Strukturen lauten: " + gaeB90StyleOz + " und " + cmpGaeb90StyleOz;
						loadStatistics.AddFatalError(str12);
						tMessage tMessage12 = new tMessage("E1211", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "OZ Masken Problem", str12, null);
						loadStatistics.MessagesQuote.AddError(tMessage12);
					}
					// This runs after every branch once data has been deserialized, including the
					// fatal data-type and structure branches. The state change clears the
					// sub-state, and the data context is refreshed with these statistics.
					WinGAEBGlobals.CurrentState = State.EditingQuantities;
					this.UpdateDataContext(loadStatistics, "String.x86", this._myGAEB.MainFileType, InfoClass.FileLoadedType.xam, this._myGAEB.GaebFormatType, null);
				}
				else
				{
					string str13 = "Fehler beim dazu Laden des Änderungsauftrages [nl]Keine GAEB Daten gelesen.";
					loadStatistics.AddFatalError("Ladefehler");
					loadStatistics.AddFatalError(str13);
					loadStatistics.AddFatalError(content.Substring(0, Math.Min(100, content.Length)));
					tMessage tMessage13 = new tMessage("E1041", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "Ladefehler", str13, null);
					loadStatistics.MessagesQuote.AddError(tMessage13);
				}
			}
			catch (UnauthorizedAccessException unauthorizedAccessException)
			{
				string str14 = "Fehler beim dazu Laden des Änderungsauftrages [nl]" + StringHelper.Message(unauthorizedAccessException, 3);
				loadStatistics.AddFatalError("Ladefehler");
				loadStatistics.AddFatalError(str14);
				loadStatistics.AddFatalError(content.Substring(0, Math.Min(100, content.Length)));
				tMessage tMessage14 = new tMessage("E1042", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "Ladefehler", str14, null);
				loadStatistics.MessagesQuote.AddError(tMessage14);
			}
			catch (Exception exception1)
			{
				string str15 = "Fehler beim dazu Laden des Änderungsauftrages [nl]" + StringHelper.Message(exception1, 3);
				loadStatistics.AddFatalError("Ladefehler");
				loadStatistics.AddFatalError(str15);
				loadStatistics.AddFatalError(content.Substring(0, Math.Min(100, content.Length)));
				tMessage tMessage15 = new tMessage("E1043", "GAEB_XML_Handler", "GAEB_XML_Handler", "OpenChangedX86String()", "Error", "Ladefehler", str15, null);
				loadStatistics.MessagesQuote.AddError(tMessage15);
			}
		}
		return loadStatistics;
	}

	/// <summary>
	/// A small value type holding a match flag together with an extension string and a type string.
	/// </summary>
	public struct MatchReturn
	{
		public bool _match;

		public string _extension;

		public string _type;
	}
}

/// <summary>
/// A static-only holder for application-wide paths, loggers, settings, copy protection, arguments
/// and the current UI state. It is initialized once by the static constructor.
/// </summary>
public class WinGAEBGlobals
{
	public static readonly string TEMP_PATH;

	public static readonly string WINGAEB_TEMP_PATH;

	public static readonly string INTERNET_TEMP_PATH;

	public static readonly string EXE_PATH;

	public static readonly string ASSEMBLY_PATH;

	public static readonly string WINGAEB_PERSONAL_DATA_PATH;

	public static readonly string WINGAEB_DATA_ROOT_PATH;

	public static readonly string WINGAEB_LOG_PATH;

	public const string JumpAnchorExtension = "_jumpanchor";

	public const string PosPriceExtBoxExtension = "_extendedtextbox";

	public const string PosPriceExtension = "_posprice";

	public static FileLogger FileLog;

	public static FileLogger FileLogLV;

	public static SettingsManager SettingsManager;

	public static CopyProtectionCheck CopyProtection;

	public static ApplicationArguments AppArgs;

	public static object FocusElement;

	public readonly static int MAX_RECENT_DOC_COUNT;

	/// <summary>
	/// _state and _subState are kept together. The sub-state only has meaning within the current
	/// state.
	/// </summary>
	private static State _state;

	private static SubState _subState;

	public static class ApplicationState
	{
		public const State nostatus = State.NoFileOpen;
	}

	public static bool LoadingEditableDA86
	{
		get
		{
			return WinGAEBGlobals.CurrentState == State.EditingQuantities;
		}
	}

	public static bool ReadOnlyModus
	{
		get
		{
			return WinGAEBGlobals.CurrentState == State.ReadOnlyFileOpen;
		}
	}

	/// <summary>
	/// The setter resets the sub-state to NoSubState only on a real change. Assigning the same
	/// state again leaves the current sub-state in place.
	/// </summary>
	public static State CurrentState
	{
		get
		{
			return WinGAEBGlobals._state;
		}
		set
		{
			if (value != WinGAEBGlobals._state)
			{
				WinGAEBGlobals._state = value;
				WinGAEBGlobals._subState = SubState.NoSubState;
			}
		}
	}

	/// <summary>
	/// Unlike CurrentState, this setter writes the value without any check.
	/// </summary>
	public static SubState CurrentSubState
	{
		get
		{
			return WinGAEBGlobals._subState;
		}
		set
		{
			WinGAEBGlobals._subState = value;
		}
	}

	public static GaebVersion CurrentGaebVersion
	{
		get;
		set;
	}

	/// <summary>
	/// Runs once before the first use of any member. The loggers are created here, but the folders
	/// they write into are only created by InitGlobals.
	/// </summary>
	static WinGAEBGlobals()
	{
		// The temp and internet-cache paths are stored lowercased.
		WinGAEBGlobals.TEMP_PATH = Path.GetTempPath().ToLower();
		WinGAEBGlobals.WINGAEB_TEMP_PATH = Path.Combine(WinGAEBGlobals.TEMP_PATH, "wingaeb xml");
		WinGAEBGlobals.INTERNET_TEMP_PATH = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache).ToLower();
		// A trailing separator is added so file names can be appended directly.
		WinGAEBGlobals.EXE_PATH = string.Concat(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), Path.DirectorySeparatorChar);
		// Uri.AbsolutePath returns the path in URL-escaped form, so a space appears as %20.
		WinGAEBGlobals.ASSEMBLY_PATH = (new Uri(Assembly.GetExecutingAssembly().CodeBase)).AbsolutePath;
		WinGAEBGlobals.WINGAEB_PERSONAL_DATA_PATH = string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "\\WinGAEB\\");
		// Each data path ends in a backslash, so the log folder and file names are built by plain
		// concatenation.
		WinGAEBGlobals.WINGAEB_DATA_ROOT_PATH = string.Concat(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "\\JaldeDor\\wingaeb xml\\");
		WinGAEBGlobals.WINGAEB_LOG_PATH = string.Concat(WinGAEBGlobals.WINGAEB_DATA_ROOT_PATH, "Log\\");
		// This main log prefixes every entry with date, time and level. The second log uses the
		// format "{0}", so it writes each message text as given.
		WinGAEBGlobals.FileLog = new FileLogger(string.Concat(WinGAEBGlobals.WINGAEB_LOG_PATH, "WinGAEBLog.txt"), LogLevel.Blather, LogFormat.WithDateTimeAndLogLevel, "", true, true);
		WinGAEBGlobals.FileLogLV = new FileLogger(string.Concat(WinGAEBGlobals.WINGAEB_LOG_PATH, "WinGAEBLogLV.xml"), LogLevel.Blather, LogFormat.Custom, "{0}", true, false);
		WinGAEBGlobals.SettingsManager = new SettingsManager();
		WinGAEBGlobals.CopyProtection = new CopyProtectionCheck();
		WinGAEBGlobals.AppArgs = ApplicationArguments.NoArguments;
		WinGAEBGlobals.FocusElement = null;
		WinGAEBGlobals.MAX_RECENT_DOC_COUNT = 10;
		WinGAEBGlobals._state = State.NoFileOpen;
		WinGAEBGlobals._subState = SubState.NoSubState;
	}

	/// <summary>
	/// CreateDirectory does nothing if a folder already exists, so calling this more than once is
	/// harmless. The log entry is written after the log folder exists.
	/// </summary>
	public static void InitGlobals()
	{
		Directory.CreateDirectory(WinGAEBGlobals.WINGAEB_DATA_ROOT_PATH);
		Directory.CreateDirectory(WinGAEBGlobals.WINGAEB_LOG_PATH);
		Directory.CreateDirectory(WinGAEBGlobals.WINGAEB_TEMP_PATH);
		WinGAEBGlobals.FileLog.Log(LogLevel.Blather, "Init", "Globals initialized.");
	}

	/// <summary>
	/// Reads the linker timestamp from the PE header of the executing assembly's file. When the
	/// file is missing or the signature does not match, it returns 1970-01-01.
	/// </summary>
	public static DateTime GetAssemblyBuildDate()
	{
		char[] chrArray;
		char[] chrArray1 = new char[] { 'P', 'E', '\0', '\0' };
		char[] chrArray2 = chrArray1;
		int num1 = 0;
		int num2 = 0;
		DateTime dateTime = new DateTime(1970, 1, 1);
		Assembly executingAssembly = Assembly.GetExecutingAssembly();
		// When the location does not exist, num2 stays 0 and 1970-01-01 is returned unchanged.
		if (File.Exists(executingAssembly.Location))
		{
			Stream stream = File.Open(executingAssembly.Location, FileMode.Open, FileAccess.Read, FileShare.Read);
			BinaryReader binaryReader = new BinaryReader(stream);
			// Offset 60 (0x3C) of the DOS header holds the file offset of the PE signature.
			binaryReader.BaseStream.Seek((long)60, SeekOrigin.Begin);
			num1 = binaryReader.ReadInt32();
			binaryReader.BaseStream.Seek((long)num1, SeekOrigin.Begin);
			chrArray = binaryReader.ReadChars((int)chrArray2.Length);
			// The header must start with "PE" followed by two zero bytes. Anything else returns
			// the epoch date.
			if (new string(chrArray) != new string(chrArray2))
			{
				binaryReader.Close();
				return dateTime;
			}
			// The timestamp follows the 4-byte signature, the 2-byte machine field and the 2-byte
			// section count. It is seconds since 1970-01-01 UTC, so 86400 gives 1970-01-02, and
			// the returned DateTime has an unspecified kind.
			binaryReader.BaseStream.Seek((long)num1 + (long)8, SeekOrigin.Begin);
			num2 = binaryReader.ReadInt32();
			binaryReader.Close();
		}
		return dateTime.AddSeconds((double)num2);
	}

	/// <summary>
	/// Depth-first search in child order. It returns the first descendant of type T and checks each
	/// child before that child's own descendants, or returns null if none is found.
	/// </summary>
	public static T FindVisualChild<T>(System.Windows.Media.Visual visual)
	where T : System.Windows.Media.Visual
	{
		for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(visual); i++)
		{
			object child = System.Windows.Media.VisualTreeHelper.GetChild(visual, i);
			if (child != null)
			{
				if (child is T)
				{
					return (T)child;
				}
				T t = WinGAEBGlobals.FindVisualChild<T>((System.Windows.Media.Visual)child);
				if (t != null)
				{
					return t;
				}
			}
		}
		return default(T);
	}

	public static string VersionString()
	{
		Version version = typeof(tgGAEBInfo).Assembly.GetName().Version;
		string str = version.ToString();
		string[] strArrays = str.Split(new char[] { '.' });
		if (strArrays != null && (int)strArrays.Length > 2)
		{
			str = string.Concat(strArrays[0], ".", strArrays[1]);
		}
		return str;
	}

	public static string VersionStringLong()
	{
		Version version = typeof(tgGAEBInfo).Assembly.GetName().Version;
		string str = version.ToString();
		return str;
	}
}
}
