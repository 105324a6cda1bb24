/*
 * Holds settable state and has no logic of its own: several ints, two PluginProvider references,
 * two flags and a ResourceLayout value, each exposed by a property with a plain getter and setter.
 * Nothing here checks or links the values, so any rules among them are up to the callers.
 */
namespace MivaFen.Win
{
    internal class GroupTable
    {
        int namesList;

        PluginProvider nextUri;

        PluginProvider nameInstance;

        bool lineHeader;

        bool outputID;

        int containerSet;

        ResourceLayout activeVariable;

        int currentQuery;

        int colorMap;

        int pathInitialized;

        int filterCollection;

        /// <summary>
        /// These are the only non-default starting values. SaveNode begins at -1 rather than 0, so
        /// an unassigned value differs from an assigned zero. AddDomain begins at
        /// ResourceLayout.nameInstance rather than the type's default.
        /// </summary>
        internal GroupTable()
        {
            containerSet = -1;
            activeVariable = ResourceLayout.nameInstance;
        }

        internal int DeployDirectory
        {
            get { return namesList; }
            set { namesList = value; }
        }

        internal PluginProvider CheckSelection
        {
            get { return nextUri; }
            set { nextUri = value; }
        }

        internal PluginProvider EnableWindow
        {
            get { return nameInstance; }
            set { nameInstance = value; }
        }

        internal bool ViewSelection
        {
            get { return lineHeader; }
            set { lineHeader = value; }
        }

        internal bool InsertStream
        {
            get { return outputID; }
            set { outputID = value; }
        }

        internal int SaveNode
        {
            get { return containerSet; }
            set { containerSet = value; }
        }

        internal ResourceLayout AddDomain
        {
            get { return activeVariable; }
            set { activeVariable = value; }
        }

        internal int UpdateTreeNode
        {
            get { return currentQuery; }
            set { currentQuery = value; }
        }

        internal int ReduceCondition
        {
            get { return colorMap; }
            set { colorMap = value; }
        }

        internal int EnableDevice
        {
            get { return pathInitialized; }
            set { pathInitialized = value; }
        }

        internal int AttachResource
        {
            get { return filterCollection; }
            set { filterCollection = value; }
        }
    }
}
