/*
 * Holds a one-bit-per-pixel bitmap packed eight pixels to a byte, with each row rounded up to
 * whole bytes, and writes it out raw or CCITT encoded. ExitGroup allocates the packed rows and
 * installs a PdfFloydSteinbergDitheringFilter as the default binarization filter. Clear fills
 * whole bytes, and the output methods copy or encode the packed rows as they are.
 */
namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using MivaFen.Core;
	using MivaFen.Core.Filters;
	using MivaFen.Rendering.Imaging;
	using MivaFen.Rendering.Core;
	using MivaFen.Render.Xamarin.iOS;
	
	/// <summary>
	/// Superficie de renderización por franjas en blanco y negro (1 bit por píxel).
	/// </summary>
	public class PdfBlackWhiteStripRenderingSurface : PdfStripRenderingSurface<byte>
	{
        /// <summary>
        /// ExitGroup sets this to a PdfFloydSteinbergDitheringFilter. A surface built from a
        /// supplied bitmap skips ExitGroup, so the field stays null until the property is set.
        /// </summary>
        private PdfBinarizationFilter binarizationFilter;

        /// <summary>
        /// Inicializa una nueva instancia de la clase MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface.
        /// </summary>
        /// <param name="width">Longitud de la superficie de renderización.</param>
        /// <param name="height">Altura de la superficie de renderización.</param>
        public PdfBlackWhiteStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{ }

		/// <summary>
		/// Inicializa una nueva instancia de la clase MivaFen.Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface.
		/// </summary>
		public PdfBlackWhiteStripRenderingSurface() : this(0, 0, 0, 0)
		{ }

		internal PdfBlackWhiteStripRenderingSurface(int x, int y, int width, int height) : this(null, x, y, width, height)
		{ }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal PdfBlackWhiteStripRenderingSurface(byte[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			this.type = PdfRenderingSurfaceType.BlackWhite;
			this.pixelSize = 1;

			if (bitmap == null)
			{
				this.ExitGroup(x, y, width, height);
			}

			hasAlphaChannel = false;
            channelCount = 1;
		}

		internal override long CopyPartition
		{
			get
			{
				// Gives the packed size in bytes; rows round up to whole bytes, so width 10 and
				// height 3 give 2*3 = 6.
				return ((this.Bounds.Width + 7) / 8) * this.Bounds.Height;
			}
		}

        /// <summary>
        /// Obtiene o establece el filtro de binarización de la superficie.
        /// </summary>
        public PdfBinarizationFilter BinarizationFilter
		{
			get
			{
			    return this.binarizationFilter;
            }
            set
			{
				// Null is refused; the message comes from ToolbarService.NavigateProcess.
				if (value == null)
				{
					throw new ArgumentNullException(ToolbarService.NavigateProcess(30698));
				}

				this.binarizationFilter = value;
            }
		}

		/// <summary>
		/// Replaces the base allocation rather than calling it. Every row gets (width+7)/8 bytes,
		/// for example 3 for width 17, and Bounds is set to span x..x+width and y..y+height.
		/// </summary>
		internal override void ExitGroup(int x, int y, int width, int height)
		{
			this.hasAlphaChannel = false;
			this.binarizationFilter = new PdfFloydSteinbergDitheringFilter();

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
			// Only pure black (r, g and b all 0) maps to 0; any other colour sets every bit, and
			// alpha is ignored. Whole bytes are written, so all eight pixels in each byte change
			// together.
			byte colorByte = (byte)(r == 0 && b == 0 && g == 0 ? 0 : 255);

			foreach (byte[] line in this.Bitmap)
			{
				for (int i = 0; i < line.Length; i += this.pixelSize)
				{
					line[i] = colorByte;
				}
			}
		}

		internal override bool OrderForm(int width, int height)
		{
			byte[][] bitmap = Bitmap;
            // Width is taken from the width parameter.
            int byteWidth = (width + 7) / 8;
			return !(bitmap.Length < height || bitmap[0].Length < byteWidth);
		}

		/// <summary>
		/// Writes the packed rows back to back, (Width+7)/8 bytes each, with no per-row offsets.
		/// </summary>
		internal override void PrintControl(Stream stream)
		{
			byte[][] bitmap = this.Bitmap;
			int byteWidth = (this.Width + 7) / 8;

			for (int row = 0; row < this.Height; ++row)
			{
				stream.Write(bitmap[row], 0, byteWidth);
			}
		}

		internal override ProcessHelper ConnectDeployment()
		{
			return new PluginTree(this);
		}

		internal override void NavigateForm(Stream stream, int[] offsets, int[] lengths)
		{
			byte[][] imageData = this.Bitmap;

			for (int i = 0; i < this.Height; ++i)
			{
				offsets[i] = (int)stream.Position;
				MemoryStream ms = new MemoryStream(imageData[i]);
				// Each row is encoded separately as a one-row CCITT image Width pixels wide, and
				// the encoded length is recorded before the bytes are written.
				PdfBlockStream outputStream = new CcittEncoder(this.Width, 1, ms, true).Encode() as PdfBlockStream;
				lengths[i] = (int)outputStream.Length;
                outputStream.WriteTo(stream);
            }
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies the packed bytes of row y unchanged; one bit per pixel needs no per-pixel
			// conversion.
			int byteSize = (this.Bounds.Width + 7) / 8;
			Buffer.BlockCopy(this.Bitmap[y], 0, buffer, offset, byteSize);
		}
	}
}
