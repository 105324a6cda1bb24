using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents PdfRenderingSurface that represents grayscale byte based colours.
	/// </summary>
	internal class StoreSet
		: PdfStripRenderingSurface<byte>
	{
		/// <summary>
		/// Creates a new instance of the surface.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		internal StoreSet(int width, int height)
			: this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Creates a new empty instance of the surface.
		/// </summary>
		internal StoreSet()
			: this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Creates a new instance of the surface.
		/// </summary>
		/// <param name="x">The left boundary of the surface.</param>
		/// <param name="y">The top boundary of the surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		internal StoreSet(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{
		}

		/// <summary>
		/// Creates a new instance of the surface.
		/// </summary>
		/// <param name="strips">Pixel data.</param>
		/// <param name="x">The left boundary of the surface.</param>
		/// <param name="y">The top boundary of the surface.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal StoreSet(byte[][] strips, int x, int y, int width, int height)
			: base(strips, x, y, width, height)
		{
			// Each grayscale pixel takes two bytes, gray followed by alpha, which is why pixelSize
			// is 2.
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;
            if (strips == null)
            {
                // Storage is allocated only when no strips were passed in; supplied strips are
                // used as they stand.
                CloneClient(x, y, width, height);
            }
			hasAlphaChannel = true;
			channelCount = 1;
		}

		/// <summary>
		/// Initializes point array.
		/// </summary>
		/// <param name="pointCount">Point count.</param>
        internal override void InsertDatabase(int pointCount)
		{
			propStoreHeader = new TreeNodeEditor[pointCount];
			for (int i = 0; i < pointCount; i++)
			{
				propStoreHeader[i] = new TreeNodeEditor(this);
			}
		}

		internal override void CloneClient(int x, int y, int width, int height)
		{
			base.CloneClient(x, y, width, height);
		}

		/// <summary>
		/// Clears pixels of the surface by specified colour.
		/// </summary>
		/// <param name="r">Red value in the range 0..255.</param>
		/// <param name="g">Green value in the range 0..255.</param>
		/// <param name="b">Blue value in the range 0..255.</param>
		/// <param name="a">Alpha value in the range 0..255.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// convert to gray
			byte gray = (byte)((r + g + b) / 3);

			foreach (var strip in this.Bitmap)
			{
				for (int i = 0; i < strip.Length; i += this.pixelSize)
				{
					strip[i] = gray;
					strip[i + 1] = a;
				}
			}
		}

		/// <summary>
		/// Sets the colour for opaque pixels. Used without shading to to draw glyphs.
		/// </summary>
		/// <param name="argb">Colour rgb.</param>
		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16)& 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)((argb) & 0xFF);

			// convert to gray
			byte gray = (byte)((r + g + b) / 3);
			foreach (var strip in this.Bitmap)
			{
				for (int j = 0; j < strip.Length; j += this.pixelSize)
				{
					// Only pixels with non-zero alpha are recoloured, so their coverage stays
					// unchanged.
					if (strip[j + 1] != 0)
					{
						strip[j] = gray;
					}
				}
			}
		}

		internal override void PrintFile()
		{
		}

        internal override bool GenerateOptions(int width, int height)
		{
			byte[][] strips = this.Bitmap;
			// Reads strips[0], so it throws on a surface that has no strips.
			return strips.Length >= height && strips[0].Length >= width * pixelSize;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			StoreSet result = new StoreSet(x, y, width, height);

			if (copyData)
			{
				byte[][] src = this.Bitmap;
				byte[][] dest = result.Bitmap;
				for (int i = 0; i < height; i++)
				{
					// Offsets are doubled because each pixel is two bytes wide.
					Array.Copy(src[y - Bounds.Y1 + i], (x - Bounds.X1)*2, dest[i], 0, width * 2);
				}
			}

			return result;
		}

		/// <summary>
		/// Sets alpha byte for all pixels.
		/// </summary>
		/// <param name="alpha">Alpha in the range 0..255.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (var strip in Bitmap)
			{
				for (int i = 0; i < strip.Length; i += 2)
				{
					// Scales coverage by alpha with a shift instead of a division; a coverage of
					// 255 with an alpha of 128 gives (255 + 32640) >> 8 = 128.
					strip[i + 1] = (byte)((255 + strip[i + 1] * alpha) >> 8);
				}
			}
		}
	}
}
