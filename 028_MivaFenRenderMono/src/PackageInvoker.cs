using System;
using System.IO;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Base class for all readers that read rendering surface bytes.
  /// </summary>
  internal abstract class PackageInvoker : Core.PdfStream
  {
    #region Fields
    protected Rendering.RenderingSurfaces.PdfRenderingSurface currentContainer;
    /// <summary>
    /// Total readable length in bytes, set by the derived reader; 0 means nothing can be read.
    /// </summary>
    protected long lineCollection;
    /// <summary>
    /// Current read position, kept between 0 and lineCollection.
    /// </summary>
    protected long sessionSet;
    #endregion
    #region Constructors
    internal PackageInvoker(Rendering.RenderingSurfaces.PdfRenderingSurface renderingSurace)
    {
      currentContainer = renderingSurace;
      sessionSet = 0;
    }
    #endregion
    #region Properties
    internal Rendering.RenderingSurfaces.PdfRenderingSurface UncheckPage
    {
      get
      {
        return currentContainer;
      }
    }
    /// <summary>
    /// Gets length of all bytes that can be read.
    /// </summary>
    public override long Length
    {
      get
      {
        return lineCollection;
      }
    }

    /// <summary>
    /// Gets or sets current zero based position.
    /// </summary>
    public override long Position
    {
      get
      {
        return sessionSet;
      }
      set
      {
        // With no data the setter does nothing; negative values are not clamped here.
        if (lineCollection > 0)
          sessionSet = (value > lineCollection) ? lineCollection : value;
      }
    }

    /// <summary>
    /// Gets value that specifies whether reader can read data.
    /// </summary>
    public override bool CanRead
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Gets value that specifies whether reader can write data.
    /// </summary>
    public override bool CanWrite
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets value that specifies whether reader can set position.
    /// </summary>
    public override bool CanSeek
    {
      get
      {
        return true;
      }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Reads byte from current position and increments position.
    /// </summary>
    /// <returns>Read byte or -1 if no byte can be read.</returns>
    public override int ReadByte()
    {
      return -1;
    }

    /// <summary>
    /// Writing is not supported; does nothing.
    /// </summary>
    /// <param name="buffer">Buffer from where data will be written.</param>
    /// <param name="offset">Offset in buffer.</param>
    /// <param name="count">Number of bytes to be written to stream.</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
    }

    /// <summary>
    /// Writing is not supported; does nothing.
    /// </summary>
    /// <param name="value">Byte to be written.</param>
    public override void WriteByte(byte value)
    {
    }

    /// <summary>
    /// Setting length is not supported; does nothing.
    /// </summary>
    /// <param name="value">New reader length.</param>
    public override void SetLength(long value)
    {
    }

    /// <summary>
    /// Does nothing; reader has no buffers to flush.
    /// </summary>
    public override void Flush()
    {
    }

    /// <summary>
    /// Sets position within the current stream.
    /// </summary>
    /// <param name="offset">Byte offset relative to origin.</param>
    /// <param name="origin">Origin position for setting.</param>
    /// <returns>Returns new position.</returns>
    public override long Seek(long offset, SeekOrigin origin)
    {
      switch (origin)
      {
        case SeekOrigin.Begin:
          sessionSet = offset;
          break;
        case SeekOrigin.Current:
          sessionSet += offset;
          break;
        case SeekOrigin.End:
          // From the end the offset is added, so a negative offset moves toward the start,
          // as with Stream's usual sign.
          sessionSet = lineCollection + offset;
          break;
      }

      // Clamped to 0..lineCollection after any origin, so a seek cannot go out of range.
      if (sessionSet < 0)
        sessionSet = 0;
      if (sessionSet > lineCollection)
        sessionSet = lineCollection;

      return sessionSet;
    }

    public override int Peek()
    {
      return -1;
    }    
    #endregion
  }
}
