/*
 * Pool of AddinSite vertices kept as a singly linked chain behind a head node that is never handed
 * out. UpdateWindow hands out the next node, overwriting it if it exists or appending one.
 * FreeBitmap rewinds, so later calls overwrite vertices still held elsewhere, and CheckDatabase
 * drops the whole chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class PageInfo
    {
        private AddinSite head;
        private AddinSite current;
        internal PageInfo()
        {
            CheckDatabase();
        }
        internal AddinSite UpdateWindow(double x, double y, int command)
        {
            AddinSite vertex = this.current.timerList;
            if (vertex == null)
            {
                vertex = new AddinSite(x, y, command);
                this.current.timerList = vertex;
            }
            else
            {
                vertex.childReason = x;
                vertex.uriLength = y;
                vertex.rootSyncObject = command;
            }
            this.current = this.current.timerList;
            return(vertex);
        }
        internal void FreeBitmap()
        {
            current = head;
        }
        internal void CheckDatabase()
        {
            head = current = new AddinSite(0, 0, 0);
        }
    }
}
