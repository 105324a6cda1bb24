/*
 * Holds a plain bag of state: several double arrays, double scalars, and int and uint counters.
 * All fields are internal and the constructor is empty, so each array field stays null and each
 * number stays zero until other code assigns it.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal class ActivatorLoader
    {
        internal double[] nameMap;
        internal double[] currentHandler;
        internal double[] containerInstance;
        internal double[] pathMap;
        internal double handlerList;

        internal int timerList;
        internal int currentOutput;
        internal int parentManager;
        internal int addressList;
        internal double[] propStore;
        internal double[] timerInstance;
        internal double firstSyncObject;

        internal double nextData;
        internal int wrapperEnabled;
        internal int activeFilter;
        internal double lockCollection;
        internal int namesCollection;
        internal uint outputLength;
        internal int outputEnabled;
        internal int lockList;

        internal ActivatorLoader()
        {
        }
    }
}
