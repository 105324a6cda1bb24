/*
 * Declares the per-pixel compositing operations that subclasses override. Each one takes a
 * destination buffer with a start offset and a pixel count, a source, and a coverage mask with its
 * own offset. The source is either a buffer read per pixel (seven-argument forms) or one value
 * used for every pixel (six-argument forms). Every overload here throws NotSupportedException
 * except the six-argument AttachStub, so an operation a subclass does not override fails at the
 * call.
 */
namespace MivaFen.Render.Uwp
{
  internal class GroupStack
  {
    /// <summary>
    /// Packed-int form with a per-pixel source: destination and source hold one int per pixel, and
    /// the byte mask gives one coverage value per pixel starting at rootData.
    /// </summary>
    internal virtual void EditView(int[] valuesDisposed, int activeTimer, int currentContainer, int[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      throw new System.NotSupportedException();
    }

    internal virtual void EditView(int[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
    {
      throw new System.NotSupportedException();
    }

    /// <summary>
    /// Byte-buffer form with a per-pixel source: pixels span several bytes in valuesDisposed and
    /// previousReason, while generatorCount still holds one mask byte per pixel.
    /// </summary>
    internal virtual void EditView(byte[] valuesDisposed, int activeTimer, int currentContainer, byte[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      throw new System.NotSupportedException();
    }

    internal virtual void EditView(byte[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
    {
      throw new System.NotSupportedException();
    }

    internal virtual void DetachMethod(byte[] valuesDisposed, int activeTimer, int currentContainer, byte[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      throw new System.NotSupportedException();
    }

    internal virtual void DetachMethod(byte[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
    {
      throw new System.NotSupportedException();
    }

    internal virtual void ProcessImage(byte[] valuesDisposed, int activeTimer, int currentContainer, byte[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      throw new System.NotSupportedException();
    }

    internal virtual void ProcessImage(byte[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
    {
      throw new System.NotSupportedException();
    }

    internal virtual void AttachStub(byte[] valuesDisposed, int activeTimer, int currentContainer, byte[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
    {
      throw new System.NotSupportedException();
    }

    internal virtual void AttachStub(byte[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
    {
    }
  }
}
