/*
 * Holds six double arrays and a set of double, int and uint scalars as internal fields, with no
 * methods. The empty constructor assigns nothing, so every array starts null and every number zero
 * until the fields are assigned directly, which internal access limits to this assembly.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class DockingPaneSerializer
    {
        internal double[] activeUserData;
        internal double[] generatorHandle;
        internal double[] filterList;
        internal double[] optionsToken;

        internal double uriMap;
        internal int rootVersion;
        internal int syncObjectCount;
        internal int lineCollection;
        internal int lastVariable;
        internal double[] syncObjectSet;
        internal double[] handlerInstance;
        internal double nextQuery;
        internal double handlerSet;
        internal int pathID;
        internal int nextFont;
        internal double rootLog;
        internal int dataInitialized;
        internal uint lastFont;
        internal int versionInstance;
        internal int lockInstance;

        internal DockingPaneSerializer()
        {
        }
    }

}
