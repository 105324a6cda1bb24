using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Converts PDF colors to brushes.
	/// </summary>
	internal class MethodHelper : IValueConverter
	{
		#region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="MethodHelper"/> class. 
		/// </summary>
		public MethodHelper()
		{
		}

		#endregion Constructors

		#region Methods (2)

		// Public Methods (2) 

		/// <summary>
		/// Converts PdfRgbColor to SolidColorBrush.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		/// <returns>Converted object.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value must be a PdfRgbColor; any other type, or null, throws
			// InvalidCastException.
			PdfRgbColor color = (PdfRgbColor)value;
			return new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));
 		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		/// <returns>Converted object.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way converter; binding back to a colour is not possible.
			throw new NotSupportedException();
		}

		#endregion Methods
	}
}
