/*
 * A one-way WPF value converter that maps an outline item's PdfOutlineItemVisualStyle flags to
 * FontWeights.Bold when the Bold flag is set, otherwise FontWeights.Normal; ConvertBack always
 * throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MivaFen.View.Wpf
{
    class VectorSite : IValueConverter
    {
        public VectorSite()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a boxed PdfOutlineItemVisualStyle; anything else fails the cast.
            var visualStyle = (PdfOutlineItemVisualStyle)value;
            return visualStyle.HasFlag(PdfOutlineItemVisualStyle.Bold) ? FontWeights.Bold : FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
