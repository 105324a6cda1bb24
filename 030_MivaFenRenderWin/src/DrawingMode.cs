/*
 * Declares an internal enum of four drawing modes; Default is zero, so an unset DrawingMode equals
 * Default.
 */
namespace MivaFen.Render.Win
{
    internal enum DrawingMode
    {
        Default,
        Fill,
        Stroke,
        Clip
    }
}
