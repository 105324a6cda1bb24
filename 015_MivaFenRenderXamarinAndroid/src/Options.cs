/*
 * ARGB surface that keeps every pixel in one flat byte array, four bytes per pixel in alpha, red,
 * green, blue order, row after row with no padding. firstHandler holds the width and currentLock
 * the height; Find sets both and allocates the array. ConvertFromRgba turns RGBA data into this
 * order and, when ExtractControl is true, blends translucent pixels over white. RemoveWindow and
 * ReadProcessedImageLine rotate the bytes back to RGBA on the way out. Row offsets everywhere are
 * computed as row times firstHandler times four.
 */
using System;
using System.ComponentModel;
using Rect = MivaFen.Rendering.Core.BoundingBox;
using MivaFen.Rendering.Core;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class Options : PdfByteRenderingSurface
    {
        #region constructors

        internal Options(int width,int height) : this(0, 0, width, height)
        {
        }

        internal Options()
        {
            // A zero-size surface gets an empty pixel array.
            Find(0, 0, 0, 0);
        }

        internal Options(int x,int y, int width, int height)
        {
            Find(x, y, width, height);
        }

        #endregion

        internal override void Find(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            firstHandler = width;
            currentLock = height;
            // No row padding, so width 3 and height 2 give 24 bytes.
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            // Bounds runs from (x, y) to (x + width, y + height), so it can sit away from the
            // origin.
            Bounds = new Rect(x, y, x + firstHandler, y + currentLock);
        }

        internal override void DisconnectNode(int count)
        {
            // Creates count ToolboxCollection objects, each bound to this surface.
            keywordsList  = new ToolboxCollection[count];
            for(int i = 0; i < count; ++i)
            {
                keywordsList[i] = new ToolboxCollection(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte temp;
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Rotates each pixel right by one byte, so R,G,B,A becomes A,R,G,B, with alpha at
                // index 0.
                temp = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = temp;
            }

            if(ExtractControl)
            {
                byte g, b, a;
                int temp2;
                byte alpha;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    alpha = bitmap[i];

                    // Fully opaque pixels are left untouched.
                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            // Fully transparent pixels become opaque white.
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            g = bitmap[i + 1];
                            b = bitmap[i + 2];
                            a = bitmap[i + 3];
                            // Blends each colour channel over white: alpha 128 and channel 0 give
                            // (128*255)>>8 = 127, and channel 255 gives 254.
                            temp2 = (256 - alpha) * 255;
                            g = (byte)((alpha * g + temp2) >> 8);
                            b = (byte)((alpha * b + temp2) >> 8);
                            a = (byte)((alpha * a + temp2) >> 8);
                            // Every blended pixel is made fully opaque.
                            bitmap[i] = 255;
                            bitmap[i + 1] = g;
                            bitmap[i + 2] = b;
                            bitmap[i + 3] = a;
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            Options compatibleSurface = new Options(x, y, width,height);

            if(copyData)
            {
                for(int j = 0; j < height; ++j)
                {
                    // The source offset counts rows and columns from the Bounds origin: with
                    // Bounds at (0,0), width 10, x=2, y=3 and j=0, the copy starts at (3*10+2)*4 =
                    // 128.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + j) * firstHandler + x - Bounds.X1) * 4, compatibleSurface.bitmap, j * width * 4, width * 4);
                }
            }

            return compatibleSurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void RemoveWindow(Stream stream)
        {
            int pos = 0;
            // A single row buffer is reused for every row; each row is rotated from A,R,G,B to
            // R,G,B,A before it is written.
            byte[] buffer = new byte[4 * firstHandler];
            for (int j = 0; j < currentLock; ++j)
            {
                pos = 4 * j * firstHandler;
                for (int i = 0; i < firstHandler; ++i)
                {
                    buffer[4 * i] = bitmap[pos + 1];
                    buffer[4 * i + 1] = bitmap[pos + 2];
                    buffer[4 * i + 2] = bitmap[pos + 3];
                    buffer[4 * i + 3] = bitmap[pos];
                    pos += 4;
                }

                stream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool GeneratePartition(int width, int height)
        {
            // Only the total byte count is compared, so a 10x10 array also accepts 20x5 or 100x1.
            return (width * height * 4 <= bitmap.Length);
        }

        internal override void QuoteDomain(object data)
        {
            // Width, height and Bounds are left unchanged, and the other methods keep indexing the
            // new array by those values.
            bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y,  byte[] buffer, int offset, int count)
        {
            // Always copies a full row of Bounds.Width*4 bytes, taking row y counted from the
            // start of the array rather than from Bounds.Y1.
            int rowByteCount = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * rowByteCount, buffer, offset, rowByteCount);
            byte temp;
            for (int i = offset; i < (rowByteCount + offset); i += 4)
            {
                // Applies the reverse rotation in place in the caller's buffer, turning A,R,G,B
                // into R,G,B,A.
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }
}
