/*
 * Stores a one-bit-per-pixel bitmap packed eight pixels per byte in each row array, so every byte
 * count uses (width + 7) / 8. OpenReference allocates those rows, sets Bounds and installs a
 * PdfFloydSteinbergDitheringFilter as the BinarizationFilter. SortContext writes rows as raw
 * bytes, SortCommand CCITT-encodes each row as its own strip, and ReadProcessedImageLine copies a
 * row unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Imaging;

namespace MivaFen.Rendering.RenderingSurfaces
{
    #region PdfBlackWhiteStripRenderingSurface

    public class PdfBlackWhiteStripRenderingSurface : PdfStripRenderingSurface<byte>
    {
        private PdfBinarizationFilter binarizationFilter;

        #region Constructors

        public PdfBlackWhiteStripRenderingSurface(int width, int height) : this(0, 0, width, height)
        {

        }

        public PdfBlackWhiteStripRenderingSurface() : this(0, 0, 0, 0)
        {

        }

        internal PdfBlackWhiteStripRenderingSurface(int width, int height, int channelCount, int offest) : this(null, width, height, channelCount, offest)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfBlackWhiteStripRenderingSurface(byte[][] bitmap, int width, int height, int channelCount, int offest) : base(bitmap, width, height, channelCount, offest)
        {
            type = PdfRenderingSurfaceType.BlackWhite;
            pixelSize = 1;

            if (bitmap == null)
            {
                OpenReference(width, height, channelCount, offest);
            }

            hasAlphaChannel = false;
            this.channelCount = 1;
        }

       

        internal override long NavigateDrive
        {
            // Gives the packed size in bytes; for example, Bounds.Width 10 and Bounds.Height 4
            // give 2·4 = 8 bytes.
            get { return ((Bounds.Width + 7) / 8) * Bounds.Height; }
        }

        public PdfBinarizationFilter BinarizationFilter
        {
            get { return binarizationFilter; }
            // Setting null throws ArgumentNullException.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                binarizationFilter = value;
            }
        }

        #endregion Constructors

        #region Methods

        #region Methods

        internal override void OpenReference(int width, int height, int channelCount, int offset)
        {
            // Does not call the base version. It allocates offset rows of (channelCount + 7) / 8
            // bytes and builds Bounds from width, height, width + channelCount and height +
            // offset. With the public constructors the first two arguments are 0 and the last two
            // are the pixel width and row count; for example, (0, 0, 10, 5) gives five 2-byte
            // rows.
            hasAlphaChannel = false;
            binarizationFilter = new PdfFloydSteinbergDitheringFilter();
            int tempWidth = (channelCount + 7) / 8;

            byte[][] temp = new byte[offset][];
            for (int i = 0; i < offset; i++)
            {
                temp[i] = new byte[tempWidth];
            }
            bitmap = temp;

            this.channelCount = 1;
            type = PdfRenderingSurfaceType.BlackWhite;
            Bounds = new BoundingBox(width, height, width + channelCount, height + offset);
        }

        #region Public Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Any non-zero colour channel gives 255, setting all eight pixels in each byte, while
            // pure black gives 0 and alpha is ignored. Every byte is filled, including the padding
            // bits at row ends.
            byte color = (r == 0 && b == 0 && g == 0) ? (byte)0 : (byte)255;
            foreach (byte[] line in Bitmap)
            {
                for (int i = 0; i < line.Length; i += pixelSize)
                {
                    line[i] = color;
                }
            }
        }

        #endregion Public Methods
        #endregion Methods

        #region Methods

        internal override bool SearchView(int width, int height)
        {
            byte[][] bitmap = Bitmap;
            // Uses the width argument for the row length check.
            int neededLineSize = (width + 7) / 8;
            // Compares packed bytes; for example, width 17 needs 3 bytes in the first row.
            return bitmap.Length >= height && bitmap[0].Length >= neededLineSize ? true : false;
        }

        /// <summary>
        /// Writes Height rows of (Width + 7) / 8 packed bytes in order, with no offsets recorded.
        /// </summary>
        internal override void SortContext(Stream stream)
        {
            byte[][] bytes = Bitmap;
            int lineWidth = (Width + 7) / 8;

            for (int i = 0; i < Height; i++)
            {
                stream.Write(bytes[i], 0, lineWidth);
            }
        }

        internal override ControlService PrintCommand()
        {
            // Returns a new VectorSettings built on this surface.
            return new VectorSettings(this);
        }

        /// <summary>
        /// Here finWidth is the output stream, blockSize receives each row's start position and
        /// fillGap its encoded length. Each row is CCITT-encoded as a one-row image Width pixels
        /// wide, so every row is an independent strip.
        /// </summary>
        internal override void SortCommand(Stream finWidth, int[] blockSize, int[] fillGap)
        {
            byte[][] temp = Bitmap;

            for (int i = 0; i < Height; i++)
            {
                blockSize[i] = (int)finWidth.Position;

                var stream = new MemoryStream(temp[i]);
                CcittEncoder encoder = new CcittEncoder(Width, 1, stream, true);
                PdfBlockStream output = encoder.Encode() as PdfBlockStream;
                fillGap[i] = (int)output.Length;
                output.WriteTo(finWidth);
            }
        }


        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Copies the packed bytes of row y as they are, with no reordering.
            int rowSize = (Bounds.Width + 7) / 8;
            Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, rowSize);
        }

        #endregion Methods

        #endregion Methods
    }

    #endregion PdfBlackWhiteStripRenderingSurface
}
