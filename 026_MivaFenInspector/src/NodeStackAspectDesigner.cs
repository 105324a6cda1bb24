/*
 * Indexer over a set of byte arrays that can redirect each lookup through an index map shifted by
 * an offset.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
    internal class NodeStackAspectDesigner
    {
        private byte[][] buffers;
        private int[] activeAddress;
        private int userDataDisposed;

        public NodeStackAspectDesigner() { }

        public void firstContainer(byte[][] firstContainer, int[] activeAddress = null, int userDataDisposed = 0)
        {
            buffers = firstContainer;
            this.activeAddress = activeAddress;
            this.userDataDisposed = userDataDisposed;
        }

        [IndexerName("OrderPackage")]
        public byte[] this[int firstContainer]
        {
            // With map {5, 2, 7} and offset 1, index 1 reads map[2] = 7 and returns buffers[7];
            // with no map, index 1 returns buffers[1].
            get { return activeAddress == null ? buffers[firstContainer] : buffers[activeAddress[firstContainer + userDataDisposed]]; }
        }
    }
}
