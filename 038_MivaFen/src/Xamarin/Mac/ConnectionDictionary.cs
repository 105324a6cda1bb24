/*
 * Enum with explicit hex values out of numeric order, for example urlHandle (0x100) is declared
 * after currentCategory (0x1000).
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ConnectionDictionary
    {
        addressInstance = 0x00000009,
        queryHeader = 0x0000000c,
        currentCategory = 0x00001000,
        urlHandle = 0x00000100,
        lockHeader = 0x00000101,
        parentManager = 0x00000102,
        logHandle = 0x00001001
    }
}
