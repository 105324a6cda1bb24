/*
 * A rendering surface that holds one packed 32-bit pixel per int, with width in
 * userDataInitialized, height in nextData and Bounds placed at a given origin. QuoteBookmark sets
 * this geometry and is reached from each constructor, either directly or through DisableIcon.
 * DeleteSolution reorders each pixel's bytes, first compositing over white when CheckBookmark is
 * set. DeployClient and ReadProcessedImageLine then emit the ints in other byte orders,
 * CreateCompatibleSurface copies out sub-surfaces and Clear fills the surface.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.ComponentModel;
using System.IO;
namespace MivaFen.Render.Win
{
    class ConditionTable : PdfIntRenderingSurface
    {
        internal ConditionTable(int userDataCount, int previousUserData) : this(0, 0, userDataCount, previousUserData)
        {
        }

        internal ConditionTable() : base()
        {
            DisableIcon(0, 0, 0, 0);
        }

        internal ConditionTable(int userDataCount, int previousUserData, int propStoreID, int optionsPosition) : base()
        {
            DisableIcon(userDataCount, previousUserData, propStoreID, optionsPosition);
        }

        internal ConditionTable(int[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler) : base()
        {
            QuoteBookmark(userDataCount, previousUserData, propStoreID, optionsPosition, firstHandler);
        }

        internal override void DisableIcon(int userDataCount, int previousUserData, int propStoreID, int optionsPosition)
        {
            QuoteBookmark(null, userDataCount, previousUserData, propStoreID, optionsPosition);
        }

        internal void QuoteBookmark(int[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, int firstHandler)
        {
            hasAlphaChannel = true;
            userDataInitialized = optionsPosition;
            nextData = firstHandler;
            bitmap = userDataCount;
            // Without a supplied array, a zeroed width*height buffer is allocated; a supplied
            // array is used as given.
            if (userDataCount == null)
            {
                bitmap = new int[optionsPosition * firstHandler];
            }
            channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(previousUserData, propStoreID, previousUserData + userDataInitialized, propStoreID + nextData);
        }

        internal override void DeleteSolution ()
        {
            byte a, r, g, b, u;
            if (CheckBookmark)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    // Input layout: red in the low byte, then green and blue, with alpha in the
                    // top byte.
                    b = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    r = (byte)(bitmap[i] & 0xFF);
                    a = (byte)(bitmap[i] >> 24);
                    if (a < 255)
                    {
                        // Zero alpha is handled separately because u = 256 - a would not fit in a
                        // byte. Otherwise the pixel is mixed with white, e.g. a = 128, r = 0 gives
                        // (0 + 255*128) >> 8 = 127.
                        if (a == 0)
                            b = g = r = 0xFF;
                        else
                        {
                            u = (byte)(256 - a);
                            r = (byte)(((a * r) + (255 * u)) >> 8);
                            g = (byte)(((a * g) + (255 * u)) >> 8);
                            b = (byte)(((a * b) + (255 * u)) >> 8);
                        }
                    }
                    // Output layout: red in the top byte, then green and blue, with opaque alpha
                    // in the low byte.
                    bitmap[i] = (r << 24) + (g << 16) + (b << 8) + 0xFF;
                }
            }
            else
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 24) & 0xFF);
                    b = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    r = (byte)(bitmap[i] & 0xFF);
                    bitmap[i] = (r << 24) + (g << 16) + (b << 8) + a;
                }
            }


        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ConditionTable result = new ConditionTable(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // x and y are in the same coordinates as Bounds, so each source row starts at
                    // ((y - Y1) + i) * width + (x - X1); with Bounds at 0,0, width 100, x = 10 and
                    // y = 5, row 0 starts at index 510.
                    Array.Copy(bitmap, (((y - Bounds.Y1) + i) * userDataInitialized) + (x - Bounds.X1), result.bitmap, i * width, width);
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear (byte r, byte g, byte b, byte a)
        {
            int color = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        internal override void DeployClient (Stream userDataCount)
        {
            // Writes at most 8192 pixels per chunk through one reused 32 KB buffer, with the last
            // chunk holding the remainder; an empty bitmap writes nothing. Each int goes out as
            // bits 8-15, then 16-23, then 24-31, then 0-7.
            int count = Math.Min(8192, bitmap.Length);
            int passedCount = bitmap.Length;
            int i = 0;
            int cstart = 0;
            byte[] tempBytes = new byte[count * 4];
            while (passedCount > 0)
            {
                cstart = 0;
                for (int dp = 0; dp < count; dp++)
                {
                    tempBytes[cstart] = (byte)((bitmap[i] >> 8) & 0xff);
                    tempBytes[cstart + 1] = (byte)((bitmap[i] >> 16) & 0xff);
                    tempBytes[cstart + 2] = (byte)((bitmap[i] >> 24) & 0xff);
                    tempBytes[cstart + 3] = (byte)((bitmap[i]) & 0xff);
                    i++;
                    cstart += 4;
                }

                userDataCount.Write(tempBytes, 0, cstart);

                passedCount -= count;
                count = Math.Min(8192, passedCount);
            }
        }

        //check availability for the requirement of width and height 
        internal override bool JoinAspect(int userDataCount, int previousUserData)
        {
            // True when the existing array can hold width*height pixels, so that it can be reused.
            return userDataCount * previousUserData <= bitmap.Length;
        }

        internal override void EnableLine(object userDataCount)
        {
            bitmap = (int[])userDataCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine (int y, byte[] buffer, int offset, int count)
        {
            // y is a zero-based row, and each row is Bounds.Width ints long. BlockCopy takes the
            // ints' memory bytes, low byte first on a little-endian machine, and the loop rotates
            // each group of four left by one. A pixel in DeleteSolution's output layout therefore
            // comes out as blue, green, red, alpha.
            int linesize = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * linesize, buffer, offset, linesize);
            byte t;
            for (int i = offset; i < linesize + offset; i += 4)
            {
                t = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = t;
            }
        }
    }
}
