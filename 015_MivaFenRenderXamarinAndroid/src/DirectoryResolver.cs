/*
 * Holds a 32-bit image as one byte array with four bytes per pixel, stored alpha, red, green,
 * blue, and rows of generatorSet pixels laid end to end. Every public pixel and span method
 * converts between that stored order and red, green, blue, alpha order in the caller's arrays.
 * UnregisterDevice and the OptionsManager readers created here export pixels in that same red,
 * green, blue, alpha order. Pixel and span methods take coordinates relative to the array's first
 * pixel, while CreateCompatibleSurface measures from Bounds.
 */
using System;


using System.ComponentModel;

using System.IO;

using MivaFen.Graphics;

using MivaFen.Rendering;

using MivaFen.Rendering.Core;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DirectoryResolver : PdfByteRenderingSurface
    {

        internal DirectoryResolver(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal DirectoryResolver()
        {
            DisableAddin(0, 0, 0, 0);
        }

        internal DirectoryResolver(int x, int y, int width, int height)
        {
            DisableAddin(x, y, width, height);
        }


        /// <summary>
        /// Stores the size and allocates a new zero-filled array of width × height × 4 bytes,
        /// dropping any earlier pixel data. Bounds then spans from x to x + width and from y to y +
        /// height.
        /// </summary>
        internal override void DisableAddin(int x, int y, int width, int height)
        {
            this.hasAlphaChannel=true;
            this.generatorSet=width;
            this.outputAvailable=height;
            this.bitmap=new byte[width * height * 4];
            this.channelCount=4;
            this.colorSpace=new PdfRgbColorSpace();
            this.type=PdfRenderingSurfaceType.ArgbByte;
            this.Bounds=new BoundingBox(x, y, x + generatorSet, y + outputAvailable);
        }


        /// <summary>
        /// The returned surface has zero width, height and bounds but shares this surface's array
        /// rather than a copy, so writes through either change both.
        /// </summary>
        internal override PdfRenderingSurface BatchBuildDatabase()
        {
            DirectoryResolver cs=new DirectoryResolver(0, 0);
            cs.bitmap=bitmap;
            return cs;
        }


        /// <summary>
        /// Rotates each pixel's four bytes right by one: bytes held as red, green, blue, alpha come
        /// out as alpha, red, green, blue, the stored order the other methods expect.
        /// </summary>
        internal override void QuoteDialog()
        {
            byte db;

            for (int i=0; i < bitmap.Length; i+=4)
            {
                db=bitmap[i + 3];
                bitmap[i + 3]=bitmap[i + 2];
                bitmap[i + 2]=bitmap[i + 1];
                bitmap[i + 1]=bitmap[i];
                bitmap[i]=db;
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            DirectoryResolver cs=new DirectoryResolver(x, y, width, height);

            if (copyData)
            {
                for (int i=0; i < height; i++)
                {
                    // x and y are in the same coordinates as Bounds, so the source row offset
                    // subtracts Bounds.X1 and Bounds.Y1. With Bounds at (10, 20), width 100, and a
                    // request at (15, 25), row 0 starts at pixel 5 × 100 + 5, byte 2020.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * generatorSet + (x - Bounds.X1)) * 4, cs.bitmap, i * width * 4, width * 4);
                }
            }

            return cs;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Alpha goes into byte 0 to match the stored order, followed by red, green and blue.
            for (int i=0; i < bitmap.Length; i+=4)
            {
                bitmap[i]=a;
                bitmap[i + 1]=r;
                bitmap[i + 2]=g;
                bitmap[i + 3]=b;
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // The color array receives red, green, blue, alpha, taken from stored bytes 1, 2, 3
            // and 0. The return value is channelCount, which DisableAddin sets to 4.
            int offset=4 * (y * generatorSet + x);

            color[colorOffset]=bitmap[offset + 1];
            color[colorOffset + 1]=bitmap[offset + 2];
            color[colorOffset + 2]=bitmap[offset + 3];
            color[colorOffset + 3]=bitmap[offset];

            return channelCount;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Inverse of GetPixel: the caller's alpha at colorOffset + 3 goes to stored byte 0.
            int offset=4 * (y * generatorSet + x);

            bitmap[offset]=color[colorOffset + 3];
            bitmap[offset + 1]=color[colorOffset];
            bitmap[offset + 2]=color[colorOffset + 1];
            bitmap[offset + 3]=color[colorOffset + 2];
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // Copies width consecutive pixels of row y starting at x, reordering each one as
            // GetPixel does.
            int offset=4 * (y * generatorSet + x);

            for (int i=0; i < width; i++)
            {
                span[spanOffset]=bitmap[offset + 1];
                span[spanOffset + 1]=bitmap[offset + 2];
                span[spanOffset + 2]=bitmap[offset + 3];
                span[spanOffset + 3]=bitmap[offset];

                spanOffset+=4;
                offset+=4;
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int offset=4 * (y * generatorSet + x);

            // Writes width pixels from the span, reordering each one the inverse way to GetSpan.
            while (width-- > 0)
            {
                bitmap[offset]=span[spanOffset + 3];
                bitmap[offset + 1]=span[spanOffset];
                bitmap[offset + 2]=span[spanOffset + 1];
                bitmap[offset + 3]=span[spanOffset + 2];

                spanOffset+=4;
                offset+=4;
            }
        }


        /// <summary>
        /// One row buffer of width × 4 bytes is reused for every row, and each row is written to
        /// the stream as soon as it is converted.
        /// </summary>
        internal override void UnregisterDevice(Stream stream)
        {
            int delta=0;

            byte[] buffer=new byte[4 * generatorSet];

            for (int y=0; y < outputAvailable; y++)
            {
                delta=4 * y * generatorSet;

                for (int x=0; x < generatorSet; x++)
                {
                    buffer[4 * x]=bitmap[delta + 1];
                    buffer[4 * x + 1]=bitmap[delta + 2];
                    buffer[4 * x + 2]=bitmap[delta + 3];
                    buffer[4 * x + 3]=bitmap[delta];

                    delta+=4;
                }

                stream.Write(buffer, 0, buffer.Length);
            }
        }


        internal override PluginInvoker RemoveProcess()
        {
            return new OptionsManager(this);
        }


        internal override PartitionToken QuoteXmlFile()
        {
            return new OptionsManager(this);
        }


        internal override bool ReduceDirectory(int width, int height)
        {
            // True when the current array already holds width × height pixels; for example, 10 ×
            // 10 needs 400 bytes, and a larger array also passes.
            return width * height * 4 <= bitmap.Length;
        }


        /// <summary>
        /// Replaces the pixel array with the given object, which must be a byte array for the cast
        /// to succeed; width, height and Bounds stay as they were.
        /// </summary>
        internal override void DetachAspect(object data)
        {
            bitmap=(byte[])data;
        }
    }

}
