/*
 * Groups five internal double fields in a plain holder with no methods of its own.
 */
namespace MivaFen.Render.Mono
{
    internal class ComponentProvider
    {
        internal double parentUserData;

        internal double urlEnabled;

        internal double categoryHeader;

        internal double propStoreHeader;
        
        internal double childSyncObject;
    }
}
