/*
 * Defines three internal selection values, implicitly numbered 0, 1 and 2 in declaration order.
 */
namespace MivaFen.Wpf {
    internal enum SelectionAttribute {
        previousName,
        nextLog,
        versionList,
    }
}
