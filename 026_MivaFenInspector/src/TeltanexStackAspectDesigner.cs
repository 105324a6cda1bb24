/*
 * A plain mutable record of five public fields: three 16-bit and two 32-bit unsigned values.
 */
namespace MivaFen.Inspector
{
    class TeltanexStackAspectDesigner
    {
        public ushort firstContainer;
        public uint activeAddress;
        public ushort userDataDisposed;
        public ushort currentNode;
        public uint addressSet;
    }
}
