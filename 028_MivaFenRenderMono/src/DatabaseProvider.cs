/*
 * Holds a flat set of internal numeric scalars and double arrays, with no methods or constructor,
 * so it has no behavior of its own.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// No constructor runs, so each array field starts null and each number starts at zero until
    /// something assigns it.
    /// </summary>
    class DatabaseProvider
    {
        internal double[] parentUserData;
        internal double[] urlEnabled;
        internal double[] categoryHeader;
        internal double[] propStoreHeader;
        internal double childSyncObject;
        internal int pathMap;
        internal int propStoreSet;
        internal int cancelToken;
        internal int generatorInstance;
        internal double[] keywordsPosition;
        internal double[] syncObjectSet;
        internal double fontHandle;
        internal double firstFont;
        internal int parentMessage;
        internal int idPosition;
        internal double versionToken;
        internal int versionPosition;
        internal uint idInstance;
        internal int filterSet;
        internal int lineID;
    }
}
