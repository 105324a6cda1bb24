/*
 * A 32-bit-per-pixel surface backed by one row-major int array, with versionSet as the row stride
 * and Bounds giving the surface's position. Every constructor goes through LoadConnection, which
 * records width and height, keeps or allocates the array and sets the bounds. ResolvePartition
 * rewrites pixels in place, either flattening them over white or reversing their byte order, and
 * OrderEmulator and ReadProcessedImageLine turn the array into bytes.
 */
using System;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class PartitionAttribute : PdfIntRenderingSurface
    {
        internal PartitionAttribute(int width, int height)
            : this(0, 0, width, height)
        {
            
        }

        internal PartitionAttribute()
        {
            
            this.ShowDatabase(0, 0, 0, 0);
        }

        internal PartitionAttribute(int x, int y, int width, int height)
        {
            
            this.ShowDatabase(x, y, width, height);
        }

        internal PartitionAttribute(int[] data, int x, int y, int width, int height)
        {

            this.LoadConnection(data, x, y, width, height);
        }

        internal override void ShowDatabase(int x, int y, int width, int height)
        {
            this.LoadConnection(null, x, y, width, height);
        }

        internal void LoadConnection(int[] data, int x, int y, int width, int height)
        {
            
            hasAlphaChannel = true;
            this.versionSet = width;
            logInitialized = height;
            // A supplied array is kept by reference, not copied, and its length is not compared
            // with width * height.
            this.bitmap = data;
            if (data == null)
            {
                this.bitmap = new int[width * height];
            }

            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraInt;
            // A surface at (10, 20) of size 100 x 50 gets bounds (10, 20)-(110, 70).
            this.Bounds = new BoundingBox(x, y, x + this.versionSet, y + logInitialized);
        }

        internal override void ResolvePartition()
        {
            byte a, b, c, d;
            // With the flag set, pixels are made fully opaque by compositing over white; otherwise
            // only the byte order is reversed.
            if (DetachServer)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    a = (byte)((bitmap[i] >> 16) & 0xFF);
                    b = (byte)((bitmap[i] >> 8) & 0xFF);
                    c = (byte)(bitmap[i] & 0xFF);
                    d = (byte)(bitmap[i] >> 24);
                    if (d < 255)
                    {
                        if (d == 0)
                        {                            
                            c = 0xFF;
                            b = 0xFF;
                            a = 0xFF;
                        }
                        else
                        {
                            // Blends toward white in 8-bit fixed point: alpha 128 and red 0 give
                            // (128 * 0 + 128 * 255) >> 8 = 127.
                            int x = (256 - d) * 255;
                            a = (byte)((((d * a) + x) >> 8));
                            b = (byte)((((d * b) + x) >> 8));
                            c = (byte)((((d * c) + x) >> 8));
                        }
                    }      
                
                    // Channels are written back in reverse order with alpha 255 in the lowest
                    // byte: the value from bits 16-23 moves to bits 8-15 and the one from bits 0-7
                    // to the top byte.
                    bitmap[i] = ((int)c << 24) + ((int)b << 16) + ((int)a << 8) + (int)255;
                }
            }
            else
            {
                for(int i = 0; i < bitmap.Length; i++)
                {
                    
                    d = (byte)((bitmap[i] >> 24 & 0xFF));
                    a = (byte)((bitmap[i] >> 16) & 0xFF);
                    b = (byte)((bitmap[i] >> 8) & 0xFF);
                    c = (byte)(bitmap[i] & 0xFF);                

                    bitmap[i] = ((int)c << 24) + ((int)b << 16) + ((int)a << 8) + (int)d;
                }
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PartitionAttribute memorySurface = new PartitionAttribute(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets are relative to this surface's bounds: bounds at (10, 20), stride
                    // 100 and a request at (15, 25) start copying at index 5 * 100 + 5 = 505.
                    Array.Copy(bitmap, (y - Bounds.Y1 + i) * versionSet + (x - Bounds.X1), memorySurface.bitmap, i * width, width);
                }
            }
            return memorySurface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {            
            int color = (a << 24) + (r << 16) + (g << 8) + b;
            for(int k = 0; k < bitmap.Length; k++)
            {
                bitmap[k] = color;
            }
        }

        internal override void OrderEmulator(Stream stream)
        {
            // Works in blocks of at most 8192 pixels, which fill the 32768-byte buffer; 20000
            // pixels go out as 8192, 8192 and 3616, and an empty array writes nothing.
            int BLOCK = Math.Min(8192, bitmap.Length);
            int bitmapLength = bitmap.Length;
            int offset = 0;
            int k = 0;

            byte[] buffer = new byte[32768];
            while (bitmapLength > 0)
            {
                k = 0;
                for (int i = 0; i < BLOCK; i++)
                {
                    // Bytes are taken from bits 8-15, 16-23, 24-31, then 0-7, which after
                    // ResolvePartition's reordering gives red, green, blue, alpha.
                    buffer[4 * k] = (byte)((bitmap[offset] >> 8) & 0xFF);
                    buffer[4 * k + 1] = (byte)((bitmap[offset] >> 16) & 0xFF);
                    buffer[4 * k + 2] = (byte)((bitmap[offset] >> 24) & 0xFF);
                    buffer[4 * k + 3] = (byte)((bitmap[offset]) & 0xFF);
                    offset++;
                    k++;
                }
                stream.Write(buffer, 0, k * 4);
                bitmapLength -= BLOCK;
                BLOCK = Math.Min(8192, bitmapLength);
            }
        }

        internal override bool OrderDatabase(int width, int height)
        {
            return (width * height <= bitmap.Length);
        }

        internal override void ToggleMemory(object data)
        {
            bitmap = (int[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width = Bounds.Width * 4;
            // Copies Bounds.Width pixels from row y counted from the start of the array, not from
            // Bounds.Y1, then rotates each pixel's four bytes left by one so the first byte moves
            // to the end.
            Buffer.BlockCopy(Bitmap, y * width , buffer, offset, width);
            byte x;
            for (int i = offset; i < width+offset; i+=4)
            {
                x = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = x;
            }
        }
    }
}
