/*
 * A point with two float coordinates and an int flags field; both constructors are private, so
 * only this class can create instances.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class StoreManager
    {
        internal float parentReason;
        internal float sessionEnabled;
        internal int activeAddress;

        private StoreManager() { }

        private StoreManager(float x, float y, int flags = 0)
        {
            this.parentReason = x;
            this.sessionEnabled = y;
            this.activeAddress = flags;
        }
    }
}
