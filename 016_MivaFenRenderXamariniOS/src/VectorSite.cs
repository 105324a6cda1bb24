/*
 * Holds internal mutable arrays, counters and scalars with no constructor or methods, so every
 * value starts at its default (null arrays, zero numbers) until it is assigned.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class VectorSite
    {
        internal double[] previousMessage;
        internal double[] firstColor;
        internal double[] generatorList;
        internal double[] queryInstance;
        internal double nextCategory;
        internal int managerCollection;
        internal int cancelHandle;
        internal int addressID;
        internal int reasonList;
        internal double[] urlAvailable;
        internal double[] syncObjectDisposed;
        internal double colorHandle;
        internal double nextSyncObject;
        internal int outputLength;
        internal int logPosition;
        internal double firstPropStore;
        internal int keywordsID;
        internal uint syncObject;
        internal int parentWindow;
        internal int urlInitialized;
    }
}
