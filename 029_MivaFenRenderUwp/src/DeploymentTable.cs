/*
 * Streams surface data into another stream through Read, 64 KiB at a time, then restores Position.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.RenderingSurfaces;
    using System.IO;

    internal abstract class DeploymentTable : ActionConverter
    {
        internal DeploymentTable(PdfRenderingSurface surface)
            : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int bytesRead = buffer.Length;
            long pos = Position;
            // A short read ends the loop. A length that is an exact multiple of the buffer ends
            // with one read and one write of zero bytes.
            while (bytesRead == buffer.Length)
            {
                bytesRead = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, bytesRead);
            }

            Position = pos;
        }
    }
}
