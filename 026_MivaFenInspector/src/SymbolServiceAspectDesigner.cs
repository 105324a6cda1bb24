/*
 * Plain data holder of a byte array, an int and a uint, kept in an array held by
 * NodeHelperAspectDesigner.
 */
namespace MivaFen.Inspector
{
    internal class SymbolServiceAspectDesigner
    {
        public byte[] firstContainer;
        public int activeAddress;
        public uint userDataDisposed;

        public SymbolServiceAspectDesigner() { }
    }
}
