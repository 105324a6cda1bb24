/*
 * StreamDictionary only holds values. It has fields and no methods, and other code reads and sets
 * the fields directly.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class StreamDictionary
    {
        internal byte nodePosition;
        internal uint childLog;
        internal uint childMessage;
        internal int versionDisposed;
        internal int urlCount;
        internal uint currentSyncObject;
        internal uint handlerDisposed;
        internal bool timerCache;
        internal int sessionAvailable;
        internal bool timerMap;
        internal DeploymentList rootQuery;
        internal bool activeTimer;
    }
}
