/*
 * Declares an internal enum of five members valued zero through four.
 */
namespace MivaFen.Mono
{
    using MivaFen.Core.Cos;
    internal enum MemoryManager
    {
        categoryList,
        parentValues,
        nodeCache,
        variableID,
        syncObjectEnabled
    }
}
