/*
 * Reads a black-and-white surface's packed bitmap as a byte stream, tracking the read offset in
 * syncObjectID up to one byte per eight pixels per row.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class Toolbox : ActivityEditor
    {
        internal Toolbox(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            // Rows are padded to whole bytes: width 10 needs (10 + 7) / 8 = 2 bytes per row.
            propStoreEnabled = ((surface.Width + 7) / 8) * surface.Height;
        }


        public override int Read(byte[] buffer, int offset, int count)
        {
            if (propStoreEnabled == 0 || syncObjectID == propStoreEnabled)
                return 0;

            var availabeBytes = (int)(Math.Min(propStoreEnabled - syncObjectID, (long)count));
            Array.Copy((keywordsPosition as PdfBlackWhiteRenderingSurface).Bitmap, (int)syncObjectID, buffer, offset, availabeBytes);
            syncObjectID += availabeBytes;
            return availabeBytes;
        }
    }
}
