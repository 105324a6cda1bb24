#if MONOTOUCH || __IOS__ || XAMARIN_IOS
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Represents conversion device for output rendering devices using 24bit pixel format (0xxxxxxx RRRRRRRR GGGGGGGG BBBBBBBB)
    /// </summary>
    class TeltanexConverter : DriveSite
    {
        PdfStripRenderingSurface<byte> outputBitmap;
        byte[] buffer;
        const int MaxPixels = 65536;

        /// <summary>
        /// Constructs instance
        /// </summary>
        /// <param name="outputBitmap">the output bitmap</param>
        internal TeltanexConverter(PdfStripRenderingSurface<byte> outputBitmap)
        {
            this.outputBitmap = outputBitmap;
            this.buffer = new byte[65536 * 4];
        }

        /// <summary>
        /// Renders the spans of a row
        /// </summary>
        /// <param name="model">the model</param>
        internal override void FormatEditor(ActivatorToken model)
        {
            int y = model.RemovePane;
            int count = model.ConnectContext();
            for (int i = 1; i <= count; i++)
            {
                ReferenceScope span = model.optionsMap[i];
                this.queryAvailable.UnregisterSolution(this.outputBitmap.Bitmap[y - this.outputBitmap.Bounds.Y1], (span.parentReason - this.outputBitmap.Bounds.X1) * 4, span.sessionEnabled, model.rootMessage, model.session, span.activeAddress);
            }
        }

        /// <summary>
        /// Extracts pixels (copy extracted data from full bitmap to output bitmap)
        /// </summary>
        /// <param name="x">the x</param>
        /// <param name="y">the y</param>
        /// <param name="width">the width</param>
        /// <param name="bitmap">the bitmap</param>
        /// <param name="offset">the offset</param>
        /// <param name="softMask">the softMask</param>
        /// <param name="softMaskOffset">the softMaskOffset</param>
        internal override void DetachVector(int x, int y, int width, int[] bitmap, int offset, byte[] softMask, int softMaskOffset)
        {
            for (int i = 0; i < width; i++)
            {
                this.buffer[4 * i + 3] = (byte)((bitmap[offset + i] >> 24) & 0xFF);
                this.buffer[4 * i + 0] = (byte)((bitmap[offset + i] >> 16) & 0xFF);
                this.buffer[4 * i + 1] = (byte)((bitmap[offset + i] >> 8) & 0xFF);
                this.buffer[4 * i + 2] = (byte)((bitmap[offset + i] >> 0) & 0xFF);
            }
            this.queryAvailable.UnregisterSolution(this.outputBitmap.Bitmap[y - this.outputBitmap.Bounds.Y1], (x - this.outputBitmap.Bounds.X1) * 4, width, this.buffer, 0, softMask, softMaskOffset);
        }

        /// <summary>
        /// Copies pixels from a rendering surface to the output bitmap
        /// </summary>
        /// <param name="surface">the source surface</param>
        /// <param name="sourceX">the source x</param>
        /// <param name="sourceY">the source y</param>
        /// <param name="width">the width</param>
        /// <param name="height">the height</param>
        /// <param name="targetX">the target x</param>
        /// <param name="targetY">the target y</param>
        /// <param name="mask">the mask</param>
        /// <param name="maskOffset">the maskOffset</param>
        internal override void ViewMethod(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] sourceBitmap = ((PdfStripRenderingSurface<byte>)surface).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = 0;
            byte[][] maskBitmap;
            if (mask == null)
            {
                maskStart = 0;
                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[surface.Width];
                for (int i = 0; i < maskBitmap[0].Length; i++)
                {
                    maskBitmap[0][i] = 0xFF;
                }
            }
            else
            {
                maskRowStep = 1;
                maskBitmap = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }
            for (int y = 0; y < height; y++)
            {
                this.queryAvailable.UnregisterSolution(this.outputBitmap.Bitmap[y + targetY - this.outputBitmap.Bounds.Y1], (targetX - this.outputBitmap.Bounds.X1) * 4, width, sourceBitmap[y + sourceY - surface.Bounds.Y1], (sourceX - surface.Bounds.X1) * 4, maskBitmap[y * maskRowStep], maskStart);
            }
        }
    }
}
#endif
