/*
 * Copies the rest of the stream, from the current position, to another stream in 64 KiB reads,
 * then restores the position.
 */
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal abstract class StubStack : StubManager
    {
        internal StubStack(PdfRenderingSurface surface)
            : base(surface)
        { }

        public override void WriteTo(System.IO.Stream stream)
        {
            byte[] buffer = new byte[65536];
            int bytesRead = buffer.Length;
            long pos = this.Position;
            
            // Stops after the first short read; if the remainder is an exact multiple of 65536,
            // one last read returns 0 and writes nothing.
            while (bytesRead == buffer.Length)
            {
                bytesRead = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, bytesRead);
            }
            this.Position = pos;
        }
    }
}
