/*
 * Holds four unsigned compile-time constants, which callers embed directly when they compile.
 */
namespace MivaFen.Inspector {
    static class PageServiceContextEditor {
        public const uint lineAvailable = 1302083u;

        public const uint managerInitialized = 651041u;

        public const uint activeMessage = 1041666u;

        public const uint lastPropStore = 520833u;
    }
}
