/*
 * Holds a set of internal numeric arrays, integer counters, a uint and scalar doubles, with no
 * behaviour of its own; the constructor assigns nothing, so every array starts null and every
 * number starts at zero until other code sets it.
 */
namespace MivaFen.Render.Win
{
    internal class DomainFactory
    {
        internal double[] previousFont;
        internal double[] containerToken;
        internal double[] reasonSet;
        internal double[] idInitialized;
        internal double sessionSet;

        internal int queryMap;
        internal int outputMap;

        internal int idEnabled;
        internal int currentVersion;

        internal double[] lastMessage;
        internal double[] reasonCount;
        internal double versionAvailable;

        internal double addressSet;

        internal int rootUserData;
        internal int rootLog;

        internal double activeId;

        internal int windowMap;

        internal uint nextContainer;

        internal int pathPosition;
        internal int timerEnabled;

        internal DomainFactory()
        {
        }
    }
}
