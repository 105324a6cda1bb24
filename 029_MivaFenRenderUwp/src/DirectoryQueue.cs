/*
 * Adds WriteTo, which copies from Position to the end in 64 KiB reads until a short read, then
 * restores Position. For example, 150000 bytes go out as 65536, 65536 and 18928.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal abstract class DirectoryQueue : ActionSettings
    {
        internal DirectoryQueue(PdfRenderingSurface surface)
            : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int offset = buffer.Length;
            long position = Position;

            while (offset == buffer.Length)
            {
                offset = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, offset);
            }

            Position = position;
        }
    }
}
