/*
 * Copies every remaining byte of a surface-backed stream into another stream in 64 KiB chunks
 * through Read, then restores the read position.
 */
using MivaFen.Rendering.RenderingSurfaces;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal abstract class Editor : DockingPaneLoader
    {
        internal Editor(PdfRenderingSurface valueProvider)
            :
            base(valueProvider)
        {
        }

        public override void WriteTo(Stream stream)
        {
            byte[] tmpbuffer = new byte[65536];
            int read = tmpbuffer.Length;
            long streamPosition = this.Position;
            // Stops after the first Read that returns less than a full 65536-byte buffer,
            // including a Read of 0 at the end.
            while (read == tmpbuffer.Length)
            {
                read = this.Read(tmpbuffer, 0, tmpbuffer.Length);
                stream.Write(tmpbuffer, 0, read);
            }
            this.Position = streamPosition;
        }
    }
}
