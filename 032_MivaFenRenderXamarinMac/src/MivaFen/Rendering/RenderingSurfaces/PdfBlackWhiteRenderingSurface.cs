/*
 * Stores a one-bit-per-pixel image whose rows are padded to whole bytes, so each row takes (Width
 * + 7) / 8 bytes. Initialize allocates that array, sets Bounds and installs a Floyd-Steinberg
 * binarization filter, and CopyBitmap hands the packed data to a CCITT encoder.
 */
using System;
using System.IO;
using AppKit;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;
using MivaFen.Core.Filters;

namespace MivaFen.Rendering.RenderingSurfaces {
    public class PdfBlackWhiteRenderingSurface: PdfByteRenderingSurface {
        /// <summary>
        /// Never null: Initialize sets a default and the setter rejects null.
        /// </summary>
        PdfBinarizationFilter filter;

        public PdfBlackWhiteRenderingSurface (int width, int height)
            : this (0, 0, width, height)
        {
        }

        public PdfBlackWhiteRenderingSurface ()
        {
            Initialize (0, 0, 0, 0);
        }

        internal PdfBlackWhiteRenderingSurface (int x, int y, int width, int
            height)
        {
            Initialize (x, y, width, height);
        }

        internal override long BitmapSize {
            // Width 10 rounds up to 2 bytes per row, so 10 by 3 gives 6 bytes.
            get { return ((Bounds.Width + 7) / 8) * Bounds.Height; }
        }

        public PdfBinarizationFilter BinarizationFilter {
            get { return filter; }
            set {
                if (value == null)
                    throw new ArgumentNullException (MivaFen.Render.Xamarin.Mac.StringTable.Get (30698));
                filter = value;
            }
        }

        internal override void Initialize (int x, int y, int width, int height)
        {
            hasAlphaChannel = false;
            // Calling Initialize again replaces any filter set through BinarizationFilter.
            filter = new PdfFloydSteinbergDitheringFilter ();
            bitmap = new byte [((width + 7) / 8) * height];
            channelCount = 1;
            type = PdfRenderingSurfaceType.BlackWhite;
            Bounds = new BoundingBox (x, y, x + width, y + height);
        }

        

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear (byte r, byte g, byte b, byte a)
        {
            // Only pure black r, g, b gives 0 in every byte; any other color, whatever the alpha,
            // fills with 0xFF.
            var white = (byte)(r == 0 && b == 0 && g == 0 ? 0 : 0xFF);

            for (int i = 0; i < bitmap.Length; i++) {
                bitmap [i] = white;
            }
        }

        internal override void WriteBitmap (Stream stream)
        {
            // Writes the whole array, which can be longer than BitmapSize if a larger buffer was
            // attached.
            stream.Write (bitmap, 0, bitmap.Length);
        }

        internal override MivaFen.Render.Xamarin.Mac.RenderBitmap CreateBitmap ()
        {
            return new MivaFen.Render.Xamarin.Mac.PdfBlackWhiteBitmap (this);
        }

        internal override bool CheckBufferSize (int width, int height)
        {
            return ((width + 7) / 8) * height <= this.bitmap.Length;
        }

        internal override void AttachBuffer (object buffer)
        {
            this.bitmap = (byte [])buffer;
        }

        internal override int GetBufferSize ()
        {
            // Reports 0, whereas the BGR and Gray8 surfaces report height times width times their
            // bytes per pixel.
            return 0;
        }

        internal override void CopyBitmap (Stream stream, int [] offsets, int [] lengths)
        {
            // The encoder reads the packed bits from a stream over the bitmap, and its result is
            // copied whole into the output.
            var encoder = new CcittEncoder (this.Bounds.Width, this.Bounds.Height,
                new MemoryStream (this.Bitmap), true);
            var resultStream = encoder.Encode ();
            resultStream.WriteTo (stream);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count) {
            // Copies one packed row of (Width + 7) / 8 bytes; no bit unpacking is done.
            int stride = (Bounds.Width + 7) / 8;
            Buffer.BlockCopy(Bitmap, y * stride, buffer, offset, stride);
        }
    }
}
