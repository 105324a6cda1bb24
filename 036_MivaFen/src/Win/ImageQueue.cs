/*
 * Plain data record with seven fields and no behavior; other code sets and reads them directly.
 */
namespace MivaFen.Win
{
    internal class ImageQueue
    {
        public ImageQueue()
        {
        }

        internal uint valuesCount;

        internal int handlerCollection;

        internal int userDataLength;

        internal uint keywordsID;

        internal int lastCaption;

        internal byte[] lineAvailable;

        internal int nextMessage;
    }
}
