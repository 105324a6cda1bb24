/*
 * Plain data holder with two uint fields, two int fields and a byte array, plus the constants 1, 2
 * and 4.
 */
namespace MivaFen.Mono
{
    internal class MenuItemToken
    {
        internal uint categoryList;

        internal uint parentValues;

        internal int nodeCache;
        internal int variableID;
        internal byte[] syncObjectEnabled;
        internal const int pathCache = 1;
        internal const int childAddress = 2;

        internal const int reasonInitialized = 4;
    }
}
