using MivaFen.Render.Mono;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Filters;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a rendering surface in binary format.
    /// </summary>
    public class PdfBlackWhiteRenderingSurface : PdfByteRenderingSurface
    {
        PdfBinarizationFilter binarizationFilter; //use dithering by default

        /// <summary>
        /// Initializes a new instance of the PdfBlackWhiteRenderingSurface class.
        /// </summary>
        /// <param name="width">Width of the surface.</param>
        /// <param name="height">Height of the surface.</param>
        public PdfBlackWhiteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfBlackWhiteRenderingSurface class.
        /// </summary>
        public PdfBlackWhiteRenderingSurface()
        {
            ResolveActivity(0, 0, 0, 0);
        }

        internal PdfBlackWhiteRenderingSurface(int x, int y, int width, int height)
        {
            ResolveActivity(x, y, width, height);
        }

        internal override long NavigatePage
        {
            // One bit per pixel with each row padded to a whole byte: width 10 needs 2 bytes per
            // row.
            get { return ((Bounds.Width + 7) / 8) * Bounds.Height; }
        }

        /// <summary>
        /// Gets or sets binarization filter (if set along with binarization threshold, the last one is ignored).
        /// </summary>
        public PdfBinarizationFilter BinarizationFilter
        {
            get { return binarizationFilter; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(PaneStack.CloneDirectory(28876));
                }

                binarizationFilter = value;
            }
        }

        internal override void ResolveActivity(int x, int y, int width, int height)
        {
            hasAlphaChannel = false;
            // Every reallocation resets the filter to Floyd-Steinberg dithering, discarding any
            // filter assigned earlier.
            binarizationFilter = new PdfFloydSteinbergDitheringFilter();
            bitmap = new byte[((width + 7) / 8) * height];
            channelCount = 1;
            type = PdfRenderingSurfaceType.BlackWhite;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        ///<summary>
        ///Clears data of the surface.
        ///</summary>
        ///<param name="r">Red colorant value for pixels to set.</param>
        ///<param name="g">Green colorant value for pixels to set.</param>
        ///<param name="b">Blue colorant value for pixels to set.</param>
        ///<param name="a">Alpha value for pixels to set; does nothing for surfaces without alpha channel.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Any non-black color clears to all bits set; only pure black (0,0,0) gives zero bits.
            byte colorant = (byte)((r == 0 && b == 0 && g == 0) ? 0 : 255);

            for (int i = 0; i < bitmap.Length; i++)
                bitmap[i] = colorant;
        }

        internal override void UncheckGroup(Stream stream)
        {
            stream.Write(bitmap, 0, bitmap.Length);
        }


        internal override LineContext ExitActivity()
        {
            return new ComponentToken(this);
        }

        internal override bool FindPlugin(int width, int height)
        {
            // Uses the same padded row size as allocation, so reuse checks agree with the real
            // buffer layout.
            return ((width + 7) / 8) * height <= bitmap.Length;
        }

        internal override void DisableDevice(Object data)
        {
            bitmap = (byte[])data;
        }

        internal override int TestAction()
        {
            return 0;
        }

        internal override void CloneReference(Stream stream, int[] stripOffsets, int[] stripByteCounts)
        {
            MemoryStream memoryStream = new MemoryStream(Bitmap);

            // The packed bits are passed to the CCITT encoder with the surface width and height;
            // only the encoded result is written.
            new CcittEncoder(Bounds.Width, Bounds.Height, memoryStream, true).Encode().WriteTo(stream);
        }


        /// <summary>
        /// Reads processed line of data.
        /// </summary>
        /// <param name="y">Index of the image line to read.</param>
        /// <param name="buffer">Buffer to read the line; still may be NULL, if not available for the surface.</param>
        /// <param name="offset">The zero-based byte offset in the buffer at which to begin reading the line.</param>
        /// <param name="count">The amount of bytes to read.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Returns packed bits unchanged, one padded row of (width + 7) / 8 bytes.
            int bytesPerScanLine = (Bounds.Width + 7) / 8;
            Buffer.BlockCopy(Bitmap as byte[], y * bytesPerScanLine, buffer, offset, bytesPerScanLine);
        }
    }
}
