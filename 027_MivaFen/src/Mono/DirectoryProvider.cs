/*
 * Four-value enumeration numbered implicitly, from activeNode at 0 to currentWrapper at 3.
 */
namespace MivaFen.Mono
{
    internal enum DirectoryProvider
    {
        activeNode,
        sessionEnabled,
        syncObjectID,
        currentWrapper
    }
}
