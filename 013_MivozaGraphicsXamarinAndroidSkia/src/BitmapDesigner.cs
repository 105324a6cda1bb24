/*
 * A plain holder of nine integer fields with no behaviour; DeviceConverter pools and reuses
 * instances, so the fields keep values from earlier use.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class BitmapDesigner
    {
        internal int Value1;

        internal int Value2;

        internal int Value3;

        internal int Value4;

        internal int Value5;

        internal int Value6;

        internal int Value7;

        internal int Value8;

        internal int Value9;

        internal BitmapDesigner()
        {
        }
    }
}
