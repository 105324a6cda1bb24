/*
 * Value converter that turns a bound PdfRgbColor into a SolidColorBrush built from its R, G and B
 * components.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class PathLayout : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PdfRgbColor color = (PdfRgbColor)value;
            return new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));
        }

        /// <summary>
        /// Converting back is not supported and always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
