/*
 * One run of adjacent covered pixels: its absolute start x, its pixel count, and its offset into
 * the coverage buffer.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class OptionsManager
    {
        internal int _x;
        internal int _len;
        internal int _index;

        public OptionsManager()
        {
        }
    }
}
