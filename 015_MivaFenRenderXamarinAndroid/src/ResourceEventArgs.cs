/*
 * Pool of BookmarkSet points kept as a singly linked chain behind a head node that is never handed
 * out. UpdateWindow reuses the next node or appends a new one. FreeBitmap rewinds so earlier
 * points are overwritten, and CheckDatabase starts a fresh chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ResourceEventArgs
    {
        private BookmarkSet head;
        private BookmarkSet current;
        internal ResourceEventArgs()
        {
            CheckDatabase();
        }
        internal BookmarkSet UpdateWindow(double x, double y, int flags)
        {
            BookmarkSet point = this.current.timerList;
            if (point == null)
            {
                point = new BookmarkSet(x, y, flags);
                this.current.timerList = point;
            }
            else
            {
                point.rootSyncObject = x;
                point.childReason = y;
                point.uriLength = flags;
            }
            this.current = this.current.timerList;
            return(point);
        }
        internal void FreeBitmap()
        {
            current = head;
        }
        internal void CheckDatabase()
        {
            head = current = new BookmarkSet(0, 0, 0);
        }
    }
}
