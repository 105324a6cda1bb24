/*
 * Abstract base built over a rendering surface. Its WriteTo copies bytes from the current Position
 * onward into another stream, then restores that Position.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;
namespace MivaFen.Render.Uwp
{
    internal abstract class DiskOptions : BuilderTree
    {

        internal DiskOptions(PdfRenderingSurface surface) : base(surface)
        {
        }


        public override void WriteTo(Stream stream)
        {
            const int BufferSize = 65536;
            var buffer = new byte[BufferSize];
            var bytesRead = buffer.Length;
            var currentPosition = Position;
            // The loop ends after the first Read that fills less than the whole 64 KB buffer.
            while (bytesRead == buffer.Length)
            {
                bytesRead = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, bytesRead);
            }
            Position = currentPosition;
        }
    }

}
