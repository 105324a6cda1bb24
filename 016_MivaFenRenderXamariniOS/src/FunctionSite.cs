/*
 * Keeps a surface's pixels in a byte array with four bytes per pixel, ordered A, R, G, B.
 * ExitGroup sets the array's size and position, and every constructor calls it. ConvertFromRgba
 * rotates pixels that arrive as R, G, B, A into that order. PrintControl and
 * ReadProcessedImageLine rotate them back to R, G, B, A as rows go out. CreateCompatibleSurface
 * builds another surface of the same kind and can copy a rectangle of pixels into it.
 * ChangeResource swaps in another array, and OrderForm checks whether the current one is large
 * enough.
 */
using System;
using CoreGraphics;
using System.IO;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class FunctionSite : PdfByteRenderingSurface
    {
        #region Internal Constructors

        /// <summary>
        /// Gives a surface nodeInitialized wide and nextData high, with its corner at (0, 0).
        /// </summary>
        internal FunctionSite(int nodeInitialized, int nextData)
            : this(0, 0, nodeInitialized, nextData)
        {
        }

        internal FunctionSite()
        {
            ExitGroup(0, 0, 0, 0);
        }

        internal FunctionSite(int nodeInitialized, int nextData, int childId, int sessionLength)
        {
            ExitGroup(nodeInitialized, nextData, childId, sessionLength);
        }

        #endregion //Internal Constructors

        #region Internal Methods

        /// <summary>
        /// Replaces the array with a zeroed one of childId × sessionLength × 4 bytes and sets
        /// Bounds from the given corner plus that size; (10, 5, 3, 2) gives 24 bytes and bounds
        /// (10,5)-(13,7).
        /// </summary>
        internal override void ExitGroup(int nodeInitialized, int nextData, int childId, int sessionLength)
        {
            hasAlphaChannel = true;
            bitmap = new byte[childId * sessionLength * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(nodeInitialized, nextData, nodeInitialized + childId, nextData + sessionLength);
        }

        /// <summary>
        /// Creates nodeInitialized new ServerAttribute objects, each given this surface.
        /// </summary>
        internal override void BuildFile(int nodeInitialized)
        {
            syncObjectSet = new ServerAttribute[nodeInitialized];

            for (int a = 0; a < nodeInitialized; a++)
            {
                syncObjectSet[a] = new ServerAttribute(this);
            }
        }

        public override void ConvertFromRgba()
        {
            //rgba
            byte temp;

            // Rotates each pixel one byte to the right, so 10,20,30,200 (R,G,B,A) becomes
            // 200,10,20,30 (A,R,G,B).
            for (int a = 0; a < bitmap.Length; a += 4)
            {
                temp = bitmap[a + 3];
                bitmap[a + 3] = bitmap[a + 2];
                bitmap[a + 2] = bitmap[a + 1];
                bitmap[a + 1] = bitmap[a];
                bitmap[a] = temp;
            }

            if (FreeAddin)
            {
                byte g, b, r;
                int temp2;

                for (int a = 0; a < bitmap.Length; a += 4)
                {
                    r = bitmap[a];

                    // After the rotation, r holds alpha. Opaque pixels are left unchanged, fully
                    // transparent ones become opaque white, and the rest are blended over white.
                    if (r < 255)
                    {
                        if (r == 0)
                        {
                            bitmap[a] = bitmap[a + 1] = bitmap[a + 2] = bitmap[a + 3] = 255;
                        }
                        else
                        {
                            g = bitmap[a + 1];
                            b = bitmap[a + 2];
                            temp = bitmap[a + 3];
                            // Each colour byte c becomes (r·c + (256 − r)·255) >> 8, and alpha
                            // becomes 255; with r = 128 and c = 0 that gives 32640 >> 8 = 127.
                            temp2 = (256 - r) * 255;
                            g = (byte)((r * g + temp2) >> 8);
                            b = (byte)((r * b + temp2) >> 8);
                            temp = (byte)((r * temp + temp2) >> 8);

                            bitmap[a] = 255;
                            bitmap[a + 1] = g;
                            bitmap[a + 2] = b;
                            bitmap[a + 3] = temp;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            FunctionSite createCompatibleSurface = new FunctionSite(x, y, width, height);

            if (copyData)
            {
                for (int a = 0; a < height; a++)
                {
                    // The source offset is counted from this surface's corner, so the rectangle
                    // must lie inside Bounds; with Bounds at (0,0), Width 100, x 10, y 5, row 0
                    // starts at (5·100 + 10)·4 = 2040.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + a) * Width + (x - Bounds.X1)) * 4, createCompatibleSurface.bitmap, a * width * 4, width * 4);
                }
            }

            return createCompatibleSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes the four arguments into bytes 0 to 3 of every pixel in the order given,
            // without reordering.
            for (int a2 = 0; a2 < bitmap.Length; a2 += 4)
            {
                bitmap[a2] = r;
                bitmap[a2 + 1] = g;
                bitmap[a2 + 2] = b;
                bitmap[a2 + 3] = a;
            }
        }

        internal override void PrintControl(Stream nodeInitialized)
        {
            int temp = 0;
            // One Width × 4 buffer is reused for every row, so the stream receives Height rows one
            // after another.
            byte[] buffer = new byte[4 * Width];

            int temp2;
            for (int a = 0; a < Height; a++)
            {
                temp = 4 * a * Width;

                for (temp2 = 0; temp2 < Width; temp2++)
                {
                    // Reorders A,R,G,B back to R,G,B,A before the row is written.
                    buffer[4 * temp2] = bitmap[temp + 1];
                    buffer[4 * temp2 + 1] = bitmap[temp + 2];
                    buffer[4 * temp2 + 2] = bitmap[temp + 3];
                    buffer[4 * temp2 + 3] = bitmap[temp];
                    temp += 4;
                }

                nodeInitialized.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool OrderForm(int nodeInitialized, int nextData)
        {
            // True when width × height × 4 bytes fit in the current array; for example, 10 × 10
            // needs 400.
            return nodeInitialized * nextData * 4 <= bitmap.Length;
        }

        internal override void ChangeResource(object nodeInitialized)
        {
            // The cast throws if the object is not a byte array; Bounds stays unchanged.
            bitmap = (byte[])nodeInitialized;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int tempCount = Bounds.Width * 4;
            // Row y is counted from the start of the array, not from Bounds.Y1; each copied pixel
            // is then rotated one byte left, from A,R,G,B to R,G,B,A.
            Buffer.BlockCopy(Bitmap, y * tempCount, buffer, offset, tempCount);

            byte temp;

            for (int a = offset; a < tempCount + offset; a += 4)
            {
                temp = buffer[a];
                buffer[a] = buffer[a + 1];
                buffer[a + 1] = buffer[a + 2];
                buffer[a + 2] = buffer[a + 3];
                buffer[a + 3] = temp;
            }
        }

        #endregion //Internal Methods
    }
}
