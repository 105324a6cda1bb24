/*
 * A pixel surface whose rows are stored as a jagged array T[][] in lineAvailable, with lockMap as
 * the partition giving its bounds. Methods choose between two layouts by checking T at run time.
 * Byte surfaces keep three bytes per pixel, and int surfaces keep one packed value per pixel with
 * red in bits 16-23, green in 8-15 and blue in 0-7. Subclasses must set categorySet, the number of
 * elements per pixel, before BuildBitmap allocates rows.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    public abstract class DiskSet<T> : FormAttribute where T : struct
    {
        protected int categorySet;
        protected object lineAvailable;

        public DiskSet(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public DiskSet()
            : this(0, 0, 0, 0)
        {
        }

        internal DiskSet(int width, int height, int stride, int elementsPerPixel)
            : this((T[][])null, width, height, stride, elementsPerPixel)
        {
        }

        internal DiskSet(T[][] elements, int width, int height, int stride, int elementsPerPixel)
        {
            // The first two arguments are the origin and the last two are added to them. The
            // public constructors pass (0, 0, w, h), which gives a partition from (0,0) to (w,h).
            this.lockMap = new PartitionAttribute(width, height, width + stride, height + elementsPerPixel);
            // May be null. This constructor does not allocate rows.
            this.lineAvailable = elements;
        }

        internal override void ShowConnection(int length)
        {
            // Casting through object lets generic code test its closed type at run time. Byte
            // surfaces get RGBA strip renderers, and every other T is treated as DiskSet<int>.
            var byteSet = (object)this as DiskSet<byte>;
            if (byteSet != null)
            {
                this.messageCollection = new StripRgbaSurfaceRenderer[length];
                for (int i = 0; i < length; i += 1)
                {
                    this.messageCollection[i] = new StripRgbaSurfaceRenderer(byteSet);
                }
            }
            else
            {
                this.messageCollection = new StripArgbSurfaceRenderer[length];
                for (int i = 0; i < length; i += 1)
                {
                    this.messageCollection[i] = new StripArgbSurfaceRenderer((object)this as DiskSet<int>);
                }
            }
        }

        public T[][] TestOutline
        {
            get
            {
                return this.lineAvailable as T[][];
            }
        }

        internal override void BuildBitmap(int i, int j, int width, int height)
        {
            this.lockMap = new PartitionAttribute(i, j, i + width, j + height);
            // Allocates one array per row, each width * categorySet long. With categorySet 3, a
            // 4x2 region gives two rows of 12 elements.
            var elements = new T[height][];
            for (int k = 0; k < height; k += 1)
            {
                elements[k] = new T[width * this.categorySet];
            }

            this.lineAvailable = elements;
        }

        public override void FreeView(byte value)
        {
            // value + 1 gives a factor from 1 to 256. Each channel becomes (128 + c * factor) >>
            // 8, where the 128 rounds to nearest. With value 255 a channel is unchanged; with
            // value 127 and c = 200, the result is (128 + 25600) >> 8 = 100.
            int source = value + 1;
            if (typeof(T) == typeof(byte))
            {
                var elements = this.lineAvailable as byte[][];
                // The byte layout is walked at three bytes per pixel over SaveDevice rows and
                // SelectIcon columns.
                for (int i = 0; i < this.SaveDevice; i += 1)
                {
                    for (int j = 0; j < this.SelectIcon; j += 1)
                    {
                        elements[i][j * 3 + 0] = (byte)(128 + elements[i][j * 3 + 0] * source >> 8);
                        elements[i][j * 3 + 1] = (byte)(128 + elements[i][j * 3 + 1] * source >> 8);
                        elements[i][j * 3 + 2] = (byte)(128 + elements[i][j * 3 + 2] * source >> 8);
                    }
                }
            }
            else
            {
                var elements = this.lineAvailable as int[][];
                for (int i = 0; i < this.SaveDevice; i += 1)
                {
                    for (int j = 0; j < this.SelectIcon; j += 1)
                    {
                        byte r = (byte)((elements[i][j] & 16711680) >> 16);
                        byte g = (byte)((elements[i][j] & 65280) >> 8);
                        byte b = (byte)((elements[i][j] & 255) >> 0);

                        r = (byte)(128 + r * source >> 8);
                        g = (byte)(128 + g * source >> 8);
                        b = (byte)(128 + b * source >> 8);

                        // Repacks the scaled channels, with the top byte set to zero.
                        elements[i][j] = (r << 16) + (g << 8) + (b << 0) + (0 << 24);
                    }
                }
            }
        }

        internal override MenuItemTable FreeActivator(int i, int j, int width, int height)
        {
            return new PaneDesigner(i, j, width, height);
        }

        internal override FormAttribute ExtractTemplate(int i, int j, int width, int height)
        {
            return new ImageManager<int>(i, j, width, height);
        }

        internal override int OpenQueue()
        {
            return 24;
        }

        internal override void DetachVector(Stream stream)
        {
            if (typeof(T) == typeof(byte))
            {
                var elements = this.lineAvailable as byte[][];
                for (int i = 0; i < this.SaveDevice; i += 1)
                {
                    stream.Write(elements[i], 0, elements[i].Length);
                }
            }
            else
            {
                var elements = this.lineAvailable as int[][];
                // One buffer of 4 bytes per pixel is reused for every row. BlockCopy copies the
                // ints' raw memory, so the byte order follows the machine's.
                var buffer = new byte[this.SelectIcon * 4];
                for (int i = 0; i < this.SaveDevice; i += 1)
                {
                    Buffer.BlockCopy(elements[i], 0, buffer, 0, buffer.Length);
                    stream.Write(buffer, 0, buffer.Length);
                }
            }
        }
    }
}
