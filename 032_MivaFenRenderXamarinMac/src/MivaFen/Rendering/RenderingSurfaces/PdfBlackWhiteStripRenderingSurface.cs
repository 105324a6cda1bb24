/*
 * Holds a one-bit-per-pixel image as rows of packed bytes, (width + 7) / 8 bytes per row. It
 * writes the rows out either raw or as CCITT-encoded rows. TestStub allocates the rows and
 * installs a Floyd-Steinberg dithering filter as the default binarization filter, which the
 * BinarizationFilter property can replace. Clear reduces any colour to all-zero or all-one bits.
 */
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering.Imaging;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Render.Xamarin.Mac;

namespace MivaFen.Rendering.RenderingSurfaces
{
	public class PdfBlackWhiteStripRenderingSurface : PdfStripRenderingSurface<Byte>
	{
		/// <summary>
		/// Set only by TestStub or by the property setter, so a surface built from a supplied
		/// bitmap keeps it null until the property is set.
		/// </summary>
		private PdfBinarizationFilter bf;

		public PdfBlackWhiteStripRenderingSurface(int width, int height)
			: this(0, 0, width, height)
		{
		}

		public PdfBlackWhiteStripRenderingSurface()
			: this(0, 0, 0, 0)
		{
		}

		internal PdfBlackWhiteStripRenderingSurface(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{

		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal PdfBlackWhiteStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height)
			: base(bitmap, x, y, width, height)
		{
			this.type = PdfRenderingSurfaceType.BlackWhite;
			this.pixelSize = 1;

			if (bitmap == null)
        this.TestStub(x, y, width, height);

			this.hasAlphaChannel = false;
			this.channelCount = 1;                 
		}

		internal override long BuildConnection
		{
			// Packed byte count: width 10 and height 3 give 2 * 3 = 6.
			get { return (Bounds.Width + 7) / 8 * Bounds.Height; }
		}

		public PdfBinarizationFilter BinarizationFilter
		{
			get { return this.bf; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("BinarizationFilter");
				}

				this.bf = value;
			}
		}

		/// <summary>
		/// Does not call the base TestStub; it allocates the rows itself and sets Bounds. A width
		/// of 17 gives 3 bytes per row.
		/// </summary>
		internal override void TestStub(int x, int y, int width, int height)
		{
			this.hasAlphaChannel = false;
			this.bf = new PdfFloydSteinbergDitheringFilter();

			int byteWidth = (width + 7) / 8;
			byte[][] bitmap = new byte[height][];

			for (int i = 0; i < height; i++)
			{
				bitmap[i] = new byte[byteWidth];
			}

			this.bitmap = bitmap;
			this.channelCount = 1;
			this.type = PdfRenderingSurfaceType.BlackWhite;

			this.Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Only exact black clears the bits, any other colour sets all of them, and alpha is
			// ignored.
			byte pixelValue = (byte)((r == 0 && b == 0 && g == 0) ? 0 : 255);

			foreach (Byte[] stripBitmap in Bitmap)
			{
				for (int j = 0; j < stripBitmap.Length; j += pixelSize)
				{
					stripBitmap[j] = pixelValue;
				}
			}
		}

		/// <summary>
		/// Checks the strip count and whether strip 0 holds (Width + 7) / 8 packed bytes, rather
		/// than testing a pixel index.
		/// </summary>
		internal override bool AllocateResource(int bitmapByteIndex, int bitmapArrayIndex)
		{
			byte[][] localData = this.Bitmap;

			int arrayDimension = (Width + 7) / 8;

			if (localData.Length < bitmapArrayIndex)
				return false;

			if (localData[0].Length < arrayDimension)
				return false;

			return true;
		}

		/// <summary>
		/// Writes Height rows of (Width + 7) / 8 bytes each, with nothing between rows.
		/// </summary>
		internal override void ToggleForm(Stream stream)
		{
			byte[][] localData = this.Bitmap;

			int arrayDimension = (Width + 7) / 8;
			for (int j = 0; j < Height; j++)
			{
				stream.Write(localData[j], 0, arrayDimension);
			}
		}

		internal override TreeNodeProvider BatchBuildTemplate()
		{
			return new NetworkAttribute(this);
		}

		/// <summary>
		/// Each row is encoded on its own as a one-line CCITT image Width pixels wide. rows[i] gets
		/// its start position and lengths[i] its encoded length.
		/// </summary>
		internal override void NavigateConnection(Stream stream, int[] rows, int[] lengths)
		{
			//O(n)
			byte[][] data = this.Bitmap;

			for (int i = 0; i < this.Height; i++)
			{
				rows[i] = (int)stream.Position;

				MemoryStream tempStream = new MemoryStream(data[i]);

				PdfBlockStream encoded = new CcittEncoder(Width, 1, tempStream, true).Encode() as PdfBlockStream;

				lengths[i] = (int)encoded.Length;

				encoded.WriteTo(stream);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
    {
      // Copies the packed bytes as they are, with no unpacking of bits.
      int stripWidth = (this.Bounds.Width + 7) / 8;

      Buffer.BlockCopy(this.Bitmap[y], 0, buffer, offset, stripWidth);
    }

	}
}
