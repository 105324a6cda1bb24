/*
 * Stores a gray surface as one flat byte array with two bytes per pixel, gray then alpha, row
 * after row. Every constructor ends in AllocatePartition, which sizes the buffer and sets Bounds.
 * The copy, clear, alpha and write methods all step through that same two-byte layout. Colour
 * input is turned into gray by averaging red, green and blue.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.Drawing.Imaging;
using MivaFen.Core.Filters;
using System.IO;
using MivaFen.Core.Cos;
using System.ComponentModel;  

namespace MivaFen.Render.Win
{
    internal class ClientFactory : PdfByteRenderingSurface
    {
        internal ClientFactory(int width, int height)
            : this(0, 0, width, height)
        {
            hasAlphaChannel = true;
        }

        internal ClientFactory() 
        {
            AllocatePartition(0, 0, 0, 0); 
        }

        internal ClientFactory(int x, int y, int width, int height)
        {
            AllocatePartition(x, y, width, height);          
        } 

        internal override void AllocatePartition(int x, int y, int width, int height)
        {
            // Two bytes per pixel, so a 10x4 partition gets 80 bytes, with gray at even indexes
            // and alpha at odd ones.
            bitmap = new byte[width * height * 2];           
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void OpenRegistry(int count)
        {
            wrapperMap = new ActionSet[count];
            for (int i = 0; i < count; i++)
            {
                wrapperMap[i] = new ActionSet(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xFF);
            byte green = (byte)((argb >> 8) & 0xFF);
            byte blue = (byte)(argb & 0xFF);
             
            byte gray = (byte)((red + green + blue) / 3);

            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Only pixels whose alpha byte is nonzero take the new gray, so pixels with zero
                // alpha keep their old value.
                if (bitmap[i + 1] != 0)
                    bitmap[i] = gray;
            }
        }

        internal override void BatchBuildDatabase()
        { 
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            var surface = new ClientFactory(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Row i of the request starts (y - Y1 + i) rows and (x - X1) pixels into this
                    // buffer, with Width as the row stride, and the result is doubled for the
                    // two-byte stride; for example, with Bounds at (10,20), Width 100, x 12 and y
                    // 25, row 0 starts at (5*100+2)*2 = 1004.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            byte gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        internal override void OrderEditor(Stream stream)
        {
            // This writes Width * Height * 2 bytes, the whole interleaved buffer.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool IncreaseSelection(int width, int height)
        {
            // True when the current buffer already has room for width*height two-byte pixels.
            return width * height * 2 <= bitmap.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales each alpha by alpha/256 with a bias of 255; for example, 200 with alpha
                // 128 gives (255+25600)>>8 = 100, and 255 with 255 stays 255.
                bitmap[i + 1] = (byte)((255 + (bitmap[i + 1] * alpha)) >> 8); 
            }
        }
    }
}
