/*
 * Holds integer bit constants: single bits 0x01 to 0x10, idCache combining 0x02, 0x04 and 0x08,
 * and wider masks 0xE0 and 0xFF00.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class PageScope
    {
        internal const int managerCache = 0x01;

        internal const int uriCache = 0x02;

        internal const int handlerInitialized = 0x04;

        internal const int cancelPosition = 0x08;

        internal const int idCache = 0x0E;

        internal const int timerMap = 0x10;

        internal const int handlerCache = 0xE0;

        internal const int containerCount = 0xFF00;
    }
}
