/*
 * Writes rendered spans into a byte surface that stores three bytes per pixel, with a row stride
 * of sessionCount pixels and its origin at Bounds.X1 and Bounds.Y1. Each method turns a coordinate
 * into the byte offset ((y - Y1) * sessionCount + (x - X1)) * 3. It passes that offset to
 * lockHandle.DeployMethod together with the source data: resolver entries, a repacked ARGB line,
 * or rows of another byte surface.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class LineStream : OptionsSettings
    {
        private PdfByteRenderingSurface surface;
        private byte[] lineBuffer;
        private const int MaxLineLength = 16384;

        internal LineStream(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // The 65536 bytes hold 16384 pixels at four bytes each, which matches MaxLineLength. A
            // NavigateXmlFile count above that runs past the end of the buffer.
            lineBuffer = new byte[65536];
        }

        internal override void RegisterDisk(SymbolResolver resolver)
        {
            int li = resolver.AddStub;
            int spc = resolver.QuoteTemplate();
            // Entries are read from index 1 through the count QuoteTemplate returns, all on row
            // li. For example, X1 100, Y1 50, sessionCount 200, li 52 and uriToken 110 give
            // ((2*200)+10)*3 = 1230.
            for (int si = 1; si <= spc; si++)
            {
                CommandSettings eis = resolver.lastSession[si];

                lockHandle.DeployMethod(
                    (this.surface.Bitmap),
                    (((li - (this.surface.Bounds.Y1)) * this.surface.sessionCount + (eis.uriToken - (this.surface.Bounds.X1))) * 3),
                    eis.userDataEnabled,
                    resolver.addressPosition,
                    resolver.versionLength,
                    eis.childPath);
            }
        }

        internal override void NavigateXmlFile(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Reorders each ARGB int into R, G, B, A bytes; for example, 0x80FF2010 becomes FF
                // 20 10 80.
                this.lineBuffer[4 * i + 3] = (byte)(((colors[colorOffset + i] >> 24) & 255));
                this.lineBuffer[4 * i] = (byte)(((colors[colorOffset + i] >> 16) & 255));
                this.lineBuffer[4 * i + 1] = (byte)(((colors[colorOffset + i] >> 8) & 255));
                this.lineBuffer[4 * i + 2] = (byte)(((colors[colorOffset + i] >> 0) & 255));
            }

            this.lockHandle.DeployMethod((this.surface.Bitmap), (((y - (this.surface.Bounds.Y1)) * this.surface.sessionCount + (x - (this.surface.Bounds.X1))) * 3), count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void ClearBitmap(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            PdfByteRenderingSurface bs = source as PdfByteRenderingSurface;

            byte[] vr = (bs.Bitmap);

            byte[] mr;
            int tos = sourceX;
            int vol = source.sessionCount;

            // Without a mask, one row of 255 bytes is built and vol and tos are zeroed, so every
            // row reads that same mask row from offset 0.
            if (maskSurface == null)
            {
                maskOffset = 0;
                tos = 0;
                vol = 0;

                mr = new byte[source.sessionCount];

                for (int si = 0; si < source.sessionCount; si++)
                {
                    mr[si] = 255;
                }
            }
            else
            {
                mr = (maskSurface as PdfGray8RenderingSurface).Bitmap;
            }

            for (int it = 0; it < height; it++)
            {
                // Source rows are read at four bytes per pixel and target rows are written at
                // three.
                this.lockHandle.DeployMethod((this.surface.Bitmap),
                    (((it + targetY - (this.surface.Bounds.Y1)) * this.surface.sessionCount + (targetX - (this.surface.Bounds.X1))) * 3), width, vr,
                    (((it + sourceY - (source.Bounds.Y1)) * (source.sessionCount) + sourceX) * 4),
                    mr,
                    (it * vol + (tos)));
            }
        }
    }
}
