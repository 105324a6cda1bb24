/*
 * Supplies pixel surfaces and streams for a PDF renderer, and runs page rendering across worker
 * threads. VectorType keeps four bytes per pixel in place and converts RGBA input to alpha-first
 * order, then back to RGBA when rows are read or written out. ClientEditor keeps grey-and-alpha
 * pairs in one flat array, and ResourceResolver keeps the same pairs in one array per row.
 * NodeLoader, PackageQueue and AssemblyResolver form a read-only, seekable stream chain over a
 * black-and-white surface's packed bytes. ToolboxType splits a page's area into one tile per
 * worker and sends one AssemblyFactory node, whose count is decremented atomically, to every
 * worker, while StoreStack parses a page on a background thread, records any failure, posts a
 * ParseComplete node and signals its event.
 */
using System;

namespace MivaFen.Render.Uwp
{
    internal class ClientHelper
    {
        /// <summary>
        /// Writes wrapperCollection into pathInitialized consecutive bytes of keywordsSet, starting
        /// at handlerInstance. A count of zero or less writes nothing. A range running past the
        /// array end throws IndexOutOfRangeException after the bytes before it have been written.
        /// </summary>
        internal static void SaveAddin(byte[] keywordsSet, int handlerInstance, byte wrapperCollection, int pathInitialized)
        {
            for (int Source = 0; Source < pathInitialized; Source++)
            {
                keywordsSet[handlerInstance + Source] = wrapperCollection;
            }
        }
    }

