/*
 * Adds WriteTo to the surface streams, copying from the current position to the end in 64 KiB
 * reads and then restoring the position; a short read ends the loop.
 */
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;


namespace SeldaZo
{
    internal abstract class ProjectSite : ContextOptions
    {
        internal ProjectSite(PdfRenderingSurface surface) : base(surface)
        {
        }

        #region PdfStream members

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int bytesRead = buffer.Length;

            long position = this.Position;
            while (bytesRead == buffer.Length)
            {
                bytesRead = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, bytesRead);
            }
            this.Position = position;
        }

        #endregion
    }
}
