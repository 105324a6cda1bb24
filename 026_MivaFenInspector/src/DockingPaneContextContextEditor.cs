/*
 * Gives indexed access to a set of byte buffers, either directly or through an index map shifted
 * by an offset. lineAvailable must be called before the indexer is used.
 */
namespace MivaFen.Inspector
{
    internal class DockingPaneContextContextEditor
    {
        private byte[][] buffers;

        private int[] indices;

        private int offset;

        public DockingPaneContextContextEditor()
        {
        }

        [System.Runtime.CompilerServices.IndexerName("RebuildAddin")]
        public byte[] this[int index]
        {
            get
            {
                // With indices set, index maps to buffers[indices[index + offset]]; for example,
                // offset 2 and index 1 read indices[3]. Without indices, offset is ignored.
                return (indices != null) ? buffers[indices[index + offset]] : buffers[index];
            }
        }

        public void lineAvailable(byte[][] buffers, int[] indices = null, int offset = 0)
        {
            this.buffers = buffers;
            this.indices = indices;
            this.offset = offset;
        }
    }
}
