/*
 * Copies the base stream's content, from the current Position to the end, into a target stream in
 * 64 KB chunks. It then restores the original Position, so the copy does not move the read
 * position.
 */
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    abstract internal class MenuEventArgs : DeploymentEditor
    {
        internal MenuEventArgs(PdfRenderingSurface surface)
            : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[64 * 1024];
            var byteCount = buffer.Length;

            var currentPosition = Position;
            // The loop ends after the first short read. If the last chunk fills the buffer
            // exactly, one extra Read runs and writes nothing.
            while (byteCount == buffer.Length)
            {
                byteCount = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, byteCount);
            }
            Position = currentPosition;
        }
    }
}