    /// <summary>
    /// Surface with four bytes per pixel in one flat array, rows of Width pixels stored one after
    /// another. Once ConvertFromRgba has run, byte 0 of each pixel is alpha, followed by red, green
    /// and blue.
    /// </summary>
    internal class VectorType : MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
    {
        /// <summary>
        /// Places the surface at origin 0,0.
        /// </summary>
        internal VectorType(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Builds an empty surface: a zero-length pixel array with bounds collapsed to the origin.
        /// </summary>
        internal VectorType()
        {
            CloneFunction(0, 0, 0, 0);
        }

        internal VectorType(int left, int top, int width, int height)
        {
            CloneFunction(left, top, width, height);
        }

        /// <summary>
        /// Allocates width * height * 4 zeroed bytes and sets bounds from left/top to
        /// left+width/top+height. For left 10, top 20, width 100 and height 50, the array holds
        /// 20000 bytes and the bounds are (10, 20) to (110, 70). Any previous pixel array is
        /// dropped, not copied.
        /// </summary>
        internal override void CloneFunction(int left, int top, int width, int height)
        {
            hasAlphaChannel = true;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.ArgbByte;
            Bounds = new MivaFen.Rendering.Core.BoundingBox(left, top, left + width, top + height);
        }

        /// <summary>
        /// Fills messageList with size new ConnectionOptions objects, each bound to this surface;
        /// size 0 leaves an empty array.
        /// </summary>
        internal override void FindXmlFile(int size)
        {
            messageList = new ConnectionOptions[size];
            for (int i = 0; i < size; i++)
            {
                messageList[i] = new ConnectionOptions(this);
            }
        }

        public override void ConvertFromRgba()
        {
            byte temp;
            // Rotates each pixel's bytes one place right, so R,G,B,A becomes A,R,G,B. Reading i +
            // 3 in the last group needs the array length to be a multiple of four.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                temp = bitmap[i + 3];
                bitmap[i + 3] = bitmap[i + 2];
                bitmap[i + 2] = bitmap[i + 1];
                bitmap[i + 1] = bitmap[i];
                bitmap[i] = temp;
            }

            // When set, every pixel that is not fully opaque is blended onto white and made
            // opaque; pixels with alpha 255 are left untouched.
            if (DeployPackage)
            {
                byte red, green, blue, alpha;
                int value;
                for (int i = 0; i < bitmap.Length; i += 4)
                {
                    alpha = bitmap[i];
                    if (alpha < 255)
                    {
                        if (alpha == 0)
                        {
                            // Fully transparent pixels become opaque white.
                            bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
                        }
                        else
                        {
                            red = bitmap[i + 1];
                            green = bitmap[i + 2];
                            blue = bitmap[i + 3];

                            // (256 - alpha) * 255 is white's share, and the sum is divided by 256
                            // with a shift. For alpha 128, red 0 gives (0 + 32640) >> 8 = 127 and
                            // red 255 gives 65280 >> 8 = 255. The largest possible sum is 65280,
                            // so results always fit in a byte.
                            value = (256 - alpha) * 255;
                            red = (byte)((alpha * red + value) >> 8);
                            green = (byte)((alpha * green + value) >> 8);
                            blue = (byte)((alpha * blue + value) >> 8);

                            bitmap[i] = 255;
                            bitmap[i + 1] = red;
                            bitmap[i + 2] = green;
                            bitmap[i + 3] = blue;
                        }
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The new surface's bounds start at the requested absolute x, y, so it shares this
            // surface's coordinate space.
            VectorType surface = new VectorType(x, y, width, height);

            if (copyData)
            {
                // Copies one row at a time, turning absolute coordinates into offsets into this
                // array. With Bounds.X1 10, Bounds.Y1 20 and Width 100, a request at x 15, y 25
                // reads row 0 from byte (5 * 100 + 5) * 4 = 2020. The region must lie inside this
                // surface, or Array.Copy throws ArgumentException.
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap,
                        ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4,
                        surface.bitmap, i * width * 4, width * 4);
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes the four arguments into bytes 0 to 3 of every pixel exactly as given, with no
            // reordering.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        internal override void DisconnectMenuItem(System.IO.Stream stream)
        {
            int index = 0;
            // One reusable buffer holds a single row, so extra memory stays at 4 * Width bytes
            // whatever the height.
            byte[] buffer = new byte[4 * Width];

            int j;
            for (int i = 0; i < Height; i++)
            {
                index = 4 * i * Width;

                for (j = 0; j < Width; j++)
                {
                    // Reorders each stored A,R,G,B pixel to R,G,B,A before it is written.
                    buffer[4 * j] = bitmap[index + 1];
                    buffer[4 * j + 1] = bitmap[index + 2];
                    buffer[4 * j + 2] = bitmap[index + 3];
                    buffer[4 * j + 3] = bitmap[index    ];
                    index += 4;
                }

                // Writes each row as soon as it is filled, giving Height writes of 4 * Width bytes
                // each.
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        internal override bool DeleteVector(int width, int height)
        {
            // True when width by height pixels fit in the current array without reallocating; for
            // example, 10 by 10 needs 400 bytes.
            return width * height * 4 <= bitmap.Length;
        }

        internal override void ViewActivator(object buffer)
        {
            // Takes the given array as the pixel store and leaves Bounds unchanged; anything other
            // than a byte array throws InvalidCastException. Its size must match the bounds for
            // the other methods to stay in range.
            bitmap = (byte[])buffer;
        }

        /// <summary>
        /// Reads processed image line.
        /// </summary>
        /// <param name="y">Y coordinate of image line.</param>
        /// <param name="buffer">Target buffer that will be filled with image data.</param>
        /// <param name="offset">Offset within target buffer.</param>
        /// <param name="count">Target buffer size.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Row length in bytes. y is a row index into the array, so row 0 is the first stored
            // row whatever Bounds.Y1 is. The whole row is copied regardless of count, so the
            // target needs num bytes from offset.
            int num = Bounds.Width * 4;
            Buffer.BlockCopy(Bitmap, y * num, buffer, offset, num);
            byte temp;
            // Rotates each copied pixel one place left, A,R,G,B to R,G,B,A, in the target buffer
            // only; the surface itself is unchanged.
            for (int i = offset; i < num + offset; i += 4)
            {
                temp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = temp;
            }
        }
    }

    /// <summary>
    /// Grey surface with two bytes per pixel in one flat array, grey first and alpha second.
    /// </summary>
    internal class ClientEditor : MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface
    {
        /// <summary>
        /// Of this class's constructors, only this one sets hasAlphaChannel.
        /// </summary>
        internal ClientEditor(int width, int height) : this(0, 0, width, height)
        {
            hasAlphaChannel = true;
        }

        internal ClientEditor()
        {
            CloneFunction(0, 0, 0, 0);
        }

        internal ClientEditor(int left, int top, int width, int height)
        {
            CloneFunction(left, top, width, height);
        }

        internal override void CloneFunction(int left, int top, int width, int height)
        {
            // Allocates two bytes per pixel, so width 100 and height 50 take 10000 bytes. All
            // bytes start at zero, so every pixel starts black and fully transparent.
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
            Bounds = new MivaFen.Rendering.Core.BoundingBox(left, top, left + width, top + height);
        }

        internal override void FindXmlFile(int size)
        {
            // Fills messageList with size new ComponentOptions objects, each bound to this
            // surface.
            messageList = new ComponentOptions[size];
            for (int i = 0; i < size; i++)
            {
                messageList[i] = new ComponentOptions(this);
            }
        }

        /// <summary>
        /// Sets opaque pixels to the specfied color.
        /// </summary>
        /// <param name="argb">A ARGB structure representing the new color for opaque pixels.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)(argb & 0xff);
            // The grey is the integer mean of the three channels, so red 255, green 0, blue 0
            // gives 85; the alpha byte of argb is not used.
            byte gray = (byte)((red + green + blue) / 3);

            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                // Any non-zero alpha counts as opaque here, not just 255; the alpha byte itself is
                // left as it is.
                if (bitmap[i + 1] != 0)
                {
                    bitmap[i] = gray;
                }
            }
        }

        internal override void CheckGroup()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ClientEditor surface = new ClientEditor(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Same row copy as the four-byte surface, with two bytes per pixel: offset ((y
                    // - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2.
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2, surface.bitmap, i * width * 2, width * 2);
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // The colour arguments collapse to their integer mean, so (30, 60, 90) stores grey 60,
            // while a goes to the alpha byte.
            byte gray = (byte)((r + g + b) / 3);

            for (int i = 0; i < bitmap.Length; i += 2)
            {
                bitmap[i] = gray;
                bitmap[i + 1] = a;
            }
        }

        internal override void DisconnectMenuItem(System.IO.Stream stream)
        {
            // Writes Width * Height * 2 bytes, the grey and alpha pair of every pixel.
            stream.Write(bitmap, 0, Width * Height * 2);
        }

        internal override bool DeleteVector(int width, int height)
        {
            // True when the current array can hold width by height two-byte pixels.
            return width * height * 2 <= bitmap.Length;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Scales stored alpha by alpha / 256 with a bias of 255. Stored 255 with alpha 128
                // gives (255 + 32640) >> 8 = 128, and stored 255 with alpha 255 stays 255. Stored
                // 0 stays 0.
                bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
            }
        }

    }


    /// <summary>
    /// Grey-and-alpha surface stored as strips: one byte array per row, each pixel a grey byte then
    /// an alpha byte.
    /// </summary>
    internal class ResourceResolver : MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>
    {
        internal ResourceResolver(int width, int height) : this(0, 0, width, height)
        {
        }

        internal ResourceResolver() : this(0, 0, 0, 0)
        {
        }

        internal ResourceResolver(int left, int top, int width, int height) : this(null, left, top, width, height)
        {
        }

        /// <summary>
        /// Wraps data when it is given; with null, the constructor allocates fresh storage through
        /// CloneFunction.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ResourceResolver(byte[][] data, int left, int top, int width, int height)
            : base(data, left, top, width, height)
        {
            type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

            if (data == null)
            {
                CloneFunction(left, top, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void FindXmlFile(int size)
        {
            messageList = new ToolbarFactory[size];
            for (int i = 0; i < size; i++)
            {
                messageList[i] = new ToolbarFactory(this);
            }
        }

        internal override void CloneFunction(int left, int top, int width, int height)
        {
            base.CloneFunction(left, top, width, height);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes the integer mean of the colour arguments to every row's grey bytes and a to
            // every alpha byte.
            byte gray = (byte)((r + g + b) / 3);

            foreach (byte[] data in Bitmap)
            {
                for (int i = 0; i < data.Length; i += pixelSize)
                {
                    data[i] = gray;
                    data[i + 1] = a;
                }
            }
        }

        /// <summary>
        /// Sets opaque pixels to the specfied color.
        /// </summary>
        /// <param name="argb">A ARGB structure representing the new color for opaque pixels.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)(argb & 0xff);
            // Grey is the integer mean of red, green and blue; argb's top byte is not used.
            byte gray = (byte)((red + green + blue) / 3);

            for (int j = 0; j < Width * Height * 2; j += 2)
            {
                foreach (byte[] data in Bitmap)
                {
                    for (int i = 0; i < data.Length; i += pixelSize)
                    {
                        // Pixels with any non-zero alpha receive the grey, and their alpha stays
                        // unchanged.
                        if (data[i + 1] != 0)
                        {
                            data[i] = gray;
                        }
                    }
                }
            }
        }

        internal override void CheckGroup()
        {
        }

        internal override bool DeleteVector(int width, int height)
        {
            byte[][] data = Bitmap;
            // Checks the row count but only the first row's length, relying on all rows being
            // equally long. For example, width 10 needs at least 20 bytes in row 0.
            if (data.Length < height || data[0].Length < (width * pixelSize))
            {
                return false;
            }

            return true;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ResourceResolver surface = new ResourceResolver(x, y, width, height);

            if (copyData)
            {
                byte[][] data = Bitmap;
                byte[][] newData = surface.Bitmap;

                for (int i = 0; i < height; i++)
                {
                    // Rows are separate arrays, so the source row is picked by y - Bounds.Y1 + i
                    // and only the column offset (x - Bounds.X1) * 2 is computed. Each copied row
                    // lands at index 0 of the new row.
                    Array.Copy(data[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, newData[i], 0, width * 2);
                }
            }

            return surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] data in Bitmap)
            {
                for (int i = 0; i < data.Length; i += 2)
                {
                    // Same alpha scaling as the flat grey surface, (255 + stored * alpha) >> 8,
                    // applied row by row.
                    data[i + 1] = (byte)((255 + data[i + 1] * alpha) >> 8);
                }
            }
        }
    }

    /// <summary>
    /// Read-only stream over a black-and-white surface's packed bits.
    /// </summary>
    internal class AssemblyResolver : PackageQueue
    {
        internal AssemblyResolver(MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface surface) : base(surface)
        {
            // Each row is padded to whole bytes: width 10 and height 3 give ((10 + 7) / 8) * 3 = 6
            // bytes.
            length = ((surface.Width + 7) / 8) * surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 at the end of the data and for an empty surface; a return of 0 marks end
            // of stream.
            if (length == 0 || position == length)
            {
                return 0;
            }

            // Copies at most the bytes left. With length 6, position 4 and count 64, it copies 2
            // bytes and moves position to 6.
            int num = (int)Math.Min(length - position, count);
            Array.Copy(((MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteRenderingSurface)targetSurface).Bitmap, (int)position, buffer, offset, num);
            position += num;

            return num;
        }
    }

    /// <summary>
    /// Adds WriteTo, which copies from the current position to the end by calling Read.
    /// </summary>
    internal abstract class PackageQueue : NodeLoader
    {
        internal PackageQueue(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface output) : base(output)
        {
        }

        public override void WriteTo(System.IO.Stream stream)
        {
            // Uses 64 KiB chunks. Starting readed at the full buffer size makes the loop run at
            // least once.
            byte[] buffer = new byte[65536];
            int readed = buffer.Length;

            long position = Position;

            // A read shorter than the buffer ends the loop, and that final chunk, possibly of zero
            // bytes, is still written.
            while (readed == buffer.Length)
            {
                readed = Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, readed);
            }

            // Restores the position held before the copy, so WriteTo leaves the stream where it
            // found it; the setter ignores this while length is 0.
            Position = position;
        }
    }

    /// <summary>
    /// Base for read-only seekable streams over a rendering surface. A subclass such as
    /// AssemblyResolver sets length and supplies Read, advancing position itself.
    /// </summary>
    internal abstract class NodeLoader : MivaFen.Core.PdfStream
    {
        protected MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface targetSurface;
        /// <summary>
        /// length is the total readable byte count, and position is the next byte to read, counted
        /// from the start of the surface data.
        /// </summary>
        protected long length;
        protected long position;

        internal NodeLoader(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface)
        {
            targetSurface = surface;
            position = 0;
        }

        internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface AllocateCommand
        {
            get { return targetSurface; }
        }

        public override long Length
        {
            get
            {
                return length;
            }
        }

        public override long Position
        {
            get
            {
                return position;
            }
            set
            {
                // Ignored while length is 0. Otherwise, values above length are cut to length, but
                // negative values are stored unchanged, unlike in Seek.
                if (length > 0)
                {
                    position = value > length ? length : value;
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Always reports end of stream, so single bytes cannot be read through this class.
        /// </summary>
        public override int ReadByte()
        {
            return -1;
        }

        /// <summary>
        /// Writing is not supported: CanWrite is false and this call does nothing.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        public override void WriteByte(byte value)
        {
        }

        public override void SetLength(long value)
        {
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// Unlike the Position setter, Seek clamps into the range 0 to length in both directions;
        /// End adds the offset, so offset -10 gives length - 10.
        /// </summary>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case System.IO.SeekOrigin.Begin:
                    position = offset;
                    break;

                // Current moves relative to the present position; for example, offset 5 from
                // position 10 gives 15 before clamping.
                case System.IO.SeekOrigin.Current:
                    position += offset;
                    break;

                case System.IO.SeekOrigin.End:
                    position = length + offset;
                    break;
            }

            if (position < 0)
            {
                position = 0;
            }

            if (position > length)
            {
                position = length;
            }

            return position;
        }

        /// <summary>
        /// Always returns -1, like ReadByte.
        /// </summary>
        public override int Peek()
        {
            return -1;
        }
    }

    /// <summary>
    /// Routes each render command through a FormSerializer sized by the settings' render thread
    /// count.
    /// </summary>
    internal class TemplateQueue : EditorInfo
    {

        private FormSerializer serializer;

        internal TemplateQueue(MivaFen.Rendering.PdfTileRenderer surface, MivaFen.Rendering.PdfRendererSettings settings)
            : base(surface, settings)
        {
            serializer = new FormSerializer(settings.RenderThreadCount);
        }

        /// <summary>
        /// Delegates to the serializer to obtain the node for command.
        /// </summary>
        internal override MivaFen.Rendering.Core.PdfRenderNode CleanAspect(MivaFen.Rendering.Core.PdfRenderCommand command)
        {
            return serializer.OrderPane(command);
        }
    }

    /// <summary>
    /// Render node handed to several consumers, carrying a count of how many still have to release
    /// it.
    /// </summary>
    internal class AssemblyFactory : MivaFen.Rendering.Core.PdfRenderNode
    {
        FormSerializer serializer;
        int referenceCount;

        internal AssemblyFactory(MivaFen.Rendering.Core.PdfRenderCommand command, FormSerializer serializer, int referenceCount)
            : base(command)
        {
            this.serializer = serializer;
            this.referenceCount = referenceCount;
        }

        internal int OrderPane
        {
            get { return referenceCount; }
            set { referenceCount = value; }
        }

        /// <summary>
        /// Decrements atomically, so concurrent callers each see a distinct result and only the one
        /// reaching exactly 0 hands the node to the serializer. With a count of 3, the third call
        /// does it.
        /// </summary>
        internal void CloseConfig()
        {
            if (System.Threading.Interlocked.Decrement(ref referenceCount) == 0)
            {
                serializer.CloseConfig(this);
            }
        }

    }

    /// <summary>
    /// Tile renderer that fans a page out to referenceCount workers, each rendering one part of the
    /// output surface.
    /// </summary>
    internal class ToolboxType : MivaFen.Rendering.PdfTileRenderer
    {
        int startIndex;
        int referenceCount;
        TeltanexSite[] worker;
        System.Threading.ManualResetEventSlim[] resetEvents;

        /// <summary>
        /// resetEvents is shared with the caller. AddPlugin fills slots 1 to referenceCount, so the
        /// array needs at least referenceCount + 1 entries.
        /// </summary>
        internal ToolboxType(int startIndex, int referenceCount, MivaFen.Rendering.Core.IGraphicRenderer renderer, System.Threading.ManualResetEventSlim[] resetEvents)
            : base(0, referenceCount)
        {
            this.startIndex = startIndex;
            this.referenceCount = referenceCount;
            base.graphicRenderer = renderer;
            this.resetEvents = resetEvents;
        }

        internal override void AddPlugin(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface output, MivaFen.Rendering.Core.BoundingBox surfaceMapBounds,
            MivaFen.Rendering.Core.BoundingBox surfaceBounds, MivaFen.Graphics.PdfStandardRectangle rect,
            MivaFen.Rendering.PdfRendererSettings settings, int pageIndex, double dpi)
        {
            // Creates a default graphic renderer only when none was passed to the constructor.
            if (base.graphicRenderer == null)
            {
                base.graphicRenderer = new SolutionLayout(this.referenceCount, settings);
            }

            //correct surface map bounds to ignore offsets on output surface
             surfaceMapBounds.X2 = surfaceMapBounds.X2 - surfaceMapBounds.X1;
            surfaceMapBounds.Y2 = surfaceMapBounds.Y2 - surfaceMapBounds.Y1;

            // X2 and Y2 are turned into width and height before X1 and Y1 are zeroed; in the other
            // order the subtraction would use 0. For example, X bounds 100 to 400 become 0 to 300.
            surfaceMapBounds.X1 = 0;
            surfaceMapBounds.Y1 = 0;

            output.Bounds = surfaceMapBounds;

            // With one worker, the whole area is a single tile; Split is used only for two or
            // more.
            MivaFen.Rendering.Core.BoundingBox[] bounds = this.referenceCount > 1 ? surfaceMapBounds.Split(this.referenceCount) : new MivaFen.Rendering.Core.BoundingBox[] { surfaceMapBounds };

            worker = new TeltanexSite[this.referenceCount];

            for (int i = 0; i < this.referenceCount; i++)
            {
                // Each worker gets its own tile renderer, indexed i of referenceCount, and a
                // separate Clone() of the graphic renderer instead of the shared one.
                MivaFen.Rendering.PdfTileRenderer myRenderer =
                    new MivaFen.Rendering.PdfTileRenderer(i, this.referenceCount, settings.EnableRenderingCache);
                myRenderer.GraphicRenderer = graphicRenderer.Clone();

                // Every tile renderer targets the same output surface and full map bounds, limited
                // to its own tile bounds[i].
                myRenderer.AddPlugin(output, surfaceMapBounds, bounds[i], rect, settings, pageIndex, dpi);

                // Slot 0 is left to the caller. Each worker gets resetEvents[i + 1], created
                // unsignalled.
                resetEvents[i + 1] = new System.Threading.ManualResetEventSlim(false);
                worker[i] = new TeltanexSite(myRenderer, this.startIndex, settings, resetEvents[i + 1]);
                // Workers are named "Renderer 0", "Renderer 1" and so on.
                worker[i].AddMenu = "Renderer " + i.ToString();
                worker[i].AddPlugin();
            }
        }

        /// <summary>
        /// Forwards to every worker's tile renderer; AddPlugin must have run first, because worker
        /// is created there.
        /// </summary>
        internal override void ExitDockingPane()
        {
            for (int i = 0; i < referenceCount; i++)
            {
                worker[i].FormatDomain.ExitDockingPane();
            }
        }

        internal void FindXmlFile()
        {
            for (int i = 0; i < referenceCount; i++)
            {
                // Runs surface post-processing on each worker's graphic renderer, in worker order.
                worker[i].FormatDomain.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void CheckGroup(MivaFen.Rendering.Core.PdfRenderNode pageCommand, MivaFen.Rendering.PdfRendererSettings settings)
        {
            for (int i = 0; i < referenceCount; i++)
            {
                // The same node goes to every worker, so pageCommand must be an AssemblyFactory,
                // or the cast throws InvalidCastException.
                worker[i].ExitDockingPane((AssemblyFactory)pageCommand);
            }
        }

        internal System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> DisconnectQueue()
        {
            //prepare errors array
            System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> errors = new System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError>();
            // Collects one entry per worker that recorded an error; an empty list means none did.
            for (int i = 0; i < worker.Length; i++)
            {
                if (worker[i].CopyDeployment != null)
                {
                    errors.Add(worker[i].CopyDeployment);
                }
            }

            return errors;
        }
    }

    /// <summary>
    /// Runs one page parse on a dedicated background thread and reports completion through a reset
    /// event.
    /// </summary>
    internal class StoreStack
    {
        private System.Threading.Thread myThread;
        private DialogToken myEngine;
        private EditorInfo myPageCommand;
        private double myDpi;
        private System.Collections.Generic.Dictionary<string, string> myStartInfo;
        private MivaFen.Rendering.PdfRendererSettings mySettings;
        private System.Threading.ManualResetEventSlim myResetEvent;
        /// <summary>
        /// Set on the parser thread when parsing throws; otherwise it stays null.
        /// </summary>
        private MivaFen.Rendering.PdfRenderingError myError;

        internal StoreStack(DialogToken engine, EditorInfo page, double dpi, 
            MivaFen.Rendering.PdfRendererSettings settings, 
            System.Collections.Generic.Dictionary<string, string> startInfo, System.Threading.ManualResetEventSlim resetEvent)
        {
            // The thread is created here but started only by ExitDockingPane. As a background
            // thread, it does not keep the process alive.
            myThread = new System.Threading.Thread(new System.Threading.ThreadStart(AddPlugin));
            myThread.Name = "Parser";
            myThread.IsBackground = true;

            myEngine = engine;
            myPageCommand = page;
            myDpi = dpi;
            mySettings = settings;
            myStartInfo = startInfo;
            myResetEvent = resetEvent;
        }

        /// <summary>
        /// Read this only after the reset event is set, because the parser thread writes the value.
        /// </summary>
        internal MivaFen.Rendering.PdfRenderingError AddMenu
        {
            get { return myError; }
        }

        private void AddPlugin()
        {
            try
            {
                // Each scale factor multiplies myDpi by the settings' DPI over 72, so myDpi 1 and
                // DpiX 144 give 2.0.
                myEngine.ReplaceEditor(myPageCommand.SplitTreeNode, myPageCommand, myDpi * mySettings.DpiX / 72.0, myDpi * mySettings.DpiY / 72.0, mySettings, myStartInfo);
            }
            catch (MivaFen.Core.Exceptions.PdfException e)
            {
                // A PdfException becomes a GenericError and any other exception an
                // UnhandledException, both keeping the message, so no exception leaves the thread
                // from the parse.
                myError = new MivaFen.Rendering.PdfRenderingError(myEngine.DeployPackage, MivaFen.Rendering.PdfRenderingErrorType.GenericError, e.Message);
            }
            catch (Exception e)
            {
                myError = new MivaFen.Rendering.PdfRenderingError(myEngine.DeployPackage, MivaFen.Rendering.PdfRenderingErrorType.UnhandledException, e.Message);
            }

            // Runs whether or not parsing failed. ParseComplete is posted and CheckGroup returns
            // before the event is set, so a waiter woken by the event comes after the posting.
            myPageCommand.SplitTreeNode.CheckGroup(new AssemblyFactory(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete, null, 999), mySettings);
            myResetEvent.Set();
        }

        internal void ExitDockingPane()
        {
            // Starts the parse. Thread.Start on a thread already started throws
            // ThreadStateException, so call this once per instance.
            myThread.Start();
        }
    }
}
