/*
 * Writes the stream's content, from the current position to the end, into another stream in 64 KiB
 * chunks. It stops after the first short read and then restores the original position.
 */
using MivaFen.Rendering.RenderingSurfaces;

using System.IO;

namespace SeldaZo
{
    internal abstract class MemorySite : FileEventArgs
    {
        internal MemorySite(PdfRenderingSurface surface) : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int read = buffer.Length;

            long position = this.Position;
            while (read == buffer.Length)
            {
                read = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, read);
            }

            this.Position = position;
        }
    }
}
