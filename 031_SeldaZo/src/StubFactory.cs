/*
 * Base for readers over a rendering surface whose WriteTo copies the whole content, from the
 * start, into another stream.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
  internal abstract class StubFactory : ComponentHelper
  {
    internal StubFactory(PdfRenderingSurface surface)
      : base(surface)
    {
    }

    public override void WriteTo(Stream stream)
    {
      byte[] buffer = new byte[65536];
      int bytesRead = buffer.Length;
      long position = Position;
      Position = 0;
      // Stops at the first read shorter than 64 KiB, including 0. Position is then restored, so
      // WriteTo leaves the read position unchanged.
      while (bytesRead == buffer.Length)
      {
        bytesRead = Read(buffer, 0, buffer.Length);
        stream.Write(buffer, 0, bytesRead);
      }

      Position = position;
    }
  }
}
