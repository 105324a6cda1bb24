/*
 * Provides a base stream over a rendering surface, adding a WriteTo that copies bytes from the
 * current position to another stream in chunks of 65536 bytes.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering.RenderingSurfaces;
  using System;
  using System.IO;

  internal abstract class QueueProvider : TemplateEventArgs
  {
    internal QueueProvider(PdfRenderingSurface surface)
      : base(surface)
    {
    }

    public override void WriteTo(Stream stream)
    {
      byte[] bytes = new byte[UInt16.MaxValue + 1];

            int bytesRead = bytes.Length;
      long previousPosition = this.Position;

      // Copying stops at the first read that returns less than a full buffer. Position is restored
      // afterwards, so WriteTo leaves the stream where it was.
      while (bytesRead == bytes.Length)
      {
        bytesRead = this.Read(bytes, 0, bytes.Length);
        stream.Write(bytes, 0, bytesRead);
      }

      this.Position = previousPosition;
    }
  }
}
