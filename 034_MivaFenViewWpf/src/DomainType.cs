/*
 * Value converter that turns a dash-style name, passed as the converter parameter, into a dash
 * pattern in a DoubleCollection; the bound value is ignored. A null or unrecognised name gives an
 * empty collection, and converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
	internal class DomainType : IValueConverter
	{
		#region Constructors

		public DomainType()
		{
		}

		#endregion Constructors
		
		#region Methods

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			double[] dashArray = new double[0];

			string dashStyle = parameter as string;

			// The first name and any unmatched name both give an empty array.
			if (dashStyle == WindowContext.RegisterTemplate(5750))
			{
				dashArray = new double[0];
			}
			else if (dashStyle == WindowContext.RegisterTemplate(5761))
			{
				// The numbers alternate dash and gap lengths; 3,1,1,1 is a dash of 3, a gap of 1,
				// a dash of 1 and a gap of 1.
				dashArray = new double[] { 3.0, 3.0 };
			}
			else if (dashStyle == WindowContext.RegisterTemplate(5770))
			{
				dashArray = new double[] { 3.0, 1.0, 1.0, 1.0 };
			}
			else if (dashStyle == WindowContext.RegisterTemplate(5785))
			{
				dashArray = new double[] { 3.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
			}
			else if (dashStyle == WindowContext.RegisterTemplate(5806))
			{
				dashArray = new double[] { 1.0, 1.0 };
			}

			return new DoubleCollection(dashArray);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		
		#endregion Methods
	}
}
