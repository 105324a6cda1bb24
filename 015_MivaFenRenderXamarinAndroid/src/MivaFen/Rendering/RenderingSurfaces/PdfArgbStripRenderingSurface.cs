/*
 * Holds a bitmap as one array per row with four-channel pixels: four bytes per pixel when T is
 * byte, or one packed int per pixel for any other T, which is handled as int. Clear fills the
 * bitmap. AttachDatabase reorders bytes in place and, when SplitTeltanex is set, blends partly
 * transparent pixels onto white. SortCommand and ReadProcessedImageLine copy rows out with each
 * pixel's bytes reordered and leave the bitmap as it is. CreateCompatibleSurface and
 * ConvertToSoftMask build new surfaces from this one, and the copied rectangle is indexed relative
 * to Bounds.X1 and Bounds.Y1.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    #region PdfArgbStripRenderingSurface<T>

    public class PdfArgbStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
    {
        #region Constructors

        /// <summary>
        /// The origin is (0, 0). Width and height go to the third and fourth arguments of the
        /// four-int constructor, which names them channelCount and offest.
        /// </summary>
        public PdfArgbStripRenderingSurface(int width, int height) : this(0, 0, width, height)
        {

        }

        /// <summary>
        /// Creates a surface whose origin and size are all zero.
        /// </summary>
        public PdfArgbStripRenderingSurface() : this(0, 0, 0, 0)
        {

        }

        /// <summary>
        /// Passes a null bitmap, so the main constructor allocates storage through OpenReference.
        /// </summary>
        internal PdfArgbStripRenderingSurface(int width, int height, int channelCount, int offest) : this(null, width, height, channelCount, offest)
        {

        }     

        /// <summary>
        /// Picks the element layout from T: byte rows hold four bytes per pixel (pixelSize 4), and
        /// any other T is treated as int with one packed value per pixel (pixelSize 1). A supplied
        /// bitmap is kept as the storage, and only a null one makes OpenReference allocate.
        /// hasAlphaChannel and channelCount are set last, after OpenReference has run.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfArgbStripRenderingSurface(T[][] bitmap, int width, int height, int channelCount, int offest) : base(bitmap, width, height, channelCount, offest)
        {
            if (typeof(T) == typeof(byte))
            {
                type = PdfRenderingSurfaceType.ArgbByte;
                pixelSize = 4;
            }
            else
            {
                type = PdfRenderingSurfaceType.ArgbInt;
                pixelSize = 1;
            }

            if (bitmap == null)
            {
                OpenReference(width, height, channelCount, offest);
            }

            hasAlphaChannel = true;
            this.channelCount = 4;
        }

        #endregion Constructors

        #region Methods    

        internal override void OpenReference(int width, int height, int channelCount, int offset)
        {
            base.OpenReference(width, height, channelCount, offset);
        }
        #region Methods    
        #region Public Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Byte rows get r, g, b, a written in that order into each 4-byte pixel. The loop
            // writes up to index i + 3, so every row length must be a multiple of 4.
            if (typeof(T) == typeof(byte))
            {
                foreach (byte[] line in (Bitmap as byte[][]))
                {
                    for (int i = 0; i < line.Length; i += 4)
                    {
                        line[i] = r;
                        line[i + 1] = g;
                        line[i + 2] = b;
                        line[i + 3] = a;
                    }
                }
            }
            else
            {
                // Packs the value as 0xAARRGGBB. The shift puts a in the sign byte, so a ≥ 128
                // gives a negative int with the same bit pattern; for example, a = 255 and r = g =
                // b = 0 gives 0xFF000000.
                int color = (a << 24) + (r << 16) + (g << 8) + b;

                foreach (int[] line in (Bitmap as int[][]))
                {
                    for (int i = 0; i < line.Length; i++)
                    {
                        line[i] = color;
                    }
                }
            }
        }

        #endregion Public Methods
        #endregion Methods    

        #region Methods

        internal override void AttachDatabase()
        {
            // Byte layout: each 4-byte pixel is rotated right by one byte, so (p0, p1, p2, p3)
            // becomes (p3, p0, p1, p2). A pixel that Clear wrote as r, g, b, a becomes a, r, g, b.
            if (typeof(T) == typeof(byte))
            {
                byte temp;
                byte[][] bitmap = (Bitmap as byte[][]);

                for (int i = 0; i < bitmap.Length; i++)
                {
                    byte[] line = bitmap[i];

                    for (int j = 0; j < line.Length; j += 4)
                    {
                        temp = line[j + 3];
                        line[j + 3] = line[j + 2];
                        line[j + 2] = line[j + 1];
                        line[j + 1] = line[j];
                        line[j] = temp;
                    }
                }

                // The second pass reads the first byte, which after the rotation holds the former
                // last byte, into blue and uses it as alpha. It blends the pixel onto white as c'
                // = (alpha·c + (256 − alpha)·255) >> 8. Alpha 255 leaves the pixel untouched, and
                // alpha 0 sets all four bytes to 255.
                if (SplitTeltanex)
                {
                    byte red, green, blue;
                    int mul;

                    for (int i = 0; i < bitmap.Length; i++)
                    {
                        byte[] line = bitmap[i];

                        for (int j = 0; j < line.Length; j += 4)
                        {
                            blue = line[j];

                            if (blue < 255)
                            {
                                if (blue == 0)
                                {
                                    line[j] = line[j + 1] = line[j + 2] = line[j + 3] = 255;
                                }
                                else
                                {
                                    red = line[j + 1];
                                    green = line[j + 2];
                                    temp = line[j + 3];
                                    // For example, alpha 128 with c = 0 gives (0 + 128·255) >> 8 =
                                    // 127, and c = 255 gives (32640 + 32640) >> 8 = 255. The two
                                    // weights sum to 256, so the result never exceeds a byte.
                                    mul = ((256 - blue) * 255);
                                    red = (byte)((blue * red + mul) >> 8);
                                    green = (byte)((blue * green + mul) >> 8);
                                    temp = (byte)((blue * temp + mul) >> 8);
                                    // The pixel becomes opaque: the first byte is 255 and the
                                    // three blended bytes keep their rotated positions.
                                    line[j] = 255;
                                    line[j + 1] = red;
                                    line[j + 2] = green;
                                    line[j + 3] = temp;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Int layout: values stay packed as 0xAARRGGBB and are never reordered. Only the
                // SplitTeltanex blend applies, reading alpha from the top byte; without that flag
                // an int bitmap is left untouched.
                if (SplitTeltanex)
                {
                    byte red, green, blue, temp;
                    int mul;

                    foreach (int[] line in (Bitmap as int[][]))
                    {
                        for (int i = 0; i < line.Length; i++)
                        {
                            blue = (byte)(line[i] >> 24);

                            if (blue < 255)
                            {
                                if (blue == 0)
                                {
                                    // -16777216 is 0xFF000000: alpha forced to 255 and every
                                    // colour bit set, giving opaque white.
                                    line[i] = -16777216 + 0x00FFFFFF;
                                }
                                else
                                {
                                    red = (byte)(line[i] >> 16);
                                    green = (byte)(line[i] >> 8);
                                    temp = (byte)(line[i]);
                                    mul = ((256 - blue) * 255);
                                    red = (byte)((blue * red + mul) >> 8);
                                    green = (byte)((blue * green + mul) >> 8);
                                    temp = (byte)((blue * temp + mul) >> 8);
                                    // Uses the same opaque top byte as the blue == 0 case, with
                                    // the three blended channels in bits 16–23, 8–15 and 0–7.
                                    line[i] = -16777216 + (red << 16) + (green << 8) + temp;
                                }
                            }
                        }
                    }
                }
            }
        }

        internal override bool SearchView(int width, int height)
        {
            var bitmap = Bitmap;
            // pixelSize turns width into array elements: 4 bytes or 1 int per pixel. Only the row
            // count and the first row's length are checked, so all rows are taken to be equally
            // long.
            return bitmap.Length >= height && bitmap[0].Length >= (width * pixelSize) ? true : false;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // Goes through the four-int constructor with origin (x, y), so the new surface gets
            // its own storage from OpenReference.
            var surface = new PdfArgbStripRenderingSurface<T>(x, y, width, height);

            if (copyData == true)
            {
                if (typeof(T) == typeof(byte))
                {
                    byte[][] destination1 = Bitmap as byte[][];
                    byte[][] destination2 = surface.Bitmap as byte[][];

                    for (int j = 0; j < height; j++)
                    {
                        // Source rows and columns are relative to this surface's Bounds origin.
                        // For example, with Bounds.X1 = 10 and Bounds.Y1 = 20, a request at x =
                        // 12, y = 25 has row j = 0 read source row 5 from byte (12 − 10)·4 = 8,
                        // and each row copies width·4 bytes.
                        Array.Copy(destination1[y - Bounds.Y1 + j], (x - Bounds.X1) * 4, destination2[j], 0, width * 4);
                    }
                }
                else
                {
                    int[][] tmp1 = Bitmap as int[][];
                    int[][] tmp2 = surface.Bitmap as int[][];

                    for (int j = 0; j < height; j++)
                    {
                        // Uses the same mapping, counted in ints at one per pixel.
                        Array.Copy(tmp1[y - Bounds.Y1 + j], x - Bounds.X1, tmp2[j], 0, width);
                    }
                }
            }

            return surface;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
        {
            // Only the packed-int layout is supported; a byte surface throws
            // NotSupportedException.
            if (typeof(T) == typeof(Int32))
            {
                // The mask has the same position and size as this surface, with one byte per
                // pixel.
                var mask = new PdfGray8StripRenderingSurface(X, Y, Width, Height);
                Byte[][] maskBitmap = mask.Bitmap;
                Int32[][] srcBitmap = Bitmap as Int32[][];

                if (luminosity)
                {
                    for (int j = 0; j < Height; j++)
                    {
                        for (int k = 0; k < Width; k++)
                        {
                            // Luminosity here is the integer mean of the three colour bytes, and
                            // the top byte is ignored. For example, 0x00FF8000 gives (255 + 128 +
                            // 0) / 3 = 127.
                            maskBitmap[j][k] = (byte)((((srcBitmap[j][k] >> 16) & 0xFF) + ((srcBitmap[j][k] >> 8) & 0xFF) + (srcBitmap[j][k] & 0xFF)) / 3);
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < Height; j++)
                    {
                        for (int k = 0; k < Width; k++)
                        {
                            // The alpha mask takes the top byte of each value, the one Clear fills
                            // from a.
                            maskBitmap[j][k] = (byte)((srcBitmap[j][k] >> 24) & 0xFF );
                        }
                    }
                }

                return mask;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Writes Height rows of Width·4 bytes to targetStream. Each row's start position goes into
        /// finWidth[i] and its length into blockSize[i], so both arrays need at least Height
        /// entries. Rows pass through the reusable line buffer, so the bitmap stays unchanged.
        /// </summary>
        internal override void SortCommand(System.IO.Stream targetStream, int[] finWidth, int[] blockSize)
        {
            int lineSize = Width * 4;
            byte temp;
            byte[] line = new byte[lineSize];

            if (typeof(T) == typeof(byte))
            {
                var bitmap = (Bitmap as byte[][]);

                for (int i = 0; i < Height; i++)
                {
                    Buffer.BlockCopy(bitmap[i], 0, line, 0, lineSize);

                    // Rotates each pixel left by one byte, (p0, p1, p2, p3) to (p1, p2, p3, p0),
                    // which reverses the rotation in AttachDatabase.
                    for (int j = 0; j < lineSize; j += 4)
                    {
                        temp = line[j];
                        line[j] = line[j + 1];
                        line[j + 1] = line[j + 2];
                        line[j + 2] = line[j + 3];
                        line[j + 3] = temp;
                    }

                    // The stream position is cast to int, so offsets must fit in an int.
                    finWidth[i] = (int)targetStream.Position;
                    targetStream.Write(line, 0, lineSize);
                    blockSize[i] = lineSize;
                }
            }
            else
            {
                var bitmap = (Bitmap as int[][]);

                for (int i = 0; i < Height; i++)
                {
                    // BlockCopy copies raw int memory. On a little-endian platform a value
                    // 0xAARRGGBB lands as bytes BB, GG, RR, AA, and swapping bytes 0 and 2 turns
                    // that into RR, GG, BB, AA.
                    Buffer.BlockCopy(bitmap[i], 0, line, 0, lineSize);

                    for (int j = 0; j < line.Length; j += 4)
                    {
                        temp = line[j + 2];
                        line[j + 2] = line[j];
                        line[j] = temp;
                    }

                    finWidth[i] = (int)targetStream.Position;
                    targetStream.Write(line, 0, lineSize);
                    blockSize[i] = lineSize;
                }
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Fills buffer from offset with row y, which is Bounds.Width·4 bytes, and applies the
            // same per-pixel reordering as SortCommand. The buffer needs that many bytes of room
            // past offset.
            int rowSize = Bounds.Width * 4;
            byte temp;

            if (typeof(T) == typeof(byte))
            {
                byte[][] bitmap = (Bitmap as byte[][]);
                Buffer.BlockCopy(bitmap[y], 0, buffer, offset, rowSize);

                for (int i = offset; i < rowSize + offset; i += 4)
                {
                    temp = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = buffer[i + 2];
                    buffer[i + 2] = buffer[i + 3];
                    buffer[i + 3] = temp;
                }
            }
            else
            {
                int[][] bitmap = (Bitmap as int[][]);
                Buffer.BlockCopy(bitmap[y], 0, buffer, offset, rowSize);

                for (int i = offset; i < rowSize + offset; i += 4)
                {
                    temp = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = temp;
                }
            }
        }

        #endregion Methods

        #endregion Methods
    }

    #endregion PdfArgbStripRenderingSurface<T>
}
