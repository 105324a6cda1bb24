/*
 * Converts the library's path, matrix and blend-mode values into Core Graphics types, and fills
 * raw byte buffers used by raster surfaces. ToCGPath and IsAxisAlignedRectangle both walk the path
 * as a linked list from Start through Next, but they test different command numbers. Fill and
 * TileSurface write straight into byte arrays with Buffer.BlockCopy. Every method is static and
 * none of them shares state.
 */
using System;
using System.Linq;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class CoreGraphicsHelper
    {
        /// <summary>
        /// Replays each path item into a new CGPath. currentX and currentY hold the last end point
        /// because command 4 uses it as a control point. Commands outside 1 to 6 are skipped
        /// without effect.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath path)
        {
            CGPath result = new CGPath();

            float currentX = 0;
            float currentY = 0;

            GraphicPathItem item = path.Start;

            while (item != null)
            {
                switch (item.ItemCommand)
                {
                    // Command 1 starts a subpath at Points[0] and Points[1].
                    case 1:

                        currentX = (float) item.Points[0];
                        currentY = (float) item.Points[1];

                        result.MoveToPoint(currentX, currentY);

                        break;

                    case 2:

                        currentX = (float) item.Points[0];
                        currentY = (float) item.Points[1];

                        result.AddLineToPoint(currentX, currentY);

                        break;

                    // Command 3 is a full cubic with control points in Points[0..3] and its end
                    // point in Points[4..5].
                    case 3:

                        currentX = (float) item.Points[4];
                        currentY = (float) item.Points[5];

                        result.AddCurveToPoint((float) item.Points[0], (float) item.Points[1],
                            (float) item.Points[2], (float) item.Points[3],
                            (float) item.Points[4], (float) item.Points[5]);

                        break;

                    // Command 4 uses the current point as the first control point, so the call
                    // must come before currentX and currentY are updated. For example, with
                    // current point (0,0) and Points {10,0,10,10}, the controls are (0,0) and
                    // (10,0) and the curve ends at (10,10).
                    case 4:

                        result.AddCurveToPoint(currentX, currentY, (float) item.Points[0],
                            (float) item.Points[1], (float) item.Points[2],
                            (float) item.Points[3]);

                        currentX = (float) item.Points[2];
                        currentY = (float) item.Points[3];

                        break;

                    // Command 5 sets the current point to Points[2..3] first, so the curve's
                    // second control point and its end point coincide.
                    case 5:

                        currentX = (float) item.Points[2];
                        currentY = (float) item.Points[3];

                        result.AddCurveToPoint((float) item.Points[0], (float) item.Points[1],
                            (float) item.Points[2], (float) item.Points[3], currentX, currentY);

                        break;

                    case 6:

                        result.CloseSubpath();

                        break;
                }

                item = item.Next;
            }

            return result;
        }

        /// <summary>
        /// Maps M11, M12, M21, M22, TX and TY to A, B, C, D, Tx and Ty. Each value passes through
        /// float, so it keeps only single precision before being widened to nfloat.
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            return new CGAffineTransform()
            {
                A = (nfloat) (float) matrix.M11,
                B = (nfloat) (float) matrix.M12,
                C = (nfloat) (float) matrix.M21,
                D = (nfloat) (float) matrix.M22,
                Tx = (nfloat) (float) matrix.TX,
                Ty = (nfloat) (float) matrix.TY
            };
        }

        /// <summary>
        /// Returns true only when a command-0 start is followed by exactly three command-1 lines,
        /// each changing exactly one coordinate, and then the list ends or a command-5 item
        /// follows. The implied closing edge must also be axis aligned. For example, start (0,0)
        /// with lines to (10,0), (10,5) and (0,5) passes, because (0,5) differs from (0,0) only in
        /// y.
        /// </summary>
        internal static bool IsAxisAlignedRectangle(GraphicPath path)
        {
            GraphicPathItem item = path.Start;

            if (item.ItemCommand != 0)
            {
                return false;
            }

            double currentX = item.Points[0];
            double currentY = item.Points[1];

            double startX = currentX;
            double startY = currentY;

            double nextX = 0;
            double nextY = 0;

            int edgeCount = 0;

            item = item.Next;

            while (item != null)
            {
                if (item.ItemCommand != 1)
                {
                    return false;
                }

                nextX = item.Points[0];
                nextY = item.Points[1];

                // Exactly one of x and y may change on each step, so a repeated point or a
                // diagonal step returns false.
                if ((currentX == nextX && currentY != nextY) ||
                    (currentX != nextX && currentY == nextY))
                {
                    currentX = nextX;
                    currentY = nextY;
                    edgeCount++;
                }
                else
                {
                    return false;
                }

                item = item.Next;

                // Stops after the third edge, so the following item is examined only as a
                // terminator.
                if (edgeCount == 3)
                {
                    break;
                }
            }

            if (edgeCount != 3)
            {
                return false;
            }

            // After three edges, anything other than the end of the list or a command-5 item gives
            // false.
            if (item == null || item.ItemCommand == 5)
            {
                if ((currentX == startX && currentY != startY) ||
                    (currentX != startX && currentY == startY))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Sets every byte to value. The first min(32, length) bytes are written directly, then the
        /// filled prefix is copied forward in blocks that double in size. For a length of 100:
        /// bytes 0 to 31 are written, 32 bytes are copied to offset 32, and the remaining 36 bytes
        /// are copied to offset 64. An empty buffer is left untouched.
        /// </summary>
        internal static void Fill(byte[] buffer,byte value)
        {
            int blockSize = 32;

            int position = 0;
            int limit = (blockSize < buffer.Length) ? 32 : buffer.Length;

            while (position < limit)
            {
                buffer[position++] = value;
            }

            limit = buffer.Length;

            while (position < limit)
            {
                // position always equals blockSize here (32, 64, 128, and so on), so the source
                // range 0 to blockSize is already filled.
                Buffer.BlockCopy(buffer, 0, buffer, position,
                    Math.Min(blockSize, limit - position));
                position += blockSize;
                blockSize *= 2;
            }
        }

        /// <summary>
        /// Converts element by element into a new array of the same length; an empty input gives an
        /// empty array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (nfloat) values[i];
            }

            return result;
        }

        /// <summary>
        /// Fills destination with copies of tile repeated across and down. Both surfaces use 4
        /// bytes per pixel. Destination row i takes tile row i % tileHeight, copied at x = 0,
        /// tileWidth, 2*tileWidth and so on, with the last copy clipped to the destination width.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface destination,
            PdfRgbaByteRenderingSurface tile)
        {
            byte[] destinationBitmap = destination.Bitmap;
            int destinationWidth = destination.Width;
            int destinationHeight = destination.Height;

            byte[] tileBitmap = tile.Bitmap;
            int tileWidth = tile.Width;
            int tileHeight = tile.Height;

            for (int i = 0; i < destinationHeight; i++)
            {
                int x = 0;

                while (x < destinationWidth)
                {
                    // Pixel offsets are shifted left by 2 to give byte offsets, because each pixel
                    // is 4 bytes. Example: tile 3 by 2, destination width 8, row 5. The source
                    // offset is (5 % 2) * 3 * 4 = 12, and the copies land at x = 0, 3 and 6 with
                    // sizes of 12, 12 and 8 bytes.
                    Buffer.BlockCopy(tileBitmap, (i % tileHeight) * tileWidth << 2, destinationBitmap, (i * destinationWidth + x) << 2, Math.Min(tileWidth, destinationWidth - x) << 2);
                    x += tileWidth;
                }
            }
        }


        /// <summary>
        /// Maps each of the sixteen listed modes to the Core Graphics mode of the same name. Any
        /// other value returns default(CGBlendMode).
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            CGBlendMode result = default(CGBlendMode);

            switch (blendMode)
            {
                case PdfBlendMode.Normal:

                    result = CGBlendMode.Normal;

                    break;

                case PdfBlendMode.Multiply:

                    result = CGBlendMode.Multiply;
                    
                    break;

                case PdfBlendMode.Screen:

                    result = CGBlendMode.Screen;
                    
                    break;

                case PdfBlendMode.Overlay:

                    result = CGBlendMode.Overlay;
                    
                    break;

                case PdfBlendMode.Darken:

                    result = CGBlendMode.Darken;
                    
                    break;

                case PdfBlendMode.Lighten:

                    result = CGBlendMode.Lighten;
                    
                    break;

                case PdfBlendMode.ColorDodge:

                    result = CGBlendMode.ColorDodge;
                    
                    break;

                case PdfBlendMode.ColorBurn:

                    result = CGBlendMode.ColorBurn;
                    
                    break;

                case PdfBlendMode.HardLight:

                    result = CGBlendMode.HardLight;
                    
                    break;

                case PdfBlendMode.SoftLight:

                    result = CGBlendMode.SoftLight;
                    
                    break;

                case PdfBlendMode.Difference:

                    result = CGBlendMode.Difference;
                    
                    break;

                case PdfBlendMode.Exclusion:

                    result = CGBlendMode.Exclusion;
                    
                    break;

                case PdfBlendMode.Hue:

                    result = CGBlendMode.Hue;
                    
                    break;

                case PdfBlendMode.Saturation:

                    result = CGBlendMode.Saturation;
                    
                    break;

                case PdfBlendMode.Color:

                    result = CGBlendMode.Color;
                    
                    break;

                case PdfBlendMode.Luminosity:

                    result = CGBlendMode.Luminosity;
                    
                    break;
            }

            return result;
        }
    }
}
