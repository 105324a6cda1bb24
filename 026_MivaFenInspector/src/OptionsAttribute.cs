/*
 * Unsigned constants in two pairs: activeAddress is half of firstContainer rounded down, and
 * currentNode is exactly half of userDataDisposed.
 */
namespace MivaFen.Inspector {
    internal static class OptionsAttribute {
        public const uint firstContainer = 1302083;
        public const uint activeAddress = 651041;
        public const uint userDataDisposed = 1041666;
        public const uint currentNode = 520833;
    }
}
