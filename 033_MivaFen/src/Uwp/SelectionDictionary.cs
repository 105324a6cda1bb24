/*
 * Declares four named values numbered 0 to 3 in declaration order.
 */
namespace MivaFen.Uwp
{
    internal enum SelectionDictionary
    {
        lockInstance = 0,
        firstCancel = 1,
        childSession = 2,
        versionList = 3
    }
}
