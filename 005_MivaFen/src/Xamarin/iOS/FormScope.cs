/*
 * Holds integer bit constants; cancelPosition (0x07) equals managerCache | uriCache |
 * handlerInitialized.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class FormScope
    {
        internal const int managerCache = 0x01;

        internal const int uriCache = 0x02;

        internal const int handlerInitialized = 0x04;

        internal const int cancelPosition = 0x07;
    }
}
