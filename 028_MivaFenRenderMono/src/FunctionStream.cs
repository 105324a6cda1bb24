/*
 * A render node whose referenceCount RebuildNode decrements atomically. The call that brings the
 * count to zero hands the node back to nodePool, and ListLine reads or resets the count.
 */
namespace MivaFen.Render.Mono {
  using System.Threading;
  using MivaFen.Rendering;
  using MivaFen.Rendering.Core;

internal class FunctionStream : PdfRenderNode {
  private WindowSet nodePool;
  private int referenceCount;

  internal FunctionStream(PdfRenderCommand command, WindowSet pool, int count)
    : base(command) {
      this.nodePool = pool;
      this.referenceCount = count;
}

  internal int ListLine {
    get {
      return referenceCount;
}
    set {
      referenceCount = value;
  }
  }

  internal void RebuildNode() {
    if (Interlocked.Decrement(ref referenceCount) == 0) {
      nodePool.RebuildNode(this);
  }
  }
}
}
