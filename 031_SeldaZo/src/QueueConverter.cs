/*
 * Streams the converter's own contents, from the current position to the end, into another stream,
 * then puts the position back where it was.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal abstract class QueueConverter : ControlQueue
    {
        internal QueueConverter(PdfRenderingSurface surface) : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[65536];

            // read starts at the buffer size so the loop runs at least once, and a short read ends
            // it. With 100000 bytes left: 65536, then 34464, then stop.
            var read = buffer.Length;
            var current = Position;

            while (read == buffer.Length)
            {
                read = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, read);
            }

            // Restoring Position lets the same contents be written again.
            Position = current;
        }
    }
}
