/*
 * Holds five integer constants numbered 0 through 4, with no other members or behavior.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ToolboxTree
    {
        internal const int addressInstance = 0;
        internal const int queryHeader = 1;
        internal const int currentCategory = 2;
        internal const int urlHandle = 3;
        internal const int lockHeader = 4;
    }//class ToolboxTree
}//namespace
