/*
 * Holds the resumable state for MemoryHelper's parser: the buffered bytes with their capacity,
 * read offset and end offset, the current DeviceTree state, header flags and value, the parsed
 * segments with counts of headers read and bodies processed, and four GroupManager entries.
 */
namespace MivaFen.Xamarin.iOS
{
    using System.Collections.Generic;

    internal class MenuConverter
    {
        internal Toolbox previousOutput;

        internal MenuConverter activeLock;
        internal byte[] lastNames;
        internal int firstColor;

        internal uint rootSession;
        internal uint nextCategory;

        internal DeviceTree lastPath;

        internal byte childGenerator;
        internal int uriID;
        internal int pathCache;
        internal List<ProcessList> lastHandler;

        internal int wrapperCollection;
        internal int valuesList;
        internal int logHeader;
        internal int syncObjectDisposed;
        internal List<GroupManager> currentQuery;
    }
}
