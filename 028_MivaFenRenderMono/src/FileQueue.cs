/*
 * Stream over a rendering surface that can copy its unread remainder to another stream without
 * moving its own read position; subclasses supply Read.
 */
using System.IO;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal abstract class FileQueue : CommandSite
    {
        internal FileQueue(PdfRenderingSurface surface)
            : base(surface)
        {

        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int bytesRead = buffer.Length;
            long currentPosition = Position;

            // Reads 64 KiB at a time and stops after the first short read, including a read of
            // zero bytes.
            while (bytesRead == buffer.Length)
            {
                bytesRead = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, bytesRead);
            }

            // Restores the position so the same data can be read or written again.
            Position = currentPosition;
        }
    }
}
