/*
 * Adds WriteTo to the surface streams: it copies from the current position in 64 KiB chunks until
 * a short read, then restores the position; e.g. 150000 bytes go out as 65536, 65536 and 18928.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal abstract class SymbolLayout : ConnectionDictionary
    {
        internal SymbolLayout(PdfRenderingSurface surface) : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[65536];
            var bytesRead = buffer.Length;
            var position = Position;
            while (bytesRead == buffer.Length)
            {
                bytesRead = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, bytesRead);
            }
            Position = position;
        }
    }
}
