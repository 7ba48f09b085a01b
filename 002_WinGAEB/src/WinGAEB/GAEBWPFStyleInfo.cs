using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

namespace WinGAEB
{
	/// <summary>
	/// This class summarizes the information about the interface between GAEBStyles and WPFStyles.  &quot;WPF&quot; in this
	/// sense is a RichTextBox in particular.
	/// </summary>
	public class GAEBWPFStyleInfo : IComparable
	{
		private System.Windows.DependencyProperty _depProp = null;
		private Dictionary<string, object> _styleValues = new Dictionary<string, object>();
		private StyleType _styleType = StyleType.TextBlock;
		private string _GAEBStyleName = "";
		private object _wpfStyleDefault;

		/// <summary>
		/// obj must be the style name as a string; any other type, including another
		/// GAEBWPFStyleInfo, throws InvalidCastException.
		/// </summary>
		public int CompareTo(object obj)
		{
			var other=((string)obj);
			return this._GAEBStyleName.CompareTo(other);
		}

		/// <summary>
		/// The GAEB Style name corresponding to the GAEBWPFStyleInfo
		/// </summary>
		public string StyleName
		{
			get
			{
				return this._GAEBStyleName;
			}
			set
			{
				this._GAEBStyleName = value;
			}
		}

		/// <summary>
		/// the System.Windows.DependencyProperty in the RichTextBox that defines this style
		/// </summary>
		public System.Windows.DependencyProperty WPFDependencyProperty
		{
			get
			{
				return this._depProp;
			}
			set
			{
				this._depProp = value;
			}
		}

		/// <summary>
        /// Attribute for storing the default Value of dependency peroperties.
		/// </summary>
		public object WPFStyleDefault
		{
			get
			{
				return this._wpfStyleDefault;
			}
            set 
            {
                this._wpfStyleDefault = value;
            }
		}


		/// <summary>
        /// The StyleType of the GAEBWPFStyleInfo
		/// </summary>
		public StyleType StyleType
		{
			set
			{
				this._styleType = value;
			}
		}

		/// <summary>
        /// AddStyleValue(GAEBValue, WPFValue) adds a correspondence to the GAEBWPFStyleInfo
		/// </summary>
		public void AddStyleValue(string gaebStyleVal, object wpfStyleVal)
		{
			// The first mapping for a GAEB value wins; later duplicates are ignored without error.
			// A null key throws ArgumentNullException.
			if (!this._styleValues.ContainsKey(gaebStyleVal))
			{
				this._styleValues.Add(gaebStyleVal, wpfStyleVal);
			}
		}

		/// <summary>
        /// ContainsGAEBValue returns true is the GAEBWPFStyleInfo contains a correspondence to the GAEBValue 
		/// </summary>
		public bool ContainsGAEBValue(string value)
		{
			return this._styleValues.ContainsKey(value);
		}

		/// <summary>
        /// GetWPFValue(GAEBValue) returns the WPFValue to which GAEBValue maps
		/// </summary>
		public object GetWPFValue(string value)
		{
			object item = null;
			// The font family bypasses the mapping table. Any name is accepted and falls back to
			// Arial, e.g. "Courier" becomes "Courier,Arial".
			if (this._depProp == System.Windows.Controls.TextBlock.FontFamilyProperty)
			{
				item = new FontFamily(value + ",Arial");
			}
			else
			{
				// Returns null when the value has no mapping.
				this._styleValues.TryGetValue(value, out item);
			}
			return item;
		}
	}
}
