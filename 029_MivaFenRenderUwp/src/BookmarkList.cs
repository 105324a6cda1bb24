/*
 * Keeps a reusable chain of rectangle records made of a fixed head node and a cursor. OrderPane
 * moves the cursor forward and hands out the next node. CloseConfig rewinds the cursor to the
 * head, so later OrderPane calls overwrite nodes that already exist instead of allocating new
 * ones. DisconnectBitmap replaces the head, which drops the whole chain.
 */
namespace MivaFen.Render.Uwp
{
    internal class BookmarkList
    {
        private FileHelper future;
        private FileHelper upcoming;

        internal BookmarkList()
        {
            DisconnectBitmap();
        }

        internal FileHelper OrderPane(int left, int admin, int right, int bottom)
        {
            // The node after the cursor is reused when one exists. A new node is allocated and
            // linked only when the chain has run out, so the chain grows to the longest pass seen.
            FileHelper box = upcoming.messageList;

            if (box == null)
            {
                box = new FileHelper(left, admin, right, bottom);

                upcoming.messageList = box;
            }
            else
            {
                // A reused node also has its sessionLength and nextAddress links cleared, so links
                // from an earlier pass do not carry over. Its messageList link is kept, so the
                // chain stays intact.
                box.keywordsSet = left; box.handlerInstance = admin; box.wrapperCollection = right; box.pathInitialized = bottom; box.sessionLength = null; box.nextAddress = null;
            }

            upcoming = upcoming.messageList;

            return box;
        }

        internal void CloseConfig()
        {
            upcoming = future;
        }

        internal void DisconnectBitmap()
        {
            future = upcoming = new FileHelper(32767, 32767, 0, 0);
        }
    }

    internal class FileHelper
    {
        internal int keywordsSet;

        internal int handlerInstance;

        internal int wrapperCollection;

        internal int pathInitialized;

        internal FileHelper sessionLength;

        internal FileHelper messageList;

        internal FileHelper nextAddress;

        internal FileHelper(int keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized)
        {
            this.keywordsSet = keywordsSet;

            this.handlerInstance = handlerInstance;

            this.pathInitialized = pathInitialized;

            this.wrapperCollection = wrapperCollection;
        }

        internal void FormatDomain(int keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized)
        {
            this.keywordsSet = keywordsSet;

            this.handlerInstance = handlerInstance;

            this.pathInitialized = pathInitialized;

            this.wrapperCollection = wrapperCollection;
        }

        internal void CopyDeployment(int keywordsSet, int handlerInstance)
        {
            this.keywordsSet = keywordsSet;

            this.handlerInstance = handlerInstance;
        }

        /// <summary>
        /// The arguments are crossed: the first goes to wrapperCollection and the second to
        /// pathInitialized.
        /// </summary>
        internal void AddMenu(int keywordsSet, int handlerInstance)
        {
            pathInitialized = handlerInstance;

            wrapperCollection = keywordsSet;
        }

        /// <summary>
        /// Adds to the current values. For example, wrapperCollection 10 and pathInitialized 20
        /// become 13 and 24 after AddPlugin(3, 4).
        /// </summary>
        internal void AddPlugin(int keywordsSet, int handlerInstance)
        {
            pathInitialized += handlerInstance;

            wrapperCollection += keywordsSet;
        }
    }
}
