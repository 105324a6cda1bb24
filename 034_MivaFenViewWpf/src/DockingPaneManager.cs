namespace MivaFen.View.Wpf {
	using System;
	using System.Windows.Data;
	using System.Windows.Media;

/// <summary>
/// Converts a line dash style name to a dash pattern.
/// </summary>
internal class DockingPaneManager : IValueConverter
{
	/// <summary>
	/// Converts value.
	/// </summary>
	/// <param name="value">Value to convert.</param>
	/// <param name="targetType">Target type.</param>
	/// <param name="parameter">Additional parameter.</param>
	/// <param name="culture">Culture.</param>
	/// <returns>Converted value.</returns>
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Unknown or non-string parameters give an empty pattern, which WPF draws as a solid line.
		double[] dashes = new double[0];

		string paramStr = parameter as string;

		if (paramStr == ActionList.ShowStub(6340))
		{
			// Lengths are in multiples of the pen thickness, alternating dash and gap.
			dashes = new double[] { 3, 3 };
		}
		else if (paramStr == ActionList.ShowStub(6349))
		{
			dashes = new double[] { 3, 1, 1, 1 };
		}
		else if (paramStr == ActionList.ShowStub(6364))
		{
			dashes = new double[] { 3, 1, 1, 1, 1, 1 };
		}
		else if (paramStr == ActionList.ShowStub(6385))
		{
			dashes = new double[] { 1, 1 };
		}

		return new DoubleCollection(dashes);
	}

	/// <summary>
	/// Converts value back.
	/// </summary>
	/// <param name="value">Value to convert back.</param>
	/// <param name="targetType">Target type.</param>
	/// <param name="parameter">Additional parameter.</param>
	/// <param name="culture">Culture.</param>
	/// <returns>Converted back value.</returns>
	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// One-way converter; binding back is not supported.
		throw new NotSupportedException();
	}
}
}
