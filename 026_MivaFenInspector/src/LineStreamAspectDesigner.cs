/*
 * Plain data holder of uint counters, a double and a byte array;
 * ServerEditorAspectDesigner.firstContainer creates these in bulk with default values.
 */
namespace MivaFen.Inspector
{
    internal class LineStreamAspectDesigner
    {
        public uint firstContainer;
        public uint activeAddress;
        public double userDataDisposed;
        public byte[] currentNode;
        public uint addressSet;

        public LineStreamAspectDesigner() { }
    }
}
