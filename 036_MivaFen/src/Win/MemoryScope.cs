/*
 * Plain data holder with two int fields, a PdfTextDirection and an int array, and no behaviour of
 * its own.
 */
using MivaFen.Graphics.Text;
namespace MivaFen.Win
{
    internal class MemoryScope
    {
        internal int nodeDisposed;
        internal int rootVariable;
        internal PdfTextDirection lockEnabled;
        internal int[] nextLog;
        public MemoryScope()
        {
        }
    }
}
