/*
 * Holds one decoded shading vertex: its transformed position and an RGB color with each channel
 * scaled to 0..1.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ComponentSettings
    {

        #region Public Fields

        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;

        #endregion Public Fields

    }
}
