/*
 * Holds one shaded vertex, a point x, y with red, green and blue colour values.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    class RegistryHelper
    {
        public RegistryHelper()
        {
        }

        internal double x;
        internal double y;
        internal double r;
        internal double g;
        internal double b;
    }
}
