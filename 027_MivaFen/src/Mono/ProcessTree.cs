/*
 * Base for integer lookup tables. ClearBitmap chooses the subclass from the converter's
 * windowDisposed field, and FindContext reads an entry.
 */
namespace MivaFen.Mono
{
    internal abstract class ProcessTree : TeltanexEditor
    {
        internal int optionsToken;
        internal int[] uriMap;

        /// <summary>
        /// This constructor has no converter and sizes the table from its first argument.
        /// </summary>
        protected internal ProcessTree(int activeUserData, int generatorHandle) : base(null, activeUserData)
        {
            uriMap = new int[activeUserData];
            optionsToken = generatorHandle;
        }

        /// <summary>
        /// filterList is kept in optionsToken, and the table gets generatorHandle slots.
        /// </summary>
        protected internal ProcessTree(DatabaseConverter activeUserData, int generatorHandle, int filterList) : base(activeUserData, generatorHandle)
        {
            optionsToken = filterList;
            uriMap = new int[generatorHandle];
        }

        internal static ProcessTree ClearBitmap(DatabaseConverter activeUserData, int generatorHandle, int filterList)
        {
            // A windowDisposed value of 1 selects ComponentDictionary. Any other value selects
            // StoreService.
            if (activeUserData.windowDisposed == 1)
                return new ComponentDictionary(activeUserData, generatorHandle, filterList);
            return new StoreService(activeUserData, generatorHandle, filterList);
        }

        internal int FindContext(int activeUserData)
        {
            return uriMap[activeUserData];
        }
    }
}
