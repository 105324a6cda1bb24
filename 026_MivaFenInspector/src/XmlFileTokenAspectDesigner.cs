/*
 * Only 0 and 256 are named, and 256 does not fit in a byte.
 */
namespace MivaFen.Inspector {
    internal enum XmlFileTokenAspectDesigner {
        firstContainer = 0,
        activeAddress = 256,
    }
}
