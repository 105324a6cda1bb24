/*
 * Software raster surfaces for three pixel layouts: four bytes per pixel with alpha first, one
 * packed 32-bit int per pixel, and two bytes (gray, alpha) per pixel. Each surface sizes its
 * buffer and Bounds when constructed; later it can clone a sub-rectangle, clear, reorder or
 * flatten channels, and stream pixels to a Stream. The width, height and Bounds set at
 * construction are what every row offset relies on. A read-only seekable stream serves the packed
 * bytes of a one-bit surface, and a render node hands itself back to its manager once an atomic
 * countdown reaches zero. A static class supplies fixed-point per-channel blend arithmetic on
 * 0..255 values.
 */
using System;
using System.IO;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Byte surface storing four bytes per pixel; ConvertFromRgba puts alpha in byte 0 of each
    /// pixel, and AttachAction and ReadProcessedImageLine rotate it back to the end.
    /// </summary>
    class ToolboxTree : PdfByteRenderingSurface
    {
        internal ToolboxTree(int width, int height)
            : this(0, 0, width, height)
        {
        }
        internal ToolboxTree()
        {
            AddPlugin(0, 0, 0, 0);
        }
        internal ToolboxTree(int x, int y, int width, int height)
        {
            AddPlugin(x, y, width, height);
        }
        /// <summary>
        /// Every constructor runs this, so previousKeywords (width), filterSet (height), the buffer
        /// and Bounds are always set together. A zero size gives an empty buffer, which makes every
        /// pixel loop a no-op.
        /// </summary>
        internal override void AddPlugin(int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;

            this.previousKeywords = width;
            this.filterSet = height;
            // Row stride is width * 4 bytes. CreateCompatibleSurface and AttachAction use this to
            // find each row.
            this.bitmap = new byte[width * height * 4];

            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.ArgbByte;
            // Bounds spans x..x+width and y..y+height, so a 100x50 surface at (10, 20) covers
            // 10..110 by 20..70.
            this.Bounds = new Rendering.Core.BoundingBox(x, y, x + this.previousKeywords, y + this.filterSet);
        }
        /// <summary>
        /// Builds surfaceCount ControlList objects, each bound to this surface. A count of zero
        /// leaves an empty array.
        /// </summary>
        internal override void EnableNode(int surfaceCount)
        {

            this.variableCount = new ControlList[surfaceCount];
            for (int i = 0; i < surfaceCount; i++)
            {
                this.variableCount[i] = new ControlList(this);
            }
        }
        /// <summary>
        /// First pass rotates each pixel's bytes from R,G,B,A to A,R,G,B. When PublishMenuItem is
        /// set, a second pass flattens translucent pixels onto white and makes them opaque.
        /// </summary>
        public override void ConvertFromRgba()
        {
            byte t;
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                t = this.bitmap[i + 3];
                this.bitmap[i + 3] = this.bitmap[i + 2];
                this.bitmap[i + 2] = this.bitmap[i + 1];
                this.bitmap[i + 1] = this.bitmap[i];
                this.bitmap[i] = t;
            }
            byte bitmapR, bitmapG, bitmapB, bitmapA;
            if (this.PublishMenuItem)
            {
                for (int i = 0; i < this.bitmap.Length; i += 4)
                {
                    bitmapA = this.bitmap[i];
                    if (bitmapA < 255)
                    {
                        // Fully transparent pixels become opaque white rather than being divided
                        // out.
                        if (bitmapA == 0)
                        {
                            this.bitmap[i] = this.bitmap[i + 1] = this.bitmap[i + 2] = this.bitmap[i + 3] = 255;
                        }
                        else
                        {
                            bitmapR = this.bitmap[i + 1]; bitmapG = this.bitmap[i + 2]; bitmapB = this.bitmap[i + 3];

                            // White weight (256 - A) * 255, added to A * C before the shift by 8.
                            // For A = 128 and C = 0 this gives 32640 >> 8 = 127, about half-way to
                            // white.
                            int r = (256 - bitmapA) * 255;

                            bitmapR = (byte)((bitmapA * bitmapR + r) >> 8);
                            bitmapG = (byte)((bitmapA * bitmapG + r) >> 8);
                            bitmapB = (byte)((bitmapA * bitmapB + r) >> 8);

                            // Alpha is forced to 255 because the color has already been
                            // composited.
                            this.bitmap[i] = 255;
                            this.bitmap[i + 1] = bitmapR;
                            this.bitmap[i + 2] = bitmapG;
                            this.bitmap[i + 3] = bitmapB;
                        }
                    }
                }
            }
        }

        #region Clone

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The new surface gets its own bounds (x, y, width, height), and its buffer is
            // zero-filled unless copyData is set.
            ToolboxTree clone = new ToolboxTree(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i ++ )
                {
                    // Row i of the clone comes from source row y - Bounds.Y1 + i, starting at
                    // column x - Bounds.X1. The requested rectangle must lie inside this surface's
                    // Bounds, otherwise Array.Copy throws on a negative or too-long range.
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.previousKeywords + (x - this.Bounds.X1)) * 4, clone.bitmap, i * width * 4, width * 4);
                }
            }
            return clone;
        }

        #endregion Clone

        #region Clear

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Writes r, g, b, a as bytes 0..3 of every pixel, with no reordering.
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                bitmap[i] = r;
                bitmap[i + 1] = g;
                bitmap[i + 2] = b;
                bitmap[i + 3] = a;
            }
        }

        #endregion Clear

        #region RenderingSurface

        internal override void AttachAction(Stream outputStream)
        {
            int pos = 0;
            // One row buffer is reused for each of the filterSet rows, so the stream receives
            // width * 4 bytes per row.
            byte[] buffer = new byte[this.previousKeywords * 4];
            for (int h = 0; h < this.filterSet; h++)
            {
                pos = h * 4 * this.previousKeywords;
                for (int w = 0; w < this.previousKeywords; w++)
                {
                    // Rotates each pixel back from A,R,G,B to R,G,B,A while copying: source bytes
                    // 1, 2, 3 go first and byte 0 (alpha) goes last.
                    buffer[4 * w] = this.bitmap[pos + 1];
                    buffer[4 * w + 1] = this.bitmap[pos + 2];
                    buffer[4 * w + 2] = this.bitmap[pos + 3];
                    buffer[4 * w + 3] = this.bitmap[pos];
                    pos += 4;
                }
                outputStream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// True when a width x height image fits in the current buffer, e.g. 10x10 needs 400 bytes.
        /// </summary>
        internal override bool SelectEditor(int width, int height)
        {
            return width * height * 4 <= this.bitmap.Length;
        }

        /// <summary>
        /// Swaps in the caller's array, which must be a byte[] or the cast throws. Width, height
        /// and Bounds are left unchanged, so the array must match them.
        /// </summary>
        internal override void PublishBitmap(object bitmap)
        {
            this.bitmap = (byte[])bitmap;
        }

        #endregion RenderingSurface

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            // Row length comes from Bounds.Width, and y counts rows from the top of this surface's
            // own buffer, not from Bounds.Y1.
            int len = this.Bounds.Width * 4;
            Buffer.BlockCopy(this.Bitmap, y * len, buffer, offset, len);
            byte tmp;
            // Rotates each copied pixel left by one byte, so byte 0 moves to the end.
            for (int i = offset; i < len + offset; i += 4)
            {
                tmp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = tmp;
            }
        }

    }

    /// <summary>
    /// Surface with one int per pixel, holding alpha, red, green and blue from the top byte down
    /// until RegisterDirectory reorders it.
    /// </summary>
    class PathToken : PdfIntRenderingSurface
    {
        internal PathToken(int width, int height)
            : this(0, 0, width, height)
        {
        }
        internal PathToken()
        {
            AddPlugin(0, 0, 0, 0);
        }
        internal PathToken(int x, int y, int width, int height)
        {
            AddPlugin(x, y, width, height);
        }
        /// <summary>
        /// Wraps the caller's array as the pixel store instead of allocating a new one.
        /// </summary>
        internal PathToken(int[] bitmap, int x, int y, int width, int height)
        {
            AllocateStore(bitmap, x, y, width, height);
        }


        internal override void AddPlugin(int x, int y, int width, int height)
        {
            AllocateStore(null, x, y, width, height);
        }

        internal void AllocateStore(int[] bitmap, int x, int y, int width, int height)
        {
            this.hasAlphaChannel = true;

            this.previousKeywords = width;
            this.filterSet = height;
            // A null array means a fresh width * height buffer is allocated. A non-null one is
            // used as given and must hold at least that many ints.
            this.bitmap = bitmap;
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }

            this.channelCount = 4;
            this.type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new Rendering.Core.BoundingBox(x, y, x + this.previousKeywords, y + this.filterSet);
        }

        //ARGB (.NET) -> BGRA(C++)
        internal override void RegisterDirectory()
        {
            // Turns each alpha-red-green-blue int into blue<<24 | green<<16 | red<<8 | alpha. The
            // change happens in place, so running it a second time reorders the already converted
            // values again.
            byte r, g, b, a;
            if (this.PublishMenuItem)
            {
                for (int i = 0; i < this.bitmap.Length; i++)
                {

                    r = (byte)(this.bitmap[i] >> 16 & 0xFF);
                    g = (byte)(this.bitmap[i] >> 8 & 0xFF);
                    b = (byte)(this.bitmap[i] & 0xFF);
                    // The byte cast keeps only the low 8 bits, so the sign extension from the
                    // shift of a negative int does not matter.
                    a = (byte)(this.bitmap[i] >> 24);
                    if (a < 255)
                    {
                        // As in the byte surface, a transparent pixel turns white and a partial
                        // one is blended toward white with weight (256 - a) * 255. The stored
                        // alpha then becomes 255.
                        if (a == 0)
                        {
                            r = g = b = 255;
                        }
                        else
                        {
                            int f = (256 - a) * 255;
                            r = (byte)((a * r + f) >> 8);
                            g = (byte)((a * g + f) >> 8);
                            b = (byte)((a * b + f) >> 8);
                        }
                    }
                    // The parts sit in separate bytes, so + gives the same result as |. A blue
                    // value of 128 or more makes the int negative, which is harmless.
                    this.bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255; //BGRA(C++)
                }
            }
            else
            {
                for (int i = 0; i < this.bitmap.Length; i++)
                {
                    a = (byte)(this.bitmap[i] >> 24 & 0xFF);
                    r = (byte)(this.bitmap[i] >> 16 & 0xFF);
                    g = (byte)(this.bitmap[i] >> 8 & 0xFF);
                    b = (byte)(this.bitmap[i] & 0xFF);
                    // Without flattening, alpha moves to the lowest byte unchanged.
                    this.bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a; //BGRA(C++)
                }
            }
        }

        #region Clone

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PathToken clone = new PathToken(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i ++ )
                {
                    // Offsets here count ints, not bytes. The rectangle must lie inside the source
                    // Bounds, as for the byte surface.
                    Array.Copy(this.bitmap, (y - this.Bounds.Y1 + i) * this.previousKeywords + (x - this.Bounds.X1), clone.bitmap, i * width, width);
                }
            }

            return clone;
        }


        #endregion Clone

        #region Clear

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Packs the color as alpha, red, green, blue from the top byte down, the layout
            // RegisterDirectory expects as input.
            int argb = (a << 24) + (r << 16) + (g << 8) + b;
            for (int i = 0; i < this.bitmap.Length; i++)
            {
                this.bitmap[i] = argb;
            }
        }

        #endregion Clear

        #region RenderingSurface

        internal override void AttachAction(Stream outputStream)
        {
            // Writes in chunks of at most 8192 pixels, which fills the 32768-byte buffer. For
            // 10,000 pixels the chunks are 8192 and then 1808, after which toWrite reaches 0. An
            // empty bitmap writes nothing.
            int len = Math.Min(8192, this.bitmap.Length);
            int toWrite = this.bitmap.Length;
            int pos = 0;
            int actuallyWritten = 0;
            byte[] writeBuffer = new byte[32768];
            while (toWrite > 0)
            {
                actuallyWritten = 0;
                for (int i = 0; i < len; i++)
                {
                    // For an int laid out as RegisterDirectory leaves it, the four bytes come out
                    // as red, green, blue, alpha.
                    writeBuffer[4 * actuallyWritten] = (byte)(bitmap[pos] >> 8 & 0xFF);
                    writeBuffer[4 * actuallyWritten + 1] = (byte)(bitmap[pos] >> 16 & 0xFF);
                    writeBuffer[4 * actuallyWritten + 2] = (byte)(bitmap[pos] >> 24 & 0xFF);
                    writeBuffer[4 * actuallyWritten + 3] = (byte)(bitmap[pos] & 0xFF);
                    pos++;
                    actuallyWritten++;
                }
                outputStream.Write(writeBuffer, 0, actuallyWritten * 4);
                toWrite -= len;
                len = Math.Min(8192, toWrite);
            }
        }

        internal override bool SelectEditor(int width, int height)
        {
            // Counts pixels, because each int is one whole pixel.
            return width * height <= this.bitmap.Length;
        }

        internal override void PublishBitmap(object bitmap)
        {
            // Replaces the store with the caller's int[] without changing width, height or Bounds.
            this.bitmap = (int[])bitmap;
        }
        #endregion RenderingSurface

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int len = this.Bounds.Width * 4;
            // Buffer.BlockCopy copies the raw bytes of the int array: row y starts y * Width * 4
            // bytes in. Each four-byte group is then rotated left by one byte.
            Buffer.BlockCopy(this.Bitmap, y * len, buffer, offset, len);
            byte tmp;
            for (int i = offset; i < len + offset; i += 4)
            {
                tmp = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = tmp;
            }
        }
    }

    /// <summary>
    /// Two-byte surface holding a gray byte followed by an alpha byte for each pixel.
    /// </summary>
    class ConditionSet : PdfByteRenderingSurface
    {
        internal ConditionSet(int width, int height)
            : this(0, 0, width, height)
        {
            // Only this constructor sets hasAlphaChannel. AddPlugin and the other constructors
            // leave it as it was.
            this.hasAlphaChannel = true;
        }
        internal ConditionSet()
        {
            AddPlugin(0, 0, 0, 0);
        }
        internal ConditionSet(int x, int y, int width, int height)
        {
            AddPlugin(x, y, width, height);
        }

        internal override void AddPlugin(int x, int y, int width, int height)
        {
            this.previousKeywords = width;
            this.filterSet = height;
            // Stride is width * 2 bytes. Even offsets hold gray and odd offsets hold alpha.
            this.bitmap = new byte[width * height * 2];

            this.channelCount = 2;
            this.type = PdfRenderingSurfaceType.Gray8;
            Bounds = new Rendering.Core.BoundingBox(x, y, x + this.previousKeywords, y + this.filterSet);
        }

        internal override void EnableNode(int surfaceCount)
        {
            // Builds surfaceCount AssemblyHelper objects, each bound to this surface.
            this.variableCount = new AssemblyHelper[surfaceCount];
            for (int i = 0; i < surfaceCount; i++)
            {
                this.variableCount[i] = new AssemblyHelper(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            // The color is reduced to the integer mean of red, green and blue. For 0xFF336699 that
            // is (51 + 102 + 153) / 3 = 102; the variable named a holds this gray, not an alpha.
            byte r = (byte)(argb >> 16 & 0xFF),
            g = (byte)(argb >> 8 & 0xFF),
            b = (byte)(argb & 0xFF),
            a = (byte)((r + g + b) / 3); //grayscale
            int len = this.previousKeywords * this.filterSet * 2;
            for (int i = 0; i < len; i += 2)
            {
                // Any nonzero alpha counts, so partly transparent pixels are recolored too. Alpha
                // itself is not changed.
                if (this.bitmap[i + 1] != 0) //mask alpha
                {
                    this.bitmap[i] = a; //gray
                }
            }
        }
        internal override void AttachMenuItem()
        {
        }

        #region Clone

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            ConditionSet clone = new ConditionSet(x, y, width, height);
            if (copyData)
            {
                for (int i = 0; i < height; i ++ )
                {
                    // Same row copy as the other surfaces, with offsets and lengths multiplied by
                    // 2 bytes per pixel.
                    Array.Copy(this.bitmap, ((y - this.Bounds.Y1 + i) * this.previousKeywords + (x - this.Bounds.X1)) * 2, clone.bitmap, i * width * 2, width * 2);
                }
            }
            return clone;
        }

        #endregion Clone

        #region Clear

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
        {
            // Red, green and blue are averaged to one gray byte. Alpha is stored as given.
            byte g8 = (byte)((r + g + b) / 3);
            for (int i = 0; i < this.bitmap.Length; i += 2)
            {
                bitmap[i] = g8;
                bitmap[i + 1] = a;
            }
        }

        #endregion Clear

        #region RenderingSurface



        internal override void AttachAction(Stream outputStream)
        {
            // Writes width*height*2 bytes, the whole two-bytes-per-pixel buffer.
            outputStream.Write(this.bitmap, 0, this.previousKeywords * this.filterSet * 2);
        }

        /// <summary>
        /// True when width * height * 2 bytes fit in the buffer.
        /// </summary>
        internal override bool SelectEditor(int width, int height)
        {
            return width * height * 2 <= this.bitmap.Length;
        }
        
        #endregion RenderingSurface

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            int len = this.bitmap.Length;
            for (int i = 0; i < len; i += 2)
            {
                // Scales each alpha byte by alpha / 256, rounding up slightly. Old 200 with alpha
                // 128 gives (255 + 25600) >> 8 = 100; 255 with 255 stays 255; 0 stays 0.
                this.bitmap[i + 1] = (byte)((0xFF + (this.bitmap[i + 1] * alpha)) >> 8);
            }
        }


    }

    /// <summary>
    /// Stream over a one-bit surface's Bitmap, returning its bytes in order.
    /// </summary>
    class ToolboxHelper : ActionSet
    {
        internal ToolboxHelper(PdfBlackWhiteRenderingSurface bitmap)
            : base(bitmap)
        {
            // Each row is padded to whole bytes, so a 10x3 surface gives (10 + 7) / 8 * 3 = 6
            // bytes.
            this.lenght = (bitmap.previousKeywords + 7) / 8 * bitmap.filterSet;
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 both for an empty surface and once the position reaches the end, which
            // signals end of stream to Read callers.
            if ((this.lenght == 0) || (this.position == this.lenght))
            {
                return 0;
            }
            // Copies at most the bytes left, then advances position by the number copied.
            int len = (int)Math.Min(this.lenght - this.position, count);
            Array.Copy(((PdfBlackWhiteRenderingSurface)this.surface).Bitmap, (int)this.position, buffer, offset, len);
            this.position += (uint)len;
            return len;
        }
    }

    
    /// <summary>
    /// Read-only stream base over a rendering surface. Subclasses set lenght and supply Read; the
    /// write members do nothing.
    /// </summary>
    abstract class ActionSet : PdfStream
    {
        protected PdfRenderingSurface surface;
        /// <summary>
        /// Total byte count. Position and Seek are clamped to it.
        /// </summary>
        protected long lenght;
        protected long position;//current position
        internal ActionSet(PdfRenderingSurface surface)
        {
            this.surface = surface;
            this.position = 0;
 
        }
        internal PdfRenderingSurface InsertAssembly
        {
            get
            {
                return surface;
            }
        }
        #region Implementation

        public override long Length
        {
            get
            {
                return lenght;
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
                // When lenght is 0 the assignment is ignored. Otherwise values past the end are
                // capped at lenght.
                if (lenght > 0)
                {
                    position = value > lenght ? lenght : value;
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
        /// Always returns -1, so reading byte by byte sees an immediate end of stream. Data only
        /// comes through Read.
        /// </summary>
        public override int ReadByte()
        {
            return -1;
        }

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
        /// The result is clamped to the range 0..length whatever the origin. For SeekOrigin.End,
        /// offset is added, so a negative offset moves backwards from the end.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    position = offset;
                    break;
                case SeekOrigin.Current:
                    position += offset;
                    break;
                case SeekOrigin.End:
                    position = lenght + offset;
                    break;
            }

            if (position < 0)
            {
                position = 0;
            }

            if (position > lenght)
            {
                position = lenght;
            }

            return position;
        }

        /// <summary>
        /// Always returns -1, meaning nothing is available to peek.
        /// </summary>
        public override int Peek()
        {
            return -1;
        }

        #endregion Implementation
    }


}//namespace MivaFen.Render.Xamarin.iOS


namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Render node that counts outstanding clients and passes itself back to its SolutionOptions
    /// manager when the last one finishes.
    /// </summary>
    class DialogTree : Rendering.Core.PdfRenderNode
    {
        SolutionOptions manager;
        int clientCount;

        internal DialogTree(Rendering.Core.PdfRenderCommand command, SolutionOptions manager, int clientCount)
            : base(command)
        {
            this.manager = manager;
            this.clientCount = clientCount;
        }
        /// <summary>
        /// Plain get and set, not atomic. Setting it while NavigateActivity runs on other threads
        /// can lose or skip the zero crossing.
        /// </summary>
        internal int ClearClient
        {
            get
            {
                return clientCount;
            }
            set
            {
                clientCount = value;
            }
        }
        internal void NavigateActivity()
        {
            // Interlocked.Decrement makes only the caller that takes the count from 1 to 0 notify
            // the manager, so the manager is told once per countdown.
            if (System.Threading.Interlocked.Decrement(ref clientCount) == 0) manager.NavigateActivity(this);
        }
    }

    /// <summary>
    /// Integer blend arithmetic on channel values in 0..255, often with 8-bit fixed-point weights.
    /// </summary>
    class CommandManager
    {
        public CommandManager()
        {
        }

        #region Static methods

        /// <summary>
        /// Doubles alpha. Up to 127 it multiplies a by 2 * alpha; above that it screens a with 2 *
        /// alpha - 255. For a = 100 and alpha = 200 this is EnableToolbox(100, 145) = 245 - 57 =
        /// 188.
        /// </summary>
        internal static int FindFile(int a, int alpha)
        {
            int aa = alpha << 1;
            return (alpha <= 127) ? NavigateComponent(a, aa) : EnableToolbox(a, aa - 255);
        }

        /// <summary>
        /// b is inverted first. When the inverted b is 0, any nonzero a returns 255 before the
        /// division, so it never divides by zero. The last branch is rounded a * 255 / b, e.g. a =
        /// 20 and b = 200 give 10255 / 110 = 93.
        /// </summary>
        internal static int BatchBuildServer(int a, int b)
        {
            b = 255 - b;
            return a == 0 ? 0 : a >= b ? 255 : (510 * a + b) / (b << 1);
        }

        /// <summary>
        /// Mirror of BatchBuildServer on the inverted a. A b of 0 returns 0 or 255 before the
        /// division. For a = 200 and b = 100: a becomes 55 and the result is 255 - 28150 / 200 =
        /// 115.
        /// </summary>
        internal static int IncreaseIcon(int a, int b)
        {
            a = 255 - a;
            return a == 0 ? 255 : a >= b ? 0 : 255 - (510 * a + b) / (b << 1);
        }

        /// <summary>
        /// Mixes each byte of two packed ints as (c1 * a &gt;&gt; 8) + (c2 * alpha &gt;&gt; 8). The
        /// byte cast keeps only the low 8 bits, so the weights should add up to at most 256: 200
        /// and 100 at 128 each give 150, but at 256 each they give 300, which wraps to 44.
        /// </summary>
        internal static int DeleteCommand(int p1, int a, int p2, int alpha)
        {
            byte p1a = (byte)((((p1 >> 24) & 0xFF) * a >> 8) + (((p2 >> 24) & 0xFF) * alpha >> 8));
            byte p1b = (byte)((((p1 >> 16) & 0xFF) * a >> 8) + (((p2 >> 16) & 0xFF) * alpha >> 8));
            byte p2b = (byte)((((p1 >> 8) & 0xFF) * a >> 8) + (((p2 >> 8) & 0xFF) * alpha >> 8));
            byte p2a = (byte)(((p1 & 0xFF) * a >> 8) + ((p2 & 0xFF) * alpha >> 8));
            return (p1a << 24) + (p1b << 16) + (p2b << 8) + p2a;
        }

        /// <summary>
        /// Same per-byte weighted mix as DeleteCommand.
        /// </summary>
        internal static int AllocateTextFile(int p1, int a, int p2, int alpha)
        {
            byte p1a = (byte)((((p1 >> 24) & 0xFF) * a >> 8) + (((p2 >> 24) & 0xFF) * alpha >> 8));
            byte p1b = (byte)((((p1 >> 16) & 0xFF) * a >> 8) + (((p2 >> 16) & 0xFF) * alpha >> 8));
            byte p2b = (byte)((((p1 >> 8) & 0xFF) * a >> 8) + (((p2 >> 8) & 0xFF) * alpha >> 8));
            byte p2a = (byte)(((p1 & 0xFF) * a >> 8) + ((p2 & 0xFF) * alpha >> 8));
            return (p1a << 24) + (p1b << 16) + (p2b << 8) + p2a;

        }

        /// <summary>
        /// Stretches 0..255 onto 0..256: 255 becomes 256 and 127 stays 127. A weight of 256 then
        /// leaves a value unchanged under &gt;&gt; 8, e.g. 200 * 256 &gt;&gt; 8 = 200.
        /// </summary>
        internal static int ExitOptions(int a)
        {
            return a + (a >> 7);
        }
        /// <summary>
        /// Multiplies by a weight and divides by 256 without rounding.
        /// </summary>
        internal static int ClearClient(int a, int b)
        {
            return (a * b) >> 8;
        }
        /// <summary>
        /// Single-channel form of the weighted mix in DeleteCommand, with no byte truncation.
        /// </summary>
        internal static int NavigateActivity(int p1, int a, int p2, int alpha)
        {
            return (p1 * a >> 8) + (p2 * alpha >> 8);
        }
        /// <summary>
        /// Linear interpolation with pos in 0..256: pos 0 gives p2 and pos 256 gives p1. For p1 =
        /// 200, p2 = 100 and pos = 128 it gives 38400 &gt;&gt; 8 = 150.
        /// </summary>
        internal static int PrintXmlFile(int p1, int p2, int pos)
        {
            return ((p1 - p2) * pos + (p2 << 8)) >> 8;
        }
        /// <summary>
        /// a * b / 255 rounded to nearest, computed without a division. For 128 * 128: t = 16512,
        /// and (16512 + 64) &gt;&gt; 8 = 64. For 255 * 255 it gives 255.
        /// </summary>
        internal static int NavigateComponent(int a, int b)
        {
            int t = a * b + 0x80;
            return (t + (t >> 8)) >> 8;
        }
        /// <summary>
        /// Screen: a + b - a * b / 255, so either input at 255 gives 255.
        /// </summary>
        internal static int EnableToolbox(int a, int b)
        {
            return a + b - NavigateComponent(a, b);
        }
        /// <summary>
        /// Soft-light style blend of a by b. For a = 100 and b = 0 the first branch gives 100 - 61
        /// = 39. For a = 100 and b = 200 it uses t = 159 and returns 100 + 34 = 134.
        /// </summary>
        internal static int AttachMenuItem(int a, int b)
        {
            // Branching to reduce operations and work for interval boundaries.
            if (b < 128)
            {
                // Below the midpoint, a is darkened by (255 - 2b) * a * (255 - a), scaled back to
                // 0..255.
                return a - NavigateComponent(NavigateComponent(255 - (b << 1), a), 255 - a);
            }

            int t;
            if (a < 64)
            {
                // For a below 64, a quarter of 255, t comes from the cubic ((16a - 3060) * a / 255
                // + 1020) * a / 255. The inner value is negative here, which NavigateComponent
                // handles through arithmetic shifts.
                t = NavigateComponent(NavigateComponent((a << 4) - 3060, a) + 1020, a);
            }
            else
            {
                t = (int)Math.Sqrt(255.0 * a);
            }
            // Moves a toward t by (2b - 255) / 255 of the gap.
            return a + NavigateComponent((b << 1) - 255, t - a);
        }

        /// <summary>
        /// Passes (p1, a, alpha) as the starting color and (red, green, blue) as the luminance
        /// source to AddPlugin.
        /// </summary>
        internal static void EnableNode(int red, int green, int blue, int p1, int a, int alpha, out int p2, out int pos, out int usefulalpha)
        {
            AddPlugin(p1, a, alpha, red, green, blue, out p2, out pos, out usefulalpha);
        }

        /// <summary>
        /// Two steps: the first gives (p1, a, alpha) the luminance of (red, green, blue). The
        /// second keeps that gray level and rescales the color's spread around it to the
        /// max-minus-min spread of (red, green, blue).
        /// </summary>
        internal static void RegisterDirectory(int red, int green, int blue, int p1, int a, int alpha, out int p2, out int pos, out int usefulalpha)
        {
            int oldRed, oldGreen, oldBlue;
            AddPlugin(p1, a, alpha, red, green, blue, out oldRed, out oldGreen, out oldBlue);
            AttachAction(oldRed, oldGreen, oldBlue, red, green, blue, out p2, out pos, out usefulalpha);
        }
        #endregion Static methods

        #region Internal static methods

        /// <summary>
        /// Shifts the old color by the luminance difference, using weights 77, 151 and 28 that add
        /// up to 256, so the result takes the luminance of (red, green, blue).
        /// </summary>
        internal static void AddPlugin(int oldRed, int oldGreen, int oldBlue, int red, int green, int blue, out int newRed, out int newGreen, out int newBlue)
        {
            int y = ((red - oldRed) * 77 + (green - oldGreen) * 151 + (blue - oldBlue) * 28 + 0x80) >> 8;
            int u;
            int nr = oldRed + y, ng = oldGreen + y, nb = oldBlue + y;

            // Shifted channels lie in -255..510, and within that range bit 0x100 is set exactly
            // for values below 0 or above 255. So one test catches overflow at both ends.
            if (((nr | ng | nb) & 0x100) != 0)
            {//range overflow
                int sy = (red * 77 + green * 151 + blue * 28 + 0x80) >> 8;
                if (y > 0)
                {
                    int mx = Math.Max(nr, Math.Max(ng, nb));
                    // 16.16 scale that brings the largest channel down to 255 while keeping the
                    // gray level sy. The divisor is positive because mx exceeds 255 and sy does
                    // not.
                    u = ((255 - sy) << 16) / (mx - sy);
                }
                else
                {
                    int mn = Math.Min(nr, Math.Min(ng, nb));
                    u = (sy << 16) / (sy - mn);
                }
                // Moves each channel toward sy by factor u, rounding with 0x8000. For old (200,
                // 200, 0) and new white: sy = 255 and u = 0, so all three channels become 255.
                nr = sy + ((nr - sy) * u + 0x8000 >> 16);
                ng = sy + ((ng - sy) * u + 0x8000 >> 16);
                nb = sy + ((nb - sy) * u + 0x8000 >> 16);
            }//range overflow
            newRed = nr; newGreen = ng; newBlue = nb;
        }

        /// <summary>
        /// Rescales the color (p1, a, p2) around its own luminance v so that its max-minus-min
        /// spread matches that of (red, green, blue), then pulls it back into 0..255 if needed.
        /// </summary>
        internal static void AttachAction(int p1, int a, int p2, int red, int green, int blue, out int oldRed, out int oldGreen, out int oldBlue)
        {
            int mn = Math.Min(p1, Math.Min(a, p2));
            int mx = Math.Max(p1, Math.Max(a, p2));

            // With no spread there is nothing to scale, and the division below would be by zero,
            // so the gray value is returned.
            if (mn == mx)
            {//pure gray - color doesn't change
                oldRed = a;
                oldGreen = a;
                oldBlue = a;
                return;
            }

            int d = Math.Min(red, Math.Min(green, blue));
            int v, u = ((Math.Max(red, Math.Max(green, blue)) - d) << 16) / (mx - mn);

            // Same 77/151/28 luminance used by AddPlugin, so both steps share one gray scale.
            v = ((p1 * 77) + (a * 151) + (p2 * 28) + 0x80 >> 8);
            int nr = v + ((p1 - v) * u + 0x8000 >> 16), ng = v + ((a - v) * u + 0x8000 >> 16), nb = v + ((p2 - v) * u + 0x8000 >> 16);

            if (((nr | ng | nb) & 0x100) != 0)
            {

                int minn = Math.Min(nr, Math.Min(ng, nb));
                int maxx = Math.Max(nr, Math.Max(ng, nb));

                //range overflow
                int rhigh, bhigh;
                // Picks the stronger of two pulls toward v: one so the lowest channel lands on 0
                // and one so the highest lands on 255. Both divisors are positive because v lies
                // in 0..255.
                if (minn < 0)
                {
                    rhigh = (v << 16) / (v - minn);
                }
                else
                {
                    rhigh = 65536;
                }
                if (maxx > 255)
                {
                    bhigh = ((255 - v) << 16) / (maxx - v);
                }
                else
                {
                    bhigh = 65536;
                }
                // The smaller factor satisfies both limits at once. Factor 65536 means no change
                // on that side.
                u = Math.Min(rhigh, bhigh);
                nr = v + ((nr - v) * u + 0x8000 >> 16);
                ng = v + ((ng - v) * u + 0x8000 >> 16);
                nb = v + ((nb - v) * u + 0x8000 >> 16);
            }
            oldRed = nr; oldGreen = ng; oldBlue = nb;
        }
        #endregion Internal static methods
    }
}//namespace MivaFen.Render.Xamarin.iOS
