/*
 * Writes rendered spans into a strip surface whose Bitmap is an array of rows, with each pixel
 * stored as two bytes. Colors are reduced to gray by a plain average of red, green and blue.
 * lockHandle.IncreaseFunction receives the target row chosen by y - Bounds.Y1 and the start column
 * x - Bounds.X1.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ServerLoader : OptionsSettings
    {
        private PdfGray8StripRenderingSurface surface;
        private byte[] lineBuffer;
        private const int MaxLineLength = 65536;

        internal ServerLoader(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            // The 131072 bytes hold 65536 two-byte pixels, which matches MaxLineLength.
            lineBuffer = new byte[131072];
        }

        internal override int ResolveStream(int argb)
        {
            byte a = (byte)(((argb >> 24) & 255));
            byte r = (byte)(((argb >> 16) & 255));
            byte g = (byte)(((argb >> 08) & 255));
            byte b = (byte)(((argb >> 00) & 255));

            // This is an unweighted average. For example, 0xFF306090 gives (48+96+144)/3 = 96, and
            // the return value is 0xFF60, with alpha in the high byte.
            byte y = (byte)((r + g + b) / 3);

            return (a << 8) | (y);
        }

        internal override void RegisterDisk(SymbolResolver resolver)
        {
            int li = resolver.AddStub;
            int spc = resolver.QuoteTemplate();
            // Entries are read from index 1 through the count QuoteTemplate returns, and all are
            // written into row li - Y1.
            for (int si = 1; si <= spc; si++)
            {
                CommandSettings eis = resolver.lastSession[si];

                lockHandle.IncreaseFunction(
                    (this.surface.Bitmap)[li - (this.surface.Bounds.Y1)],
                    (eis.uriToken - (this.surface.Bounds.X1)),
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
                byte a = (byte)(((colors[colorOffset + i] >> 24) & 255));
                byte r = (byte)(((colors[colorOffset + i] >> 16) & 255));
                byte g = (byte)(((colors[colorOffset + i] >> 8) & 255));
                byte b = (byte)(((colors[colorOffset + i] >> 0) & 255));

                byte gray = (byte)((r + g + b) / 3);

                // Each pixel becomes a gray byte followed by an alpha byte.
                this.lineBuffer[2 * i] = gray;
                this.lineBuffer[2 * i + 1] = a;
            }

            byte[][] row = (this.surface.Bitmap);

            this.lockHandle.IncreaseFunction(row[y - (this.surface.Bounds.Y1)], (x - (this.surface.Bounds.X1)), count, this.lineBuffer, colorOffset * 2, mask, maskOffset);
        }

        internal override void ClearBitmap(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            VectorInvoker bs = (source as VectorInvoker);

            byte[][] vr = (bs.Bitmap);

            byte[][] mr;
            int tos = sourceX;
            int vol = 0;

            // Without a mask, a single row of 255s is built and vol stays 0, so mr[it * vol]
            // selects that row for every line. With a mask, vol 1 selects mask row it and tos
            // starts at sourceX.
            if (maskSurface == null)
            {
                maskOffset = 0;
                tos = 0;

                mr = new byte[1][];
                mr[0] = new byte[source.sessionCount];

                for (int si = 0; si < source.sessionCount; si++)
                {
                    mr[0][si] = 255;
                }
            }
            else
            {
                vol = 1;
                mr = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] vtr = (this.surface.Bitmap);

            for (int it = 0; it < height; it++)
            {
                // The source start is sourceX * 2, two bytes per source pixel, while the target
                // start is passed unscaled as targetX - X1.
                this.lockHandle.IncreaseFunction(vtr[it + targetY - (this.surface.Bounds.Y1)],
                    (targetX - (this.surface.Bounds.X1)), width,
                    vr[it + sourceY - (source.Bounds.Y1)],
                    (sourceX * 2),
                    mr[it * vol], tos);
            }
        }
    }
}
