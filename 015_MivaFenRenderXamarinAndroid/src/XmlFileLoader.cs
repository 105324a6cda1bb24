namespace MivaFen.Render.Xamarin.Android
{
    using System;
    using System.IO;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
	/// Represents 32bpp aRGB rendering surface.
	/// </summary>
	internal class XmlFileLoader : PdfByteRenderingSurface
	{
		/// <summary>
		/// Creates instance of aRGB byte rendering surface.
		/// </summary>
		/// <param name="width">The width of rectangle surface bounds.</param>
		/// <param name="height">The height of rectangle surface bounds.</param>
		internal XmlFileLoader(int width, int height)
			: this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Creates instance of aRGB byte rendering surface.
		/// </summary>
		internal XmlFileLoader()
		{
			OpenConfig(0, 0, 0, 0);
		}

		/// <summary>
		/// Creates instance of aRGB byte rendering surface.
		/// </summary>
		/// <param name="x">X coordinate of the left side of rectangle surface bounds.</param>
		/// <param name="y">Y coordinate of the top side of rectangle surface bounds.</param>
		/// <param name="width">The width of rectangle surface bounds.</param>
		/// <param name="height">The height of rectangle surface bounds.</param>
		internal XmlFileLoader(int x, int y, int width, int height)
		{
			OpenConfig(x, y, width, height);
		}

		/// <summary>
		/// Creates native type bitmap.
		/// </summary>
		/// <param name="x">X coordinate of the left side of rectangle surface bounds.</param>
		/// <param name="y">Y coordinate of the top side of rectangle surface bounds.</param>
		/// <param name="width">The width of rectangle surface bounds.</param>
		/// <param name="height">The height of rectangle surface bounds.</param>
		internal override void OpenConfig(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			captionSet = width;
			lockCount = height;

			// Four bytes per pixel. A zero width or height gives an empty buffer, and very large
			// sizes can overflow the int product.
			this.bitmap = new byte[width * height * 4];

			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			// Bounds are exclusive on the right and bottom, so X2 - X1 equals the width.
			Bounds = new BoundingBox(x, y, x + captionSet, y + lockCount);
		}

		internal override void BatchBuildPath(int taskCount)
		{
			// One stream is created per task and every stream shares this surface's buffer.
			lockCache = new PluginStream[taskCount];

			for (int i = 0; i < taskCount; i++)
			{
				lockCache[i] = new PluginStream(this);
			}
		}

		#region Override methods
		/// <summary>
		/// Converts RGBA bitmap to ARGB.
		/// </summary>
		public override void ConvertFromRgba()
		{
			// from RGBA to ARGB
			byte temp;
			// Rotates each pixel right by one byte so alpha moves from the last position to the
			// first. The buffer length is assumed to be a multiple of four.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				temp = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = temp;
			}

			// Alpha blending runs only after the byte order has been converted, because it reads
			// alpha from the first byte of each pixel.
			if (ExitDirectory)
			{
                // Blend over white background
                for (int idx = 0; idx < bitmap.Length; idx += 4)
                {
                    byte a = bitmap[idx];
                    if (a < 255)
                    {
                        // A fully transparent pixel becomes opaque white, so its colour bytes are
                        // ignored even if they are not zero.
                        if (a == 0)
                        {
                            bitmap[idx] = bitmap[idx + 1] = bitmap[idx + 2] = bitmap[idx + 3] = 255;
                        }
                        else
                        {
                            byte r = bitmap[idx + 1];
                            byte g = bitmap[idx + 2];
                            byte b = bitmap[idx + 3];

                            // Blends over white in 8-bit fixed point, with (256 - a) standing in
                            // for (255 - a) / 255 scaled by 256. For example a = 128, r = 0 gives
                            // t = 128 * 255 = 32640 and r = 32640 >> 8 = 127.
                            int t = (256 - a) * 255;

                            r = (byte)((a * r + t) >> 8);
                            g = (byte)((a * g + t) >> 8);
                            b = (byte)((a * b + t) >> 8);

                            bitmap[idx] = 255;
                            bitmap[idx + 1] = r;
                            bitmap[idx + 2] = g;
                            bitmap[idx + 3] = b;
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Creates compatible type of render surface.
		/// </summary>
		/// <param name="x">X coordinate of copied rectangle surface bounds.</param>
		/// <param name="y">Y coordinate of copied rectangle surface bounds.</param>
		/// <param name="width">The width of copied rectangle surface bounds.</param>
		/// <param name="height">The height of copied rectangle surface bounds.</param>
		/// <param name="copyData">If set to TRUE bitmap data from source surface is copied.</param>
		/// <returns></returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			XmlFileLoader rs = new XmlFileLoader(x, y, width, height);
			if (copyData)
			{
				for (int r = 0; r < height; r++)
				{
					// The source offset is relative to this surface's bounds, so the requested
					// rectangle must lie inside them. Rows are copied one at a time because the
					// source stride is captionSet and the target stride is width.
					Array.Copy(bitmap, ((y - this.Bounds.Y1 + r) * this.captionSet + (x - this.Bounds.X1)) * 4, rs.bitmap, r * width * 4, width * 4);
				}
			}
			return rs;
		}

		/// <summary>
		/// Clears render surface with specified color (in ARGB format).
		/// </summary>
		/// <param name="r">Red color component.</param>
		/// <param name="g">Green color component.</param>
		/// <param name="b">Blue color component.</param>
		/// <param name="a">Alpha color component.</param>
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

		/// <summary>
		/// Writes content of render surface to specified stream in RGBA32 bitmap format.
		/// </summary>
		/// <param name="stream">Stream to write to.</param>
		internal override void UpdateAssistant(Stream stream)
		{
			byte[] row = new byte[4 * captionSet];
			int p = 0;
			// write RGBA
			for (int j = 0; j < lockCount; j++)
			{
				// Each row starts at y * width * 4 and is rewritten as R, G, B, A before it is
				// written out as a whole.
				p = 4 * j * captionSet;
				for (int i = 0; i < captionSet; i++)
				{
					row[4 * i] = bitmap[p + 1];     // R
					row[4 * i + 1] = bitmap[p + 2]; // G
					row[4 * i + 2] = bitmap[p + 3]; // B
					row[4 * i + 3] = bitmap[p];     // A
					p += 4;
				}
				stream.Write(row, 0, row.Length);
			}
		}

		/// <summary>
		/// Checks whether the bitmap data can hold an image of specified size.
		/// </summary>
		/// <param name="width">Image width.</param>
		/// <param name="height">Image height.</param>
		/// <returns></returns>
		internal override bool ExtractStream(int width, int height)
		{
			// Returns true when the byte count fits, so a buffer larger than width * height * 4 is
			// also accepted.
			return width * height * 4 <= bitmap.Length;
		}

		/// <summary>
		/// Attaches specified bitmap object to render surface.
		/// </summary>
		/// <param name="resource">Bitmap to attach.</param>
		internal override void AttachTreeNode(object resource)
		{
			// Replaces the buffer without checking its length, so the caller must supply at least
			// width * height * 4 bytes.
			bitmap = (byte[])resource;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int len = Bounds.Width * 4;
			// Copies exactly one row of Bounds.Width pixels and ignores count, so buffer must hold
			// at least Bounds.Width * 4 bytes from offset.
			Buffer.BlockCopy(Bitmap, y * len, buffer, offset, len);

			byte a;
			// Rotates each pixel left by one byte, turning the stored ARGB order back into RGBA.
			// This is the reverse of ConvertFromRgba.
			for (int i = offset; i < len + offset; i += 4)
			{
				a = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = a;
			}
		}

		#endregion
	}

	internal class FileProvider : QueueToken
	{
		private int stripLength;

		#region Instance initializations
		/// <summary>
		/// Creates instance of black/white strip stream.
		/// </summary>
		/// <param name="driver">Render surface containing bitmap data.</param>
		internal FileProvider(PdfBlackWhiteStripRenderingSurface driver)
			: base(driver)
		{
			// Each row is packed at one bit per pixel and rounded up to whole bytes. For example a
			// width of 10 with 3 rows gives 2 * 3 = 6 bytes in total.
			optionsHandle = (driver.captionSet + 7) / 8 * driver.lockCount;
		}
		#endregion

		#region Instance properties
		internal int CloseProcess
		{
			get { return stripLength; }
			set { stripLength = value; }
		}
		#endregion

		#region Stream overrides
		public override int Read(byte[] buffer, int offset, int count)
		{
			// Returns 0 when the surface is empty or every byte has already been read.
			if (optionsHandle == 0L || userDataDisposed == optionsHandle)
				return 0;

			var actualCount = (int)Math.Min(optionsHandle - userDataDisposed, (long)count);

			PdfBlackWhiteStripRenderingSurface surface = firstOutput as PdfBlackWhiteStripRenderingSurface;

			var b = surface.Bitmap;

			// Maps the linear read position to a strip index and an offset within that strip.
			// stripLength must be set to a non-zero value before the first read.
			int idx = (int)(userDataDisposed / stripLength);
			int skip = (int)(userDataDisposed % stripLength);

			// The position is advanced before copying, using the count already clamped to the
			// bytes left.
			userDataDisposed += actualCount;

			int len;
			int remaining = actualCount;
			while (remaining > 0)
			{
				len = Math.Min(remaining, stripLength - skip);
				Array.Copy(b[idx], skip, buffer, offset, len);

				// This may subtract more than len on the final strip. remaining then drops to zero
				// or below, which ends the loop.
				remaining -= stripLength - skip;

				idx++;
				skip = 0;
				offset += len;
			}

			return actualCount;
		}
		#endregion
	}

	internal class SymbolInvoker : PluginScope
	{
		#region Private members
		private EditorProvider nodePool;
		#endregion

		#region Instance constructors
		internal SymbolInvoker(PdfTileRenderer plugin, PdfRendererSettings context)
			: base(plugin, context)
		{
			nodePool = new EditorProvider(context.RenderThreadCount);
		}
		#endregion

		#region Override methods
		internal override PdfRenderNode UpdatePlugin(PdfRenderCommand motionTime)
		{
			return nodePool.ListMemory(motionTime);
		}
		#endregion
	}

	internal class AssemblyInvoker : PdfRenderNode
	{
		private EditorProvider pool;
		private int referenceCount;

		internal AssemblyInvoker(PdfRenderCommand command, EditorProvider pool, int poolSize)
			: base(command)
		{
			this.pool = pool;
			this.referenceCount = poolSize;
		}

		internal int ListMemory
		{
			get { return referenceCount; }
			set { referenceCount = value; }
		}

		internal void CheckAddin()
		{
			// Only the release that brings the count to zero puts the node back in the pool. Each
			// holder must release the node exactly once.
			if (System.Threading.Interlocked.Decrement(ref referenceCount) == 0)
			{
				pool.CheckAddin(this);
			}
		}
	}

	internal class EditorProvider
	{
		#region Private members
		private int referenceCount;
		private System.Collections.Concurrent.ConcurrentQueue<AssemblyInvoker> freeNodes;
		#endregion

		#region Instance constructors
		internal EditorProvider(int size)
		{
			freeNodes = new System.Collections.Concurrent.ConcurrentQueue<AssemblyInvoker>();

			this.referenceCount = size;
			// The pool is seeded with a single node, and more nodes are created only when the
			// queue is empty.
			var node = new AssemblyInvoker(PdfRenderCommand.None, this, size);
			node.CTM = new PdfMatrix();
			node.StrokeCtx = new StrokeContext();
			freeNodes.Enqueue(node);
		}
		#endregion

		#region Instance methods
		internal AssemblyInvoker ListMemory(PdfRenderCommand command)
		{
			AssemblyInvoker node;

			if (freeNodes.TryDequeue(out node))
				node.ListMemory = referenceCount;
			else
			{
				node = new AssemblyInvoker(command, this, referenceCount);
				node.CTM = new PdfMatrix();
			}
			node.Command = command;
			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					// Only stroke commands need a stroke context, so one is created lazily for
					// nodes that did not need it before.
					if (node.StrokeCtx == null)
						node.StrokeCtx = new StrokeContext();
					break;
			}

			return node;
		}

		internal void CheckAddin(AssemblyInvoker node)
		{
			freeNodes.Enqueue(node);
		}
		#endregion
	}

	internal class AddinType
	{
		public AddinType()
		{

		}

		#region Fixed point helpers
		/// <summary>
		/// Computes S = t + (t >> 7)
		/// </summary>
		internal static int JoinDrive(int x)
		{
			// Maps 0..255 to 0..256, so that a shift right by 8 with a weight of 255 keeps the
			// full value. For example 255 + 1 = 256.
			return x + (x >> 7);
		}

		/// <summary>
		/// Computes Z = t * S[i] >> 8
		/// </summary>
		internal static int ListMemory(int x, int y)
		{
			return (x * y) >> 8;
		}

		/// <summary>
		/// Computes Z = t * S[i] >> 8 + q * S[i + 1] >> 8
		/// </summary>
		internal static int CheckAddin(int x, int sx, int y, int sy)
		{
			return ((x * sx) >> 8) + ((y * sy) >> 8);
		}

		/// <summary>
		/// Computes Z = t * S[i] >> 8 + q * S[i + 1] >> 8 for each color channel
		/// </summary>
		internal static int UncheckOptions(int x, int sx, int y, int sy)
		{
			// Each channel is weighted and shifted separately. The cast to byte drops any carry
			// beyond 255, so the weights should sum to at most 256.
			byte a = (byte)(((((x >> 24) & 0xFF) * sx) >> 8) + ((((y >> 24) & 0xFF) * sy) >> 8));
			byte r = (byte)(((((x >> 16) & 0xFF) * sx) >> 8) + ((((y >> 16) & 0xFF) * sy) >> 8));
			byte g = (byte)(((((x >> 8) & 0xFF) * sx) >> 8) + ((((y >> 8) & 0xFF) * sy) >> 8));
			byte b = (byte)(((((x) & 0xFF) * sx) >> 8) + ((((y) & 0xFF) * sy) >> 8));

			return (a << 24) + (r << 16) + (g << 8) + b;
		}

		/// <summary>
		/// Computes Z = t * S[i] >> 8 + q * S[i + 1] >> 8 for each color channel
		/// </summary>
		internal static int UpdatePlugin(int x, int sx, int y, int sy)
		{
			byte a = (byte)(((((x >> 24) & 0xFF) * sx) >> 8) + ((((y >> 24) & 0xFF) * sy) >> 8));
			byte r = (byte)(((((x >> 16) & 0xFF) * sx) >> 8) + ((((y >> 16) & 0xFF) * sy) >> 8));
			byte g = (byte)(((((x >> 8) & 0xFF) * sx) >> 8) + ((((y >> 8) & 0xFF) * sy) >> 8));
			byte b = (byte)(((((x) & 0xFF) * sx) >> 8) + ((((y) & 0xFF) * sy) >> 8));
			
			return (a << 24) + (r << 16) + (g << 8) + b;
		}

		/// <summary>
		/// Computes Z = (T - t) * q + (t << 8) >> 8
		/// </summary>
		internal static int UpdateFile(int areaTotal, int t, int scaleFixed)
		{
			// Interpolates t toward areaTotal by scaleFixed / 256. For example t = 10, areaTotal =
			// 110 and scaleFixed = 128 give 60.
			return ((areaTotal - t) * scaleFixed + (t << 8)) >> 8;
		}
		#endregion

		#region Blend mode helpers
		/// <summary>
		/// x * y /255, with rounding, 0 <= x <= 255, 0 <= y <= 255.
		/// </summary>
		internal static int InsertTreeNode(int x, int y)
		{
			// Gives x * y / 255 rounded without a division. For example 255 * 255 + 128 = 65153,
			// then 65153 + 254 = 65407, and 65407 >> 8 = 255.
			var t = x * y + 128;
			t = t + (t >> 8);
			return t >> 8;
		}

		/// <summary>
		/// x + y - x * y / 255
		/// </summary>
		internal static int ProcessCommand(int x, int y)
		{
			return x + y - AddinType.InsertTreeNode(x, y);
		}

		/// <summary>
		/// Multiplies x with 2 * y or screens it with 2 * y - 255 depending on y.
		/// </summary>
		internal static int SearchAssistant(int x, int y)
		{
			var yy = y << 1;
			if (y <= 127)
				return AddinType.InsertTreeNode(x, yy);
			else
				return AddinType.ProcessCommand(x, yy - 255);
		}

		/// <summary>
		/// x / (255 - y) * 255
		/// </summary>
		internal static int ChangeAction(int x, int y)
		{
			y = 255 - y;
			// y now holds 255 - y. When x >= y the result would reach 255 or more, so it is
			// clamped, and this also covers a divisor of zero.
			if (x == 0)
				return 0;
			else if (x >= y)
				return 255;
			else
				return (510 * x + y) / (y << 1);
		}

		/// <summary>
		/// 255 - (255 - x) / y * 255
		/// </summary>
		internal static int DeletePlugin(int x, int y)
		{
			x = 255 - x;
			if (x == 0)
				return 255;
			else if (x >= y)
				return 0;
			else
				return 255 - (510 * x + y) / (y << 1);
		}

		/// <summary>
		/// Soft light blend of x with y.
		/// </summary>
		internal static int UpdateDialog(int x, int y)
		{
			if (y < 128)
			{
				return x - AddinType.InsertTreeNode(AddinType.InsertTreeNode(255 - (y << 1), x), 255 - x);
			}
			else
			{
				int yy;
				// For x < 64 a cubic polynomial replaces the square root, so the floating-point
				// Math.Sqrt path runs only for brighter values.
				if (x < 64)// speeds up and provides enough precision
					yy = AddinType.InsertTreeNode(AddinType.InsertTreeNode((x << 4) - 3060, x) + 1020, x);
				else
					yy = (int)Math.Sqrt((double)(255 * x));

				return x + AddinType.InsertTreeNode((y << 1) - (255), yy - x);
			}
		}
		#endregion

		#region Color correction helpers
		internal static void QuoteDrive(int r, int g, int b, int avgR, int avgG, int avgB, out int sr, out int sg, out int sb)
		{
			ChangeContext(avgR, avgG, avgB, r, g, b, out sr, out sg, out sb);
		}

		internal static void BatchBuildPath(int r, int g, int b, int avgR, int avgG, int avgB, out int afterR, out int afterG, out int afterB)
		{
			int sr, sg, sb;
			ChangeContext(avgR, avgG, avgB, r, g, b, out sr, out sg, out sb);
			OpenConfig(sr, sg, sb, r, g, b, out afterR, out afterG, out afterB);
		}

        internal static void ChangeContext(int fromR, int fromG, int fromB, int toR, int toG, int toB, out int afterR, out int afterG, out int afterB)
        {
			// The luma difference uses weights 77/151/28, which sum to 256, so the shift right by
			// 8 gives a weighted average rounded to nearest.
			int sa = (((toR - fromR) * 77 + (toG - fromG) * 151 + (toB - fromB) * 28 + 128) >> 8);

			int resultR = fromR + sa;
			int resultG = fromG + sa;
			int resultB = fromB + sa;

			int saturationFixed;
			// Bit 8 is set for any value from 256 to 511 and for any negative value, so this one
			// test catches both overflow and underflow.
			if (((resultR | resultG | resultB) & 256) != 0)
			{
				int avg = (toR * 77 + toG * 151 + toB * 28 + 128) >> 8;
				if (sa > 0)
				{
					int max = Math.Max(resultR, Math.Max(resultG, resultB));
					// The channel is scaled toward avg so that the largest channel lands exactly
					// on 255, using 16.16 fixed point.
					saturationFixed = ((255 - avg) << 16) / (max - avg);
				}
				else
				{
					int min = Math.Min(resultR, Math.Min(resultG, resultB));
					saturationFixed = (avg << 16) / (avg - min);
				}

				resultR = avg + (((resultR - avg) * saturationFixed + 32768) >> 16);
				resultG = avg + (((resultG - avg) * saturationFixed + 32768) >> 16);
				resultB = avg + (((resultB - avg) * saturationFixed + 32768) >> 16);
			}

			afterR = resultR;
			afterG = resultG;
			afterB = resultB;
		}

		internal static void OpenConfig(int fromR, int fromG, int fromB, int toR, int toG, int toB, out int afterR, out int afterG, out int afterB)
		{
			// check if min and max values are different
			int min = Math.Min(fromR, Math.Min(fromG, fromB));
			int max = Math.Max(fromR, Math.Max(fromG, fromB));

			// A grey source has no saturation to scale, and it also prevents a division by zero in
			// dT.
			if (min == max)
			{
				afterR = fromG;
				afterG = fromG;
				afterB = fromG;
				return;
			}

			// compute minT and maxT
			int minT = Math.Min(toR, Math.Min(toG, toB));
			int maxT = Math.Max(toR, Math.Max(toG, toB));

			// The ratio of target saturation range to source saturation range is kept in 16.16
			// fixed point.
			int dT = ((maxT - minT) << 16) / (max - min);

			int avg = (fromR * 77 + fromG * 151 + fromB * 28 + 128) >> 8;

			int fromR2 = avg + (((fromR - avg) * dT + 32768) >> 16); 
			int fromG2 = avg + (((fromG - avg) * dT + 32768) >> 16);
			int fromB2 = avg + (((fromB - avg) * dT + 32768) >> 16);

			if (((fromR2 | fromG2 | fromB2) & 256) != 0)
			{
				int scaleMin;
				int scaleMax;

				// fix out of range values
				int minReal = Math.Min(fromR2, Math.Min(fromG2, fromB2));
				int maxReal = Math.Max(fromR2, Math.Max(fromG2, fromB2));

				// out of range
				// scale to lower bound (avg -> 0)
				if (minReal < 0)
					scaleMin = (avg << 16) / (avg - minReal);
				else
					scaleMin = 1 << 16;
				// scale to upper bound (avg -> 255)
				if (maxReal > 255)
					scaleMax = ((255 - avg) << 16) / (maxReal - avg);
				else
					scaleMax = 1 << 16;

				// The smaller factor is used, so that both the lower and upper bounds fit in one
				// uniform scaling around avg.
				dT = Math.Min(scaleMin, scaleMax);

				fromR2 = avg + (((fromR2 - avg) * dT + 32768) >> 16);
				fromG2 = avg + (((fromG2 - avg) * dT + 32768) >> 16);
				fromB2 = avg + (((fromB2 - avg) * dT + 32768) >> 16);
			}

			afterR = fromR2;
			afterG = fromG2;
			afterB = fromB2;
		}
		#endregion
	}

	internal class DatabaseAttribute
	{
		/// <summary>
		/// These are the integer bits of a 12.20 fixed-point value, with fixedPointOne equal to
		/// 1.0.
		/// </summary>
		internal const int fixedPointMask = -1 << 20;
		internal const int fixedPointOne = 1 << 20;
		internal const double PRECISION = 2.220446049250313e-16;
		internal const double sqrt2 = 1.4142135623730951; // sqrt(2.0)
		internal const int minWait = 32;
		internal const float kq = (float)Math.PI;
		internal const int maximumCount = 17;
		internal const int stateBitValueFlag = 15; // 4 bits
		internal const int cubeRootScaleMin = 256;
		internal const int bitwisePerPixel = 8;
		internal const int lowerValueRPBConst = 256;
		internal const int tableMask = 255;
		internal const int quantizationShift = 12;
		internal const int quantizationOne = 1 << 12;
		internal const int quantizationMask = 4095; // 12 bits

		public DatabaseAttribute()
		{

		}
	}
}
