/*
 * Turns a string converter parameter into a DoubleCollection holding one of four fixed patterns,
 * chosen by comparing it with strings from ConditionQueue.RebuildConfig. The bound value and
 * culture are ignored, and ConvertBack throws NotSupportedException.
 */
using System;
using MivaFen.Graphics;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using MivaFen.View.Annotations;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    internal class StoreOptions : IValueConverter
    {
        #region IValueConverter Members

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
			// Starts empty, so a null, non-string or unmatched parameter yields an empty
			// collection.
			double[] pattern = new double[] { };

			String stipple = parameter as String;
			if (stipple == ConditionQueue.RebuildConfig(6261))
				pattern = new double[] { 3.0, 3.0 };
			else if (stipple == ConditionQueue.RebuildConfig(6270))
				pattern = new double[] { 3.0, 1.0, 1.0, 1.0 };
			else if (stipple == ConditionQueue.RebuildConfig(6285))
				pattern = new double[] { 3.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
			else if (stipple == ConditionQueue.RebuildConfig(6306))
				pattern = new double[] { 1.0, 1.0 };

			return new DoubleCollection(pattern);
		}

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
