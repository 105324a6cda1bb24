/*
 * Draws into an 8-bit gray strip surface, one byte array per row. Incoming ARGB colours are
 * reduced to a gray value, the plain average of red, green and blue, paired with alpha. The
 * blending into each row is left to reasonID.ProcessDrive, given the row and an x offset relative
 * to the surface bounds.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Content;
using MivaFen.Core.ColorSpaces;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class NetworkFactory : EmulatorService
    {
        PdfGray8StripRenderingSurface surface;
        private byte[] lineBuffer;
        const int BufferSize = 32768 * 2;

        internal NetworkFactory(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            // The scratch line holds two bytes per pixel, so count must stay
            // within BufferSize.
            lineBuffer = new byte[BufferSize * 2];
        }

        internal override int DisconnectPane(int color)
        {
            byte a = (byte)((color >> 24) & 0xFF);
            byte r = (byte)((color >> 16) & 0xFF);
            byte g = (byte)((color >> 8) & 0xFF);
            byte b = (byte)(color & 0xFF);

            // Unweighted average: 0x80FF0000 has alpha 128, red 255, green and blue 0, so gray is
            // 85 and the result is (128 << 8) | 85 = 32853.
            byte y = (byte)((r + g + b) / 3);

            return (a << 8) | y;
        }
        
        internal override void ShowAddin(IconScope scope)
        {
            int y = scope.OrderEmulator;
            int total = scope.OrderDatabase();
            // Segments are read from index 1 through OrderDatabase() inclusive, so slot 0 of
            // parentLog is not drawn, and every segment lands on the same row y.
            int i = 1;
            ComponentLayout segment;
            byte[][] bitmap = this.surface.Bitmap;
            for(; i <= total; i++)
            {
                segment = scope.parentLog[i];
                reasonID.ProcessDrive(bitmap[y - this.surface.Bounds.Y1], segment.logLength - this.surface.Bounds.X1, segment.sessionHandle, scope.activeGenerator, scope.childColor, segment.currentLock);
            }
        }

        internal override void FindStub(int x, int y, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            
            byte a, r, g, b;
            byte[][] bitmap;
            for (int i = 0; i < count; i++)
            {
                a = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                r = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                g = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                b = (byte)(source[sourceOffset + i] & 0xFF);
                // Writes from index 0, and the blend reads from index 0 as well.
                this.lineBuffer[2*i] = (byte)((r + g + b) / 3);
                this.lineBuffer[2 * i + 1] = a;
            }
            bitmap = this.surface.Bitmap;
            this.reasonID.ProcessDrive(bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.lineBuffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// Source rows hold two bytes per pixel, hence the sourceX * 2 byte offset, and each output
        /// row is paired with one mask row.
        /// </summary>
        internal override void SelectPartition(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface maskSurface, int maskX)
        {

            byte[][] gradientStrip = ((ActivitySerializer)source).Bitmap;
            int sourceProcessedLine = sourceX;
            
            int maskStep = 0;
            byte[][] maskStrip;
            // Without a mask surface, one row of 255 values as wide as the source is built and
            // reused for every output row: maskStep 0 keeps the row index at 0, and the mask
            // offset is reset to 0.
            if(maskSurface == null)
            {
                maskX = 0;
                sourceProcessedLine = 0;
                maskStrip = new byte[1][];
                maskStrip[0] = new byte[source.versionSet];
                for(int i = 0; i < source.versionSet; i++)
                {
                    maskStrip[0][i] = 255;
                }
            }
            else
            {
                // With a mask, output row i uses mask row i, read from offset sourceX.
                maskStep = 1;
                maskStrip = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }
            byte[][] bitmap = this.surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                // Source rows are offset by the source's own top bound, destination rows by this
                // surface's.
                this.reasonID.ProcessDrive(bitmap[i + y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, width, gradientStrip[i + sourceY - source.Bounds.Y1], sourceX * 2, maskStrip[i * maskStep], sourceProcessedLine);
            }
        }
    }
}
