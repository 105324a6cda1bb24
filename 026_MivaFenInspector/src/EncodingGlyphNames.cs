/*
 * Declares seven static string array fields on a partial class; none has an initializer, so each
 * reads as null until assigned.
 */
namespace MivaFen.Inspector
{
    internal partial class EncodingGlyphNames
    {
        internal static string[] lineAvailable;

        internal static string[] managerInitialized;

        internal static string[] activeMessage;

        internal static string[] lastPropStore;

        internal static string[] childVariable;

        internal static string[] messageCollection;

        internal static string[] activeManager;
    }
}
