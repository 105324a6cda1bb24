/*
 * Groups five internal double fields and has no methods of its own.
 */
namespace MivaFen.Render.Uwp
{
    internal class ComponentConverter
    {
        internal double m00;
        internal double m10;
        internal double m01;
        internal double m11;
        internal double m02;
    }
}
