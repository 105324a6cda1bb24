#if MONOTOUCH || __IOS__ || XAMARIN_IOS
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Represents conversion device for output rendering devices using gray with alpha pixel format (GGGGGGGG AAAAAAAA)
    /// </summary>
    class ConfigEventArgs : DriveSite
    {
        ClientLoader outputBitmap;
        byte[] buffer;
        const int MaxPixels = 65536;

        /// <summary>
        /// Constructs instance
        /// </summary>
        /// <param name="outputBitmap">the output bitmap</param>
        internal ConfigEventArgs(ClientLoader outputBitmap)
        {
            this.outputBitmap = outputBitmap;
            this.buffer = new byte[65536 * 2];
        }

        /// <summary>
        /// Converts color value to gray with alpha color value
        /// </summary>
        /// <param name="color">the color</param>
        internal override int RebuildTeltanex(int color)
        {

            byte alpha = (byte)((color >> 24) & 0xFF);
            byte r = (byte)((color >> 16) & 0xFF);
            byte g = (byte)((color >> 8) & 0xFF);
            byte b = (byte)((color >> 0) & 0xFF);

            byte gray = (byte)((r + g + b) / 3);
            return alpha << 8 | gray;
        }

        /// <summary>
        /// Renders the spans of a row
        /// </summary>
        /// <param name="model">the model</param>
        internal override void FormatEditor(ActivatorToken model)
        {
            int y = model.RemovePane;
            int count = model.ConnectContext();
            int index = 1;
            ReferenceScope span;
            byte[][] rows = this.outputBitmap.Bitmap;
            for (; index <= count; index++)
            {
                span = model.optionsMap[index];
                this.queryAvailable.RemoveAddin(rows[y - this.outputBitmap.Bounds.Y1], (span.parentReason - this.outputBitmap.Bounds.X1) * 2, span.sessionEnabled, model.rootMessage, model.session, span.activeAddress);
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
            byte r, g, b, alpha;
            for (int i = 0; i < width; i++)
            {
                alpha = (byte)((bitmap[offset + i] >> 24) & 0xFF); // alpha
                r = (byte)((bitmap[offset + i] >> 16) & 0xFF);
                g = (byte)((bitmap[offset + i] >> 8) & 0xFF);
                b = (byte)((bitmap[offset + i] >> 0) & 0xFF);
                // convert to gray
                this.buffer[2 * i + 0] = (byte)((r + g + b) / 3);
                this.buffer[2 * i + 1] = alpha;
            }
            byte[][] rows = this.outputBitmap.Bitmap;
            this.queryAvailable.RemoveAddin(rows[y - this.outputBitmap.Bounds.Y1], (x - this.outputBitmap.Bounds.X1) * 2, width, this.buffer, 0, softMask, softMaskOffset);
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
            byte[][] sourceBitmap = ((ClientLoader)surface).Bitmap;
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
            byte[][] targetBitmap = this.outputBitmap.Bitmap;
            for (int y = 0; y < height; y++)
            {
                this.queryAvailable.RemoveAddin(targetBitmap[y + targetY - this.outputBitmap.Bounds.Y1], (targetX - this.outputBitmap.Bounds.X1) * 2, width, sourceBitmap[y + sourceY - surface.Bounds.Y1], (sourceX - surface.Bounds.X1) * 2, maskBitmap[y * maskRowStep], maskStart);
            }
        }
    }
}
#endif
