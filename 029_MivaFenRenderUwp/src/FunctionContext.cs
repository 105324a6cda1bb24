/*
 * Copies a surface stream from its current position to the end into another stream in 64 KB
 * blocks, stopping once a Read returns less than a full block; for example, 150000 bytes go out as
 * 65536, 65536 and 18928. The position is then restored.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal abstract class FunctionContext : DeploymentAttribute
    {

        internal FunctionContext(PdfRenderingSurface surface)
            : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            var buffer = new byte[65536];
            int count = buffer.Length;

            var position = Position;

            while (count == buffer.Length)
            {
                count = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, count);
            }

            Position = position;
        }
    }
}
