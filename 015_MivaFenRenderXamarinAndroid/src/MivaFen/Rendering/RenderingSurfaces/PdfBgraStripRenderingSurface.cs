/*
 * Holds a four-channel bitmap as one array per row: four bytes per pixel when T is byte, and one
 * packed int per pixel otherwise. AttachDatabase reorders each pixel in place and, when
 * SplitTeltanex is set, blends partly transparent pixels onto white and makes them opaque.
 * SortCommand writes reordered copies of rows to a stream, and ReadProcessedImageLine writes them
 * to a caller's buffer. Clear, SearchView and CreateCompatibleSurface follow the same layout
 * rules, and copied rectangles are indexed relative to Bounds.X1 and Bounds.Y1.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    #region PdfBgraStripRenderingSurface<T>

    public class PdfBgraStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
    {
        #region Constructors


        public PdfBgraStripRenderingSurface(int width, int height) : this(0, 0, width, height)
        {

        }

        public PdfBgraStripRenderingSurface() : this(0, 0, 0, 0)
        {

        }

        internal PdfBgraStripRenderingSurface(int width, int height, int channelCount, int offest) : this(null, width, height, channelCount, offest)
        {

        }        

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfBgraStripRenderingSurface(T[][] bitmap, int width, int height, int channelCount, int offest) : base(bitmap, width, height, channelCount, offest)
        {
            if (typeof(T) == typeof(byte))
            {
                type = PdfRenderingSurfaceType.BgraByte;
                pixelSize = 4;
            }
            else
            {
                type = PdfRenderingSurfaceType.BgraInt;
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

        #region Methods

        internal override void OpenReference(int width, int height, int channelCount, int offset)
        {
            base.OpenReference(width, height, channelCount, offset);
        }

        #region Public Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Byte pixels receive r, g, b, a in that byte order. Int pixels get the packed value
            // 0xAARRGGBB, which is negative when a ≥ 128 because a fills the sign byte.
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
            byte temp;
            byte[][] bitmap;
            byte red, green, blue;
            int value;
            byte[] line;
            int i;
            int mul;
            byte[] line2;
            int j;
            if (typeof(T) == typeof(byte))
            {
                bitmap = (Bitmap as byte[][]);

                // With SplitTeltanex, byte 3 is read into blue and used as alpha. Alpha 255 only
                // swaps bytes 0 and 2, and alpha 0 sets all four bytes to 255. Any other alpha
                // blends each colour byte with white as (alpha·c + (256 − alpha)·255) >> 8, stores
                // the results with bytes 0 and 2 swapped and sets byte 3 to 255.
                if (SplitTeltanex)
                {
                    for (value = 0; value < bitmap.Length; value++)
                    {
                        line = bitmap[value];
                        for (i = 0; i < line.Length; i += 4)
                        {
                            blue = line[i + 3];
                            if (blue < 255)
                            {
                                if (blue == 0)
                                {
                                    line[i] = line[i + 1] = line[i + 2] = line[i + 3] = 255;
                                }
                                else
                                {
                                    red = line[i];
                                    green = line[i + 1];
                                    temp = line[i + 2];
                                    // For example, alpha 64 with c = 200 gives (12800 + 192·255)
                                    // >> 8 = 61760 >> 8 = 241.
                                    mul = ((256 - blue) * 255);
                                    red = (byte)((blue * red + mul) >> 8);
                                    green = (byte)((blue * green + mul) >> 8);
                                    temp = (byte)((blue * temp + mul) >> 8);
                                    line[i] = temp;
                                    line[i + 1] = green;
                                    line[i + 2] = red;
                                    line[i + 3] = 255;
                                }
                            }
                            else
                            {
                                temp = line[i + 2];
                                line[i + 2] = line[i];
                                line[i] = temp;
                            }
                        }
                    }
                }
                else
                {
                    // Without SplitTeltanex only bytes 0 and 2 are swapped, and alpha stays in
                    // byte 3.
                    for (j = 0; j < bitmap.Length; j++)
                    {
                        line2 = bitmap[j];
                        for (int value2 = 0; value2 < line2.Length; value2 += 4)
                        {
                            temp = line2[value2 + 2];
                            line2[value2 + 2] = line2[value2];
                            line2[value2] = temp;
                        }
                    }
                }
            }
            else 
            {
                byte alpha2;
                int[][] intBitmap = (Bitmap as int[][]);

                // Int layout: each value is read as 0xAARRGGBB and rewritten with its byte order
                // reversed. With SplitTeltanex, the colours are blended with white as in the byte
                // branch, and alpha 0 gives 255 for each. The low byte, where alpha now sits, is
                // then set to 255, while alpha 255 keeps the colours unchanged.
                if (SplitTeltanex)
                {
                    for (int k = 0; k < intBitmap.Length; k++)
                    {
                        int[] intLine = intBitmap[k];

                        for (int l = 0; l < intLine.Length; l++)
                        {
                            red = (byte)((intLine[l] >> 16) & 0xFF);
                            green = (byte)((intLine[l] >> 8) & 0xFF);
                            temp = (byte)(intLine[l] & 0xFF);
                            alpha2 = (byte)(intLine[l] >> 24);

                            if (alpha2 < 255)
                            {
                                if (alpha2 == 0)
                                {
                                    temp = green = red = 255;
                                }
                                else
                                {
                                    mul = ((256 - alpha2) * 255);
                                    red = (byte)((alpha2 * red + mul) >> 8);
                                    green = (byte)((alpha2 * green + mul) >> 8);
                                    temp = (byte)((alpha2 * temp + mul) >> 8);
                                }
                            }

                            // For example, 0x80FF0000 (alpha 128, red 255) keeps red at 255 and
                            // brings green and blue to 127, and is stored as 0x7F7FFFFF.
                            intLine[l] = (temp << 24) + (green << 16) + (red << 8) + 255;
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < intBitmap.Length; k++)
                    {
                        int[] intLine = intBitmap[k];

                        for (int l = 0; l < intLine.Length; l++)
                        {
                            alpha2 = (byte)((intLine[l] >> 24) & 0xFF);
                            red = (byte)((intLine[l] >> 16) & 0xFF);
                            green = (byte)((intLine[l] >> 8) & 0xFF);
                            temp = (byte)(intLine[l] & 0xFF);
                            // This is a plain reversal: 0x11223344 becomes 0x44332211.
                            intLine[l] = (temp << 24) + (green << 16) + (red << 8) + (alpha2);
                        }
                    }
                }
            }
        }

        internal override bool SearchView(int width, int height)
        {
            var bitmap = Bitmap;
            // Checks width as width·pixelSize elements, and only against the first row.
            return bitmap.Length >= height && bitmap[0].Length >= (width * pixelSize) ? true : false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new PdfBgraStripRenderingSurface<T>(x, y, width, height);

            if (copyData == true)
            {
                if (typeof(T) == typeof(byte))
                {
                    byte[][] destination1 = Bitmap as byte[][];
                    byte[][] destination2 = surface.Bitmap as byte[][];

                    for (int j = 0; j < height; j++)
                    {
                        // Source rows are offset by Bounds.Y1 and columns by Bounds.X1. Byte
                        // surfaces copy width·4 bytes per row, and int surfaces copy width values.
                        Array.Copy(destination1[y - Bounds.Y1 + j], (x - Bounds.X1) * 4, destination2[j], 0, width * 4);
                    }
                }
                else
                {
                    int[][] tmp1 = Bitmap as int[][];
                    int[][] tmp2 = surface.Bitmap as int[][];

                    for (int j = 0; j < height; j++)
                    {
                        Array.Copy(tmp1[y - Bounds.Y1 + j], x - Bounds.X1, tmp2[j], 0, width);
                    }
                }
            }

            return surface;
        }
        /// <summary>
        /// Writes Height rows of Width·4 bytes through a reusable buffer. Each start position goes
        /// into finWidth[i] and each length into blockSize[i], and the bitmap stays unchanged.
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

                    // Byte rows have bytes 0 and 2 of each pixel swapped.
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
            else
            {
                var bitmap = (Bitmap as int[][]);

                for (int i = 0; i < Height; i++)
                {
                    // Int rows: BlockCopy copies raw memory. On a little-endian platform, the
                    // value 0xBBGGRRAA that AttachDatabase leaves lands as AA, RR, GG, BB, and the
                    // left rotation below gives RR, GG, BB, AA.
                    Buffer.BlockCopy(bitmap[i], 0, line, 0, lineSize);

                    for (int j = 0; j < line.Length; j += 4)
                    {
                        temp = line[j];
                        line[j] = line[j + 1];
                        line[j + 1] = line[j + 2];
                        line[j + 2] = line[j + 3];
                        line[j + 3] = temp;
                    }

                    finWidth[i] = (int)targetStream.Position;
                    targetStream.Write(line, 0, lineSize);
                    blockSize[i] = lineSize;
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Fills buffer from offset with row y, which is Bounds.Width·4 bytes, and applies the
            // same per-pixel reordering as SortCommand.
            int rowSize = Bounds.Width * 4;
            byte temp;

            if (typeof(T) == typeof(byte))
            {
                byte[][] bitmap = (Bitmap as byte[][]);
                Buffer.BlockCopy(bitmap[y], 0, buffer, offset, rowSize);

                for (int i = offset; i < rowSize + offset; i += 4)
                {
                    temp = buffer[i + 2];
                    buffer[i + 2] = buffer[i];
                    buffer[i] = temp;
                }
            }
            else
            {
                int[][] bitmap = (Bitmap as int[][]);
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
        }

        #endregion Methods

        #endregion Methods
    }

    #endregion PdfBgraStripRenderingSurface<T>
}
