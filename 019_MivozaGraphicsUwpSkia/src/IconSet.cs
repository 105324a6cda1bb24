namespace Mivoza.Graphics.Uwp.Skia
{
    /// <summary>
    /// A shading vertex: position and RGB color.
    /// </summary>
    internal class IconSet
    {
        /// <summary>
        /// The coordinates are in device space after the shading matrix has been applied. The color
        /// channels range from 0 to 1.
        /// </summary>
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }
}
