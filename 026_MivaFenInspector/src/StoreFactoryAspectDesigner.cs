/*
 * Pairs a byte array with a uint and has no behavior of its own.
 */
namespace MivaFen.Inspector {
    internal class StoreFactoryAspectDesigner {
        public byte[] firstContainer;
        public uint activeAddress;
    }
}
