using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
	/// Represents a 32-bit BGRA byte per channel rendering surface.
	/// </summary>
    internal class ByteBgraRenderingSurface : PdfByteRenderingSurface
	{
        /// <summary>
		/// Creates a new rendering surface with specified width and height.
		/// </summary>
		/// <param name="width">Width of the rendering surface.</param>
		/// <param name="height">Height of the rendering surface.</param>
        internal ByteBgraRenderingSurface(int width, int height)
            : this(0, 0, width, height)
		{            
		}

		/// <summary>
		/// Creates a new rendering surface with x=0, y=0, width and height = 0.
		/// </summary>
		internal ByteBgraRenderingSurface()
		{
			Initialize(0, 0, 0, 0);
		}        
        
        internal ByteBgraRenderingSurface(int x, int y, int width, int height)
        {
            Initialize(x, y, width, height);
        }

        #region Internal methods

        /// <exception cref="OutOfMemoryException">
		/// not enough memory to create image.
		/// </exception>
		internal override void Initialize(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = new byte[width * height * 4];
			channelCount = 4;
            type = PdfRenderingSurfaceType.ArgbByte;
            Bounds = new BoundingBox(x, y, x + width, y + height);	
		}

        internal override void CreatePPBuffer(int count)
		{
			PPbmp = new SpanList[count];

			for (int i = 0; i < count; i++)
			{				
				PPbmp[i] = new SpanList(this);
			}
		}

		/// <summary>
		/// Converts pixel format from RGBA to internal BGRA format.
		/// </summary>
		public override void ConvertFromRgba()
		{
			byte t;
			// The bytes of each pixel are rotated one position so the byte at offset 3 moves to
			// offset 0. The blend below then reads alpha from offset 0.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				t = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = t;
			}

			// A surface that is not Independent keeps its alpha, and the colours are not blended.
			if (!Independent)
			{
				return;
			}

			byte r, g, b, a;
			int aa;
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				a = bitmap[i];

				if (a == 255)
				{
					// no correction needed					
					continue;
				}

				if (a == 0)
				{
					// white
					bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
				}
				else
				{
					b = bitmap[i + 1];
					g = bitmap[i + 2];
					r = bitmap[i + 3];

					// Partly transparent pixels are blended onto white. aa is the white
					// contribution, scaled by 256. For example, with a=128 and b=0: (0 + 128×255)
					// >> 8 = 127.
					aa = ((256 - a) * 255);

					b = (byte)((a * b + aa) >> 8);
					g = (byte)((a * g + aa) >> 8);
					r = (byte)((a * r + aa) >> 8);

					bitmap[i] = 255;
					bitmap[i + 1] = b;
					bitmap[i + 2] = g;
					bitmap[i + 3] = r;
				}
			}
		}

		/// <summary>
		/// Creates compatible rendering surface.
		/// </summary>
		/// <param name="x">X coordinate of a destination area.</param>
		/// <param name="y">Y coordinate of a destination area.</param>
		/// <param name="width">Width of a destination area.</param>
		/// <param name="height">Height of a destination area.</param>
		/// <param name="copyData">If true copies pixel values of given region to result surface.</param>
		/// <returns>A rendering surface with the same pixel format.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ByteBgraRenderingSurface result = new ByteBgraRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // The source offset is relative to this surface's Bounds origin. The requested
                    // area must lie inside Bounds, otherwise Array.Copy throws.
                    Array.Copy(bitmap, (((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1)) * 4, result.bitmap, i * width * 4, width * 4);
                }
            }

			return result;
		}

		/// <summary>
		/// Clears bitmap with a specified fill color.
		/// </summary>
		/// <param name="r">Red component value of fill color.</param>
		/// <param name="g">Green component value of fill color.</param>
		/// <param name="b">Blue component value of fill color.</param>
		/// <param name="a">Alpha channel value of fill color.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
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

		internal override void SaveResultingBmp(Stream outputStream)
		{
			int index = 0;
			byte[] line = new byte[4 * Width];

			for (int i = 0; i < Height; i++)
			{
				index = 4 * i * Width;

				for (int j = 0; j < Width; j++)
				{
					// BGRA -> ARGB
					line[j * 4] = this.bitmap[index + 1];
					line[j * 4 + 1] = this.bitmap[index + 2];
					line[j * 4 + 2] = this.bitmap[index + 3];
					line[j * 4 + 3] = this.bitmap[index];

					index += 4;
				}

				outputStream.Write(line, 0, line.Length);
			}
		}

        internal override bool CheckMemoryAllocationPossible(int width, int height)
        {
            // The surface can be reused for the new size only if it fits in the existing buffer. A
            // larger buffer is allowed.
            return (width * height * 4) <= this.bitmap.Length;
        }

        internal override void CopyCachedBitmap(object buffer)
		{
			// The supplied buffer is adopted as-is without copying. Its length decides the pixel
			// count from here on.
			this.bitmap = (byte[])buffer;
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineSize = this.Bounds.Width * 4;

            // Exactly one full line is copied, whatever the value of count. The buffer must hold
            // offset + width×4 bytes.
            Buffer.BlockCopy(this.Bitmap, y * lineSize, buffer, offset, lineSize);

            byte t;
            for (int i = offset; i < lineSize + offset; i += 4)
            {
                t = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = t;
            }
        }
        #endregion
    }

    /// <summary>
	/// Represents a 32-bit integer representation of ARGB per channel rendering surface.
	/// </summary>
    internal class IntBgraRenderingSurface : PdfIntRenderingSurface
	{
		/// <summary>
		/// Creates a new rendering surface with specified width and height.
		/// </summary>
		/// <param name="width">Width of the rendering surface.</param>
		/// <param name="height">Height of the rendering surface.</param>
        internal IntBgraRenderingSurface(int width, int height)
            : this(0, 0, width, height)
		{            
		}

		/// <summary>
		/// Creates a new rendering surface with x=0, y=0, width and height = 0.
		/// </summary>
		internal IntBgraRenderingSurface()
		{
			Initialize(0, 0, 0, 0);
		}        
        
        internal IntBgraRenderingSurface(int x, int y, int width, int height)
        {
            Initialize(x, y, width, height);
        }

        internal IntBgraRenderingSurface(int[] data, int x, int y, int width, int height)
        {            
            Initialize(data, x, y, width, height);
        }

        #region Internal methods
        internal override void Initialize(int x, int y, int width, int height)
        {
            Initialize(null, x, y, width, height);
        }

		internal void Initialize(int[] data, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = data;
			// When a caller passes data, that array becomes the bitmap directly. Its length should
			// be width×height.
			if (data == null)
			{
				bitmap = new int[width * height];
			}

			channelCount = 4;
            type = PdfRenderingSurfaceType.BgraInt;
            Bounds = new BoundingBox(x, y, x + width, y + height);
		}

        internal override void ProcessRendering()
        {
            byte r, g, b, a;

            if (!Independent)
            {
                for (int i = 0; i < bitmap.Length; i++)
                {
                    r = (byte)((bitmap[i] >> 16) & 0xFF);
                    g = (byte)((bitmap[i] >> 8) & 0xFF);
                    b = (byte)(bitmap[i] & 0xFF);
                    // pixel format -> ARGB                             
                    a = (byte)(bitmap[i] >> 24);

                    // convert to BGRA
                    bitmap[i] = ((b << 24) + (g << 16) + (r << 8) + a);
                }

                return;
            }

            int t;
            for (int i = 0; i < bitmap.Length; i++)
            {
                r = (byte)((bitmap[i] >> 16) & 0xFF);
                g = (byte)((bitmap[i] >> 8) & 0xFF);
                b = (byte)(bitmap[i] & 0xFF);
                // pixel format -> ARGB                             
                a = (byte)(bitmap[i] >> 24);

                // This blends onto white the same way ByteBgraRenderingSurface.ConvertFromRgba
                // does. The result is always opaque.
                if (a < 255)
                {
                    if (a == 0)
                    {
                        // white
                        b = g = r = 255;
                    }
                    else
                    {
                        t = ((256 - a) * 255);
                        r = (byte)((a * r + t) >> 8);
                        g = (byte)((a * g + t) >> 8);
                        b = (byte)((a * b + t) >> 8);
                    }
                }

                // convert to BGRA
                bitmap[i] = ((b << 24) + (g << 16) + (r << 8) + 0xFF);                    
            }
        }

		/// <summary>
		/// Creates compatible rendering surface.
		/// </summary>
		/// <param name="x">X coordinate of a destination area.</param>
		/// <param name="y">Y coordinate of a destination area.</param>
		/// <param name="width">Width of a destination area.</param>
		/// <param name="height">Height of a destination area.</param>
		/// <param name="copyData">If true copies pixel values of given region to result surface.</param>
		/// <returns>A rendering surface with the same pixel format.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			IntBgraRenderingSurface result = new IntBgraRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1), result.bitmap, i * width, width);
                }
            }			

			return result;
		}

		/// <summary>
		/// Clears bitmap with a specified fill color.
		/// </summary>
		/// <param name="r">Red component value of fill color.</param>
		/// <param name="g">Green component value of fill color.</param>
		/// <param name="b">Blue component value of fill color.</param>
		/// <param name="a">Alpha channel value of fill color.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
		{
			// The colour is packed as ARGB, the same layout that ProcessRendering reads.
			int color = (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i < bitmap.Length; i++)
			{
				// BGRA
				bitmap[i] = color;
			}
		}

		internal override void SaveResultingBmp(Stream outputStream)
		{
			int bufferRowSize = Math.Min(8192, bitmap.Length);
			int count = bitmap.Length;
			int index = 0;
			int j = 0;
			byte[] buffer = new byte[32768];
			while (count > 0)
			{
				j = 0;

				// The data is converted in chunks of 8192 pixels, which is 32768 bytes and fills
				// the buffer exactly.
				bufferRowSize = Math.Min(8192, count);
				for (int i = 0; i < bufferRowSize; i++)
				{
					//BGRA -> ARGB
					buffer[j * 4] = (byte)((bitmap[index] >> 8) & 0xFF);
					buffer[j * 4 + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
					buffer[j * 4 + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
					buffer[j * 4 + 3] = (byte)((bitmap[index]) & 0xFF);

					index++;
					j++;
				}

				outputStream.Write(buffer, 0, (j * 4));

				count -= bufferRowSize;
			}
		}

        internal override bool CheckMemoryAllocationPossible(int width, int height)
        {
            // Each pixel uses one int, so the comparison is by pixel count.
            return (width * height) <= this.bitmap.Length;
        }

        internal override void CopyCachedBitmap(object buffer)
        {
            this.bitmap = (int[])buffer;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int lineSize = this.Bounds.Width * 4;

            // This copies raw int memory, so the byte order inside each pixel depends on the
            // platform's endianness before the rotation.
            Buffer.BlockCopy(this.Bitmap, y * lineSize, buffer, offset, lineSize);

            byte t;
            for (int i = offset; i < lineSize + offset; i += 4)
            {
                t = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = buffer[i + 2];
                buffer[i + 2] = buffer[i + 3];
                buffer[i + 3] = t;
            }
        }
        #endregion
    }

    /// <summary>
	/// Represents a 16-bit Gray:Alpha, byte per channel rendering surface.
	/// </summary>
    internal class GrayAlphaRenderingSurface : PdfByteRenderingSurface
	{        
        /// <summary>
		/// Creates a new rendering surface with specified width and height.
		/// </summary>
		/// <param name="width">Width of the rendering surface.</param>
		/// <param name="height">Height of the rendering surface.</param>
		internal GrayAlphaRenderingSurface(int width, int height)
            : this(0, 0, width, height)
		{
            // Redundant, because Initialize does not set hasAlphaChannel. The other constructors
            // leave it at its default.
            hasAlphaChannel = true;
		}

		/// <summary>
		/// Creates a new rendering surface with x=0, y=0, width and height = 0.
		/// </summary>
        internal GrayAlphaRenderingSurface()
		{
			Initialize(0, 0, 0, 0);
		}        
        
        internal GrayAlphaRenderingSurface(int x, int y, int width, int height)
        {
            Initialize(x, y, width, height);
        }

        #region Internal methods
        internal override void Initialize(int x, int y, int width, int height)
		{			
			bitmap = new byte[width * height * 2];
			channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
		}

        internal override void CreatePPBuffer(int count)
        {
            PPbmp = new GrayList[count];

            for (int i = 0; i < count; i++)
            {
                PPbmp[i] = new GrayList(this);
            }
        }

        /// <summary>
        /// Goes in advance through bitmap and sets colors for areas which has no clip path set.
        /// Used to blend alpha glyphs.
        /// </summary>
        /// <param name="argb"></param>
        public override void SetColorForOpaquePixels(int argb)
        {
            byte r = (byte)((argb >> 16) & 0xFF);
            byte g = (byte)((argb >> 8) & 0xFF);
            byte b = (byte)(argb & 0xFF);
            // Grey is the plain mean of the channels. For example, (255, 0, 0) gives 85.
            byte gray = (byte)((r + g + b) / 3);

            // Pixels with zero alpha keep their grey value. Only pixels that have some coverage
            // take the new colour.
            for (int i = 0; i < (Width * Height) * 2; i += 2)
            {
                if (bitmap[i + 1] == 0)
                {
                    continue;
                }

                this.bitmap[i] = gray;
            }
        }

        internal override void ConvertPixelFormat()
        {
            // pixel values are already in format [Gray,Alpaha]        
        }

        /// <summary>
		/// Creates compatible rendering surface.
		/// </summary>
		/// <param name="x">X coordinate of a destination area.</param>
		/// <param name="y">Y coordinate of a destination area.</param>
		/// <param name="width">Width of a destination area.</param>
		/// <param name="height">Height of a destination area.</param>
		/// <param name="copyData">If true copies pixel values of given region to result surface.</param>
		/// <returns>A rendering surface with the same pixel format.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            GrayAlphaRenderingSurface result = new GrayAlphaRenderingSurface(x, y, width, height);            

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    Array.Copy(bitmap, (((y - Bounds.Y1 + i) * Width) + (x - Bounds.X1)) * 2, result.bitmap, i * width * 2, width * 2);
                }
            }

            return result;
        }

		/// <summary>
		/// Clears bitmap with a specified fill color.
		/// </summary>
		/// <param name="r">Red component value of fill color.</param>
		/// <param name="g">Green component value of fill color.</param>
		/// <param name="b">Blue component value of fill color.</param>
		/// <param name="a">Alpha channel value of fill color.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)((r + g + b) / 3);

			for (int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = gray;
                bitmap[i + 1] = a;
			}
		}

		internal override void SaveResultingBmp(Stream outputStream)
		{
			// Width×Height×2 bytes are written, which is the whole interleaved grey/alpha
			// buffer.
			outputStream.Write(this.bitmap, 0, Width * Height * 2);
		}

        internal override bool CheckMemoryAllocationPossible(int width, int height)
        {
            // Two bytes are used per pixel, one for grey and one for alpha.
            return (width * height) * 2 <= this.bitmap.Length;
        }

        /// <summary>
        /// Adjusts alpha values of processed pixel data.
        /// </summary>
        /// <param name="alpha">New alpha value.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < this.bitmap.Length; i += 2)
            {
                // The alpha value is scaled by the factor alpha/256 and rounded up by 255/256. For
                // example, alpha 255 with factor 128 gives (255 + 32640) >> 8 = 128.
                this.bitmap[i + 1] = (byte)(((255 + (this.bitmap[i + 1]) * alpha)) >> 8);
            }
        }
        #endregion
    }

    /// <summary>
	/// Represents a stream that reads the bits of a 1-bit black:white rendering surface.
	/// </summary>
    internal class BlackWhiteSurfaceStream : SurfaceStreamBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="BlackWhiteSurfaceStream"/> class.
        /// </summary>
        /// <param name="surface">The surface to read bits from.</param>
        internal BlackWhiteSurfaceStream(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            // Each row is padded to whole bytes. For example, a width of 10 gives 2 bytes per row,
            // so 10×5 pixels give 10 bytes.
            length = ((surface.Width + 7) >> 3) * surface.Height;
        }

        /// <summary>
        /// Read bits from the surface into specified buffer starting from current position in the surface.
        /// </summary>
        /// <param name="buffer">Buffer to read data to.</param>
        /// <param name="offset">Buffer offset to write data to.</param>
        /// <param name="count">Numer of bytes to read.</param>
        /// <returns>Number of bytes read from the surface.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (length == 0 || position == length)
            {
                return 0;
            }

            // The copy is clamped to what is left. The Read returning 0 at the end marks the end
            // of the stream.
            int iCount = (int)Math.Min(length - position, count);
            PdfBlackWhiteRenderingSurface surface = underlyingSurface as PdfBlackWhiteRenderingSurface;
            Array.Copy(surface.Bitmap, (int)position, buffer, offset, iCount);
            position += iCount;
            return iCount;
        }
    }

    /// <summary>
	/// Represents a stream that reads the bits of a 1-bit black:white strip rendering surface.
	/// </summary>
    internal class BlackWhiteStripSurfaceStream : SurfaceStreamBase
	{
        private int stripHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="BlackWhiteStripSurfaceStream"/> class.
        /// </summary>
        /// <param name="surface">The surface to read bits from.</param>
        internal BlackWhiteStripSurfaceStream(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            length = ((surface.Width + 7) >> 3) * surface.Height;
        }

        internal int StripHeight
        {
            get
            {
                return this.stripHeight;
            }
            set
            {
                this.stripHeight = value;
            }
        }

        /// <summary>
        /// Read bits from the surface into specified buffer starting from current position in the surface.
        /// </summary>
        /// <param name="buffer">Buffer to read data to.</param>
        /// <param name="offset">Buffer offset to write data to.</param>
        /// <param name="count">Numer of bytes to read.</param>
        /// <returns>Number of bytes read from the surface.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (length == 0 || position == length)
            {
                return 0;
            }

            int iCount = (int)Math.Min(length - position, count);
            PdfBlackWhiteStripRenderingSurface surface = underlyingSurface as PdfBlackWhiteStripRenderingSurface;
            byte[][] bitmap = surface.Bitmap;
            // The position is split into a strip number and an offset within that strip. For
            // example, with stripHeight 100 and position 250, the read starts in strip 2 at offset
            // 50. StripHeight must be set before the first Read.
            int bitmapIndex = (int)(position / stripHeight);
            int index = (int)(position % stripHeight);
            position += iCount;
            int copyCount;
            int count2 = iCount;
            while (count2 > 0)
            {
                copyCount = Math.Min(count2, stripHeight - index);
                Array.Copy(bitmap[bitmapIndex], index, buffer, offset, copyCount);
                // Once the request ends inside the current strip, count2 goes zero or negative and
                // the loop exits.
                count2 -= stripHeight - index;
                bitmapIndex++;
                index = 0;
                offset += copyCount;
            }

            return iCount;
        }
    }

    internal abstract class SurfaceStreamBase : RenderingSurfaceStream
    {
        internal SurfaceStreamBase(PdfRenderingSurface surface)
            : base(surface)
        {
        }

        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];

            int len = buffer.Length;
            long pos = this.Position;

            // A short read means the end of the data. When the remaining length is an exact
            // multiple of 65536, one more loop runs with a zero-length read and write. The
            // original position is restored afterwards, so the caller's read position is
            // unchanged.
            while (len == buffer.Length)
            {
                len = this.Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, len);
            }

            this.Position = pos;
        }
    }

    internal class SharedRenderNode : PdfRenderNode
    {
        private RenderNodePool root;
        private int count;

        internal SharedRenderNode(PdfRenderCommand command, RenderNodePool pool, int referenceCount)
            : base(command)
        {
            this.root = pool;
            this.count = referenceCount;
        }

        internal int ReferenceCount
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        internal void Release()
        {
            // Several worker threads decrement the count at the same time. Interlocked ensures
            // exactly one of them sees zero and returns the node. With referenceCount 4, the
            // fourth Release pushes the node back into the pool.
            if (Interlocked.Decrement(ref count) == 0)
            {
                root.Return(this);
            }
        }
    }

    internal class MultithreadedTileRenderer : PdfTileRenderer
    {
        private int pageIndex;
        private int threadCount;
        
        private RenderWorker[] workers;
        private ManualResetEventSlim[] completionEvents;

        internal MultithreadedTileRenderer(int pageIndex, int threadCount, IGraphicRenderer graphicRenderer, ManualResetEventSlim[] completionEvents)
            : base(0, threadCount)
        {
            this.pageIndex = pageIndex;
            this.threadCount = threadCount;
            this.graphicRenderer = graphicRenderer;
            this.completionEvents = completionEvents;
        }

        internal override void Initialize(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle pageBox, PdfRendererSettings settings, int mode, double scale)
        {
            if (this.graphicRenderer == null)
            {
                this.graphicRenderer = new PlatformGraphicRenderer(this.threadCount, settings);
            }

            // This rebases the bounds to a zero origin while keeping the size. For example, X1=100
            // and X2=300 become X1=0 and X2=200. The surface and every tile are then addressed
            // from 0,0.
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;

            surface.Bounds = bounds;

            // Each worker gets one box from Split, so Split must return at least threadCount
            // boxes.
            BoundingBox[] boxes = (this.threadCount > 1) ? bounds.Split(this.threadCount) : new BoundingBox[1] { bounds };

            workers = new RenderWorker[this.threadCount];

            for (int i = 0; i < this.threadCount; i++)
            {
                PdfTileRenderer renderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
                // Each worker gets its own clone of the graphic renderer, so workers do not share
                // drawing state across threads.
                renderer.GraphicRenderer = graphicRenderer.Clone();
                renderer.Initialize(surface, bounds, boxes[i], pageBox, settings, mode, scale);
                // Slot 0 of completionEvents is not written here. Worker i signals slot i + 1, so
                // the array must hold at least threadCount + 1 entries.
                this.completionEvents[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new RenderWorker(renderer, pageIndex, settings, this.completionEvents[i + 1]);
                workers[i].ThreadName = "RenderThread#" + i.ToString();
                // The thread starts here, before Start has been called on the tile renderer. The
                // worker may already be polling when nodes arrive.
                workers[i].Start();                
            }
        }

        internal override void Start()
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                workers[i].TileRenderer.Start();
            }
        }

        internal void PostProcessRenderingSurfaces()
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                workers[i].TileRenderer.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void ProcessNode(PdfRenderNode node, PdfRendererSettings settings)
        {
            // The same node instance goes to every worker, and each worker renders only its own
            // slice of the bounds. The cast requires that nodes passed here come from a
            // RenderNodePool.
            for (int i = 0; i < this.threadCount; i++)
            {
                workers[i].Enqueue((SharedRenderNode)node);
            }
        }

        internal List<PdfRenderingError> GetErrors()
        {
            List<PdfRenderingError> errors = new List<PdfRenderingError>();
            // Only one error per worker is kept, because a worker stops at its first exception.
            for (int i = 0; i < workers.Length; i++)
            {
                if (workers[i].Error != null)
                {
                    errors.Add(workers[i].Error);
                }
            }

            return errors;
        }
	}

    internal class RenderNodePool
    {
        private int referenceCount;
        private System.Collections.Concurrent.ConcurrentQueue<SharedRenderNode> pool;

        /// <summary>
        /// One ready node, with a CTM and a StrokeCtx, is seeded into the pool so the first Acquire
        /// does not allocate.
        /// </summary>
        internal RenderNodePool(int referenceCount)
        {
            pool = new System.Collections.Concurrent.ConcurrentQueue<SharedRenderNode>();
            this.referenceCount = referenceCount;
            SharedRenderNode node = new SharedRenderNode(PdfRenderCommand.None, this, referenceCount);
            node.CTM = new PdfMatrix();
            node.StrokeCtx = new StrokeContext();
            pool.Enqueue(node);
        }

        internal SharedRenderNode Acquire(PdfRenderCommand command)
        {
            SharedRenderNode node;

            if (pool.TryDequeue(out node))
            {
                // A recycled node keeps the CTM and StrokeCtx it had from its last use. Only the
                // command and the count are reset here. Callers must overwrite any state they rely
                // on.
                node.ReferenceCount = this.referenceCount;
            }
            else
            {
                // A newly created node gets a CTM but no StrokeCtx. The stroke context is added
                // below only for the stroke commands.
                node = new SharedRenderNode(command, this, this.referenceCount);
                node.CTM = new PdfMatrix();
            }

            node.Command = command;
            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    if (node.StrokeCtx == null)
                    {
                        node.StrokeCtx = new StrokeContext();
                    }

                    break;
            }

            return node;
        }

        internal void Return(SharedRenderNode node)
        {
            pool.Enqueue(node);
        }
    }

    internal class RenderWorker
    {
        private int pageIndex;
        private PdfTileRenderer renderer;
        private PdfRendererSettings settings;
        private Thread thread;
        private System.Collections.Concurrent.ConcurrentQueue<SharedRenderNode> queue;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;

        internal RenderWorker(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
        {
            this.renderer = renderer;
            this.pageIndex = pageIndex;
            this.settings = settings;
            this.thread = new Thread(Run);
            this.thread.IsBackground = true;
            queue = new System.Collections.Concurrent.ConcurrentQueue<SharedRenderNode>();
            this.completedEvent = completedEvent;
            error = null;
        }

        internal PdfTileRenderer TileRenderer
        {
            get
            {
                return renderer;
            }
        }

        internal PdfRenderingError Error
        {
            get
            {
                return error;
            }
        }

        internal string ThreadName
        {
            get
            {
                return this.thread.Name;
            }
            set
            {
                this.thread.Name = value;
            }
        }

        internal void Start()
        {
            this.thread.Start();
        }

        internal void Enqueue(SharedRenderNode node)
        {
            queue.Enqueue(node);
        }

        internal void Run()
        {
            SharedRenderNode node;

            // This loop busy-polls the queue and does not sleep while the queue is empty. It exits
            // only on ParseComplete or on an exception.
            while (true)
            {
                if (queue.TryDequeue(out node))
                {
                    // ParseComplete ends the loop without calling Release, so that node's count
                    // never reaches zero and it is not returned to the pool.
                    if (node.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }

                    try
                    {
                        renderer.ProcessNode(node, settings);
                    }
                    catch (Exception ex)
                    {
                        error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, string.Format("Unhandled exception in thread: {0}.", Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        break;
                    }

                    node.Release();
                }
            }

            completedEvent.Set();
        }
    }
}
