/*
 * Plain data holder with three int fields and a VectorCollection array.
 */
namespace MivaFen.Mono
{
    internal class PluginStack
    {
        internal int categoryList;

        internal VectorCollection[] parentValues;

        internal int nodeCache;

        internal int variableID;
    }
}
