/*
 * Gray-with-alpha surface in a single byte array, two bytes per pixel with gray first and alpha
 * second, rows stored one after another. Colors become gray as the average of red, green and blue,
 * and every operation steps through the array two bytes at a time. HideSolution writes the bytes
 * out unchanged.
 */
using System;
using System.IO;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace SeldaZo
{
    internal class XmlFileSerializer : PdfByteRenderingSurface
    {
        internal XmlFileSerializer(int width, int height) : this(0, 0, width, height)
        {
            // Only this constructor sets hasAlphaChannel here; the others leave it as the base
            // class has it.
            hasAlphaChannel = true;
        }

        internal XmlFileSerializer()
        {
            CleanServer(0, 0, 0, 0);
        }

        internal XmlFileSerializer(int x, int y, int width, int height)
        {
            CleanServer(x, y, width, height);
        }

        internal override void CleanServer(int x, int y, int width, int height)
        {
            // Replaces the buffer with width × height × 2 zeroed bytes, dropping any earlier pixel
            // data.
            bitmap = new byte[width*height*2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;

            Bounds = new BoundingBox(x, y, x + width,
                y + height);
        }

        internal override void ConnectVector(int count)
        {
            keywordsHandle = new DriveConverter[count];
            for (int i = 0; i < count; i++)
            {
                keywordsHandle[i] = new DriveConverter(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            var red = (byte) ((argb >> 16) & 0xff);
            var green = (byte) ((argb >> 8) & 0xff);
            var blue = (byte) (argb & 0xff);

            var gray = (byte) ((red + green + blue)/3);
            int i = 0;

            // Stops after Width × Height pixels, each taking a gray byte followed by an alpha
            // byte.
            while (i < (Width*Height*2))
            {
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = gray;
                }

                i += 2;
            }
        }

        internal override void ShowIcon()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height,
            bool copyData)
        {
            var surface = new XmlFileSerializer(x, y, width, height);

            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    // The source offset is the pixel index relative to this surface's origin times
                    // 2; the rectangle must lie inside these bounds.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + row)*Width + (x - Bounds.X1))*2,
                        surface.bitmap,
                        row*width*2, width*2);
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            var gray = (byte) ((r + g + b)/3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        internal override void HideSolution(System.IO.Stream stream)
        {
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool OpenStream(int width, int height)
        {
            // Allows reuse when the buffer holds at least width × height pixels.
            return width*height*2 <= bitmap.Length;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Same scaling as the strip surface, (255 + a × alpha) >> 8, e.g. alpha 128 on 255
                // gives 128.
                bitmap[i + 1] = (byte) ((255 + bitmap[i + 1]*alpha) >> 8);
            }
        }
    }
}
