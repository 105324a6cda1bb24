/*
 * Defines two named integer values: parentLine as 0 and childLock as 1.
 */
namespace MivaFen.Uwp
{
    internal enum RegistrySettings : int
    {
        parentLine,
        childLock
    }
}
