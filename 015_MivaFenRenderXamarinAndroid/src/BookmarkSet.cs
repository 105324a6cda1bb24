/*
 * A pooled point with two coordinates and an integer flag, chained through timerList so
 * ResourceEventArgs can reuse instances.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class BookmarkSet
    {
        internal double rootSyncObject;
        internal double childReason;
        internal int uriLength;
        internal BookmarkSet timerList;
        internal BookmarkSet(double x, double y, int flags)
        {
            this.rootSyncObject = x;
            this.childReason = y;
            this.uriLength = flags;
        }
    }
}
