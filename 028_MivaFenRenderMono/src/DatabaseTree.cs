/*
 * Base for the bitmap-backed read-only streams. WriteTo copies everything from the current
 * position to a target stream in 64 KB chunks through the subclass's Read, then puts the position
 * back.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{    
    internal abstract class DatabaseTree : LineContext
    {
        internal DatabaseTree(PdfRenderingSurface renderingSurface)
            : base(renderingSurface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int loadMethod = buffer.Length;
            long currentPosition = this.Position;

            // A read shorter than the buffer marks the end. If the remaining length is an exact
            // multiple of 65536, one extra Read returns 0 and writes nothing.
            while (loadMethod == buffer.Length)
            {
                loadMethod = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, loadMethod);
            }

            // Restoring the position lets the same stream be written or read again afterwards.
            this.Position = currentPosition;
        }
    }
}
