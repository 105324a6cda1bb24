/*
 * Streams a packed one-bit-per-pixel strip surface as bytes. The data is read across its row
 * arrays, each holding SearchWindow bytes.
 */
using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class SymbolScope : TemplateLoader
    {
        private int inflateWindow;

        internal SymbolScope(PdfBlackWhiteStripRenderingSurface parentSurface)
            : base(parentSurface)
        {
            // Each row takes width/8 bytes, rounded up. For example, width 10 gives (17>>3) = 2
            // bytes per row.
            syncObjectDisposed = ((parentSurface.Width + 7) >> 3) * parentSurface.Height;
        }

        internal int SearchWindow
        {
            get { return inflateWindow; }
            set { inflateWindow = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (syncObjectDisposed == 0 || nodeCache == syncObjectDisposed)
            {
                return 0;
            }

            int c = (int)Math.Min(syncObjectDisposed - nodeCache, count);
            var parentSurface = variableCache as PdfBlackWhiteStripRenderingSurface;
            
            byte[][] source = parentSurface.Bitmap;
            // SearchWindow must be non-zero before Read, since it is the divisor that maps the
            // position to a row array and an offset.
            int i = (int)(nodeCache / inflateWindow);
            int j = (int)(nodeCache % inflateWindow);

            nodeCache += c;

            int b;
            int L = c;

            while (L > 0)
            {
                b = Math.Min(L, inflateWindow - j);

                Array.Copy(source[i], j, buffer, offset, b);

                // Subtracts the whole remainder of the current row. The loop ends once L drops to
                // zero or below, after the last partial row.
                L -= inflateWindow - j;
                i++;
                j = 0;
                offset += b;
            }

            return c;
        }
    }
}
