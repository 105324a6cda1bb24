using System;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Reads bitmap data from <see cref="Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface"/>.
  /// </summary>
  internal class ContextService : Render.Mono.FunctionCollection
  {
    #region Fields
    int batchSize;
    #endregion
    /// <summary>
    /// Creates new instance of <see cref="ContextService"/>.
    /// </summary>
    /// <param name="renderingSurace">Source rendering surface with all bytes that will be read.</param>
    internal ContextService(Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface renderingSurace)
      : base(renderingSurace)
    {
      // Total length is rows times bytes per row, each row packed at 8 pixels per byte and rounded
      // up; for width 10 and height 3 this is 2*3 = 6 bytes.
      lineCollection = ((renderingSurace.Width + 7) / 8) * renderingSurace.Height;
    }
    #region Properties
    internal int CopyTeltanex
    {
      get
      {
        return batchSize;
      }
      set
      {
        batchSize = value;
      }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Reads all bytes into specified buffer. All bytes are taken from <see cref="Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface"/> that was passed to constructor.
    /// </summary>
    /// <param name="buffer">Destination buffer.</param>
    /// <param name="offset">Offset in destination buffer.</param>
    /// <param name="count">Number of bytes to read from source.</param>
    /// <returns>Number of copied bytes.</returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
      if (lineCollection == 0 || sessionSet == lineCollection)
        return 0;

      // Reads no more than what is left, so a large count is cut short at the end of the data.
      long temp = Math.Min(lineCollection - sessionSet, count);
      var bitmap = ((Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface)currentContainer).Bitmap;
      // Gives the strip index and the offset inside it; batchSize must be the byte length of every
      // strip, and it must be set before reading or this divides by zero.
      long position1 = sessionSet / batchSize;
      long position2 = sessionSet % batchSize;

      // Position moves forward before the copy, by the full amount to be returned.
      sessionSet += temp;

      long temp1 = temp;
      long temp2;

      while (temp1 > 0)
      {
        temp2 = Math.Min(temp1, batchSize - position2);
        Array.Copy(bitmap[position1], position2, buffer, offset, temp2);

        // Subtracts the whole remainder of the strip instead of temp2; on the last strip this
        // drops temp1 to 0 or below and ends the loop.
        temp1 -= (batchSize - position2);
        ++position1;
        position2 = 0;
        offset += (int)temp2;
      }

      return (int)temp;
    }
    #endregion
  }
}
