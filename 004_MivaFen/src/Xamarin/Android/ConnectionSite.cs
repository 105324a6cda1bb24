/*
 * Keeps a stack of at most 63 int pairs in reused ConnectionSerializer slots. SplitDirectory
 * pushes a pair, FreeConfig drops entries from the top, and QuoteDockingPane reads one counted
 * down from the top.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ConnectionSite
    {
        private ConnectionSerializer[] path;
        private int pData;
        internal ConnectionSite()
        {
            this.path = new ConnectionSerializer[63];
            this.pData = 0;
        }

        internal int SplitDirectory(int application, int key)
        {
            if (this.pData < 63)
            {
                // Slots survive a pop and are overwritten by the next push, so each object is
                // allocated only once.
                if (this.path[this.pData] == null)
                    this.path[this.pData] = new ConnectionSerializer();

                this.path[this.pData].SplitDirectory = application;
                this.path[this.pData].FreeConfig = key;
                this.pData++;
                return 1;
            }

            return 0;
        }

        internal void FreeConfig(int key)
        {
            // Dropping more entries than are held empties the stack: with 3 held, key 5 leaves 0.
            if (pData > key)
            {
                pData -= key;
                return;
            }

            pData = 0;
        }

        internal int QuoteDockingPane(ref ConnectionSerializer argc, int key)
        {
            // With key 1 this is the top entry; when key exceeds the count it returns 0 and argc
            // is left unchanged.
            int pData = this.pData - key;
            if (pData >= 0)
            {
                argc = this.path[pData];
                return 1;
            }

            return 0;
        }
    }
}
