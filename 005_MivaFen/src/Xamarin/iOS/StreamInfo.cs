/*
 * Plain holder of five int fields, each zero until assigned, with no behavior.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class StreamInfo
    {
        internal int sessionCount;
        internal int activePath;
        internal int filterInitialized;
        internal int parentQuery;
        internal int optionsCollection;
    }
}
