/*
 * Plain data record with no methods, with the same field types and names as
 * ControlFactoryAspectDesigner.
 */
using System.Drawing.Drawing2D;

namespace MivaFen.Inspector
{
    internal class IconCollectionAspectDesigner
    {
        public DirectoryScopeAspectDesigner firstContainer;
        public uint activeAddress;
        public uint userDataDisposed;
        public int[] currentNode;
        public uint addressSet;
        public uint queryHeader;
    }
}
