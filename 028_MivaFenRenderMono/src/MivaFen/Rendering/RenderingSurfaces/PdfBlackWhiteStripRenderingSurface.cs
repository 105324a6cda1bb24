namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Imaging;
	using MivaFen.Core;
	using MivaFen.Core.Filters;
	using MivaFen.Render.Mono;
	using System.IO;

	/// <summary>
	/// Represents rendering surface type that supports one channel that can hold black and white pixels, one pixel per byte.
	/// </summary>
	public class PdfBlackWhiteStripRenderingSurface : PdfStripRenderingSurface<byte>
	{
		PdfBinarizationFilter binarizationFilter;

		/// <summary>
		/// Creates new instance of <see cref="PdfBlackWhiteStripRenderingSurface"/> object.
		/// </summary>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		public PdfBlackWhiteStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfBlackWhiteStripRenderingSurface"/> object.
		/// </summary>
		/// <remarks>This is default constructor.</remarks>
		public PdfBlackWhiteStripRenderingSurface() : this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfBlackWhiteStripRenderingSurface"/> object.
		/// </summary>
		/// <param name="x">Origin X coordinate of rendering surface.</param>
		/// <param name="y">Origin Y coordinate of rendering surface.</param>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		internal PdfBlackWhiteStripRenderingSurface(int x, int y, int width, int height) : this((byte[][])null, x, y, width, height)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfBlackWhiteStripRenderingSurface"/> object.
		/// </summary>
		/// <param name="bitmap">Surface bitmap.</param>
		/// <param name="x">Origin X coordinate of rendering surface.</param>
		/// <param name="y">Origin Y coordinate of rendering surface.</param>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfBlackWhiteStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.BlackWhite;
			pixelSize = 1;
			if (bitmap == null)
			{
				ResolveActivity(x, y, width, height);
			}
			hasAlphaChannel = false;
			channelCount = 1;
		}

		/// <summary>
		/// Packed size at one bit per pixel. For example, width 10 and height 5 gives 2 bytes per
		/// row, so 10 bytes.
		/// </summary>
		internal override long NavigatePage
		{
			get
			{
				return ((Bounds.Width + 7) / 8 * Bounds.Height);
			}
		}

		/// <summary>
		/// Gets or sets binarization filter to be used.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Thrown if value is null.</exception>
		public PdfBinarizationFilter BinarizationFilter
		{
			get
			{
				return binarizationFilter;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("BinarizationFilter");
				}
				binarizationFilter = value;
			}
		}

		/// <summary>
		/// Resolves surface activity.
		/// </summary>
		/// <param name="x">Surface origin X coordinate.</param>
		/// <param name="y">Surface origin Y coordinate.</param>
		/// <param name="width">Surface width.</param>
		/// <param name="height">Surface height.</param>
		internal override void ResolveActivity(int x, int y, int width, int height)
		{
			// Rows are packed at (width + 7) / 8 bytes, so the base allocation is not used. Each
			// call also resets the filter to Floyd–Steinberg dithering.
			hasAlphaChannel = false;
			this.binarizationFilter = new PdfFloydSteinbergDitheringFilter();

			int rowCount = (width + 7) / 8;
			byte[][] bitmap = new byte[height][];
			for (int i = 0; i < height; i++)
			{
				bitmap[i] = new byte[rowCount];
			}
			this.bitmap = bitmap;
			this.channelCount = 1;
			this.type = PdfRenderingSurfaceType.BlackWhite;
			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		/// <summary>
		/// Clears surface.
		/// </summary>
		/// <param name="r">Red color component.</param>
		/// <param name="g">Green color component.</param>
		/// <param name="b">Blue color component.</param>
		/// <param name="a">Alpha value (transparency)..</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Any non-black color fills with 255, and only pure black fills with 0. Alpha is
			// ignored.
			var value = (byte)((r == 0 && g == 0 && b == 0) ? 0 : 255);
			foreach (var line in Bitmap)
			{
				for (int i = 0; i < line.Length; i = i + pixelSize)
				{
					line[i] = value;
				}
			}
		}

		/// <summary>
		/// Checks whether the bitmap is large enough.
		/// </summary>
		/// <param name="value">Required number of pixels per row.</param>
		/// <param name="index">Required number of rows.</param>
		/// <returns>True if the bitmap is large enough, false if not.</returns>
		internal override bool FindPlugin(int value, int index)
		{
			var bitmap = Bitmap;
			// Required row capacity comes from the value argument.
			var row = (value + 7) / 8;
			return bitmap.Length >= index && bitmap[0].Length >= row;
		}

		/// <summary>
		/// Writes the packed surface rows to a stream.
		/// </summary>
		/// <param name="value">The destination stream.</param>
		internal override void UncheckGroup(Stream value)
		{
			var bitmap = Bitmap;
			int rowLength = (Width + 7) / 8;
			for (int i = 0; i < Height; i++)
			{
				// Writes exactly the packed bytes of each row. Rows shorter than rowLength make
				// Write throw.
				value.Write(bitmap[i], 0, rowLength);
			}
		}

		internal override LineContext ExitActivity()
		{
			return new PartitionFactory(this);
		}

		internal override void CloneReference(Stream stream, int[] x, int[] y)
		{
			var bounds = Bitmap;
			for (int j = 0; j < Height; j++)
			{
				x[j] = (int)stream.Position;
				var tempStream = new MemoryStream(bounds[j]);
				// Each row is CCITT-encoded on its own as a one-line image, and its encoded length
				// is recorded in y.
				var tempData = new CcittEncoder(Width, 1, tempStream, true).Encode() as PdfBlockStream;
				y[j] = (int)tempData.Length;
				tempData.WriteTo(stream);
			}
		}

		/// <summary>
		/// Reads surface image line.
		/// </summary>
		/// <param name="y">The source Y index from wich image is read.</param>
		/// <param name="buffer">The destination buffer where data are copied.</param>
		/// <param name="offset">The starting offset.</param>
		/// <param name="count">Number of value to copy to buffer.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies the packed row of (width + 7) / 8 bytes. count is ignored.
			var width = (Bounds.Width + 7) / 8;
			Buffer.BlockCopy((Bitmap as byte[][])[y], 0, buffer, offset, (width));
		}
	}
}
