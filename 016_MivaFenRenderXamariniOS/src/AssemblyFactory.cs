/*
 * A rendering surface that keeps its pixels in one byte array, four bytes per pixel and row after
 * row, with width in outputHeader and height in messageMap. Every constructor ends in SavePackage,
 * which sizes the array and the bounds. The other members read, convert, copy or write that same
 * array. ConvertFromRgba moves byte 3 of each pixel to byte 0. JoinEmulator and
 * ReadProcessedImageLine move byte 0 back to byte 3 as they hand rows out.
 */
using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class AssemblyFactory : PdfByteRenderingSurface
    {
        internal AssemblyFactory(int uriCount, int pathToken)
            : this(0, 0, uriCount, pathToken)
        {
        }

        /// <summary>
        /// Builds an empty surface: zero width and height give a zero-length array and bounds at
        /// the origin.
        /// </summary>
        internal AssemblyFactory()
        {
            SavePackage(0, 0, 0, 0);
        }

        internal AssemblyFactory(int uriCount, int pathToken, int filterLength,
            int variableToken)
        {
            SavePackage(uriCount, pathToken, filterLength, variableToken);
        }

        /// <summary>
        /// Stores the size before allocating because the array length and the bounds both come from
        /// outputHeader and messageMap; a 10 by 3 surface at (5, 7) gets 120 bytes and bounds from
        /// (5, 7) to (15, 10).
        /// </summary>
        internal override void SavePackage(int uriCount, int pathToken, int filterLength, int variableToken)
        {
            hasAlphaChannel = true;
            outputHeader = filterLength;
            messageMap = variableToken;

            bitmap = new byte[filterLength*variableToken*4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;

            Bounds = new BoundingBox(uriCount, pathToken, uriCount + outputHeader, pathToken + messageMap);
        }

        /// <summary>
        /// Makes uriCount fresh ConditionScope objects, each tied to this surface, and replaces any
        /// earlier array.
        /// </summary>
        internal override void BatchBuildCondition(int uriCount)
        {
            captionCollection = new ConditionScope[uriCount];

            for (var i = 0; i < uriCount; i++)
                captionCollection[i] = new ConditionScope(this);
        }

        public override void ConvertFromRgba()
        {
            // Rotates each pixel right by one byte, so R, G, B, A becomes A, R, G, B.
            for (var i = 0; i < bitmap.Length; i += 4)
            {
                var a = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = a;
            }

            // When ToggleSelection is set, every pixel that is not fully opaque is blended onto
            // white and made opaque.
            if (ToggleSelection)

            {
                byte r, g, b, a;
                var z = 0;

                while (z < bitmap.Length)
                {
                    a = bitmap[z];
                    if (a < 255)
                        if (a == 0)
                            bitmap[z] = bitmap[z + 1] = bitmap[z + 2] = bitmap[z + 3] = 0xFF;
                        else
                        {
                            r = bitmap[z + 1];
                            g = bitmap[z + 2];
                            b = bitmap[z + 3];

                            const int x = 256;
                            // White gets the weight (256 - a) times 255 and the sum is shifted by
                            // 8, so a = 128 and r = 0 give (0 + 32640) >> 8 = 127.
                            int y = (x - a)*0xFF;
                            r = (byte) ((a*r + y) >> 8);
                            g = (byte) ((a*g + y) >> 8);
                            b = (byte) ((a*b + y) >> 8);

                            bitmap[z] = 0xFF;
                            bitmap[z + 1] = r;
                            bitmap[z + 2] = g;
                            bitmap[z + 3] = b;
                        }

                    z += 4;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The new surface gets its own array sized width by height, and its bounds start at
            // (x, y).
            var data = new AssemblyFactory(x, y, width, height);

            if (copyData)
            {
                // Copies one row at a time because source rows are outputHeader pixels wide; with
                // bounds at (0, 0), width 100 and a request at x = 10, y = 5, row 0 starts at byte
                // (5 * 100 + 10) * 4 = 2040. The region must lie inside this surface's bounds, or
                // Array.Copy throws.
                for (var i = 0; i < height; i++)
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i)*outputHeader + (x - Bounds.X1))*4, data.bitmap, i*width*4,
                        width*4);
            }

            return data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b, a into bytes 0 to 3 of each pixel exactly as given, with no
            // reordering.
            for (var i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void JoinEmulator(Stream uriCount)
        {
            var pRow = 0;
            // One row buffer is reused for all rows, so the stream receives messageMap writes of 4
            // * outputHeader bytes each.
            var buffer = new byte[4*outputHeader];

            for (var j = 0; j < messageMap; j++)
            {
                pRow = 4*j*outputHeader;

                for (var i = 0; i < outputHeader; i++)
                {
                    // Moves byte 0 to the end of each pixel, so the A, R, G, B order left by
                    // ConvertFromRgba goes out as R, G, B, A.
                    buffer[4*i] = bitmap[pRow + 1];
                    buffer[4*i + 1] = bitmap[pRow + 2];
                    buffer[4*i + 2] = bitmap[pRow + 3];
                    buffer[4*i + 3] = bitmap[pRow];
                    pRow += 4;
                }

                uriCount.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool ProcessConfig(int uriCount, int pathToken)
        {
            // Compares the byte count for uriCount by pathToken pixels with the current array
            // length, and returns false when the array is smaller.
            int requestProperty = uriCount*pathToken*4;
            return requestProperty <= bitmap.Length;
        }

        internal override void SplitSolution(object uriCount)
        {
            // Replaces the pixel array with the given object, which must be a byte[] or the cast
            // throws; its length is not checked against the stored size.
            bitmap = (byte[]) uriCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineWidth = Bounds.Width*4;
            // Copies one whole row of Bounds.Width pixels starting at row y; count is not used, so
            // buffer needs room for 4 * Bounds.Width bytes after offset.
            Buffer.BlockCopy(Bitmap, y*lineWidth, buffer, offset, lineWidth);

            byte a;

            // Rotates each copied pixel left by one byte, the reverse of ConvertFromRgba, so A, R,
            // G, B becomes R, G, B, A.
            for (int i = offset; i < lineWidth + offset; i += 4)
            {
                a = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = a;
            }
        }
    }
}
