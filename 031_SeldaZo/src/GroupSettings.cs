/*
 * A render node carrying an atomic reference count; the holder that releases it last hands it back
 * to its SymbolSet pool.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
  internal class GroupSettings : PdfRenderNode
  {
    private SymbolSet pool;
    private int referenceCount;

    internal GroupSettings(PdfRenderCommand command, SymbolSet pool, int referenceCount)
      : base(command)
    {
      this.pool = pool;
      this.referenceCount = referenceCount;
    }

    internal int HideAddin { get => referenceCount;
      set => referenceCount = value; }

    internal void PublishStub()
    {
      // Interlocked lets render threads release concurrently, and only the call that reaches zero
      // returns the node.
      if (Interlocked.Decrement(ref referenceCount) == 0)
      {
        pool.PublishStub(this);
      }
    }
  }
}
