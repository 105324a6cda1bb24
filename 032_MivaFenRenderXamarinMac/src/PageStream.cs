/*
 * Holds two float coordinates and an int flags value. Both constructors are private, so instances
 * can only be created from within the class.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class PageStream
    {
        internal float firstGenerator;
        internal float childData;
        internal int addressDisposed;

        private PageStream()
        {
        }

        private PageStream(float x, float y, int flags = 0)
        {
            this.firstGenerator = x;
            this.childData = y;
            this.addressDisposed = flags;
        }
    }
}
