/*
 * Holds a 32-bit ARGB image in one flat byte array, in row-major order, with 4 bytes per pixel and
 * a row stride of Width * 4. ConvertFromRgba reorders RGBA input into this layout and can
 * composite it onto white. ClearClient and ReadProcessedImageLine turn the pixels back into RGBA
 * order on output. CreateCompatibleSurface copies a sub-rectangle, using Width as the source
 * stride.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System.ComponentModel;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class GroupResolver : PdfByteRenderingSurface
    {
        internal GroupResolver(int width, int height) : this(0, 0, width, height)
        {
        }

        internal GroupResolver() : base()
        {
            BatchBuildVector(0, 0, 0, 0);
        }

        internal GroupResolver(int x, int y, int width, int height) : base()
        {
            BatchBuildVector(x, y, width, height);
        }

        internal override void BatchBuildVector(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            // A 0 x 0 surface gets an empty array, so every loop over bitmap does nothing.
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }

        internal override void JoinToolbar(int height)
        {
            NodeProvider[] result = new MenuEditor[height];
            childPath = result;

            for (int i = 0; i < height; i++)
            {
                childPath[i] = new MenuEditor(this);
            }
        }

        public override void ConvertFromRgba()
        {
            // from RGBA to ARGB
            byte a;
            // Rotates each pixel's bytes from [R,G,B,A] to [A,R,G,B].
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                a = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i + 0];
                bitmap[i + 0] = a;
            }

            // blend onto white
            if (PublishTemplate)
            {
                byte r, g, b;
                int c;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    a = bitmap[i];
                    // Fully opaque pixels stay as they are, and fully transparent ones become
                    // opaque white.
                    if (a == 255)
                    {
                        continue;
                    }

                    if (a == 0)
                    {
                        bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        continue;
                    }

                    r = bitmap[i + 1];
                    g = bitmap[i + 2];
                    b = bitmap[i + 3];
                    // Blends the pixel toward white by its alpha. For a=128: r=0 gives (0 + 32640)
                    // >> 8 = 127, and r=255 gives (32640 + 32640) >> 8 = 255.
                    c = (256 - a) * 255;

                    r = (byte)((a * r + c) >> 8);
                    g = (byte)((a * g + c) >> 8);
                    b = (byte)((a * b + c) >> 8);

                    bitmap[i] = 255;
                    bitmap[i + 1] = r;
                    bitmap[i + 2] = g;
                    bitmap[i + 3] = b;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            GroupResolver result = new GroupResolver(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Source byte offset is ((row within this surface) * Width + column) * 4. With
                    // the origin at (0,0), Width 100, x=10 and y=5, row 0 starts at (500 + 10) * 4
                    // = 2040.
                    System.Array.Copy(bitmap, (((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
                }
            }

            return result;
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

        internal override void ClearClient(System.IO.Stream syncObjectCollection)
        {
            int offset = 0;
            // One row buffer is reused for every row, so the stream receives Height writes of 4 *
            // Width bytes each.
            byte[] buffer = new byte[4 * Width];

            for (int y = 0; y < Height; y++)
            {
                offset = 4 * y * Width;
                for (int x = 0; x < Width; x++)
                {
                    // Writes the pixel as R,G,B,A, taking A from byte 0 of the stored pixel.
                    buffer[4 * x] = bitmap[offset + 1];
                    buffer[4 * x + 1] = bitmap[offset + 2];
                    buffer[4 * x + 2] = bitmap[offset + 3];
                    buffer[4 * x + 3] = bitmap[offset + 0];
                    offset += 4;
                }

                syncObjectCollection.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool DeployToolbar(int width, int height)
        {
            // Only the total byte count is compared; the current width and height are ignored.
            return width * height * 4 <= bitmap.Length;
        }

        internal override void PublishProject(object data)
        {
            // Replaces the pixel buffer outright. The cast throws when data is not a byte array.
            bitmap = (byte[])data;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int dw = Bounds.Width * 4;
            // Copies one full row of Bounds.Width * 4 bytes, with y counted from the first row of
            // the buffer.
            System.Buffer.BlockCopy(Bitmap, y * dw, buffer, offset, dw);

            // argb to rgba
            byte b;
            // Reverses the rotation in ConvertFromRgba, turning [A,R,G,B] back into [R,G,B,A] in
            // place in the caller's buffer.
            for (int i = offset; i < dw + offset; i += 4)
            {
                b = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = b;
            }
        }
    }
}
