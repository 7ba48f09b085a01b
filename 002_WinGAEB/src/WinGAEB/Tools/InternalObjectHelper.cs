/*
 * Pairs a registered DependencyObject with its GaebInputFieldType; the type decides the element's
 * tab order and whether navigation skips it.
 */
using System.Windows;
using System.Windows.Controls;

namespace WinGAEB.Tools
{
	public class InternalObjectHelper
	{
		#region Constructors
		/// <summary>
		/// Leaves DependencyObject null and InputFieldType at its default value.
		/// </summary>
		public InternalObjectHelper()
		{
		}

		public InternalObjectHelper(DependencyObject dependencyObject, GaebInputFieldType gaebInputFieldType)
		{
			DependencyObject = dependencyObject;
			InputFieldType = gaebInputFieldType;
		}
		#endregion // Constructors

		#region Properties
		public DependencyObject DependencyObject { get; set; }

		public GaebInputFieldType InputFieldType { get; set; }
		#endregion // Properties
	}
}
