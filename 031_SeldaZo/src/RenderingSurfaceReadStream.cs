/*
 * Adds a WriteTo that copies a surface stream's bytes, from the current position on, to another
 * stream in 64 KB chunks and then restores the original position.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Represents a rendering surface stream that can copy its content to another stream.
    /// </summary>
    internal abstract class RenderingSurfaceReadStream : RenderingSurfaceStream
    {
        internal RenderingSurfaceReadStream(PdfRenderingSurface surface)
            : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int read = buffer.Length;
            long oldPosition = Position;

            // The loop stops after the first short read; when the remaining length is an exact
            // multiple of 65536, it ends with one extra zero-byte read and write.
            while (read == buffer.Length)
            {
                read = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, read);
            }

            // Restoring the position means WriteTo does not use up the stream.
            Position = oldPosition;
        }
    }
}
