/*
 * Byte-backed enum where activeAddress is implicitly 2, and 0 has no name.
 */
namespace MivaFen.Inspector {
    internal enum PartitionEventArgsAspectDesigner : byte {
        firstContainer = 1,
        activeAddress,
    }
}
