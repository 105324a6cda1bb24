/*
 * Plain data record with no methods; every field is public and stays at its default until a caller
 * sets it.
 */
using System.Drawing.Drawing2D;

namespace MivaFen.Inspector
{
    internal class ControlFactoryAspectDesigner
    {
        public DirectoryScopeAspectDesigner firstContainer;
        public uint activeAddress;
        public uint userDataDisposed;
        public int[] currentNode;
        public uint addressSet;
        public uint queryHeader;
    }
}
