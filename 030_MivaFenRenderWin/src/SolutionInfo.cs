/*
 * Base for readers that present a surface as four bytes per pixel. The constructor sets
 * childManager to that total byte length, so a surface of 10 by 2 pixels is read as 80 bytes.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal abstract class SolutionInfo : XmlFileConverter
    {
        // constructor
        internal SolutionInfo(PdfRenderingSurface surface)
            : base(surface)
        {
            childManager = surface.childManager * surface.lastId * 4;
        }

        // method
        public override void WriteTo(Stream stream)
        {
            // Fills one row of width * 4 bytes per pass and writes it, height times, then sets
            // Position back to the value saved before the loop.
            byte[] buffer = new byte[generatorInstance.childManager * 4];
            int rows = generatorInstance.lastId;
            long position = Position;

            while (rows-- > 0)
            {
                Read(buffer, 0, buffer.Length);

                stream.Write(buffer, 0, buffer.Length);
            }
            Position = position;
        }
    }
}
