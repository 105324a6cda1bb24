/*
 * Holds a flat set of state with no logic of its own: flags, counters, MenuInvoker and
 * DiskDictionary references and a small byte buffer, all exposed as internal fields for code in
 * the same assembly to read and set.
 */
namespace MivaFen.Win
{
    internal class EditorCollection
    {
        internal bool previousWindow;
        internal bool childManager;
        internal bool firstId;
        internal PluginScope categoryToken;
        internal bool activeFont;
        internal PartitionQueue versionEnabled;
        internal int nodeMap;
        /// <summary>
        /// Allocated with four bytes when the object is created, so unlike the other reference
        /// fields it is not null on a new instance.
        /// </summary>
        internal byte[] currentVariable = new byte[4];
        internal uint outputInstance;
        internal int addressInitialized;
        internal int timerEnabled;
        internal MenuInvoker containerAvailable;
        internal MenuInvoker variableEnabled;
        internal MenuInvoker urlMap;
        internal MenuInvoker keywordsCount;
        internal MenuInvoker parentUserData;
        internal MenuInvoker pathID;
        internal MenuInvoker currentOutput;
        internal MenuInvoker childQuery;
        internal DiskDictionary parentUri;
        internal DiskDictionary filterHandle;
        internal DiskDictionary valuesHeader;
        internal DiskDictionary categoryID;
        internal StreamTable handlerLength;
        internal DiskDictionary previousPropStore;
        internal DiskDictionary uriID;
        internal DiskDictionary parentQuery;
        internal DiskDictionary currentQuery;
        internal DiskDictionary logSet;
        internal bool rootHandler;
        /// <summary>
        /// Does no work, so bool and numeric fields start as false and zero.
        /// </summary>
        public EditorCollection()
        {
        }
    }
}
