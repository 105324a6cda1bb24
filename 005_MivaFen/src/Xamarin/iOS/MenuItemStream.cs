/*
 * Holds eight ushort constants with consecutive values 1 through 8; the class has no state or
 * behaviour.
 */
namespace MivaFen.Xamarin.iOS
{
    class MenuItemStream
    {
        internal const ushort wrapperHeader = 1;
        internal const ushort syncObjectCollection = 2;
        internal const ushort urlCount = 3;
        internal const ushort rootQuery = 4;
        internal const ushort address = 5;
        internal const ushort childPath = 6;
        internal const ushort firstId = 7;
        internal const ushort userDataCount = 8;
    }
}
