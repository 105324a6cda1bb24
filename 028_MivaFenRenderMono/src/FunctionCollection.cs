using System.IO;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Base abstract class for all readers that read bitmap data.
  /// </summary>
  internal abstract class FunctionCollection : Render.Mono.PackageInvoker
  {
    internal FunctionCollection(Rendering.RenderingSurfaces.PdfRenderingSurface renderingSurace)
      : base(renderingSurace)
    {
    }
    /// <summary>
    /// Writes all data from reader to specified stream.
    /// </summary>
    /// <param name="stream">Destination stream.</param>
    public override void WriteTo(Stream stream)
    {
      // Reads in 64 KB blocks; a short read is taken as the end of the data.
      byte[] buffer = new byte[0x10000];
      int length = buffer.Length;
      long position = Position;

      while (length == buffer.Length)
      {
        length = Read(buffer, 0, buffer.Length);
        stream.Write(buffer, 0, length);
      }

      // Puts the position back where it was, so WriteTo does not consume the reader.
      Position = position;
    }
  }
}
