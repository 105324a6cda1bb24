/*
 * Value converter that ignores the bound value and maps its string parameter to a DoubleCollection
 * of lengths. Five strings are recognised: the first gives an empty collection, and the others
 * give [3,3], [3,1,1,1], [3,1,1,1,1,1] and [1,1].
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
	internal class SolutionSite : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			double[] array = new double[0];
			string text = parameter as string;
			// The empty branch keeps the empty array, the same result as an unrecognised string.
			if (text == StubList.CloseTeltanex(5556))
			{
			}
			else if (text == StubList.CloseTeltanex(5567))
			{
				array = new double[2]
				{
					3.0,
					3.0
				};
			}
			else if (text == StubList.CloseTeltanex(5576))
			{
				array = new double[4]
				{
					3.0,
					1.0,
					1.0,
					1.0
				};
			}
			else if (text == StubList.CloseTeltanex(5591))
			{
				array = new double[6]
				{
					3.0,
					1.0,
					1.0,
					1.0,
					1.0,
					1.0
				};
			}
			else if (text == StubList.CloseTeltanex(5612))
			{
				array = new double[2]
				{
					1.0,
					1.0
				};
			}
			// A null or non-string parameter also yields an empty collection.
			return new DoubleCollection(array);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
