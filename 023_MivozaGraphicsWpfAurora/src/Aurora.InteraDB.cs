/*
 * Stores a color as four double channels. It packs them into one 32-bit value for
 * EditorService.SplitCondition. The raw struct itself is passed to the ActionToken and
 * DiskEventArgs constructors.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ActivatorConverter
    {

        #region Nested Types
        /// <summary>
        /// Sequential layout with Pack=1 keeps the four doubles in declaration order with no
        /// padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct RegistryManager
        {
            internal double Red;
            internal double Green;
            internal double Blue;
            internal double Opacity;
        }
        #endregion


        #region Methods
        internal uint ListVector()
        {
            // Packs the channels as 0xRRGGBBAA, scaling each by 255 and rounding to the nearest
            // integer. For example, red 1, green 0.5, blue 0 and opacity 1 give 255, 128, 0 and
            // 255, so the result is 0xFF8000FF. Inputs are expected in the range 0 to 1.
            uint color = ((uint)(this._data.Red * unchecked((double)0xFF) + 0.5D) << 24)
                         + ((uint)(this._data.Green * unchecked((double)0xFF) + 0.5D) << 16)
                         + ((uint)(this._data.Blue * unchecked((double)0xFF) + 0.5D) << 8)
                         + (uint)(this._data.Opacity * unchecked((double)0xFF) + 0.5D);

            return color;
        }
        #endregion


        #region Fields
        internal ActivatorConverter.RegistryManager _data;
        #endregion


        #region Constructors
        internal ActivatorConverter(double r, double g, double b, double a)
        {
            this._data = new ActivatorConverter.RegistryManager();

            this._data.Red = r;
            this._data.Green = g;
            this._data.Blue = b;
            this._data.Opacity = a;
        }
        #endregion
    }
}
