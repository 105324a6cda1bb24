/*
 * WPF binding converter that ignores the bound value and turns the converter parameter into a
 * fixed DoubleCollection of lengths, the form WPF uses for stroke dash arrays.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Data;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using MivaFen.Core.Actions;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf {
    internal class NetworkAttribute : IValueConverter {
        public NetworkAttribute() {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A null or unlisted parameter leaves this empty, giving an empty collection.
            double[] result = new double[0];
            switch (parameter as string) {
            case "StraightLine": {
                    result = new double[] { 3d, 3d };
                    break;
                }

            case "Arrow": {
                    result = new double[] { 3d, 1d, 1d, 1d };
                    break;
                }

            case "Bracket": {
                    result = new double[] { 3d, 1d, 1d, 1d, 1d, 1d };
                    break;
                }

            case "XArrow": {
                    result = new double[] { 1d, 1d };
                    break;
                }
            }
            return new DoubleCollection(result);
        }

        /// <summary>
        /// Conversion back is unsupported, so this converter only suits one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
