using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Diagnostics;

using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace WinGAEB
{
	public class ErrorWindowLink : Hyperlink
	{
		/// <summary>
		/// The click handler reads NavigateUri only when the link is clicked, so subscribing before
		/// the URI is assigned still works. The uri must be absolute, or the Uri constructor
		/// throws.
		/// </summary>
		public ErrorWindowLink(string label, string uri)
		{
			Click += delegate(object o, RoutedEventArgs e) { Process.Start(NavigateUri.ToString()); };
			NavigateUri = new Uri(uri);
			Inlines.Add(label);
		}
		void OnClick(object o, RoutedEventArgs e) { Process.Start(NavigateUri.ToString()); }
	}
	public partial class ErrorWindow : Window
	{
		/// <summary>
		/// Both fields are set once in the constructor. A null filename only suppresses the file
		/// line.
		/// </summary>
		LoadStatistics.LoadStatistics _loadStatistics;
		string _FileToLoad;

		public ErrorWindow(LoadStatistics.LoadStatistics loadStatistics, string filename)
		{
			InitializeComponent();
			_loadStatistics = loadStatistics;
			_FileToLoad = filename;
		}
		/// <summary>
		/// The list holds a mix of plain strings (headings, counts, blank separators) and
		/// ListBoxItems (entries). OnCopyContentToClipboard depends on exactly these two shapes.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			ListBoxItem liBoxItem, liBoxLItem, liBoxRItem;
			if (_FileToLoad != null)
				Messages.Items.Add(string.Format("Die Datei \"{0}\" wurde geladen.", WinGAEBTools.GetShortPathString(_FileToLoad, 60)));
			Messages.Items.Add("Schwere Fehler: " + _loadStatistics.FatalErrors.Count.ToString());
			Messages.Items.Add("Fehler: " + _loadStatistics.Errors.Count.ToString());
			Messages.Items.Add("Warnungen: " + _loadStatistics.Warnings.Count.ToString());
			// An empty string adds a blank separator line.
			Messages.Items.Add("");
			if (_loadStatistics.HasFatalErrors() == true)
			{
				Messages.Items.Add("Schwere Fehler:");
				foreach (string fatalError in _loadStatistics.FatalErrors)
				{
					if (!string.IsNullOrEmpty(fatalError))
					{
						if (fatalError.StartsWith("http://") == true)
						{
							// This item holds only a tab and appears as a spacer row above the
							// centred link.
							liBoxLItem = new ListBoxItem();
							liBoxLItem.Content = string.Format("\t");
							Messages.Items.Add(liBoxLItem);
							liBoxItem = new ListBoxItem();
							// A Hyperlink is an inline element, so it is wrapped in a TextBlock.
							// The copy handler finds it again as that TextBlock's first inline.
							liBoxItem.Content = new TextBlock(new ErrorWindowLink(string.Format("{0}", fatalError), fatalError));
							liBoxItem.HorizontalContentAlignment = HorizontalAlignment.Center;
							Messages.Items.Add(liBoxItem);
						}
						else
						{
							liBoxItem = new ListBoxItem();
							// "[nl]" markers become a line break plus a tab, so continuation lines
							// stay indented. For example, "A[nl]B" becomes "\tA\r\n\tB".
							liBoxItem.Content = string.Format("\t{0}", fatalError.Replace("[nl]", "\r\n\t"));
							liBoxItem.Foreground = Brushes.Orange;
							Messages.Items.Add(liBoxItem);
						}
					}
				}
				Messages.Items.Add("");
			}
			if (_loadStatistics.HasErrors() == true)
			{
				Messages.Items.Add("Fehler:");
				foreach (string error in _loadStatistics.Errors)
				{
					if (!string.IsNullOrEmpty(error))
					{
						if (error.StartsWith("http://") == true)
						{
							liBoxLItem = new ListBoxItem();
							liBoxLItem.Content = string.Format("\t");
							Messages.Items.Add(liBoxLItem);
							liBoxItem = new ListBoxItem();
							liBoxItem.Content = new TextBlock(new ErrorWindowLink(string.Format("{0}", error), error));
							liBoxItem.HorizontalContentAlignment = HorizontalAlignment.Center;
							Messages.Items.Add(liBoxItem);
						}
						else
						{
							liBoxItem = new ListBoxItem();
							liBoxItem.Content = string.Format("\t{0}", error.Replace("[nl]", "\r\n\t"));
							liBoxItem.Foreground = Brushes.Orange;
							Messages.Items.Add(liBoxItem);
						}
					}
				}
				Messages.Items.Add("");
			}
			if (_loadStatistics.HasWarnings() == true)
			{
				Messages.Items.Add("Warnung:");
				foreach (string warning in _loadStatistics.Warnings)
				{
					if (warning.StartsWith("http://") == true)
					{
						liBoxLItem = new ListBoxItem();
						liBoxLItem.Content = string.Format("\t");
						Messages.Items.Add(liBoxLItem);
						liBoxItem = new ListBoxItem();
						liBoxItem.Content = new TextBlock(new ErrorWindowLink(string.Format("{0}", warning), warning));
						liBoxItem.HorizontalContentAlignment = HorizontalAlignment.Center;
						Messages.Items.Add(liBoxItem);
					}
					else
					{
						liBoxItem = new ListBoxItem();
						liBoxItem.Content = string.Format("\t{0}", warning.Replace("[nl]", "\r\n\t"));
						liBoxItem.Foreground = Brushes.Orange;
						Messages.Items.Add(liBoxItem);
					}
				}
				Messages.Items.Add("");
			}
			// Aktuell wird in dieser Liste auch die Datei-Information abgelegt
			string lastKey = "";
			foreach (KeyValuePair<string, string> info in _loadStatistics.Info)
			{
				if (info.Key != lastKey)
				{
					lastKey = info.Key;
					Messages.Items.Add("");
					Messages.Items.Add(lastKey);
				}
				Messages.Items.Add(string.Format("\t{0}", info.Value.Replace("[nl]", "\r\n\t")));
			}
		}
		#region Eingabe
		private void CloseClick(object sender, RoutedEventArgs e)
		{
			Close();
		}
		#endregion
		#region Copy/Cut/Paste
		/// <summary>
		/// Builds one "\n"-terminated line per list item, in list order.
		/// </summary>
		private void OnCopyContentToClipboard(object sender, RoutedEventArgs e)
		{
			string copyString = "";
			foreach (object listItem in Messages.Items)
			{
				string sItem = listItem as string;
				ListBoxItem liBoxItem = listItem as ListBoxItem;
				// A ListBoxItem without a TextBlock holds the entry text as a string. A plain
				// string item skips this branch and keeps the value cast above.
				if (liBoxItem != null && !(liBoxItem.Content is TextBlock))
					sItem = liBoxItem.Content as string;
				else
				{
					// For a link row, the TextBlock's first inline gives the Hyperlink and its URI
					// is copied. For a plain string, the cast to Hyperlink yields null and sItem
					// stays the string itself.
					Hyperlink link = (liBoxItem != null) ? ((TextBlock)liBoxItem.Content).Inlines.FirstInline as Hyperlink : listItem as Hyperlink;
					if (link != null)
						sItem = link.NavigateUri.ToString();
				}
				// A null sItem formats as an empty line. The tab-only spacer copies as a line
				// holding just a tab.
				copyString += string.Format("{0}\n", sItem);
			}
			// This replaces whatever text the clipboard held.
			Clipboard.SetText(copyString);
		}
		#endregion
	}
}
