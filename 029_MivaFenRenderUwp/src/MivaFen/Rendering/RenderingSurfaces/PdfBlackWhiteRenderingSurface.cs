namespace MivaFen.Rendering.RenderingSurfaces
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using MivaFen.Imaging.Tiff;
    using MivaFen.Render.Uwp;

    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Imaging;

    /// <summary>
    /// One bit per pixel; each row is padded up to a whole byte, so a 10-pixel-wide row uses (10 +
    /// 7) / 8 = 2 bytes.
    /// </summary>
    public class PdfBlackWhiteRenderingSurface : PdfByteRenderingSurface
    {
        private PdfBinarizationFilter binarizationFilter;
        public PdfBlackWhiteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfBlackWhiteRenderingSurface()
        {
            AllocateBitmap(0, 0, 0, 0);
        }

        internal PdfBlackWhiteRenderingSurface(int x, int y, int width, int height)
        {
            AllocateBitmap(x, y, width, height);
        }

        internal override long BitmapLength
        {
            get { return (Bounds.Width + 7) / 8 * Bounds.Height; }
        }

        public PdfBinarizationFilter BinarizationFilter
        {
            get
            {
                return binarizationFilter;
            }

            set
            {
                // A null filter is rejected, so BinarizationFilter is never null after
                // construction.
                if (value == null)
                {
                    throw new ArgumentNullException(MissingStringTable.NavigateProcess(30698));
                }

                binarizationFilter = value;
            }
        }

        internal override void AllocateBitmap(int x, int y, int width, int height)
        {
            hasAlphaChannel = false;
            // Reallocation also resets the binarization filter to Floyd–Steinberg dithering,
            // dropping any filter set before.
            binarizationFilter = new PdfFloydSteinbergDitheringFilter();
            bitmap = new byte[(width + 7) / 8 * height];
            channelCount = 1;
            type = PdfRenderingSurfaceType.BlackWhite;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Only pure black clears to all-zero bytes; any other colour sets every bit, and alpha
            // is ignored.
            byte color = (byte)(r == 0 && b == 0 && g == 0 ? 0 : 255);
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        internal override void WriteRaw(Stream output)
        {
            output.Write(bitmap, 0, bitmap.Length);
        }

        internal override RenderingSurfaceStream CreateStream()
        {
            return new BlackWhiteSurfaceStream(this);
        }

        internal override bool CanReuseBuffer(int width, int height)
        {
            return (width + 7) / 8 * height <= bitmap.Length;
        }

        internal override void SetBitmap(object data)
        {
            bitmap = (byte[])data;
        }

        internal override int GetImageByteCount()
        {
            return 0;
        }

        internal override void WriteTiffStrips(Stream output, int[] stripOffsets, int[] stripByteCounts)
        {
            // convert surface to the image data
            var ccittEncoder = new MivaFen.Imaging.Tiff.CcittEncoder(Bounds.Width, Bounds.Height, new MemoryStream(Bitmap), true);

            // write encoded data to the output stream
            ccittEncoder.Encode().WriteTo(output);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Rows use the same byte-padded stride as the buffer, so row y starts at y * ((width +
            // 7) / 8).
            int dataWidthInBytes = (Bounds.Width + 7) / 8;
            System.Buffer.BlockCopy(Bitmap, y * dataWidthInBytes, buffer, offset, dataWidthInBytes);
        }
    }
}
