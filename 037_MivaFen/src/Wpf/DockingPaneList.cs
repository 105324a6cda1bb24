/*
 * Groups eight ushort constants, numbered 1 through 8, under the same names as the first eight OID
 * string constants in ConditionDictionary.
 */
namespace MivaFen.Wpf
{
    internal class DockingPaneList
    {
        internal const ushort urlList = 1;
        internal const ushort colorHeader = 2;
        internal const ushort propStoreAvailable = 3;
        internal const ushort nodeCount = 4;
        internal const ushort activeVersion = 5;
        internal const ushort keywordsCache = 6;
        internal const ushort keywordsPosition = 7;
        internal const ushort currentWrapper = 8;
    }
}
