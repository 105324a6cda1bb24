/*
 * Maps the line-style name passed as the converter parameter to a WPF dash pattern. The bound
 * value is ignored. WPF measures dash lengths in multiples of the stroke thickness.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    internal class ActivatorInfo : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty pattern is returned for a null, non-string or unlisted parameter, and WPF
            // draws that as a solid line.
            double[] dashes = new double[0];
            switch (parameter as string)
            {
                case "Dot":
                    dashes = new double[2] { 3, 3 };
                    break;
                case "DashDot":
                    dashes = new double[4] { 3, 1, 1, 1 };
                    break;
                case "DashDotDot":
                    dashes = new double[6] { 3, 1, 1, 1, 1, 1 };
                    break;
                case "Dash":
                    dashes = new double[2] { 1, 1 };
                    break;
            }
            return new DoubleCollection(dashes);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is one-way, so converting back always throws.
            throw new NotSupportedException();
        }
    }
}
