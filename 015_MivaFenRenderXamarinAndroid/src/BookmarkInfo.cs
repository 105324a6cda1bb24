/*
 * Hands out WindowResolver nodes from a pool linked through keywordsLength. After SaveGroup
 * rewinds the cursor to the head, later requests recycle nodes kept from earlier passes instead of
 * allocating new ones.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class BookmarkInfo
    {
        private WindowResolver p00, plast;

        internal BookmarkInfo()
        {
            ConnectToolbox();
        }

        internal WindowResolver SearchSelection(int c0, int c1, int a0, int a1)
        {
            // Reuse the node after the cursor if one exists; its four values are overwritten and
            // both links cleared, so it joins no stale chain.
            WindowResolver edge = this.plast.keywordsLength;
            if (edge == null)
            {
                edge = new WindowResolver(c0, c1, a0, a1);
                this.plast.keywordsLength = edge;
            }
            else
            {
                edge.keywordsInitialized = c0;
                edge.firstHandler = c1;
                edge.captionToken = a0;
                edge.childFilter = a1;
                edge.addressInstance = null;
                edge.pathDisposed = null;
            }

            this.plast = edge;
            return edge;
        }

        internal void SaveGroup()
        {
            this.plast = p00;
        }

        internal void ConnectToolbox()
        {
            this.p00 = this.plast = new WindowResolver(32767, 32767, 0, 0);
        }

    }
}
