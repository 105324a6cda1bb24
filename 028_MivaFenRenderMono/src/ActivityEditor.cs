/*
 * Streams the wrapped rendering surface's data out in 64 KB chunks, rewinding to the start and
 * restoring the caller's read position afterward.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;

namespace MivaFen.Render.Mono
{
    internal abstract class ActivityEditor : Selection
    {
        internal ActivityEditor(PdfRenderingSurface surface)
            : base(surface)
        {
        }


        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[1024 * 64];
            int bytesRead = buffer.Length;
            long oldPosition = this.Position;
            this.Position = 0;
            // Stops after the first short read, so Read must fill the buffer fully until the data
            // ends.
            while (bytesRead == buffer.Length)
            {
                bytesRead = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, bytesRead);
            }
            this.Position = oldPosition;
        }
    }
}
